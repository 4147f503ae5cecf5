/*
 * Builds and drives a game-setup panel with three groups of buttons in one flat table: game mode
 * (indices 0–2), difficulty (3–6) and length (7–8). Each group has one cursor object that shows
 * the current choice. Init must run first; it instantiates every button, text and cursor from the
 * prefab table. Open enables touch handling, and TouchCheckCalc polls the buttons each call and
 * moves the matching cursor through SetGameMode, SetDifficult or SetMusicLen. The Set*Enable
 * methods hide or show single buttons and move a cursor off a button that has just been disabled.
 */
using UnityEngine;

public class TortezaLiveBtnGameIn : MonoBehaviour
{
	/// <summary>
	/// Opened and closed together with the buttons as the panel's enter/exit GUI.
	/// </summary>
	public CguiBase m_in_out;
	/// <summary>
	/// Anchor objects: entries 0–8 hold the buttons and entries 9–11 hold the three option texts,
	/// so at least C_MAX_BTN + C_CURSOR_NUM (12) entries are needed.
	/// </summary>
	public GameObject[] m_parent_tbl;
	/// <summary>
	/// Prefabs indexed by ePreTbl: button, option text, cursor.
	/// </summary>
	public GameObject[] m_pre_tbl;
	//ボタン関係
	private GameObject[] m_btn_obj_tbl;
	/// <summary>
	/// Per-button components taken from each instantiated button; every table here has C_MAX_BTN
	/// entries and shares the flat button index.
	/// </summary>
	private TortezaSpriteChangeList[] m_btn_sprite_change_tbl;
	private CguiBtnBase[] m_btn_gui_base_tbl;
	private TortezaButtonBase[] m_btn_base_tbl;
	/// <summary>
	/// Wanted visibility per button, reapplied by Open and Close through SetActive.
	/// </summary>
	private bool[] m_btn_enable_tbl;

	//テキスト表示
	private GameObject[] m_text_obj_tbl;
	private TortezaSpriteChangeList[] m_text_obj_sprite_change_tbl;
	//カーソル表示
	private GameObject[] m_cursor_obj_tbl;

	/// <summary>
	/// For each of the three groups, the flat button index the cursor currently sits on, not the
	/// group-local choice.
	/// </summary>
	private int[] m_cursor_pos_tbl;

	/// <summary>
	/// Group-local choices: m_game_mode 0–2, m_diff 0–3, m_music_len 0–1.
	/// </summary>
	private int m_game_mode;
	private int m_diff;
	private int m_music_len;

	/// <summary>
	/// Set by Open and cleared by Close; TouchCheckCalc does nothing while false.
	/// </summary>
	private bool m_open_flg;

	private prironor.audio.BelvevexAudioManager m_audio_manager;
	private TortezaAudioClipTbl m_audio_clip_tbl;

	public const int C_MODE_NUM		= 3;
	public const	int C_DIFF_NUM		= 4;
	public const int C_LEN_NUM		= 2;
	public const int C_CURSOR_NUM	= 3;//選択中の表示

	
	private enum ePreTbl{
		btn_game = 0,
		text_game_option,
		cursor,
	}

	/// <summary>
	/// 3 + 4 + 2 = 9 buttons in the flat table.
	/// </summary>
	private const int C_MAX_BTN			= C_MODE_NUM + C_DIFF_NUM + C_LEN_NUM;

