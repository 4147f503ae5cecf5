using UnityEngine;

namespace solvario
{
	/// <summary>
	/// ミッション条件クラス
	/// </summary>
	[System.Serializable]
	public class CsyMissionCondition
	{
		/// <summary>
		/// 条件の種類
		/// </summary>
		public enum eType
		{
			/// <summary>
			/// Numbering starts at 1, so a default (zero) m_type matches no member; the members
			/// after it count up from there, so inserting or reordering them shifts every stored
			/// number.
			/// </summary>
			COMBO = 1,				// 指定値以上のコンボ
			COMBO_FULL,				// PERFECT以外の押し忘れが無し（コンボが途切れても達成済み判定）
			RATING_MISS,			// 指定値以下のMISS
			RATING_OK,				// 指定値以下のOK
			RATING_GOOD,			// 指定値以下のGOOD
			RATING_PERFECT,			// 指定値以下のPERFECT
			SCORE,					// 指定値以上のスコア
			RANK_PLAY,				// 指定値以上のプレイランク
			APPEAL,					// 指定値以上の累計アピールポイント
			APPEAL_LV,				// 指定値以上のアピールLv（5 or 6にする必要あり）
			HP_PCT_OVER_CLEAR,		// ライブ終了時にHPが指定値以上
			HP_KEEP,				// ライブ中に指定値以上のHPを維持（指定時間=Value2以内）
			HP_START,				// 開始直後（4秒以内）のHPが指定値以上
			LEADER_SKILL_DISABLE,	//　リーダースキルを発動させない
			SUB_SKILL_DISABLE,		// サブスキルを発動させない
			SUB_SKILL_RATE_DECREASE,// サブスキルパーセンテージ低下
			NOTE_SPEED,				// 指定値以下のノートスピードを使い続ける
			HP_DRAIN,				// 指定値以上のスピードでHPを減らす
			APPEAL_DRAIN,			// 指定値以上のスピードで累計アピールポイントを減らす
			MISS_DAMAGE_INCREASE,	// 指定値（%）以く
			DECK_CARD_ATTRIBUTE,	// 指定のAttributeを持つカードを2枚以上指定値以上デッキにセットして、システムが読み込める状態にする
			RANK_SCORE,		// 指定値以上のスコアランク
			RANK_TOTAL,		// 指定値以上の総合ランク
			MUSIC,			// 楽曲に合わせて
			DIFFICULTY,		// 難易度指定
			DIFFICULTY_OVER,// 難易度以上
			GAME_TYPE,		// ゲームタイプ
		}

		#region Field

		[SerializeField] protected eType	m_type;			// ミッションタイプ
		[SerializeField] protected float	m_value;		// ブーストなどの値
		/// <summary>
		/// Only some types read this, for example HP_KEEP uses it as its time limit.
		/// </summary>
		[SerializeField] protected float	m_value2;		// タイマーなどの値（なければundefined)
		/// <summary>
		/// A flag holding the result; setting it here does not check the condition.
		/// </summary>
		[SerializeField] protected bool		m_cleared;		// クリアしたかどうか

		#endregion

		#region Method

		/// <summary>
		/// 条件のタイプ
		/// </summary>
		public eType Type
		{
			get{ return m_type; }
			set{ m_type = value; }
		}
		
		/// <summary>
		/// 条件に指定した値
		/// </summary>
		public float Value
		{
			get{ return m_value; }
			set{ m_value = value; }
		}
		public float Value2
		{
			get{ return m_value2; }
			set{ m_value2 = value; }
		}

		/// <summary>
		/// 条件クリアフラグ
		/// </summary>
		public bool Cleared
		{
			get{ return m_cleared; }
			set{ m_cleared = value; }
		}

		#endregion
	}
}
