/*
 * Fills a play confirmation panel with a group count, team stats, leader and friend part levels,
 * frame colors, six card slots, and player and guest detail boards. Enum values index the
 * inspector arrays, so each array's order must follow its enum. Once the view flag tables are
 * filled and ViewStart is called, Update loops through the field effect displays on a timer until
 * ViewStop. Opening either detail board closes the other.
 */
using UnityEngine;
using prironor.ae;

public class TortezaPlayConfirmBtn : MonoBehaviour {

	/*変数定義宣言*/
	//列挙型定義宣言
	enum eObj{
		/// <summary>
		/// Indexes m_obj_tbl: the four max markers come first, then the left and right arrows.
		/// </summary>
		le_head_max,		//リーダの頭の(カンスト)
		le_body_max,		//リーダの体の(カンスト)
		fr_head_max,		//友達の頭の(カンスト)
		fr_body_max,		//友達の体の(カンスト)
		arror_left,
		arror_right
	};
	enum eAe{
		/// <summary>
		/// Indexes m_ae_tbl: 0–5 are the per-card up effects, 6–11 the down effects, and 12 the
		/// field info font that Update plays by that number.
		/// </summary>
		up_01,			//エレメント表示up_01
		up_02,			//エレメント表示up_02
		up_03,			//エレメント表示up_03
		up_04,			//エレメント表示up_04
		up_05,			//エレメント表示up_05
		up_06,			//エレメント表示up_06
		down_01,		//エレメント表示down_01
		down_02,		//エレメント表示down_02
		down_03,		//エレメント表示down_03
		down_04,		//エレメント表示down_04
		down_05,		//エレメント表示down_05
		down_06,		//エレメント表示down_06
		info_font01,	//場のエレメント(アップorダウン)表示
	};
	enum eSpriteList{
		up_down_font,	//場のエレメントフォント
		card_icon_01,	//カードアイコン
		card_icon_02,	//カードアイコン
		card_icon_03,	//カードアイコン
		card_icon_04,	//カードアイコン
		card_icon_05,	//カードアイコン
		card_icon_06,	//カードアイコン
	};
	enum eText{
		team,				//チーム名
		hp,					//ヒットポインド
		power,				//パワー
		appeal				//アピール
	};
	enum eNumber{
		now,				//現在
		max,				//最大
		le_head,			//リーダーの頭
		le_body,			//リーダーの体
		fr_head,			//友達の頭
		fr_body				//友達の体
	};
	enum eSpriteColorChange{
		leader,		//リーダーの枠色
		friend,		//相方の枠色
	};
	enum eUpDownTex{
		element,		//エレメント
		live,			//ライブ
	};
	enum eViewMode{
		none,			//ボーダーなし
		none_wait,		//ボーダーなし
		element,		//エレメント
		element_wait,	//エレメント
		live,			//ライブ
		live_wait,		//ライブ
	};

	public TortezaNumberManager[] m_number;
	public TortezaTextBase[] m_text;
	public GameObject[] m_obj_tbl;
	public TortezaSpriteColorChange[] m_sprite_color_tbl;
	public BelvevexAEController[] m_ae_tbl;
	public TortezaSpriteChangeList m_sprite_list;
	TortezaCardList m_card_list;

	public SpriteRenderer[] m_card_sprite_tbl;

	public GameObject m_canvas;

	public SpriteRenderer[] m_avatar_sprite_tbl;
	public Sprite m_avatar_init_sprite;

	public GameObject[] m_ae_obj_tbl;

	public GameObject[] m_card_obj_tbl;
	public GameObject[] m_back_card_obj_tbl;
	public GameObject[] m_icon_obj_tbl;

	public LanrarelPartsDataBoard m_player_parts;
	public LanrarelPartsDataBoard m_guest_parts;

	//フィールドのエレメント表示
	bool[] m_element_up_view_tbl;
	/// <summary>
	/// The flag tables stay null until their setters run, so they must be filled before Update
	/// reaches the display step that reads them.
	/// </summary>
	bool[] m_element_down_view_tbl;

	//フィールドのライブ表示
	bool[] m_live_up_view_tbl;
	bool[] m_live_down_view_tbl;