	//=============================================================//
	public void Init()
	{
		// Creates the 9 buttons, gives each a group-local button number and a sprite, then creates
		// one text and one cursor per group; must run before any other method that uses the
		// tables.
		m_open_flg = false;
		
		Vector3 scale;
		int btn_num = C_MAX_BTN;
		m_btn_obj_tbl = new GameObject[btn_num];
		m_btn_sprite_change_tbl = new TortezaSpriteChangeList[btn_num];
		m_btn_base_tbl = new TortezaButtonBase[btn_num];
		m_btn_gui_base_tbl = new CguiBtnBase[btn_num];
		m_btn_enable_tbl = new bool[btn_num];

		m_text_obj_tbl = new GameObject[C_CURSOR_NUM];
		m_text_obj_sprite_change_tbl = new TortezaSpriteChangeList[C_CURSOR_NUM];
		
		//カーソル用
		m_cursor_obj_tbl = new GameObject[C_CURSOR_NUM];
		m_cursor_pos_tbl = new int[C_CURSOR_NUM];
		
		scale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		//ボタン生成OK
		m_cursor_pos_tbl[0] = 0;//ゲームモード
		// Start positions are the first button of each group: 0, 3 and 7.
		m_cursor_pos_tbl[1] = C_MODE_NUM;//ゲーム難易度
		m_cursor_pos_tbl[2] = C_MODE_NUM + C_DIFF_NUM;//ゲームの長さ
		//=ゲーム通常ボタン=//
		int i;
		for( i = 0; i < btn_num; i++ ){
			m_btn_obj_tbl[i] = GameObject.Instantiate( m_pre_tbl[(int)ePreTbl.btn_game] ) as GameObject;
			m_btn_obj_tbl[i].transform.parent = m_parent_tbl[i].transform;
			m_btn_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_btn_obj_tbl[i].transform.localScale = scale;
			m_btn_sprite_change_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaButtonBase>();
			m_btn_gui_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_btn_enable_tbl[i] = true;
		}
		//ゲームモードボタンのIDセット
		
		//ゲームモード
		for(i = 0; i < C_MODE_NUM; i++ )
		{
		
			// SetButtonNo gets the group-local number, which TouchCheckCalc later reads back as
			// the choice; the sprite index is the flat index, so modes use sprites 0–2.
			m_btn_base_tbl[i].SetButtonNo( i );
			m_btn_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite( i );
		}

		//難易度ボタン
		for(i = 0; i < C_DIFF_NUM; i++ ){
			int row = i + C_MODE_NUM;
			m_btn_base_tbl[row].SetButtonNo( i );
			// Difficulty i is button row i+3 and shows sprite row, so sprites 3–6.
			m_btn_sprite_change_tbl[row].m_sprite_change_list[0].SetSprite( row );
		}
		
		//ゲームの長さ
		int len;		
		for(i = 0; i < C_LEN_NUM; i++ )
		{
			// The length sprites are swapped: i=0 gives etbl 1, so no = 8; i=1 gives etbl 0, so no
			// = 7. Button numbers still stay 0 and 1.
			int etbl = i == 0 ? 1 : 0;
			len = i + C_MODE_NUM + C_DIFF_NUM;
			int no = etbl + C_MODE_NUM + C_DIFF_NUM;
			
			m_btn_base_tbl[len].SetButtonNo( i );
			m_btn_sprite_change_tbl[len].m_sprite_change_list[0].SetSprite( no );
		}

		//=テキストをカーソルの位置に移動=//	
		scale = new Vector3( 0.0f, 0.0f, -10.0f );
		
		for( i = 0; i < C_CURSOR_NUM; i++ )
		{
			m_text_obj_tbl[i] = GameObject.Instantiate( m_pre_tbl[(int)ePreTbl.text_game_option] ) as GameObject;
			// Texts go on anchors 9, 10 and 11, after the nine button anchors.
			m_text_obj_tbl[i].transform.parent = m_parent_tbl[C_MAX_BTN + i].transform;
			m_text_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_text_obj_sprite_change_tbl[i] = m_text_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_text_obj_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite( i );
			//カーソル生成
			m_cursor_obj_tbl[i] = GameObject.Instantiate( m_pre_tbl[(int)ePreTbl.cursor] ) as GameObject;
			// At first each cursor sits on the anchor of its group's first button; the
			// SetGameMode-style methods later move it under the button object itself, at z -10.
			m_cursor_obj_tbl[i].transform.parent = m_parent_tbl[m_cursor_pos_tbl[i]].transform;
			m_cursor_obj_tbl[i].transform.localPosition = scale;
		}
	}

