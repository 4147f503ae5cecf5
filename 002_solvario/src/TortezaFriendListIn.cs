/*
 * Shows a scrolling list of friends on six recycled board objects. Each board is filled from
 * friend data and from avatar icons that a model capture produces in the background. SetList loads
 * the friend list or the full list depending on the page type, orders a capture of every entry's
 * avatar, and redraws. Open does the same and then jumps the scroll to the stored initial point.
 * FriendListCalc must run each frame: it advances the scroll, collapses expanded boards while
 * scrolling, and redraws when the scroll position changes or new icons arrive. Init must run
 * before SetCanvas, Open or any redraw, because it creates the boards.
 */
using UnityEngine;

public class TortezaFriendListIn : MonoBehaviour
{
	enum ePageType
	{
		friend,
		syounin,
	};

	private const int C_BTN_NUM = 6;
	
	public CguiBase			m_in_out;
	public GameObject		m_btn_pre;
	public GameObject[]		m_btn_parent_tbl;
	public TortezaScroll		m_scroll_scr;
	public LanrarelModelCapture	m_model_capture;
	public Sprite			m_avatar_dummy;

	/// <summary>
	/// The six boards that Init instantiates; the same objects also form the scroll's movable
	/// table, so moving and refilling act on the same boards.
	/// </summary>
	private GameObject[]	m_btn_obj_tbl;
	private GameObject		m_canvas;
	private TortezaFriendBoard01[]	m_btn_obj_scr_tbl;

	private TortezaFriendData[]		m_friend_list;

	private int					m_page_type;
	private int					m_init_point;

	/// <summary>
	/// Maps a display position to an index in m_friend_list while m_sort_use_flg is set; for
	/// example, position 3 with m_sort_tbl[3] equal to 7 shows friend 7.
	/// </summary>
	private int[]				m_sort_tbl;

	/// <summary>
	/// Set only by SetSortTbl and cleared only by Init, so a table, once given, stays in effect
	/// across later SetList calls.
	/// </summary>
	private bool				m_sort_use_flg;

	/// <summary>
	/// True while an avatar capture order is running; m_capture_use_ok turns true once the order
	/// completes, and from then on icons come straight from the capture with no dummy fallback.
	/// </summary>
	private bool				m_capture_flg;
	private bool				m_capture_use_ok;
	/// <summary>
	/// Number of non-null captured sprites seen so far; the list redraws only when this count
	/// grows.
	/// </summary>
	private int					m_now_model_num;

	public void Init()
	{
		m_capture_flg			= false;
		m_capture_use_ok		= false;
		
		// 6つのボタン生成.
		m_btn_obj_tbl		= new GameObject[C_BTN_NUM];
		m_scroll_scr.m_move_obj_tbl = new GameObject[6];
		m_btn_obj_scr_tbl	= new TortezaFriendBoard01[6];
		for( int i = 0; i < 6; i++ )
		{
			// Each board is parented to its slot object and placed at that slot's origin, so the
			// slot positions decide the layout.
			m_btn_obj_tbl[i]		= (GameObject)Instantiate( m_btn_pre );
			m_btn_obj_tbl[i].transform.parent	= m_btn_parent_tbl[i].transform;
			m_btn_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_btn_obj_scr_tbl[i]	= m_btn_obj_tbl[i].GetComponent<TortezaFriendBoard01>();
			// Registering the boards in the scroll lets the scroll move them; ButtonCalc later
			// refills their contents.
			m_scroll_scr.m_move_obj_tbl[i]	= m_btn_obj_tbl[i];
		}

		m_sort_use_flg			= false;
	}

	public void SetPageType( int type )
	{
		m_page_type			= type;
	}

	public void FriendListCalc()
	{
		m_scroll_scr.Calc();

		// スクロールによって箱を見える状態にしたら展開状態を閉じる.
		if( m_scroll_scr.GetScrollFlg() )
		{
			for( int i = 0; i < m_btn_obj_scr_tbl.Length; i++ )
			{
				m_btn_obj_scr_tbl[i].ClosePartsData();
			}
		}

		// While a capture runs, this either finishes it and redraws once, or redraws when more
		// icons have arrived; for example, with 3 of 10 sprites ready and m_now_model_num at 2,
		// the count becomes 3 and the list repaints.
		if( m_capture_flg )
		{
			if( m_model_capture.GetOrderComp() )
			{
				m_capture_flg	= false;
				m_capture_use_ok= true;
				ButtonCalc();
			}
			else
			{
				int i;
				Sprite[] icon_tbl = m_model_capture.GetSpriteList();
				int calc_num = 0;
				for( i = 0; i < icon_tbl.Length; i++ )
				{
					if( icon_tbl[i] != null )
					{
						calc_num++;
					}
				}
				if( m_now_model_num < calc_num )
				{
					m_now_model_num = calc_num;
					ButtonCalc();
				}
			}
		}
		
		// スクロール変化で計算し直し.
		if( m_scroll_scr.GetScrollChangeFlg() )
		{
			ButtonCalc();
		}
	}

