/*
 * Shows a scrollable list of missions with their first reward and clear state, using a fixed pool
 * of row objects that the scroll control moves. InAnimeStartCalc sends the achievement list
 * request and polls it on each call, and InAnimeWaitCalc then builds m_reward_data_list through
 * InitDataSet, fills the rows and waits for the opening animations before Calc starts.
 * eConnectStat records how far this has got: eInit, eConnection, then eSucsess and eDataSet or
 * eError, and finally eEnd. A failed response or a null list shows twenty placeholder rows with
 * random rewards instead. Calc turns menu touches into the next flow number and redraws the rows
 * whenever the scroll position changes.
 */
using UnityEngine;
using System.Collections.Generic;
using qualanex.response;
using qualanex.entity;

public class PelsanexFlowMemberMissonMissonlist : TortezaFlowBase {

	private enum eConnectStat {
		eInit = 0,
		eConnection,
		eError,
		eSucsess,
		eDataSet,
		eEnd,
	}

	// 将号チェック用
	private const int C_TYPE_SHOUGOU = -1;
	private const int C_SHOUGOU_ID_QUESTION = 0;
	/// <summary>
	/// texIdChecker swaps any id found in this table for one fixed id; the table is only read.
	/// </summary>
	private int[] m_syougo_dam_tbl = { 800300300 ,800400100 ,800400200 ,800400300 ,800400400 ,800400500 ,800200100 ,800200200 ,
	800200300 ,800300100 ,800300200 ,801100600 ,801100700 ,801100800 ,801100900 ,801101000 ,801101100 ,801101200 ,801101300 ,
	801101400 ,800600100 ,800600200 ,800600300 ,800600400 ,800700100 ,800700200 ,800700300 ,800700400 ,800900100 ,800900200 ,
	800900300 ,801100100 ,801100200 ,801100300 ,801100400 ,801100500 ,801700800 ,801700900 ,801701000 ,801701100 ,801701200 ,
	801701300 ,801701400 ,801701500 ,801701600 ,801701700 ,801701800 ,801701900 ,801702000 ,801702100 ,801702200 ,801800300 ,
	801800400 ,801900300 ,801900400 ,801401500 ,801401800 ,801500100 ,801500200 ,801500300 ,801500400 ,801500500 ,801500600 ,
	801500700 ,801500800 ,801500900 ,801501000 ,801501100 ,801501200 ,801501300 ,801501400 ,801501500 ,801501600 ,801501700 , 
	801501800 ,801600100 ,801600200 ,801600300 ,801700100 ,801700200 ,801700300 ,801700400 ,801700500 ,801700600 ,801700700 , 
	801400300 ,801400600 ,801400900 ,801401200 ,801401500 };

	private enum eTouchMode {
		eNO_TOUCH = 0,
		eTOUCHED,
		eWAIT,
	}
	
	public CguiBase[] m_in_out = null;	// 表示イン・アウトアニメーション
	
	protected int[]  m_next_tbl;	// 次のフローナンバー格納

	public GameObject m_reward_base;
	public GameObject[] m_reward_obj_pre;
	/// <summary>
	/// Number of pooled rows, one per prefab slot; RewardChange writes row 6 directly, so at least
	/// seven slots are needed.
	/// </summary>
	private int m_obj_num;
	
	private GameObject[] m_reward_obj_base_tbl;
	private PelsanexMemberMissonMisObject[] m_reward_obj_tbl;
	
	private AchievementResponse m_mm_respons;
	private List<Achievement> m_mm_list;
	private TortezaAchievementData m_mm_data;

	public TortezaScroll m_scroll_obj;

	/// <summary>
	/// Mission count from InitDataSet, or 20 placeholder rows on error; also the scroll control's
	/// maximum.
	/// </summary>
	private int m_data_num;
	private int m_data_list_no;
	/// <summary>
	/// Scratch value holding the data index of the row RewardChange is filling.
	/// </summary>
	private int m_data_page_no;
	
