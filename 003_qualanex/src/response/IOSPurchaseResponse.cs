/*
 * Serializable reply to an iOS purchase: outcome flag, purchase history id and the granted reward.
 */
using System;
using qualanex.entity;

namespace qualanex.response
{
	[Serializable]
	public class IOSPurchaseResponse
	{
		public bool success;

		public long historyPfPurchaseId;

		public bool beginnerInvalid;

		public Reward reward;
	}
}
