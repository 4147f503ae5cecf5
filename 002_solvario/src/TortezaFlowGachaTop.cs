using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using mt.scene.manager;
using prironor.ae;
using fenlavia;
using talvanex;
using solvario;
using solvario.gui;


/// <summary>
/// Screen flow for the gacha top. The tutorial path moves through its steps in this order: step 1
/// after the open animation, step 3 on the next click, step 4 when a draw button is pressed, step 5
/// when the dialog opens, then step 6 after a successful draw, or step 6 and a return to step 3
/// when the dialog is cancelled.
/// </summary>
public class TortezaFlowGachaTop : TortezaFlowBase 
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx)
	private enum eMode
	{
		/// <summary>
		/// Each value reuses a base-class MODE constant so it can be cast to int and stored in
		/// m_mode; stay reuses MODE_CALC and is set once the screen has finished opening.
		/// </summary>
		inAnimeWait = MODE_IN_ANIME_WAIT,
		stay = MODE_CALC,
		outAnimeWait = MODE_OUT_ANIME_WAIT,
		end = MODE_OUT_ANIME_END,
	}

	//ガチャ背景テクスチャの種類数
	private const int C_GATYA_TEX_NUM = 6;
	//チケットガチャのテーブルナンバー
	private const int C_GACHA_TICKET_ID = 200;
	//アバターガチャのチケットのテーブルナンバー
	private const int C_AVATAR_TICKET_ID = 201;
	//青チケット対応
	private const int C_GACHA_HALF_TICKET_ID = 300;
	/// <summary>
	/// Together with the three constants above, these are matched against each gacha entry's
	/// itemPriceId in InAnimeWaitCalc to find the ticket draws. C_GACHA_TICKET_ID is also compared
	/// with the tutorial chapter number in Init, and C_GACHA_HALF_TICKET_ID is written as the
	/// tutorial chapter after a successful tutorial draw.
	/// </summary>
	private const int C_AVATAR_HALF_TICKET_ID = 301;
	
	//モード状態
	private enum eModeStat
	{
		/// <summary>
		/// In-animation steps run eInit, eDataGet, eTexLoad, eOpen, eOpenWait, with
		/// eErrorDialogWait looping back to eInit. Once the screen is open, Calc moves among eStay,
		/// eChangeCheck, eMoveWait, eArrow, eBtnInWait, eDialog and eEnd.
		/// </summary>
		eInit,	 
		eDataGet,
		eOpen,
		eTexLoad,
		eOpenWait,
		eStay,
		eChangeCheck,
		eMoveWait,
		eArrow,
		eBtnInWait,
		eDialog,
		eDialogWait,
		eDialogClose,
		eErrorDialogWait,
		eEnd,
	}
	
	private enum eBtnBaseTbl
	{
		/// <summary>
		/// The order matches m_btn_base_tbl: SetDesisionBtnEnable works on indices 0 and 1, and
		/// SetArrowBtnEnable works on index 3 onward. gacha_detail at index 2 is therefore left out
		/// of both.
		/// </summary>
		gacha_right_btn,		//ボタンの順番含め
		gacha_left_btn,
		gacha_detail,
		arrow_right,
		arrow_left,
		gacha_ichiran,
	}
	
	private enum eSpriteList
	{
		gacha_right_btn,
		gacha_left_btn,
	}
	
	private enum eTextTbl
	{
		/// <summary>
		/// Indices into m_text_tbl; page_now is written 1-based and the ticket entries are filled
		/// by LeftTicketNumSet and RightTicketNumSet.
		/// </summary>
		page_max,
		page_now,
		left_ticket_num,
		right_ticket_num,
		left_ticket_summary,
		right_ticket_summary,
	};
	
	private enum eIconTbl
	{
		/// <summary>
		/// Indices into m_icon_tbl. left_gacha is shown in place of left_koban when SetGachaButton
		/// picks a ticket draw for the left button.
		/// </summary>
		left_koban,
		left_coin,
		left_gacha,
		right_koban,
		right_coin,
	};
	
	private enum eUseItem
	{
		coin,
		koban,
		ticket,
		half_ticket,
	}

	private enum eDialogText
	{
		/// <summary>
		/// DialogOpen passes one of these to DialogText, which stores it in m_dialog_view_type.
		/// Calc's eDialog step compares that field with 0 and 2 (the confirm texts), 1
		/// (koban_husoku) and box_over, so renumbering these changes what the OK button does.
		/// </summary>
		koban_confirm,
		koban_husoku,
		coin_confirm,
		coin_husoku,
		box_over,
	};
	
	private enum eNumberTbl{			//ナンバー関係
		/// <summary>
		/// Indices into m_number_manager_tbl: left_value is the single-draw cost, right_value the
		/// multi-draw cost and right_ren the multi-draw count.
		/// </summary>
		left_value,
		right_value,
		right_ren,
	}
	
	//BG関係
	private enum eBG
	{
		/// <summary>
		/// Used only as indices 0 and 1 into m_tex_name_tbl in Init.
		/// </summary>
		rare,
		coin,
		avatar,
	};
	
	private enum eIconSprChg
	{
		/// <summary>
		/// Indices into m_icon_sprite_tbl. The two num entries show the ticket kind next to the
		/// held counts, and ticket_left_btn shows it on the left draw button.
		/// </summary>
		ticket_left_num,
		ticket_right_num,
		ticket_left_btn,
	}
	
	private enum eNextFlow
	{
		/// <summary>
		/// Values are indices into m_next_tbl and sit after indices 0 to 5, which Calc maps
		/// straight from touch numbers. koban_purchase and shop_menu are instead used to index
		/// m_next_flow_no_tbl.
		/// </summary>
		gacha_production=6,			//ガチャ演出
		koban_purchase=7,			//コバン購入
		shop_menu=8,				//ショップメニュー
		avatar_gacha_production=9,	//アバターガチャ演出
		card_list=10,				//カードリストTOP
		avatar_list_top=11,			//アバター一覧
	}

	private enum eGachaBuyType
	{
		/// <summary>
		/// Set for each page by SetGachaButton and read by DialogText and the purchase step in
		/// Calc. Only a single draw can use ticket or half_ticket, because a multi draw always
		/// sends the koban-style request.
		/// </summary>
		koban,
		ticket,
		half_ticket,
	}
	
	private enum eTutoId
	{
		/// <summary>
		/// Keys into TortezaMenuData.TutorialData: C_3 supplies the window for tutorial step 1, and
		/// C_4 supplies it for steps 3 and 10.
		/// </summary>
		C_3=30030,				//カードガチャ
		C_4=30040,				//カードガチャ
	}
	
	//------------------------------------------------------------
	//変数
	//------------------------------------------------------------
	public CguiBase							m_in_out;
		
	public CguiBtnBase[]					m_btn_base_tbl;		//ボタン管理
	
	public TortezaTextBase[]					m_text_tbl;		//テキスト
	
	public TortezaDialogManager					m_dialog_manager;
	
	public GameObject[]						m_icon_tbl;
	
	public TortezaNumberManager[]				m_number_manager_tbl;	//数字
		
	public TortezaSpriteChange					m_bg_sprite;

	public TortezaSpriteChangeList[]			m_icon_sprite_tbl;
	/// <summary>
	/// Index 0 is the left ticket counter and index 1 the right one. SetGachaButton hides both,
	/// then turns on only those the current page uses.
	/// </summary>
	public GameObject[]						m_ticket_num_obj_tbl;	//左のチケットと右のチケットの

	/// <summary>
	/// Opened and closed by TicketPress and TicketRelease using the same index.
	/// </summary>
	public CguiBase[]						m_ticket_summary;	//チケット説明

	public TortezaSpriteColorChange[]			m_col_chg;			//リーダーやデッキ名の色チェンジ

	public GameObject[]						m_bg_tbl;		

	public TortezaWebViewManager				m_web_view;		//詳細のWeb表示

	/// <summary>
	/// Entry animations replayed by BtnChangeIn after a page change; BtnInCheck reports whether any
	/// of them is still playing.
	/// </summary>
	public BelvevexAEController[]				m_btn_in;

	//スクロール用オブジェクト
	public GameObject						m_scroll_obj;
	
	/// <summary>
	/// Each one is given its own index as sprite once the page data is ready.
	/// </summary>
	public TortezaSpriteChange[]				m_btn_detil_sp;
	
	/// <summary>
	/// Next-flow numbers read in Init. Indices 0 to 5 translate touch numbers, and the eNextFlow
	/// values index the rest.
	/// </summary>
	protected int[]		 m_next_tbl;
	
	/// <summary>
	/// Used both for existence checks of texture files and for one-at-a-time local loads.
	/// </summary>
	public TortezaAssetLoader					m_asset_loader;		//画像を１枚ずつ読み込む

	/// <summary>
	/// Moved to z -500 by tutorial steps 3 and 10, and back to the origin by step 4.
	/// </summary>
	public GameObject						m_z_move_btn;
	
	//	ナンバー関連
	private int 							m_page_no;
	/// <summary>
	/// Page the draw buttons were last built for; eMoveWait compares it with m_page_no to decide
	/// whether to rebuild them and replay the entry animation.
	/// </summary>
	private int 							m_page_no_old;
	
	/// <summary>
	/// Set by ButtonTouch and cleared by Calc once the dialog opens.
	/// </summary>
	private bool							m_button_touch_flg;
	/// <summary>
	/// 0 means the single draw button; any other value is treated as the multi draw by DialogOpen.
	/// </summary>
	private int								m_button_touch_no;
	
	/// <summary>
	/// Text type of the open dialog, written by DialogText and read when the dialog closes.
	/// </summary>
	private int								m_dialog_view_type;
	
	/// <summary>
	/// 0 makes eArrow pass true to NextPageMoving; any other value passes false.
	/// </summary>
	private int								m_arrow_touch_no;
	private bool							m_arrow_touch_flg;
	
	/// <summary>
	/// Draw count of the pending purchase: 1, or GachaMaxCount for the multi draw.
	/// </summary>
	private int 							m_gacha_num;
	
	//WEB表示
	private bool							m_web_flg;
	
	//ガチャのタイプ番号
	private int[]							m_page_type_tbl;
	
	//ページごとのガチャのタイプ
	private int[]							m_page_tbl;
	
	//ページごとに変える ガチャの紹介画像などのURL
	private string[]						m_page_url_tbl;
	//ページごとに変える テクスチャの名前
	private string[]						m_page_tex_name;
	//ページ数に対する配列の最大数
	private int								m_page_max_num;
	//ページ数に対するガチャのid
	private int[]							m_page_id_tble;
	
	//エラー終了なのか？
	private bool							m_error_end;
	
	/// <summary>
	/// True from the moment a purchase request is sent. While set, Calc only polls the response and
	/// skips input; it is cleared again only when the request fails.
	/// </summary>
	private bool							m_connect_flg;
	private int								m_connect_result;
	
	/// <summary>
	/// One sprite changer per m_bg_tbl object; SetGachaBg fills the first five with the pages from
	/// two before to two after the current one.
	/// </summary>
	private TortezaSpriteChange[]				m_bg_sprite_tbl;	//bgスプライトデータ
	
	//表示するガチャの一覧
	private List<qualanex.entity.Gacha>			m_gacha_list;
	
	//元id
	private int 							m_old_no;
	
	//ローカルネームデータ
	private string[]						m_tex_name_tbl;
	
	//テクスチャロード用のフラグ
	private bool							m_tex_load_flg;
	/// <summary>
	/// Next page index to load. m_tex_load_flg is true while a load for that index is in flight.
	/// </summary>
	private int 							m_tex_load_num;
	
	//画像保存場
	private List<Sprite>					m_gacha_sprite_list;
	
	//=====================================================
	//チュートリアル用変数
	//=====================================================
	private GameObject						m_tutorial_obj;
	
	private TortezaTutorial						m_tutorial_scr;
	/// <summary>
	/// Step passed to SetTutorialObj; each applied step writes 99 back into it.
	/// </summary>
	private int								m_tutorial_no;
	//現在どこのチュートリアルなのかを知るためのもの
	private int								m_check_tutorial_no;
	
	private CsyGUITutorialWindow			m_tutorial_window;
	private bool							m_tutorial_touch_stop_flg;
	
	//=====================================================
	//慣性スクロール用変数
	//=====================================================
	private PelsanexInertiaMoveScroll			m_scroll;
	/// <summary>
	/// Passed to m_scroll.Calc each frame; set while a dialog is open.
	/// </summary>
	private bool							m_scroll_pause;
	
	/// <summary>
	/// Screen step inside the current base mode; see eModeStat for the order.
	/// </summary>
	private eModeStat						m_mode_stat;
	
	//------------------------------------------------------------
	//小判で購入するか、チケットで引くか
	private eGachaBuyType					m_gacha_buy_type=eGachaBuyType.koban;	//現在の購入タイプ。デフォルトは小判
	
	//チケットガチャのtable番号
	private int								m_gacha_ticket_id;
	//アバターガチャのtable番号
	private int								m_avatar_ticket_id;
	
	//青ガチャのtable番号
	private int								m_gacha_half_ticket_id;
	//青アバターガチャのtable番号
	private int								m_avatar_half_ticket_id;
	
	/// <summary>
	/// Held normal and half tickets, recorded by SetGachaButton for the ticket wording in
	/// DialogText.
	/// </summary>
	private int								m_ticket_num;
	private int								m_half_ticket_num;
	
	//ガチャ1回に必要なチケット枚数
	private int								m_ticket_use_num;
	/// <summary>
	/// itemPriceNumber of this page's own gacha and of its paired gacha, used as the needed counts
	/// in DialogText.
	/// </summary>
	private int								m_half_ticket_use_num;
	
	//--------------------------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
		int i;
		int max;
		
		// m_data_str_tbl[2] holds how many next-flow numbers follow, starting at index 3; a count
		// of 12 fills m_next_tbl[0..11] from indices 3 to 14. Calc and RewardListTouch read up to
		// index 11 (avatar_list_top). A count of 0 or less leaves m_next_tbl null, and int.Parse
		// throws a FormatException on non-numeric text.
		max=int.Parse(m_data_str_tbl[2]);
		if(max > 0){
			m_next_tbl = new int[max];
			
			for(i = 0;i < max; ++i){
				int k=3+i;
				m_next_tbl[i] = int.Parse(m_data_str_tbl[k]);
			}
		}
		
		//スプライト名をセット
		m_tex_name_tbl		=new string[C_GATYA_TEX_NUM];
		
		// Only indices 0, 1 and 4 get file names; the other slots stay empty.
		m_tex_name_tbl[(int)eBG.rare]	="go_bg_coin01.png";
		m_tex_name_tbl[(int)eBG.coin]	="go_bg_rare01.png";
		
		m_tex_name_tbl[2]		=string.Empty;
		m_tex_name_tbl[3]		=string.Empty;
		
		//アバターガチャ
		m_tex_name_tbl[4]		="go_bg_avatar01.png";
		m_tex_name_tbl[5]		=string.Empty;
		
		// Filled in page order by LoadGachaPageTex, one sprite per page.
		m_gacha_sprite_list		=new List<Sprite>();
		
		//アバターガチャとカードガチャでページ番号を分ける
		if(!TortezaMenuData.CardGachaPageFlg){
			// Card and avatar screens keep separate saved page numbers, so each reopens on its own
			// page. The same flag picks which number is written back in Calc and RewardListTouch.
			m_page_no	 	= 	TortezaMenuData.AvatarGachaPageNo;
			m_page_no_old 	= 	TortezaMenuData.AvatarGachaPageNo;
		}else{
			//ページナンバー
			m_page_no=TortezaMenuData.GachaPageNo;
			m_page_no_old=TortezaMenuData.GachaPageNo;
		}
		
		m_button_touch_flg	=false;
		// -1 means no button has been pressed yet.
		m_button_touch_no	=-1;
		
		m_arrow_touch_flg	=false;
		m_arrow_touch_no	=-1;
		
		m_old_no=0;
		
		
		//BGSpriteTblセット
		max=m_bg_tbl.Length;
		// One sprite changer per background object; GetComponent gives null if the object has
		// none.
		m_bg_sprite_tbl=new TortezaSpriteChange[max];
		
		for(i=0;i < max; ++i){
			m_bg_sprite_tbl[i]=m_bg_tbl[i].GetComponent<TortezaSpriteChange>();
		}
		
		//ページのタイプ関連
		m_page_type_tbl		=new int[C_GATYA_TEX_NUM];
		
		// Each type maps to itself. SetGachaButton indexes this table with info.type, so a type
		// outside 0 to 5 raises IndexOutOfRangeException.
		m_page_type_tbl[0]	=0;
		m_page_type_tbl[1]	=1;
		m_page_type_tbl[2]	=2;
		m_page_type_tbl[3]	=3;
		//B級ガチャ追加
		m_page_type_tbl[4]	=4;
		//アバターガチャ追加
		m_page_type_tbl[5]	=5;
		
		
		m_web_flg=false;

		//キャンバスをfalseにする
		m_web_view.SetCanvasParentFalse(true);
		
		//音を設定
		m_web_view.SetAudio(m_audio_manager,m_audio_clip_tbl);
		
		m_scroll					=m_scroll_obj.GetComponent<PelsanexInertiaMoveScroll>();
		m_scroll_pause				=false;
		
		//ダイアログ関連----------------------------------------
		//キャンバスをfalseにする
		m_dialog_manager.SetTextCanvasParentFalse(true);
		//サウンドを登録する
		m_dialog_manager.SetAudioManager(m_audio_manager);
		m_dialog_manager.SetAudioClipTbl(m_audio_clip_tbl);
		// With auto delete off, closed dialogs are removed by the explicit DestroyDialog calls in
		// InAnimeWaitCalc and Calc.
		m_dialog_manager.SetAutoDeleteFlg(false);
		
		//チュートリアル用変数
		if(TortezaMenuData.TutorialFlg){
			int 			tutorial_num;
			// When the tutorial chapter equals C_GACHA_TICKET_ID, the page is forced to 1 before
			// the list is loaded; a JumpId handled later in InAnimeWaitCalc can still move it.
			tutorial_num=TortezaMenuData.GetTutorialChapterNo();
			
			//カードガチャページに合わせる
			if(tutorial_num==C_GACHA_TICKET_ID){
				m_page_no=1;
				m_page_no_old=1;
			}
			
			//チュートリアルオブジェクト生成
			Object 			tutorial;
			tutorial=Resources.Load("TortezaTutorial",typeof(GameObject));
			// The tutorial prefab is created under this object at the local origin, so its fixed
			// positions in SetTutorialObj are relative to this screen.
			m_tutorial_obj=(GameObject)Instantiate(tutorial);
			//親子関係を登録する
			m_tutorial_obj.transform.parent=this.gameObject.transform;
			
			m_tutorial_obj.transform.localPosition=Vector3.zero;
			
			m_tutorial_scr=m_tutorial_obj.GetComponent<TortezaTutorial>();
			m_tutorial_scr.Init();
			
			m_tutorial_window=m_tutorial_scr.GetWindowScript();
			//チュートリアルウインドウの中に最初から入っているスクリプトを取ってきて初期化
			m_tutorial_window.Init();
			
			// The tutorial window and screen touch stay off until step 1 runs after the open
			// animation.
			m_tutorial_scr.SetWindowEnable(false);
			m_tutorial_scr.SetScreenTouchEnable(false,false);
			m_tutorial_no=0;
			
			//どこのチュートリアルなのかを知るためのもの
			m_check_tutorial_no					=0;
		}
		
		// eInit makes InAnimeWaitCalc wait for the gacha list response.
		m_mode_stat=eModeStat.eInit;
		
		m_error_end=false;
	}
	
	//--------------------------------------------------------------------------------
	//in演算前のみ一回やる
	//--------------------------------------------------------------------------------
	protected override void InAnimeStartCalc()
	{
		//リストのリクエスト
		bool	fin_flg;
		// A false return is handled right away as a failure with a retry dialog; otherwise
		// InAnimeWaitCalc polls the answer through GetResponseResult.
		fin_flg=m_connect.GachaListResponce();
		m_mode=(int)eMode.inAnimeWait;

		//リーダーに応じて枠の色を変える
		for(int i=0;i < m_col_chg.Length; ++i){
			// Every frame object gets the colour of the current deck's leader.
			m_col_chg[i].ColorChange(TortezaMenuData.GetDeckLeaderColorNo(TortezaMenuData.UseDeckNo));	
		}
		
		if(!fin_flg){
			//エラーもらった
			//ダイアログ類表示
			m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true,string.Empty);
			m_dialog_manager.Open();
			
			// eErrorDialogWait holds the data step until the player answers the dialog.
			m_mode_stat=eModeStat.eErrorDialogWait;
		}
		
	}
	
	//--------------------------------------------------------------------------------
	//in演算専用
	//--------------------------------------------------------------------------------
	protected override void InAnimeWaitCalc()
	{
		int		result;
		// Results below zero are ignored, so the step stays in eInit until the response arrives; a
		// result is acted on only while in eInit.
		result=m_connect.GetResponseResult();
		
		//ロードが終わったら
		if(m_mode_stat==eModeStat.eInit && result >= 0){
			//リクエストが受理された
			if(result==(int)edtRequestResult.Success){
				//リクエスト終わった
				if(m_mode_stat==eModeStat.eInit){
					//リクエストが終わったのでデータ初期化へと移行
					m_mode_stat=eModeStat.eDataGet;
				}
			}else{//connect error
				Debug.Log ("connect error !!!!!!!!!!!");
				
				//ダイアログ類表示
				m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true,string.Empty);
				m_dialog_manager.Open();
				
				m_mode_stat=eModeStat.eErrorDialogWait;
			}
		}
		
		// Logs the current step every frame of the in-animation.
		Debug.Log ("m_mode_stat:"+m_mode_stat);
		
		int i;
		if(m_mode_stat==eModeStat.eDataGet){
			//データ初期化へ移行
			for(i=0;i < m_text_tbl.Length;++i){
				m_text_tbl[i].SetCanvasParentFalse(true);
			}
			
			//サーバからガチャ一覧を取得する
			List<
				qualanex.entity.Gacha
			> cl=TortezaMenuData.GetGachaList();
			
			
			//表示するガチャ
			m_gacha_list=new List<
				qualanex.entity.Gacha
			>();
			
			qualanex.entity.Gacha	ga_temp;
			int					gachamax;
			gachamax=cl.Count;
			
			// Only entries with viewGacha become pages: the card screen keeps types 0, 1 and 2 and
			// the avatar screen types 3, 4 and 5. m_gacha_list keeps the server order within that
			// subset.
			for(i=0;i < gachamax;++i){
				//gachaを一個ずつ引っ張ってくる
				ga_temp=cl[i];
				
				bool		check_gacha_flg=false;
				//展示してあるガチャ対象のガチャの場合のみに引っかかる事になる
				if(ga_temp.viewGacha){
					//アバターガチャとカードガチャで表示するガチャを分ける
					if(!TortezaMenuData.CardGachaPageFlg){
						if(
							ga_temp.type==5 ||
							ga_temp.type==3 ||	//B級	
							ga_temp.type==4 		//アバターガチャ
						){
							check_gacha_flg=true;
						}
					}else{
						if(
							ga_temp.type==2 ||	//高確率ピックアップ
							ga_temp.type==0 ||	//無料ガチャ
							ga_temp.type==1 		//通常
						){
							check_gacha_flg=true;
						}
					}
					
					if(check_gacha_flg){
						m_gacha_list.Add(ga_temp);
					}
					
				}
				
				// Ticket gacha ids are taken from every entry, including ones not shown as pages.
				// If several entries share an itemPriceId, the last one in the list wins.
				if(ga_temp.itemPriceId==C_GACHA_TICKET_ID){
					m_gacha_ticket_id=ga_temp.id;
				}
				
				if(ga_temp.itemPriceId==C_AVATAR_TICKET_ID){
					m_avatar_ticket_id=ga_temp.id;
				}
				
				//青ガチャのチケットガチャであるか？
				if(ga_temp.itemPriceId==C_GACHA_HALF_TICKET_ID){
					m_gacha_half_ticket_id=ga_temp.id;
				}
				
				//青アバターガチャのチケットガチャであるか？
				if(ga_temp.itemPriceId==C_AVATAR_HALF_TICKET_ID){
					m_avatar_half_ticket_id=ga_temp.id;
				}
				
			}

			//枚数を反映させる
			m_page_max_num			=m_gacha_list.Count;
			
			// These arrays are parallel and indexed by page number.
			m_page_tbl=new int[m_page_max_num];
			m_page_id_tble=new int[m_page_max_num];
			m_page_tex_name=new string[m_page_max_num];
			
			//テクスチャ関係
			m_page_url_tbl=new string[m_page_max_num];
			
			TortezaGachaInfo	temp;
			string			temp_name0;
			string			temp_name1;
			
			List<int>		near_num_list=new List<int>();			//情報保管用
			
			for(i=0;i < m_page_max_num;++i){
				// Each page keeps the info type and id from GetGachaInfoId; later steps look pages
				// up by this id rather than by the list entry.
				temp=TortezaMenuData.GetGachaInfoId(m_gacha_list[i].id);
				m_page_tbl[i]=temp.type;
				
				//idを控えておくので、ガチャ演出関係ではこっちを参照する
				m_page_id_tble[i]=temp.id;
				
				//ＤＢからURL情報を取得する
				m_page_url_tbl[i]=m_gacha_list[i].summary;
				
				// Zero-pads the id to three digits: 7 gives 007, 45 gives 045, and 123 or more is
				// used as is.
				if(temp.id < 10){	
					temp_name0="00"+temp.id.ToString();
				}else if(temp.id < 100){
					temp_name0="0"+temp.id.ToString();
				}else{
					temp_name0=temp.id.ToString();
				}
				
				//存在するテクスチャの中からランダムに選ぶ
				near_num_list.Clear();
				
				int			rand_num;
				int			num;
				// Probes gacha_top_<id>_01.png up to _10.png and stops at the first missing file,
				// so only an unbroken run from 01 is collected. With 01 to 03 present and 04
				// missing, the list becomes {1, 2, 3}.
				for(num=0;num < 10;++num){
					rand_num=num+1;
					temp_name1=rand_num.ToString("D2");
					
					bool		exists_flg=false;
					exists_flg=m_asset_loader.ExistsCheck(
						"gacha_top_"+
						temp_name0+
						"_"+
						temp_name1+
						".png"
					);
					
					if(exists_flg){
						//存在した事を抑える
						near_num_list.Add(rand_num);
					}else{
						//存在しないは脱出
						num=10;
					}
				}
				
				// Random.Range with int bounds excludes the upper bound, so the index falls in
				// 0..Count-1. With an empty list it returns 0, num becomes 0 and the name falls
				// back to 01.
				rand_num=UnityEngine.Random.Range(0,near_num_list.Count);
				num=near_num_list.Count > 0 ? near_num_list[rand_num] : 0;
				if(num > 0){
					temp_name1=num.ToString("D2");
				}else{
					temp_name1="01";
				}
				
				m_page_tex_name[i]=
					"gacha_top_"+
					temp_name0+
					"_"+
					temp_name1+
					".png"
				;
				
			}
			
			//bg初期化
			for(i=0;i < m_bg_sprite_tbl.Length;++i){
				// Each background changer gets one sprite slot per page, filled later by
				// LoadGachaPageTex.
				m_bg_sprite_tbl[i].m_sprite_tbl=new Sprite[m_page_max_num];
			}
			
			m_scroll.m_max_data_num	=m_page_max_num;
			m_scroll.Init();
			
			//ここでオーディオ周りセット
			m_scroll.SetAudionManager(m_audio_manager,m_audio_clip_tbl);
			
			//ガチャ一覧画面からのページ指定で飛んできている場合、どのページにいくのか特定するため走査する
			if(TortezaMenuData.JumpId > 0){
				// JumpId is a gacha id, not a page number. The first page with that id is used, a
				// missing id gives page 0, and OutAnimeStartCalc clears JumpId afterwards.
				int jump_num=0;
				
				for(i=0;i < m_page_max_num;++i){
					if(m_page_id_tble[i]==TortezaMenuData.JumpId){
						jump_num=i;
						break;
					}
				}
				
				m_page_no=jump_num;
				m_page_no_old=jump_num;
				
			}
			
			// Draw buttons are built for the starting page before the scroll is moved to it.
			SetGachaButton(m_page_no);
			//表示ページをスクロールのページに合わせる
			m_scroll.SetPage(m_page_no);
			
			// Page text is 1-based, so page 0 shows 1.
			i=m_page_no+1;
			
			m_text_tbl[(int)eTextTbl.page_now].SetText(i.ToString());
			
			//1オリジン
			m_text_tbl[(int)eTextTbl.page_max].SetText(m_page_max_num.ToString());
			
			for(i=0;i < m_btn_detil_sp.Length;++i){
				m_btn_detil_sp[i].SetSprite(i);
			}
			
			//背景のテクスチャをロードする
			m_mode_stat=eModeStat.eTexLoad;
			
		}else if(m_mode_stat==eModeStat.eTexLoad){
			//テクスチャをローカルからページ数ぶんロードする
			bool		load_comp_flg;
			// LoadGachaPageTex advances at most one texture per call, so this step repeats each
			// frame until it returns true.
			load_comp_flg=LoadGachaPageTex();
			
			if(load_comp_flg){
				m_mode_stat=eModeStat.eOpen;
				// The background is set only after all page sprites exist, because SetGachaBg
				// indexes slots for neighbouring pages.
				SetGachaBg(m_page_no);
			}
			
		}else if(m_mode_stat==eModeStat.eOpen){
			m_in_out.Open();
			
			for(i=0;i < m_btn_base_tbl.Length; ++i){
				m_btn_base_tbl[i].Open();
			}
			
			m_mode_stat=eModeStat.eOpenWait;
		}else if(m_mode_stat==eModeStat.eOpenWait){
			// When the open animation ends, the base mode becomes stay. Tutorial step 1 then runs,
			// but only if no tutorial step has run yet (m_check_tutorial_no is still 0).
			if(!m_in_out.IsOpenPlaying()){
				m_mode=(int)eMode.stay;
				m_mode_stat=eModeStat.eStay;
				
				m_scroll_pause=false;
				
				//チュートリアル中である
				if(TortezaMenuData.TutorialFlg && m_check_tutorial_no==0){
					m_tutorial_no=1;
					SetTutorialObj(m_tutorial_no);
				}
			}
		}else if(m_mode_stat==eModeStat.eErrorDialogWait){
			bool	retry_flg=true;
			
			// Going back to eInit makes later frames poll GetResponseResult again, this time for
			// the retried request.
			if(m_dialog_manager.IsClose()){
				m_mode_stat=eModeStat.eInit;
				
				//OKがおされた
				if(m_dialog_manager.GetTouchResult()==0){
					retry_flg = m_connect.GachaListResponce();
				}else{
					//NGがおされた
					m_next_flow_no=m_prev_flow_no;
					m_out_wait_flg=true;
					
					m_mode=(int)eMode.stay;
				
					m_error_end=true;
				}
				
				//ダイアログ削除
				m_dialog_manager.DestroyDialog();
				
				// If the retry request could not even be sent, the error dialog is opened again
				// straight away.
				if(!retry_flg){
					//ダイアログ類表示
					m_dialog_manager.SetErrorDialog(edtDialogErrorType.retry_error,true,string.Empty);
					m_dialog_manager.Open();
					
					m_mode_stat=eModeStat.eErrorDialogWait;
				}
			}
		}
	}
	
	//--------------------------------------------------------------------------------
	//out演算前のみ一回やる
	//--------------------------------------------------------------------------------
	protected override void OutAnimeStartCalc()
	{
		// m_wipe_auto_cancel_flg is set only after a successful purchase in Calc, so the wipe is
		// re-enabled and played only when leaving for a draw production.
		if(m_wipe_auto_cancel_flg){
			//ガチャ演出へ行く時はワイプを再登録する
			m_wipe_manager.SetWipeInEnable(true);
			m_wipe_manager.WipeInPlay();
		}
		
		m_in_out.Close();
		
		//ジャンプさせる場所をゼロに戻しておく
		TortezaMenuData.JumpId=0;
		
		m_mode=(int)eMode.outAnimeWait;
		
		TitleClose();
	}
	
	//--------------------------------------------------------------------------------
	//out演算専用
	//--------------------------------------------------------------------------------
	protected override void OutAnimeWaitCalc()
	{
		// An error exit finishes at once, without waiting for the close animation.
		if(!m_in_out.IsClosePlaying() || m_error_end){
			//終了する
			m_mode=(int)eMode.end;
		}
	}
	
	//--------------------------------------------------------------------------------
	//演算
	//--------------------------------------------------------------------------------
	protected override void Calc()
	{
		int 		_touch_num;
		bool		change;
		
		change=false;
		
		// After the error exit, no input or scrolling is handled while the screen closes.
		if(m_error_end){
			return;
		}
		
		
		if(m_connect_flg){
			m_connect_result=m_connect.GetResponseResult();
			
			//接続失敗か成功の判定
			if(m_connect_result >= 0){
				if(m_connect_result==(int)edtRequestResult.Success){
					//成功
					TortezaGachaInfo			info;
					
					//ガチャの種類で飛び先が違うので。
					info=TortezaMenuData.GetGachaInfoId(m_page_id_tble[m_page_no]);
					
					if(info.type < 3){
						//通常ガチャ
						m_next_flow_no=m_next_tbl[(int)eNextFlow.gacha_production];
						if(TortezaMenuData.TutorialFlg){
							TortezaMenuData.SetTutorialChapterNo(C_GACHA_HALF_TICKET_ID);
						}
					}else{
						m_next_flow_no=m_next_tbl[(int)eNextFlow.avatar_gacha_production];
					}
					
					m_wipe_auto_cancel_flg=true;
					//どのガチャを選んだかの情報を更新
					//カードガチャとアバターガチャの２つ
					if(!TortezaMenuData.CardGachaPageFlg){
						TortezaMenuData.AvatarGachaPageNo=m_page_no;
					}else{
						TortezaMenuData.GachaPageNo=m_page_no;
					}
					TortezaMenuData.GachaPageId=m_page_id_tble[m_page_no];
					
					// m_connect_flg stays true after success, so later frames keep taking this
					// branch and return early while the screen closes.
					m_out_wait_flg=true;
					
					//チュートリアル中は次で制御を分ける
					if(TortezaMenuData.TutorialFlg){
						if(m_check_tutorial_no==5){
							m_tutorial_no=6;
							SetTutorialObj(m_tutorial_no);
						}
					}
				}else{
					// Clearing the flag returns control to normal input on the next frame; no
					// dialog is shown for this failure.
					m_connect_flg=false;
					//失敗処理
					Debug.Log("gacha response error!!!!!!");
				}
			}
			
			return;
		}else{
			//ボタンidをもってくる
			_touch_num=HitCheck();

			//web開いてる場合は処理を止める
			if(m_web_flg){
				// While the detail web view is open, everything else waits; m_web_flg clears once
				// the view reports it has closed.
				if(!m_web_view.GetView()){
					m_web_flg=false;
				}else{
					return;
				}
			}

			//チュートリアル中であるときはなにもしない
			if(!TortezaMenuData.TutorialFlg){
				// Touch numbers 0 to 5 go through m_next_tbl and are ignored when they point back
				// to this flow. 9999 returns to the previous flow. Any other non-negative value is
				// used directly as a flow number. All of this is skipped during the tutorial.
				if(_touch_num >= 0){
					if(_touch_num >= 0 && 
						_touch_num < 6){
						
						if(m_next_tbl[_touch_num]!=m_this_flow_no){
							m_next_flow_no=m_next_tbl[_touch_num];
							change=true;
						}
					}else if(_touch_num==9999){	//戻るボタンの時
						m_next_flow_no=m_prev_flow_no;
						change=true;
					}else{					//モードチェンジボタン
						m_next_flow_no=_touch_num;
						change=true;
					}
				}
			}
			
			// Leaving saves the page on the screen's own counter and the page's gacha id, so the
			// next visit can restore them.
			if(change){
				//アバターガチャとカードガチャでページ番号を分ける
				if(!TortezaMenuData.CardGachaPageFlg){
					TortezaMenuData.AvatarGachaPageNo=m_page_no;
				}else{
					TortezaMenuData.GachaPageNo=m_page_no;
				}
				
				TortezaMenuData.GachaPageId=m_page_id_tble[m_page_no];
				m_out_wait_flg=true;
			}
		}
		
		
		// During the tutorial the scroll is not run, so the page stays fixed while the steps
		// advance.
		if(!TortezaMenuData.TutorialFlg){
			//スクロール移動
			m_scroll.Calc(m_scroll_pause);
			
			if(m_scroll.GetFlic()){
			}
			
		}else if(m_check_tutorial_no==1){
			//マウスクリックでタッチ
			if(Input.GetMouseButtonDown(0)){
				m_tutorial_no=3;
				SetTutorialObj(m_tutorial_no);
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
			}
		}else if(m_check_tutorial_no==10){
			//ダイアログを閉じた後の再度のチュートリアル
			m_tutorial_no=3;
			SetTutorialObj(m_tutorial_no);
		}
		
		//上で移動、その下にボタンチェック
		switch(m_mode_stat){
			case eModeStat.eStay:
			//動いてるかチェック
			if(m_scroll.GetScrollChangeFlg()){
				//移動する
				SetDesisionBtnEnable(false);
				SetArrowBtnEnable(false);
				
				m_page_no=m_scroll.GetScrollPoint();
				SetGachaBg(m_page_no);
				
				m_mode_stat=eModeStat.eChangeCheck;
			}
			
			//動いてるかチェック
			if(!m_scroll.GetScrollFlg()){
				SetDesisionBtnEnable(true);

				//ボタンが押された
				if(m_button_touch_flg){
					//チュートリアル
					if(TortezaMenuData.TutorialFlg){
						if(m_check_tutorial_no==3){
							m_tutorial_no=4;
							SetTutorialObj(m_tutorial_no);
						}
					}
					
					DialogOpen();
					
					m_button_touch_flg=false;
					
					//演出のためのスクロールストップフラグ
					m_scroll_pause=true;
					
					m_mode_stat=eModeStat.eDialog;
				}
				
			}else{
				SetDesisionBtnEnable(false);
			}
			
			//矢印ボタンが押された
			if(m_arrow_touch_flg){
				// An arrow press is acted on only if this frame has not already left eStay. The
				// flag is cleared either way, so a press during a page change is dropped.
				if(m_mode_stat==eModeStat.eStay){
					SetArrowBtnEnable(false);
					SetDesisionBtnEnable(false);
					
					m_mode_stat=eModeStat.eArrow;
				}
				
				m_arrow_touch_flg=false;
			}
			
			break;
			
			
			
			case eModeStat.eChangeCheck:
			// eChangeCheck waits exactly one frame before following the scroll in eMoveWait.
			m_mode_stat=eModeStat.eMoveWait;
			break;
			
			case eModeStat.eMoveWait:
			
			//次のページを指定させる
			m_page_no=m_scroll.GetScrollPoint();
			
			SetGachaBg(m_page_no);
			
			
			if(!m_scroll.GetScrollFlg()){
				//ボタンを戻しとく
				SetDesisionBtnEnable(true);
				SetArrowBtnEnable(true);
				
				m_mode_stat=eModeStat.eStay;
				
				//1オリジン
				_touch_num=m_page_no+1;
				m_text_tbl[(int)eTextTbl.page_now].SetText(_touch_num.ToString());
				
				// Only a real page change rebuilds the draw buttons and replays their entry
				// animation. Settling back on the same page returns straight to eStay.
				if(m_page_no!=m_page_no_old){
					for(int i=0;i < 2; ++i){
						m_btn_base_tbl[i].Open();
					}
					
					m_page_no_old=m_page_no;
					
					BtnChangeIn();
					
					//現在のページのガチャ情報でガチャボタンをセット
					SetGachaButton(m_page_no);

					//ボタンを一時停止
					SetDesisionBtnEnable(false);
					SetArrowBtnEnable(false);
					
					m_mode_stat=eModeStat.eBtnInWait;
				}
				
				SetGachaBg(m_page_no);
				
			}
			break;
			
			case eModeStat.eArrow:
			// Arrow number 0 passes true to NextPageMoving; any other number passes false. The
			// scroll then moves, and eMoveWait follows it.
			if(m_arrow_touch_no==0){
				m_scroll.NextPageMoving(true);
			}else{
				m_scroll.NextPageMoving(false);
			}
			
			m_mode_stat=eModeStat.eMoveWait;
			
			break;
			
			case eModeStat.eBtnInWait:
			//ボタンの入り演出待ち
			if(!BtnInCheck()){
				SetDesisionBtnEnable(true);
				SetArrowBtnEnable(true);
				m_mode_stat=eModeStat.eStay;
			}
			break;	
			
			case eModeStat.eDialog:
			//ダイアログを表示させている
			if(m_dialog_manager.IsClose()){
					//タッチ番号を拾ってくる
					_touch_num=m_dialog_manager.GetTouchResult();
					
					if(_touch_num >= 0){
					}
					
					// Types 0 and 2 are the koban and coin confirm dialogs; OK is touch result 0.
					if(
						m_dialog_view_type==0 ||
						m_dialog_view_type==2
					){
						if(_touch_num==0){
						
							TortezaGachaInfo	info;
							//ガチャの種類とidを読み込んで居る
							info=TortezaMenuData.GetGachaInfoId(m_page_id_tble[m_page_no]);
							
							//小判で買うか複数回引く場合
							if((
								m_gacha_buy_type==eGachaBuyType.koban ||
								m_gacha_num > 1
							)){
								m_connect.BuyGachaResponse(
									info.type,
									m_gacha_num,
									info.id,
									false
								);
							}else if(m_gacha_num==1){//単発でチケットを使う
								// Card draw types 1 and 2 use the card ticket ids. Every other
								// type uses the avatar ticket ids.
								if(info.type==1 || info.type==2){
									//通常ガチャのチケット
									if(m_gacha_buy_type==eGachaBuyType.ticket){
										m_connect.BuyGachaResponse(	
											info.type,
											m_gacha_num,
											m_gacha_ticket_id,
											true
										);
									}else{
										m_connect.BuyGachaResponse(	
											info.type,
											m_gacha_num,
											m_gacha_half_ticket_id,
											true
										);
									}
									
								}else{
									//アバターガチャのチケット
									if(m_gacha_buy_type==eGachaBuyType.ticket){
										m_connect.BuyGachaResponse(	
											info.type,
											m_gacha_num,
											m_avatar_ticket_id,
											true
										);
									}else{
										m_connect.BuyGachaResponse(	
											info.type,
											m_gacha_num,
											m_avatar_half_ticket_id,
											true
										);
									}
								}
							}
							
							// The chosen page is saved as select parameter 0 and on the screen's
							// own page counter before the response arrives.
							TortezaMenuData.SetSelectParam(
								0,
								m_page_no
							);
							//カードガチャとアバターガチャの２つ
							if(!TortezaMenuData.CardGachaPageFlg){
								TortezaMenuData.AvatarGachaPageNo=m_page_no;
							}else{
								TortezaMenuData.GachaPageNo=m_page_no;
							}
							TortezaMenuData.GachaPageId=m_page_id_tble[m_page_no];
							
							// m_connect_flg makes Calc poll the purchase response from the next
							// frame on. change stays false, so the state drops back to eStay in
							// the meantime.
							m_connect_flg=true;

						}else{
							//チュートリアル
							if(TortezaMenuData.TutorialFlg){
								// Cancelling in tutorial step 5 runs step 6, then sets the check
								// value to 10, so the next Calc replays step 3.
								if(m_check_tutorial_no==5){
									m_tutorial_no=6;
									SetTutorialObj(m_tutorial_no);
									m_check_tutorial_no=10;
								}
							}
						}
					}else if(m_dialog_view_type==1){	//小判不足
						// OK on the koban shortage dialog leaves for the koban purchase flow.
						if(_touch_num==0){
							m_next_flow_no=m_next_flow_no_tbl[(int)eNextFlow.koban_purchase];
							
							change=true;
						}
					}else if(m_dialog_view_type==(int)eDialogText.box_over){	//ボックス超過
						// OK on the box-full dialog leaves for the shop menu.
						if(_touch_num==0){
							
							m_next_flow_no=m_next_flow_no_tbl[(int)eNextFlow.shop_menu];
							
							change=true;
						}
					}
					
				
					//ダイアログ削除
					m_dialog_manager.DestroyDialog();
				
				
					// The coin shortage dialog has only one button and no branch above, so closing
					// it lands here with change false and returns to browsing.
					if(change){
						//アバターガチャとカードガチャでページ番号を分ける
						if(!TortezaMenuData.CardGachaPageFlg){
							TortezaMenuData.AvatarGachaPageNo=m_page_no;
						}else{
							TortezaMenuData.GachaPageNo=m_page_no;
						}
						
						TortezaMenuData.GachaPageId=m_page_id_tble[m_page_no];

						m_out_wait_flg=true;
						//ダイアログなのでね
						m_scroll_pause=true;
						
						// eEnd does nothing more while the screen closes.
						m_mode_stat=eModeStat.eEnd;
					}else{
						m_mode_stat=eModeStat.eStay;
						
						m_scroll_pause=false;
					}
				}
			break;
			
			
			
			case eModeStat.eEnd:
			break;
		}
	}
	
	//--------------------------------------------------------------------------------
	//自身のボタンが押されたのかをチェック
	//--------------------------------------------------------------------------------
	private int HitCheck()
	{
		int		i;
		int		hit_no;
		
		hit_no=-1;
		
		for(i=0 ;i < 7; ++i){
			//ガチャの各ボタン
			hit_no=m_main_btn_scr[i].GetHitNo();
			
			if(hit_no >= 0){
				break;
			}
		}
		
		// The returned value is m_main_menu's touch result, with negative values meaning nothing
		// was touched. A hit also plays the short OK sound.
		hit_no = m_main_menu.GetTouchResult();
		if(hit_no >= 0){
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
		}
		
		return hit_no;
	}
	
	//--------------------------------------------------------------------------------
	//ガチャボタンをセットする
	//--------------------------------------------------------------------------------
	private void SetGachaButton(int page_no)
	{	
		// Logs the table size and the page id looked up.
		Debug.Log ("m_page_id_tble count:" + m_page_id_tble.Length);
		Debug.Log ("page no:" + page_no + " m_page_id_tble[ page_no]:" + m_page_id_tble[page_no]);
		
		TortezaGachaInfo		info=TortezaMenuData.GetGachaInfoId(m_page_id_tble[page_no]);
		
		int i;
		int	temp_num;
		
		// GachaMaxCount is the multi-draw count; it is multiplied by the single price for the
		// right button.
		temp_num=TortezaMenuData.GachaMaxCount;
		
		//表示ガチャの買い方は小判で初期化
		m_gacha_buy_type=eGachaBuyType.koban;
		
		// Types 1, 2, 4 and 5 can be priced in tickets. Types 0 and 3 are coin draws, handled in
		// the else branch.
		if(m_page_type_tbl[info.type]==1 || 
			m_page_type_tbl[info.type]==4 || 
			m_page_type_tbl[info.type]==2 ||
			m_page_type_tbl[info.type]==5){
			
				for(i=0;i < m_ticket_num_obj_tbl.Length;++i){
					m_ticket_num_obj_tbl[i].SetActive(false);
				}
				
				List<
					qualanex.entity.Gacha
				> cl=TortezaMenuData.GetGachaList();

				qualanex.entity.Gacha	ga_temp0=null;
				qualanex.entity.Gacha	ga_temp1=null;
				List<
					qualanex.entity.UserItem
				> unit=TortezaMenuData.UserItemList;
				
				//持ちチケット枚数
				int temp_ticket_num=-1;
				int temp_half_ticket_num=-1;
				//参照元IDから、目当てのガチャ情報を抜き出す
				ga_temp0=cl.Find
					(ga => ga.id==info.id);
					
				//表示数クリア
				for(i=0;i < m_ticket_num_obj_tbl.Length;++i){
					m_ticket_num_obj_tbl[i].SetActive(false);
				}
				
				//自分がチケットを使うガチャだった場合
				if(ga_temp0.itemPriceId > 0){
					LeftTicketNumSet(ga_temp0,ga_temp0.name);
					//左表示ON
					m_ticket_num_obj_tbl[0].SetActive(true);
					
					//青ガチャがあるか条件分岐する
					if(ga_temp0.groupId!=0){
						ga_temp1=cl.Find
						(ga => ga.id==ga_temp0.groupId);
						
						if(ga_temp1 != null){
							if(ga_temp1.itemPriceId > 0){
								LeftTicketNumSet(ga_temp1,ga_temp0.name);
								
								RightTicketNumSet(ga_temp0,ga_temp0.name);

								//右表示ON
								i=1;
								m_ticket_num_obj_tbl[(i)].SetActive(true);
							}
						}
					}
					
					//ガチャを引くときに使うチケットの数を調べる
					
					//青と普通
					if(unit.Find
					(ui => ui.itemId==ga_temp0.itemPriceId)!=null
					){
						temp_ticket_num=unit.Find(ui => ui.itemId==ga_temp0.itemPriceId).quantity;
						m_ticket_num=temp_ticket_num;
					}else{
						temp_ticket_num=0;
					}
					
					if(ga_temp1!=null){
					  if(unit.Find(ui => ui.itemId==ga_temp1.itemPriceId)!=null
						){
							temp_half_ticket_num=unit.Find(ui => ui.itemId==ga_temp1.itemPriceId).quantity;
							m_half_ticket_num=temp_half_ticket_num;
						}else{
							temp_half_ticket_num=0;
						}
					}
					
					//記入
					if(ga_temp0!=null){
						
						m_ticket_use_num=ga_temp0.itemPriceNumber;
					}
					if(ga_temp1!=null){
						
						m_half_ticket_use_num=ga_temp1.itemPriceNumber;
					}
					
					
					//ここからガチャアイコンの分岐
					//青チケットが足りるパターン
					if(ga_temp1!=null && ga_temp1.itemPriceNumber <= temp_half_ticket_num){
						//青チケットを使う
						i=TortezaMenuData.GetItemList().Find(
							it=>it.id==ga_temp1.itemPriceId
						).atlasNo-1;
						
						m_icon_sprite_tbl[((int)eIconSprChg.ticket_left_btn)].m_sprite_change_list[0].SetSprite(
							i
						);
						
						m_number_manager_tbl[(int)eNumberTbl.left_value].SetNumber(ga_temp1.itemPriceNumber);
						
						m_icon_tbl[(int)eIconTbl.left_gacha].SetActive(true);
						m_icon_tbl[(int)eIconTbl.left_koban].SetActive(false);
						
						m_gacha_buy_type=eGachaBuyType.half_ticket;
					}else if(ga_temp0.itemPriceNumber <= temp_ticket_num){
						//普通のチケット使用
						i=TortezaMenuData.GetItemList().Find(
							it=>it.id==ga_temp0.itemPriceId
						).atlasNo-1;
						
						m_icon_sprite_tbl[((int)eIconSprChg.ticket_left_btn)].m_sprite_change_list[0].SetSprite(
							i
						);
						
						m_number_manager_tbl[(int)eNumberTbl.left_value].SetNumber(ga_temp0.itemPriceNumber);
						
						m_icon_tbl[(int)eIconTbl.left_gacha].SetActive(true);
						m_icon_tbl[(int)eIconTbl.left_koban].SetActive(false);
						
						m_gacha_buy_type=eGachaBuyType.ticket;
					}else{
						
						//チケット不足なので小判で引く
						m_icon_tbl[(int)eIconTbl.left_koban].SetActive(true);
						m_icon_tbl[(int)eIconTbl.left_gacha].SetActive(false);
						//数字は1回分の値段
						m_number_manager_tbl[(int)eNumberTbl.left_value].SetNumber(info.price);
					}
					
					//common
					m_icon_tbl[(int)eIconTbl.left_coin].SetActive(false);
					
					//右は常に小判
					m_icon_tbl[(int)eIconTbl.right_koban].SetActive(true);
					m_icon_tbl[(int)eIconTbl.right_coin].SetActive(false);
					
					//連続ガチャ値段
					m_number_manager_tbl[(int)eNumberTbl.right_value].SetNumber(temp_num*info.price);
					//ガチャの回数を表示する
					m_number_manager_tbl[(int)eNumberTbl.right_ren].SetNumber(temp_num);
				}else{
					//チケットを使わないので普通の引き方
					
					m_icon_tbl[(int)eIconTbl.left_koban].SetActive(true);
					m_icon_tbl[(int)eIconTbl.left_coin].SetActive(false);
					m_icon_tbl[(int)eIconTbl.left_gacha].SetActive(false);
					
					m_icon_tbl[(int)eIconTbl.right_koban].SetActive(true);
					m_icon_tbl[(int)eIconTbl.right_coin].SetActive(false);
					
					//単発ガチャ値段
					m_number_manager_tbl[(int)eNumberTbl.left_value].SetNumber(info.price);
					
					//連続ガチャ値段
					m_number_manager_tbl[(int)eNumberTbl.right_value].SetNumber(temp_num*info.price);
					//ガチャの回数を表示する
					m_number_manager_tbl[(int)eNumberTbl.right_ren].SetNumber(temp_num);
				}

			}else if(m_page_type_tbl[info.type]==0 ||
					 m_page_type_tbl[info.type]==3){	
					 //コインガチャ　B級追加
			
				m_icon_tbl[(int)eIconTbl.left_koban].SetActive(false);
				// Coin draws show coin icons on both buttons and hide both ticket counters.
				m_icon_tbl[(int)eIconTbl.left_coin].SetActive(true);
				m_icon_tbl[(int)eIconTbl.left_gacha].SetActive(false);

				m_icon_tbl[(int)eIconTbl.right_koban].SetActive(false);
				m_icon_tbl[(int)eIconTbl.right_coin].SetActive(true);
				
				//単発ガチャ値段
				m_number_manager_tbl[(int)eNumberTbl.left_value].SetNumber(info.price);
				//連続ガチャ値段
				m_number_manager_tbl[(int)eNumberTbl.right_value].SetNumber(temp_num*info.price);
				//ガチャの回数を表示する
				m_number_manager_tbl[(int)eNumberTbl.right_ren].SetNumber(temp_num);
				
				//チケット表示をクリア
				for(i=0;i < m_ticket_num_obj_tbl.Length;++i){
					m_ticket_num_obj_tbl[i].SetActive(false);
				}
			}

	}

	//--------------------------------------------------------------------------------
	//ガチャの背景をセットする
	//--------------------------------------------------------------------------------
	private void SetGachaBg(int page_no)
	{
		// Fills five slots with pages p-2, p-1, p, p+1 and p+2, wrapped around the page count and
		// based on m_page_no; every caller passes m_page_no. Adding max*2 and max keeps the sum
		// non-negative before the modulo. With 5 pages and p=0 the slots get 3, 4, 0, 1, 2; with 1
		// page all five get 0.
		int max=m_page_max_num-1;
		
		int temp = (m_page_no+max*2 ) % m_page_max_num;
		
		m_bg_sprite_tbl[0].SetSprite(temp);

		
		temp = (m_page_no+max) % m_page_max_num;
		m_bg_sprite_tbl[1].SetSprite(temp);

		temp = m_page_no;
		m_bg_sprite_tbl[2].SetSprite(temp);
			
		temp = (m_page_no+1) % m_page_max_num;
		m_bg_sprite_tbl[3].SetSprite(temp);

		
		temp = (m_page_no+2) % m_page_max_num;
		m_bg_sprite_tbl[4].SetSprite(temp);

	}
	
	//--------------------------------------------------------------------------------
	//ダイアログ表示
	//--------------------------------------------------------------------------------
	private void DialogOpen()
	{
		//所持数
		int			have_oban;
		have_oban=0;
		
		//必要数
		int 		debe_oban;
		debe_oban=0;
		
		//引く回数
		int			kai;
		
		string		temp_mes;
		
		TortezaGachaInfo		info;
		
		int					map_num;
		// map_num is the multi-draw count and becomes m_gacha_num when the multi button was
		// pressed.
		map_num=TortezaMenuData.GachaMaxCount;
		
		//ダイアログの文章のタイプ
		int			gacha_type;
		gacha_type=(int)eDialogText.koban_confirm;

		info=TortezaMenuData.GetGachaInfoId(m_page_id_tble[m_page_no]);
		
		//コインガチャか
		bool		coin_flg;
		// Types 0 and 3 are paid with coins and compared against the coin balance; all others use
		// koban.
		if(info.type==0 || info.type==3){
			have_oban=TortezaMenuData.GetCoin();
			coin_flg=true;
			gacha_type=(int)eDialogText.coin_confirm;
		}else{
			have_oban=TortezaMenuData.GetKoban();
			coin_flg=false;
			gacha_type=(int)eDialogText.koban_confirm;
		}
		
		//アバターガチャか
		bool		avatar_flg;
		// Avatar types 3, 4 and 5 skip the card box check below.
		if(info.type==3 || info.type==4 || info.type==5){
			avatar_flg=true;
		}else{
			avatar_flg=false;
		}
		
		//単発か連続か
		if(m_button_touch_no==0){
			kai=1;
			m_gacha_num=1;
			debe_oban=info.price;
		}else{
			kai=map_num;
			m_gacha_num=map_num;
			debe_oban=info.price*m_gacha_num;
		}
		
		// A shortage only changes the text. Coin draws get coin_husoku. Koban draws get
		// koban_husoku unless this is a single ticket draw, since SetGachaButton picks a ticket
		// only when enough are held. With 2500 held and 3000 needed, a koban draw shows
		// koban_husoku.
		if(have_oban < debe_oban){
			//不足
			if(coin_flg){
				gacha_type=(int)eDialogText.coin_husoku;
			}else if(kai!=1 || m_gacha_buy_type==eGachaBuyType.koban){
				//単発のチケットガチャは不足扱いにしない
				gacha_type=(int)eDialogText.koban_husoku;
			}
		}else if(!avatar_flg){
			//カードボックスの空きを調べる
			int		card_max=0;
			int		card_cnt=0;
			if(coin_flg){
				card_max=TortezaMenuData.GetCardMax();
			}else{
				card_max=TortezaMenuData.GetLimitMaxCardSize();
			}
			card_cnt=TortezaMenuData.GetCardCnt();
			
			if(card_max <= card_cnt){
				gacha_type=(int)eDialogText.box_over;
			}
		}
		
		
		//ダイアログを表示させるにあたってタイプをコントロールする
		int 			dialog_type;
		dialog_type=0;
		
		int 			button_type;
		button_type=2;
		
		int				left_button_tex;
		left_button_tex=1;
		
		int				right_button_tex;
		right_button_tex=6;
		
		
		// box_over uses dialog type 0 and every other text uses type 1. button_type 2 has two
		// buttons; coin_husoku switches to 1, with only the left button, so the right texture is
		// set only for type 2.
		if(gacha_type==(int)eDialogText.box_over){
			dialog_type=0;
			
			left_button_tex=18;
			right_button_tex=6;
		}else{
			dialog_type=1;
			
			if(gacha_type==(int)eDialogText.coin_husoku){
				//OKのみ
				button_type=1;
				left_button_tex=0;
			}else if(gacha_type==(int)eDialogText.koban_husoku){
				left_button_tex=8;
				right_button_tex=6;
			}
		}

		
		m_dialog_manager.SetDialogType(dialog_type);
		
		m_dialog_manager.SetButtonType(button_type);
		
		m_dialog_manager.SetButtonTex(0,left_button_tex);
		
		
		if(button_type==2){
			m_dialog_manager.SetButtonTex(1,right_button_tex);
		}

		m_dialog_manager.SetTitle(0);
		
		// DialogText also stores gacha_type in m_dialog_view_type, which Calc reads when the
		// dialog closes.
		temp_mes=DialogText(gacha_type,kai,debe_oban,have_oban,avatar_flg);

		//キャンバスをfalseにする
		m_dialog_manager.SetTextCanvasParentFalse(true);
		m_dialog_manager.SetText(temp_mes);
		
		m_dialog_manager.Open();
		
		//チュートリアル
		if(TortezaMenuData.TutorialFlg){
			// Step 5 runs only if step 4 was reached when the draw button was pressed.
			if(m_check_tutorial_no==4){
				m_tutorial_no=5;
				SetTutorialObj(m_tutorial_no);
			}
		}
	}
	
	//ダイアログ用メッセージ
	private string DialogText(int type,int kai,int need,int have,bool avatar_flg)
	{
		// Builds the body by joining text-table entries, numbers and line breaks. A type matched
		// by no branch keeps the placeholder none, but is still recorded as the view type.
		string	mes="none";

		if(type==(int)eDialogText.koban_confirm){//小判消費gacha
			int key_gacha_info;
			int use_gacha_masu;
			
			// Both numbers are text-table ids passed to GetText, chosen by avatar_flg.
			if(!avatar_flg){
				key_gacha_info=7;
				use_gacha_masu=189;
			}else{
				key_gacha_info=9;
				use_gacha_masu=190;
			}

			//小判で引く場合もしくは連続で引く場合
			if( (m_gacha_buy_type==eGachaBuyType.koban) || kai==10){
				mes = fenlavia.TortezaTextTable.GetText(key_gacha_info);
				mes = mes + "\n";
				
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
				//もちいる
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.use);
				
				mes = mes + "\n";
				
				mes = mes+fenlavia.TortezaTextTable.GetText(key_gacha_info);
				//を
				mes = mes+fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.wo);
				//数値化
				mes = mes+kai.ToString();
				mes = mes+fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kai_hiku);
				
				mes = mes + "\n";
				
				mes = mes+fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.yoroshii);
				
				mes = mes + "\n";
				mes = mes + "\n";
				
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.need);	//ひつようです
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
				mes = mes + need.ToString();
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
				
				mes = mes + "\n";
				
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.have);
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
				mes = mes + have.ToString();
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			//チケットガチャの場合はこっち
			}else{
				bool 	ticket_kind_flg=false;
				int 	use_num=0;
				int 	have_num=0;
				
				// A half ticket reads the half-ticket counts and inserts the hanken entry after
				// the ticket name in each line.
				if(m_gacha_buy_type==eGachaBuyType.ticket){
					ticket_kind_flg=false;
					
					use_num=m_ticket_use_num;
					have_num=m_ticket_num;
					
				}else{
					ticket_kind_flg=true;
					
					use_num=m_half_ticket_use_num;
					have_num=m_half_ticket_num;
				}
				
				mes = fenlavia.TortezaTextTable.GetText(key_gacha_info);
				
				mes = mes + "\n";
				
				mes = mes + fenlavia.TortezaTextTable.GetText(use_gacha_masu);
				//はんけん
				if(ticket_kind_flg){
					mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.hanken);
				}
				//もちいる
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.use);
				
				mes = mes + "\n";
				
				mes = mes+fenlavia.TortezaTextTable.GetText(key_gacha_info);
				//を
				mes = mes+fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.wo);
				//数値化
				mes = mes+kai.ToString();
				mes = mes+fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kai_hiku);
				
				mes = mes + "\n";
				
				mes = mes+fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.yoroshii);
				
				mes = mes + "\n";
				mes = mes + "\n";
				
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.need);	//ひつようです
				mes = mes + fenlavia.TortezaTextTable.GetText(use_gacha_masu);
				if(ticket_kind_flg){
					mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.hanken);
				}
				mes = mes + use_num;
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
				
				mes = mes + "\n";
				
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.have);
				mes = mes + fenlavia.TortezaTextTable.GetText(use_gacha_masu);
				if(ticket_kind_flg){
					mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.hanken);
				}
				mes = mes + have_num;
				mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			}
			
		}else if(type==(int)eDialogText.coin_confirm){	//コインガチャ
			
			// The coin confirm text uses the coin card entries for avatar and card draws alike.
			mes = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.coin_card_gacha);
			
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_coin);
			//もちいる
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.use);
			
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.coin_card_gacha);
			//を
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.wo);
			//数値化
			mes = mes + kai.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kai_hiku);
			
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.yoroshii);
			
			mes = mes + "\n";
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.need);	//ひつようです
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_coin);
			mes = mes + need.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.have);
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_coin);
			mes = mes + have.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			
		}else if(type==(int)eDialogText.koban_husoku){	//小判不足
			int key_gacha_info;
			if(!avatar_flg){
				key_gacha_info=7;
			}else{
				key_gacha_info=9;
			}
			
			
			// The shortage text shows the need and have figures passed in, which DialogOpen
			// computed from the koban balance.
			mes = fenlavia.TortezaTextTable.GetText(key_gacha_info);

			mes = mes+"\n\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.husoku);	//ふそくです
			mes = mes+"\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.kounyu);
			
			mes = mes + "\n";
			
			mes = mes + "\n";
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.need);	//ひつようです
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
			mes = mes + need.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.have);
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_koban);
			mes = mes + have.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			
		}else if(type==(int)eDialogText.coin_husoku){	//コイン不足
			// Same layout as the koban shortage, using coin entries and without the purchase line.
			mes = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.coin_card_gacha);

			mes = mes+"\n\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_coin);
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.husoku);	//ふそくです
			mes = mes+"\n";
			
			mes = mes + "\n";
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.need);	//ひつようです
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_coin);
			mes = mes + need.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			
			mes = mes + "\n";
			
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.have);
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.solvario_coin);
			mes = mes + have.ToString();
			mes = mes + fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.tanni_mai);
			
		}else if(type==(int)eDialogText.box_over){
			//ボックス超過
			mes = fenlavia.TortezaTextTable.GetText(fenlavia.eTextTbl.box_over);
		}
		
		// Recorded for every type so Calc can dispatch on it when the dialog closes.
		m_dialog_view_type=type;
		return mes;
	}
	
	//--------------------------------------------------------------------------------
	//ボタンを押したとき
	//--------------------------------------------------------------------------------
	private void ButtonTouch(int no)
	{
		Debug.Log ("touch no:" + no);
		// Only records the press. Calc opens the dialog in eStay once the scroll is still, so a
		// press made while scrolling waits until then.
		m_button_touch_no=no;
		m_button_touch_flg=true;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_l),false);
	}
	
	//--------------------------------------------------------------------------------
	//詳細を押したら
	//--------------------------------------------------------------------------------
	private void DetailTouch()
	{
		//ＤＢからURLの紹介文を取ってくる
		string 		url;
		// The page URL is the gacha's summary from the list, prefixed with WebView/. m_web_flg
		// then makes Calc return early until the view closes.
		url="WebView/";
		url +=m_page_url_tbl[m_page_no];
		
		m_web_view.SetURL(url);
		m_web_view.SetButtonNum(1,false);
		m_web_view.SetText(0,"閉じる");
		m_web_view.SetButtonClose(true);
		m_web_view.Open();
		
		m_web_flg=true;
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	}
	
	//--------------------------------------------------------------------------------
	//横移動ボタンを押されたとき
	//--------------------------------------------------------------------------------
	private void ArrowTouch(int no)
	{
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	
		// Only records the press; eStay turns it into a page move if it is still in eStay that
		// frame.
		m_arrow_touch_flg=true;
		m_arrow_touch_no=no;
	}

	//--------------------------------------------------------------------------------
	//ボタンの入り演出
	//--------------------------------------------------------------------------------
	private void BtnChangeIn()
	{
		for(int i=0;i < m_btn_in.Length; ++i){
			m_btn_in[i].Play();
		}
	}
	
	private bool BtnInCheck()
	{
		// Returns true while any animation is playing; an empty array gives false.
		bool ret=false;
		
		for(int i=0;i < m_btn_in.Length; ++i){
			if(m_btn_in[i].IsPlaying()){
				ret=true;
			}
		}
		
		return ret;
	}

	//--------------------------------------------------------------------------------
	//決定ボタンの操作可能状態を切り替える
	//--------------------------------------------------------------------------------
	private void SetDesisionBtnEnable(bool enable)
	{
		// Indices 0 and 1 are the two draw buttons in eBtnBaseTbl order.
		for(int i=0;i < 2; ++i){
			m_btn_base_tbl[i].SetBtnAdvancedEnabled(enable);
		}
	}
	//--------------------------------------------------------------------------------
	//矢印ボタンの操作可能状態を切り替える
	//--------------------------------------------------------------------------------
	private void SetArrowBtnEnable(bool enable)
	{
		// From index 3 to the end: the arrows and gacha_ichiran; gacha_detail at index 2 is not
		// touched.
		for(int i=3;i < m_btn_base_tbl.Length; ++i){
			m_btn_base_tbl[i].SetBtnAdvancedEnabled(enable);
		}
	}
		
	//--------------------------------------------------------------------------------
	//排出一覧へ
	//--------------------------------------------------------------------------------
	private void RewardListTouch()
	{
		//ガチャの種類によってリンク先を分ける
		int		type;
		// The route is chosen from m_page_tbl, the type from GetGachaInfoId for this page.
		type=m_page_tbl[m_page_no];
		
		TortezaMenuData.SetSelectParam(0,0);
		TortezaMenuData.SetSelectParam(1,0);
		
		Debug.Log("no:"+m_page_no);
		//どのガチャなのか
		TortezaMenuData.SetDetailPrevMode(m_page_id_tble[m_page_no]);
			
		// Types 0, 1 and 2 go to the card list and types 3, 4 and 5 to the avatar list. Any other
		// type keeps the current next flow and still leaves the screen.
		switch(type){
			case 1:	
				m_next_flow_no=m_next_tbl[(int)eNextFlow.card_list];
				break;
				
			case 0:
			case 2:
				m_next_flow_no=m_next_tbl[(int)eNextFlow.card_list];
				break;
			
			//アバターガチャ
			case 3:
			case 4:
			case 5:
				m_next_flow_no=m_next_tbl[(int)eNextFlow.avatar_list_top];
				break;
			
			
			default:break;
		}
		// This exit saves the page number but does not write GachaPageId.
		m_out_wait_flg=true;
		//どこのページにいるかを伝える
		if(!TortezaMenuData.CardGachaPageFlg){
			TortezaMenuData.AvatarGachaPageNo=m_page_no;
		}else{
			TortezaMenuData.GachaPageNo=m_page_no;
		}
		
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);
	}
	
	//--------------------------------------------------------------------------------
	//ローカルからページのテクスチャを１枚ずつロード
	//--------------------------------------------------------------------------------
	private bool LoadGachaPageTex()
	{
		
		// Two phases per page: when idle it starts a local bundle load for m_tex_load_num and sets
		// m_tex_load_flg; on later calls it waits for GetLoadComp, builds the sprite and advances.
		// Each page therefore takes at least two calls, and with zero pages the first call returns
		// true.
		bool		ret=true;
		
		int			temp;
		temp=m_page_max_num;
		
		int			i,j;
		if(!m_tex_load_flg && m_tex_load_num < temp){
			
			string		temp_str;
			temp_str=m_page_tex_name[m_tex_load_num];
			
			
			// An empty name is skipped without starting a load.
			if(temp_str!=string.Empty){
				
				m_asset_loader.FileName=temp_str;
				m_asset_loader.LocalLoadBundle(0);
				
				ret=false;
				m_tex_load_flg=true;
				
			}else{
				m_tex_load_num++;
			}
			
			
			
		}else if(m_tex_load_num < temp){
			
			if(m_asset_loader.GetLoadComp()){
				
				Texture2D temp_tex=m_asset_loader.CreateTexture2D();
				
				// The sprite rect is fixed at 450 by 556 pixels from the texture's lower-left
				// corner, with a centred pivot and 1 pixel per unit.
				m_gacha_sprite_list.Add(Sprite.Create(temp_tex , new Rect( 0 , 0, 
				                                                          2*225, 
				                                               			  2*278 
				                                             ), 
				                                       new Vector2(0.5f,0.5f) , 
				                                       1f
				                              ));
				// Each loaded page adds exactly one sprite, so the new sprite's index equals
				// m_tex_load_num; it is named after its file.
				m_gacha_sprite_list[(m_tex_load_num)].name=m_page_tex_name[m_tex_load_num];
				//セット
				
				int		id;
				id=m_tex_load_num;
				for(i=0;i < m_bg_sprite_tbl.Length; ++i){
					// Every background changer gets the same sprite in this page's slot, so any
					// slot can show any page.
					m_bg_sprite_tbl[i].SetSpriteData(m_gacha_sprite_list[id],m_tex_load_num);
				}
				
				m_tex_load_num++;
				m_old_no++;
				
				m_tex_load_flg=false;
			}
			
			//終了していない
			ret=false;
		}
		
		
		// Done only when every page index has been passed; m_tex_load_flg is cleared then as well.
		if(m_tex_load_num < temp){	
			//終了していない
			ret=false;
		}else{
			ret=true;
			m_tex_load_flg=false;
		}

		return ret;
	}
	
	
	
	//--------------------------------------------------------------------------------
	//左のチケット表示をセット
	//--------------------------------------------------------------------------------
	private void LeftTicketNumSet(qualanex.entity.Gacha ga_temp,string gacha_name)
	{
		// Only item-priced entries update the left panel; otherwise its earlier contents stay.
		if(ga_temp.itemPriceId > 0){
			
			//アイテムのアトラス番号
			qualanex.entity.Item itm_temp=TortezaMenuData.GetItemList().Find(i => i.id==ga_temp.itemPriceId);
			
			// atlasNo is 1-based; Find returns null if the item list has no entry with this id.
			m_icon_sprite_tbl[(int)eIconSprChg.ticket_left_num].m_sprite_change_list[0].SetSprite(itm_temp.atlasNo-1);
			
			//持ち合わせ枚数
			int 					temp_item_num;
			
			string					temp_text;
			temp_text=string.Empty;
			
			List<
					qualanex.entity.UserItem
				> unit=TortezaMenuData.UserItemList;
				
			qualanex.entity.UserItem		user_itm;
			
			// An item the user does not hold counts as 0.
			user_itm=unit.Find(i => i.itemId==itm_temp.id);
			
			if(user_itm!=null){
				temp_item_num=user_itm.quantity;
			}else{
				temp_item_num=0;
			}
			
			//桁数の制限
			m_text_tbl[(int)eTextTbl.left_ticket_num].SetText(
				NineMax(temp_item_num,3)
			);
			
			//文章作る
			temp_text=temp_text+itm_temp.name+"\n";
			temp_text=temp_text+ga_temp.itemPriceNumber.ToString();
			
			if(ga_temp.itemPriceNumber > 1){
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.mai);
				
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.tamaruto);
				temp_text=temp_text+"\n";
				
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.gacha);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.ga);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.hikemasu);
			}else{
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.mai);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.de);
				
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.gacha);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.ga);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.hikemasu);
			}
			
			
			m_text_tbl[(int)eTextTbl.left_ticket_summary].SetText(temp_text);
			
		}
	}
	
	//--------------------------------------------------------------------------------
	//右のチケット表示をセット
	//--------------------------------------------------------------------------------
	private void RightTicketNumSet(qualanex.entity.Gacha ga_temp,string gacha_name)
	{
		// Mirrors LeftTicketNumSet, but fills the right ticket counter and summary.
		if(ga_temp.itemPriceId > 0){
			
			//アイテムのアトラス番号
			qualanex.entity.Item itm_temp=TortezaMenuData.GetItemList().Find(i => i.id==ga_temp.itemPriceId);
			
			m_icon_sprite_tbl[(int)eIconSprChg.ticket_right_num].m_sprite_change_list[0].SetSprite(itm_temp.atlasNo-1);
			
			//持ち合わせ枚数
			int 					temp_item_num;
			
			string					temp_text;
			temp_text=string.Empty;
			
			List<
					qualanex.entity.UserItem
				> unit=TortezaMenuData.UserItemList;
				
			qualanex.entity.UserItem		user_itm;
			user_itm=unit.Find(i => i.itemId==itm_temp.id);
			
			if(user_itm!=null){
				temp_item_num=user_itm.quantity;
			}else{
				temp_item_num=0;
			}
			
			//桁数の制限
			m_text_tbl[(int)eTextTbl.right_ticket_num].SetText(
				NineMax(temp_item_num,3)
			);
			
			//文章作る
			temp_text=temp_text+itm_temp.name+"\n";
			temp_text=temp_text+ga_temp.itemPriceNumber.ToString();
			
			if(ga_temp.itemPriceNumber > 1){
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.mai);
				
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.tamaruto);
				temp_text=temp_text+"\n";
				
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.gacha);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.ga);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.hikemasu);
			}else{
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.mai);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.de);
				
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.gacha);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.ga);
				temp_text=temp_text+LanrarelTextTable.GetText(eTextTblYt.hikemasu);
			}
			
			
			m_text_tbl[(int)eTextTbl.right_ticket_summary].SetText(temp_text);
		}
	}
	
	
	
	//チケット説明の表示
	private void TicketPress(int no)
	{
		// no selects the summary panel in m_ticket_summary to open.
		m_ticket_summary[no].Open();
	}
	
	private void TicketRelease(int no)
	{
		// Closes the panel opened by TicketPress with the same index.
		m_ticket_summary[no].Close();
	}
	
	
	//桁数を超える数値は9で埋めて返す
	private string NineMax(int num,int keta)
	{
		// Numbers longer than keta characters become keta nines: 45 stays 45, and 1234 with keta 3
		// becomes 999. The minus sign counts as a character, so -12 stays but -123 becomes 999.
		string ret;
		
		ret=num.ToString();
		
		if(ret.Length > keta){
			ret=string.Empty;
			for(int i=0;i < keta;++i){
				ret+="9";
			}
			
		}
		
		
		return ret;
	}
	
	//--------------------------------------------------------------------------------
	//チュートリアル
	//--------------------------------------------------------------------------------
	private void SetTutorialObj(int no)
	{
		Vector3			temp_pos;
		Vector2			temp_size;
		bool			data_exists_flg;
		
		string			temp_mes;
		temp_mes=string.Empty;

		Dictionary<int,CsyTutorialData>	tdata;
		tdata=TortezaMenuData.TutorialData;
		
		// Steps below 99 are recorded as the current step; 99 is the value each case writes back
		// into m_tutorial_no.
		if(no < 99){
			m_check_tutorial_no=no;
		}
		
		
		//データがあるか
		if(tdata.Count > 0){
			data_exists_flg=true;
		}else{
			data_exists_flg=false;
		}
		
		switch(no){
			// Step 1 places the window from the C_3 data, shows the touch sign, enables screen
			// touch, and opens effects 0 and 3 at fixed positions.
			case 1:
			temp_pos=tdata[(int)eTutoId.C_3].WindowPos;
			temp_size=tdata[(int)eTutoId.C_3].WindowSize;
			
			
			Vector3			temp_pos_swap;
			temp_pos_swap=new Vector3(temp_pos.x,temp_pos.y,temp_pos.z);
			m_tutorial_window.SetPos(temp_pos_swap);
			
			m_tutorial_window.SetSize(temp_size.x,temp_size.y);
			
			m_tutorial_window.TouchSignShow();
			
		
			if(data_exists_flg){
				temp_mes=tdata[(int)eTutoId.C_3].Message;
			}
			
			m_tutorial_window.SetMessage(temp_mes);
			
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable(true,true);
			
			temp_pos_swap=new Vector3(-120,310,-550);
			m_tutorial_scr.SetPos(0,temp_pos_swap); 
			m_tutorial_scr.AeOpen(0,true,false);      
			
			temp_pos_swap=new Vector3(15,310,-550);
			m_tutorial_scr.SetPos(3,temp_pos_swap); 
			m_tutorial_scr.AeOpen(3,true,false);      
			
			m_tutorial_no=99;
			
			break;
			
			// Steps 3 and 10 switch to the C_4 window, hide effects 0 and 3 and the touch sign,
			// disable screen touch, open effects 1 and 2, and bring m_z_move_btn forward to z
			// -500.
			case 3:
			case 10:
				temp_pos=tdata[(int)eTutoId.C_4].WindowPos;
				temp_size=tdata[(int)eTutoId.C_4].WindowSize;
				
				//Enable_OFF
				m_tutorial_scr.SetEnable(0,false); 
				m_tutorial_scr.SetEnable(3,false); 
				
				m_tutorial_window.TouchSignHide();

				
				temp_pos_swap=new Vector3(temp_pos.x,temp_pos.y,temp_pos.z);
				m_tutorial_window.SetPos(temp_pos_swap);
				
				m_tutorial_window.SetSize(temp_size.x,temp_size.y);
				
				if(data_exists_flg){
					temp_mes=tdata[(int)eTutoId.C_4].Message;
				}
				
				m_tutorial_window.SetMessage(temp_mes);
				
				m_tutorial_window.Show();
				m_tutorial_scr.SetScreenTouchEnable(false,false);
				
				temp_pos_swap=new Vector3(-100,-400,-550);
				m_tutorial_scr.SetPos(1,temp_pos_swap); 
				m_tutorial_scr.AeOpen(1,true,false);      
				
				temp_pos_swap=new Vector3(0,0,-500);
				m_tutorial_scr.SetPos(2,temp_pos_swap);
				m_tutorial_scr.AeOpen(2,true,false);      
				
				
				temp_pos_swap=new Vector3(0,0,-500);
				m_z_move_btn.transform.localPosition=temp_pos_swap;
				
				m_tutorial_no=99;
				
				break;
				
			// Step 4 hides the window and effects 1 and 2, and returns m_z_move_btn to the origin.
			case 4:
				m_tutorial_window.Hide();
				
				//Enable_OFF
				m_tutorial_scr.SetEnable(1,false); 
				m_tutorial_scr.SetEnable(2,false); 
				
				//Z値をもとにもどす
				temp_pos_swap=new Vector3(0,0,0);
				m_z_move_btn.transform.localPosition=temp_pos_swap;
				
				m_tutorial_no=99;
				
				break;
				
			// Step 5 moves effect 1 to a new fixed position and opens it again.
			case 5:
				m_tutorial_scr.SetScreenTouchEnable(false,false);
				
				temp_pos_swap=new Vector3(-70,-135,-550);
				m_tutorial_scr.SetPos(1,temp_pos_swap);
				m_tutorial_scr.AeOpen(1,true,false);
				
				m_tutorial_no=99;
				
				break;
			// Step 6 only hides effect 1.
			case 6:
				m_tutorial_scr.SetEnable(1,false);
				
				m_tutorial_no=99;
				
				break;
			
				
			default:
				break;
		}
	}
	
}
