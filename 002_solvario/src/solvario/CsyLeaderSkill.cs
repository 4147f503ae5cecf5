/*
 * Holds one leader skill's condition, effect and target settings, and works out which deck slots
 * the skill applies to. CalcTargetCardArray reads the numeric IDs from the TargetArray text, then
 * checks each non-null card in the deck against every ID, using the rule that Target selects. It
 * stores the matching slot indexes in TargetCardArray. That list is cleared and rebuilt on each
 * call, so call it again whenever the deck or TargetArray changes.
 */
using System;
using System.Collections.Generic;

namespace solvario
{
	///--------------------------------------------------------
	///	リーダースキルクラス
	///--------------------------------------------------------
	[Serializable]
	public class CsyLeaderSkill
	{
		///--------------------------------------------------------
		///	メンバー変数（基本必要情報）
		///--------------------------------------------------------
		[UnityEngine.SerializeField]
		protected eLeaderSkillCondition						m_condition;		// 条件タイプID
		[UnityEngine.SerializeField]
		protected float										m_conditionValue;	// 条件の値
		[UnityEngine.SerializeField]
		protected float										m_conditionValue2;	// 条件の値２
		[UnityEngine.SerializeField]
		protected eSkillTarget								m_target;			// 効果対象
		[UnityEngine.SerializeField]
		protected string									m_targetArray;		// 効果対象IDの集合
		[UnityEngine.SerializeField]
		protected List<int>									m_targetCardIntArray;	// 上記計算後のカードID格納
		[UnityEngine.SerializeField]
		protected eLeaderSkillEffect						m_effectType;		// 効果タイプID
		[UnityEngine.SerializeField]
		protected float										m_effectValue;		// 効果の値
		[UnityEngine.SerializeField]
		protected int										m_activationLimit;	// 発動制限数

		public CsyLeaderSkill()
		{
			// Six is only the starting capacity, and the list grows if more slots match; creating
			// it here means CalcTargetCardArray can call Clear on a fresh object without a null
			// check.
			TargetCardArray = new List<int>(6);
		}

		/// <summary>
		/// Splitting "[1,2]" on these gives "", "1", "2", "" because the brackets leave empty
		/// pieces at both ends, and CalcTargetCardArray skips those pieces.
		/// </summary>
		protected static string[]							s_separators = new string[] { ",", "[", "]" };


		///--------------------------------------------------------
		///	プロパティ
		///--------------------------------------------------------
		// 条件タイプID
		public eLeaderSkillCondition						ConditionType
		{
			get { return m_condition; }
			set { m_condition = value; }
		}
		/// <summary>
		/// Casts the int straight to the enum with no range check, so an undefined number is stored
		/// as it is.
		/// </summary>
		public int											ConditionTypeId { get { return (int)m_condition; } set { m_condition = (eLeaderSkillCondition)value; } }
		// 条件の値
		public float										ConditionValue
		{
			get{ return m_conditionValue; }
			set{ m_conditionValue = value; }
		}
		// 条件の値２
		public float										ConditionValue2
		{
			get{ return m_conditionValue2; }
			set{ m_conditionValue2 = value; }
		}
		// 効果対象タイプ
		public eSkillTarget									Target
		{
			get{ return m_target; }
			set{ m_target = value; }
		}
		public int											TargetId				{ get { return (int)m_target; } set { m_target = (eSkillTarget)value; } }
		// 効果対象IDの集合
		public string										TargetArray
		{
			get{ return m_targetArray; }
			set{ m_targetArray = value; }
		}
		public List<int>									TargetCardArray
		{
			get { return m_targetCardIntArray; }
			// Outside code can change the list's contents but cannot replace the list itself.
			protected set { m_targetCardIntArray = value; }
		}
		// 効果タイプID
		public eLeaderSkillEffect							EffectType
		{
			get{ return m_effectType; }
			set{ m_effectType = value; }
		}
		public int											EffectTypeId			{ get { return (int)m_effectType; } set { m_effectType = (eLeaderSkillEffect)value; } }
		// 効果の値
		public float										EffectValue
		{
			get{ return m_effectValue; }
			set{ m_effectValue = value; }
		}
		// 発動制限数
		public int											ActivationLimit
		{
			get{ return m_activationLimit; }
			set{ m_activationLimit = value; }
		}
		// リーダースキル発動フラグ
		public bool											Active
		{
			get;
			set;
		}
		// リーダースキル発動回数
		public int											ActivationCount
		{
			get;
			set;
		}


