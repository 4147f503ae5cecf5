/*
 * Holds one pair of start and end hours for an area id, with no check on their range or order.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class AreaActiveTime
	{
		public int id;
		public int areaId;
		public int startHour;
		public int endHour;
	}
}
