/*
 * Holds one deck card: its base stats and the leader-skill bonuses that CsyDeck folds in.
 * CsyDeck.SetMovieFactor reads Attribute and LiveID, and CsyDeck.CalcModifiedStats multiplies each
 * base stat by the movie factor, truncates it, then applies the percent and flat bonus.
 */
using System;
using UnityEngine;

namespace solvario
{
	///--------------------------------------------------------
	///	デッキのカード
	///--------------------------------------------------------
	[Serializable]
	public class CsyCard
	{
		///--------------------------------------------------------
		///	プロパティ（基本情報）
		///--------------------------------------------------------
		public int					ID				{ get; set; }
		public string				Name			{ get; set; }
		public eSolvarioAttribute	Attribute		{ get; set; }	// 属性
		public int					Power			{ get; set; }
		/// <summary>
		/// For example, BaseHp 100 with an HP factor of 1.1, HpUpPercent 0.1 and HpUp 5 gives
		/// (int)110 * 1.1 + 5 = 126 in CsyDeck.
		/// </summary>
		public float				BaseHp			{ get; set; }
		public int					Appeal			{ get; set; }
		public Sprite				CardSprite		{ get; set; }
		public int					LiveID			{ get; set; }	// ライブ会場
		public int					Rarity			{ get; set; }
		/// <summary>
		/// Sum of the card's member ids, tested as a bit mask.
		/// </summary>
		public int					MemberID		{ get; set; }
		/// <summary>
		/// CsyDeck.GetSkillIndex matches skills by reference, so one skill instance shared by two
		/// cards resolves to the lower slot.
		/// </summary>
		public CsyCardSkill			Skill			{ get; set; }

		///--------------------------------------------------------
		///	リーダースキルによる上昇値（ゲーム中に再計算）
		///--------------------------------------------------------
		public float				HpUp			{ get; set; }	// 加算値
		public float				HpUpPercent		{ get; set; }	// 割合（0.1 = 10%）
		public float				PowerUp			{ get; set; }
		public float				PowerUpPercent	{ get; set; }
		public float				AppealUp		{ get; set; }
		public float				AppealUpPercent	{ get; set; }
		public float				SkillRateUp		{ get; set; }	// 発動率（0.05 = 5%）
	}
}		// end namespace solvario
