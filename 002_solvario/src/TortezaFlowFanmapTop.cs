/*
 * Runs a four-page friend screen: page 0 lists friends, page 1 looks up a user by friend code and
 * sends a friend offer, page 2 lists pending offers to accept or delete, and page 3 redeems an
 * invite code. InAnimeStartCalc fetches the starting page's data and opens the panels, Calc
 * handles touches and page switches on each call, and the out-animation methods wait until the
 * closing animation and any avatar capture have finished. Server calls go through m_connect and
 * are polled with GetResponseResult, where a negative value means the call is still pending, 0
 * means it failed and 1 means it succeeded. The current page and m_game_type select the active
 * sub-state. A failed call sets m_response_error and m_response_error_type, and these route the
 * retry dialog back to the matching request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenlavia;

public class TortezaFlowFanmapTop : TortezaFlowBase
{
	/// <summary>
	/// Indices into each tab button's animation controller array, used by BtnAePlay. Because off is
	/// 4, every array passed there must hold at least five controllers.
	/// </summary>
	private enum eBtnAe
	{
		wait=0,
		select,
		fix,
		wait_on,
		off,
	}

	/// <summary>
	/// Named positions in m_btn_base_tbl. InAnimeStartCalc opens every entry except index 4
	/// (sort_btn), and it skips index 3 as well when invites are inactive.
	/// </summary>
	private enum eBtnBaseTbl
	{
		but02_1=0,
		but02_2,
		but02_3,
		but03_4,
		sort_btn,
	}

	/// <summary>
	/// Names for m_sprite_list slots. Init sets slots 0 to 2 to their own index, and Calc sets the
	/// sort slot to the chosen sort number.
	/// </summary>
	private enum eSpriteTbl
	{
		but02_1=0,
		but02_2,
		but02_3,
		sort,
	}

	/// <summary>
	/// Indices into m_obj_tbl. The sort button object is switched off whenever page 0 is closed or
	/// opened.
	/// </summary>
	private enum eObj
	{
		sort_btn=0,
	}

	/// <summary>
	/// Container whose Open and Close drive the screen's in and out animations. Its IsOpenPlaying
	/// and IsClosePlaying results decide when m_mode advances.
	/// </summary>
	public CguiBase m_in_out = null;
	public GameObject[] m_obj_tbl = null;
	public TortezaSpriteChangeList[] m_sprite_list = null;
	public prironor.ae.BelvevexAEController[] m_ae_tbl = null;
	public TortezaTextBase[] m_text_tbl = null;
	public CguiBtnBase[] m_btn_base_tbl = null;
    /// <summary>
    /// Tab button animation sets for pages 0, 1, 2 and 3 in that order. PageChange plays off on the
    /// tab being left and fix or wait_on on the tab being entered.
    /// </summary>
    public prironor.ae.BelvevexAEController[] m_but02_1 = null;
    public prironor.ae.BelvevexAEController[] m_but02_2 = null;
    public prironor.ae.BelvevexAEController[] m_but02_3 = null;
    public prironor.ae.BelvevexAEController[] m_but03_4 = null;
	public TortezaFriendListIn m_friend_list_in = null;
	public TortezaFriendSortIn m_friend_sort_in = null;
	public TortezaFriendKensakuIn m_friend_kensaku_in = null;
	public TortezaFriendTourokuIn m_friend_touroku_in = null; 
	/// <summary>
	/// Second list instance with page type 1, which shows the pending-offer list of page 2.
	/// </summary>
	public TortezaFriendListIn m_friend_list_in_syounin = null;
	public TortezaFriendSyoutaiIn m_friend_syoutai_in = null;
	public TortezaDialogManager m_dialog_manager = null;
	public TortezaKeyboardManager m_keyboard_manager = null;
	public LanrarelModelCapture m_model_capture = null;
	public TortezaWebViewManager m_web_view = null;
	/// <summary>
	/// Placeholder sprite put back on the registration panel when that panel is closed, so the
	/// previous avatar capture does not stay visible.
	/// </summary>
	public Sprite m_load_wait_tex = null;
	public LanrarelPartsDataBoard m_parts_data = null;
	private GameObject[] m_btn_cre_tbl = null;

	//アニメ開始の次のシーンNo
	protected int[] m_next_tbl = null;
	/// <summary>
	/// m_page_no is the page being run, m_req_page_no is the page asked for (it becomes current
	/// once its data has loaded), and m_old_page_no is the page whose panel is open, or -1 when
	/// none is open yet.
	/// </summary>
	private int m_page_no;
	private int m_req_page_no;
	private int m_old_page_no;
	private int m_sort_no;
	private int m_old_sort_no;
	private TortezaUserData m_user;
	/// <summary>
	/// Sub-state of the current page, whose meaning depends on the page. Page 1 uses the raw values
	/// 0 to 5 (idle, keyboard, search wait, dialog wait, registration panel, offer wait), page 2
	/// uses eGameTypeSyonin and page 3 uses eGameTypeSearch.
	/// </summary>
	private int m_game_type;
	private string m_friend_code;
	private string m_invite_code;
	/// <summary>
	/// True while a list request for a page switch has been sent and its result is not yet
	/// consumed, so that Calc sends the request only once.
	/// </summary>
	private bool m_response_flg;
	/// <summary>
	/// Startup step for InAnimeStartCalc: 0 reads the saved parameters, 2 sends the list request, 3
	/// polls it, and 1 opens the UI and ends the in phase.
	/// </summary>
	private int m_init_response;
	private bool m_response_error;
	/// <summary>
	/// Which request to repeat after the error dialog closes: 0 friend list, 1 full list, 2 and 6
	/// only return to idle, 3 friend offer, 4 accept or delete, 5 full list after an accept. The
	/// value -1 means no error.
	/// </summary>
	private int m_response_error_type;
	/// <summary>
	/// True while an avatar capture order for the registration board is outstanding. CaptureStop
	/// and CaptureStopWait act only when it is set.
	/// </summary>
	private bool m_capture_flg;
	/// <summary>
	/// Display order handed to the friend list: entry i is the friends index shown at position i.
	/// It is null when the list is empty.
	/// </summary>
	private int[] m_friend_sort_tbl = null;
	private bool m_web_flg;
	private int m_friend_num;
	/// <summary>
	/// Set once PageChange has closed the old page, so that later calls from Calc only retry
	/// opening the new page. PageChange clears it again when the old list's capture still has to
	/// stop first.
	/// </summary>
	private bool m_page_change_req;
	/// <summary>
	/// Set when an avatar is tapped on page 0. The next board button touch only clears it instead
	/// of opening the friend detail, so a tap meant for the avatar panel does not also navigate.
	/// </summary>
	private bool m_parts_open;

	/// <summary>
	/// Page 2 sub-states: kyoka and sakujo wait for the accept or delete confirmation,
	/// kyoka_response_wait polls that request, touroku_ok shows its result, and list_response_wait
	/// refetches the list.
	/// </summary>
	private enum eGameTypeSyonin
	{
		normal=0,
		kyoka,
		sakujo,
		kyoka_response_wait,
		touroku_ok,
		touroku_ng,
		list_response_wait,
	}

	/// <summary>
	/// Page 3 sub-states: keyboard input of the invite code, waiting on the invite request, and
	/// waiting for a message dialog to close.
	/// </summary>
	private enum eGameTypeSearch
	{
		normal=0,
		input,
		response_wait,
		dialog_wait,
		touroku,
		touroku_response_wait,
	}

	/// <summary>
	/// Indices into m_text_tbl for the friend count label and the "now/max" value written by
	/// UpdateFriendNum.
	/// </summary>
	private enum eText
	{
		friend=0,
		num,
	}

	/// <summary>
	/// Reads the next-flow table from the data strings. Index 2 holds the count and the flow
	/// numbers follow from index 3, so {…, …, "2", "10", "20"} yields m_next_tbl = {10, 20}. Calc
	/// reads indices 0 to 5 for menu touches and index 6 for the friend detail flow.
	/// </summary>
	public override void Init()
	{
		base.Init();

		//アニメ開始後の次のシーンNo
		int i,j,num;
		num = int.Parse(m_data_str_tbl[2]);
		if (num>0) {
			m_next_tbl = new int[num];
			for (i=0; i<num; i++) {
				j = 3+i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[j]);
				Debug.Log("m_next_tbl[ "+i+"] = "+m_data_str_tbl[j]);
			}
		}

		for (i=0; i<m_text_tbl.Length; i++) {
			m_text_tbl[i].SetCanvasParentFalse(true);
		}

		// The first three sprite lists are each set to their own index, so every sprite in list 1
		// gets sprite 1.
		for (i=0; i<3; i++) {
			num = m_sprite_list[i].m_sprite_change_list.Length;
			for (j=0; j<num; j++) {
				m_sprite_list[i].m_sprite_change_list[j].SetSprite(i);
			}
		}

		m_sort_no = 0;
		m_old_sort_no = 0;

		m_response_flg = false;
		m_init_response = 0;
		m_response_error = false;
		m_response_error_type = -1;

		// m_old_page_no starts at -1 so that the first PageChange opens the starting page without
		// trying to close a previous one.
		m_page_no = 0;
		m_old_page_no = -1;

        // Both list instances share one component type. Page type 0 selects the friend list and
        // page type 1 the pending list of page 2.
        m_friend_list_in.Init();
        m_friend_list_in.SetCanvasParentFalse(true);
        m_friend_list_in.SetPageType(0);
        m_friend_sort_in.Init();
        m_friend_sort_in.SetAudio(m_audio_manager,m_audio_clip_tbl);

        m_friend_kensaku_in.Init();
        m_friend_kensaku_in.SetAudio(m_audio_manager,m_audio_clip_tbl);
        m_friend_kensaku_in.SetCanvasParentFalse(true);

        m_friend_touroku_in.Init();
        m_friend_touroku_in.SetAudio(m_audio_manager,m_audio_clip_tbl);
        m_friend_touroku_in.SetCanvasParentFalse(true);

        m_friend_list_in_syounin.Init();
        m_friend_list_in_syounin.SetCanvasParentFalse(true);
        m_friend_list_in_syounin.SetPageType(1);

        m_friend_syoutai_in.Init();
        m_friend_syoutai_in.SetAudio(m_audio_manager,m_audio_clip_tbl);
        m_friend_syoutai_in.SetCanvasParentFalse(true);

        m_dialog_manager.SetCanvas(m_canvas);
        // Auto delete is off, so every path that waits on IsClose also calls DestroyDialog itself.
        m_dialog_manager.SetAutoDeleteFlg(false);
        m_dialog_manager.SetAudioManager(m_audio_manager);
        m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);

        m_web_view.SetCanvasParentFalse(true);
        m_web_view.SetAudio(m_audio_manager,m_audio_clip_tbl);
        m_web_flg = false;

        m_capture_flg = false;

        TortezaMenuData.ExtTopPageNo = 0;
        m_parts_data.Init();
	}

	/// <summary>
	/// Polled until it sets m_mode to 2. It follows the m_init_response steps described on that
	/// field, or, while an error dialog is up, waits for the dialog to close and resends the failed
	/// request, leaving m_init_response at 3 so that polling resumes.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		if (!m_response_error) {
            int i,num,cnt,cnt_music;
            TortezaFriendData[] friends;
			if (m_init_response==0) {
				// Arriving from any flow other than 350 resets the saved selection: param 7 the
				// scroll point, param 8 the page and param 9 the friend index. The page defaults
				// to 2 when the server reports received offers and to 0 otherwise.
				if (TortezaMenuData.OldFlowNo!=350) {
					TortezaMenuData.SetSelectParam(7,0);
					TortezaMenuData.SetSelectParam(8,2);
					TortezaMenuData.SetSelectParam(9,0);
					//目をひくために申請待ちがある場合は申請一覧にしておく
					qualanex.entity.User su = TortezaMenuData.GetServerUserData();
					if (su.friendReceiveOfferCount<=0) {
						TortezaMenuData.SetSelectParam(8,0);
					}
					Debug.Log("receive offer:"+su.friendReceiveOfferCount);
				}
				i = TortezaMenuData.GetSelectParam(7);
				Debug.Log("sel param [7]:"+i);
				cnt = TortezaMenuData.GetSelectParam(8);
				Debug.Log("sel param [8]:"+cnt);
				cnt_music = TortezaMenuData.GetSelectParam(9);
				Debug.Log("sel param [9]:"+cnt_music);
				m_page_no = cnt;
				m_req_page_no = cnt;
				m_friend_list_in.SetPageType(0);
				// The initial scroll point is the smaller of the saved scroll point and the saved
				// friend index. For example, 5 and 3 give 3.
				if (i>cnt_music) {
					num = cnt_music;
				}else{
					num = i;
				}
				m_friend_code = string.Empty;
				m_invite_code = string.Empty;
				m_user = TortezaMenuData.GetUser();
				// Code slot 0 of the search panel shows the user's own friend code, and slot 1
				// holds the code being searched.
				m_friend_kensaku_in.SetCode(0,m_user.FriendCode);
		        m_friend_kensaku_in.SetCode(1,m_friend_code);
				m_game_type = 0;
				if (m_page_no==0) {
    				m_friend_list_in.SetInitScrollPoint(num);
				}else if (m_page_no==1) {
					m_friend_code = TortezaMenuData.GetStringParam();
					m_friend_kensaku_in.SetCode(1,m_friend_code);

                    TortezaUserMeta user_meta;
                    int num_bingo;
					user_meta = TortezaMenuData.GetUserMeta();
					if (user_meta.ID>0) {
	                    TortezaFriendBoard01 board_scr;
	                    board_scr = m_friend_touroku_in.m_board;
	                    board_scr.SetRank(user_meta.Lv);
	                    board_scr.SetName(user_meta.Name);
	                    board_scr.SetShougou(TortezaCardListAsset.GetCongnomenList().GetIdToSprite(user_meta.SelectAchievementId));

	                    string str = TortezaMenuData.GetDateTimeDiff(user_meta.LastPlayDate);
	                    board_scr.SetLoginTime(str);
	                    board_scr.SetLeaderLevel(user_meta.Deck.HeadLv, user_meta.Deck.BodyLv);
						m_parts_data.SetUserData(user_meta);
						Debug.Log("head id:"+user_meta.Deck.AvatarHeadId+" body id:"+user_meta.Deck.AvatarBodyId);
						m_model_capture.SetModelOrder((int)user_meta.Deck.AvatarHeadId,(int)user_meta.Deck.AvatarBodyId,(int)user_meta.Deck.AvatarGoodsId,(int)user_meta.Deck.AvatarBgId);
						m_capture_flg = true;

	                    m_friend_touroku_in.SetText(1,"ID:"+m_friend_code);
	                    // num is reset here because it still holds the scroll point. The board
	                    // receives the sum of AvatarMemberId over the favourite entries, and 0
	                    // when the table is null.
	                    num = 0;
	                    if (user_meta.AvatarMemberTbl==null) {
	                    	num_bingo = 0;
	                    }else{
	                    	num_bingo = user_meta.AvatarMemberTbl.Length;
	                    }
	                    for (i=0; i<num_bingo; i++) {
	                    	if (user_meta.AvatarMemberTbl[i].Favorite) {
	                    		num += user_meta.AvatarMemberTbl[i].AvatarMemberId;
	                    	}
	                    }
	                    board_scr.SetOshiMember(num);
	                    m_friend_touroku_in.Open();
	                    m_game_type = 4;
					}
				}else if (m_page_no==2) {
    				m_friend_list_in_syounin.SetInitScrollPoint(num);
				}
				// The list starts empty and gets its real size only when the fetch succeeds.
				m_friend_list_in.m_scroll_scr.SetMaxNum(0);
				// Pages 0 and 2 must fetch their list before opening, so they go to step 2. Pages
				// 1 and 3 open directly at step 1.
				if (m_page_no==0 || m_page_no==2) {
					m_init_response = 2;
				}else{
					m_init_response = 1;
				}
			}
			if (m_init_response==1) {
                m_in_out.Open();
				// Index 4 is the sort button and is left closed. Index 3 opens only while invites
				// are active.
				for (i=0; i<m_btn_base_tbl.Length; i++) {
					if (i==4) continue;
					if (!(TortezaMenuData.ActiveInvite)) {
						if (i!=3) m_btn_base_tbl[i].Open();
					}else{
						m_btn_base_tbl[i].Open();
					}
				}
				// PageChange(false) opens the starting page, because m_old_page_no is still -1 and
				// nothing needs closing.
				PageChange(false);
				UpdateFriendNum();
				m_friend_touroku_in.SetText(0,TortezaTextTable.GetText(eTextTbl.friend_touroku));
				m_friend_touroku_in.SetText(2,TortezaTextTable.GetText(eTextTbl.friend_shinsei));
				m_friend_syoutai_in.SetText(0,TortezaTextTable.GetText(eTextTbl.syoutai_code_nyuryoku));
				m_friend_syoutai_in.SetText(1,TortezaTextTable.GetText(eTextTbl.syoutai_code_sestumei));
				m_friend_syoutai_in.SetText(2,string.Empty);
				m_friend_syoutai_in.SetText(3,m_user.InviteCode);
				m_friend_syoutai_in.SetText(4,string.Empty);
                // Mode 2 ends the in-start phase of the base flow.
                m_mode = 2;
			}else if (m_init_response==2) {
				if (m_page_no==0) {
					m_connect.FriendFriendListResponse();
				}else if (m_page_no==2) {
					m_connect.FriendListResponse();
				}
				m_init_response = 3;
			}else if (m_init_response==3) {
				// Results below 0 keep polling. A result of 0 raises the retry dialog with error
				// type 0 (page 0) or 1 (page 2), and a result of 1 sizes the list and moves to
				// step 1.
				if (m_page_no==0) {
					if (m_connect.GetResponseResult()>=0) {
						m_game_type = 0;
						if (m_connect.GetResponseResult()==0) {
							Debug.Log("connect error");
							m_response_error_type = 0;
							m_response_error = true;
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                            m_dialog_manager.Open();
						}else if (m_connect.GetResponseResult()==1) {
							friends = TortezaMenuData.GetFriendList();
							if (friends!=null) {
								cnt = friends.Length;
								// The sort table is sized to the fetched list and filled by
								// SortCalc. An empty fetch leaves it null.
								m_friend_sort_tbl = new int[cnt];
							}else{
								cnt = 0;
								m_friend_sort_tbl = null;
							}
							SortCalc();
							m_friend_list_in.m_scroll_scr.SetMaxNum(cnt);
							m_init_response = 1;
						}
					}
				}else if (m_page_no==2) {
					if (m_connect.GetResponseResult()>=0) {
						m_game_type = 0;
						if (m_connect.GetResponseResult()==0) {
							Debug.Log("connect error");
							m_response_error_type = 1;
							m_response_error = true;
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                            m_dialog_manager.Open();
						}else if (m_connect.GetResponseResult()==1) {
							friends = TortezaMenuData.GetFriendAllList();
							if (friends!=null) {
								cnt = friends.Length;
							}else{
								cnt = 0;
							}
							m_friend_list_in_syounin.m_scroll_scr.SetMaxNum(cnt);
							m_init_response = 1;
						}
					}
				}
			}
		}else{
            // Retries the list request for the recorded error type once the dialog has closed,
            // whichever button was pressed.
            if (m_dialog_manager.IsClose()) {
				if (m_response_error_type==0) {
					m_connect.FriendFriendListResponse();
				}else if (m_response_error_type==1) {
					m_connect.FriendListResponse();
				}
				m_response_error = false;
                m_response_error_type = -1;
                m_dialog_manager.DestroyDialog();
            }
		}
	}


	/// <summary>
	/// Waits for the open animation to finish and then moves to mode 3. HitCheck runs here, but its
	/// result is not used.
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		HitCheck();
		if (!(m_in_out.IsOpenPlaying())) {
            m_mode = 3;
		}
	}


	protected override void OutAnimeStartCalc()
	{
		m_in_out.Close();
		m_mode = 6;
		TitleClose();
	}

	/// <summary>
	/// Leaves the out-wait phase (mode 7) only when the close animation has stopped and no avatar
	/// capture order is still pending.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		bool capture_flg;

		capture_flg = false;

		HitCheck();
		capture_flg = CaptureStopWait();

		if (!(m_in_out.IsClosePlaying()||capture_flg)) {
			m_mode = 7;
		}
	}

	/// <summary>
	/// Per-call update. The tutorial web view comes first, then error dialog handling, which
	/// replaces all page logic for that call. Otherwise it runs the pending page-switch fetch, menu
	/// navigation, page open and close, sorting, and the sub-state logic of the current page. When
	/// leaving the screen, it closes the current page's panels last.
	/// </summary>
	protected override void Calc()
	{
		int i,j,num_iine,idx,cnt,num_bingo,friend_index,btn_num;
		bool fade=false;
		TortezaFriendData friend_data;
		TortezaFriendData[] friends;

		TutorialWebView();

		if (m_web_flg) {
			if (!(m_web_view.GetView())) {
				m_web_flg = false;
			}
		}

		// Button 0 of the error dialog repeats the failed action for the recorded error type. Any
		// other button only dismisses the error, and in both cases the error state is cleared.
		if (m_response_error) {
			int btn_result;
			btn_result = m_dialog_manager.GetTouchResult();
            if (m_dialog_manager.IsClose()) {
            	if (btn_result==0) {
					if (m_response_error_type==0) {
						m_connect.FriendFriendListResponse();
						m_response_flg = true;
					}else if (m_response_error_type==1) {
						m_connect.FriendListResponse();
						m_response_flg = true;
					}else if (m_response_error_type==2) {
						m_game_type = 0;
					}else if (m_response_error_type==3) {
						TortezaUserMeta user_meta;
						user_meta = TortezaMenuData.GetUserMeta();
						// Error type 3 resends the friend offer. The target ID is reloaded from
						// the stored user meta, because the request reads it from the long param.
						TortezaMenuData.SetLongParam(user_meta.ID);
						m_connect.FriendOfferResponse();
					}else if (m_response_error_type==4) {
						m_connect.FriendAcceptResponse();
					}else if (m_response_error_type==5) {
						m_connect.FriendListResponse();
					}else if (m_response_error_type==6) {
						m_game_type = 0;
					}
            	}
				m_dialog_manager.DestroyDialog();
                m_response_error = false;
                m_response_error_type = -1;
            }
		}else{
			// A page switch to 0 or 2 first fetches that page's list. m_response_flg stops the
			// request from being resent, and the early return below keeps the old page running
			// until the data arrives. Pages 1 and 3 need no fetch and switch immediately.
			if (m_req_page_no!=m_page_no) {
				if (m_req_page_no==0) {
					if (!(m_response_flg)) {
						m_connect.FriendFriendListResponse();
						Debug.Log("friend list response");
					}
					m_response_flg = true;
					if (m_connect.GetResponseResult()>=0) {
						if (m_connect.GetResponseResult()==0) {
							Debug.Log("connect error");
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                            m_dialog_manager.Open();
							m_response_error = true;
							m_response_error_type = 0;
						}else if (m_connect.GetResponseResult()==1) {
							friends = TortezaMenuData.GetFriendList();
							m_user = TortezaMenuData.GetUser();
							UpdateFriendNum();
							if (friends!=null) {
								cnt = friends.Length;
								m_friend_sort_tbl = new int[cnt];
							}else{
								cnt = 0;
								m_friend_sort_tbl = null;
							}
							SortCalc();
							m_friend_list_in.m_scroll_scr.SetMaxNum(cnt);
							m_game_type = 0;
							m_response_flg = false;
						}
					}
				}else if (m_req_page_no==2) {
					if (!(m_response_flg)) {
						m_connect.FriendListResponse();
						Debug.Log("list response");
					}
					m_response_flg = true;
					if (m_connect.GetResponseResult()>=0) {
						if (m_connect.GetResponseResult()==0) {
							Debug.Log("connect error");
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                            m_dialog_manager.Open();
							m_response_error = true;
							m_response_error_type = 1;
						}else if (m_connect.GetResponseResult()==1) {
							friends = TortezaMenuData.GetFriendAllList();
							m_user = TortezaMenuData.GetUser();
							UpdateFriendNum();
							if (friends!=null) {
								cnt = friends.Length;
							}else{
								cnt = 0;
							}
							m_friend_list_in_syounin.m_scroll_scr.SetMaxNum(cnt);
							m_game_type = 0;
							m_response_flg = false;
						}
					}
				}

				// While a fetch is pending, nothing after this point runs on this call, including
				// navigation and the out-wait panel closing.
				if (m_response_flg) return;
				m_page_no = m_req_page_no;
			}

			// Negative means no touch. Values 0 to 5 are menu slots mapped through m_next_tbl and
			// ignored when they point to this same flow, 9999 is ignored, and any other value is
			// taken directly as the next flow number.
			idx = HitCheck();
			if (idx>=0) {
				if (idx>=0 && idx<6) {
					if (m_next_tbl[idx]!=m_this_flow_no) {
						m_next_flow_no = m_next_tbl[idx];
						fade = true;
					}
				}else if (idx==9999) {
				}else{
					m_next_flow_no = idx;
					fade = true;
				}
				// Leaving the screen sets the out-wait flag and stops any avatar capture, so that
				// OutAnimeWaitCalc does not wait on a load that is no longer needed.
				if (fade) {
					m_out_wait_flg = true;
					CaptureStop();
				}
			}

			m_friend_list_in.FriendListCalc();

			//ページ切替え
			if (m_old_page_no!=m_page_no) {
				PageChange(m_page_change_req);
			}

			// A new sort choice is applied only after the sort popup is no longer active. The sort
			// sprite is updated to the chosen number and the list order is rebuilt.
			if (!(m_friend_sort_in.GetActive())) {
				i = m_friend_sort_in.GetSortNo();
				if (i!=m_old_sort_no) {
					m_old_sort_no = m_sort_no;
					m_sort_no = i;
					//ソート選択中マーク
					m_sprite_list[(int)eSpriteTbl.sort].m_sprite_change_list[0].SetSprite(i);
					//フレンド一覧のソート
					SortCalc();
				}
			}else{
				m_friend_sort_in.Calc();
			}

			// The friend list and user data are reloaded on every call so that the friend count
			// stays current.
			if (m_page_no==0) {
                btn_num = m_friend_list_in.GetBtnNum();
				friends = TortezaMenuData.GetFriendList();
				m_user = TortezaMenuData.GetUser();
				UpdateFriendNum();
                for (i=0; i<btn_num; i++) {
                    TortezaFriendBoard01 btn_scr;
                    btn_scr = m_friend_list_in.GetBtnScr(i);
                    // Tapping an avatar toggles its parts panel. Opening one first closes all the
                    // others, so at most one panel is open on the page.
                    if (btn_scr.GetTouchAvatar()) {
                    	m_parts_open = true;
			            if (btn_scr.IsOpenPartsData()) {
			                btn_scr.ClosePartsData();
			            }else{
			            	for (j=0; j<btn_num; j++) {
			                    TortezaFriendBoard01 scr;
			                    scr = m_friend_list_in.GetBtnScr(j);
					            if (scr.IsOpenPartsData()) {
					                scr.ClosePartsData();
					            }
			            	}
			                btn_scr.OpenPartsData();
						}
                	}
                    idx = btn_scr.GetTouchButton();
                    if (idx>=0) {
                    	if (m_parts_open) {
                    		m_parts_open = false;
            			}else{
	                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	                        friend_index = btn_scr.GetId();
	                        // GetId gives the board's index into the GetFriendList array, not its
	                        // position on screen.
	                        friend_data = friends[friend_index];
	                        // Board buttons 1 and 2 open the friend detail flow. Page 0 and the
	                        // friend index are saved so that returning from the detail flow
	                        // restores this list.
	                        if (idx==2 || idx==1) {
	                            m_next_flow_no = m_next_tbl[6]; //フレンドリスト詳細
	                            m_out_wait_flg = true;
				                CaptureStop();
	                            TortezaMenuData.SetSelectParam(8,0);
	                            TortezaMenuData.SetSelectParam(9,friend_index);
	                            TortezaMenuData.SetFriendData(friend_data);
				                TortezaMenuData.SetUserMeta(friend_data.TargetUser);
	                        }
	                        for (j=0; j<btn_num; j++) {
	                            TortezaFriendBoard01 scr;
	                            scr = m_friend_list_in.GetBtnScr(j);
	                            if (scr.IsOpenPartsData()) {
	                                scr.ClosePartsData();
	                            }
	                        }
	                        Debug.Log("touch id:"+friend_index);
            			}
                    }
                }
			}else if (m_page_no==1) {
				if (m_game_type==0) {
					if (m_friend_kensaku_in.GetSearchFlg()) {
						// A search with an empty code is ignored, and the panel's search flag is
						// not reset in that case.
						if (m_friend_code!=string.Empty) {
							TortezaMenuData.SetStringParam(m_friend_code);
							m_connect.FriendSearchResponse();
							m_game_type = 2;
							m_friend_kensaku_in.ResetTouchSearch();
						}
					}
					if (m_friend_kensaku_in.GetCodeBtnFlg()) {
						m_keyboard_manager.Open();
						m_game_type = 1;
					}
				}else if (m_game_type==1) {
					// Sub-state 1 waits for the keyboard to close. The typed code is kept unless
					// the input was cancelled, and either way the page returns to idle.
					if (!m_keyboard_manager.IsOpen()) {
						if (!m_keyboard_manager.IsCancel()) {
							m_friend_code = m_keyboard_manager.InputText;
		                	m_friend_kensaku_in.SetCode(1,m_friend_code);
							m_game_type = 0;
						}else{
							m_game_type = 0;
						}
					}
				}else if (m_game_type==2) {
					// Result 0 with a negative extended result shows the "code not found" dialog
					// through error type 2. Result 0 with an extended result of 0 or more shows
					// that reason through SetExtDialog. Success with a stored user builds the
					// registration board; without one, it shows the extended reason.
					int btn_result;
                    btn_result = m_connect.GetResponseResult();
                    if (btn_result>=0) {
                        Debug.Log("ext result:"+m_connect.GetResponseExtResult());
                        if (btn_result==0) {
                        	if (m_connect.GetResponseExtResult()<0) {
                                Debug.Log("connect error");
                                m_dialog_manager.SetDialogType(0);
                                m_dialog_manager.SetButtonType(1);
                                m_dialog_manager.SetTitle(0);
                                m_dialog_manager.SetButtonTex(0,0);
                                m_dialog_manager.SetTextCanvasParentFalse(true);
                                m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.friend_code_nothing));
                                m_dialog_manager.Open();
                                m_response_error = true;
                                m_response_error_type = 2;
                        	}else{
								SetExtDialog(m_connect.GetResponseExtResult());
								m_game_type = 0;
                        	}
						}else if (btn_result==1) {
							Debug.Log("connect ok");
							TortezaUserMeta user_meta;
							user_meta = TortezaMenuData.GetUserMeta();
							if (user_meta.ID>0) {
			                    TortezaFriendBoard01 board_scr;
			                    board_scr = m_friend_touroku_in.m_board;
			                    board_scr.SetRank(user_meta.Lv);
			                    board_scr.SetName(user_meta.Name);
			                    board_scr.SetShougou(TortezaCardListAsset.GetCongnomenList().GetIdToSprite(user_meta.SelectAchievementId));

			                    string str = TortezaMenuData.GetDateTimeDiff(user_meta.LastPlayDate);
			                    board_scr.SetLoginTime(str);
			                    board_scr.SetLeaderLevel(user_meta.Deck.HeadLv, user_meta.Deck.BodyLv);
								m_parts_data.SetUserData(user_meta);
								Debug.Log("head id:"+user_meta.Deck.AvatarHeadId+" body id:"+user_meta.Deck.AvatarBodyId);
								// The capture is re-initialised before each new order, because a
								// search can run more than once on this page.
								m_model_capture.Init();
								m_model_capture.SetModelOrder((int)user_meta.Deck.AvatarHeadId,(int)user_meta.Deck.AvatarBodyId,(int)user_meta.Deck.AvatarGoodsId,(int)user_meta.Deck.AvatarBgId);
								m_capture_flg = true;

			                    m_friend_touroku_in.SetText(1,"ID:"+m_friend_code);
								m_friend_touroku_in.Open();
			                    num_bingo = 0;
			                    if (user_meta.AvatarMemberTbl==null) {
			                    	num_iine = 0;
			                    }else{
			                    	num_iine = user_meta.AvatarMemberTbl.Length;
			                    }
			                    for (i=0; i<num_iine; i++) {
			                    	if (user_meta.AvatarMemberTbl[i].Favorite) {
			                    		num_bingo += user_meta.AvatarMemberTbl[i].AvatarMemberId;
			                    	}
			                    }
			                    board_scr.SetOshiMember(num_bingo);

			                    m_game_type = 4;
							}else{
								SetExtDialog(m_connect.GetResponseExtResult());
								m_game_type = 0;
							}
						}
					}
				}else if (m_game_type==3) {
					if (m_dialog_manager.IsClose()) {
						if (m_dialog_manager.GetTouchResult()==0) {
							m_game_type = 0;
						}else if (m_dialog_manager.GetTouchResult()==1) {
							m_game_type = 0;
						}
						m_dialog_manager.DestroyDialog();
					}
				}else if (m_game_type==4) {
					idx = m_friend_touroku_in.GetTouchButton();
					TortezaFriendBoard01 btn_scr;
					btn_scr = m_friend_touroku_in.m_board;
                    i = btn_scr.GetTouchButton();
					// The captured avatar sprite replaces the placeholder once the capture order
					// completes, and the flag is cleared so that this happens only once.
					if (m_capture_flg) {
						if (m_model_capture.GetOrderComp()) {
							m_friend_touroku_in.m_sprite_render.sprite = m_model_capture.GetSprite(0);
							m_capture_flg = false;
						}
					}
					if (btn_scr.GetTouchAvatar()) {
						if (btn_scr.IsOpenPartsData()) {
			                btn_scr.ClosePartsData();
			            }else{
			                btn_scr.OpenPartsData();
						}
					}
                    // Panel button 0 sends a friend offer for the stored user and waits in
                    // sub-state 5. Button 1 closes the panel and restores the placeholder sprite.
                    if (idx>=0) {
                        if (idx==0) {
							TortezaUserMeta user_meta;
							user_meta = TortezaMenuData.GetUserMeta();
							TortezaMenuData.SetLongParam(user_meta.ID);
							m_connect.FriendOfferResponse();
							m_game_type = 5;
				        }else if (idx==1) {
                            m_friend_touroku_in.Close();
                            m_friend_touroku_in.m_sprite_render.sprite = m_load_wait_tex;
                            m_game_type = 0;
                        }
                        btn_scr.ClosePartsData();
                    }else if (i>=0) {
                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
                        // Board button 2 opens the friend detail flow with page 1 saved and the
                        // code stored, so that returning reopens this search with its board.
                        if (i==2) {
                            TortezaUserMeta user_meta;
                            user_meta = TortezaMenuData.GetUserMeta();
                            m_next_flow_no = m_next_tbl[6]; //フレンドリスト詳細
                            m_out_wait_flg = true;
			                CaptureStop();
                            TortezaMenuData.SetSelectParam(7,0);
                            TortezaMenuData.SetSelectParam(8,1);
                            TortezaMenuData.SetSelectParam(9,0);
                            TortezaMenuData.SetStringParam(m_friend_code);
                            m_friend_touroku_in.Close();
                            m_friend_kensaku_in.Close();
                        }
                        btn_scr.ClosePartsData();
                    }
				}else if (m_game_type==5) {
					// A failure with a negative extended result raises a retry dialog (error type
					// 3 resends the offer), while other failures show their reason and stay on the
					// board. A success shows the reason too, and an extended result of 0 also
					// closes the panel and returns to idle.
					int btn_result,ext_result;
                    btn_result = m_connect.GetResponseResult();
                    ext_result = m_connect.GetResponseExtResult();
                    if (btn_result>=0) {
                        if (btn_result==0) {
                        	if (ext_result<0) {
                                Debug.Log("connect error");
                                m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                                m_dialog_manager.Open();
								m_response_error = true;
								m_response_error_type = 3;
                        	}else{
								SetExtDialog(ext_result);
								m_game_type = 4;
                        	}
						}else{
							Debug.Log("connect ok");
							SetExtDialog(ext_result);
							m_game_type = 4;
							if (ext_result==0) {
								m_friend_touroku_in.Close();
								m_game_type = 0;
							}
						}
					}
				}
			}else if (m_page_no==2) {
				m_friend_list_in_syounin.FriendListCalc();
                btn_num = m_friend_list_in.GetBtnNum();
				friends = TortezaMenuData.GetFriendAllList();
				m_user = TortezaMenuData.GetUser();
				UpdateFriendNum();
				if (m_game_type==(int)eGameTypeSyonin.normal) {
	                for (i=0; i<btn_num; i++) {
	                    TortezaFriendBoard01 btn_scr;
	                    btn_scr = m_friend_list_in_syounin.GetBtnScr(i);
	                    if (btn_scr.GetTouchAvatar()) {
	                    	m_parts_open = true;
				            if (btn_scr.IsOpenPartsData()) {
				                btn_scr.ClosePartsData();
				            }else{
				            	for (j=0; j<btn_num; j++) {
				                    TortezaFriendBoard01 scr;
				                    scr = m_friend_list_in_syounin.GetBtnScr(j);
						            if (scr.IsOpenPartsData()) {
						                scr.ClosePartsData();
						            }
				            	}
				                btn_scr.OpenPartsData();
							}
	                    }

	                    idx = btn_scr.GetTouchButton();
	                    if (idx>=0) {
	                        m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	                        friend_index = btn_scr.GetId();
							TortezaMenuData.SetSelectParam(9,friend_index);
							// Checks the board's index against the current list before reading it,
							// because the list may have changed since the boards were built.
							if (friends!=null && friends.Length>friend_index) {
								friend_data = friends[friend_index];
	                            // Accept and delete both store the friend ID in the long param and
	                            // send the same FriendAcceptResponse request later. The bool param
	                            // (true accepts, false deletes) tells them apart and also chooses
	                            // the result message.
	                            if (idx==0) {
		                            //申請中メニュー
		                            TortezaMenuData.SetLongParam(friend_data.ID);
		                            TortezaMenuData.SetBoolParam(true);
		                            m_dialog_manager.SetDialogType(0);
		                            m_dialog_manager.SetButtonType(2);
		                            m_dialog_manager.SetTitle(0);
		                            m_dialog_manager.SetButtonTex(0,1);
		                            m_dialog_manager.SetButtonTex(1,2);
		                            m_dialog_manager.SetTextCanvasParentFalse(true);
		                            m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.shinsei_ok));
		                            m_dialog_manager.Open();
		                            m_game_type = (int)eGameTypeSyonin.kyoka;
	                            }else if (idx==1) {
		                            //申請中メニュー
		                            TortezaMenuData.SetLongParam(friend_data.ID);
		                            TortezaMenuData.SetBoolParam(false);
		                            m_dialog_manager.SetDialogType(0);
		                            m_dialog_manager.SetButtonType(2);
		                            m_dialog_manager.SetTitle(0);
		                            m_dialog_manager.SetButtonTex(0,15);
		                            m_dialog_manager.SetButtonTex(1,2);
		                            m_dialog_manager.SetTextCanvasParentFalse(true);
		                            m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.shinsei_delete));
		                            m_dialog_manager.Open();
		                            m_game_type = (int)eGameTypeSyonin.sakujo;
	                            }else if (idx==2) {
		                            //フレンド詳細
		                            TortezaMenuData.SetFriendData(friend_data);
									TortezaMenuData.SetUserMeta(friend_data.TargetUser);
		                            // Saves the scroll point, page 2 and the friend index so that
		                            // InAnimeStartCalc can restore this list after the detail
		                            // flow.
		                            TortezaMenuData.SetSelectParam(7,m_friend_list_in_syounin.m_scroll_scr.GetScrollPoint());
		                            TortezaMenuData.SetSelectParam(8,2);
		                            TortezaMenuData.SetSelectParam(9,friend_index);
		                            m_next_flow_no = m_next_tbl[6]; //フレンドリスト詳細
		                            m_out_wait_flg = true;
				                	CaptureStop();
	                            }
	                        }else{
	                            Debug.Log("list over error!!!!!!!");
	                        }
	                        for (j=0; j<btn_num; j++) {
	                            TortezaFriendBoard01 scr;
	                            scr = m_friend_list_in.GetBtnScr(j);
	                            if (scr.IsOpenPartsData()) {
	                                scr.ClosePartsData();
	                            }
	                        }
	                        Debug.Log("touch id:"+friend_index);
	                        // Only the first touched board is handled on each call.
	                        break;
	                    }
	                }
				}else if (m_game_type==(int)eGameTypeSyonin.kyoka) {
		            // Dialog button 0 confirms and sends the request. Button 1 returns to the list
		            // without sending anything.
		            if (m_dialog_manager.IsClose()) {
		                if (m_dialog_manager.GetTouchResult()==0) {
                            m_connect.FriendAcceptResponse();
                            m_game_type = (int)eGameTypeSyonin.kyoka_response_wait;
		                }else if (m_dialog_manager.GetTouchResult()==1) {
		                	m_game_type = (int)eGameTypeSyonin.normal;
		                }
						m_dialog_manager.DestroyDialog();
		            }
				}else if (m_game_type==(int)eGameTypeSyonin.sakujo) {
		            if (m_dialog_manager.IsClose()) {
		                if (m_dialog_manager.GetTouchResult()==0) {
                            m_connect.FriendAcceptResponse();
                            m_game_type = (int)eGameTypeSyonin.kyoka_response_wait;
		                }else if (m_dialog_manager.GetTouchResult()==1) {
		                	m_game_type = (int)eGameTypeSyonin.normal;
		                }
						m_dialog_manager.DestroyDialog();
		            }
				}else if (m_game_type==(int)eGameTypeSyonin.kyoka_response_wait) {
					int btn_result,ext_result;
                    btn_result = m_connect.GetResponseResult();
                    ext_result = m_connect.GetResponseExtResult();
                    // A failure with a negative extended result raises a retry dialog with error
                    // type 4. Other failures show their reason through SetExtDialog. A success
                    // shows the accepted or deleted message and moves on to touroku_ok.
                    if (btn_result>=0) {
                        if (btn_result==0) {
                        	if (ext_result<0) {
                                Debug.Log("connect error");
                                m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                                m_dialog_manager.Open();
								m_response_error = true;
								m_response_error_type = 4;
                        	}else{
								SetExtDialog(ext_result);
								m_game_type = (int)eGameTypeSyonin.normal;
                        	}
						}else{
							Debug.Log("connect ok");
							m_game_type = (int)eGameTypeSyonin.touroku_ok;
							m_dialog_manager.SetDialogType(0);
							m_dialog_manager.SetButtonType(1);
							m_dialog_manager.SetTitle(0);
							m_dialog_manager.SetButtonTex(0,0);
							m_dialog_manager.SetTextCanvasParentFalse(true);
							if (!TortezaMenuData.GetBoolParam()) {
								m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.friend_shinsei_delete));
							}else{
								m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.friend_touroku_ok));
							}
							m_dialog_manager.Open();
						}
					}
				}else if (m_game_type==(int)eGameTypeSyonin.touroku_ok) {
		            // After the result message closes, the pending list is fetched again so that
		            // the handled offer disappears from it.
		            if (m_dialog_manager.IsClose()) {
	                    m_connect.FriendListResponse();
	                    m_game_type = (int)eGameTypeSyonin.list_response_wait;
	                    m_dialog_manager.DestroyDialog();
		            }
				}else if (m_game_type==(int)eGameTypeSyonin.touroku_ng) {
		            if (m_dialog_manager.IsClose()) {
	                	m_game_type = (int)eGameTypeSyonin.normal;
	                    m_dialog_manager.DestroyDialog();
		            }
				}else if (m_game_type==(int)eGameTypeSyonin.list_response_wait) {
					int btn_result;
                    btn_result = m_connect.GetResponseResult();
                    // Error type 5 repeats this list fetch. A success resizes the list and
                    // rebuilds it with SetList before returning to normal.
                    if (btn_result>=0) {
                        if (btn_result==0) {
                            Debug.Log("connect error");
                            m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true);
                            m_dialog_manager.Open();
							m_response_error = true;
							m_response_error_type = 5;
						}else{
							Debug.Log("connect ok");
							friends = TortezaMenuData.GetFriendAllList();
							m_user = TortezaMenuData.GetUser();
							UpdateFriendNum();
							if (friends!=null) {
								cnt = friends.Length;
							}else{
								cnt = 0;
							}
							m_friend_list_in_syounin.m_scroll_scr.SetMaxNum(cnt);
							m_friend_list_in_syounin.SetList();
                        	m_game_type = (int)eGameTypeSyonin.normal;
						}
					}
				}
			}else if (m_page_no==3) {
				if (m_game_type==(int)eGameTypeSearch.normal) {
			        if (m_friend_syoutai_in.GetTouchButton()) {
			            // An invite code is sent only if the user has not already used one and the
			            // entered code is not empty. A user who already has one gets the "already
			            // used" dialog instead.
			            if (!(m_user.Invite)) {
			            	if (m_invite_code!=string.Empty) {
				                TortezaMenuData.SetStringParam(m_invite_code);
				                m_connect.FriendInviteResponse();
				                m_game_type = (int)eGameTypeSearch.response_wait;
			            	}
			            }else{
		                    m_dialog_manager.SetDialogType(0);
		                    m_dialog_manager.SetButtonType(1);
		                    m_dialog_manager.SetTitle(0);
		                    m_dialog_manager.SetButtonTex(0,0);
		                    m_dialog_manager.SetTextCanvasParentFalse(true);
		                    m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.syoutai_code_zumi));
		                    m_dialog_manager.Open();
		                    m_game_type = (int)eGameTypeSearch.dialog_wait;
			            }
			            m_friend_syoutai_in.ResetTouchButton();
			        }
			        if (m_friend_syoutai_in.GetTouchCodeButton()) {
			            m_keyboard_manager.Open();
			            m_game_type = (int)eGameTypeSearch.input;
			        }
			    }else if (m_game_type==(int)eGameTypeSearch.input) {
			        if (!(m_keyboard_manager.IsOpen())) {
			            if (!(m_keyboard_manager.IsCancel())) {
			                m_invite_code = m_keyboard_manager.InputText;
			                m_friend_syoutai_in.SetText(4,m_invite_code);
			                m_game_type = (int)eGameTypeSearch.normal;
			            }else{
			            	m_game_type = (int)eGameTypeSearch.normal;
			            }
			        }
			    }else if (m_game_type==(int)eGameTypeSearch.response_wait) {
					int btn_result;
                    btn_result = m_connect.GetResponseResult();
                    if (btn_result>=0) {
                        // A failure shows the "code not found" dialog through error type 6, which
                        // just returns to normal. A success chooses its message from
                        // m_user.Invite: false gives the invalid-code text and true the registered
                        // text.
                        if (btn_result==0) {
                            Debug.Log("connect error");
                            m_dialog_manager.SetDialogType(0);
                            m_dialog_manager.SetButtonType(1);
                            m_dialog_manager.SetTitle(0);
                            m_dialog_manager.SetButtonTex(0,0);
                            m_dialog_manager.SetTextCanvasParentFalse(true);
                            m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.syotai_code_nothing));
                            m_dialog_manager.Open();
							m_response_error = true;
							m_response_error_type = 6;
						}else if (btn_result==1) {
							Debug.Log("connect ok");
							m_game_type = (int)eGameTypeSearch.normal;
			                if (!(m_user.Invite)) {
			                    m_dialog_manager.SetDialogType(0);
			                    m_dialog_manager.SetButtonType(1);
			                    m_dialog_manager.SetTitle(0);
			                    m_dialog_manager.SetButtonTex(0,0);
			                    m_dialog_manager.SetTextCanvasParentFalse(true);
			                    m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.syoutai_code_invalid));
			                    m_dialog_manager.Open();
			                    m_game_type = (int)eGameTypeSearch.dialog_wait;
			                }else{
			                    m_dialog_manager.SetDialogType(0);
			                    m_dialog_manager.SetButtonType(1);
			                    m_dialog_manager.SetTitle(0);
			                    m_dialog_manager.SetButtonTex(0,0);
			                    m_dialog_manager.SetTextCanvasParentFalse(true);
			                    m_dialog_manager.SetText(TortezaTextTable.GetText(eTextTbl.syoutai_code_touroku));
			                    m_dialog_manager.Open();
			                    m_game_type = (int)eGameTypeSearch.dialog_wait;
							}
						}
					}
			    }else if (m_game_type==(int)eGameTypeSearch.dialog_wait) {
			        // Waits for the message to close and returns to normal whichever button was
			        // pressed.
			        if (m_dialog_manager.IsClose()) {
		                if (m_dialog_manager.GetTouchResult()==0) {
		                	m_game_type = (int)eGameTypeSearch.normal;
		                }else if (m_dialog_manager.GetTouchResult()==1) {
		                	m_game_type = (int)eGameTypeSearch.normal;
		                }
						m_dialog_manager.DestroyDialog();
			        }
			    }
			}
		}

		// While leaving the screen, closes the open parts panels and the current page's panel so
		// that they animate out with the screen.
		if (m_out_wait_flg) {
			if (m_page_no==0) {
                btn_num = m_friend_list_in.GetBtnNum();
                for (i=0; i<btn_num; i++) {
                    TortezaFriendBoard01 scr;
                    scr = m_friend_list_in.GetBtnScr(i);
                    if (scr.IsOpenPartsData()) {
                        scr.ClosePartsData();
                    }
                }
				m_friend_list_in.Close();
			}else if (m_page_no==1) {
                TortezaFriendBoard01 scr;
                scr = m_friend_touroku_in.m_board;
                if (scr.IsOpenPartsData()) {
                    scr.ClosePartsData();
                }
				m_friend_kensaku_in.Close();
			}else if (m_page_no==2) {
                btn_num = m_friend_list_in_syounin.GetBtnNum();
                for (i=0; i<btn_num; i++) {
                    TortezaFriendBoard01 scr;
                    scr = m_friend_list_in_syounin.GetBtnScr(i);
                    if (scr.IsOpenPartsData()) {
                        scr.ClosePartsData();
                    }
                }
				m_friend_list_in_syounin.Close();
			}else if (m_page_no==3) {
				m_friend_syoutai_in.Close();
			}
		}
	}

	/// <summary>
	/// Rebuilds the display order. Sort 1 reverses the list and any other value keeps fetch order,
	/// so a length of 3 gives {0,1,2} or {2,1,0}. When the table is null nothing is filled and null
	/// is passed on. The list is then repainted.
	/// </summary>
	private void SortCalc()
	{
		int i,idx;
		if (m_friend_sort_tbl==null) {
			idx=0;
		}else{
			idx=m_friend_sort_tbl.Length;
		}
		for (i=0; i<idx; i++) {
			m_friend_sort_tbl[i] = i;
			if (m_sort_no==1) {
				m_friend_sort_tbl[i] = idx-1-i;
			}
		}
		m_friend_list_in.SetSortTbl(m_friend_sort_tbl);
		m_friend_list_in.Repaint();
	}

	/// <summary>
	/// The scan over the seven main buttons stops at the first one that reports a hit. The value
	/// returned is the main menu's touch result, and a negative value means no touch.
	/// </summary>
	private int HitCheck()
	{
		int i,touch_num;
		touch_num = -1;
		
		for (i=0; i<7; i++) {
			int no;
			no = m_main_btn_scr[i].GetHitNo();
			if (no>=0) {
				touch_num = no;
				break;
			}
		}
		touch_num = m_main_menu.GetTouchResult();

		return touch_num;
	}

	/// <summary>
	/// Records the requested page and clears m_response_flg, so that the next Calc sends a fresh
	/// list request for pages 0 and 2.
	/// </summary>
	private void TouchPage(int no)
	{
		m_req_page_no = no;
		m_response_flg = false;
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	}

	/// <summary>
	/// calc_flg false closes the old page first, then marks m_page_change_req. If the old list
	/// still has a capture pending, it only stops that capture and clears the flag, so the next
	/// call tries closing again. The new page opens only when neither list has a capture pending,
	/// and only then is m_old_page_no updated.
	/// </summary>
	private void PageChange(bool calc_flg=false)
	{
        bool close,wait;
        int ae_no;
        close = false;
        wait = false;

        if (!calc_flg) {
            m_page_change_req = true;
        }
        if (m_old_page_no>=0) {
            //閉じる
            close = true;
			if (!calc_flg) {
				int num;
				if (m_old_page_no==0) {
					if (!m_friend_list_in.CaptureStopWait()) {
                		BtnAePlay(m_but02_1,(int)eBtnAe.off);
		                num = m_friend_list_in.GetBtnNum();
		                for (int i=0; i<num; i++) {
		                    TortezaFriendBoard01 scr;
		                    scr = m_friend_list_in.GetBtnScr(i);
		                    if (scr.IsOpenPartsData()) {
		                        scr.ClosePartsData();
		                    }
		                }
						m_friend_list_in.Close();
						m_obj_tbl[(int)eObj.sort_btn].SetActive(false);
            		}else{
            			m_friend_list_in.CaptureStop();
            			m_page_change_req = false;
            		}
				}else if (m_old_page_no==1) {
	                TortezaFriendBoard01 scr;
	                scr = m_friend_touroku_in.m_board;
	                if (scr.IsOpenPartsData()) {
	                    scr.ClosePartsData();
	                }
                	BtnAePlay(m_but02_2,(int)eBtnAe.off);
					m_friend_kensaku_in.Close();
				}else if (m_old_page_no==2) {
					if (!m_friend_list_in_syounin.CaptureStopWait()) {
                		BtnAePlay(m_but02_3,(int)eBtnAe.off);
		                num = m_friend_list_in_syounin.GetBtnNum();
		                for (int i=0; i<num; i++) {
		                    TortezaFriendBoard01 scr;
		                    scr = m_friend_list_in_syounin.GetBtnScr(i);
		                    if (scr.IsOpenPartsData()) {
		                        scr.ClosePartsData();
		                    }
		                }
						m_friend_list_in_syounin.Close();
            		}else{
            			m_friend_list_in_syounin.CaptureStop();
            			m_page_change_req = false;
            		}
				}else if (m_old_page_no==3) {
                	BtnAePlay(m_but03_4,(int)eBtnAe.off);
					m_friend_syoutai_in.Close();
				}
			}
        }
        // Switching away from an open page plays fix on the new tab, while the very first open
        // (m_old_page_no -1) plays wait_on.
        if (close) { //閉じ中
            ae_no = (int)eBtnAe.fix;
        }else{ //閉じてるとき
            ae_no = (int)eBtnAe.wait_on;
        }
		bool capture_flg1,capture_flg2;
		capture_flg1 = m_friend_list_in.CaptureStopWait();
		capture_flg2 = m_friend_list_in_syounin.CaptureStopWait();
		Debug.Log("m_friend_list_in:"+capture_flg1+" m_friend_list_in_syounin:"+capture_flg2);
		// Both lists are checked so that a page never opens while either list is still stopping
		// its avatar capture.
		if (!m_friend_list_in.CaptureStopWait() && !m_friend_list_in_syounin.CaptureStopWait()) {
        	wait = true;
        }
        if (wait) {
	        if (m_page_no==0) {
	            BtnAePlay(m_but02_1,ae_no);
				m_friend_list_in.Open();
				m_obj_tbl[(int)eObj.sort_btn].SetActive(false);
	        }else if (m_page_no==1) {
            	BtnAePlay(m_but02_2,ae_no);
				m_friend_kensaku_in.Open();
	        }else if (m_page_no==2) {
				// Entering the pending list always starts in the normal sub-state, whatever state
				// page 1 or 3 left behind.
				m_game_type = (int)eGameTypeSyonin.normal;
            	BtnAePlay(m_but02_3,ae_no);
				m_friend_list_in_syounin.Open();
	        }else if (m_page_no==3) {
            	BtnAePlay(m_but03_4,ae_no);
				m_friend_syoutai_in.Open();
	        }
            m_old_page_no = m_page_no;
            m_page_change_req = false;
        }
	}

	/// <summary>
	/// Plays the confirm sound and opens the sort popup. Calc picks up the choice once the popup is
	/// no longer active.
	/// </summary>
	private void TouchSortButton()
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		m_friend_sort_in.Open();
	}

	/// <summary>
	/// Maps an extended server result from 0 to 8 to its message and shows it in a one-button
	/// dialog. Any other value opens the dialog with empty text.
	/// </summary>
	private void SetExtDialog(int no)
	{
		string s=string.Empty;
		if (no==0) {
    		s = TortezaTextTable.GetText(eTextTbl.shinsei);
		}else if (no==1) {
    		s = TortezaTextTable.GetText(eTextTbl.shinsei_zumi);
		}else if (no==2) {
    		s = TortezaTextTable.GetText(eTextTbl.friend_shinsei_over);
		}else if (no==3) {
    		s = TortezaTextTable.GetText(eTextTbl.my_friend_code);
		}else if (no==4) {
    		s = TortezaTextTable.GetText(eTextTbl.user_not_exist);
		}else if (no==5) {
    		s = TortezaTextTable.GetText(eTextTbl.user_friend_max);
		}else if (no==6) {
    		s = TortezaTextTable.GetText(eTextTbl.my_friend_max);
		}else if (no==7) {
    		s = TortezaTextTable.GetText(eTextTbl.friend_state_friend);
		}else if (no==8) {
    		s = TortezaTextTable.GetText(eTextTbl.friend_state_recive);
		}
        m_dialog_manager.SetDialogType(0);
        m_dialog_manager.SetButtonType(1);
        m_dialog_manager.SetTitle(0);
        m_dialog_manager.SetButtonTex(0,0);
        m_dialog_manager.SetTextCanvasParentFalse(true);
        m_dialog_manager.SetText(s);
        m_dialog_manager.Open();
	}

	//フレンド数マーク
	private void UpdateFriendNum()
	{
		// Counts entries in FRIEND_STATE_FRIEND, so pending offers are not included. Without a
		// server list it falls back to the friend list's item count. With 12 friends and MaxFriend
		// 50, the value text is "12", then the slash text, then "50".
		int now_num,max_num,len;
		string str;

        System.Collections.Generic.List<qualanex.entity.UserFriend> user_friends;
        user_friends = TortezaMenuData.GetUserFriendList();
        now_num = 0;
        if (user_friends!=null) {
        	len = user_friends.Count;
        	for (int i=0; i<len; i++) {
        		if (user_friends[i].friendState==qualanex.entity.UserFriend.FRIEND_STATE_FRIEND) now_num += 1;
        	}
        }else{
        	now_num = m_friend_list_in.m_scroll_scr.m_max_pos_num;
        }

        max_num = m_user.MaxFriend;
		m_text_tbl[(int)eText.friend].SetText(TortezaTextTable.GetText(eTextTbl.friend_num));
		str = now_num.ToString()+TortezaTextTable.GetText(eTextTbl.slash)+max_num.ToString();
		m_text_tbl[(int)eText.num].SetText(str);
	}



	/// <summary>
	/// Stops every playing controller in the set before playing the chosen one, so only one state
	/// animation runs per tab button. play_no must be a valid index into the array.
	/// </summary>
	private void BtnAePlay(prironor.ae.BelvevexAEController[] ae_ary,int play_no)
	{
		for (int i=0; i<ae_ary.Length; i++) {
			if (ae_ary[i].IsPlaying()) {
				ae_ary[i].Stop();
			}
		}
		ae_ary[play_no].Play();
	}

	/// <summary>
	/// Called at the start of every Calc. The friend tutorial page is shown only while its stored
	/// flag is unset, and SetTutorialWebview sets the flag, so later calls do nothing. m_web_flg
	/// tracks whether the view is still showing.
	/// </summary>
	private void TutorialWebView()
	{
		string url;
		TortezaMenuData.eTutorialInitFlg mode;
		bool init;
		mode = TortezaMenuData.eTutorialInitFlg.friend;
		init = TortezaMenuData.GetTutorialWebview(mode);
		if (!init) {
			url = TortezaMenuData.GetTutorialUrl(mode);
	        m_web_view.SetURL(url);
	        m_web_view.SetButtonNum(1,false);
	        m_web_view.SetText(0,TortezaTextTable.GetText(eTextTbl.close));
	        m_web_view.SetButtonClose(true);
	        m_web_view.Open();
	        TortezaMenuData.SetTutorialWebview(mode);
	        m_web_flg = true;
		}
	}

	/// <summary>
	/// Stops the registration avatar load only when a capture order was issued.
	/// </summary>
	private void CaptureStop()
	{
		if (m_capture_flg) {
			m_model_capture.LoadStop();
		}
	}

	/// <summary>
	/// True while a capture order is outstanding and not yet complete. OutAnimeWaitCalc uses it to
	/// hold the screen until the capture has finished.
	/// </summary>
	private bool CaptureStopWait()
	{
		bool wait=false;
		if (m_capture_flg) {
			if (!(m_model_capture.GetOrderComp())) {
				wait = true;
			}
		}

		return wait;
	}

}