	public void ResetScroll()
	{
		m_scroll_scr.ResetScroll();
	}

	public void Open()
	{
		// フレンド一覧を作成.
		SetList();

		m_in_out.Open();
		// SetList has already reset the scroll to 0 and drawn; this moves to m_init_point and
		// draws again for the new position.
		m_scroll_scr.InitScrollSet( m_init_point );
		ButtonCalc();
	}

	public bool IsOpen()
	{
		return m_in_out.IsOpenPlaying();
	}

	public void Close()
	{
		m_in_out.Close();

		// Stops any avatar loading still in progress; CaptureStopWait then reports whether the
		// stopped order has yet to complete.
		CaptureStop();
	}

	public bool IsClose()
	{
		return m_in_out.IsClosePlaying();
	}

	private void ButtonCalc()
	{
		// Index of the first visible entry: boards 0 to 4 show entries ide to ide+4, and board 5
		// shows entry ide-1.
		int ide = m_scroll_scr.GetScrollPoint();

		// モデルを作成したら装着画像を画像に差し替える.
		if( m_capture_flg )
		{
			if( m_model_capture.GetOrderComp() )
			{
				m_capture_flg	= false;
				m_capture_use_ok= true;
			}
		}

		int i;
		for( i = 0; i < 5; i++ )
		{
			// A board the scroll reports as disabled has its texts hidden; when no list is loaded,
			// every board does.
			if( m_scroll_scr.GetObjEnable( i ) && m_friend_list != null )
			{
				int target = i + ide;
				int new_target = target;
				if( m_sort_use_flg )
				{
					new_target = m_sort_tbl[target];
				}

				int exp;
				int num;
				int set_num;

				TortezaUserMeta user = m_friend_list[new_target].TargetUser;

				exp = user.Lv;
				m_btn_obj_scr_tbl[i].SetRank( exp );
				// The touch id is the list index after sorting, so touch handlers can index
				// m_friend_list directly.
				m_btn_obj_scr_tbl[i].SetTouchId( new_target );
				//アイコン
				Sprite icon;

				// Before the capture completes, a missing sprite falls back to m_avatar_dummy;
				// after it completes, the captured sprite is used as it is.
				if( m_capture_use_ok )
				{
					icon = m_model_capture.GetSprite( new_target );
				}
				else
				{
					if( m_model_capture.GetSprite( new_target ) == null )
					{
						icon = m_avatar_dummy;
					}
					else
					{
						icon = m_model_capture.GetSprite( new_target );
					}
				}
				
				m_btn_obj_scr_tbl[i].m_sprite_render.sprite = icon;

				// Converts the single-bit member id into a frame colour index: 1, 2, 4, 8 and 16
				// give 0 to 4, and any other value gives 5; for example, 8 gives 3.
				num = ( int )user.Deck.AvatarMemberId;
				if( num == 1 )
				{
					num = 0;
				}
				else if( num == 2 )
				{
					num = 1;
				}
				else if( num == 4 )
				{
					num = 2;
				}
				else if( num == 8 )
				{
					num = 3;
				}
				else if( num == 16 )
				{
					num = 4;
				}
				else
				{
					num = 5;
				}


				if( m_friend_list[new_target].FriendState == 0 )
				{		// フレンドが登録されている場合.
					m_btn_obj_scr_tbl[i].SetButtonTex( 0, -1 );
					m_btn_obj_scr_tbl[i].SetButtonTex( 1, 1 );
					m_btn_obj_scr_tbl[i].SetFriendFont( true );
					m_btn_obj_scr_tbl[i].SetFavorite( m_friend_list[new_target].CheckFriend );

					m_btn_obj_scr_tbl[i].SetLeaderWakuEnable( true );
					m_btn_obj_scr_tbl[i].SetWakuColor( num );
				}
				else
				{
					m_btn_obj_scr_tbl[i].SetFriendFont( false );
					m_btn_obj_scr_tbl[i].SetLeaderWakuEnable( false );

					// A FriendState other than 0, 1 or 2 leaves the button textures as they were.
					if( m_friend_list[new_target].FriendState == 1 )
					{	// 承認申請が来ている場合.
						m_btn_obj_scr_tbl[i].SetButtonTex( 0, -1 );
						m_btn_obj_scr_tbl[i].SetButtonTex( 1, 2 );
					}
					else if( m_friend_list[new_target].FriendState == 2 )
					{	// 申請中の場合.
						m_btn_obj_scr_tbl[i].SetButtonTex( 0, 0 );
						m_btn_obj_scr_tbl[i].SetButtonTex( 1, 2 );
					}
				}
			

				
				// プロフィールボタンは表示.
				m_btn_obj_scr_tbl[i].SetButtonEnable( 2, true );

				// 推しメン.
				num = 0;
				// Adds up the ids of the favourite members; favourites with ids 2 and 8 pass 10 to
				// SetOshiMember.
				set_num = user.AvatarMemberTbl.Length;
				for( int no = 0; no < set_num; no++ )
				{
					if( user.AvatarMemberTbl[no].Favorite )
					{
						num += (int)user.AvatarMemberTbl[no].AvatarMemberId;
					}
				}
				m_btn_obj_scr_tbl[i].SetName( user.Name );



				m_btn_obj_scr_tbl[i].SetOshiMember( num );


				// 称号.
				m_btn_obj_scr_tbl[i].SetShougou( TortezaCardListAsset.GetCongnomenList().GetIdToSprite(user.SelectAchievementId) );

				// ログイン時間.
				string text;
				text = TortezaMenuData.GetDateTimeDiff( user.LastPlayDate );
				m_btn_obj_scr_tbl[i].SetLoginTime( text );
				m_btn_obj_scr_tbl[i].SetLeaderLevel( user.Deck.HeadLv, user.Deck.BodyLv );
				m_btn_obj_scr_tbl[i].SetUserMeta( user );
			}
			else
			{
				m_btn_obj_scr_tbl[i].TextAllHide();
			}
		}

		// 一つ上の要素.
		if( ide > 0 )
		{
			// After the loop i equals 5, so this block fills the sixth board with entry ide-1; at
			// the top of the list, where ide is 0, that board is left untouched.
			int target = ide - 1;
			int new_target = target;
			if( m_sort_use_flg )
			{
				new_target = m_sort_tbl[target];
			}

			int exp;
			int num,set_num;
			TortezaUserMeta user = m_friend_list[new_target].TargetUser;
			exp = user.Lv;

			m_btn_obj_scr_tbl[i].SetRank( exp );
			m_btn_obj_scr_tbl[i].SetTouchId( new_target );

			//アイコン
			Sprite icon;

			if( m_capture_use_ok )
			{
				icon = m_model_capture.GetSprite( new_target );
			}
			else
			{
				icon = m_model_capture.GetSprite( new_target );
				if( m_model_capture.GetSprite( new_target ) == null )
				{
					icon = m_avatar_dummy;
				}
				else
				{
					icon = m_model_capture.GetSprite( new_target );
				}
			}

			m_btn_obj_scr_tbl[i].m_sprite_render.sprite = icon;

			num = ( int )user.Deck.AvatarMemberId;
			if( num == 1 )
			{
				num = 0;
			}
			else if( num == 2 )
			{
				num = 1;
			}
			else if( num == 4 )
			{
				num = 2;
			}
			else if( num == 8 )
			{
				num = 3;
			}
			else if( num == 16 )
			{
				num = 4;
			}
			else
			{
				num = 5;
			}

			if( m_friend_list[new_target].FriendState == 0 )
			{		// フレンドが登録されている場合.
				m_btn_obj_scr_tbl[5].SetButtonTex( 0, -1 );
				m_btn_obj_scr_tbl[5].SetButtonTex( 1, 1 );
				m_btn_obj_scr_tbl[5].SetFriendFont( true );

				m_btn_obj_scr_tbl[5].SetLeaderWakuEnable( true );
				m_btn_obj_scr_tbl[5].SetWakuColor( num );
			}
			else
			{
				m_btn_obj_scr_tbl[5].SetFriendFont( false );
				m_btn_obj_scr_tbl[5].SetLeaderWakuEnable( false );

				if( m_friend_list[new_target].FriendState == 1 )
				{	// 承認申請が来ている場合.
					m_btn_obj_scr_tbl[5].SetButtonTex( 0, -1 );
					m_btn_obj_scr_tbl[5].SetButtonTex( 1, 2 );
				}
				else if( m_friend_list[new_target].FriendState == 2 )
				{	// 申請中の場合.
					m_btn_obj_scr_tbl[5].SetButtonTex( 0, 0 );
					m_btn_obj_scr_tbl[5].SetButtonTex( 1, 2 );
				}
			}
			
			// プロフィールボタンは表示.
			m_btn_obj_scr_tbl[5].SetButtonEnable( 2, true );

			// 推しメン.
			num = 0;
			set_num = user.AvatarMemberTbl.Length;
			for( int no = 0; no < set_num; no++ )
			{
				if( user.AvatarMemberTbl[no].Favorite )
				{
					num += (int)user.AvatarMemberTbl[no].AvatarMemberId;
				}
			}
			m_btn_obj_scr_tbl[5].SetName( user.Name );



			m_btn_obj_scr_tbl[5].SetOshiMember( num );


			// 称号.
			m_btn_obj_scr_tbl[5].SetShougou( TortezaCardListAsset.GetCongnomenList().GetIdToSprite( user.SelectAchievementId ) );

			// ログイン時間.
			string text;
			text = TortezaMenuData.GetDateTimeDiff( user.LastPlayDate );
			m_btn_obj_scr_tbl[5].SetLoginTime( text );
			m_btn_obj_scr_tbl[5].SetLeaderLevel( user.Deck.HeadLv, user.Deck.BodyLv );
			m_btn_obj_scr_tbl[5].SetUserMeta( user );
		}
	}

