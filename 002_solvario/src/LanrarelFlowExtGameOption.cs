//---------------------------------------------------------------------
// ゲームオプション画面
//---------------------------------------------------------------------
using UnityEngine;
using prironor.ui;
using talvanex;
using solvario;

//------------------------------------------------------------------------
/** ゲームオプション画面クラス
*/
//------------------------------------------------------------------------
public class LanrarelFlowExtGameOption : TortezaFlowBase {
	// 画面の状態 (TortezaFlowBase.m_mode)
	private static class eMode {
		/// <summary>
		/// Maps this screen's state names onto the base class mode constants stored in m_mode; WAIT
		/// is set only once OutAnimeWaitCalc finds the exit animation, and any wipe it waits for,
		/// finished.
		/// </summary>
		public const int INANIME	= MODE_IN_ANIME_WAIT;
		public const int OUTANIME	= MODE_OUT_ANIME_WAIT;
		public const int WAIT		= MODE_OUT_ANIME_END;
	}
	//------------------------------------------------------------------------
	/** メンバ変数
	*/
	//------------------------------------------------------------------------
	public CguiBase m_in_out = null;			// 進入退出クラス.
	/// <summary>
	/// Every entry is opened in InAnimeStartCalc together with m_in_out.
	/// </summary>
	public CguiBase[] m_base_tbl = null;		// アニメさせるもの.
	public Transform m_scroll_obj = null;		// スクロール部分.
	public BelvevexUIButtonAdvanced m_scroll_area = null;	// スクロール領域.
	/// <summary>
	/// Indexed by eBtnGroup values (TapSound, IconDire, PicutureMaking) in ButtonHit and
	/// InitSelectConf. Init also walks it row by row against the ten-row sprite_id_list, so it can
	/// hold at most ten entries.
	/// </summary>
	public TortezaSpriteChangeList[] m_sprite_change_tbl = null;	// スプライトチェンジテーブル.
	public Transform m_scroll_bar = null;		// スクロールバー.
	/// <summary>
	/// One clone of m_base_btn is placed under each parent. Init's texture and grouping tables
	/// assume 28 parents, ordered group by group as in eBtnGroup.
	/// </summary>
	public GameObject[] m_btn_parent_tbl = null;	// ボタン親.
	public GameObject m_base_btn = null;			// ボタンの基礎となるオブジェクト.
	/// <summary>
	/// Init turns auto delete off; Calc closes the dialog itself after reading a yes or no result.
	/// </summary>
	public TortezaDialogManager m_dialog_manager = null;	// ダイアログマネージャー.

	// 見た目のスクロール領域とタッチ領域が違うため別々に設定.
	public float m_scroll_obj_height;		// スクロール部の高さ（見た目）.
	/// <summary>
	/// The scroll bar travels from +m_scroll_half_dist (content at 0) to -m_scroll_half_dist
	/// (content at m_scroll_obj_height).
	/// </summary>
	public float m_scroll_half_dist;		// スクロールバーの半分の長さ.

	//------------------------------------------------------------------------
	/** プライベート
	*/
	//------------------------------------------------------------------------
	private CguiBtnBase[]							m_btn_base_tbl			= null;	// ボタンベーステーブル.
	/// <summary>
	/// These per-button tables are parallel and indexed by the flat button number 0 to 27 that the
	/// handlers receive.
	/// </summary>
	private prironor.ui.BelvevexUIButtonAdvanced[]				m_ui_btn_tbl			= null;	// ボタンテーブル.
	private TortezaSpriteChangeList[]					m_btn_sprite_tbl		= null;	// スプライトテーブル.
	private GameObject[]							m_btn_obj_tbl			= null;	// ボタンオブジェクトテーブル.
	private string									m_support_id			= null;	// サポートID.
	/// <summary>
	/// Filled from m_data_str_tbl in Init. Entries 0 to 5 are the flows for HitCheck results 0 to
	/// 5, and entry 6 is the flow opened through the custom button's dialog.
	/// </summary>
	private int[]									m_next_tbl				= null;	// ボタン遷移先.
	/// <summary>
	/// Holds an eDialogID value while a dialog is open, and -1 otherwise.
	/// </summary>
	private int										m_dialog_id				= -1;	// ダイアログごとのID.
	private bool									m_open_f				= false;	// 開閉状態判別.
	private LanrarelBtnGroup[]							m_btn_group_tbl			= null;	// ボタングループ.
	/// <summary>
	/// Button count per group in eBtnGroup order; GetSelectBtnNo, GetSelectBtnLine and GetBtnNo all
	/// walk this table to convert flat numbers.
	/// </summary>
	private int[]									m_btn_cnt_tbl			= null;	// グループごとのボタン数.
	/// <summary>
	/// During a drag this is the pointer's world position in the current frame, while m_end_pos is
	/// the position where the content was last moved.
	/// </summary>
	private Vector3									m_start_pos				= Vector3.zero;	// 押された座標.
	private Vector3									m_end_pos				= Vector3.zero;	// 離された座標.
	/// <summary>
	/// Vertical drag distance per frame; it is kept after release and decays in Calc as the flick
	/// speed.
	/// </summary>
	private float									m_move_pos				= 0.0f;	// 移動量.
	private bool									m_scroll_init			= false;// 初期化フラグ（スクロール用）.
	private bool									m_scroll				= false;// スクロールフラグ.
	/// <summary>
	/// Sums drag offsets before scrolling begins; content only moves once its magnitude exceeds 10.
	/// </summary>
	private float									m_scroll_delay			= 0.0f;	// スクロールが抜けていくのを防ぐ用.
	/// <summary>
	/// Effect component per flat button; Press, Release and the dialog results play animations on
	/// it.
	/// </summary>
	private LanrarelButtonEffect[]						m_btn_ef_tbl			= null;
	/// <summary>
	/// Set by ButtonHit so that the Release following a click skips its OffWait effect.
	/// </summary>
	private bool									m_btn_fix				= false;
	/// <summary>
	/// While true, Calc only polls the dialog result and returns early.
	/// </summary>
	private bool									m_dialog_f				= false;
	/// <summary>
	/// Six offsets per PicutureMaking pattern; pattern p uses indices p*6 to p*6+5.
	/// </summary>
	private Vector3[]								m_custom_btn_pos_tbl	= null;	// オフセットテーブル.
	/// <summary>
	/// Selected button index inside each group, indexed by eBtnGroup; SetConf saves it.
	/// </summary>
	private int[]									m_select_tbl			= null;	// 選択状態テーブル.

