using UnityEngine;

/// <summary>
/// Reward icon: one sprite per reward kind (PelsanexCommonGetIn.eRewardTypeId 0..8). The card kind
/// (7) also tints the icon with the member colour (eTortezaColorChange, 6 = shared by all members)
/// and shows the rarity.
/// </summary>
public class PelsanexRewardIconSetObject : MonoBehaviour {
	private const int C_ICON_CARD = (int)PelsanexCommonGetIn.eRewardTypeId.eRewardType05_Card;

	public TortezaSpriteChange			m_icon_sp;		// 報酬アイコン
	public TortezaSpriteColorChange		m_icon_col;		// カードの色
	public TortezaSpriteChange			m_rea_sp;		// カードのレア

	private int							m_icon_type = -1;

	//----------------------------------
	// 表示、非表示
	//----------------------------------
	public void SetVisble(bool flg)
	{
		m_icon_sp.SetVisible(flg);
		if(m_rea_sp != null)
		{
			// The rarity only shows with a card icon.
			m_rea_sp.SetVisible(flg && m_icon_type == C_ICON_CARD);
		}
	}

	//----------------------------------
	// アイコン切り替え (card: member colour, rea: rarity; both used by the card icon only)
	//----------------------------------
	public void IconChange(int type, int card, int rea)
	{
		m_icon_type = type;
		m_icon_sp.SetSprite(type);

		if(m_icon_col != null)
		{
			if(type == C_ICON_CARD && card >= 0 && card < (int)eTortezaColorChange.eTortezaColorIdNum)
			{
				m_icon_col.ColorChange(card);
			}
			else
			{
				m_icon_col.SetColor(Color.white);
			}
		}

		if(m_rea_sp != null)
		{
			if(type == C_ICON_CARD)
			{
				m_rea_sp.SetSprite(rea);
			}
			else
			{
				m_rea_sp.SetVisible(false);
			}
		}
	}
}
