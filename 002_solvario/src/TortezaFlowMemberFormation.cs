/*
 * Runs the team formation screen: it browses up to six teams on a paged scroll, shows each team's
 * avatar model through capture cameras, and routes taps on buttons and formation panels to other
 * screens. Init reads the transition table and each team's avatar part IDs, then builds a load
 * order that starts from the current team. Each frame, Calc drives the scroll, the button input,
 * the team-name entry and its server reply, and ModelCalc. ModelCalc loads one model at a time
 * through ModelLoad and then steps each model through its eModelFlow states. Taps are only
 * recorded by ButtonHit and are acted on later in Calc, which depends on the scroll state.
 */
using UnityEngine;
using System;
using mt;
using prironor.ui;

public class TortezaFlowMemberFormation : TortezaFlowBase
{
	enum NumberID
	{
		NowDeck = 0,
		DeckMax = 1
	}

	//TEXT列挙 ※順番は外部データとリンクしているので変更しないこと
	enum TextID
	{
		HSkillName = 0,		// 補正スキル-名前
		HSkillData,		// 補正スキル-データ
		HSkillLevel,		// 補正スキル-レベル
		BSkillName,		// 必殺スキル-名前
		BSkillData,		// 必殺スキル-データ
		BSkillLevel,		// 必殺スキル-レベル
		TeamName,	// チーム名
		TotalHp,		// total-hp
		TotalSp,		// total-sp
		TotalAp,		// total-ap
	}
	
	enum eBasePos
	{
		Left = 0,		
		Center = Left,	
		Right,	
	}

	/// <summary>
	/// Compared against m_model_motion_timer, which grows by Time.deltaTime, so this is a wait of
	/// ten seconds between idle motions.
	/// </summary>
	private const float	c_MODEL_MOTION_WAIT = 10.0f;	//モデルの呼吸エフェクト再生の待ち時間
	/// <summary>
	/// Number of teams; the scroll page count, the ID tables and the wrap-around of team numbers
	/// all use this value.
	/// </summary>
	private const int	c_DECK_MAX = 6;					//管理できる数

	// ボタンID
	enum eBtnID
	{
		Avatar = 0,		// 3Dアバター
		DeckMulti,		// デッキ数設定（複数カード）
		SkillSet,		// スキルセットボタン
		TeamName,		// チーム名：クリックで文字入力ボックスが開く
		DeckOne0,		// 固定用：先頭	
		DeckOne1,		// 固定用：2枚目
		DeckOne2,		// 固定用：3枚目
		DeckOne3,		// 固定用：4枚目	
		DeckOne4,		// 固定用：5枚目
		DeckOne5,		// 固定用：6枚目
		ArrowR,			//	→デッキ	
		ArrowL,			//	←デッキ	
		
		Max,
	}

	public TortezaKeyboardManager		m_key_manage;
	public TortezaDialogManager			m_dialog_win;
	public PelsanexInertiaMoveScroll		m_scroll;
	public GameObject[]				m_btn_tbl;						// ボタン（ヌル可）
	/// <summary>
	/// Transition targets read from m_data_str_tbl in Init; indices 0 to 5 serve HitCheck results,
	/// and 6 to 9 serve the Avatar, DeckOne, DeckMulti and card-slot actions.
	/// </summary>
	protected int[]					m_next_tbl;						// 遷移先

	private int						m_deck_max;
	/// <summary>
	/// 1-based team number; pages, model indices and deck lookups use m_now_deck - 1.
	/// </summary>
	private int						m_now_deck;
	private GameObject[]			m_deck_obj;
	private BelvevexUIButtonAdvanced[]	m_deck_btn_ui;

	private TortezaDeck					m_deck_data;
	private TortezaCard[]				m_deck_card;
	private LanrarelCard[]				m_card_buf;
	private TortezaAvatarParts			m_avatar_temp;
	private bool					m_key_input = false;
	private string					m_team_name_str;
	private Vector3					m_model_pos = Vector3.zero;
	private int[]					m_model_order;
	private CguiBtnBase[]           m_btn_base_tbl;
	private BelvevexUIButtonAdvanced[]   m_btn_ui_tbl;

	/// <summary>
	/// Pending tap, where -1 means none; ButtonHit sets it and Calc consumes it and resets it to -1
	/// on the same frame.
	/// </summary>
	int								m_push_num = -1;