	/// <summary>
	/// Clear flag per mission, indexed like m_reward_data_list.
	/// </summary>
	private bool[] m_data_arr_clear;

	/// <summary>
	/// When true, RewardChange fills rows with random placeholders instead of mission data.
	/// </summary>
	private bool m_error_flg;

	/// <summary>
	/// One display row per mission; for type 7 rea and color hold the card rarity and member
	/// number, and for the title type id selects the sprite.
	/// </summary>
	private struct sRewardDataInfo {
		public int missonNo;
		public string text;
		public int type;
		public string name;
		public int num;
		public int rea;
		public int color;
		public int id;
	}
	

	private sRewardDataInfo[] m_reward_data_list;

	private eConnectStat m_connect_mode_stat;
	
	//============================================================
	// 初期化
	//============================================================
	public override void Init() {
		base.Init();
		int		no, data_num;

		// 次のフローNo格納
		data_num = int.Parse(m_data_str_tbl[TortezaFlowConst.STR_NEXT_FLOW_NO_TBL_POS]);
		if (data_num > 0) {
			m_next_tbl = new int[ data_num ];
			for (int i = 0; i < data_num; i++) {
				no = TortezaFlowConst.STR_NEXT_FLOW_NO_TBL_START + i;
				m_next_tbl[i] = int.Parse( m_data_str_tbl[no] );
			}
		}

		m_obj_num = m_reward_obj_pre.Length;
		m_reward_obj_base_tbl = new GameObject[m_obj_num];
		m_reward_obj_tbl = new PelsanexMemberMissonMisObject[m_obj_num];
	
		for (int i = 0; i < m_obj_num; i++) {
			// Each slot gets an instance of m_reward_base placed at the slot's origin.
			m_reward_obj_base_tbl[i] = ObjCreate(m_reward_base, m_reward_obj_base_tbl[i], m_reward_obj_pre[i]);
			m_reward_obj_tbl[i] = m_reward_obj_base_tbl[i].GetComponent<PelsanexMemberMissonMisObject>();
			m_reward_obj_tbl[i].Init (m_canvas, true);
		}

		// Handing the instances to the scroll control lets it move them as the list scrolls.
		m_scroll_obj.m_move_obj_tbl = new GameObject[m_obj_num];
		for (int i = 0; i < m_obj_num; i++) {
			m_scroll_obj.m_move_obj_tbl[i] = m_reward_obj_base_tbl[i];
		}

		m_error_flg = false;
		m_connect_mode_stat = eConnectStat.eInit;
	}
	//============================================================

