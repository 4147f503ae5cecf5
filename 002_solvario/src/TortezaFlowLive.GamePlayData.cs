/*
 * Turns the selections made on the live setup screen into the CsySolvario input objects, pushes
 * them through CsySolvario.SetupLiveData, and then fills CsySolvario.LiveData and
 * CsySolvario.GameSettings. Event flags on TortezaMenuData take priority over m_mode_no when
 * choosing the song, area and mission. m_game_no decides the music-item type, whether leader
 * skills and damage are applied, and whether play continues or leaves for view playback. Along the
 * way many selections are written back into TortezaMenuData, including select params 0 to 6, the
 * chosen movie, the deck number and the high score.
 */
using solvario;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flow step run just before a song starts. It collects the chosen deck, leader skills, song,
/// movie, difficulty and mission, hands them to CsySolvario, then either continues to play or
/// leaves for view-only playback.
/// </summary>
public partial class TortezaFlowLive : TortezaFlowBase
{
	//----------- 定数定義

	private void SetGamePlayData()
	{
		// Picks the song table index and area id. Challenge, bingo and score-ranking events are
		// checked before m_mode_no, so an event flag wins over any mode. Modes 1 and 3 map the
		// song index to an area through m_music_area_tbl. Mode 0 reuses what TortezaMenuData
		// already holds. Any other mode falls back to song 0 and area 1.
		int deck_sel_no = m_deck_sel_no;
		int live_music_sel_no;
		int sel_area_id;
		if (TortezaMenuData.EventChallengeLiveFlg)
		{
			live_music_sel_no = m_music_sel_no;
			qualanex.entity.Mission mission = this.m_event_response.targetArea.missionList.Find((qualanex.entity.Mission i) => i.id == TortezaMenuData.SelEventChallengeId);
			sel_area_id = mission.areaId;
		}
		else if (TortezaMenuData.EventBingoLiveFlg)
		{
			live_music_sel_no = m_music_sel_no;
			sel_area_id = this.m_bingo_mission_data.areaId;
		}
		else if (TortezaMenuData.EventScoreRankingLiveFlg)
		{
			live_music_sel_no = m_music_sel_no;
			sel_area_id = this.m_score_ranking_mission_data.areaId;
		}
		else if (this.m_mode_no == 1 || this.m_mode_no == 3)
		{
			live_music_sel_no = m_music_sel_no;
			sel_area_id = this.m_music_area_tbl[live_music_sel_no];
		}
		else if (this.m_mode_no == 0)
		{
			live_music_sel_no = TortezaMenuData.LiveMusicTblNo;
			sel_area_id = TortezaMenuData.SelAreaId;
		}
		else
		{
			live_music_sel_no = 0;
			sel_area_id = 1;
		}

		qualanex.entity.Movie movie;
		// Modes 1, 3 and the fallback write the picked movie back to TortezaMenuData. Mode 0 reads the
		// movie already stored there.
		if (this.m_mode_no == 1 || this.m_mode_no == 3)
		{
			movie = this.m_movie_tbl_list[this.m_movie_sel_no];
			TortezaMenuData.LiveSelMovieData = this.m_movie_tbl_list[this.m_movie_sel_no];
		}
		else if (this.m_mode_no == 0)
		{
			movie = TortezaMenuData.LiveSelMovieData;
		}
		else
		{
			movie = this.m_movie_tbl_list[this.m_movie_sel_no];
			TortezaMenuData.LiveSelMovieData = this.m_movie_tbl_list[this.m_movie_sel_no];
		}

		// The deck's head and body avatar parts are looked up here; the resulting records feed the
		// leader skills below and are not part of the card slots.
		TortezaDeck deckDic = TortezaMenuData.GetDeckDic(deck_sel_no);
		long[] id_tbl = deckDic.IdTbl;
		long avatarHeadId = deckDic.AvatarHeadId;
		TortezaAvatarParts avatarPartsDataInId = TortezaMenuData.GetAvatarPartsDataInId(avatarHeadId);
		avatarHeadId = deckDic.AvatarBodyId;
		TortezaAvatarParts avatarPartsDataInId2 = TortezaMenuData.GetAvatarPartsDataInId(avatarHeadId);
		CsyDeck csyDeck = new CsyDeck();
		// Every deck gets exactly six card slots, matching the six-entry id_tbl read in the loop
		// below.
		csyDeck.Card = new CsyCard[6];

		List<qualanex.entity.EventCard> eventCardList = null;
		qualanex.response.EventResponse eventListResponse = TortezaMenuData.GetEventListResponse();
		// Checked once, so the per-card event scan can skip every card when no event list was
		// received.
		bool event_list_flg = false;

		if (eventListResponse != null && eventListResponse.eventList != null)
		{
			event_list_flg = true;
		}

		for (int card_no = 0; card_no < 6; card_no++)
		{
			// An id of 0 or less marks an empty slot, which is stored as null rather than as an
			// empty CsyCard.
			if (id_tbl[card_no] > 0L)
			{
				CsyCard csyCard = new CsyCard();
				TortezaCard cardInId = TortezaMenuData.GetCardInId(id_tbl[card_no]);
				csyCard.ID = cardInId.CardID;
				csyCard.Name = cardInId.Name;
				csyCard.Attribute = (eSolvarioAttribute)(int)cardInId.Element;
				csyCard.Power = cardInId.Power;
				csyCard.BaseHp = cardInId.Hp;
				csyCard.Appeal = cardInId.Appeal;
				// Sprite indices are zero-based while card ids start at 1, so card 12 uses sprite
				// 11.
				csyCard.CardSprite = this.m_card_tex_list.GetCardSprite(cardInId.CardID - 1, false);
				csyCard.LiveID = cardInId.LivePlaceId;
				csyCard.Rarity = cardInId.Rare;
				List<qualanex.entity.Card> cardMasterList = TortezaMenuData.GetCardMasterList();
				qualanex.entity.Card card = cardMasterList.Find((qualanex.entity.Card i) => i.id == cardInId.CardID);
				int member_id = 0;

				// MemberID is the sum of every avatar member id on the master card, e.g. members 2
				// and 5 give 7. A card missing from the master list defaults to 1.
				if (card != null)
				{
					int j = 0;
					while (j < card.cardAvatarMemberList.Count)
					{
						member_id += card.cardAvatarMemberList[j].avatarMemberId;
						j++;
					}
				}
				else
				{
					member_id = 1;
				}

				csyCard.MemberID = member_id;

				// A SkillId of 0 or less leaves Skill null. Otherwise the skill level's value1,
				// value2, value3 and actionTime supply condition, effect, rate and duration.
				if (cardInId.SkillId > 0)
				{
					CsyCardSkill csyCardSkill = new CsyCardSkill();
					qualanex.entity.Card cardListData2 = TortezaMenuData.GetCardListData2(cardInId.CardID);
					qualanex.entity.SkillLv skillLv = cardListData2.skill.skillLvList.Find((qualanex.entity.SkillLv i) => i.lv == cardInId.SkillLv);
					csyCardSkill.ConditionTypeId = cardInId.ConditionType;
					csyCardSkill.EffectType = (eSkillEffect)cardInId.EffectType;
					csyCardSkill.ConditionValue = (float)skillLv.value1;
					csyCardSkill.EffectValue = (float)skillLv.value2;
					bool event_card_flg = false;

					// Scans every event's card list without stopping early. Finding the card in
					// any one of them is enough to set the flag.
					if (event_list_flg)
					{
						int k = 0;
						while (k < eventListResponse.eventList.Count)
						{
							eventCardList = eventListResponse.eventList[k].eventCardList;
							qualanex.entity.EventCard eventCard = null;

							if (eventCardList != null)
							{
								eventCard = eventCardList.Find((qualanex.entity.EventCard i) => i.cardId == cardInId.CardID);
							}

							if (eventCard != null)
							{
								event_card_flg = true;
							}
							k++;
						}
					}

					// A card that belongs to an event always triggers its skill at rate 100. Every
					// other card uses value3 from its skill level.
					if (event_card_flg)
					{
						csyCardSkill.Rate = 100f;
					}
					else
					{
						csyCardSkill.Rate = (float)skillLv.value3;
					}

					csyCardSkill.Duration = (float)skillLv.actionTime;
					csyCardSkill.ActivationLimit = skillLv.count;
					csyCard.Skill = csyCardSkill;
				}
				else
				{
					csyCard.Skill = null;
				}

				csyDeck.Card[card_no] = csyCard;
			}
			else
			{
				csyDeck.Card[card_no] = null;
			}
		}

		// csyLeader is built from this deck's head and body parts, csyLeader2 from the sub
		// leader's parts. The four blocks below share a single CsyLeaderSkill variable, and it is
		// recreated before each block.
		CsyLeader csyLeader = new CsyLeader();
		CsyLeader csyLeader2 = new CsyLeader();
		CsyLeaderSkill csyLeaderSkill = new CsyLeaderSkill();
		// condition_clear stays -1 unless a condition type below is met. same_member is set once
		// and reused by all four skill blocks.
		int condition_clear = -1;
		int same_member = -1;
		qualanex.entity.AvatarParts avatarPartsMasterList;
		qualanex.entity.AvatarParts avatarPartsMasterList2;
		qualanex.entity.AvatarParts avatarPartsMasterList3;
		qualanex.entity.AvatarParts avatarPartsMasterList4;
		qualanex.entity.UserDeck friend_deck;

		// When m_game_no is 2 there is no friend deck, so the sub leader parts are copied from
		// this deck. In that mode every leader skill ends up null anyway.
		if (this.m_game_no == 2)
		{
			friend_deck = null;
			avatarPartsMasterList3 = TortezaMenuData.GetAvatarPartsMasterList(avatarPartsDataInId.AvatarPartsId);
			avatarPartsMasterList4 = TortezaMenuData.GetAvatarPartsMasterList(avatarPartsDataInId2.AvatarPartsId);
		}
		else
		{
			friend_deck = TortezaMenuData.GuestUserMeta.selectUserDeck;
			avatarPartsMasterList3 = TortezaMenuData.GetAvatarPartsMasterList(friend_deck.headUserAvatarParts.avatarPartsId);
			avatarPartsMasterList4 = TortezaMenuData.GetAvatarPartsMasterList(friend_deck.bodyUserAvatarParts.avatarPartsId);
		}

		avatarPartsMasterList = TortezaMenuData.GetAvatarPartsMasterList(avatarPartsDataInId.AvatarPartsId);
		avatarPartsMasterList2 = TortezaMenuData.GetAvatarPartsMasterList(avatarPartsDataInId2.AvatarPartsId);
		Debug.Log("mh:" + avatarPartsMasterList.id);
		Debug.Log("mb:" + avatarPartsMasterList2.id);
		Debug.Log("fh:" + avatarPartsMasterList3.id);
		Debug.Log("fb:" + avatarPartsMasterList4.id);
		int condition_type = -1;
		int skill_effect_id;

		if (avatarPartsMasterList != null)
		{
			skill_effect_id = avatarPartsMasterList.avatarPartsSkillEffectId;
		}
		else
		{
			skill_effect_id = -1;
		}

		if (skill_effect_id > 0)
		{
			condition_type = avatarPartsMasterList.avatarPartsSkillCondition.type;
		}

		// same_member compares the avatar member of this deck's head with the sub leader's head.
		// It is used only by condition type 14.
		if (avatarPartsMasterList.avatarMemberId == avatarPartsMasterList3.avatarMemberId)
		{
			same_member = 1;
		}

		// Each condition type compares a fixed pair of parts. Type 11 checks the heads, 12 the
		// bodies, 13 both, and 14 the head member. The same comparisons are repeated in all four
		// skill blocks, no matter which part owns the skill.
		if (condition_type == 11)
		{
			if (avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 14)
		{
			if (same_member > 0)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 13)
		{
			if (avatarPartsMasterList2.id == avatarPartsMasterList4.id && avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 12 && avatarPartsMasterList2.id == avatarPartsMasterList4.id)
		{
			condition_clear = 1;
		}

		// A skill is attached only when the part has an effect id above 0 and the mode is not 2.
		// Its level entry is found by the user's skill level for that part.
		if (avatarPartsMasterList.avatarPartsSkillEffectId > 0 && this.m_game_no != 2)
		{
			qualanex.entity.AvatarPartsSkillEffectLv avatarPartsSkillEffectLv = avatarPartsMasterList.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Find((qualanex.entity.AvatarPartsSkillEffectLv i) => i.lv == avatarPartsDataInId.SkillLv);
			csyLeaderSkill.ConditionTypeId = avatarPartsMasterList.avatarPartsSkillCondition.type;

			// A met condition forces ConditionValue to 1. Otherwise the master value1 is used as
			// it stands.
			if (condition_clear < 0)
			{
				csyLeaderSkill.ConditionValue = (float)avatarPartsMasterList.avatarPartsSkillCondition.value1;
			}
			else
			{
				csyLeaderSkill.ConditionValue = 1f;
			}

			csyLeaderSkill.Target = (eSkillTarget)avatarPartsMasterList.avatarPartsSkillCondition.targetType;
			csyLeaderSkill.EffectType = (eLeaderSkillEffect)avatarPartsMasterList.avatarPartsSkillEffect.type;
			csyLeaderSkill.TargetArray = avatarPartsMasterList.avatarPartsSkillCondition.targetArray;
			csyLeaderSkill.ConditionValue2 = (int)avatarPartsMasterList.avatarPartsSkillCondition.value2;
			csyLeaderSkill.EffectValue = (float)avatarPartsSkillEffectLv.value1;
			csyLeaderSkill.ActivationLimit = avatarPartsSkillEffectLv.actionCount;
			csyLeader.SkillHead = csyLeaderSkill;
		}
		else
		{
			Debug.Log("leader head skill null");
			csyLeader.SkillHead = null;
		}

		// A new instance is needed here: csyLeader.SkillHead keeps a reference to the previous
		// one, and reusing it would overwrite the head skill.
		csyLeaderSkill = new CsyLeaderSkill();
		condition_clear = -1;
		condition_type = -1;

		if (avatarPartsMasterList2 != null)
		{
			skill_effect_id = avatarPartsMasterList2.avatarPartsSkillEffectId;
		}
		else
		{
			skill_effect_id = -1;
		}

		if (skill_effect_id > 0)
		{
			condition_type = avatarPartsMasterList2.avatarPartsSkillCondition.type;
		}

		if (condition_type == 11)
		{
			if (avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 14)
		{
			if (same_member > 0)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 13)
		{
			if (avatarPartsMasterList2.id == avatarPartsMasterList4.id && avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 12 && avatarPartsMasterList2.id == avatarPartsMasterList4.id)
		{
			condition_clear = 1;
		}

		if (avatarPartsMasterList2.avatarPartsSkillEffectId > 0 && this.m_game_no != 2)
		{
			qualanex.entity.AvatarPartsSkillEffectLv avatarPartsSkillEffectLv2 = avatarPartsMasterList2.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Find((qualanex.entity.AvatarPartsSkillEffectLv i) => i.lv == avatarPartsDataInId2.SkillLv);
			csyLeaderSkill.ConditionTypeId = avatarPartsMasterList2.avatarPartsSkillCondition.type;

			if (condition_clear < 0)
			{
				csyLeaderSkill.ConditionValue = (float)avatarPartsMasterList2.avatarPartsSkillCondition.value1;
			}
			else
			{
				csyLeaderSkill.ConditionValue = 1f;
			}

			csyLeaderSkill.Target = (eSkillTarget)avatarPartsMasterList2.avatarPartsSkillCondition.targetType;
			csyLeaderSkill.EffectType = (eLeaderSkillEffect)avatarPartsMasterList2.avatarPartsSkillEffect.type;
			csyLeaderSkill.TargetArray = avatarPartsMasterList2.avatarPartsSkillCondition.targetArray;
			csyLeaderSkill.ConditionValue2 = (int)avatarPartsMasterList2.avatarPartsSkillCondition.value2;
			csyLeaderSkill.EffectValue = (float)avatarPartsSkillEffectLv2.value1;
			csyLeaderSkill.ActivationLimit = avatarPartsSkillEffectLv2.actionCount;
			csyLeader.SkillBody = csyLeaderSkill;
		}
		else
		{
			Debug.Log("leader body skill null");
			csyLeader.SkillBody = null;
		}

		// From here the source is the sub leader's parts. In modes other than 2, skill levels come
		// from friend_deck, not from the local avatar data.
		csyLeaderSkill = new CsyLeaderSkill();
		condition_clear = -1;
		condition_type = -1;

		if (avatarPartsMasterList3 != null)
		{
			skill_effect_id = avatarPartsMasterList3.avatarPartsSkillEffectId;
		}
		else
		{
			skill_effect_id = -1;
		}

		if (skill_effect_id > 0)
		{
			condition_type = avatarPartsMasterList3.avatarPartsSkillCondition.type;
		}

		if (condition_type == 11)
		{
			if (avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 14)
		{
			if (same_member > 0)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 13)
		{
			if (avatarPartsMasterList2.id == avatarPartsMasterList4.id && avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 12 && avatarPartsMasterList2.id == avatarPartsMasterList4.id)
		{
			condition_clear = 1;
		}

		// friend_deck is null when m_game_no is 2. The m_game_no check comes before the Find that
		// reads it, so that lambda never runs in this mode.
		if (avatarPartsMasterList3.avatarPartsSkillEffectId > 0 && this.m_game_no != 2)
		{
			qualanex.entity.AvatarPartsSkillEffectLv avatarPartsSkillEffectLv3 = avatarPartsMasterList3.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Find((qualanex.entity.AvatarPartsSkillEffectLv i) => i.lv == friend_deck.headUserAvatarParts.skillLv);
			csyLeaderSkill.ConditionTypeId = avatarPartsMasterList3.avatarPartsSkillCondition.type;

			if (condition_clear < 0)
			{
				csyLeaderSkill.ConditionValue = (float)avatarPartsMasterList3.avatarPartsSkillCondition.value1;
			}
			else
			{
				csyLeaderSkill.ConditionValue = 1f;
			}

			csyLeaderSkill.Target = (eSkillTarget)avatarPartsMasterList3.avatarPartsSkillCondition.targetType;
			csyLeaderSkill.EffectType = (eLeaderSkillEffect)avatarPartsMasterList3.avatarPartsSkillEffect.type;
			csyLeaderSkill.TargetArray = avatarPartsMasterList3.avatarPartsSkillCondition.targetArray;
			csyLeaderSkill.ConditionValue2 = (int)avatarPartsMasterList3.avatarPartsSkillCondition.value2;
			csyLeaderSkill.EffectValue = (float)avatarPartsSkillEffectLv3.value1;
			csyLeaderSkill.ActivationLimit = avatarPartsSkillEffectLv3.actionCount;
			csyLeader2.SkillHead = csyLeaderSkill;
		}
		else
		{
			Debug.Log("sub leader head skill null");
			csyLeader2.SkillHead = null;
		}

		csyLeaderSkill = new CsyLeaderSkill();
		condition_clear = -1;
		condition_type = -1;

		if (avatarPartsMasterList4 != null)
		{
			skill_effect_id = avatarPartsMasterList4.avatarPartsSkillEffectId;
		}
		else
		{
			skill_effect_id = -1;
		}

		if (skill_effect_id > 0)
		{
			condition_type = avatarPartsMasterList4.avatarPartsSkillCondition.type;
		}

		if (condition_type == 11)
		{
			if (avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 14)
		{
			if (same_member > 0)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 13)
		{
			if (avatarPartsMasterList2.id == avatarPartsMasterList4.id && avatarPartsMasterList.id == avatarPartsMasterList3.id)
			{
				condition_clear = 1;
			}
		}
		else if (condition_type == 12 && avatarPartsMasterList2.id == avatarPartsMasterList4.id)
		{
			condition_clear = 1;
		}

		if (avatarPartsMasterList4.avatarPartsSkillEffectId > 0 && this.m_game_no != 2)
		{
			qualanex.entity.AvatarPartsSkillEffectLv avatarPartsSkillEffectLv4 = avatarPartsMasterList4.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Find((qualanex.entity.AvatarPartsSkillEffectLv i) => i.lv == friend_deck.bodyUserAvatarParts.skillLv);
			csyLeaderSkill.ConditionTypeId = avatarPartsMasterList4.avatarPartsSkillCondition.type;

			if (condition_clear < 0)
			{
				csyLeaderSkill.ConditionValue = (float)avatarPartsMasterList4.avatarPartsSkillCondition.value1;
			}
			else
			{
				csyLeaderSkill.ConditionValue = 1f;
			}

			csyLeaderSkill.Target = (eSkillTarget)avatarPartsMasterList4.avatarPartsSkillCondition.targetType;
			csyLeaderSkill.EffectType = (eLeaderSkillEffect)avatarPartsMasterList4.avatarPartsSkillEffect.type;
			csyLeaderSkill.TargetArray = avatarPartsMasterList4.avatarPartsSkillCondition.targetArray;
			csyLeaderSkill.ConditionValue2 = (int)avatarPartsMasterList4.avatarPartsSkillCondition.value2;
			csyLeaderSkill.EffectValue = (float)avatarPartsSkillEffectLv4.value1;
			csyLeaderSkill.ActivationLimit = avatarPartsSkillEffectLv4.actionCount;
			csyLeader2.SkillBody = csyLeaderSkill;
		}
		else
		{
			Debug.Log("sub leader body skill null");
			csyLeader2.SkillBody = null;
		}

		// Both leaders are attached only after all four skill blocks have run, because each block
		// may fill a slot on either leader.
		csyDeck.Leader = csyLeader;
		csyDeck.SubLeader = csyLeader2;
		// UseDeckNo is one-based, so selection index 0 is stored as deck 1.
		TortezaMenuData.UseDeckNo = m_deck_sel_no + 1;
		Debug.Log("music_sel_no:" + live_music_sel_no);
		// Finds the song record by the id that m_music_tbl holds at the chosen index.
		qualanex.entity.Music music = this.m_music_list.Find((qualanex.entity.Music i) => i.id == this.m_music_tbl[live_music_sel_no]);
		// The music item must match all three values: type mapped through m_game_no_change_tbl,
		// length mapped through m_music_len_change_tbl, and difficulty m_diff_no. Its id, score
		// thresholds and high-score lookup all depend on this match.
		qualanex.entity.MusicItem music_item = music.musicItemList.Find((qualanex.entity.MusicItem i) => i.type == this.m_game_no_change_tbl[this.m_game_no] && i.musicType == this.m_music_len_change_tbl[this.m_music_len_no] && i.defficulty == this.m_diff_no);
		qualanex.entity.UserMusicItem userMusicItem = this.m_area_response.userMusicItemList.Find((qualanex.entity.UserMusicItem i) => i.musicItemId == music_item.id);

		// A song the user has never cleared has no user music item, so its high score is recorded
		// as 0.
		if (userMusicItem != null)
		{
			TortezaMenuData.SelMusicHighScore = (int)userMusicItem.bestScore;
		}
		else
		{
			TortezaMenuData.SelMusicHighScore = 0;
		}

		// Select params record this play: 0 mission, 1 music item, 2 movie, 3 deck, 4 area boost,
		// 5 difficulty, 6 co-op flag.
		TortezaMenuData.SetSelectParam(1, music_item.id);
		int select_param = movie.id;
		TortezaMenuData.SetMusicId(this.m_music_tbl[live_music_sel_no]);
		TortezaMenuData.SetSelectParam(2, select_param);
		select_param = (int)deckDic.ID;
		TortezaMenuData.SetSelectParam(3, select_param);
		qualanex.entity.Area liveSelAreaData = TortezaMenuData.LiveSelAreaData;
		select_param = -1;

		// An area boost is recorded only for non-event plays whose selected area has one. Every
		// other case stores -1.
		if (!TortezaMenuData.EventChallengeLiveFlg && !TortezaMenuData.EventBingoLiveFlg && !TortezaMenuData.EventScoreRankingLiveFlg && liveSelAreaData.areaBoost != null)
		{
			select_param = liveSelAreaData.areaBoost.id;
		}

		TortezaMenuData.SetSelectParam(4, select_param);
		TortezaMenuData.SetSelectParam(5, this.m_diff_no);

		// Param 6 stores co-op as 1 and solo as 0.
		if (!this.m_coop_flg)
		{
			select_param = 0;
		}
		else
		{
			select_param = 1;
		}

		TortezaMenuData.SetSelectParam(6, select_param);

		CsyMovieData csyMovieData = new CsyMovieData();
		CsySeqData csySeqData = new CsySeqData();
		csyMovieData.MovieFilename = movie.movieFileName;
		csyMovieData.Attribute = (eSolvarioAttribute)movie.element;

		// A movie type of 0 marks the movie as free. Any other type marks it as paid.
		if (movie.type == 0)
		{
			csyMovieData.IsPaid = false;
		}
		else
		{
			csyMovieData.IsPaid = true;
		}

		// A mapped length of 0 means the full song. Any other value selects the short version, and
		// with it the short fade time below.
		if (this.m_music_len_change_tbl[this.m_music_len_no] == 0)
		{
			csyMovieData.IsShort = false;
		}
		else
		{
			csyMovieData.IsShort = true;
		}

		csyMovieData.ShortDuration = (int)movie.shortTime;
		float fadeTime = 2.5f;

		// The 2.5 default is always replaced. Fade times are stored in milliseconds, so 3000
		// becomes 3 seconds.
		if (this.m_music_len_change_tbl[this.m_music_len_no] == 0)
		{
			fadeTime = movie.fadeTime / 1000f;
		}
		else
		{
			fadeTime = movie.shortFadeTime / 1000f;
		}

		csyMovieData.FadeTime = fadeTime;
		csyMovieData.LiveID = movie.livePlaceId;

		qualanex.entity.MissionDifficulty missionDifficulty;
		List<qualanex.entity.Mission> mission_list = null;

		// Finds the mission difficulty row that supplies damage. It matches difficulty, mapped
		// type and mapped length in the same way as the music item.
		if (TortezaMenuData.EventChallengeLiveFlg)
		{
			mission_list = this.m_event_response.targetArea.missionList;
			qualanex.entity.Mission mission = this.m_event_response.targetArea.missionList.Find((qualanex.entity.Mission i) => i.id == TortezaMenuData.SelEventChallengeId);
			missionDifficulty = mission.missionDifficultyList.Find((qualanex.entity.MissionDifficulty i) => i.defficulty == this.m_diff_no && i.type == this.m_game_no_change_tbl[this.m_game_no] && i.musicType == this.m_music_len_change_tbl[this.m_music_len_no]);
		}
		else if (TortezaMenuData.EventBingoLiveFlg)
		{
			qualanex.entity.Mission mission;

			// Bingo picks the ex mission when CheckEventMovie accepts the chosen movie. The play
			// mission below makes the same choice, so the two always agree.
			if (!CheckEventMovie(movie.id))
			{
				mission = this.m_bingo_mission_data;
			}
			else
			{
				mission = this.m_bingo_mission_ex_data;
			}

			missionDifficulty = mission.missionDifficultyList.Find((qualanex.entity.MissionDifficulty i) => i.defficulty == this.m_diff_no && i.type == this.m_game_no_change_tbl[this.m_game_no] && i.musicType == this.m_music_len_change_tbl[this.m_music_len_no]);
		}
		else if(TortezaMenuData.EventScoreRankingLiveFlg)
		{
			missionDifficulty = this.m_score_ranking_mission_data.missionDifficultyList.Find((qualanex.entity.MissionDifficulty i) => i.defficulty == this.m_diff_no && i.type == this.m_game_no_change_tbl[this.m_game_no] && i.musicType == this.m_music_len_change_tbl[this.m_music_len_no]);
		}
		else
		{
			// mission_list comes from CitySelect in mode 0 and from the selected area otherwise.
			// It is also reused below to pick the play mission.
			if (this.m_mode_no == 0)
			{
				mission_list = TortezaMenuData.CitySelect.missionList;
			}
			else
			{
				mission_list = this.m_area_list.Find((qualanex.entity.Area i) => i.id == sel_area_id).missionList;
			}

			missionDifficulty = mission_list.Find((qualanex.entity.Mission i) => i.areaId == sel_area_id).missionDifficultyList.Find((qualanex.entity.MissionDifficulty i) => i.defficulty == this.m_diff_no && i.type == this.m_game_no_change_tbl[this.m_game_no] && i.musicType == this.m_music_len_change_tbl[this.m_music_len_no]);
		}
		csySeqData.Difficulty = (eDifficulty)this.m_diff_no;

		// Mode 2, or a missing difficulty row, gives zero damage.
		if (this.m_game_no != 2)
		{
			if (missionDifficulty != null)
			{
				csySeqData.DamageBase = missionDifficulty.missDamage;
			}
			else
			{
				csySeqData.DamageBase = 0f;
			}
		}
		else
		{
			csySeqData.DamageBase = 0f;
		}

		// Slot 0 is a fixed zero floor. Slots 1 to 5 run from border score through B, A and S up
		// to the top score.
		int[] score_rank_tbl = new int[6];
		score_rank_tbl[0] = 0;
		score_rank_tbl[1] = music_item.borderScore;
		score_rank_tbl[2] = (int)music_item.bScore;
		score_rank_tbl[3] = (int)music_item.aScore;
		score_rank_tbl[4] = (int)music_item.sScore;
		score_rank_tbl[5] = (int)music_item.excScore;
		csySeqData.ScoreRankThreshold = score_rank_tbl;
		Debug.Log(string.Concat(new object[] { "exc:", score_rank_tbl[5], " s:", score_rank_tbl[4], " a:", score_rank_tbl[3], " b:", score_rank_tbl[2], " c:", score_rank_tbl[1] }));
		csySeqData.NoteData = this.m_seq_text;
		csySeqData.TitleTextureName = this.m_music_tex;

		qualanex.entity.MissionCondition missionCondition;
		CsyMission csyMission = new CsyMission();
		CsyMissionCondition csyMissionCondition;
		int condition_count;
		int condition_total = 0;
		csyMission.Conditions = new List<CsyMissionCondition>();
		qualanex.entity.Mission play_mission;

		// The mission whose conditions are sent to the game follows the same priority: event flags
		// first, then mode. Modes 1 and 3 and the fallback take the first mission in the list,
		// while mode 0 looks up LiveMissionId.
		if (TortezaMenuData.EventChallengeLiveFlg)
		{
			qualanex.entity.Mission mission = this.m_event_response.targetArea.missionList.Find((qualanex.entity.Mission i) => i.id == TortezaMenuData.SelEventChallengeId);
			play_mission = mission;
		}
		else if (TortezaMenuData.EventBingoLiveFlg)
		{
			if (CheckEventMovie(movie.id))
			{
				play_mission = this.m_bingo_mission_ex_data;
			}
			else
			{
				play_mission = this.m_bingo_mission_data;
			}

			// Bingo also records which of its two missions was played.
			TortezaMenuData.PlayBingoMissionId = play_mission.id;
		}
		else if(TortezaMenuData.EventScoreRankingLiveFlg)
		{
			play_mission = this.m_score_ranking_mission_data;
		}
		else if (this.m_mode_no == 1 || this.m_mode_no == 3)
		{
			play_mission = mission_list[0];
		}
		else if (this.m_mode_no == 0)
		{
			play_mission = mission_list.Find((qualanex.entity.Mission i) => i.id == TortezaMenuData.LiveMissionId);
		}
		else
		{
			play_mission = mission_list[0];
		}

		TortezaMenuData.SetSelectParam(0, play_mission.id);
		Debug.Log("mission-----------------------------------------------------start");

		// Each master condition is copied with value1 and value2 converted to float, and some
		// types are pre-marked as cleared before play starts.
		condition_count = play_mission.missionConditionList.Count;
		condition_total += condition_count;
		for (int i = 0; i < condition_count; i++)
		{
			missionCondition = play_mission.missionConditionList[i];
			csyMissionCondition = new CsyMissionCondition();
			csyMissionCondition.Type = (CsyMissionCondition.eType)missionCondition.type;
			csyMissionCondition.Value = (float)missionCondition.value1;
			csyMissionCondition.Value2 = (float)missionCondition.value2;

			// Type 23 sends half of value1, e.g. 80 becomes 40.
			if (missionCondition.type == 23)
			{
				csyMissionCondition.Value = (float)missionCondition.value1 / 2f;
			}

			// Type 24 is always pre-cleared. Types 25 to 28 are pre-cleared when the chosen
			// difficulty, mode or length matches the preset member they are compared with; type 26
			// accepts any difficulty at or above its preset.
			if (missionCondition.type == 24)
			{
				csyMissionCondition.Cleared = true;
			}
			else if (missionCondition.type == 25)
			{
				if (this.m_diff_no == this.m_mission_diff_set)
				{
					csyMissionCondition.Cleared = true;
				}
			}
			else if (missionCondition.type == 26)
			{
				if (this.m_diff_no >= this.m_mission_diff_over_set)
				{
					csyMissionCondition.Cleared = true;
				}
			}
			else if (missionCondition.type == 27)
			{
				if (this.m_game_no == this.m_mission_mode_set)
				{
					csyMissionCondition.Cleared = true;
				}
			}
			else if (missionCondition.type == 28)
			{
				if (this.m_music_len_no == this.m_music_len_set)
				{
					csyMissionCondition.Cleared = true;
				}
			}
			csyMission.Conditions.Add(csyMissionCondition);
		}

		// A mission with no conditions is passed on as null instead of as an empty list.
		if (condition_total <= 0)
		{
			csyMission = null;
		}

		csyMovieData.SubtitleString = string.Empty;
		// Maps the option's GUI pattern index to the value sent to the game. Index 2 is never
		// assigned, so it stays 0. This gives 0→3, 1→4, 2→0, 3→1, 4→2.
		int[] gui_pattern_tbl = new int[5];
		gui_pattern_tbl[0] = 3;
		gui_pattern_tbl[1] = 4;
		gui_pattern_tbl[3] = 1;
		gui_pattern_tbl[4] = 2;
		// Called only after NoteData, the title texture and the score thresholds have been set on
		// csySeqData.
		csySeqData.ParseSongData();

		// A tutorial forces the stored GUI pattern to 0 before the options are read into the
		// settings below.
		if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
		{
			TortezaMenuData.SetGuiPattern(0);
		}

		// Everything built above is passed in here. The LiveData writes further down happen after
		// this call.
		CsySolvario.SetupLiveData(csyMovieData, csySeqData, csyDeck, csyMission);
		CsyGameSettings csyGameSettings = new CsyGameSettings();
		CsyGameSettings gameOption = TortezaMenuData.GetGameOption();
		csyGameSettings.NoteSpeedLive = gameOption.NoteSpeedLive;
		csyGameSettings.NoteSpeedRhythm = gameOption.NoteSpeedRhythm;
		csyGameSettings.IconDesignLive = gameOption.IconDesignLive;
		csyGameSettings.IconDesignRhythm = gameOption.IconDesignRhythm;
		csyGameSettings.ComboDisplayPositionLive = gameOption.ComboDisplayPositionLive;
		csyGameSettings.ComboDisplayPositionRhythm = gameOption.ComboDisplayPositionRhythm;
		csyGameSettings.RatingDisplayPositionLive = gameOption.RatingDisplayPositionLive;
		csyGameSettings.RatingDisplayPositionRhythm = gameOption.RatingDisplayPositionRhythm;
		csyGameSettings.SkillActivationDisplayLive = gameOption.SkillActivationDisplayLive;
		csyGameSettings.SkillActivationDisplayRhythm = gameOption.SkillActivationDisplayRhythm;
		csyGameSettings.CallDisplay = gameOption.CallDisplay;
		csyGameSettings.Chime = gameOption.Chime;
		csyGameSettings.NoteDirection = gameOption.NoteDirection;
		// The game option's own pattern index is used twice: it selects the mapped GUI value here
		// and the button offset block below.
		csyGameSettings.GUIPattern = gui_pattern_tbl[(int)gameOption.GUIPattern];
		TortezaMenuData.GameOptionPatternType = csyGameSettings.GUIPattern;
		Vector3[] button_offsets = new Vector3[6];

		for (int i = 0; i < 6; i++)
		{
			// ButtonOffsets holds six entries for each pattern, so pattern 2 reads entries 12 to
			// 17.
			int offset_no = i + 6 * (int)gameOption.GUIPattern;
			button_offsets[i] = gameOption.ButtonOffsets[offset_no];
		}

		csyGameSettings.ButtonOffsets = button_offsets;
		// The deck number is passed one-based, matching UseDeckNo, and the color number it returns
		// indexes sPenlightDefaultColor.
		int deckLeaderColorNo = TortezaMenuData.GetDeckLeaderColorNo(deck_sel_no + 1);
		Color color = CsySolvario.sPenlightDefaultColor[deckLeaderColorNo];
		CsySolvario.LiveData.PenlightColorLeader = color;
		List<Color> penlight_color_list = new List<Color>();
		int[] oshiNoList = TortezaMenuData.GetOshiNoList();
		int oshi_count = 0;

		// Each oshi number adds one color. Without an oshi list, the list holds only the leader
		// color, and an empty array leaves it empty.
		if (oshiNoList != null)
		{
			oshi_count = oshiNoList.Length;

			for (int i = 0; i < oshi_count; i++)
			{
				color = CsySolvario.sPenlightDefaultColor[oshiNoList[i]];
				penlight_color_list.Add(color);
			}
		}
		else
		{
			penlight_color_list.Add(color);
		}

		CsySolvario.LiveData.PenlightColorList = penlight_color_list;

		// Background textures are written only when set, so a null here keeps whatever LiveData
		// already holds.
		if (this.m_background_tex_top != null)
		{
			CsySolvario.LiveData.BackgroundTexTop = this.m_background_tex_top;
		}

		if (this.m_background_tex_mid != null)
		{
			CsySolvario.LiveData.BackgroundTexMid = this.m_background_tex_mid;
		}

		TortezaMenuData.ViewModeFlg = false;

		// Game 0 is live and game 1 is rhythm. Any other value plays in view mode and sets
		// ViewModeFlg.
		if (this.m_game_no == 0)
		{
			CsySolvario.LiveData.PlayMode = ePlayMode.LIVE;
		}
		else if (this.m_game_no == 1)
		{
			CsySolvario.LiveData.PlayMode = ePlayMode.RHYTHM;
		}
		else
		{
			CsySolvario.LiveData.PlayMode = ePlayMode.VIEW;
			TortezaMenuData.ViewModeFlg = true;
		}

		// A tutorial in game 0 uses the live tutorial. Any other game number uses the rhythm
		// tutorial.
		if (TortezaMenuData.TutorialFlg || TortezaMenuData.TutorialLocalFlg)
		{
			if (this.m_game_no == 0)
			{
				csyGameSettings.TutorialMode = eTutorialMode.LIVE_SP;
			}
			else
			{
				csyGameSettings.TutorialMode = eTutorialMode.RHYTHM_SP;
			}
		}
		else
		{
			csyGameSettings.TutorialMode = eTutorialMode.NONE;
		}

		TortezaCommonOption commonOption = TortezaMenuData.GetCommonOption();
		csyGameSettings.SEVolume = commonOption.SeVol;
		csyGameSettings.MovieVolume = commonOption.MusicVol;
		CsySolvario.GameSettings = csyGameSettings;
		TortezaMenuData.LiveGameMode = this.m_game_no;

		// Outside view mode the flow continues with game mode 13. In view mode the flow leaves at
		// once for the flow at m_next_tbl[6].
		if (!TortezaMenuData.ViewModeFlg)
		{
			this.m_game_mode = 13;
		}
		else
		{
			// Before leaving, audio on channel 4 is stopped, the BGM number is cleared, this flow
			// is set as the return point after the result, and model capture loading is stopped.
			this.m_next_flow_no = this.m_next_tbl[6];
			this.m_audio_manager.IStop2D(4);
			TortezaMenuData.BgmNo = -1;
			TortezaMenuData.SetResultBackFlowNo(this.m_this_flow_no);
			this.m_out_wait_flg = true;
			this.m_model_capture.LoadStop();
			this.m_capture_stop_flg = true;
		}

		// Event plays record the first entry of EventPageTbl. Normal plays record 0.
		if (TortezaMenuData.EventChallengeLiveFlg || TortezaMenuData.EventBingoLiveFlg || TortezaMenuData.EventScoreRankingLiveFlg)
		{
			TortezaMenuData.PlayEventId = TortezaMenuData.EventPageTbl[0];
		}
		else
		{
			TortezaMenuData.PlayEventId = 0;
		}

		// Keeps the item list as it stands before the live, so it can be compared with later
		// values.
		TortezaMenuData.OldUserItemList = TortezaMenuData.UserItemList;
	}
}