	private int						m_model_head_id;			// モデルのヘッドID
	private int						m_model_body_id;			// モデルのボディID
	/// <summary>
	/// A single timer shared by all models, which works because only the model of the current team
	/// is held in Wait.
	/// </summary>
	private float					m_model_motion_timer;		//モデルモーションのタイマー
	/// <summary>
	/// Set while a team-name request is pending; Calc polls the reply every frame until a result
	/// arrives.
	/// </summary>
	private bool					m_deck_connect = false;		//デッキ通信中フラグ
	public GameObject[]				m_Formation_tbl;
	private LanrarelFormationData[]		m_formation_data_tbl;
	public LanrarelCaptureView           m_cap_view;
    public LanrarelCaptureView           m_cap_view_next;
	public TortezaModelManager[] m_model_tbl;			// モデルオブジェクト
	public Transform[] m_model_pos_tbl;		// モデルのポジション
	public Vector3 m_model_pos_offset;		// モデルのオフセット

	public SpriteRenderer[] m_bg_ava_spr_tbl;      //切取済み背景テクスチャ
	public GameObject[]		m_load_bg;	
	private int[] m_model_head_id_tbl;			// モデルのヘッドID
	private int[] m_model_body_id_tbl;			// モデルのボディID
	private int[] m_model_obj_id_tbl;			// モデルの小物ID
	private eModelFlow[] m_model_state_tbl;		// モデルの状態
	private bool[] m_model_load_comp_tbl;		// モデルのロード完了フラグ

	/// <summary>
	/// Keeps ModelLoad to one load in flight; ModelCalc clears it when a loaded model leaves the
	/// Load state.
	/// </summary>
	private bool m_model_load;//モデルをロードしているかフラグ
	/// <summary>
	/// Model indices in load order, taken from CreateOrderList for the team that was current at
	/// Init.
	/// </summary>
	private int[] m_order_load_list;//モデルロード順番リスト

	protected enum eModelFlow
	{
		Load = 0,				// ロード関連の内容(０番がロードになっていなければならない)
		Init,					// 初期化
		OutWait,				// 呼吸なし処理
		Wait,					//呼吸あり処理
		Out,					// 終了演出
	}

	/// <summary>
	/// World positions of the buttons, taken when the open animation ends; Calc pins the buttons
	/// back to them every frame.
	/// </summary>
	private Vector3[]               m_do_not_move_btn;
    private bool                    m_dialog_isopen = false;        // ダイアログフラグ

    private bool[] m_model_view_flg_tbl;       //モデル表示フラグ

	/// <summary>
	/// Set when the out animation starts, so that ModelLoad starts no further loads.
	/// </summary>
	private bool m_load_stop;//ロード停止

	TortezaCardList	m_ava_card_list;		// アバターカードリスト

	public override void Init()
	{
		m_deck_max	= c_DECK_MAX;
		m_now_deck = TortezaMenuData.UseDeckNo;
		// Team numbers start at 1, so a stored value of 0 or less becomes team 1 before base.Init
		// and the rest of setup use it.
		if (m_now_deck < 1) m_now_deck = 1;
		TortezaMenuData.UseDeckNo = m_now_deck;

		base.Init();

		TortezaMenuData.GetCardTbl();

		//ボタンUI取得
		m_btn_base_tbl = new CguiBtnBase[m_btn_tbl.Length];
		m_btn_ui_tbl = new BelvevexUIButtonAdvanced[m_btn_tbl.Length];
		for (int i = 0; i < m_btn_tbl.Length; i++)
		{
			m_btn_base_tbl[i] = m_btn_tbl[i].GetComponent<CguiBtnBase>();
			m_btn_ui_tbl[i] = m_btn_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
		}
		// Button table entries 0 and 1 serve as the left and right arrows; ArrowUpdate hides these
		// same two entries at the first and last team.
		m_btn_ui_tbl[0].AddInputDelegate<int>(eEventType.CLICK, ButtonHit, (int)eBtnID.ArrowL);
		m_btn_ui_tbl[1].AddInputDelegate<int>(eEventType.CLICK, ButtonHit, (int)eBtnID.ArrowR);


		//フォーメーションデータに情報を送る。
		m_formation_data_tbl = new LanrarelFormationData[m_Formation_tbl.Length];
		// Each formation panel i shows team m_now_deck + i, wrapping past the last team back to
		// team 1 as in Calc. SetDeck takes the 0-based index and SetDeckNo the 1-based number.
		for (int i = 0; i < m_Formation_tbl.Length; ++i)
		{
			m_formation_data_tbl[i] = m_Formation_tbl[i].GetComponent<LanrarelFormationData>();
			m_formation_data_tbl[i].Init();
			int deck_no = m_now_deck + i;
			if (deck_no > c_DECK_MAX)
			{
				deck_no = 1;
			}
			m_formation_data_tbl[i].SetDeck(deck_no - 1);
			m_formation_data_tbl[i].SetDeckNo(deck_no);
		}

		m_ava_card_list = TortezaCardListAsset.GetAvatarCardList();

		//データテーブルを初期化
		int next_num = int.Parse(m_data_str_tbl[2]);
		if(next_num > 0){
			m_next_tbl = new int[next_num];

			for( int i=0; i<next_num; i++ ){
				int str_num = 3 + i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[str_num]);
			}
		}