	/// <summary>
	/// Opens the panel and buttons, then sets which buttons show. With view_mode false, mode button
	/// 2 is hidden and, if it was the current mode, the mode cursor moves to the first enabled
	/// mode.
	/// </summary>
	public void Open(bool view_mode = false)
	{
		int i;
		int btn_num = C_MAX_BTN;

		m_in_out.Open();

		//ボタンOpen	
		for( i = 0; i < btn_num; i++ ){
			m_btn_gui_base_tbl[ i ].Open();
			// Applies the stored visibility after Open.
			m_btn_obj_tbl[i].SetActive( m_btn_enable_tbl[i] );
		}

		SetGameModeEnable( 2, view_mode );
		
		//ソロ以外
		if( view_mode == true){
			// With flg true the cursor branch in SetGameModeEnable is skipped, so these calls only
			// set the enable flag and the activation of the given flat index. Indices 3–6 are
			// difficulty buttons and 7–8 are length buttons.
			SetGameModeEnable(0,true);
			SetGameModeEnable(1,true);

			// The mode cursor stores a flat index, which for modes equals the mode number. Any
			// mode other than 1 hides the last difficulty button (flat 6); if that was the current
			// difficulty, the cursor moves to the first enabled one.
			if(m_cursor_pos_tbl[0]==1)
			{
				SetGameModeEnable(3, true);
				SetGameModeEnable(4, true);
				SetGameModeEnable(5, true);
				SetGameModeEnable(6, true);
			}
			else
			{
				SetGameModeEnable(3, true);
				SetGameModeEnable(4, true);
				SetGameModeEnable(5, true);
				SetDifficultEnable(3, false);
			}

			SetGameModeEnable( 7, true );
			SetGameModeEnable( 8, true );
			
		}
		
		m_open_flg = true;
	}

	/// <summary>
	/// Closes the panel and blocks further touch handling; the enable flags are kept, so a later
	/// Open shows the same buttons.
	/// </summary>
	public void Close()
	{
		int i;
		int btn_num = C_MAX_BTN;
		
		m_in_out.Close();
		
		for( i = 0; i < btn_num; i++ ){
			m_btn_gui_base_tbl[ i ].Close();
			m_btn_obj_tbl[i].SetActive( m_btn_enable_tbl[i] );
		}
		
		m_open_flg = false;
	}

	//=============================================================//
	//ゲームモード変更
	public void SetGameMode( int no )
	{
		int tbl = 0;
		Vector3 scale = new Vector3( 0.0f, 0.0f, -10.0f );
		
		m_cursor_pos_tbl[tbl] = no;
		m_game_mode=no;
		m_cursor_obj_tbl[tbl].transform.parent =  m_btn_obj_tbl[ m_cursor_pos_tbl[tbl] ].transform;
		m_cursor_obj_tbl[tbl].transform.localPosition = scale;
	}

	//難易度変更
	public void SetDifficult( int no )
	{
		int tbl = 1;
		Vector3 scale = new Vector3( 0.0f, 0.0f, -10.0f );
		
		m_cursor_pos_tbl[tbl] = no + C_MODE_NUM;//ディフィカルト参照
		m_diff=no;
		m_cursor_obj_tbl[tbl].transform.parent =  m_btn_obj_tbl[ m_cursor_pos_tbl[tbl] ].transform;
		m_cursor_obj_tbl[tbl].transform.localPosition = scale;
	}

	//ゲーム長さ変更
	public void SetMusicLen( int no )
	{
		int tbl = 2;
		Vector3 scale = new Vector3( 0.0f, 0.0f, -10.0f );
		
		m_cursor_pos_tbl[tbl] = no + C_MODE_NUM + C_DIFF_NUM;
		m_music_len = no;
		m_cursor_obj_tbl[tbl].transform.parent =  m_btn_obj_tbl[ m_cursor_pos_tbl[tbl] ].transform;
		m_cursor_obj_tbl[tbl].transform.localPosition = scale;
	}
	
	//=============================================================//
	//public 
	//---------------------------------------------------------//
	public void TouchCheckCalc()
	{
		if( m_open_flg == false ){//オープン中でないとダメ
			return;
		}

		int i, max, j, num, result;
		bool se_tbl = false;

		result = -1;
		i = 0;
		//ゲームモード判定
		j = 0;
		max = C_MODE_NUM;
		for( i = j; i < max; i++ ){
			num = m_btn_base_tbl[i].GetButtonNo();
			if( num >= 0 ){
				result = num;
				if( se_tbl == false ){
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);	//SE
					se_tbl = true;
				}
			}
		}

		if( result >= 0 ){
			SetGameMode( result );
		}
		
