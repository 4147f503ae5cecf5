/*
 * Holds one named setting as a string value, with a client access flag and a memo.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Config
	{
		public string keyName;
		public string configValue;
		public bool clientAccess;
		public string memo;

	}
}