	//============================================================
	// モード初期設定
	//============================================================
	protected override void InAnimeStartCalc() {

		// Called again on later frames while m_mode is unchanged: the first call sends the request
		// and later calls poll it.
		if(m_connect_mode_stat == eConnectStat.eInit){
			m_connect.AchievementListResponse();
			m_connect_mode_stat = eConnectStat.eConnection;
		}else if (m_connect_mode_stat == eConnectStat.eConnection) {
			// A negative result means the response is pending; returning leaves m_mode unchanged
			// so this runs again.
			if(m_connect.GetResponseResult () < 0){
				return;
			}
			if (m_connect.GetResponseResult () == 0 ) {
				Debug.Log("Commect Error !");
				// エラー表示
				for (int i = 0; i < m_in_out.Length; i++) {
					m_in_out[i].Open();
				}
				// The error path opens the animations here, while the success path opens them
				// later in the eDataSet step.
				m_scroll_obj.SetMaxNum(20);
				m_scroll_obj.InitScrollSet(0);

				m_mode = MODE_IN_ANIME_WAIT;
				m_error_flg = true;

				m_connect_mode_stat = eConnectStat.eError;
			}else {
				m_connect_mode_stat = eConnectStat.eSucsess;
				m_mode = MODE_IN_ANIME_WAIT;
			}
		}

	}
	protected override void InAnimeWaitCalc() {
		if (m_connect_mode_stat == eConnectStat.eSucsess) {
			// A null list takes the error route; the animations are opened here because eError
			// does not open them.
			m_mm_list = TortezaMenuData.GetAchievementList ();
			TortezaUserData user = TortezaMenuData.GetUser ();
			if (m_mm_list == null) {
				Debug.Log ("achiev_list is null");
				m_error_flg = true;
				for (int i = 0; i < m_in_out.Length; i++) {
					m_in_out [i].Open ();
				}
			} else {
				// InitDataSet returns false on every path, so a non-null list always moves on to
				// eDataSet.
				m_error_flg = InitDataSet();
				if (m_error_flg == false) {
					m_connect_mode_stat = eConnectStat.eDataSet;
				}
			}

			if (m_error_flg) {
				m_connect_mode_stat = eConnectStat.eError;
			}
		} else if (m_connect_mode_stat == eConnectStat.eDataSet) {
			// データセットから移動
			m_scroll_obj.SetMaxNum (m_data_num);
			m_scroll_obj.InitScrollSet (0);
			// The last pooled row is forced active; Calc repeats this every frame.
			if (m_reward_obj_base_tbl [m_obj_num - 1].activeSelf == false) {
				m_reward_obj_base_tbl [m_obj_num - 1].SetActive (true);
			}

			// Offset 0 fills the rows from the first mission.
			RewardChange (0);
	
			for (int i = 0; i < m_in_out.Length; i++) {
				m_in_out [i].Open ();
			}

			m_connect_mode_stat = eConnectStat.eEnd;
		} else if (m_connect_mode_stat == eConnectStat.eError) {
			m_data_num = 20;
				
			m_scroll_obj.SetMaxNum (m_data_num);
			m_scroll_obj.InitScrollSet (0);
				
			m_error_flg = true;
			// Passing true makes RewardChange draw random placeholder rows.
			RewardChange (0, m_error_flg);
				
			m_connect_mode_stat = eConnectStat.eEnd;
		}


		// Calc starts only when no in/out animation is still playing; one that still plays keeps
		// the wait going.
		if(m_connect_mode_stat == eConnectStat.eEnd){
			bool open_play = false;
			for( int i = 0; i < m_in_out.Length; i++ ) {
				if( m_in_out[i].IsOpenPlaying() == true ) {
					open_play = true;
				}
			}
			
			if( open_play == false ) {
				m_mode = MODE_CALC;
			}
		}
	}

	protected override void OutAnimeStartCalc() {
		for (int i = 0; i < m_in_out.Length; i++) {
			m_in_out[i].Close();
		}
		m_mode = MODE_OUT_ANIME_WAIT;

		TitleClose();
	}
	protected override void OutAnimeWaitCalc() {
		bool close_play = false;
		for( int i = 0; i < m_in_out.Length; i++ ) {
			if( m_in_out[i].IsClosePlaying() == true ) {
				close_play = true;
			}
		}
		
		if( close_play == false ) {
			m_mode = MODE_OUT_ANIME_END;
		}
	}