		///--------------------------------------------------------
		///	メソッド
		///--------------------------------------------------------
		//  更新用TargetCardArray 更新
		public void CalcTargetCardArray(CsyDeck deck)
		{
			// Clearing first means a null or empty TargetArray leaves the skill with no target
			// slots.
			TargetCardArray.Clear();
			if(TargetArray == null || TargetArray == string.Empty)	return;
			
			// リーダースキル発動対象ID集合を作る
			List<int> searchIDList = new List<int>(6);
			string [] strIDs = TargetArray.Split(s_separators, StringSplitOptions.None);
			
			for(int i = 0; i < strIDs.Length; i++)
			{
				if(strIDs[i] != string.Empty)
				{
					// A piece that is not an integer, such as a letter, makes int.Parse throw;
					// TargetCardArray has already been cleared by then.
					searchIDList.Add(int.Parse(strIDs[i]));
				}
			}

			// The list records the slot index i, not a card ID; null slots are skipped, so the
			// indexes still match deck positions.
			for (int i = 0; i < deck.Card.Length; i++)
			{
				CsyCard card = deck.Card[i];
				if (card == null) continue;
				// A Target value that has no case below adds nothing, so the list stays empty.
				switch(Target)
				{
				// スキル対象がメンバー
				case eSkillTarget.CARD_MEMBER:
					for (int j = 0; j < searchIDList.Count;j++ )
					{
						// MemberID is tested as bit flags: MemberID 6 matches search ID 4 because
						// 6 & 4 = 4. The Contains check stops a slot being added twice when
						// several IDs match it.
						if((card.MemberID & searchIDList[j]) != 0 && !TargetCardArray.Contains(i))
							TargetCardArray.Add(i);
					}
					break;
				// スキル対象が属性
				case eSkillTarget.CARD_ATTRIBUTE:
					for(int j = 0; j < searchIDList.Count;j++)
					{
						// An attribute target needs an exact match between the attribute's number
						// and an ID.
						if((int)card.Attribute == searchIDList[j] && !TargetCardArray.Contains(i))
							TargetCardArray.Add(i);
					}
					break;
				// スキル対象がライブ名
				case eSkillTarget.CARD_LIVE_NAME:
					for(int j = 0; j < searchIDList.Count;j++)
					{
						if(card.LiveID == searchIDList[j] && !TargetCardArray.Contains(i))
							TargetCardArray.Add(i);
					}
					break;
				// スキル対象がレアリティ限定
				case eSkillTarget.CARD_RARITY_SPECIFIC:
					for(int j = 0; j < searchIDList.Count;j++)
					{
						if(card.Rarity == searchIDList[j] && !TargetCardArray.Contains(i))
							TargetCardArray.Add(i);
					}
					break;
				// スキル対象がレアリティ以上
				case eSkillTarget.CARD_RARITY_UP:
					for(int j = 0; j < searchIDList.Count;j++)
					{
						// A card matches when its rarity is at least any listed ID; with IDs
						// [3,5], rarity 4 matches through 3, so in effect the lowest ID decides.
						if(card.Rarity >= searchIDList[j] && !TargetCardArray.Contains(i))
							TargetCardArray.Add(i);
					}
					break;
				}
			}
		}
	}
}		// end namespace solvario
