using System.Collections.Generic;
using qualanex.entity;
using fenlavia;

/// <summary>
/// Decodes one server Reward for the reward lists: SetReward, then the getters answer for that
/// reward until the next SetReward. The first field set decides the kind, in the order of the
/// present box (coin, gold, avatar part, card, exp, point, item, member exp); items are typed by
/// their master entry (tickets by atlasNo, trophies are titles).
/// </summary>
public static class PelsanexRewardListChanger
{
	private const int C_COLOR_SHARE = (int)eTortezaColorChange.eTortezaColorIdNum;	// 全員の色

	private static PelsanexRewardListChangerRewardType	m_type = PelsanexRewardListChangerRewardType.eNon;
	private static int									m_id;
	private static int									m_num;
	private static string								m_name = string.Empty;
	private static int									m_rea;
	private static int									m_member_no;
	private static AvatarParts							m_avatar;

	//----------------------------------
	// 報酬の設定
	//----------------------------------
	public static void SetReward(Reward reward)
	{
		m_type = PelsanexRewardListChangerRewardType.eNon;
		m_id = 0;
		m_num = 0;
		m_name = string.Empty;
		m_rea = 0;
		m_member_no = 0;
		m_avatar = null;

		if(reward == null)
		{
			return;
		}

		if(reward.coin > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e01_Coin;
			m_num = reward.coin;
			m_name = TortezaTextTable.GetText(eTextTbl.solvario_coin);
		}
		else if(reward.gold > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e01_Koban;
			m_num = reward.gold;
			m_name = TortezaTextTable.GetText(eTextTbl.solvario_koban);
		}
		else if(reward.avatarPartsId > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e03_avatarCard;
			m_id = reward.avatarPartsId;
			m_num = reward.cardQuantity;
			m_avatar = TortezaMenuData.GetAvatarPartsMasterList(reward.avatarPartsId);
			if(m_avatar != null)
			{
				m_name = m_avatar.name;
				m_rea = m_avatar.rare;
				m_member_no = GetAvatarColorNo(m_avatar.avatarMemberId, m_avatar.rare);
			}
		}
		else if(reward.cardId > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e03_Card;
			m_id = reward.cardId;
			m_num = reward.cardQuantity;
			Card card = TortezaMenuData.GetCardListData2(reward.cardId);
			if(card != null)
			{
				m_name = card.name;
				m_rea = card.rare;
				// A card of several members (shared card) takes the shared colour.
				if(card.cardAvatarMemberList != null && card.cardAvatarMemberList.Count == 1)
				{
					m_member_no = GetAvatarColorNo(card.cardAvatarMemberList[0].avatarMemberId, card.rare);
				}
				else
				{
					m_member_no = C_COLOR_SHARE;
				}
			}
		}
		else if(reward.ex > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e01_Exp;
			m_num = reward.ex;
			m_name = "経験値";
		}
		else if(reward.point > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e01_Kon;
			m_num = reward.point;
			m_name = TortezaTextTable.GetText(eTextTbl.solvario_kon);
		}
		else if(reward.itemId > 0)
		{
			m_id = reward.itemId;
			m_num = reward.itemQuantity;
			m_type = PelsanexRewardListChangerRewardType.e02_EventItem;
			List<Item> item_list = TortezaMenuData.GetItemList();
			Item item = (item_list != null) ? item_list.Find(i => i.id == reward.itemId) : null;
			if(item != null)
			{
				m_name = item.name;
				if(item.itemType == Item.TYPE_TICKET)
				{
					// atlasNo 1.. is the ticket kind in the order of the enum (card, avatar, event
					// card, event avatar, card half, avatar half).
					int no = (int)PelsanexRewardListChangerRewardType.e02_Tiket_card + item.atlasNo - 1;
					if(no < (int)PelsanexRewardListChangerRewardType.e02_Tiket_card || no > (int)PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half)
					{
						no = (int)PelsanexRewardListChangerRewardType.e02_Tiket_card;
					}
					m_type = (PelsanexRewardListChangerRewardType)no;
				}
				else if(item.itemType == Item.TYPE_TROPHY)
				{
					m_type = PelsanexRewardListChangerRewardType.e02_Syougou;
				}
			}
		}
		else if(reward.avatarMemberEx > 0)
		{
			m_type = PelsanexRewardListChangerRewardType.e01_MemberExp;
			m_num = reward.avatarMemberEx;
			m_name = "メンバー経験値";
		}
	}

	//----------------------------------
	// 取得
	//----------------------------------
	public static PelsanexRewardListChangerRewardType GetRewardType()
	{
		return m_type;
	}

	// Item, card or avatar part id; 0 for the currencies and exp.
	public static int GetRewardId()
	{
		return m_id;
	}

	public static int GetRewardNum()
	{
		return m_num;
	}

	public static string GetRewardName()
	{
		return m_name;
	}

	// Rarity of a card or avatar part reward.
	public static int GetRewardCardRea()
	{
		return m_rea;
	}

	// Colour number (eTortezaColorChange, 6 shared) of a card or avatar part reward.
	public static int GetRewardCardMemberNo()
	{
		return m_member_no;
	}

	// Master of an avatar part reward (null for the other kinds).
	public static AvatarParts GetavatarCard()
	{
		return m_avatar;
	}

	//----------------------------------
	// メンバーの色番号: member order 1..6 gives colour 0..5; no member (common parts) gives the
	// shared colour 6. The colour depends on the member only, whatever the rarity.
	//----------------------------------
	public static int GetAvatarColorNo(int memberId, int rare)
	{
		List<AvatarMember> list = TortezaMenuData.GetAvatarMemberList();
		AvatarMember member = (list != null) ? list.Find(i => i.id == memberId) : null;
		if(member == null || member.orderNo <= 0 || member.orderNo > C_COLOR_SHARE)
		{
			return C_COLOR_SHARE;
		}
		return member.orderNo - 1;
	}
}
