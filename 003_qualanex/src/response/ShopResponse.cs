/*
 * Holds shop data: purchase and shop lists, two separate HistoryPfPurchase lists, user movies and
 * a bought movie, and a realMoney count. success starts true, and flags such as noGold,
 * invalidDate or disabled mark why a request was refused.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response
{
	[Serializable]
	public class ShopResponse
	{
		public bool success = true;

		public List<Purchase> purchaseList;

		public List<HistoryPfPurchase> stopedHistoryPfPurchaseList;

		public List<HistoryPfPurchase> rewardHistoryPfPurchaseList;

		public int realMoney;

		public bool maxCp;

		public bool noGold;

		public List<Shop> shopList;

		public List<UserMovie> userMovieList;

		public UserMovie buyUserMovie;

		public bool haveMovie;

		public bool invalidDate;

		public bool noData;

		public bool disabled;
	}
}