	//------------------------------------------------------------------------
	/** ボタングループ
	*/
	//------------------------------------------------------------------------
	private enum eBtnGroup {
		/// <summary>
		/// Member order fixes both m_btn_cnt_tbl and the flat button numbering; groups start at
		/// flat numbers 0, 3, 6, 9, 11, 13, 15, 17, 19, 21 and 26.
		/// </summary>
		Speed_Live = 0,
		Speed_Rhythm,
		IconDesign_Live,
		IconDesign_Rhythm,
		SkillCutin_Live,
		SkillCutin_Rhythm,
		Coll,
		TapSound,
		IconDire,
		PicutureMaking,
		IconCustom,
		/// <summary>
		/// Equals 11, the loop bound in the index helpers, which matches the length of
		/// m_btn_cnt_tbl.
		/// </summary>
		Max,
	}

	// ボタンの形に関する配列.
	private enum eBtnTexID {
		/// <summary>
		/// The int value of a member is passed to SetSprite on each of a button's three sprite
		/// change entries, so the order selects sprites by position.
		/// </summary>
		On = 0,	// オン.
		Off,	// オフ.
		All,	// すべて.
		Oshi,	// おしげ.
		x1,		// 通常.
		x15,	// 1.5倍.
		x2,		// 2倍.
		Pattern1,	// パターン1.
		Pattern2,	// パターン2.
		Pattern3,	// パターン3.
		Default,	// デフォルト.
		Left,		// 左.
		Invisible,	// 見えない.
		LeftUnder,	// タップ時に左下に表示される.
		Sound,		// おと.
		Mute,		// むおん.
		RightToLeft,	// 右から左.
		LeftToRight,	// 左から右.
		Custom,	// カスタム.
		Reset,	// リセット.
		Visible, // 見える
		Pattern4, // パターン4
		Pattern5, // パターン5
		Max,
	}

	// ダイアログID.
	private enum eDialogID {
		/// <summary>
		/// Only CustomIn and Reset are opened and handled by this class.
		/// </summary>
		CustomIn = 0,
		Reset,
		CustomCheck,
		CustomCheck2,
		CustomMiss,
	}