	void Update()
	{
	}

	public void SetCanvas( GameObject obj )
	{
		m_canvas		= obj;
		for( int i = 0; i < C_BTN_NUM; i++ )
		{
			m_btn_obj_scr_tbl[i].SetCanvas( m_canvas );
		}
	}

	public void SetCanvasParentFalse( bool flg )
	{
		for( int i = 0; i < C_BTN_NUM; i++ )
		{
			m_btn_obj_scr_tbl[i].SetCanvasParentFalse( flg );
		}
	}

	public int GetBtnNum()
	{
		int num = m_btn_obj_scr_tbl.Length;

		return num;
	}

	public TortezaFriendBoard01 GetBtnScr( int no )
	{
		return m_btn_obj_scr_tbl[no];
	}

	public void SetInitScrollPoint( int point )
	{
		m_init_point	= point;
	}

	public void SetList()
	{
		// Page type 0 loads the registered friend list; any other value loads the full list.
		if( m_page_type == 0 )
		{
			// フレンド一覧を取得.
			m_friend_list = (TortezaFriendData[])TortezaMenuData.GetFriendList();
		}
		else
		{
			// フレンド全一覧を取得.
			m_friend_list = (TortezaFriendData[])TortezaMenuData.GetFriendAllList();
		}

		// アバターモデルの制御.
		m_capture_flg		= false;
		// Capture state is cleared before any new order; with a null list no capture starts and
		// both flags stay false.
		m_capture_use_ok		= false;

		if( m_friend_list == null )
		{
			Debug.Log("list num:0");
			
		}
		else
		{
			AvatarModelCapture();
			Debug.Log( "list num:" + m_friend_list.Length );

		}

		// Resets the scroll to the top and redraws, whether or not the list is null.
		m_scroll_scr.InitScrollSet( 0 );
		ButtonCalc();
	}

