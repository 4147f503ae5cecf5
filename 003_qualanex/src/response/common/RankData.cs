/*
 * Pairs a rank number with its UserEventMusicCalc entity.
 */
using System;
using qualanex.entity;

namespace qualanex.response.common
{
	[Serializable]
	public class RankData
	{
		public int rank;

		public UserEventMusicCalc userEventMusicCalc;
	}
}
