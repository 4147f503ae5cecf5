/*
 * Describes one master resource with a type code, a path, a storage kind, a preload flag, a master
 * version number and a last update time.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class MasterResource
	{
		public const int TYPE_TABLE = 0;
		public const int TYPE_OTHER = 1;
		public const int TYPE_MUSIC = 2;
		public const int TYPE_VOICE = 3;
		/// <summary>
		/// Separate from type, though both sets start with TABLE at 0, so a new instance reads as a
		/// table on each.
		/// </summary>
		public const int RESOURCE_TYPE_TABLE = 0;
		public const int RESOURCE_TYPE_AB = 1;

		public int id;
		public int type;
		public string name;
		public string resourcePath;
		public int resourceType;
		public bool preload;
		public int masterVersion;
		public System.DateTime lastUpdate;

	}
}