	//------------------------------------------------------------------------
	/** 初期化
	*/
	//------------------------------------------------------------------------
	public override void Init()
	{
		base.Init ();

		m_wipe_auto_cancel_flg = true;

		// On return from a detail screen (OutAnimeWaitCalc sets GameOption before going to the
		// custom flow), the wipe sits at z -600, the same position used when leaving for that
		// flow.
		if( TortezaMenuData.GetDetailPrevMode() != TortezaMenuData.eDetailPrev.None ) {
			m_wipe_manager.SetPos( new Vector3( 0.0f, 0.0f, -600.0f ) );
		}

		// Index 2 holds the flow count and the flows follow from index 3. If the count is 0 the
		// table stays null, and Calc and the exit methods read up to entry 6, so at least 7
		// entries are expected.
		int len = int.Parse( m_data_str_tbl[ 2 ] );

		if( len > 0 ) {
			m_next_tbl = new int[ len ];	// 次へのテーブル確保

			for( int i = 0; i < len; i++ ) {
				m_next_tbl[ i ] = int.Parse( m_data_str_tbl[ 3 + i ] );
			}
		}
		// Row i gives the sprite ids applied to entries 0 to n-1 of m_sprite_change_tbl[i].
		int[][] sprite_id_list = new int[][] {
			new int[]{ 3, 1 },	// 楽曲初速.
			new int[]{ 4, 2 },	// リズム初速.
			new int[]{ 3, 1 },	// 楽曲デザイン.
			new int[]{ 4, 2 },	// リズムデザイン.
			new int[]{ 3, 1 },	// 楽曲カットイン.
			new int[]{ 4, 2 },	// リズムカットイン.
			new int[]{ 4, 2 },
			new int[]{ 0, 0 },	// 手拍子.
			new int[]{ 0 },	// ノーツ表示方向.
			new int[]{ 0 },	// カスタムノーツ.
		};
		// ボタン生成.
		m_btn_obj_tbl = new GameObject[ m_btn_parent_tbl.Length ];
		for( int i = 0; i < m_btn_parent_tbl.Length; i++ ) {
			GameObject tmp_btn = Instantiate( m_base_btn );
			// Parenting first and then resetting local position and scale places each clone at its
			// parent's origin at unit scale.
			tmp_btn.transform.parent = m_btn_parent_tbl[ i ].transform;
			tmp_btn.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			tmp_btn.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			m_btn_obj_tbl[ i ] = tmp_btn;
		}
		// 各ブロックの個数分、ボタンの絵を変える.
		for( int i = 0; i < m_sprite_change_tbl.Length; i++ ) {
			for( int j = 0; j < sprite_id_list[ i ].Length; j++ ) {
				m_sprite_change_tbl[ i ].m_sprite_change_list[ j ].SetSprite( sprite_id_list[ i ][ j ] );
			}
		}
		m_btn_base_tbl = new CguiBtnBase[ m_btn_obj_tbl.Length ];
		m_ui_btn_tbl = new prironor.ui.BelvevexUIButtonAdvanced[ m_btn_obj_tbl.Length ];
		m_btn_sprite_tbl = new TortezaSpriteChangeList[ m_btn_obj_tbl.Length ];
		m_btn_ef_tbl = new LanrarelButtonEffect[ m_btn_obj_tbl.Length ];
		// グループ化する.
		m_btn_cnt_tbl = new int[] { 3, 3, 3, 2, 2, 2, 2, 2, 2, 5, 2 };
		m_select_tbl = new int[ m_btn_cnt_tbl.Length ];
		// Flat, in group order: the texture for every button, for example entries 21 to 25 are the
		// five PicutureMaking patterns.
		eBtnTexID[] btn_tex_id_tbl = { 
			eBtnTexID.x1,		eBtnTexID.x15,		eBtnTexID.x2,
			eBtnTexID.x1,		eBtnTexID.x15,		eBtnTexID.x2,
			eBtnTexID.Pattern1,	eBtnTexID.Pattern2,	eBtnTexID.Pattern3,
			eBtnTexID.Pattern1,	eBtnTexID.Pattern2,
			eBtnTexID.Visible,	eBtnTexID.Invisible,
			eBtnTexID.Visible,	eBtnTexID.Invisible,
			eBtnTexID.Visible,	eBtnTexID.Invisible,
			eBtnTexID.Sound,	eBtnTexID.Mute,
			eBtnTexID.RightToLeft,	eBtnTexID.LeftToRight,
			eBtnTexID.Pattern1, eBtnTexID.Pattern2, eBtnTexID.Pattern3, eBtnTexID.Pattern4, eBtnTexID.Pattern5, 
			eBtnTexID.Custom, eBtnTexID.Reset,
		};
		m_btn_group_tbl = new LanrarelBtnGroup[ m_btn_cnt_tbl.Length ];
		for( int i = 0; i < m_btn_obj_tbl.Length; i++ ) {
			m_btn_base_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent<CguiBtnBase>();
			m_btn_sprite_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent<TortezaSpriteChangeList>();
			m_ui_btn_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent<BelvevexUIButtonAdvanced>();
			m_btn_ef_tbl[ i ] = m_btn_obj_tbl[ i ].GetComponent<LanrarelButtonEffect>();
			// Each button passes its flat number i to the click, release and press handlers. PRESS
			// also calls ScrollStart, so a drag begun on a button scrolls the list.
			m_ui_btn_tbl[ i ].AddInputDelegate<int>( eEventType.CLICK, ButtonHit, i );
			m_ui_btn_tbl[ i ].AddInputDelegate<int>( eEventType.RELEASE, Release, i );
			m_ui_btn_tbl[ i ].AddInputDelegate<int>( eEventType.PRESS, Press, i );
			m_ui_btn_tbl[ i ].AddInputDelegate( eEventType.PRESS, ScrollStart );
			// The same texture id is set on all three sprite change entries of the button.
			m_btn_sprite_tbl[ i ].m_sprite_change_list[ 0 ].SetSprite( (int)btn_tex_id_tbl[ i ] );
			m_btn_sprite_tbl[ i ].m_sprite_change_list[ 1 ].SetSprite( (int)btn_tex_id_tbl[ i ] );
			m_btn_sprite_tbl[ i ].m_sprite_change_list[ 2 ].SetSprite( (int)btn_tex_id_tbl[ i ] );
		}
		// A press on the touch area outside the buttons also starts scrolling.
		m_scroll_area.AddInputDelegate( eEventType.PRESS, ScrollStart );

		// count walks the flat numbers so group i takes the next m_btn_cnt_tbl[i] buttons; for
		// example group 9 gets buttons 21 to 25.
		int count = 0;
		// グループ化している.
		for( int i = 0; i < m_btn_cnt_tbl.Length; i++ ) {
			m_btn_group_tbl[ i ] = gameObject.AddComponent<LanrarelBtnGroup>();
			m_btn_group_tbl[ i ].m_btn_obj_tbl = new GameObject[ m_btn_cnt_tbl[ i ] ];
			for( int j = 0; j < m_btn_cnt_tbl[ i ]; j++ ) {
				m_btn_group_tbl[ i ].m_btn_obj_tbl[ j ] = m_btn_obj_tbl[ count ];
				count++;
			}
			// Only the Custom/Reset group gets m_select_enable false; its presses open dialogs,
			// and SetConf never reads m_select_tbl[IconCustom].
			if( i == (int)eBtnGroup.IconCustom ) {
				m_btn_group_tbl[ i ].m_select_enable = false;
			}
		}

		m_start_pos = Vector3.zero;
		m_end_pos = Vector3.zero;
		m_scroll_init = false;

		m_scroll_bar.localPosition.Set( 0.0f, -m_scroll_half_dist, -1.0f );
		m_btn_fix = false;
		// Runs after m_select_tbl and the groups exist; InAnimeStartCalc later passes each
		// m_select_tbl value to its group's Init.
		InitSelectConf();

		m_dialog_manager.SetAutoDeleteFlg( false );
		m_dialog_manager.SetAudioManager( m_audio_manager );
		m_dialog_manager.SetAudioClipTbl( m_audio_clip_tbl );
	}

