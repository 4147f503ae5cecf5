/*
 * Serializable ranking row tying a user id and profile to a rank, item quantity and music score.
 */
using qualanex.entity;
using System;

namespace qualanex.response.common
{
	[Serializable]
	public class EventRankingData
	{
		public long userId;

		public int itemQuantity;

		public long musicScore;

		public long rank;

		public long other;

		public UserMeta user;
	}
}
