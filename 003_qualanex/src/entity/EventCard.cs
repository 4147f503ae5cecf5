/*
 * Links one event id to one card id with an integer value.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class EventCard
	{
		public int id;
		public int eventId;
		public int cardId;
		public int value;
	}
}