	/// <summary>
	/// Seconds each wait state holds before Update moves on.
	/// </summary>
	const float C_WAIT_TIME = 2.0f;//ウェイトの時間

	float m_view_timer;				//表示タイマー
	bool m_view_flg;				//表示用フラグ
	const int C_CARD_NUM = 6;		//カード数
	eViewMode m_view_mode;			//表示モード

	void Start () {
		m_card_list = TortezaCardListAsset.GetCardList();

	}
	
	// Update is called once per frame
	void Update () {
		//表示フラグが立っているか
		if( m_view_flg == true ){
			// Cycle: none goes straight to none_wait; after 2 s comes element, which plays the
			// flagged up effects 0–5, the down effects 6–11 and the info font; then element_wait;
			// after 2 s comes live, which plays up effects 0–5 for live-flagged cards and the info
			// font; then live_wait; after 2 s it returns to none. Each display state resets the
			// timer on the frame it runs, so each wait counts from that frame.
			m_view_timer += Time.deltaTime;

			if( m_view_mode == eViewMode.none_wait ){
				//経過時間を見る
				if( m_view_timer >= C_WAIT_TIME ){
					m_view_mode = eViewMode.element;
				}
			} else if( m_view_mode == eViewMode.element_wait ){
				//経過時間を見る
				if( m_view_timer >= C_WAIT_TIME ){
					m_view_mode = eViewMode.live;
				}
			} else if( m_view_mode == eViewMode.live_wait ){
				//経過時間を見る
				if( m_view_timer >= C_WAIT_TIME ){
					m_view_mode = eViewMode.none;
				}
			} else if( m_view_mode == eViewMode.element ){
				m_view_mode = eViewMode.element_wait;
				m_view_timer = 0.0f;

				//アップ分
				for( int i=0; i<C_CARD_NUM; i++ ){
					if( m_element_up_view_tbl[i] == true ){
						m_ae_tbl[i].Play();
					}
				}

				//ダウン分
				for( int i=0; i<C_CARD_NUM; i++ ){
					if( m_element_down_view_tbl[i] == true ){
						m_ae_tbl[i+C_CARD_NUM].Play();
					}
				}
				// Entry up_down_font switches between the element and live lettering before the
				// shared info effect at index 12 replays.
				m_sprite_list.m_sprite_change_list[(int)eSpriteList.up_down_font].SetSprite( (int)eUpDownTex.element );
				m_ae_tbl[12].Play();
			} else if( m_view_mode == eViewMode.live ){
				m_view_mode = eViewMode.live_wait;
				m_view_timer = 0.0f;

				for( int i=0; i<C_CARD_NUM; i++ ){
					if( m_live_up_view_tbl[i] == true ){
						m_ae_tbl[i].Play();
					}
				}

				m_sprite_list.m_sprite_change_list[(int)eSpriteList.up_down_font].SetSprite( (int)eUpDownTex.live );
				m_ae_tbl[12].Play();
			} else if( m_view_mode == eViewMode.none ){
				m_view_mode = eViewMode.none_wait;
				m_view_timer = 0.0f;
			}
		}
	}

	public void SetArrowView( bool left, bool right ){
		m_obj_tbl[(int)eObj.arror_left].SetActive( left );
		m_obj_tbl[(int)eObj.arror_right].SetActive( right );
	}

	public void SetCanvas( GameObject obj ){
		m_canvas = obj;
		for( int i=0; i<m_text.Length; i++ ){
			m_text[i].SetCanvas( m_canvas );
		}
	}

	//キャンバスの親子関係解除
	public void SetCanvasParentFalse( bool flg ){
		for( int i=0; i<m_text.Length; i++ ){
			m_text[i].SetCanvasParentFalse( flg );
		}

		// Also reinitializes both detail boards.
		m_player_parts.Init();
		m_guest_parts.Init();
	}

	//Number
	public void SetGroupNumber( int now, int max ){
		m_number[(int)eNumber.now].SetNumber( now );
		m_number[(int)eNumber.max].SetNumber( max );
	}

	//TeamName
	public void SetTeamName( string name ){
		m_text[(int)eText.team].SetText( name );
	}

	//Hp
	public void SetHp( int hp ){
		m_text[(int)eText.hp].SetText( hp.ToString() );
	}