	//------------------------------------------------------------------------
	/** 進入開始演算
	*/
	//------------------------------------------------------------------------
	protected override void InAnimeStartCalc()
	{
		// フローがオプションではない場合はワイプアウト実行.
		if( m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim || 
			TortezaMenuData.GetDetailPrevMode() != TortezaMenuData.eDetailPrev.None ) {
			// Plays the wipe out if the wipe is still in its in-animation or when coming back from
			// a detail screen.
			m_wipe_manager.WipeOutPlay();
		}

		// Coming back from a detail screen, the main menu parts are turned back on.
		if( TortezaMenuData.GetDetailPrevMode() != TortezaMenuData.eDetailPrev.None ) {
			m_main_menu.TopMenuEnable( true );
			m_main_menu.BottomMenuEnable( true );
			m_main_menu.SetTitleBarEnable( true );
			m_main_menu.CommonBgEnable( true );
			for( int i = 0; i < m_main_menu.m_black_tbl.Length; i++ ) {
				m_main_menu.m_black_tbl[ i ].SetActive( true );
			}
		}

		if( m_btn_base_tbl != null ) {
			for( int i = 0; i < m_btn_base_tbl.Length; i++ ) {
				m_btn_base_tbl[ i ].Open();
			}
		}
		for( int i = 0; i < m_select_tbl.Length; i++ ) {
			// Restores each group's highlighted button from the saved selection.
			m_btn_group_tbl[ i ].Init( m_select_tbl[ i ] );
		}
		for( int i = 0; i < m_base_tbl.Length; i++ ) {
			m_base_tbl[ i ].Open();
		}
		m_in_out.Open();
		m_mode = eMode.INANIME;
	}