	//============================================================
	// 計算
	//============================================================
	protected override void Calc() {
		// Handles menu touches first, then advances the scroll and redraws rows when it moved.
		int		no;
		bool	out_wait = false;

		no = HitCheck();
		if (no >= 0) {
			// Touch numbers 0 to 5 index m_next_tbl: with no 2, m_next_tbl[2] = 15 and this flow
			// 10, the next flow is 15; if the entry equals this flow the touch is ignored.
			if (no >= 0 && no < 6) {
				if (m_next_tbl[no] != m_this_flow_no) {
					m_next_flow_no = m_next_tbl[no];
					out_wait = true;

					// These three flags are cleared when leaving for another flow, but not on the
					// 9999 back route.
					TortezaMenuData.LiveToMemberMissionFlg = false;
					TortezaMenuData.EventChallengeLiveFlg	 = false;
					TortezaMenuData.EventBingoLiveFlg			 = false;

				}
			} else if (no == 9999) {
				// 9999 returns to the previous flow.
				m_next_flow_no = m_prev_flow_no;
				out_wait = true;
			} else {
				// Any other non-negative number is used as the flow number itself.
				m_next_flow_no = no;
				out_wait = true;

				TortezaMenuData.LiveToMemberMissionFlg = false;
				TortezaMenuData.EventChallengeLiveFlg	 = false;
				TortezaMenuData.EventBingoLiveFlg			 = false;

			}
			if( out_wait == true ) {
				// The base flow is told to start leaving once a target is set.
				m_out_wait_flg = true;
			}
		}

		m_scroll_obj.Calc();

		if (m_reward_obj_base_tbl [m_obj_num - 1].activeSelf == false) {
			m_reward_obj_base_tbl [m_obj_num - 1].SetActive (true);
		}

		if (m_scroll_obj.GetScrollChangeFlg() == true) {
			int fix_val = m_scroll_obj.GetScrollPoint();
			// The scroll point is the data index of the first pooled row.
			RewardChange(fix_val, m_error_flg);
		}
	
	}

	//============================================================
	// ヒットチェック
	//============================================================
	private int HitCheck() {
		int	contact_no = -1;
		int			i, no;

		for ( i = 0; i < 7; i++ ) {
			no = m_main_btn_scr[i].GetHitNo();
			if ( no >= 0 ) {
				contact_no = no;
				break;
			}
		}

		// The result is the main menu's touch result, which replaces any hit number the loop
		// found.
		contact_no = m_main_menu.GetTouchResult();
		
		return contact_no;
	}