	//Power
	public void SetPower( int power ){
		m_text[(int)eText.power].SetText( power.ToString() );
	}

	//Appeal
	public void SetAppeal( int appeal ){
		m_text[(int)eText.appeal].SetText( appeal.ToString() );
	}

	//表示非表示
	public void SetTextEnable( bool flg ){
		for( int i=0; i<m_text.Length; i++ ){
			m_text[i].SetEnable( flg );
		}
	}

	//リーダレベル
	public void SetLeaderLv( int head, int body ){
		// Leader levels of 0 or more are shown as numbers; a negative level shows the max marker
		// and hides the digits.
		if( head >= 0 ){
			m_obj_tbl[(int)eObj.le_head_max].SetActive( false );
			m_number[(int)eNumber.le_head].SetNumber( head );

			
		}else{
			m_obj_tbl[(int)eObj.le_head_max].SetActive( true );
			m_number[(int)eNumber.le_head].SetNumberHide();
		}

		if( body >= 0 ){
			m_obj_tbl[(int)eObj.le_body_max].SetActive( false );
			m_number[(int)eNumber.le_body].SetNumber( body );
		}else{
			m_obj_tbl[(int)eObj.le_body_max].SetActive( true );
			m_number[(int)eNumber.le_body].SetNumberHide();
		}
	}

	//フレンドレベル
	public void SetFriendLv( int head, int body ){
		// A friend level must be above 0 to be shown, so head 0 reads "0" for the leader but shows
		// the max marker for the friend.
		if( head > 0 ){
			m_obj_tbl[(int)eObj.fr_head_max].SetActive( false );
			m_number[(int)eNumber.fr_head].SetNumber( head );
		}else{
			m_obj_tbl[(int)eObj.fr_head_max].SetActive( true );
			m_number[(int)eNumber.fr_head].SetNumberHide();
		}

		if( body > 0 ){
			m_obj_tbl[(int)eObj.fr_body_max].SetActive( false );
			m_number[(int)eNumber.fr_body].SetNumber( body );
		}else{
			m_obj_tbl[(int)eObj.fr_body_max].SetActive( true );
			m_number[(int)eNumber.fr_body].SetNumberHide();
		}
	}

	//リーダの枠色を変える
	public void SetLeaderWakuColor( eTortezaColorChange no ){
		m_sprite_color_tbl[(int)eSpriteColorChange.leader].ColorChange((int)no);
	}
	public void SetLeaderWakuColor( int no ){
		m_sprite_color_tbl[(int)eSpriteColorChange.leader].ColorChange( no );
	}


	//フレンドの枠色を変える
	public void SetFriendWakuColor( eTortezaColorChange no ){
		m_sprite_color_tbl[(int)eSpriteColorChange.friend].ColorChange((int)no);
	}

	public void SetFriendWakuColor2( int no ){
		int i;
		int cng = 0;
		// Maps a single-bit value to its bit position for ColorChange: 1→0, 2→1, 4→2, 8→3, 16→4,
		// 32→5. Any other value, such as 0 or 3, falls back to 0.
		int[] color_tbl = new int[6];
		color_tbl[0] = 1;
		color_tbl[1] = 2;
		color_tbl[2] = 4;
		color_tbl[3] = 8;
		color_tbl[4] = 16;
		color_tbl[5] = 32;
		for( i=0; i<6; i++ ){
			if( color_tbl[i] == no ){
				cng = i;
				break;
			}
		}

		m_sprite_color_tbl[(int)eSpriteColorChange.friend].ColorChange( cng );
	}

	public void SetElementUpViewFlg( bool [] tbl ){
		// Allocated on first use; exactly six entries are copied, so tbl needs at least six.
		if( m_element_up_view_tbl == null ){
			m_element_up_view_tbl = new bool[C_CARD_NUM];
		}
		for( int i=0; i<C_CARD_NUM; i++ ){
			m_element_up_view_tbl[i] = tbl[i];
		}
	}

	public void SetElementDownViewFlg( bool [] tbl ){
		if( m_element_down_view_tbl == null ){
			m_element_down_view_tbl = new bool[C_CARD_NUM];
		}
		for( int i=0; i<C_CARD_NUM; i++ ){
			m_element_down_view_tbl[i] = tbl[i];
		}
	}

