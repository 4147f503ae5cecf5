/*
 * Drives a live-mode song picker. It builds an ordered list of playable song ids, fills a fixed
 * row of scrolling buttons with the songs at the current scroll offset, and shows a separate
 * confirmation button for the chosen song. Init must run first to create the buttons; Open then
 * rebuilds the list and refreshes the labels, and Calc runs each frame to scroll, detect long
 * presses and taps, and raise the end flag once the tapped button's animation ends. Mode, length,
 * difficulty and the info toggle are re-read from TortezaMenuData on each refresh, and
 * SetMusicText uses them to pick the chart whose cost, BPM and ranks it shows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using fenlavia;
using qualanex.entity;
using qualanex.response;
using qualanex.request;

public class TortezaLiveMusicList : MonoBehaviour
{
	/// <summary>
	/// Seconds a button must be held, summed over frames in ButtonLongTouchCheck, before the
	/// high-score view flag is raised.
	/// </summary>
	private const float C_PRESS_TIME =  0.3f;

	// 曲リストスクロール用ボタン
	public CguiBase m_in_out;
	public GameObject[] m_parent_tbl;
	public TortezaScroll m_scroll_obj;
	public GameObject m_btn_pre;
	public GameObject m_btn_ex_pre;
	/// <summary>
	/// Number of visible button slots, taken from m_parent_tbl; every per-button table is sized to
	/// it.
	/// </summary>
	private int m_len;
	private GameObject[] m_btn_obj_tbl;
	private CguiBtnBase[] m_btn_base_tbl;
	private TortezaLiveMusicBtn[] m_btn_scr_tbl;
	// 選択確認用ボタン
	public CguiBase m_in_out_ex;
	public GameObject m_parent_ex;
	private GameObject m_btn_ex_obj;
	private CguiBtnBase m_btn_ex_base;
	private TortezaLiveMusicBtn m_btn_ex_scr;

	private List<Music> m_music_list;
	private List<Movie> m_movie_list;
	private AreaResponse m_area_response;
	private int m_music_max;
	/// <summary>
	/// Ids of songs that have chart items and an enabled movie, in orderNo order; a button's id is
	/// an index into this table, not a song id.
	/// </summary>
	private int[] m_music_tbl;
	// 表示に使用するデータ番号へ変換するテーブル
	private int[] m_game_no_change_tbl;
	/// <summary>
	/// Index into m_game_no_change_tbl; m_music_len_no indexes m_music_len_change_tbl, while
	/// m_diff_no is compared to item difficulty directly.
	/// </summary>
	private int m_game_no;
	private int m_music_len_no;
	private int m_diff_no;
	private int m_sel_music_stamina;
	private bool m_info_change_flg;
	/// <summary>
	/// Slot index of the tapped button, polled in Calc while its animation plays.
	/// </summary>
	private int m_touch_btn_no;
	/// <summary>
	/// Set when a tap is accepted; while set, Calc takes no input and only waits for the button
	/// animation before setting m_end_flg.
	/// </summary>
	private bool m_end_wait;
	private bool m_end_flg;
	/// <summary>
	/// When true, only slot 0 is shown, holding the song at LiveMusicTblNo.
	/// </summary>
	private bool m_one_music_view;
	private bool m_scroll_stop;

	private prironor.audio.BelvevexAudioManager m_audio_manager;
	private TortezaAudioClipTbl m_audio_clip_tbl;
	// 選曲時の表示に使用する長さの変換テーブル
	private int[] m_music_len_change_tbl;

	private string m_campaign_text;
	private int m_campaign_type;
	/// <summary>
	/// Written by GetCampaignText and read right after by SetMusicText, so the campaign text must
	/// be built before the cost is shown.
	/// </summary>
	private bool m_stamina_half;

	private float m_long_touch_timer;
	/// <summary>
	/// True on any frame where some button is pressed; taps are ignored while it is set.
	/// </summary>
	private bool m_long_touch_flg;
	private bool m_high_score_view_flg;

	public void Init()
	{
		m_len = m_parent_tbl.Length;
		m_btn_obj_tbl = new GameObject[m_len];
		m_scroll_obj.m_move_obj_tbl = new GameObject[m_len];
		m_btn_scr_tbl = new TortezaLiveMusicBtn[m_len];
		m_btn_base_tbl = new CguiBtnBase[m_len];
		// Maps length setting 0 to musicType 1 and setting 1 to musicType 0.
		m_music_len_change_tbl = new int[2];
		m_music_len_change_tbl[0] = 1;
		m_music_len_change_tbl[1] = 0;
		// Each clone sits at the origin of its parent slot and is also registered with the scroll
		// object, so it moves with the scroll.
		for( int i = 0; i < m_len; ++i )
		{
			// ゲームのRootで追加するのでInstantiate
			m_btn_obj_tbl[i] = Instantiate( m_btn_pre ) as GameObject;
			m_btn_obj_tbl[i].transform.parent = m_parent_tbl[i].transform;
			m_btn_obj_tbl[i].transform.localPosition = Vector3.zero;
			m_scroll_obj.m_move_obj_tbl[i] = m_btn_obj_tbl[i];
			m_btn_scr_tbl[i] = m_btn_obj_tbl[i].GetComponent<TortezaLiveMusicBtn>();
			m_btn_base_tbl[i] = m_btn_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_btn_scr_tbl[i].SetCanvasParentFalse( true );
		}
		// ゲームのRootで追加するのでInstantiate
		m_btn_ex_obj = Instantiate( m_btn_ex_pre ) as GameObject;
		m_btn_ex_obj.transform.parent = m_parent_ex.transform;
		m_btn_ex_obj.transform.localPosition = Vector3.zero;
		m_btn_ex_scr = m_btn_ex_obj.GetComponent<TortezaLiveMusicBtn>();
		m_btn_ex_base = m_btn_ex_obj.GetComponent<CguiBtnBase>();
		m_btn_ex_scr.SetCanvasParentFalse( true );

		// Maps game modes 0, 1 and 2 to item types 1, 0 and 2 when chart items are matched.
		m_game_no_change_tbl = new int[3];
		m_game_no_change_tbl[0] = 1;
		m_game_no_change_tbl[1] = 0;
		m_game_no_change_tbl[2] = 2;

		m_one_music_view = false;
		m_scroll_stop = false;
	}

	private void ListCreate()
	{
		m_music_list = TortezaMenuData.GetMusicList();
		// Sorts ascending by orderNo.
		m_music_list.Sort( delegate(Music a, Music b) {
			return a.orderNo - b.orderNo;
		} );
		m_movie_list = TortezaMenuData.GetEnableMovieList();
		m_area_response = TortezaMenuData.GetLiveAreaResponseList();
		// LIVE可能フラグでチェックした数を取得し更に購入可能状態をチェック
		int[] work_tbl = new int[m_music_list.Count];
		int no = 0;
		for( int i = 0; i < m_music_list.Count; ++i )
		{
			work_tbl[i] = 0;
			if( m_music_list[i].musicItemList != null && m_music_list[i].musicItemList.Count > 0 )
			{
				Movie find = m_movie_list.Find( delegate( Movie movie ) {
					return ( movie.musicId == m_music_list[i].id );
				} );
				if( find != null )
				{
					work_tbl[no] = m_music_list[i].id;
					++no;
				}
			}
		}
		m_music_max = no;
		m_music_tbl = new int[m_music_max];
		for( int i = 0; i < m_music_max; ++i )
		{
			Debug.Log( "i0:" + i + " = " + work_tbl[i] );
			m_music_tbl[i] = work_tbl[i];
		}
		// スクロールはここで初期化
		m_scroll_obj.m_max_pos_num = m_music_max;
		m_scroll_obj.InitScrollSet( TortezaMenuData.LiveAllMusicPos );
		m_scroll_obj.ResetScroll();
	}

	public void Open()
	{
		ListCreate();

		m_game_no = TortezaMenuData.LiveGameMode;
		m_music_len_no = TortezaMenuData.LiveGameLen;
		m_diff_no = TortezaMenuData.LiveDiff;
		m_info_change_flg = TortezaMenuData.LiveInfoFlg;
		int len;
		int i;
		// In single view the scroll range is forced to 1 and reset, and only the first button is
		// opened.
		if( m_one_music_view == false )
		{
			len = m_len;
			// スクロールはここで初期化
			m_scroll_obj.m_max_pos_num = m_music_max;
		}
		else
		{
			len = 1;
			// フラグONならここで更新
			m_scroll_obj.m_max_pos_num = 1;
			m_scroll_obj.ResetScroll();
		}
		for( i = 0; i < len; ++i )
		{
			m_btn_base_tbl[i].Open();
		}
		m_touch_btn_no = 0;
		m_end_wait = false;
		m_end_flg = false;

		m_long_touch_timer = 0.0f;
		m_high_score_view_flg = false;

		// 開く直前に開始モーション
		m_in_out.Open();

		// 表示を更新する
		ButtonUpdate();
	}

	/// <summary>
	/// Saves the scroll position only if no song was tapped; after a tap, Calc has already stored
	/// the chosen table index there, so the list reopens at that song.
	/// </summary>
	public void Close()
	{
		// 閉じる直前に終了モーション
		m_in_out.Close();
		if( m_end_wait == false )
		{
			TortezaMenuData.LiveAllMusicPos = m_scroll_obj.GetScrollPoint();
		}
	}

	public void Calc()
	{
		// Once a tap is accepted, all input is ignored until the tapped button finishes its fix
		// animation.
		if( m_end_wait == true )
		{
			if( m_btn_base_tbl[m_touch_btn_no].IsFixAnim() == false )
			{
				// ボタン縮小待ち
				m_end_flg = true;
			}
			return;
		}

		// Scrolling and long-press checks are skipped while either tutorial flag is set or
		// scrolling has been stopped.
		if( TortezaMenuData.TutorialFlg == false &&
			TortezaMenuData.TutorialLocalFlg == false && m_scroll_stop == false )
		{
			m_scroll_obj.Calc();
		}
		// スクロールした際は更新
		if( m_scroll_obj.GetScrollChangeFlg() == true )
		{
			ButtonUpdate();
		}
		// チュートリアル中はID獲得出来ない、且つチュートリアルで禁止行動を取られると処理が止まるため
		if( TortezaMenuData.TutorialFlg == false &&
			TortezaMenuData.TutorialLocalFlg == false )
		{
			ButtonLongTouchCheck();
		}
		// ボタンのクリック確認
		int get_id = ButtonTouchCheck();

		// 長押し実行時はボタン押下無効
		if( m_long_touch_flg == true )
		{
			get_id = -1;
		}
		// An accepted tap plays the OK sound, so SetAudio must have been called first.
		if( get_id >= 0 )
		{
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
			TortezaMenuData.LiveAllMusicPos = get_id;
			m_end_wait = true;
		}
	}

	public bool GetEndFlg()
	{
		return m_end_flg;
	}

	// データを安全に取得する為表示の更新部分を順番処理に挟み込みます
	public void ButtonUpdate()
	{
		// Rebuilds the list if it was never built.
		if( m_music_tbl == null )
		{
			// 削除時に元データが無いのでバグ防止
			ListCreate();
		}

		m_game_no = TortezaMenuData.LiveGameMode;
		m_music_len_no = TortezaMenuData.LiveGameLen;
		m_diff_no = TortezaMenuData.LiveDiff;
		m_info_change_flg = TortezaMenuData.LiveInfoFlg;
		int tbl_no;
		int i;
		int now_pos = m_scroll_obj.GetScrollPoint();
		// middle_pos is the last slot, and it shows the song before the scroll point. Example:
		// m_len 5, now_pos 3: slots 0 to 3 show indices 3 to 6 and slot 4 shows 2; at now_pos 0,
		// slot 4 shows index 0 as well.
		int middle_pos = m_len - 1;
		int len = m_len;
		for( i = 0; i < len; ++i )
		{
			// 選択時はどのアイコンを押下しても良いので表示優先度を調整する
			if( m_one_music_view == false )
			{
				if( i == middle_pos )
				{
					if( now_pos > 0 )
					{
						tbl_no = now_pos - 1;
					}
					else
					{
						tbl_no = 0;
					}
				}
				else
				{
					tbl_no = i + now_pos;
				}
				// Slots that run past the end of the list are hidden.
				if( tbl_no < m_scroll_obj.m_max_pos_num && tbl_no < m_music_tbl.Length )
				{
					m_btn_obj_tbl[i].SetActive( true );
					m_btn_scr_tbl[i].SetIdTitle( m_music_tbl[tbl_no] );
					m_btn_scr_tbl[i].SetId( tbl_no );
					m_btn_scr_tbl[i].SetViewChange( m_info_change_flg );
					SetMusicText( m_music_tbl[tbl_no], m_btn_scr_tbl[i] );
				}
				else
				{
					m_btn_obj_tbl[i].SetActive( false );
				}
			}
			else if( i == 0 )
			{
				// Single view shows the song whose table index was last stored by a tap or a long
				// press.
				tbl_no = TortezaMenuData.LiveMusicTblNo;
				m_btn_obj_tbl[i].SetActive( true );
				m_btn_scr_tbl[i].SetIdTitle( m_music_tbl[tbl_no] );
				m_btn_scr_tbl[i].SetId( tbl_no );
				m_btn_scr_tbl[i].SetViewChange( m_info_change_flg );
				SetMusicText( m_music_tbl[tbl_no], m_btn_scr_tbl[i] );
			}
			else
			{
				m_btn_obj_tbl[i].SetActive( false );
			}
		}
	}

	/// <summary>
	/// When true, rebuilds the list, opens the confirmation panel and fills its texts, then sets
	/// its title from LiveMusicId; when false, only closes the panel.
	/// </summary>
	public void SelMusicCalc( bool flg )
	{
		if( flg == true )
		{
			ListCreate();

			m_in_out_ex.Open();
			m_btn_ex_obj.SetActive( true );
			m_btn_ex_base.Open();
			SelMusicUpdate();
			// TutorialScene用
			m_btn_ex_scr.SetIdTitle( TortezaMenuData.LiveMusicId );
		}
		else
		{
			m_in_out_ex.Close();
		}
	}

	// 選択時に内容を更新する際に使用します
	public void SelMusicUpdate()
	{
		m_game_no = TortezaMenuData.LiveGameMode;
		m_music_len_no = TortezaMenuData.LiveGameLen;
		m_diff_no = TortezaMenuData.LiveDiff;
		m_info_change_flg = TortezaMenuData.LiveInfoFlg;
		m_btn_ex_scr.SetViewChange( m_info_change_flg );
		SetMusicText( TortezaMenuData.LiveMusicId, m_btn_ex_scr );
	}

	/// <summary>
	/// Finds the song by id, then the chart item for the current mode, length and difficulty, and
	/// writes campaign, cost, BPM, difficulty and rank fields into the given button.
	/// </summary>
	private void SetMusicText( int id, TortezaLiveMusicBtn btn_scr )
	{
		string set_text;
		// 表示前にLIVEのバトル数が0である場合を考慮してここでチェック
		Music music = m_music_list.Find( delegate( Music i  ) {
			return ( i.id == id );
		} );
		// If no chart item matches, the method logs and returns, leaving the button's earlier
		// texts in place.
		MusicItem music_item = music.musicItemList.Find( delegate( MusicItem i ) {
			return ( i.type == m_game_no_change_tbl[m_game_no] && i.musicType == m_music_len_change_tbl[m_music_len_no] && i.defficulty == m_diff_no );
		} );
		if( music_item == null )
		{
			Debug.Log( "not data. game_no:" + m_game_no + " len:" + m_music_len_change_tbl[m_music_len_no] + " diff:" + m_diff_no );
			return;
		}
		// Ranks are shown only if the user has a record for this chart item.
		UserMusicItem music_user = null;
		if( m_area_response.userMusicItemList != null )
		{
			music_user = m_area_response.userMusicItemList.Find( delegate( UserMusicItem i ) {
				return ( i.musicItemId == music_item.id );
			} );
		}
		bool rank_disp;
		// 個人データが無い場合は非表示とする
		if( music_user == null )
		{
			rank_disp = false;
		}
		else
		{
			rank_disp = true;
		}

		// Built before the cost because it sets m_stamina_half.
		set_text = GetCampaignText();
		btn_scr.SetText( 3, set_text );

		m_sel_music_stamina = music_item.cpCost;
		// 体力半分キャンペーンタイプ？
		if( m_stamina_half == true )
		{
			// Integer halving rounds down: a cost of 15 shows 7.
			m_sel_music_stamina = m_sel_music_stamina / 2;
		}
		set_text = m_sel_music_stamina.ToString();
		btn_scr.SetText( 0, set_text );

		// A positive bpmMin shows a range such as "120-180"; otherwise only bpmMax is shown.
		if( music.bpmMin > 0 )
		{
			set_text = music.bpmMin.ToString() + "-" + music.bpmMax.ToString();
		}
		else
		{
			set_text = music.bpmMax.ToString();
		}
		btn_scr.SetText( 1, set_text );

		// ★は表示用可変難易度を表示させる
		int onpu = music_item.displayDefficulty;
		btn_scr.SetOnpu( onpu );

		// ランクデータ有無で横に出す文言の色を変える
		if( rank_disp == true )
		{
			// 現在のガール達の実績ランク遷移と逆の昇順で表示
			onpu = 5 - music_user.bestRank;
			// Ranks are shown inverted: bestRank 1 becomes 4, and the total rank is inverted on a
			// scale of 10 and halved, so bestTotalRank 4 becomes 3.
			btn_scr.SetRank( 0, onpu );
			onpu = 5 - music_user.bestScoreRank;
			btn_scr.SetRank( 1, onpu );
			onpu = ( 10 - music_user.bestTotalRank ) / 2;
			btn_scr.SetRank( 2, onpu );
			onpu = (int)music_user.bestRankValue;
			set_text = onpu.ToString();
			btn_scr.SetText( 2, set_text );
			btn_scr.SetTextEnable( 2, false );
		}
		else
		{
			// -1はブランク扱い
			btn_scr.SetRank( 0, -1 );
			// All three ranks are blank and the value text is "0".
			btn_scr.SetRank( 1, -1 );
			btn_scr.SetRank( 2, -1 );
			set_text = "0";
			btn_scr.SetText( 2, set_text );
			btn_scr.SetTextEnable( 2, false );
		}
	}

	private int ButtonTouchCheck()
	{
		int get_id = -1;
		// The first clicked button wins; the click is dropped while a long press or the high-score
		// view is active, but the loop still stops there. The table index and its song id are
		// stored in menu data.
		for( int i = 0; i < m_len; ++i )
		{
			if( m_btn_scr_tbl[i].GetClick() >= 0 )
			{
				if( m_long_touch_flg == false && m_high_score_view_flg == false )
				{
					get_id = m_btn_scr_tbl[i].GetId();
					m_touch_btn_no = i;
					TortezaMenuData.LiveMusicTblNo = get_id;
					TortezaMenuData.LiveMusicId = m_music_tbl[get_id];
				}
				break;
			}
		}
		// ボタン品質上、少なくとも合計クリック数分は確認しないと心中押しが発生するので回す
		for( int i = 0; i < m_len; ++i )
		{
			m_btn_scr_tbl[i].GetClick();
		}
		return get_id;
	}

	/// <summary>
	/// Tracks how long any button is held; the id of the last pressed button found is stored as
	/// LiveMusicTblNo.
	/// </summary>
	private void ButtonLongTouchCheck()
	{
		int get_id = -1;
		bool long_touch = false;
		for( int i = 0; i < m_len; ++i )
		{
			if( m_btn_scr_tbl[i].GetPress() >= 0 )
			{
				get_id = m_btn_scr_tbl[i].GetId();
				TortezaMenuData.LiveMusicTblNo = get_id;
				long_touch = true;
			}
		}

		// The timer adds up across frames while any button is held and resets on release; at 0.3 s
		// the high-score flag is raised and stays set until CloseHighScoreView.
		if( long_touch )
		{
			m_long_touch_timer += Time.deltaTime;

			if( m_long_touch_timer < C_PRESS_TIME )
			{
				get_id = -1;
			}
			else
			{
				m_high_score_view_flg = true;
			}
		}
		else
		{
			m_long_touch_timer = 0.0f;
		}
		m_long_touch_flg = long_touch;
	}


	public bool GetHighScoreViewFlg()
	{
		return m_high_score_view_flg;
	}

	/// <summary>
	/// Clearing this flag lets taps through again in ButtonTouchCheck.
	/// </summary>
	public void CloseHighScoreView()
	{
		m_high_score_view_flg = false;
	}


	/// <summary>
	/// Cost from the last SetMusicText call that found a chart item, after any halving.
	/// </summary>
	public int GetStaminaVal()
	{
		return m_sel_music_stamina;
	}

	public void SetOneMusicView( bool flg )
	{
		m_one_music_view = flg;
	}

	public void SetBtnPos( int no, float z_pos )
	{
		// Sets only z; x and y are reset to zero.
		Vector3 pos = new Vector3( 0.0f, 0.0f, z_pos );
		m_btn_obj_tbl[no].transform.localPosition = pos;
	}

	public void SetScrollStop( bool flg )
	{
		m_scroll_stop = flg;
	}

	public void SetAudio( prironor.audio.BelvevexAudioManager manager, TortezaAudioClipTbl clip_tbl )
	{
		m_audio_manager = manager;
		m_audio_clip_tbl = clip_tbl;
	}

	private string GetCampaignText()
	{
		Area area;
		area = TortezaMenuData.CitySelect;

		// キャンペーン
		if( area != null )
		{
			DateTime	now_time;
			now_time = System.DateTime.Now;

			TimeSpan	time_end = new TimeSpan( 0, 0, 0 );
			float head_dec = 0.0f;
			int head_type = 0;
			bool disp_bool = false;
			bool diff_bool = true;
			// The first positive correction wins, in the order cost, exp, coin, drop; the label
			// shows only while now lies between startDate and endDate, both ends included.
			if( area.areaBoost != null )
			{
				if( area.areaBoost.cpCostCorrect > 0 )
				{
					head_dec = (float)area.areaBoost.cpCostCorrect;
					head_type = 2;
				}
				else if( area.areaBoost.exCorrect > 0 )
				{
					head_dec = (float)area.areaBoost.exCorrect;
					head_type = 3;
				}
				else if( area.areaBoost.coinCorrect > 0 )
				{
					head_dec = (float)area.areaBoost.coinCorrect;
					head_type = 4;
				}
				else if( area.areaBoost.dropCorrect > 0 )
				{
					head_dec = (float)area.areaBoost.dropCorrect;
					head_type = 5;
				}
				if( now_time.CompareTo( area.areaBoost.startDate ) >= 0 &&
					now_time.CompareTo( area.areaBoost.endDate ) <= 0 )
				{
					// 残り時間計算したものを書く
					time_end = area.areaBoost.endDate - now_time;

					disp_bool = true;
				}
			}
			string ret_text = string.Empty;
			// Reset on every call, so it is true only while a cost campaign is running.
			m_stamina_half = false;
			// 開催時刻中
			if( disp_bool == true )
			{
				switch( head_type )
				{
				case 1:
					ret_text += TortezaTextTable.GetText( eTextTbl.challenge_ok );
					break;
				case 2:
					m_stamina_half = true;
					ret_text += TortezaTextTable.GetText( eTextTbl.city_stamina );
					ret_text += " ";
					break;
				case 3:
					ret_text += TortezaTextTable.GetText( eTextTbl.city_exp );
					ret_text += head_dec.ToString( "F1" );
					ret_text += TortezaTextTable.GetText( eTextTbl.bai );
					ret_text += " ";
					break;
				case 4:
					ret_text += TortezaTextTable.GetText( eTextTbl.city_coin );
					ret_text += head_dec.ToString( "F1" );
					ret_text += TortezaTextTable.GetText( eTextTbl.bai );
					ret_text += " ";
					break;
				case 5:
					ret_text += TortezaTextTable.GetText( eTextTbl.city_drop );
					ret_text += head_dec.ToString( "F1" );
					ret_text += TortezaTextTable.GetText( eTextTbl.bai );
					ret_text += " ";
					break;
				default:
					break;
				}
				// At least one day left shows days only (1 day 5 hours shows 1 day); at least one
				// hour shows hours and minutes; less than that shows minutes.
				if( diff_bool == true )
				{
					if( time_end.Days >= 1 )
					{
						ret_text += TortezaTextTable.GetText( eTextTbl.ato );
						ret_text += time_end.Days.ToString();
						ret_text += TortezaTextTable.GetText( eTextTbl.hi );
					}
					else if( time_end.Hours >= 1 )
					{
						ret_text += TortezaTextTable.GetText( eTextTbl.ato );
						ret_text += time_end.Hours.ToString();
						ret_text += TortezaTextTable.GetText( eTextTbl.hour );
						ret_text += time_end.Minutes.ToString();
						ret_text += TortezaTextTable.GetText( eTextTbl.minutes );
					}
					else if( time_end.Seconds >= 0 )
					{
						ret_text += TortezaTextTable.GetText( eTextTbl.ato );
						ret_text += time_end.Minutes.ToString();
						ret_text += TortezaTextTable.GetText( eTextTbl.minutes );
					}
				}
				else
				{
					ret_text = TortezaTextTable.GetText( eTextTbl.time_over );
				}
			}
			return ret_text;
		}
		return string.Empty;
	}
}
