/*
 * Static pass-throughs that forward analytics calls to MetapsAnalyticsScript unchanged. TrackEvent
 * records an event by category and name. TrackPurchase records a purchase by product ID, unit
 * price and currency. TrackSpend records consumption by kind, name and amount. Callers use these
 * without holding an instance.
 */
using UnityEngine;

//####################################################################################
///@brief		メタップス関連管理
//####################################################################################
public class TortezaMetapsManager : MonoBehaviour {
	//====================================================================
	///@brief		スクリーン毎に固定
	//====================================================================
	public static void TrackEvent( string cate, string name, int val = 1 ) {
		// When no count is passed, val defaults to 1, so the call records a single occurrence.
		MetapsAnalyticsScript.TrackEvent( cate, name, val  );
	}

	//====================================================================
	///@brief		アイテム毎に固定
	//====================================================================
	public static void TrackPurchase( string product_id, double price, string currency ) {
		// 課金	商品ID,単価,通貨
		MetapsAnalyticsScript.TrackPurchase( product_id, price, currency );
	}

	//====================================================================
	///@brief		プレイヤー毎に固定
	//====================================================================
	public static void TrackSpend( string cate, string name, int val = 1 ) {
		// 消費	種別,名称,数量
		MetapsAnalyticsScript.TrackSpend( cate, name, val );
	}
}