	//------------------------------------------------------------------------
	/** 通常処理演算
	*/
	//------------------------------------------------------------------------
	protected override void Calc()
	{
		// ダイアログ表示時の処理.
		if( m_dialog_f == true ) {
			// 「決定」押下時の動作.
			if( m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_YES ) {
				// ダイアログIDごとに実行処理を分岐させる.
				if( m_dialog_id == (int)eDialogID.CustomIn ) {
					// The guard keeps repeated frames from setting the exit again.
					// GetBtnNo(IconCustom, 0) is flat button 26.
					if( m_out_wait_flg == false ) {
						m_next_flow_no = m_next_tbl[ 6 ];
						m_out_wait_flg = true;
						m_btn_ef_tbl[ GetBtnNo( (int)eBtnGroup.IconCustom, 0 ) ].PlayAe( LanrarelButtonEffect.eAeType.OffAe );
					}
				}
				else if( m_dialog_id == (int)eDialogID.Reset ) {
					// Offsets are zeroed before SetConf so the cleared pattern is what gets saved.
					CustomBtnPosReset();
					SetConf();
					m_btn_ef_tbl[ GetBtnNo( (int)eBtnGroup.IconCustom, 1 ) ].PlayAe( LanrarelButtonEffect.eAeType.OffAe );
				}
				// Both result branches close the dialog and clear the dialog state, whatever the
				// ID.
				m_dialog_manager.Close();
				m_dialog_f = false;
				m_dialog_id = -1;
			}
			// 「キャンセル」押下時の動作.
			if( m_dialog_manager.GetTouchResult() == TortezaDialogManager.C_NO ) {
				if( m_dialog_id == (int)eDialogID.CustomIn ) {
					m_btn_ef_tbl[ GetBtnNo( (int)eBtnGroup.IconCustom, 0 ) ].PlayAe( LanrarelButtonEffect.eAeType.OffAe );
				}
				else if( m_dialog_id == (int)eDialogID.Reset ) {
					m_btn_ef_tbl[ GetBtnNo( (int)eBtnGroup.IconCustom, 1 ) ].PlayAe( LanrarelButtonEffect.eAeType.OffAe );
				}
				m_dialog_manager.Close();
				m_dialog_f = false;
				m_dialog_id = -1;
			}
			// Returning here stops scrolling and hit detection while a dialog is shown.
			return;
		}
		// スクロール処理.
		if( m_scroll == true && Input.GetMouseButton( 0 ) ) {
			// 保存していたデータに映し替える.
			m_start_pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
			// 最初のみ初期化.
			if( m_scroll_init == false ) {
				// On the first frame of a drag the anchor equals the current point, so the first
				// offset is 0.
				m_scroll_init = true;
				m_end_pos = m_start_pos;
				m_scroll_delay = 0.0f;
			}
			// 差を取る.
			m_move_pos = m_end_pos.y - m_start_pos.y;
			// 少し動かしてからスクロールを開始.（数値は適当）.
			if( Mathf.Abs( m_scroll_delay ) > 10.0f ) {
				// Content y is clamped to 0..m_scroll_obj_height. For example y 100 with the
				// finger moved up 30 gives m_move_pos -30 and a new y of 130.
				Vector3 scroll_vec = m_scroll_obj.localPosition;
				if( scroll_vec.y - m_move_pos < 0.0f ) {
					m_scroll_obj.localPosition = new Vector3( scroll_vec.x, 0, scroll_vec.z );
				}
				else if( scroll_vec.y - m_move_pos > m_scroll_obj_height ) {
					m_scroll_obj.localPosition = new Vector3( scroll_vec.x, m_scroll_obj_height, scroll_vec.z );
				}
				else {
					m_scroll_obj.localPosition = new Vector3( scroll_vec.x, scroll_vec.y - m_move_pos, scroll_vec.z );
				}
				// Re-anchoring makes the next frame's offset only the new movement.
				m_end_pos = m_start_pos;
			}
			else {
				// Before the threshold the anchor is not moved, so each frame adds the whole
				// offset since the press. Holding 4 units away for three frames gives 12 and
				// passes 10.
				m_scroll_delay += m_move_pos;
			}
		}
		// Release ends the drag but keeps m_move_pos for the flick below.
		if( Input.GetMouseButtonUp( 0 ) ) {
			m_scroll_init = false;
			m_scroll = false;
		}

		// フリック処理.
		if( Mathf.Abs( m_move_pos ) > 0 && m_scroll == false ) {
			// Decays by 3*deltaTime each frame. At 60 fps that is 5%, so 2.0 becomes 1.9 and then
			// 1.805, until it drops below 0.1 and is zeroed.
			m_move_pos -= m_move_pos * 3.0f * Time.deltaTime;
			Vector3 scroll_vec = m_scroll_obj.localPosition;
			if( Mathf.Abs( m_move_pos ) < 0.1f ) {
				m_move_pos = 0.0f;
			}
			else if( scroll_vec.y - m_move_pos < 0.0f ) {
				m_scroll_obj.localPosition = new Vector3( scroll_vec.x, 0, scroll_vec.z );
			}
			else if( scroll_vec.y - m_move_pos > m_scroll_obj_height ) {
				m_scroll_obj.localPosition = new Vector3( scroll_vec.x, m_scroll_obj_height, scroll_vec.z );
			}
			else {
				m_scroll_obj.localPosition = new Vector3( scroll_vec.x, scroll_vec.y - m_move_pos, scroll_vec.z );
			}
		}

		// Maps content y to bar y. With height 1000 and half distance 200: y 0 gives 200, y 500
		// gives 0 and y 1000 gives -200.
		m_scroll_bar.localPosition = new Vector3( 0.0f, -( ( m_scroll_obj.localPosition.y / m_scroll_obj_height ) * ( m_scroll_half_dist * 2.0f ) - m_scroll_half_dist ), -1.0f );

		// ボタン当たり判定.
		int hit = HitCheck();
		// Hits are ignored once an exit is pending.
		if( hit >= 0 && m_out_wait_flg == false ) {
			bool is_next = false;
			// Hits 0 to 5 look up m_next_tbl and 9999 returns to the previous flow; any other
			// value does nothing.
			if( hit >= 0 && hit <= 5 ) {
				// 同じ画面は動かない.
				if( m_next_tbl[ hit ] != m_this_flow_no ) {
					m_next_flow_no = m_next_tbl[ hit ];
					is_next = true;
				}
			}
			else if( hit == 9999 ) {
				m_next_flow_no = m_prev_flow_no;
				is_next = true;
			}
			if( is_next == true ) {
				m_out_wait_flg = true;
			}
		}
	}
	//------------------------------------------------------------------------
	/** 退出開始演算
	*/
	//------------------------------------------------------------------------
	protected override void OutAnimeStartCalc()
	{
		if( m_in_out != null ) {
			bool all_sctrl_end = true;
			// The exit waits until no button reports IsFixAnim; it is checked again each call
			// until then.
			for( int i = 0; i < m_btn_base_tbl.Length; i++ ) {
				if( m_btn_base_tbl[ i ].IsFixAnim() == true ) {
					all_sctrl_end = false;
				}
			}
			if( all_sctrl_end == true ) {
				// Integer division makes m_next_flow_no / 100 == 1 cover 100 to 199. These flows,
				// and 10 to 14, wipe in from the wipe's default position.
				if( m_next_flow_no == 10 ||
					m_next_flow_no == 11 ||
					m_next_flow_no / 100 == 1 || // サポートID表示系
					m_next_flow_no == 12 ||	// モーション確認
					m_next_flow_no == 13 || // スキル確認
					m_next_flow_no == 14 ) {// 共通マニュアル
					m_wipe_manager.SetPos( m_wipe_manager.GetDefPos() );
					m_wipe_manager.SetWipeInEnable( true );
					m_wipe_manager.WipeInPlay();
				}
				else if( m_next_flow_no == m_next_tbl[ 6 ] ) {
					m_wipe_manager.SetPos( new Vector3( 0.0f, 0.0f, -600.0f ) );
					m_wipe_manager.SetWipeInEnable( true );
					m_wipe_manager.WipeInPlay();
				}
				// タイトル表示無し.
				TitleClose();
				// Once the exit has started, m_mode changes so this method does not run again.
				m_in_out.Close();
				m_mode = eMode.OUTANIME;
			}
		}
	}
	//------------------------------------------------------------------------
	/** 退出演算待機
	*/
	//------------------------------------------------------------------------
	protected override void OutAnimeWaitCalc()
	{
		if( m_in_out != null ) {
			// Waits until the in/out animation reports state non.
			if( m_in_out.state == eGuiState.non ) {
				// カスタム画面に行く場合.
				if( m_next_flow_no == m_next_tbl[ 6 ] ) {
					// Recorded so that Init and InAnimeStartCalc take the detail-return path when
					// this screen opens again.
					TortezaMenuData.SetDetailPrevMode( TortezaMenuData.eDetailPrev.GameOption );
					// ワイプ終了済の場合、画面の向きを変える.
					if( m_wipe_manager.IsWipeAnime() == false ) {
						if( m_select_tbl[ (int)eBtnGroup.PicutureMaking ] < 2 ){
							Screen.orientation = ScreenOrientation.Portrait;
						}
						else{
							Screen.orientation = ScreenOrientation.LandscapeLeft;
						}
						m_mode = eMode.WAIT;
					}
				}
				else{
					m_mode = eMode.WAIT;
				}
			}
		}
		else {
			// With no m_in_out there is nothing to wait for, so the exit ends at once.
			m_mode = eMode.WAIT;
		}
	}

