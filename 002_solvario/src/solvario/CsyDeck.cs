using System;

namespace solvario
{
	///--------------------------------------------------------
	///	デッキ（カード6枚とリーダー、サブリーダー）
	///--------------------------------------------------------
	[Serializable]
	public class CsyDeck
	{
		public const int CARD_MAX = 6;

		// ライブ会場が一致した時のHP倍率
		protected const float LIVE_PLACE_HP_FACTOR = 1.1f;
		// 有償楽曲のパワー・アピール倍率
		protected const float PAID_MOVIE_FACTOR = 1.1f;

		/// <summary>
		/// Six slots from the start; an empty slot is null.
		/// </summary>
		public CsyDeck()
		{
			Card = new CsyCard[CARD_MAX];
			m_factorHp = new float[CARD_MAX];
			m_factorPower = new float[CARD_MAX];
			m_factorAppeal = new float[CARD_MAX];
			ResetMovieFactor();
		}

		///--------------------------------------------------------
		///	プロパティ
		///--------------------------------------------------------
		public CsyCard[]	Card			{ get; set; }
		public CsyLeader	Leader			{ get; set; }
		public CsyLeader	SubLeader		{ get; set; }

		// 楽曲・リーダースキル補正後の合計
		public float		ModifiedHp		{ get; protected set; }
		public float		ModifiedPower	{ get; protected set; }
		public float		ModifiedAppeal	{ get; protected set; }

		///--------------------------------------------------------
		///	メソッド
		///--------------------------------------------------------
		/// <summary>
		/// Base totals of the cards, with no movie factor and no leader bonus.
		/// </summary>
		public void CalcStats()
		{
			ResetMovieFactor();
			CalcModifiedStats();
		}

		/// <summary>
		/// Per-card factors for the movie played, as the play-confirm screen shows them: the
		/// attribute compatibility of card and movie (x1.5 or x0.5) on all three stats, the
		/// card's own live venue x1.1 on HP, and a paid movie x1.1 on power and appeal.
		/// </summary>
		public void SetMovieFactor(int liveId, bool paid, eSolvarioAttribute attribute)
		{
			for (int i = 0; i < CARD_MAX && i < Card.Length; i++)
			{
				CsyCard card = Card[i];
				if (card == null)
				{
					continue;
				}

				float factor = CsyAttribute.CompatibilityFactor(card.Attribute, attribute);
				m_factorHp[i] = factor;
				m_factorPower[i] = factor;
				m_factorAppeal[i] = factor;

				if (card.LiveID == liveId)
				{
					m_factorHp[i] *= LIVE_PLACE_HP_FACTOR;
				}
				if (paid)
				{
					m_factorPower[i] *= PAID_MOVIE_FACTOR;
					m_factorAppeal[i] *= PAID_MOVIE_FACTOR;
				}
			}
		}

		/// <summary>
		/// Each card's stat is its base times the movie factor, cut to a whole number as on the
		/// play-confirm screen, then raised by the leader bonus percent and flat amount. Empty
		/// slots add nothing.
		/// </summary>
		public void CalcModifiedStats()
		{
			float hp = 0;
			float power = 0;
			float appeal = 0;

			for (int i = 0; i < CARD_MAX && i < Card.Length; i++)
			{
				CsyCard card = Card[i];
				if (card == null)
				{
					continue;
				}

				hp += (int)(card.BaseHp * m_factorHp[i]) * (1.0f + card.HpUpPercent) + card.HpUp;
				power += (int)(card.Power * m_factorPower[i]) * (1.0f + card.PowerUpPercent) + card.PowerUp;
				appeal += (int)(card.Appeal * m_factorAppeal[i]) * (1.0f + card.AppealUpPercent) + card.AppealUp;
			}

			ModifiedHp = hp;
			ModifiedPower = power;
			ModifiedAppeal = appeal;
		}

		/// <summary>
		/// Slot of the card holding this skill, or -1.
		/// </summary>
		public int GetSkillIndex(CsyCardSkill skill)
		{
			for (int i = 0; i < Card.Length; i++)
			{
				if (Card[i] != null && Card[i].Skill == skill)
				{
					return i;
				}
			}
			return -1;
		}

		protected void ResetMovieFactor()
		{
			for (int i = 0; i < CARD_MAX; i++)
			{
				m_factorHp[i] = 1.0f;
				m_factorPower[i] = 1.0f;
				m_factorAppeal[i] = 1.0f;
			}
		}

		///--------------------------------------------------------
		///	メンバー変数
		///--------------------------------------------------------
		// 楽曲による倍率（カード毎）
		protected float[]	m_factorHp;
		protected float[]	m_factorPower;
		protected float[]	m_factorAppeal;
	}
}		// end namespace solvario