	/// <summary>
	/// Row i shows data index ofsetNo + i; for example ofsetNo 4 puts missions 4, 5, 6 and so on
	/// into rows 0, 1, 2. Rows the scroll control reports disabled keep their contents.
	/// </summary>
	private void RewardChange(int ofsetNo, bool error = false) {

		int i;

		int loop_num = m_obj_num;

		if (error) {
			for (i = 0; i < loop_num; i++) {
				if (m_scroll_obj.GetObjEnable(i)) {	
					// The number shown is the row position plus the offset.
					int num = i + ofsetNo;
					m_reward_obj_tbl [i].SetMissionNo (num);
					// BelvevexRandom.Int appears to exclude its upper bound, so type 8 is likely never
					// chosen; type 7 gets a random rarity and count.
					int rewardType = BelvevexRandom.Int (0, 8);
					if (rewardType == 7) {
						int rea = BelvevexRandom.Int (0, 6);
						int num1 = BelvevexRandom.Int (1, 5);
						m_reward_obj_tbl [i].SetMissonReward (rewardType, rea, num1, null);
						m_reward_obj_tbl [i].SetRewardText ("カード");
					} else if (rewardType == 8) {
						m_reward_obj_tbl [i].SetMissonReward (rewardType, 0, 0, null);
					} else {
						m_reward_obj_tbl [i].SetMissonReward (rewardType, 0, 0, null);
						m_reward_obj_tbl [i].SetRewardText ("報酬");
					}
				}
				// These lines run for every row, enabled or not; a clear value of 1 shows the row
				// as not cleared.
				int clear = BelvevexRandom.Int (0, 2);
				m_reward_obj_tbl [i].SetClear (true);
				if (clear == 1) {
					m_reward_obj_tbl [i].SetClear (false);
				}
				m_reward_obj_tbl [i].SetMissonText ("ミッション内容");
			}
		}
		else {
			// The card list turns title ids into sprites.
			TortezaCardList cardlist = TortezaCardListAsset.GetCongnomenList ();
			for (i = 0; i < loop_num; i++) {
				if (m_scroll_obj.GetObjEnable(i)) {
					m_data_page_no = i + ofsetNo;
					// A row past the data end keeps its old contents. The clear and text lines
					// below are skipped for it as well.
					if (m_data_page_no >= m_data_num) {
						continue;
					}
					m_reward_obj_tbl [i].SetMissionNo (m_reward_data_list [m_data_page_no].missonNo);
					int type = m_reward_data_list [m_data_page_no].type;
					if (type == 7) {
						// Card rewards pass color before rea, so SetMissonReward receives the
						// member number and then the rarity.
						m_reward_obj_tbl [i].SetMissonReward (type, m_reward_data_list [m_data_page_no].color, m_reward_data_list [m_data_page_no].rea, null);
						m_reward_obj_tbl [i].SetRewardText (m_reward_data_list [m_data_page_no].name);
						//称号
					} else if (type == C_TYPE_SHOUGOU) {
						// Titles are drawn as type 8 with a sprite looked up from the id, which
						// InitDataSet set to 0 for uncleared missions.
						m_reward_obj_tbl [i].SetMissonReward (8, 0, 0, cardlist.GetIdToSprite (m_reward_data_list [m_data_page_no].id));
					} else {
						m_reward_obj_tbl [i].SetMissonReward (m_reward_data_list [m_data_page_no].type, 0, 0, null);
						m_reward_obj_tbl [i].SetRewardText (m_reward_data_list [m_data_page_no].name);
					}
					// Inside the enable check; m_data_page_no holds this row's data index.
					m_reward_obj_tbl [i].SetClear (m_data_arr_clear [m_data_page_no]);
					m_reward_obj_tbl [i].SetMissonText (m_reward_data_list[m_data_page_no].text);
				}
			}
			// Row 6 gets the mission just before the offset: ofsetNo 5 fills it with data index 4,
			// replacing what the loop wrote there. With offset 0 it is left unchanged.
			if (ofsetNo > 0) {
				int num6 = ofsetNo - 1;
				m_reward_obj_tbl [6].SetMissionNo (m_reward_data_list [num6].missonNo);
				int type = m_reward_data_list [num6].type;
				if (type == 7) {
					m_reward_obj_tbl [6].SetMissonReward (type, m_reward_data_list [num6].color, m_reward_data_list [num6].rea, null);
					m_reward_obj_tbl [6].SetRewardText (m_reward_data_list [num6].name);
					//称号
				} else if (type == C_TYPE_SHOUGOU) {
					m_reward_obj_tbl [6].SetMissonReward (8, 0, 0, cardlist.GetIdToSprite (m_reward_data_list [num6].id));
				} else {
					m_reward_obj_tbl [6].SetMissonReward (m_reward_data_list [num6].type, 0, 0, null);
					m_reward_obj_tbl [6].SetRewardText (m_reward_data_list [num6].name);
				}
				m_reward_obj_tbl [6].SetClear (m_data_arr_clear [num6]);
				m_reward_obj_tbl [6].SetMissonText (m_reward_data_list [num6].text);
			}
		}
	}
	private GameObject ObjCreate(GameObject baseObj, GameObject createObj, GameObject preObj) {
		createObj = Instantiate(baseObj) as GameObject;
		// The parent is set first, then the local position is zeroed so the instance sits on the
		// slot's origin; the createObj argument is replaced and only the return value carries the
		// new object.
		createObj.transform.parent = preObj.transform;
		createObj.transform.localPosition = Vector3.zero;

		return createObj;
	}