		m_key_input = false;
		m_model_pos = Vector3.zero;


		TortezaMenuData.SetDetailPrevMode( 0 );

		m_model_load_comp_tbl = new bool[m_model_tbl.Length];
		m_model_state_tbl = new eModelFlow[m_model_tbl.Length];
        m_model_view_flg_tbl = new bool[m_model_tbl.Length];

		for( int i=0; i<m_model_load_comp_tbl.Length; i++ )
		{
			m_model_load_comp_tbl[i] = false;
            m_model_view_flg_tbl[i] = false;
        }

		//IDを初期化
		m_model_head_id_tbl = new int[c_DECK_MAX];
		m_model_body_id_tbl = new int[c_DECK_MAX];
		m_model_obj_id_tbl = new int[c_DECK_MAX];

		//IDを取得
		for( int i=0; i<c_DECK_MAX; i++ )
		{
			TortezaDeck deck_temp = TortezaMenuData.GetDeckDic( i );

			TortezaAvatarParts temp = TortezaMenuData.GetAvatarPartsDataInId( deck_temp.AvatarHeadId );
			m_model_head_id_tbl[i] = temp.AvatarPartsId;
			
			temp = TortezaMenuData.GetAvatarPartsDataInId( deck_temp.AvatarBodyId );
			m_model_body_id_tbl[i] = temp.AvatarPartsId;

			// An accessory ID of 0 means the team has no accessory, and it is stored as -1 for
			// SetModelId.
			if( deck_temp.AvatarGoodsId != 0 )
			{
				temp = TortezaMenuData.GetAvatarPartsDataInId( deck_temp.AvatarGoodsId );
				m_model_obj_id_tbl[i] = temp.AvatarPartsId;
			}
			else
			{
				m_model_obj_id_tbl[i] = -1;
			}
		}
		//スクロール
		m_scroll.m_max_data_num = c_DECK_MAX;
		m_scroll.Init();
		m_scroll.SetAudionManager(m_audio_manager, m_audio_clip_tbl);

		// Models nearest to the team shown at entry are loaded first; the index passed is 0-based.
		m_order_load_list = CreateOrderList(m_now_deck - 1);			
		SetShotBg();

		m_cap_view.Init();
        m_cap_view_next.Init();

