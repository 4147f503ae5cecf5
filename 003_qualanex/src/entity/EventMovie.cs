/*
 * Links an event id to a movie id with a double correction, an integer value and a 64-bit resume
 * time.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class EventMovie
	{
		public int id;
		public int eventId;
		public int movieId;
		public double eventItemCorrect;
		public int value;
		public System.Int64 resumeTime;
	}
}
