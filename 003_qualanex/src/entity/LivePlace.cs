/*
 * Names one live place with its order, summary, and start and end dates.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class LivePlace
	{
		public int id;
		public int orderNo;
		public string name;
		public string summary;
		public System.DateTime startDate;
		public System.DateTime endDate;
	}
}