	//------------------------------------------------------------------------
	/** 当たり判定
	*/
	//------------------------------------------------------------------------
	private int HitCheck()
	{
		int hit = -1;

		// Checks the first 7 main buttons and returns the first hit number found, or -1 if none is
		// hit.
		for( int i = 0; i < 7; i++ ) {
			int set_hit = m_main_btn_scr[ i ].GetHitNo();
			if( set_hit >= 0 ) {
				hit = set_hit;
				break;
			}
		}

		return hit;
	}

	//------------------------------------------------------------------------
	/** ボタン押下
	*/
	//------------------------------------------------------------------------
	private void ButtonHit( int no )
	{
		// 押したことを記録。スクロール処理が多いためリリースが取れない恐れがある.
		m_btn_fix = true;
		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

		// 押された時の処理.
		int btn_group_no = GetSelectBtnLine( no );
		// Flat number to group and index, for example 22 gives group 9 (PicutureMaking) and index
		// 1.
		m_btn_group_tbl[ btn_group_no ].SetPushNo( GetSelectBtnNo( no ) );
		m_select_tbl[ btn_group_no ] = GetSelectBtnNo( no );
		switch( btn_group_no ) {

			// 楽曲デザインが決まったら絵を変える.
		case (int)eBtnGroup.IconDesign_Live:
			// The TapSound block's two sprites follow the IconDesign_Live selection.
			m_sprite_change_tbl[ (int)eBtnGroup.TapSound ].m_sprite_change_list[ 0 ].SetSprite( m_btn_group_tbl[ btn_group_no].GetSelectBtnNo() );
			m_sprite_change_tbl[ (int)eBtnGroup.TapSound ].m_sprite_change_list[ 1 ].SetSprite( m_btn_group_tbl[ btn_group_no].GetSelectBtnNo() );
			break;

			// リズムデザインが決まったら絵を変える.
		case (int)eBtnGroup.IconDesign_Rhythm:
			// The IconDire block's sprite follows the IconDesign_Rhythm selection.
			m_sprite_change_tbl[ (int)eBtnGroup.IconDire ].m_sprite_change_list[ 0 ].SetSprite( m_btn_group_tbl[ btn_group_no].GetSelectBtnNo() );
			break;

			// パターンが決まったら絵を変える.
		case (int)eBtnGroup.PicutureMaking:
			// The pattern preview sprite follows the selected PicutureMaking pattern.
			m_sprite_change_tbl[ (int)eBtnGroup.PicutureMaking ].m_sprite_change_list[ 0 ].SetSprite( m_btn_group_tbl[ btn_group_no].GetSelectBtnNo() );
			break;
			// カスタムノーツ編のボタン押下.
		case (int)eBtnGroup.IconCustom:
			// カスタムなら次へ.
			if( m_btn_group_tbl[ btn_group_no].GetSelectBtnNo() == 0 ) {
				// Index 0 (Custom) asks for confirmation; a yes in Calc leaves for m_next_tbl[6].
				m_dialog_manager.SetDialogType( (int)TortezaDialogManager.eDialogType.two );
				m_dialog_manager.SetButtonType( (int)TortezaDialogManager.eButtonType.horizontal );
				m_dialog_manager.SetTitle( 0 );
				m_dialog_manager.SetButtonTex( 0, 1 );
				m_dialog_manager.SetButtonTex( 1, 2 );
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText( talvanex.LanrarelTextTable.GetText(  talvanex.eTextTblYt.move_custom_flow ) );
				m_dialog_manager.Open();
				m_dialog_f = true;
				m_dialog_id = (int)eDialogID.CustomIn;
			}
			// リセットならダイアログを出す.
			else if( m_btn_group_tbl[ btn_group_no ].GetSelectBtnNo() == 1 ) {
				// Index 1 (Reset) asks for confirmation; a yes in Calc zeroes the current
				// pattern's offsets.
				m_dialog_manager.SetDialogType( (int)TortezaDialogManager.eDialogType.one );
				m_dialog_manager.SetButtonType( (int)TortezaDialogManager.eButtonType.horizontal );
				m_dialog_manager.SetTitle( 0 );
				m_dialog_manager.SetButtonTex( 0, 1 );
				m_dialog_manager.SetButtonTex( 1, 2 );
				m_dialog_manager.SetTextCanvasParentFalse(true);
				m_dialog_manager.SetText( LanrarelTextTable.GetText( eTextTblYt.costom_reset ) );
				m_dialog_manager.Open();
				m_dialog_f = true;
				m_dialog_id = (int)eDialogID.Reset;
			}
			break;

		default:
			break;
		}
		// Every press saves all settings at once, the custom group included.
		SetConf();
	}
	//------------------------------------------------------------------------
	/** 選択ボタンの番号取得
	*/
	//------------------------------------------------------------------------
	private int GetSelectBtnNo( int no )
	{
		// Walks the groups counting flat numbers and returns the index inside the group; gives -1
		// for negative numbers or numbers of 28 and above.
		int btn_no = 0;
		for( int i = 0; i < (int)eBtnGroup.Max; i++ ) {
			for( int j = 0; j < m_btn_cnt_tbl[ i ]; j++ ) {
				if( btn_no == no ) {
					return j;
				}
				btn_no++;
			}
		}
		return -1;
	}