	public void SetLiveUpViewFlg( bool [] tbl ){
		if( m_live_up_view_tbl == null ){
			m_live_up_view_tbl = new bool[C_CARD_NUM];
		}
		for( int i=0; i<C_CARD_NUM; i++ ){
			m_live_up_view_tbl[i] = tbl[i];
		}
	}

	public void SetLiveDownViewFlg( bool [] tbl ){
		if( m_live_down_view_tbl == null ){
			m_live_down_view_tbl = new bool[C_CARD_NUM];
		}
		for( int i=0; i<C_CARD_NUM; i++ ){
			m_live_down_view_tbl[i] = tbl[i];
		}
	}

	//タイマー、フラグ関係
	public void ViewStart(){
		// The mode is left unchanged; after ViewStop it is none, so the first effects play about 2
		// s after ViewStart.
		m_view_flg = true;
		m_view_timer = 0.0f;
	}

	public void ViewStop(){
		m_view_flg = false;
		m_view_mode = eViewMode.none;
		m_view_timer = 0.0f;

		// Also deactivates every effect object.
		for( int i=0; i<m_ae_obj_tbl.Length; i++ ){
			m_ae_obj_tbl[i].SetActive( false );
		}
	}

	public void SetCardNo( int no, int card_no ){
		Sprite sprite = null;

		// Covers calls made before Start has loaded the card list.
		if( m_card_list == null ){
			m_card_list = TortezaCardListAsset.GetCardList();
		}
		//ゲストかもしれない
		if( card_no >= 0 ){
			sprite = m_card_list.GetCardSprite( card_no, false );
		}
		// A negative card_no leaves sprite null; that, or a null lookup, shows the card back and
		// hides the card and its icon.
		m_card_sprite_tbl[no].sprite = sprite;

		if( sprite == null ){
			m_card_obj_tbl[no].SetActive( false );
			m_icon_obj_tbl[no].SetActive( false );
			m_back_card_obj_tbl[no].SetActive( true );
		} else {
			m_card_obj_tbl[no].SetActive( true );
			m_icon_obj_tbl[no].SetActive( true );
			m_back_card_obj_tbl[no].SetActive( false );
		}

		sprite = null;
	}

	public void SetCardIcon( int no, int icon_no ){
		// Values 0–5 of no map to list entries 1–6, because entry 0 is the up/down font.
		m_sprite_list.m_sprite_change_list[(int)eSpriteList.card_icon_01 + no].SetSprite( icon_no );
	}

	public void SetPlayerHeadData( TortezaAvatarParts parts ){
		m_player_parts.SetHeadColor( parts.ColorNo );
		m_player_parts.SetHeadSkillName( parts.SkillName );
		m_player_parts.SetHeadSkillData( parts.SkillSummary );
		m_player_parts.SetHeadSkillLv( parts.SkillLv, parts.SkillMaxLv );
	}

	public void SetPlayerBodyData( TortezaAvatarParts parts ){
		m_player_parts.SetBodyColor( parts.ColorNo );
		m_player_parts.SetBodySkillName( parts.SkillName );
		m_player_parts.SetBodySkillData( parts.SkillSummary );
		m_player_parts.SetBodySkillLv( parts.SkillLv, parts.SkillMaxLv );
	}

	public void SetGuestData( qualanex.entity.UserMeta meta ){
		m_guest_parts.SetUserData( meta );
	}


	public void OpenPlayerData(){
		// Toggles the player board, and opening it first closes the guest board, so opening
		// through these two methods leaves at most one board open.
		if( m_player_parts.IsOpen() ){
			m_player_parts.Close();
		} else {
			if( m_guest_parts.IsOpen() ){
				m_guest_parts.Close();
			}
			m_player_parts.Open();
		}
	}

	public void OpenGuestData(){
		if( m_guest_parts.IsOpen() ){
			m_guest_parts.Close();
		} else {
			if( m_player_parts.IsOpen() ){
				m_player_parts.Close();
			}
			m_guest_parts.Open();
		}
	}

	public void ClosePlayerData(){
		if( m_player_parts.IsOpen() ){
			m_player_parts.Close();
		}
	}

	public void CloseGuestData(){
		if( m_guest_parts.IsOpen() ){
			m_guest_parts.Close();
		}
	}
}
