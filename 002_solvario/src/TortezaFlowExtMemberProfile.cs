/*
 * Shows one member's profile at a time on three pooled pages that an inertia scroll moves, with
 * the current member on the middle page and its neighbours on either side. Init builds the pages
 * and the colour table and takes the starting member from select slot 0. InAnimeStartCalc loads
 * the profile pictures one step per call, then fills the pages and opens the screen. Calc routes
 * main menu results to flow changes, turns arrow presses into page moves and refreshes the pages
 * when the scroll lands on a new member, using m_mode_stat to keep buttons disabled during a move.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メンバープロフィール
/// </summary>
public class TortezaFlowExtMemberProfile : TortezaFlowBase
{
	//ボタンID
	private enum eBtnID
	{
		/// <summary>
		/// These values are the indices passed to ButtonHit by m_obj_tbl[0] and m_obj_tbl[1].
		/// </summary>
		eBtn01ArrR = 0,		//右矢印
		eBtn02ArrL,				//左矢印
		
		eBtnNum,				//ボタン数
		
	}

	//モード
	private enum eModeStat
	{
		/// <summary>
		/// eOpen lasts until InAnimeWaitCalc sets eStay, and Calc's switch has no case for it.
		/// </summary>
		eOpen = 0,
		eStay,
		eChange,
		/// <summary>
		/// ePlayBtn lasts a single Calc, during which the page buttons stay disabled.
		/// </summary>
		ePlayBtn,
	}

	//読み込み実画面モード
	private enum eConnectStat
	{
		/// <summary>
		/// eTextLoad repeats until every picture is loaded; eConnect then takes one call, and eEnd
		/// opens the screen.
		/// </summary>
		eTextLoad = 0,
		eConnect,
		eEnd,
	}

	//非プレファブ数
	private const int C_BUTTON_NUM = 2;

	//プレハブページ数
	private const int C_PAGE_NUM = 3;

	//param
	private const int C_SETSELECTPARAM = 0;

	//メンバー数
	private const int C_MEMBER_NUM = 6;

	//カラー数
	private const int C_COLOR_NUM = 6;

	//in out
	public CguiBase m_in_out;

	protected int[] m_next_tbl = null;
	
	//btn object
	public GameObject[] m_obj_tbl;
	
	//page object
	public GameObject[] m_page_obj_pre;
	public GameObject m_page_obj_base;

	//scroll obj
	public GameObject m_scroll_obj;

	//asset loader
	public TortezaAssetLoader m_asset_loader;
	
	private CguiBtnBase[] m_btn_tbl;
	prironor.ui.BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
	
	private GameObject[] m_page_obj = null;
	PelsanexMemberProfPageObject[] m_page = null;
	
	private PelsanexInertiaMoveScroll m_scroll = null;
	
	/// <summary>
	/// Zero-based member number, from 0 to C_MEMBER_NUM - 1.
	/// </summary>
	private int m_memberID;	//memberNumber

	private int m_pageNo;	//pageNumber

	//picture
	private string[] m_picture_name = {
		"profile_picture_member01.png",
		"profile_picture_member02.png",
		"profile_picture_member03.png",
		"profile_picture_member04.png",
		"profile_picture_member05.png",
		"profile_picture_member06.png",
	};

	//member name rub
	private string[] m_text_rub = {
		"やまだはなこ",
		
		"さとうみさき",
		"すずきひなた",
		"たかはしゆい",
		"たなかあおい",
		"なかむらみつき",
	};

	//member name
	private string[] m_text_name = {
		"山田花子",
		
		"佐藤美咲",
		"鈴木陽向",
		"高橋結衣",
		"田中葵",
		"中村美月",
	};
	
	//member color
	private string[] m_text_color_name = {
		"名古屋レッド",
		
		"マリッジブルー",
		"ポニー・ピンク",
		"むらさきパープル(仮)",
		"手羽先キミドリ",
		"ういろうイエロー",
	};
	
	//birthday
	private string[] m_text_birthDay = {
		"1997年11月15日",
		
		"1997年9月10日",
		"1997年9月26日",
		"1997年7月18日",
		"1999年2月2日",
		"1998年1月24日",
	};

	//favorite song
	private string[] m_text_song = {
		"乙女受験戦争",
		
		"ごぶれい！\nしゃちほこでらックス",
		"よろしく人類",
		"ザ・スターダストボウリング",
		"明け星",
		"アイドンケア",
	};


	private eModeStat m_mode_stat;

	//画面読み込み
	private eConnectStat m_coonect_mode_stat;
	private List<Sprite> m_prof_sp_list;
	/// <summary>
	/// True while a picture request is waiting for the asset loader.
	/// </summary>
	private bool m_tex_load_flg;
	/// <summary>
	/// Count of picture names already handled, which is also the index of the next one.
	/// </summary>
	private int m_tex_load_num;
	/// <summary>
	/// One page colour per member, in the same order as the text tables.
	/// </summary>
	private Color[] m_col;
	
	
	//初期化
	public override void Init()
	{
		//base
		base.Init();

		int n;

		//flow
		int data_num = int.Parse(m_data_str_tbl[2]);
		if (data_num > 0){
			m_next_tbl = new int[data_num];
			
			for (n = 0 ; n < data_num ; n++){
				int num = 3 + n;
				m_next_tbl[n] = int.Parse(m_data_str_tbl[num]);
			}
		}
		
		m_btn_tbl = new CguiBtnBase[C_BUTTON_NUM];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[C_BUTTON_NUM];

		for(n = 0; n < C_BUTTON_NUM; n++)
		{
			m_btn_tbl[n] = m_obj_tbl[n].GetComponent<CguiBtnBase>();
			m_ui_btn_tbl[n] = m_obj_tbl[n].GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
		}

		for(n = 0; n < C_BUTTON_NUM; n++)
		{
			m_ui_btn_tbl[n].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit, n);
		}

		//プレハブページ生成
		m_page_obj = new GameObject[C_PAGE_NUM];
		m_page = new PelsanexMemberProfPageObject[C_PAGE_NUM];
		
		for(n = 0; n < C_PAGE_NUM; n++)
		{
			// Each page is parented under its prefab slot at the slot's origin.
			m_page_obj[n] = (GameObject)Instantiate(m_page_obj_base);
			m_page_obj[n].transform.parent = m_page_obj_pre[n].transform;
			
			m_page_obj[n].transform.localPosition = Vector3.zero;
			
			m_page[n] = m_page_obj[n].GetComponent<PelsanexMemberProfPageObject>();

			//init
			m_page[n].Init(m_canvas, false);
		}

		m_scroll = m_scroll_obj.GetComponent<PelsanexInertiaMoveScroll>();

		// The three pages become the scroll's moving objects, and the scroll counts C_MEMBER_NUM
		// entries.
		m_scroll.m_move_obj_tbl = new GameObject[3];
		
		for(n = 0; n < C_PAGE_NUM; n++)
		{
			m_scroll.m_move_obj_tbl[n] = m_page_obj[n];
		}

		m_scroll.m_max_data_num = C_MEMBER_NUM;

		//初期idの設定
		m_memberID = TortezaMenuData.GetSelectParam(C_SETSELECTPARAM);


		//初期モードの設定
		m_mode_stat = eModeStat.eOpen;


		//読み込み初期モードの設定
		m_coonect_mode_stat = eConnectStat.eTextLoad;

		//テクスチャの読み込み
		m_tex_load_flg = false;
		m_tex_load_num = 0;

		m_prof_sp_list = new List<Sprite>();

		//色設定
		m_col = new Color[C_COLOR_NUM];

		for(n = 0; n < C_COLOR_NUM; n++)
		{
			m_col[n] = new Color();
			// Alpha 1 makes each colour fully opaque.
			m_col[n].a = 1.0f;
		}

		// Each channel is a byte value divided by 255 to give the 0 to 1 range Color uses; 255
		// becomes 1.0 and 47 becomes about 0.184.
		m_col[0].r = 241.0f / 255.0f;
		m_col[0].g =  47.0f / 255.0f;
		m_col[0].b =  61.0f / 255.0f;
		
		m_col[1].r =   9.0f / 255.0f;
		m_col[1].g = 178.0f / 255.0f;
		m_col[1].b = 255.0f / 255.0f;
		
		m_col[2].r = 255.0f / 255.0f;
		m_col[2].g = 120.0f / 255.0f;
		m_col[2].b = 190.0f / 255.0f;
		
		m_col[3].r = 175.0f / 255.0f;
		m_col[3].g =  80.0f / 255.0f;
		m_col[3].b = 221.0f / 255.0f;
		
		m_col[4].r = 125.0f / 255.0f;
		m_col[4].g = 214.0f / 255.0f;
		m_col[4].b =  54.0f / 255.0f;
		
		m_col[5].r = 255.0f / 255.0f;
		m_col[5].g = 206.0f / 255.0f;
		m_col[5].b =  10.0f / 255.0f;


		m_scroll.SetAudionManager(m_audio_manager, m_audio_clip_tbl);
	}

	//in animation start off
	protected override void InAnimeStartCalc()
	{
		//画像の読み込みが終わった場合
		if(m_coonect_mode_stat == eConnectStat.eTextLoad)
		{
			//テクスチャー読み込み
			bool pict_load_ok = LoadProfTex();
			
			// LoadProfTex returns false until every picture is done, so this step repeats on later
			// calls.
			if(pict_load_ok)
			{
				//読み込み
				m_coonect_mode_stat = eConnectStat.eConnect;
			}
		}
		else if(m_coonect_mode_stat == eConnectStat.eConnect)
		{
			m_coonect_mode_stat = eConnectStat.eEnd;
		}
		else if(m_coonect_mode_stat == eConnectStat.eEnd)
		{
			m_in_out.Open();
			
			for (int n = 0; n < C_BUTTON_NUM ; n++){
				m_btn_tbl[n].Open();
			}
			
			// The pages are filled before the scroll is placed on the starting member.
			MemberDataChange(m_memberID);
			
			m_scroll.SetPage(m_memberID);
			
			m_mode = 2;
		}
	}

	//in animation wait
	protected override void InAnimeWaitCalc()
	{
		if (!m_in_out.IsOpenPlaying()){
			m_mode = 3;
			// Switching to eStay lets Calc start handling page clicks and scroll changes.
			m_mode_stat = eModeStat.eStay;
		}
	}

	//out animation start off
	protected override void OutAnimeStartCalc()
	{
		m_in_out.Close();
		
		m_mode = 6;
		
		TitleClose();
	}
	
	//out animation wait
	protected override void OutAnimeWaitCalc()
	{
		if (!m_in_out.IsClosePlaying()){
			m_mode = 7;
		}
	}
	
	protected override void Calc()
	{
		int out_no;
		bool flow_flg = false;
		
		// hit check
		out_no = HitCheck();

		if (out_no >= 0)
		{
			if (out_no >= 0 && out_no < 6)
			{
				if (m_next_tbl[out_no] != m_this_flow_no){ 
					m_next_flow_no = m_next_tbl[out_no];
					flow_flg = true;
				}
			}
			else
				if (out_no == 9999)
				{
					m_next_flow_no = m_prev_flow_no;
					flow_flg = true;
				}
				else
				{
					m_next_flow_no = out_no;
					flow_flg = true;
				}

				if (flow_flg)
				{
					m_out_wait_flg = true;	// out wait set
				}
		}

		//scroll
		m_scroll.Calc(false);
		

		//flic flg
		if(m_scroll.GetFlic())
		{
		}

		//btn push
		if(m_push_num != -1)
		{
			// Arrow presses recorded by ButtonHit are acted on here, once per Calc.
			ButtonManage(m_push_num);
			m_push_num = -1;
		}
		
		switch(m_mode_stat)
		{
		case eModeStat.eStay:
			
			//btn
			if(m_page[1].IsClickBtn())
			{
				// Page 1 is the middle page, which holds the current member; a click there
				// disables the page buttons until the next Calc.
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

				m_mode_stat = eModeStat.ePlayBtn;
				PageBtnEnable(false);
			}
			
			if(m_scroll.GetScrollChangeFlg())
			{
				// When the scroll lands on a new point, that point becomes the member number and
				// all three pages are refilled around it.
				int data = m_scroll.GetScrollPoint();
				
				m_memberID = data;
				
				MemberDataChange(m_memberID);
			}
			
			break;
			
			
		case eModeStat.eChange:

			if(m_scroll.GetScrollChangeFlg())
			{
				int data = m_scroll.GetScrollPoint();
				
				m_memberID = data;
				
				MemberDataChange(m_memberID);
			}
			
			// Arrows and page buttons come back only once the scroll has stopped moving.
			if(m_scroll.GetScrollFlg() == false)
			{
				ArrowBtnEnable(true);
				PageBtnEnable(true);
				
				m_mode_stat = eModeStat.eStay;
			}
			break;
			
			
		case eModeStat.ePlayBtn:
			
			PageBtnEnable(true);
			
			m_mode_stat = eModeStat.eStay;
			
			break;
		}
	}

	
	private int HitCheck()
	{
		int out_tar = -1;
		
		// hit check
		for (int i = 0; i < 7; ++i){
			int hit_no = m_main_btn_scr[i].GetHitNo();
			if (hit_no >= 0)
			{
				out_tar = hit_no;
				break;
			}
		}

		// マニホールドのと繋げ
		out_tar = m_main_menu.GetTouchResult();

		// The returned value is the main menu touch result, which replaces any hit found in the
		// loop.
		return out_tar;
	}



	/// <summary>
	/// memberの値が変化した場合の処理
	/// </summary>
	/// <param name="memberID">Member I.</param>
	private void MemberDataChange(int memberID)
	{
		// Out-of-range numbers are only logged, and the pages keep their old contents.
		if((0 > memberID) || (memberID >= C_MEMBER_NUM))
		{
			Debug.Log("memberNum over!");
			return;
		}

		// The pages are filled from m_memberID, starting one member before it.
		int memberNum = m_memberID;

		memberNum--;

		// With m_memberID 0 the first page wraps to member 5 labelled "6", the middle page shows
		// member 0 labelled "1", and the last shows member 1 labelled "2".
		if(memberNum < 0)
		{
			memberNum = C_MEMBER_NUM - 1;
		}

		for(int i = 0; i < C_PAGE_NUM; i++)
		{
			int _memberNo = memberNum + 1;
			
			if(_memberNo > C_MEMBER_NUM)
			{
				_memberNo = 1;
			}

			m_page[i].SetPageNumber(_memberNo.ToString(), C_MEMBER_NUM.ToString());
			m_page[i].SetName(m_text_rub[memberNum], m_text_name[memberNum]);
			m_page[i].SetColorName(m_text_color_name[memberNum]);
			m_page[i].SetBitrhDay(m_text_birthDay[memberNum]);
			m_page[i].SetLikeSong(m_text_song[memberNum]);
			m_page[i].SetPageColor(m_col[memberNum]);
			m_page[i].SetSpritePicture(memberNum);
			m_page[i].SetSpriteTitle(memberNum);
			m_page[i].SetAvterSpriteId(memberNum);
			
			memberNum++;
			
			// The index wraps at C_COLOR_NUM, which equals C_MEMBER_NUM.
			if(memberNum >= C_COLOR_NUM)
			{
				memberNum = 0;
			}
			
		}
	}
	
	
	/// <summary>
	/// scrollに登録しているボタンが押されたら発動
	/// </summary>
	/// <param name="no">No.</param>
	int m_push_num = -1;
	public void ButtonHit(int no)
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

		// The press is kept until Calc passes it to ButtonManage.
		m_push_num = no;
	}

	/// <summary>
	/// ボタンが押された時のページ処理　管理はビュー
	/// </summary>
	/// <param name="no">No.</param>
	public void ButtonManage(int no)
	{
		if(no == (int)eBtnID.eBtn01ArrR)
		{
			// The right arrow calls NextPageMoving(false) and the left arrow true; both disable
			// all buttons and enter eChange until the scroll stops.
			m_scroll.NextPageMoving(false);
			
			ArrowBtnEnable(false);
			PageBtnEnable(false);
			
			m_mode_stat = eModeStat.eChange;
		}
		else if(no == (int)eBtnID.eBtn02ArrL)
		{
			m_scroll.NextPageMoving(true);
			
			ArrowBtnEnable(false);
			PageBtnEnable(false);
			
			m_mode_stat = eModeStat.eChange;
		}
	}

	/// <summary>
	/// プレファブのページのボタンの
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	private void PageBtnEnable(bool flg)
	{
		for(int i = 0; i < C_PAGE_NUM; i++)
		{
			m_page[i].SetBtnEnable(flg);
		}
	}

	private void ArrowBtnEnable(bool flg)
	{
		for(int i = 0; i < m_btn_tbl.Length; i++)
		{
			m_btn_tbl[i].SetBtnAdvancedEnabled(flg);
		}
	}

	/// <summary>
	/// メンバーのテクスチャ読み込み
	/// </summary>
	/// <returns><c>true</c>, if member texture was loaded, <c>false</c> otherwise.</returns>
	private bool LoadProfTex()
	{
		bool is_it_end = true;
		
		int figure_num = m_picture_name.Length;

		int i;
		int sp_id;

		// Request phase: starts loading the next named picture and waits for it; an empty name is
		// skipped without a request.
		if((!m_tex_load_flg) && (m_tex_load_num < figure_num))
		{
			string s = m_picture_name[m_tex_load_num];

			if(s != string.Empty)
			{
				m_asset_loader.FileName = s;
				m_asset_loader.LocalLoadBundle(0);
				is_it_end = false;
				
				m_tex_load_flg = true;
			}
			else
			{
				m_tex_load_num++;
			}
		}
		//絵は作成できるが、フレームを一つスキップしなければならない
		else if(m_tex_load_num < figure_num)
		{
			// Wait phase: once the loader reports completion, the picture becomes a 320 by 480
			// sprite centred on its pivot and is given to all three pages under its load index.
			if(m_asset_loader.GetLoadComp())
			{
				Texture2D tex = m_asset_loader.CreateTexture2D();

				m_prof_sp_list.Add(Sprite.Create(tex, new Rect(0.0f, 0.0f, 320.0f, 480.0f), new Vector2(0.5f, 0.5f), 1.0f));
				m_prof_sp_list[m_tex_load_num].name = m_picture_name[m_tex_load_num];

				sp_id = m_tex_load_num;

				for(i = 0; i < C_PAGE_NUM; i++)
				{
					m_page[i].SetSpriteData(m_prof_sp_list[sp_id], m_tex_load_num);
				}

				m_tex_load_num++;
				m_tex_load_flg = false;
			}
			is_it_end = false;
		}

		
		
		//集る最大数にきてなかったら
		if(m_tex_load_num < figure_num)
		{
			is_it_end = false;
		}
		else
		{
			// Loading counts as finished only when every name has been handled, and the request
			// flag is cleared then.
			is_it_end = true;
			
			m_tex_load_flg = false;
		}
		
		return is_it_end;
	}
}