		AvaPicUpdate();
	}

	protected override void InAnimeStartCalc()
	{
		for (int i = 0; i < m_btn_tbl.Length; i++)
		{
			m_btn_base_tbl[i].Open();
		}
		for (int i = 0; i < m_formation_data_tbl.Length; ++i)
		{
			m_formation_data_tbl[i].Open();
		}

		ArrowUpdate();
		//スクロールページ指定
		m_scroll.SetPage( m_now_deck - 1 );

		m_mode = 2;
	}
	protected override void InAnimeWaitCalc()
	{
		ModelCalc();
		if (!m_formation_data_tbl[0].IsOpenPlaying())
		{
			// Button positions are taken only after the first panel's open animation has finished;
			// Calc relies on this array from mode 3 on.
			m_do_not_move_btn = new Vector3[m_btn_tbl.Length];
			for (int i = 0; i < m_btn_tbl.Length; ++i)
			{
				m_do_not_move_btn[i] = m_btn_tbl[i].transform.position;
			}
			m_mode = 3;
		}
	}

	protected override void OutAnimeStartCalc()
	{
		bool flg = true;
		// Closing waits while the first panel's fix animation plays; until then, this method keeps
		// running ModelCalc and the mode stays unchanged.
		if (m_formation_data_tbl[0].IsFixPlaying())
		{
			flg = false;
		}
		ModelCalc();
		if (flg)
		{
			TitleClose();
			m_formation_data_tbl[0].Close();
			m_mode = 6;
			m_load_stop = true;//ロード停止
		}
	}
	protected override void OutAnimeWaitCalc()
	{
		ModelCalc();
		// Models are deleted only when no load is in flight and the close animation has ended, so
		// a load that is still running is never torn down.
		if (!m_model_load&&
			!m_formation_data_tbl[0].IsClosePlaying())
		{
			for (int i = 0; i < (int)m_model_tbl.Length; ++i)
			{
				if (m_model_tbl[i].GetModelLoadComp())
				{
					m_model_tbl[i].ModelDelete();
				}
			}

			m_mode = 7;
		}
	}
	private void ButtonHit(int no)
	{
		// Only records the tap; Calc decides whether to act on it, based on the scroll state.
		m_push_num = no;
	}
	private void ButtonManage(int no)
	{
		switch (no)
		{
		case (int)eBtnID.Avatar:
			// Each action that leaves the screen checks m_out_wait_flg, so a second tap cannot
			// overwrite a transition that is already chosen.
			if (!m_out_wait_flg)
			{
				//アバターセレクトへ遷移
				m_next_flow_no = m_next_tbl[6];
				m_out_wait_flg = true;
				//フォルダを開かない
				TortezaMenuData.SetSelectParam(5, 0);
				//所持のみ
				TortezaMenuData.SetSelectParam(6, 0);
				//ノーマル
				TortezaMenuData.SetSelectParam(7, 0);
				//ここを通る際は絶対にアバターセレクトにのみにしか遷移しないので、こんなに変なことしてます。
				//リターンした際に持ち物であること認識するためだけのもの
			}
			
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case (int)eBtnID.ArrowR:
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			// Nothing happens while the scroll is auto-moving; the team number itself changes
			// later, when Calc sees the scroll page change.
			if (!m_scroll.GetAoutScrollFlg() && m_now_deck < m_deck_max + 1)
			{
				m_scroll.NextPageMoving(true);
			}
			break;
		case (int)eBtnID.ArrowL:
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			if (!m_scroll.GetAoutScrollFlg() && m_now_deck - 1 > 0)
			{
				m_scroll.NextPageMoving(false);
			}
			break;
		case (int)eBtnID.SkillSet:
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case (int)eBtnID.TeamName:
			// While m_key_input is set, Calc skips the scroll and waits for the keyboard to close,
			// and the first panel's buttons are disabled until then.
			m_key_manage.Open();
			m_key_input = true;

			m_formation_data_tbl[0].SetAllBtnEnable(false);
			break;
		case (int)eBtnID.DeckMulti:
			if (!m_out_wait_flg)
			{
				m_next_flow_no = m_next_tbl[8];
				m_out_wait_flg = true;
				//デッキ情報を記録しデッキIDを記録く。
				TortezaMenuData.SetSelectParam(0, m_now_deck);
			}

			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case (int)eBtnID.DeckOne0:
		case (int)eBtnID.DeckOne1:
		case (int)eBtnID.DeckOne2:
		case (int)eBtnID.DeckOne3:
		case (int)eBtnID.DeckOne4:
		case (int)eBtnID.DeckOne5:
			if (!m_out_wait_flg)
			{
				TortezaMenuData.SetSelectParam(5, 0);
				
				m_next_flow_no = m_next_tbl[7];
				m_out_wait_flg = true;
				//デッキ情報を記録する。
				TortezaMenuData.SetSelectParam(0, m_now_deck);
				// The slot index is the offset from DeckOne0; for example, DeckOne3 (value 7)
				// stores slot 3.
				TortezaMenuData.SetSelectParam(1, (no - (int)eBtnID.DeckOne0));
			}
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		default:
			//そのデッキの中にデータがあるかチェック
			TortezaDeck deck = TortezaMenuData.GetDeckDic(m_now_deck - 1);
			if (deck.IdTbl[no - 100] != 0 && !m_out_wait_flg)
			{
				TortezaMenuData.SetSelectParam(5, 0);
				
				m_next_flow_no = m_next_tbl[9];

				//カードを選んでいるデッキの情報
				TortezaMenuData.SetSelectParam(0, m_now_deck);
				m_out_wait_flg = true;
				TortezaMenuData.SetDetailCardId( TortezaMenuData.GetCardIdToNo ( deck.IdTbl[no - 100] ));
				TortezaMenuData.SetDetailPrevMode( 3 );
			}			
			break;
		}
	}

	protected override void Calc()
	{
		int i;
		int num;
		bool flg = false;

		// Rebuilds the background sprites whenever the avatar card list reports a change.
		if (m_ava_card_list.CheckUpdate())
		{
			SetShotBg();
		}
		//テクスチャキャプチャ用カウント計算
		for ( i = 0; i < m_Formation_tbl.Length; ++i)
		{
			m_formation_data_tbl[i].TexCalc();
		}

		if (!m_key_input)
		{
			m_scroll.Calc(false);

			if (m_scroll.GetFlic())
			{
			}

			//ここでページが切り替わっている際は通信を開始させる
			if (m_scroll.GetScrollChangeFlg())
			{
				// The scroll point is a 0-based page, so page 0 becomes team 1, and every
				// formation panel is given a new team, counting on from it.
				int now_deck = m_scroll.GetScrollPoint();
				m_now_deck = now_deck + 1;
				TortezaMenuData.UseDeckNo = m_now_deck;
				//フォーメーションにデータを送る。
				for (i = 0; i < m_Formation_tbl.Length; ++i)
				{
					int num2 = m_now_deck + i;
					// Numbers past the last team wrap to 1; for example, team 6 with two panels
					// shows teams 6 and 1.
					if (num2 > c_DECK_MAX)
					{
						num2 = 1;
					}
					else if (num2 < 0)
					{
						num2 = c_DECK_MAX;
					}
					m_formation_data_tbl[i].SetDeck(num2 - 1);
					m_formation_data_tbl[i].SetDeckNo(num2);
				}
			}
		}

		// A panel push found here replaces any button tap recorded earlier in the same frame.
		num = m_formation_data_tbl[0].GetPushNo();
		if (num != -1)
		{
			ButtonHit(num);
		}
		
		AvaPicUpdate();

		ModelCalc();

		if (m_push_num != -1) {
			// Panel pushes, which are above Max, are handled only while GetScrollFlg is true; the
			// screen's own buttons are handled only while it is false.
			if (m_push_num > (int)eBtnID.Max) {
				// このボタンを触る場合だけ
				if (m_scroll.GetScrollFlg()) {
					ButtonManage(m_push_num);	
				}
			} else {
				if (!m_scroll.GetScrollFlg()) {
					ButtonManage(m_push_num);
				}
			}
			m_push_num	= -1;
		}

		//ボタンの位置を固定する
		for (int j = 0; j < m_btn_tbl.Length; j++)
		{
			m_btn_tbl[j].transform.localPosition = Vector3.zero;
			m_btn_tbl[j].transform.position = m_do_not_move_btn[j];
		}

		if (m_key_input)
		{
			//押された
			if (!m_key_manage.IsOpen()) {
				if (m_key_manage.IsCancel()) {
				} else {
					// チーム名変更
					m_team_name_str = m_key_manage.InputText;
					if( m_team_name_str != string.Empty ){
						// 15文字で区切る
						if( m_team_name_str.Length > 15 ){
							m_team_name_str = m_team_name_str.Substring( 0, 15 );
						}

						// チーム名変更
						TortezaDeck deck = TortezaMenuData.GetDeckDic(m_now_deck - 1);
						deck.Name = m_team_name_str;
						TortezaMenuData.ChangeDeckData( m_now_deck - 1, deck );
						// デッキ変更用保存
						TortezaMenuData.SetSelectParam( 10, m_now_deck - 1 );

						m_connect.DeckNameResponse();
						
						m_deck_connect = true;
					}else{
						m_formation_data_tbl[0].SetAllBtnEnable(true);
						m_key_input	= false;
					}
				}

				m_formation_data_tbl[0].SetAllBtnEnable(true);
				m_key_input	= false;
			}
		}

		if (m_deck_connect)
		{
			int result = m_connect.GetResponseResult();

			// A negative result means the reply is still pending, so Calc returns early, and the
			// dialog and the hit checks wait for a later frame.
			if(result >= 0){
				// A non-zero result is success, and the new name is shown on the first panel; a
				// result of 0 is an error.
				if (result != 0)
				{
					Debug.Log("deck success");
					m_formation_data_tbl[0].SetTeamName(m_team_name_str);
					m_deck_connect = false;
					m_formation_data_tbl[0].SetAllBtnEnable(true);
					TortezaMenuData.UseDeckNo = m_now_deck;
				}
				else
				{
					qualanex.response.DeckResponse deck_data = TortezaMenuData.GetDeckResponse();
					
					// 不適切な単語の書き込み防止：ここから
					if (deck_data.ngword)
					{
						m_dialog_win.SetDialogType(0);
						m_dialog_win.SetButtonType(1);
						m_dialog_win.SetButtonTex(0, 0);
						m_dialog_win.SetTitle(0);
						m_dialog_win.SetTextCanvasParentFalse(true);
						m_dialog_win.SetText(talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.deck_ng_name));
						m_dialog_win.Open();
						m_dialog_isopen = true;
					}
					// 不適切な単語の書き込み防止：ここまで

					m_deck_connect = false;
					TortezaMenuData.UseDeckNo = m_now_deck;
					Debug.Log("deck error");
				}
			}else{
				return;
			}
		}

        if (m_dialog_isopen)
        {
			// A touch result of 0 closes the dialog; until then, every frame returns here.
			if (m_dialog_win.GetTouchResult() == 0)
			{
				m_dialog_win.Close();
				m_dialog_isopen = false;
			}
            return;			// 他の命令は受け付けない
        }

		ArrowUpdate();

		flg = false;
		int next = HitCheck();
		if (next >= 0 && !m_out_wait_flg) {
			// Hits 0 to 5 go to the matching table entry unless that entry is this screen, 9999
			// returns to the previous flow, and any other value is used as a flow number directly.
			if (next >= 0 && next < c_DECK_MAX) {	// ０～選択肢数までは普通に遷移。
				if( m_next_tbl[next] != m_this_flow_no ){
					m_next_flow_no = m_next_tbl[next];
					flg = true;
				}
			} else if( next == 9999 ) {		// 人物情報の上で戻る
				m_next_flow_no = m_prev_flow_no;
				flg = true;
			} else {
				m_next_flow_no = next;			// TortezaMenuData.Continueを使用
				flg = true;
			}

			if (flg) {
				m_out_wait_flg = true;
			}
		}
	}