	private bool InitDataSet() {
		bool ret = false;
		int i, j;

		
		List<Achievement>homon_list = TortezaMenuData.GetAchievementList ();
		List<qualanex.entity.UserAchievement>clear_list = TortezaMenuData.GetUserAchievementList ();

		m_data_num = homon_list.Count;
		

		
		m_data_arr_clear = new bool[ m_data_num ];
		
		for (i = 0; i < m_data_num; i++) {
			m_data_arr_clear [i] = false;
		}

		// ソート
		homon_list.Sort((aa, bb) => aa.orderNo - bb.orderNo);

		if (clear_list != null) {
			for (i = 0; i < clear_list.Count; i++) {
	
				// Each cleared achievement id marks the first mission in m_mm_list with the same
				// id; ids not in the list are ignored.
				int clerId = clear_list[i].achievementId;
				for (j = 0; j < m_data_num; j++) {
					int dataId = m_mm_list [j].id;
					if (dataId == clerId) {
						m_data_arr_clear [j] = true;
						break;
					}
				}
			}
		}

		// Defaults remain for missions without rewards, so such rows show type 0 and mission
		// number 0.
		m_reward_data_list = new sRewardDataInfo[m_data_num];
		for (i = 0; i < m_data_num; i++) {
			m_reward_data_list[i].missonNo    = 0;
			m_reward_data_list[i].text        = string.Empty;
			m_reward_data_list[i].id          = 0;
			m_reward_data_list[i].num         = 0;
			m_reward_data_list[i].type        = 0;
			m_reward_data_list[i].name        = string.Empty;
			m_reward_data_list[i].rea         = 0;
			m_reward_data_list[i].color       = 0;
		}

		if (homon_list != null) {
			// ミッションから
			for (i = 0; i < m_data_num; i++) {
				List<Reward>reward = m_mm_list [i].rewardList;
				int count = reward.Count;
				if (count > 0) {
					m_reward_data_list [i].missonNo = m_mm_list [i].orderNo;
					m_reward_data_list [i].text = m_mm_list [i].text;
				
					// 先頭のみ扱う連想配列
					PelsanexRewardListChanger.SetReward (reward [0]);
					m_reward_data_list [i].id = PelsanexRewardListChanger.GetRewardId ();
					m_reward_data_list [i].num = PelsanexRewardListChanger.GetRewardNum ();
					m_reward_data_list [i].type = GetIconType (PelsanexRewardListChanger.GetRewardType ());
					string name = PelsanexRewardListChanger.GetRewardName ();
					// A reward named Coin with num 3 becomes "Coin×3".
					m_reward_data_list [i].name = name + "\u00d7" + m_reward_data_list [i].num;
					if (m_reward_data_list [i].type == 7) {
						m_reward_data_list [i].rea = PelsanexRewardListChanger.GetRewardCardRea ();
						m_reward_data_list [i].color = PelsanexRewardListChanger.GetRewardCardMemberNo ();
					}
					// A title id goes through texIdChecker only for a cleared mission; otherwise
					// it is 0.
					if (m_reward_data_list [i].type == C_TYPE_SHOUGOU) {
						if (m_data_arr_clear [i]) {
							m_reward_data_list [i].id = texIdChecker (m_reward_data_list [i].id);
						} else {
							m_reward_data_list [i].id = 0;
						}
					}
				} else {
					// A mission with no rewards shows "no item" and keeps the defaults.
					m_reward_data_list [i].name = "no item";
				}
			}
		}
		return ret;
	}
	/// <summary>
	/// Maps a reward kind to the icon type used by SetMissonReward; a kind not listed gives 0,
	/// titles give -1 (C_TYPE_SHOUGOU) and card kinds give 7.
	/// </summary>
	private int GetIconType (PelsanexRewardListChangerRewardType listIconNo) {
		int ret = 0;
		if (listIconNo == PelsanexRewardListChangerRewardType.e01_Coin) {
			ret = 1;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Kon) {
			ret = 2;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e01_Koban) {
			ret = 0;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Syougou) {
			ret = -1;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_begin) {
			ret = 3;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avter) {
			ret = 4;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_card_half) {
			ret = 5;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half) {
			ret = 6;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_card) {
			ret = 3;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar) {
			ret = 3;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.eItem_end) {
			ret = 7;
		} else if (listIconNo == PelsanexRewardListChangerRewardType.e03_avatarCard) {
			ret = 7;
		}
		return ret;
	}
	//将号ダミーチェック
	private int texIdChecker(int id) {
		// Linear search: an id found in the table becomes 800100100, and any other id is returned
		// unchanged.
		for (int i = 0; i < m_syougo_dam_tbl.Length; i++) {
			if (m_syougo_dam_tbl[i] == id) {
				id = 800100100;
				break;
			}
		}
		return id;
	}
}