		// Reset so that a mode touch is not applied to the difficulty group.
		result = -1;
		//難易度判定
		j = C_MODE_NUM;
		max = C_MODE_NUM + C_DIFF_NUM;
		for( i = j; i < max; i++ ){
			num = m_btn_base_tbl[i].GetButtonNo();
			if( num >= 0 ){
				result = num;
				if( se_tbl == false ){
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);	//SE
					se_tbl = true;
				}
			}
		}

		if( result >= 0 ){
			SetDifficult( result );
		}
		
		result = -1;
		
		//ミュージックレンス判定
		j = C_MODE_NUM + C_DIFF_NUM;
		max = j + C_LEN_NUM;
		for( i = j; i < max; i++ ){
			num = m_btn_base_tbl[i].GetButtonNo();
			if( num >= 0 ){
				result = num;
				if( se_tbl == false ){
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),false);	//SE
					se_tbl = true;
				}
			}
		}

		if( result >= 0 ){
			SetMusicLen( result );
		}
	}

	//ゲームモード取得
	public int GetGameMode()
	{
		return m_game_mode;
	}

	//難易度取得
	public int GetDiff()
	{
		return m_diff;
	}

	//長さ取得
	public int GetMusicLen()
	{
		return m_music_len;
	}

	//ゲームボタンのモード変更
	public void SetGameModeEnable( int no, bool flg )
	{
		m_btn_enable_tbl[ no ] = flg;


		//=カーソル位置調整=//
		if ( flg == false ){
			if ( no == m_game_mode ){//変更対象かチェック
				int i;
				int next_no = 0;
				// Scans only the mode buttons 0–2 and stops at the first enabled one.
				for ( i = 0; i < C_MODE_NUM; i++ ) {
					if( m_btn_enable_tbl[ i ] == true ){
						next_no = i;
						break;
					}
				}

				SetGameMode( next_no );
			}
		}
		//============//

		m_btn_obj_tbl[ no ].SetActive( flg );

	}

	//ゲームボタンのモード変更
	public void SetDifficultEnable( int no, bool flg )
	{
		int i;
		
		//介在オブジェクト場所に難易度ボタンを配置してるよ
		int num = no + C_MODE_NUM;
		m_btn_enable_tbl[ num ] = flg;
		
		//=カーソル位置調整=//
		if ( flg == false ){
			if ( no == m_diff ){//変更対象かチェック
				int n;
				int next_no = 0;
				for ( i = C_MODE_NUM; i < C_MODE_NUM + C_DIFF_NUM; i++ ) {
					n = i - C_MODE_NUM;
					if( m_btn_enable_tbl[ i ] == true ){
						next_no = n;
						break;
					}
				}
				
				SetDifficult( next_no );
			}
		}
		//============//
		
		m_btn_obj_tbl[ num ].SetActive( flg );
		
	}

	//ゲームボタンのモード変更
	public void SetMusicLenEnable( int no, bool flg )
	{
		int i,len;
		//介在オブジェクト場所に長さボタンを配置してるよ
		len = no + C_MODE_NUM + C_DIFF_NUM;

		m_btn_enable_tbl[ len ] = flg;

		//=カーソル位置調整=//
		if ( flg == false ){
			if ( no == m_music_len ){//変更対象かチェック
				int n;
				int next_no = 0;
				for ( i = C_MODE_NUM + C_DIFF_NUM; i < C_MODE_NUM + C_DIFF_NUM + C_LEN_NUM; i++ ) {
					n = i - C_MODE_NUM - C_DIFF_NUM;
					if( m_btn_enable_tbl[ i ] == true ){
						next_no = n;
						break;
					}
				}
				SetMusicLen( next_no );
			}
		}
		//============//
		
		m_btn_obj_tbl[ len ].SetActive( flg );

		
	}

	//ボタンの位置調整
	public void SetBtnZPos( int no, float z_pos )
	{	
		Vector3 scale = new Vector3( 0.0f, 0.0f, 0.0f );
		scale.z = z_pos;
		m_btn_obj_tbl[ no ].transform.localPosition = scale;
	}

	//サウンド設定
	public void SetAudioManager( prironor.audio.BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl )
	{
		m_audio_manager = audio_manager;
		m_audio_clip_tbl = audio_clip_tbl;
	}
}
