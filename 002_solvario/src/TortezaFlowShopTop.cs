/*
 * Drives the shop top screen: Init reads a table of next-flow numbers from the scene data, sets up
 * the optional tutorial overlay and web view, and shows two badge objects depending on held item
 * counts. The animation hooks open and close the panels and move m_mode through 2, 3, 6 and 7,
 * while Calc polls HitCheck each frame. HitCheck turns a main menu touch or a shop button press
 * (TouchButton) into a result, and Calc maps that result to m_next_flow_no and sets m_out_wait_flg
 * to leave. During the tutorial, m_check_tutorial_no records the last step shown, so
 * SetTutorialObj opens a hint on entry and closes it once a move is chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using qualanex.entity;

/// <summary>
/// ショップトップシーン制御
/// </summary>
public class TortezaFlowShopTop : TortezaFlowBase
{
	/// <summary>消す物タテ横幅・位置モーション</summary>
	public CguiBase m_in_out;
	/// <summary>消す物ボタンタッチ横幅・位置モーション</summary>
	public CguiBtnBase[] m_btn_base_tbl;
	/// <summary>ボタン横幅</summary>
	public GameObject[] m_btn_obj_tbl;
	/// <summary>アプリ内アイテム購入画面表示クラス</summary>
	public TortezaWebViewManager m_web_view;
	/// <summary>消す物</summary>
	public GameObject[] m_fuki_obj_tbl;

	/// <summary>
	/// Next flow numbers parsed from the scene data: indexes 0 to 5 answer main menu results, and
	/// index 6 plus a button number answers a shop button press.
	/// </summary>
	protected int[]		m_next_tbl;
	/// <summary>
	/// -1 until TouchButton stores a button number.
	/// </summary>
	private int			m_touch_no;
	private bool		m_touch_flg;

	// チュートリアル
	private enum eTutoId
	{
		/// <summary>
		/// Keys into TortezaMenuData.TutorialData for the window placement and text of the two shop
		/// hints.
		/// </summary>
		C_2		= 30020,
		D_1		= 40010,
	}
	private GameObject				m_tutorial_obj;
	private TortezaTutorial				m_tutorial_scr;
	/// <summary>
	/// m_tutorial_no holds the step requested and is set to 99 after a step runs;
	/// m_check_tutorial_no keeps the last step below 99, which decides whether a step is shown
	/// again.
	/// </summary>
	private int						m_tutorial_no;
	private int						m_check_tutorial_no;
	solvario.gui.CsyGUITutorialWindow	m_tutorial_window;
	private bool					m_tutorial_touch_stop_flg;

	/// <summary>
	/// True from opening the shop web view until Calc sees it closed.
	/// </summary>
	private bool					m_web_flg;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		base.Init();
		// 次シーン数値読み込み
		int hit_num = int.Parse( m_data_str_tbl[2] );
		if( hit_num > 0 )
		{
			m_next_tbl = new int[ hit_num ];
			for( int i = 0; i < hit_num; i++ )
			{
				int no;
				no = 0 + 3 + i;
				m_next_tbl[ i ] = int.Parse( m_data_str_tbl[ no ] );
			}
		}
		// チュートリアル生成
		if( TortezaMenuData.TutorialFlg == true )
		{
			// The overlay prefab is parented under this flow at its origin and starts with its
			// window and screen touch turned off until SetTutorialObj opens a step.
			Object prefab = Resources.Load( "TortezaTutorial", typeof( GameObject ) );
			m_tutorial_obj = Instantiate( prefab ) as GameObject;
			m_tutorial_obj.transform.parent = gameObject.transform;
			m_tutorial_obj.transform.localPosition = Vector3.zero;
			m_tutorial_scr = m_tutorial_obj.GetComponent<TortezaTutorial>();
			m_tutorial_scr.Init();
			m_tutorial_window = m_tutorial_scr.GetWindowScript();
			m_tutorial_window.Init();
			m_tutorial_scr.SetWindowEnable( false );
			m_tutorial_scr.SetScreenTouchEnable( false, false );

			int tutorial_chapter = TortezaMenuData.GetTutorialChapterNo();
			// Chapter 200 starts at step 0 and chapter 300 at step 10, the values InAnimeStartCalc
			// checks before opening steps 1 and 11.
			if( tutorial_chapter == 200 )
			{
				m_tutorial_no = 0;
				m_check_tutorial_no = 0;
			}
			else if( tutorial_chapter == 300 )
			{
				m_tutorial_no = 10;
				m_check_tutorial_no = 10;
			}
		}

		// アプリ内アイテムビュー
		m_web_view.SetCanvasParentFalse( true );
		m_web_view.SetAudio( m_audio_manager, m_audio_clip_tbl );
		m_web_flg = false;

		m_touch_no = -1;
		m_touch_flg = false;

		TortezaMenuData.ExtTopPageNo = 0;

		bool open_flg = false;

		//  【アイテム】ｘ２００　--> 　数量が０以上の場合　Ｐr×２００表示
		UserItem item;
		// Badge 0 shows when item 200 is held at all or item 300 is held five or more times
		// (quantity > 4); with 0 of item 200 and 5 of item 300 it shows.
		item = TortezaMenuData.UserItemList.Find( 
			delegate( UserItem i ){
				return i.itemId == 200;
			} 
		);
		if( item != null && item.quantity > 0 )
		{
			open_flg = true;
		}
		//  【アイテム】ｘ３００　--> 　数量が５以上の場合　Ｐr×３００表示
		item = TortezaMenuData.UserItemList.Find( 
			delegate( UserItem i ){
				return i.itemId == 300;
			} 
		);
		if( item != null && item.quantity > 4 )
		{
			open_flg = true;
		}
		m_fuki_obj_tbl[ 0 ].SetActive( open_flg );

		// Badge 1 uses the same rule with items 201 and 301.
		open_flg = false;
		//  【アイテム】ｘ２０１　--> 　数量が０以上の場合　Ｐｒガチャ×２００表示
		item = TortezaMenuData.UserItemList.Find( 
			delegate( UserItem i ){
				return i.itemId == 201;
			} 
		);
		if( item != null && item.quantity > 0 )
		{
			open_flg = true;
		}
		//  【アイテム】ｘ３０１　--> 　数量が５以上の場合　Ｐｒガチャ×３００表示
		item = TortezaMenuData.UserItemList.Find( 
			delegate( UserItem i ){
				return i.itemId == 301;
			} 
		);
		if( item != null && item.quantity > 4 )
		{
			open_flg = true;
		}
		m_fuki_obj_tbl[ 1 ].SetActive( open_flg );
	}

	/// <summary>
	/// インアニメ開始時計算
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		m_in_out.Open();

		for( int i = 0; i < m_btn_base_tbl.Length; i++ )
		{
			m_btn_base_tbl[ i ].Open();
		}

		if( TortezaMenuData.TutorialFlg == true )
		{
			int tutorial_chapter = TortezaMenuData.GetTutorialChapterNo();
			// Uses <= so a chapter under 200 also gets step 1, since both step fields start at 0.
			if( tutorial_chapter <= 200 )
			{
				if( m_check_tutorial_no == 0 )
				{
					m_tutorial_no = 1;
					SetTutorialObj( m_tutorial_no );
				}
			}
			else if( tutorial_chapter <= 300 )
			{
				if( m_check_tutorial_no == 10 )
				{
					m_tutorial_no = 11;
					SetTutorialObj( m_tutorial_no );
				}
			}
		}

		m_mode = 2;
	}

	/// <summary>
	/// インアニメ終了待ち計算
	/// </summary>
	protected override void InAnimeWaitCalc()
	{
		HitCheck();

		if( m_in_out.IsOpenPlaying() == false )
		{
			m_mode = 3;
		}
	}

	/// <summary>
	/// アウトアニメ開始時計算
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		m_in_out.Close();

		m_mode = 6;
		TitleClose();
	}

	/// <summary>
	/// アウトアニメ終了待ち計算
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		HitCheck();

		// Mode 7 is set only after both this screen's panel and the main menu have finished
		// closing.
		if( m_in_out.IsClosePlaying() == false
			&& m_main_menu.IsClosePlaying() == false
		)
		{
			m_mode = 7;
		}
	}

	/// <summary>
	/// 計算
	/// </summary>
	protected override void Calc()
	{
		int result;
		bool goto_flg = false;

		// Results 0 to 5 pick a menu entry through m_next_tbl, 9999 is the back button and does
		// nothing here, and any other value is used as a flow number itself.
		result = HitCheck();
		// チュートリアル
		if( TortezaMenuData.TutorialFlg == false )
		{
			// Outside the tutorial, TutorialWebView is called every frame and opens the shop guide
			// only while its shown flag is unset.
			TutorialWebView();

			if( m_web_flg && ( m_web_view.GetView() == false ) )
			{
				m_web_flg = false;
			}
		}

		if( result >= 0 )
		{
			const int menu_max = 6;
			if( result >= 0
				&& result < menu_max
			)
			{
				// A menu entry that points back to this flow is ignored, and menu entries do
				// nothing during the tutorial.
				if(	( TortezaMenuData.TutorialFlg == false )
					&& ( m_next_tbl[ result ] != m_this_flow_no )
				)
				{
					m_next_flow_no = m_next_tbl[ result ];
					goto_flg = true;
				}
			}
			else if( result == 9999 )
			{
				// 戻るボタン
			}
			else
			{
				if( TortezaMenuData.TutorialFlg == false )
				{
					m_next_flow_no = result;
					goto_flg = true;
				}
				else
				{
					// チュートリアル中
					if( result >= 100 )
					{
						m_next_flow_no = result;
						goto_flg = true;
					}
				}

				if( TortezaMenuData.TutorialFlg == true )
				{
					int tutorial_chapter = TortezaMenuData.GetTutorialChapterNo();
					if( goto_flg == true )
					{
						// Moving on closes the hint: step 2 after step 1 in chapter 200, step 12
						// after step 11 in chapter 300.
						if( tutorial_chapter == 200 )
						{
							if( m_check_tutorial_no <= 1 )
							{
								m_tutorial_no = 2;
								SetTutorialObj( m_tutorial_no );
							}
						}
						else if( tutorial_chapter == 300 )
						{
							if( m_check_tutorial_no <= 11 )
							{
								m_tutorial_no = 12;
								SetTutorialObj( m_tutorial_no );
							}
						}
					}
				}
			}

			if( goto_flg == true )
			{
				// Leaving is requested through m_out_wait_flg, with m_next_flow_no holding the
				// target.
				m_out_wait_flg = true;
			}
		}
	}

	/// <summary>
	/// ヒットチェック
	/// </summary>
	/// <returns>ヒットした場合、ヒット番号</returns>
	private int HitCheck()
	{
		int result = -1;

		// ----------メインアニメをひたすら押す処理------------
		const int hit_max = 7;
		for( int i = 0; i < hit_max; i++ )
		{
			int ret = m_main_btn_scr[ i ].GetHitNo();
			if( ret >= 0 )
			{
				result = ret;
				break;
			}
		}

		// The returned value is the main menu's touch result, replaced by m_next_tbl[6 +
		// m_touch_no] once TouchButton has set m_touch_flg; button 1 yields m_next_tbl[7], so the
		// table must hold at least 7 + m_touch_no entries.
		result = m_main_menu.GetTouchResult();

		if( m_touch_flg == true )
		{
			result = m_next_tbl[ 6 + m_touch_no ];
		}

		return result;
	}

	/// <summary>
	/// ボタンタッチ
	/// </summary>
	/// <param name="no">ボタン番号</param>
	private void TouchButton( int no )
	{
		// Records the press for HitCheck; button 0 also sets CardGachaPageFlg and any other button
		// clears it, then the OK sound plays.
		m_touch_no = no;

		m_touch_flg = true;

		if( no == 0 )
		{
			TortezaMenuData.CardGachaPageFlg = true;
		}
		else
		{
			TortezaMenuData.CardGachaPageFlg = false;
		}

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
	}

	/// <summary>
	/// チュートリアル制御
	/// </summary>
	private void SetTutorialObj( int no )
	{
		Vector3		pos;
		Vector2		win_size;
		string		message_str = string.Empty;

		Dictionary<int, solvario.CsyTutorialData>		tutorial_data = TortezaMenuData.TutorialData;

		// Only steps below 99 are remembered, so a step that ran is not reopened by the checks in
		// InAnimeStartCalc and Calc.
		if( no < 99 )
		{
			m_check_tutorial_no = no;
		}

		// The window text is read only when tutorial data exists; otherwise an empty message is
		// shown.
		bool init = (tutorial_data.Count > 0) ? true : false;
		switch( no )
		{
		case 1:
			pos			= tutorial_data[(int)eTutoId.C_2].WindowPos;
			win_size	= tutorial_data[(int)eTutoId.C_2].WindowSize;
			pos			= new Vector3( pos.x, pos.y, pos.z );
			m_tutorial_window.SetPos( pos );
			m_tutorial_window.SetSize( win_size.x, win_size.y );
			if( init == true )
			{
				message_str = tutorial_data[(int)eTutoId.C_2].Message;
			}
			m_tutorial_window.SetMessage( message_str );
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable( false, false );
			// Marker 1 goes to z -525, overlay 2 to z -500, and button 0 is moved to z -520.
			pos = new Vector3( 150, 165, -525 );
			m_tutorial_scr.SetPos( 1, pos );
			m_tutorial_scr.AeOpen( 1, true, false );
			pos = new Vector3( 0, 0, -500 );
			m_tutorial_scr.SetPos( 2, pos );
			m_tutorial_scr.AeOpen( 2, true, false );
			SetBtnPos( 0, -520 );
			m_tutorial_no = 99;
			break;
		case 2:
			// Step 2 hides the hint window and overlay and puts button 0 back at z 0.
			m_tutorial_window.Hide();
			m_tutorial_scr.SetEnable( 1, false );
			m_tutorial_scr.SetEnable( 2, false );
			SetBtnPos( 0, 0 );
			m_tutorial_no = 99;
			break;
		case 11:
			pos			= tutorial_data[(int)eTutoId.D_1].WindowPos;
			win_size	= tutorial_data[(int)eTutoId.D_1].WindowSize;
			pos			= new Vector3( pos.x, pos.y, pos.z );
			m_tutorial_window.SetPos( pos );
			m_tutorial_window.SetSize( win_size.x, win_size.y );
			if( init == true )
			{
				message_str = tutorial_data[(int)eTutoId.D_1].Message;
			}
			m_tutorial_window.SetMessage( message_str );
			m_tutorial_window.Show();
			m_tutorial_scr.SetScreenTouchEnable( false, false );
			// Step 11 matches step 1 with the D_1 text, the marker lower at y -155 and button 2
			// brought to z -520; step 12 undoes it.
			pos = new Vector3( 150, -155, -525 );
			m_tutorial_scr.SetPos( 1, pos );
			m_tutorial_scr.AeOpen( 1, true, false );
			pos = new Vector3( 0, 0, -500 );
			m_tutorial_scr.SetPos( 2, pos );
			m_tutorial_scr.AeOpen( 2, true, false );
			SetBtnPos( 2, -520 );
			m_tutorial_no = 99;
			break;
		case 12:
			m_tutorial_window.Hide();
			m_tutorial_scr.SetEnable( 1, false );
			m_tutorial_scr.SetEnable( 2, false );
			SetBtnPos( 2, 0 );
			m_tutorial_no = 99;
			break;
		}
	}

	public void SetBtnPos( int no, float z_pos )
	{
		// The button's x and y are reset to 0 along with the new z.
		Vector3 pos = new Vector3( 0, 0, z_pos );
		m_btn_obj_tbl[ no ].transform.localPosition = pos;
	}

	/// <summary>
	/// チュートリアルウェブビュー
	/// </summary>
	private void TutorialWebView()
	{
		string url;
		TortezaMenuData.eTutorialInitFlg init_no = TortezaMenuData.eTutorialInitFlg.shop;
		// When the shop guide has not been shown, opens its page with one close button, records it
		// with SetTutorialWebview and sets m_web_flg for Calc.
		bool check_flg = TortezaMenuData.GetTutorialWebview( init_no );
		if( check_flg == false )
		{
			url = TortezaMenuData.GetTutorialUrl( init_no );
			m_web_view.SetURL( url );
			m_web_view.SetButtonNum( 1, false );
			m_web_view.SetText( 0, fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.close ) );
			m_web_view.SetButtonClose( true );
			m_web_view.Open();
			TortezaMenuData.SetTutorialWebview( init_no );
			m_web_flg = true;
		}
	}
}