//-----------------------------------------------------------------------------
// Desc.ボタンヒット状況を確認する
//-----------------------------------------------------------------------------
	private int HitCheck()
	{
		int btn_num = -1;

		// Scans the first seven main button scripts and returns the first hit, or -1 if none
		// reports one.
		for (int bi = 0; bi < 7; ++bi)
		{
			int btn_hit = m_main_btn_scr[bi].GetHitNo();
			if (btn_hit >= 0)
			{
				btn_num = btn_hit;
				break;
			}
		}

		return (btn_num);
	}

	/// <summary>
	/// モデル処理
	/// </summary>
	private void ModelCalc()
	{
		//モデルのロード処理
		ModelLoad();

		// States move Load, Init, OutWait and then Wait; only the model of the current team
		// reaches Wait, and it drops back to OutWait when the team changes.
		for (int i = 0; i < m_model_tbl.Length; i++)
		{
			switch (m_model_state_tbl[i])
			{
			case eModelFlow.Load:
				if (m_model_tbl[i].GetModelLoadComp())
				{
					// Hides the loading background of this slot and lets ModelLoad start the next
					// model on its next call.
					m_load_bg[i].SetActive(false);
					m_model_tbl[i].MotionPlay(0,0);
					m_model_state_tbl[i] = eModelFlow.Init;
					m_model_load_comp_tbl[i] = true;
					m_model_load = false;	//ロード完了

				}
				break;
			case eModelFlow.Init:
				// Places the model at its slot position plus the shared offset, turned 180 degrees
				// about Y so that it faces the capture camera.
				m_model_pos = m_model_pos_tbl[i].localPosition + m_model_pos_offset;
				m_model_tbl[i].m_model.transform.localPosition = m_model_pos;
				//カメラに切り取る用のモデルの回転を向かいあわせていじる処理（見ている向きを反転させたいなら０を１８０に）
				m_model_tbl[i].m_model.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));

				m_model_tbl[i].SetScale( new Vector3( 75.0f, 75.0f, 75.0f ), false );

				m_model_tbl[i].PhysicsInit();
				m_model_state_tbl[i] = eModelFlow.OutWait;
				break;
			case eModelFlow.OutWait:
				if (m_model_tbl[i].GetMotionNo() != 0)
				{
					m_model_tbl[i].MotionPlay(0, 0);
				}

				//デッキを移ったら次へ
				if ((i + 1) == m_now_deck)
				{
					m_model_state_tbl[i] = eModelFlow.Wait;
					m_model_motion_timer = 0.0f;
				}
				break;

			case eModelFlow.Wait:
				//デッキを移ったら戻って止まる
				if ((i + 1) != m_now_deck)
				{
					m_model_state_tbl[i] = eModelFlow.OutWait;
				}

				//タイマーがたまったら演出を再生する
				if (m_model_motion_timer > (c_MODEL_MOTION_WAIT))
				{
					m_model_motion_timer = 0.0f;
					// When the timer runs out, a model that is not in motion 0 returns to it;
					// otherwise Random.Range(0, 2) yields 0 or 1 and picks motion 4 or 13.
					if (m_model_tbl[i].GetMotionNo() != 0)
					{
						m_model_tbl[i].MotionPlay(0, 0);
					}
					else
					{
						int rand = UnityEngine.Random.Range(0, 2);
						switch (rand)
						{
						case 0:
							m_model_tbl[i].MotionPlay(4, 0);
							break;
						case 1:
							m_model_tbl[i].MotionPlay(13, 0);
							break;
						default:
							m_model_tbl[i].MotionPlay(0, 0);
							break;
						}
					}
				}
				else
				{//演出をしてなかった場合
					// Motion 13 goes back to motion 0 once it ends, and the timer only advances
					// while no timed motion is being started.
					if (m_model_tbl[i].GetMotionNo() == 13)
					{
						if (m_model_tbl[i].IsMotionEnd())
						{
							m_model_tbl[i].MotionPlay(0, 0);
						}
					}
					m_model_motion_timer += Time.deltaTime;
				}
				break;
			case eModelFlow.Out:
				break;
			}
		}
	}

	/// <summary>
	/// モデルのロード処理
	/// </summary>
	private void ModelLoad()
	{
		int i;
		int load = -1;
		// Loads are serial: the first model in load order that is not yet complete is started, and
		// only after the previous load has finished.
		if (!m_model_load)
		{
			for (i = 0; i < m_model_load_comp_tbl.Length; ++i)
			{
				if (!m_model_load_comp_tbl[m_order_load_list[i]])
				{
					load = m_order_load_list[i];
					break;
				}
			}
			if (load != -1 && !m_load_stop) 
			{
                m_model_tbl[load].SetModelId(m_model_head_id_tbl[load], m_model_body_id_tbl[load], m_model_obj_id_tbl[load]);
				m_model_tbl[load].LoadStart();
				m_model_load = true;
			}
		}
	}

	/// <summary>
	/// モデルのロード順番を作成する
	/// </summary>
	private int[] CreateOrderList(int now_deck)
	{
		int[][] order_list = new int[][]
		{
			new int[] {0,1,2,3,4,5},
			new int[] {1,0,2,3,4,5},
			new int[] {2,1,3,0,4,5},
			new int[] {3,2,4,1,5,0},
			new int[] {4,3,5,2,1,0},
			new int[] {5,4,3,2,1,0},
		};

		return order_list[now_deck];
	}
	/// <summary>
	/// モデルをロードする際に「現在のデッキに近い順で参照すべき」かとれをチェックする
	/// </summary>
	private int CheckOrder(int now,int a,int b)
	{
		int aa = Mathf.Abs(now - a);
		int bb = Mathf.Abs(now - b);
		if (aa == 0) return -1;
		if (bb == 0) return 1;
		if (aa == bb)
		{
			if (a < b)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// 矢印の表示を切る
	/// </summary>
	private void ArrowUpdate()
	{
		// The left arrow is hidden at team 1 and the right arrow at the last team, but only when
		// no fix animation is playing on that button.
		if (m_now_deck == 1)
		{
			if (!m_btn_base_tbl[0].IsFixAnim())
			{
				m_btn_tbl[0].SetActive(false);
			}
		}
		else
		{
			m_btn_tbl[0].SetActive(true);
		}

		if (m_now_deck == c_DECK_MAX)
		{
			if (!m_btn_base_tbl[1].IsFixAnim())
			{
				m_btn_tbl[1].SetActive(false);
			}
		}
		else
		{
			m_btn_tbl[1].SetActive(true);
		}
	}

	/// <summary>
	/// モデルを状態によって表示非表示設定
	/// </summary>
	private void ModelActiveSet()
	{
		for (int i = 0; i < m_model_tbl.Length; i++)
		{
			// Only models past Init are touched; the current team's model feeds m_cap_view, and
			// the model at index m_now_deck, the next team, feeds m_cap_view_next during
			// scrolling.
			if ((int)m_model_state_tbl[i] > (int)eModelFlow.Init)
			{
				// 見えてる或いは見える予定のものの１個手前のCamera位置を決める
				// 見えてる1個手前
				if(i + 1 == m_now_deck) 
				{
					if( ! m_model_view_flg_tbl[ i ] )
					{
						m_model_tbl[ i ].m_model.SetActive(true);
                        m_model_view_flg_tbl[i] = true;
                        m_cap_view.SetCameraPos( m_model_pos_tbl[ i ].localPosition );
                        m_cap_view.SetUpdateFlag(true);
					}
				}
				else if( m_now_deck == i ) 	// 見える予定の同じものをと考える
				{
                    //もしスクロールをしてこのアバターにデッキを変更しスクロールを終わらせていなかった場合に見る用
					if ( m_scroll.GetScrollFlg() )
					{
						if ( ! m_model_view_flg_tbl[ i ] )
						{
							m_model_tbl[ i ].m_model.SetActive(true);
							m_model_tbl[ i ].MotionPlay(0,0);
                            m_cap_view_next.SetCameraPos(m_model_pos_tbl[i].localPosition);
                            m_cap_view_next.SetUpdateFlag(true);
						}
					}
                    else
                    {
                        //モデルが表示が切り替わったら切り取り更新とモデル非表示を行う。
                        m_model_tbl[i].m_model.SetActive(false);
                        m_model_view_flg_tbl[i] = false;
                        m_cap_view_next.SetUpdateFlag(false);
                    }
				}
				else	// それ以外（見えてるものでも見る予定のものでもないもの
				{
					m_model_tbl[ i ].m_model.SetActive(false);
					m_model_view_flg_tbl[ i ] = false;
				}
			}
		}
	}

	/// <summary>
	/// アバターの画像表示を更新する
	/// </summary>
	private void AvaPicUpdate()
	{
        //フィックス状態のY座標がフィックス前の状態にカメラの座標が変わるためそれを回避するもの
        m_cap_view.SetCameraPos( m_model_pos_tbl[ m_now_deck - 1 ].localPosition );

        //スクロール中見える位置のカメラをあらかじめ近づける
		if(m_now_deck < c_DECK_MAX)
		{
            m_cap_view_next.SetCameraPos(m_model_pos_tbl[m_now_deck].localPosition);
		}

        m_cap_view.Calc();
        m_cap_view_next.Calc();
    }

	//切取背景の設定
	private void SetShotBg()
	{
		for (int i = 0; i < m_bg_ava_spr_tbl.Length; ++i)
		{
			TortezaDeck temp = TortezaMenuData.GetDeckDic(i);
			// A background ID of 0 clears the sprite; otherwise the part ID is looked up and its
			// sprite is taken from the avatar card list.
			if (temp.AvatarBgId != 0)
			{
				TortezaAvatarParts temp2 = TortezaMenuData.GetAvatarPartsDataInId(temp.AvatarBgId);
				m_bg_ava_spr_tbl[i].sprite = m_ava_card_list.GetIdToSprite(temp2.AvatarPartsId);
			}
			else
			{
				m_bg_ava_spr_tbl[i].sprite = null;
			}
		}
	}
}