	public void Repaint()
	{
		ButtonCalc();
	}

	public void SetSortTbl( int[] tbl )
	{
		// The table is used as given, so it needs an entry for every display position that can be
		// shown.
		m_sort_use_flg = true;
		m_sort_tbl = tbl;
	}


	private void AvatarModelCapture()
	{
		int i;

		// Collects head, body, goods and background ids for each friend in list order, so capture
		// result n matches m_friend_list[n] and GetSprite takes the list index.
		int friend_num = (int)m_friend_list.Length;
		// An empty list resets the counter but starts no capture.
		m_now_model_num = 0;
		if( friend_num > 0 )
		{
			int[] head = new int[friend_num];
			int[] body = new int[friend_num];
			int[] goods = new int[friend_num];
			int[] back = new int[friend_num];

			for( i = 0; i < friend_num; i++ )
			{
				TortezaDeck user = m_friend_list[i].TargetUser.Deck;

				head[i]	= (int)user.AvatarHeadId;
				body[i]	= (int)user.AvatarBodyId;
				goods[i]	= (int)user.AvatarGoodsId;
				back[i]	= (int)user.AvatarBgId;
			}

			Debug.Log( "1:" + m_model_capture + " 2:" + head );

			m_model_capture.Init();
			m_model_capture.SetModelOrder( head,body,goods,back );
			m_capture_flg	= true;
			m_capture_use_ok= false;
		}
	}

	/// <summary>
	/// アバターモデルのロードをストップ.
	/// </summary>
	public void CaptureStop()
	{
		// Loading is stopped only when a capture order is active.
		if( m_capture_flg )
		{
			m_model_capture.LoadStop();
			Debug.Log( "CaptureStop" );
		}
	}

	/// <summary>
	/// アバターモデルのロードをストップした後、キャプチャーまで待機中か.
	/// </summary>
	/// <returns>true:CaptureStop後のキャプチャー待機中.</returns>
	public bool CaptureStopWait()
	{
		bool ret = false;
		if( m_capture_flg )
		{
			if( m_model_capture.GetOrderComp() == false )
			{
				ret = true;
			}
		}

		return ret;
	}
}
