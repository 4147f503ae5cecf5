/*
 * Records one platform purchase with its state, platform, store ids and token, real money amount
 * and currency, gold counts, and buy and complete dates; it is not marked [Serializable].
 */
using System;

namespace qualanex.entity{
	public class HistoryPfPurchase
	{
		/// <summary>
		/// State codes are sparse: 0, 2 and 10, then 101 and 102 for the manual states.
		/// </summary>
		public const int PURCHASE_STATE_PAID = 0;
		public const int PURCHASE_STATE_RECEIPT_OK = 2;
		public const int PURCHASE_STATE_COMPLETE = 10;
		public const int PURCHASE_STATE_MANUAL_ADD_GOLD = 101;
		public const int PURCHASE_STATE_MANUAL_COMPLETE = 102;
		public const int PF_TYPE_ANDROID = 0;
		public const int PF_TYPE_IOS = 1;
		public const int REAL_MONEY_CURRENCY_YEN = 0;
		public const int REAL_MONEY_CURRENCY_DOL = 1;

		public System.Int64 id;
		public System.Int64 userId;
		public string userName;
		public string purchaseName;
		public int purchaseState;
		public int pfType;
		public string productId;
		public string orderId;
		public string transactionId;
		public string purchaseToken;
		public int quantity;
		/// <summary>
		/// Held as a double, so fractional amounts fit, subject to binary rounding.
		/// </summary>
		public double realMoney;
		public int realMoneyCurrency;
		public int goldCount;
		public int buyGoldCount;
		public int extraGoldCount;
		public System.DateTime buyDate;
		public System.DateTime completeDate;
		public string pfData;
	}
}