	//------------------------------------------------------------------------
	/** 選択ボタンの列（種類）取得
	*/
	//------------------------------------------------------------------------
	private int GetSelectBtnLine( int no )
	{
		// Same walk as GetSelectBtnNo, but returns the group instead; -1 when out of range.
		int btn_no = 0;
		for( int i = 0; i < (int)eBtnGroup.Max; i++ ) {
			for( int j = 0; j < m_btn_cnt_tbl[ i ]; j++ ) {
				if( btn_no == no ) {
					return i;
				}
				btn_no++;
			}
		}
		return -1;
	}

	//------------------------------------------------------------------------
	/** ボタンNo取得
	*/
	//------------------------------------------------------------------------
	private int GetBtnNo( int line, int no)
	{
		// Inverse of the two helpers above, for example GetBtnNo(IconCustom, 1) gives 27. Returns
		// -1 for a pair that does not exist.
		int count = 0;
		for( int i = 0; i < (int)eBtnGroup.Max; i++ ) {
			for( int j = 0; j < m_btn_cnt_tbl[ i ]; j++ ) {
				if( i == line && j == no ) {
					return count;
				}
				count++;
			}
		}
		return -1;
	}

	//------------------------------------------------------------------------
	/** プレス
	*/
	//------------------------------------------------------------------------
	private void Press( int no )
	{
		// Plays the pressed-state effect on the touched button.
		m_btn_ef_tbl[ no ].PlayAe( LanrarelButtonEffect.eAeType.OffSelect );
	}
	//------------------------------------------------------------------------
	/** リリース
	*/
	//------------------------------------------------------------------------
	private void Release( int no )
	{
		// After a click, ButtonHit has set m_btn_fix, so the flag is only consumed. A release
		// without a click plays OffWait instead.
		if( m_btn_fix == true ) {
			m_btn_fix = false;
		}
		else {
			m_btn_ef_tbl[ no ].PlayAe( LanrarelButtonEffect.eAeType.OffWait );
		}
	}
	//------------------------------------------------------------------------
	/** スクロール開始
	*/
	//------------------------------------------------------------------------
	private void ScrollStart()
	{
		// Cleared only by a mouse-up in Calc, not by the release delegate.
		m_scroll = true;
	}
	//------------------------------------------------------------------------
	/** 選択状態をボタンに反映
	*/
	//------------------------------------------------------------------------
	private void InitSelectConf()
	{
		CsyGameSettings game_conf = TortezaMenuData.GetGameOption();

		// The two speeds come from their own getters, the other values from the settings object.
		m_select_tbl[ (int)eBtnGroup.Speed_Live ] = TortezaMenuData.GetGameOptionIconSpeedLive();
		m_select_tbl[ (int)eBtnGroup.Speed_Rhythm ] = TortezaMenuData.GetGameOptionIconSpeedRhythm();
		m_select_tbl[ (int)eBtnGroup.IconDesign_Live ] = game_conf.IconDesignLive;
		m_select_tbl[ (int)eBtnGroup.IconDesign_Rhythm ] = game_conf.IconDesignRhythm;
		// BoolToInt maps true to 0, matching Visible and Sound being the first button of their
		// groups.
		m_select_tbl[ (int)eBtnGroup.SkillCutin_Live ] = BoolToInt( game_conf.SkillActivationDisplayLive );
		m_select_tbl[ (int)eBtnGroup.SkillCutin_Rhythm ] = BoolToInt( game_conf.SkillActivationDisplayRhythm );
		m_select_tbl[ (int)eBtnGroup.TapSound ] = BoolToInt( game_conf.Chime );
		m_select_tbl[ (int)eBtnGroup.IconDire ] = (int)game_conf.NoteDirection;
		m_select_tbl[ (int)eBtnGroup.PicutureMaking ] = (int)game_conf.GUIPattern;
		// CustomBtnPosReset and SetOffsetVec write into this array, and SetConf passes it back to
		// the settings.
		m_custom_btn_pos_tbl = game_conf.ButtonOffsets;
		m_select_tbl[ (int)eBtnGroup.Coll ] = BoolToInt( game_conf.CallDisplay );

		// Sets the same dependent sprites as ButtonHit so the screen opens consistent with the
		// saved choices.
		m_sprite_change_tbl[ (int)eBtnGroup.TapSound ].m_sprite_change_list[ 0 ].SetSprite( m_select_tbl[ (int)eBtnGroup.IconDesign_Live ] );
		m_sprite_change_tbl[ (int)eBtnGroup.TapSound ].m_sprite_change_list[ 1 ].SetSprite( m_select_tbl[ (int)eBtnGroup.IconDesign_Live ] );
		m_sprite_change_tbl[ (int)eBtnGroup.IconDire ].m_sprite_change_list[ 0 ].SetSprite( m_select_tbl[ (int)eBtnGroup.IconDesign_Rhythm ] );
		m_sprite_change_tbl[ (int)eBtnGroup.PicutureMaking ].m_sprite_change_list[ 0 ].SetSprite( m_select_tbl[ (int)eBtnGroup.PicutureMaking ] );

	}
	//------------------------------------------------------------------------
	/** 選択ボタンの状態をゲーム設定に反映
	*/
	//------------------------------------------------------------------------
	private void SetConf()
	{
		// Argument order follows the setter; the four zeros fill the slots marked as discontinued.
		TortezaMenuData.SetGameOption( m_select_tbl[ (int)eBtnGroup.Speed_Live ], m_select_tbl[ (int)eBtnGroup.Speed_Rhythm ],
								m_select_tbl[ (int)eBtnGroup.IconDesign_Live ], m_select_tbl[ (int)eBtnGroup.IconDesign_Rhythm ],
		////////////////////////////////
		// 廃止項目
								0, 0,
								0, 0,
		////////////////////////////////
								m_select_tbl[ (int)eBtnGroup.SkillCutin_Live ], m_select_tbl[ (int)eBtnGroup.SkillCutin_Rhythm ],
								m_select_tbl[ (int)eBtnGroup.TapSound ],
								m_select_tbl[ (int)eBtnGroup.IconDire ],
								m_select_tbl[ (int)eBtnGroup.PicutureMaking ],
								m_custom_btn_pos_tbl, m_select_tbl[ (int)eBtnGroup.Coll ] );
	}
	//------------------------------------------------------------------------
	/** boolをintに変換
	*/
	//------------------------------------------------------------------------
	private static int BoolToInt( bool b )
	{ 
		// true gives 0 (the first button, Visible or Sound) and false gives 1.
		if( b ) { 
			return 0;
		}
		else { 
			return 1;
		}
	}
	//------------------------------------------------------------------------
	/** カスタム設定初期化
	*/
	//------------------------------------------------------------------------
	private void CustomBtnPosReset()
	{
		// Zeroes the six offsets of the selected pattern; for example selection 2 clears indices
		// 12 to 17.
		for( int i = 0; i < 6; i++ ) {
			m_custom_btn_pos_tbl[  m_select_tbl[ (int)eBtnGroup.PicutureMaking ] * 6 + i ] = Vector3.zero;
		}
	}
	//------------------------------------------------------------------------
	/** オフセットの位置変更
	*/
	//------------------------------------------------------------------------
	private void SetOffsetVec( int pattern_no, int pattern_index, Vector3 vec )
	{
		// Same layout as CustomBtnPosReset: pattern_index 0 to 5 lies within pattern_no's block of
		// six.
		m_custom_btn_pos_tbl[ pattern_no * 6 + pattern_index ] = vec;
	}
}
