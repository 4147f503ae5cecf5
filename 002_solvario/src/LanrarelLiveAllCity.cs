/*
 * Shows the scrolling list of normal areas through a fixed pool of button slots, plus one extra
 * button for a single selected area. Init instantiates a button under each parent and registers it
 * with the scroll object. Open rebuilds the area list, decides whether the new-area animation
 * runs, restores the saved scroll position and fills the slots. Calc then runs each frame: it
 * reveals the slots after a short delay, steps the flow state machine and records a touched area
 * in TortezaMenuData. ButtonUpdate and SetButtonData map the scroll position onto slots and work
 * out each slot's label, remaining time and icons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using qualanex.entity;
using qualanex.response;

public class LanrarelLiveAllCity : MonoBehaviour {

private enum eFlowType
{
	calc = 0,			/// 通常計算
	new_view_in,		/// 新規楽曲表示アニメ待ち
	new_view_wait,		/// 新規楽曲表示アニメ待ち
	new_view_out,		/// 新規楽曲表示アウトアニメ待ち
}
	
	public GameObject[] m_parent;

	public GameObject m_btn_base;

	public GameObject m_btn_ex_base;

	public TortezaScroll m_scroll_obj;

	public prironor.ae.BelvevexAEController m_scroll_in;

	public CguiBase m_new_challenge_gui;

	public GameObject m_touch_stopper;

	protected GameObject[] m_btn_tbl;
	protected LanrarelLiveAllCityButton[] m_city_btn_tbl;
	private CguiBtnBase[] m_city_btn_base_tbl;
	protected int m_len;
	/// <summary>
	/// Per slot, true when its area has hourly windows but none covers the current hour.
	/// ButtonTouchCheck ignores touches on such slots.
	/// </summary>
	private bool[] m_btn_timeout_tbl;

	private GameObject m_btn_ex;
	private LanrarelLiveAllCityButton m_city_btn_ex;
	private CguiBtnBase m_city_btn_ex_base;

	/// <summary>
	/// Slot index of the last accepted touch. Calc waits on that slot's fix animation before
	/// raising m_end_flg.
	/// </summary>
	private int m_touch_btn_no;
	private bool m_end_wait;

	private bool m_end_flg;

	/// <summary>
	/// m_open_play_flg stays false until Calc has revealed the list slots, and m_open_play_flg2
	/// stays false until SelAreaCalc has revealed the extra button. Both reveals count with the
	/// shared m_timer.
	/// </summary>
	private bool m_open_play_flg;
	private bool m_open_play_flg2;

	private AreaResponse m_area_result_response;

	//	エリアリスト
	private List<Area> m_area_list;

	//	フロータイプ
	private int m_flow_type;

	//	TOUCH_STOPPERのセーブ用
	private Vector3 m_touch_stopper_pos;

	//	オープンの待機タイマー
	private float m_timer;

	//	チュートリアルフラグ
	private bool m_tutorial_new_city_flg;
	private bool m_tutorial_flg;
	
	//	audio_manager
	private prironor.audio.BelvevexAudioManager m_audio_manager;
	
	private TortezaAudioClipTbl m_audio_clip_tbl;
	
	/// <summary>
	/// Read once through GetSoundId, which returns the value and resets it to -1.
	/// </summary>
	private int m_play_sound = -1;
	
	private string m_campaign_text;
	private int m_campaign_type;
	
	private int m_select_city_id;
	
	private bool m_new_city_flg;
	private bool m_new_city_end_flg;
	
	//	エリアの初期化
	public void Init()
	{
		m_len = m_parent.Length;
		
		m_btn_tbl = new GameObject[m_len];
		m_btn_timeout_tbl = new bool[m_len];

		//	パネルの数
		m_scroll_obj.m_move_obj_tbl = new GameObject[m_len];

		m_city_btn_tbl = new LanrarelLiveAllCityButton[m_len];
		m_city_btn_base_tbl = new CguiBtnBase[m_len];
		
		//	ボタンの初期化
		for( int ii = 0; ii < m_len; ii++ )
		{
			// Each slot's button is instantiated under the matching parent and also stored in the
			// scroll object's move table, so the scroll moves the same objects this class fills.
			m_btn_tbl[ii] = (GameObject)Instantiate(m_btn_base);
			m_btn_tbl[ii].transform.parent = m_parent[ii].transform;
			m_btn_tbl[ii].transform.localPosition = Vector3.zero;
			m_btn_timeout_tbl[ii] = false;
			m_scroll_obj.m_move_obj_tbl[ii] = m_btn_tbl[ii];
			m_city_btn_tbl[ii] = m_btn_tbl[ii].GetComponent<LanrarelLiveAllCityButton>();
			m_city_btn_base_tbl[ii] = m_btn_tbl[ii].GetComponent<CguiBtnBase>();
			m_city_btn_tbl[ii].SetCanvasParentFalse(true);
		}

		// The extra button sits under the first parent and starts hidden. SelAreaView fills it and
		// SelAreaCalc reveals it.
		m_btn_ex = (GameObject)Instantiate(m_btn_ex_base);
		m_btn_ex.transform.parent = m_parent[0].transform;
		m_btn_ex.transform.localPosition = Vector3.zero;
		m_city_btn_ex = m_btn_ex.GetComponent<LanrarelLiveAllCityButton>();
		m_city_btn_ex_base = m_btn_ex.GetComponent<CguiBtnBase>();
		m_city_btn_ex.SetCanvasParentFalse(true);
		m_btn_ex.SetActive( false );
		
		m_end_flg = false;
		m_end_wait = false;
		m_new_city_end_flg = false;

		if( TortezaMenuData.TutorialFlg )
		{
			m_tutorial_flg = true;
		}
		else
		{
			m_tutorial_flg = false;
		}
		m_flow_type = (int)eFlowType.calc;
	}
	
	private void ListInit()
	{
		//	エリア情報　リストから普通のエリアだけ取得
		m_area_list = TortezaMenuData.GetNormalAreaResponseList().areaList.FindAll(   i => i.type == 0 );

		//	ソート
		m_area_list.Sort((a , b ) => b.orderNo - a.orderNo);

		//	ソートに情報リスト格納
		m_scroll_obj.m_max_pos_num = m_area_list.Count;
	}
	
	public void Open()
	{
		bool new_city_flg = false;
		int max_area, max_area_play, ii;
		
		List<UserArea> user_area_list;
		
		m_touch_stopper.SetActive(false);

		user_area_list = TortezaMenuData.GetLiveAreaResponseList().userAreaList;
		m_len = m_parent.Length;
		
		//	エリア情報のリストに
		ListInit();

		//	カウントを取得して比較
		max_area = m_area_list.Count;
		max_area_play = 0;
		
		m_btn_tbl[0].transform.localPosition = Vector3.zero;
		
		//	リストのカウント分　比較し　新規エリアならチェック
		for( ii = 0; ii < max_area; ii++ )
		{
			// An area counts as new when the user has no record for it or has played it zero
			// times.
			UserArea result = user_area_list.Find( i => i.areaId == m_area_list[ii].id );
			
			//	リザルトが存在しない＝新規
			if( result != null )
			{
				//	プレイカウントが０のものが新規楽曲
				if( result.playCount == 0 )
				{
					max_area_play++;
					new_city_flg = true;
				}
			}
			else
			{
				//	リザルトがない楽曲は全部新規
				max_area_play++;
				new_city_flg = true;
			}
		}
		
		//	新規楽曲開放フラグが立ってなければ通常表示
		if( !TortezaMenuData.NewCityFlg )
		{
			new_city_flg = false;
		}
		
		//	表示フローを変更
		if( new_city_flg )
		{
			m_flow_type = (int)eFlowType.new_view_in;
			TortezaMenuData.NewCityFlg = false;
		}
		
		m_new_city_flg = new_city_flg;
		
		for( ii = 0; ii < m_len; ii++ )
		{
			m_city_btn_tbl[ii].Open();
			m_btn_tbl[ii].SetActive(false);
		}

			// The saved top position is clamped so that at most the last eight areas fill the
			// view. With 20 areas a saved 15 becomes 12; with 5 areas it becomes 0.
			if( m_scroll_obj.m_max_pos_num - 8 <= TortezaMenuData.LiveAllCityPos )
			{
				int temp_int;
				
				temp_int = m_scroll_obj.m_max_pos_num - 8;
				
				if( temp_int < 0 )
				{
					temp_int = 0;
				}

				TortezaMenuData.LiveAllCityPos = temp_int;
			}

		m_scroll_obj.InitScrollSet( TortezaMenuData.LiveAllCityPos );
		m_scroll_obj.ResetScroll();
		
		// ButtonUpdate activates every filled slot, so the slots are deactivated again right
		// after. Calc reactivates the visible ones after its 0.25 second delay.
		ButtonUpdate();
		
		//	アクティブを外しておく
		for( ii = 0; ii < m_len; ii++ )
		{
			m_btn_tbl[ii].SetActive(false);
		}

		m_scroll_in.Play();
		m_end_flg = false;
		m_end_wait = false;
		
		// Setting m_open_play_flg to false arms the delayed reveal in Calc. Setting
		// m_open_play_flg2 to true keeps SelAreaCalc idle until SelAreaView(true) arms it again.
		m_open_play_flg = false;
		m_open_play_flg2 = true;
		m_timer = 0;
	}

	public void Close()
	{
		m_len = m_parent.Length;
		
		// The scroll position is saved only when no selection is pending, because a selection has
		// already stored a clamped position in Calc.
		if( m_end_wait == false )
		{
			TortezaMenuData.LiveAllCityPos = m_scroll_obj.GetScrollPoint();
		}
		
		for(int ii = 0; ii < m_len; ii++)
		{
			m_city_btn_base_tbl[ii].Close();
		}
		
		m_scroll_in.ReversePlay();
		m_end_flg = false;
		m_end_wait = false;
	}

	/// <summary>
	/// タッチストッパーを戻す
	/// </summary>
	public void Open2()
	{
		m_len = m_parent.Length;

		for( int ii = 0; ii < m_len; ii++ )
		{
			m_city_btn_tbl[ii].m_ae_tbl[ (int)LanrarelLiveAllCityButton.eAeTbl.in_ae ].Play();
		}
		
		ButtonUpdate();
		
		m_scroll_in.Play();
		
		m_touch_stopper.transform.localPosition = m_touch_stopper_pos;
		m_touch_stopper.SetActive(false);
	}
	
	/// <summary>
	/// タッチストッパーを手前に置く
	/// </summary>
	public void Close2()
	{
		m_len = m_parent.Length;

		//	エリア数分
		for( int ii = 0; ii < m_len; ii++ )
		{
			//	イン
			m_city_btn_tbl[ii].m_ae_tbl[ (int)LanrarelLiveAllCityButton.eAeTbl.in_ae ].ReversePlay();
		}
		
		//	タッチストッパーを手前に移動
		m_touch_stopper_pos = m_touch_stopper.transform.localPosition;
		// The stopper's position is saved before it moves to z -100, and Open2 restores it, so
		// Close2 must run before Open2.
		Vector3 pos =  new Vector3();
		pos.x = 0;
		pos.y = 0;
		pos.z = -100;
		m_touch_stopper.transform.localPosition = pos;
		
		m_scroll_in.ReversePlay();
		m_touch_stopper.SetActive(true);
	}

	/// <summary>
	/// 計算処理
	/// </summary>
	public void Calc()
	{
		//	楽曲リストの呼び出し終了で次に移る
		if( m_end_wait )
		{
			// While a selection is pending nothing else runs. m_end_flg rises once the touched
			// slot's fix animation has ended, and GetEndFlg reports it.
			if( m_city_btn_base_tbl[m_touch_btn_no].IsFixAnim() == false )
			{
				m_end_flg = true;
			}
			
			return;
		}
		
		//	楽曲リストの読み込み
		if( m_open_play_flg == false )
		{
			m_timer += Time.deltaTime;
			int pos_number;
			
			int temp = m_scroll_obj.GetScrollPoint();
			
			//	0.25秒以上経ったら描画する
			if( m_timer > 0.25f )
			{
				//	見えているはずの画面
				for(int ii = 0; ii < m_len; ii++)
				{
					//	 楽曲見えるか
					if( ii == ( m_len - 1 ) )
					{
						if( temp > 0 )
						{
								pos_number = temp - 1;
						}
						else
						{
							pos_number = 0;
						}
					}
					else
					{
							pos_number = ii + temp;
					}

					// Uses the same slot mapping as ButtonUpdate. Slots whose item lies past the
					// end of the list stay hidden.
					if( pos_number < m_scroll_obj.m_max_pos_num )
					{
						m_city_btn_tbl[ii].m_ae_tbl[ (int)LanrarelLiveAllCityButton.eAeTbl.in_ae ].Play();
						m_btn_tbl[ii].SetActive(true);
					}
				}
				
				m_timer = 0;
				
				m_open_play_flg = true;
			}
		}
		
		//	楽曲一覧のフロー
		switch( m_flow_type )
		{
			//	通常フロー
			case (int)eFlowType.calc:
				// ButtonUpdate runs only when the scroll reports a change, so slot contents are
				// refilled only when the top index moves.
				m_scroll_obj.Calc();
				if( m_scroll_obj.GetScrollChangeFlg() )
				{
					ButtonUpdate();
				}
				
				int select_id = ButtonTouchCheck();
				if( select_id >= 0 )
				{
					TortezaMenuData.CitySelect = m_area_list[select_id];

					m_end_wait = true;
					// The stored position is the selected index, clamped to the number of areas
					// minus eight and then to zero. With 20 areas, choosing 15 stores 12 and
					// choosing 5 stores 5.
					if( m_scroll_obj.m_max_pos_num - 8 > select_id )
					{
						TortezaMenuData.LiveAllCityPos = select_id;
					}
					else if( m_scroll_obj.m_max_pos_num - 8 > 0 )
					{
						TortezaMenuData.LiveAllCityPos = m_scroll_obj.m_max_pos_num - 8;
					}
					else
					{
						TortezaMenuData.LiveAllCityPos = 0;
					}
				}
				break;
			
			//	NEW楽曲解放　OPEN
			case (int)eFlowType.new_view_in:
				// The touch stopper blocks the list while animation 0 plays. After it ends, a
				// mouse press starts animation 2, and when that ends the flow returns to calc.
				m_touch_stopper.SetActive(true);
				m_new_challenge_gui.PlayAe(0,false);
				m_flow_type = (int)eFlowType.new_view_wait;
				
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_city), false );
				break;
			
			//	アウトのWAIT
			case (int)eFlowType.new_view_wait:
				if( m_new_challenge_gui.IsPlayingAe(0) == false )
				{
					if (Input.GetMouseButtonDown (0)) {
						m_new_challenge_gui.PlayAe (2,false);
						m_flow_type = (int)eFlowType.new_view_out;
					}
				}
				break;
				
			//	アウトのWAIT
			case (int)eFlowType.new_view_out:
				if( m_new_challenge_gui.IsPlayingAe(2) == false )
				{
					m_tutorial_new_city_flg = true;
					// During a tutorial the flow stays in new_view_out, so this branch repeats
					// each frame and sets the same flags.
					if( m_tutorial_flg == false )
					{
						m_touch_stopper.SetActive(false);
						m_flow_type = (int)eFlowType.calc;
					}
					else
					{
						m_touch_stopper.SetActive(false);
					}
					
					m_new_city_end_flg = true;
					m_new_city_flg = false;
				}
				break;
			default:
				Debug.Log( "LanrarelLiveAllCity m_flow_type error!!!! " + m_flow_type );
				break;
		}
	}
	
	public bool GetEndFlg()
	{
		return m_end_flg;
	}

	public void SelAreaCalc()
	{
		// Reveals the extra button once, 0.25 seconds after SelAreaView(true) armed it again. It
		// counts with the same m_timer as the list reveal.
		if( m_open_play_flg2 == false )
		{
			m_timer += Time.deltaTime;

			//	0.25秒以上経ったら描画する
			if( m_timer > 0.25f )
			{
				m_city_btn_ex.m_ae_tbl[ (int)LanrarelLiveAllCityButton.eAeTbl.in_ae ].Play();
				m_btn_ex.SetActive(true);
				m_open_play_flg2 = true;
			}
		}
	}

	public void SelAreaView( bool flg )
	{
		// The area list does not exist yet when this runs before Open or ListInit, so it is built
		// here.
		if( m_area_list == null )
		{
			ListInit();
		}

		//	写真の位置　
		Vector3 send_pos = m_btn_ex.transform.localPosition;
		// Sets the extra button's z to -350, closer to the front than the -100 the touch stopper
		// gets in Close2.
		send_pos.z = -350;
		m_btn_ex.transform.localPosition = send_pos;

		// m_open_play_flg is set so Calc does not run the delayed list reveal while a single area
		// is shown.
		m_open_play_flg = true;
		
		int city_id = TortezaMenuData.SelAreaId;
		
		int change_idx = 0;
		
		// Finds the list index of TortezaMenuData.SelAreaId. When no area matches, index 0 is
		// used.
		for(int ii = 0; ii < m_area_list.Count; ii++)
		{
			if( m_area_list[ii].id == city_id )
			{
				change_idx = ii;
				break;
			}
		}
		
		if( flg == true )
		{
			m_city_btn_ex_base.Open();
			m_open_play_flg2 = false;
			m_timer = 0;
			
			m_select_city_id = m_area_list[change_idx].id;
			
			SetButtonData(change_idx, m_btn_ex, m_city_btn_ex);
			// The campaign text is read back from the extra button's first text after
			// SetButtonData has filled it.
			m_campaign_text = m_city_btn_ex.m_text_tbl[0].GetTextScr().text;
			m_campaign_type = 0;
			
				m_btn_ex.SetActive(false);
		}
		else
		{
			// Index 3 is in_ae, so false plays the extra button's in animation backwards.
			m_city_btn_ex.m_ae_tbl[3].ReversePlay();
		}
	}
	
	public void ButtonUpdate()
	{
		int temp = m_scroll_obj.GetScrollPoint();
		
		for(int ii = 0; ii < m_len; ii++)
		{
			int view_order;
			
			// Slots 0 to m_len-2 show items from temp onward, and the last slot shows the item
			// just above the top, temp-1, or 0 at the top. For m_len 9 and temp 3, slots 0 to 7
			// show items 3 to 10 and slot 8 shows item 2.
			if( ii == ( m_len - 1 ) )
			{
				if( temp > 0 )
				{
						view_order = temp - 1;
				}
				else
				{
					view_order = 0;
				}
			}
			else
			{
					view_order = ii + temp;
			}

			if( view_order < m_scroll_obj.m_max_pos_num )
			{
				SetButtonData(view_order, m_btn_tbl[ii], m_city_btn_tbl[ii], ii);
			}
			else
			{
				m_btn_tbl[ii].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Fills one button from m_area_list[no]. temp_int first carries the label type (1 for running,
	/// 2 to 5 for boost kinds), and setText says whether a label is shown. tar_date is the end
	/// moment whose distance from now becomes the remaining time. attachment is false when the area
	/// has hourly windows but none contains the current hour. Later, temp_int is reused as the flag
	/// icon type.
	/// </summary>
	private void SetButtonData(int no, GameObject btn_obj, LanrarelLiveAllCityButton btn_src, int idx = -1)
	{
		DateTime now_date = System.DateTime.Now;
		DateTime tar_date;
		bool setText, newText, clearText;
		int temp_int, temp2_int, for_idx, max_for_idx;
		bool timeText = false;

		//	表示切替フラグ
		setText = false;
		//	NEWマーク表示フラグ
		newText = false;
		//	クリアアイコン表示フラグ
		clearText = false;
		
		List<UserArea> user_area_list;
		UserArea result_area;
		
		//	ブースト倍率
		float temp_float;
		
		temp_int = 0;
		user_area_list = TortezaMenuData.GetLiveAreaResponseList().userAreaList;
		
		// A set end date makes tar_date that date's midnight. When no hourly window matches, the
		// later one-day step moves it to the end of that day.
		if( m_area_list[no].endDate != DateTime.MinValue )
		{
			tar_date = new System.DateTime(m_area_list[no].endDate.Year, m_area_list[no].endDate.Month, m_area_list[no].endDate.Day);
			setText = true;
			temp_int = 1;
		}
		else
		{
			tar_date = new System.DateTime(now_date.Year, now_date.Month, now_date.Day);
		}
		
		//	加算時間用
		TimeSpan remain;
		
		//	今日から何日後のデータかを調べて
		//	エリア情報に指定された　曜日情報
		temp2_int = 0;
		
		if( m_area_list[no].dayOfWeek != null && m_area_list[no].dayOfWeek != string.Empty )
		{
			// In dayOfWeek, each value minus one is compared with DayOfWeek, so 1 means Sunday and
			// an unparsable entry never matches. temp2_int counts how many consecutive days from
			// today are listed. Setting for_idx to -1 restarts the scan after each match, and the
			// restart stops once the count reaches 7. Example: on a Wednesday with "4,5", the
			// count is 2, so tar_date becomes tomorrow's midnight and, after the one-day step, the
			// end of Thursday.
			string[] temp_data = m_area_list[no].dayOfWeek.Split(',');
			
			int temp_data_len = temp_data.Length;
			int[] temp_daycount = new int[temp_data_len];
			
			for( for_idx = 0; for_idx < temp_data_len; for_idx++ )
			{
				int.TryParse( temp_data[for_idx], out temp_daycount[for_idx] );
				
				if( temp_daycount[for_idx] - 1 == (int)now_date.DayOfWeek )
				{
					temp2_int = 1;
				}
			}
			
			if( temp2_int > 0 )
			{
				for_idx = 0;

				for( ; for_idx < temp_data_len; for_idx++ )
				{
					int temp3_int = (int)now_date.DayOfWeek + temp2_int;
					temp3_int = temp3_int % 7;

					if( temp_daycount[for_idx] - 1 == temp3_int )
					{
						temp2_int++;
						
						if( temp2_int < 7 )
						{
							for_idx = -1;
						}
					}
				}
			}

			//	終了まで何日あるかを調べる
			tar_date = new System.DateTime(now_date.Year, now_date.Month, now_date.Day);
			TimeSpan remain2 = System.TimeSpan.FromDays(temp2_int - 1);
			tar_date = tar_date + remain2;
			
			setText = true;
			temp_int = 1;
		}

		//	開始時間と終了時間を比較
		max_for_idx = m_area_list[no].areaActiveTimeList.Count;
		
		for_idx = -1;
		temp2_int = 0;
		
		//	エリアのアクティブ時間数で捜査
		bool attachment = true;
		
		if( max_for_idx > 0 )
		{
			attachment = false;
			// Hourly windows are [startHour, endHour), with endHour 0 meaning 24. The first window
			// containing the current hour ends today at its end hour. For example, a window from
			// 18 to 0 checked at 20:30 gives tar_date at midnight and 3 hours 30 minutes
			// remaining.
			for( int ii = 0; ii < max_for_idx; ii++ )
			{
				temp2_int = m_area_list[no].areaActiveTimeList[ii].endHour;
				if( temp2_int == 0 )
				{
					temp2_int = 24;
				}
				if( now_date.Hour >= m_area_list[no].areaActiveTimeList[ii].startHour && now_date.Hour < temp2_int)
				{
					for_idx = ii;
					temp2_int = ( m_area_list[no].areaActiveTimeList[ii].endHour == 0 ) ? 24 : m_area_list[no].areaActiveTimeList[ii].endHour;
					attachment = true;
						break;
				}
			}
		}
		
		if( for_idx >= 0 )
		{
			//	終了時間を今日の日付	＋設定された時間で指定
			remain = System.TimeSpan.FromHours(temp2_int);
			tar_date = new System.DateTime(now_date.Year, now_date.Month, now_date.Day);
			tar_date = tar_date + remain;
			
				setText = true;
			
			temp_int = 1;
		}
		else
		{
			//	通常の方は1日足す
			remain = System.TimeSpan.FromDays(1);
			// With no matching window, the date from the earlier steps moves on by one day, to the
			// end of that day.
			tar_date = tar_date + remain;
		}
		
		//	残り時間
		remain = tar_date - now_date;
		temp_float = 0.0f;

		// The first positive value among cpCostCorrect, exCorrect, coinCorrect and dropCorrect
		// picks label type 2 to 5 and its multiplier, even outside the boost period. Only inside
		// [startDate, endDate] does the remaining time become endDate minus now and the label
		// become visible.
		if( m_area_list[no].areaBoost != null )
		{
			if( m_area_list[no].areaBoost.cpCostCorrect > 0 )
			{
				temp_float = (float)m_area_list[no].areaBoost.cpCostCorrect;
				temp_int = 2;
			}
			else if( m_area_list[no].areaBoost.exCorrect > 0 )
			{
				temp_float = (float)m_area_list[no].areaBoost.exCorrect;
				temp_int = 3;
			}
			else if( m_area_list[no].areaBoost.coinCorrect > 0 )
			{
				temp_float = (float)m_area_list[no].areaBoost.coinCorrect;
				temp_int = 4;
			}
			else if( m_area_list[no].areaBoost.dropCorrect > 0 )
			{
				temp_float = (float)m_area_list[no].areaBoost.dropCorrect;
				temp_int = 5;
			}
			
			int temp_for_idx = 0;
			
			 temp2_int = m_area_list[no].areaBoost.endDate.Hour;
				if( temp2_int == 0 )
				{
					temp2_int = -1;
				}

			if( now_date.CompareTo( m_area_list[no].areaBoost.startDate ) >= 0 && now_date.CompareTo( m_area_list[no].areaBoost.endDate ) <= 0 )
			{
				temp_for_idx = temp2_int;
				tar_date = m_area_list[no].areaBoost.endDate;
				
				remain = System.TimeSpan.FromHours(temp_for_idx);
				tar_date = tar_date + remain;
				
				remain = m_area_list[no].areaBoost.endDate - now_date;
				
	Debug.Log( "tar date:" + tar_date + " now date:" + now_date );
				
				setText = true;
			}
		}

		btn_obj.SetActive(true);

		btn_src.m_city_name_sprite.SetSprite(no);
		btn_src.SetButtonId(no);

		string text;
		text = string.Empty;
		
		//	開催中楽曲の際　開催中の旨を
		if( setText == true )
		{
			// Type 2 shows no multiplier. Types 3 to 5 show it with one decimal place, so a
			// multiplier of 2 prints as 2.0.
			switch(temp_int)
			{
				//	開催中
				case 1:
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.challenge_ok );
					break;
				//	スタミナ
				case 2:
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_stamina );
					text += " ";
					break;
				//	経験値
				case 3:
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_exp );
					text += temp_float.ToString( "F1" );
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.bai );
					text += " ";
					break;
				//	コイン
				case 4:
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_coin );
					text += temp_float.ToString( "F1" );
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.bai );
					text += " ";
					break;
				//	ドロップ
				case 5:
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.city_drop );
					text += temp_float.ToString( "F1" );
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.bai );
					text += " ";
					break;
			}
			
			if( attachment == true )
			{
				// A remaining time of at least one day shows days. Otherwise at least one hour
				// shows hours and minutes, and anything less shows minutes only; a 3 hour 30
				// minute remainder shows 3 and 30.
				if( remain.Days >= 1 )
				{
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.ato );
					text +=  remain.Days + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.hi );
				}
				else if( remain.Hours >= 1 )
				{
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.ato );
					text += remain.Hours + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.hour ) + remain.Minutes + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.minutes );
				}
				else if( remain.Seconds >= 0 )
				{
					text += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.ato );
					text += remain.Minutes + fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.minutes ); 
				}
			}
			else
			{
				// When the area has hourly windows but none is current, the whole label is
				// replaced by the time-over text and the slot is marked so its touches are
				// ignored. This happens only when an earlier rule has already set setText.
				text = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.time_over );
				timeText = true;
			}
			
			btn_src.SetText(text);
		}
		
		// Called even when no label applies, so a reused slot drops the text left over from the
		// area it showed before.
		btn_src.SetText(text);
		
		// The sprite index passed is the area id minus one. LanrarelLiveAllCityButton.SetCityNo
		// remaps two special values.
		btn_src.SetCityNo(m_area_list[no].id - 1);
		// No user record shows the NEW mark without a flag icon. Otherwise a completed area shows
		// icon 1, a cleared one shows icon 0, and NEW is shown only when playCount is zero.
		result_area = user_area_list.Find( i => i.areaId == m_area_list[no].id );
		
			//	リザルトが存在しなかったら
			if( result_area == null )
			{
				clearText = false;
				newText = true;
				temp_int = 0;
			}
			else
			{
				//	コンプリート
				if( result_area.areaComp )
				{
					clearText = true;
					temp_int = 1;
				}
				//	クリア
				else if( result_area.areaClear )
				{
					clearText = true;
					temp_int = 0;
				}
				else
				{
					clearText = false;
					temp_int = 0;
				}
				
				if( result_area.playCount > 0 )
				{
					newText = false;
				}
				else
				{
					newText = true;
				}
			}
		
			btn_src.SetFlagIcon(clearText,temp_int);

			btn_src.SetNewText(newText);
			
		//	タイムオーバー
		if( idx >= 0 )
		{
			// Only list slots pass idx. The extra button passes -1 and keeps no time-over state.
			m_btn_timeout_tbl[idx] = timeText;
		}
	}

	private int ButtonTouchCheck()
	{
		int return_val = -1;
		
		// Slots are checked in order, and the first touched slot not marked time-over wins.
		// GetTouchButton clears each flag it reads, while slots after the winner keep theirs until
		// the next check. The button id is an index into m_area_list, stored both as the selected
		// id and as the selected area data.
		for(int ii = 0; ii < m_len; ii++)
		{
			//	押下かつタイムオーバー以外
			if( (m_city_btn_tbl[ii].GetTouchButton() == true) && (m_btn_timeout_tbl[ii] == false ))
			{
				return_val = m_city_btn_tbl[ii].GetButtonId();

				TortezaMenuData.SelAreaId = m_area_list[return_val].id;
				
				m_touch_btn_no = ii;
				
				TortezaMenuData.LiveSelAreaData = m_area_list[return_val];
				
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false );
				
				break;
			}
		}
		return return_val;
	}

	public void SetBtnPos(int no, float z_pos)
	{
		Vector3 temp_pos = new Vector3( 0 , 0, z_pos );
		m_btn_tbl[no].transform.localPosition = temp_pos;
	}

	/// <summary>
	/// Reports the new-area flag only while TortezaMenuData.TutorialLocalFlg is set; otherwise
	/// returns false.
	/// </summary>
	public bool GetTutorialNewCityFlg()
	{
		bool temp_flg;
		
		temp_flg = false;
		
		if( TortezaMenuData.TutorialLocalFlg )
		{
			temp_flg = m_tutorial_new_city_flg;
		}
		
		return temp_flg;
	}
	
	public bool GetNewCityFlg()
	{
		return m_new_city_flg;
	}
	
	public int GetSoundId()
	{
		int sound_id;
		
		sound_id = m_play_sound;
		m_play_sound = -1;
		
		return sound_id;
	}
	
	/// <summary>
	/// Type 0 reports whether the list slots have been revealed; any other value reports the same
	/// for the extra button.
	/// </summary>
	public bool GetOpenFlg( int type )
	{
		bool return_f;
		
		return_f = false;
		
		if( type == 0 )
		{
			return_f = m_open_play_flg;
		}
		else
		{
			return_f = m_open_play_flg2;
		}
		
		return return_f;
	}
	
	/// <summary>
	/// エリアID 1 がクリア済みか
	/// </summary>
	public bool CheckNagoyaClear()
	{
		// True only when the user record for area id 1 exists and is cleared or completed. A
		// missing list or record gives false.
		List<UserArea> user_area_list;
		UserArea result_area = null;
		bool clear_flg = false;
		
		user_area_list = TortezaMenuData.GetLiveAreaResponseList().userAreaList;
		
		if( user_area_list != null )
		{
			result_area = user_area_list.Find( i => i.areaId == 1 );
		}
		
		if( result_area != null )
		{
			if( result_area.areaClear || result_area.areaComp )
			{
				clear_flg = true;
			}
		}
		
		return clear_flg;
	}
	
	public void SetAudio( prironor.audio.BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl )
	{
		m_audio_manager = audio_manager;
		m_audio_clip_tbl = audio_clip_tbl;
	}
	
	public string GetCampaignText()
	{
		return m_campaign_text;
	}

	public int GetCampaignType()
	{
		return m_campaign_type;
	}
	
	public int GetSelectCityId()
	{
		return m_select_city_id;
	}
	
	public void SetTouchStopperActive( bool flg )
	{
		m_touch_stopper.SetActive(flg);
	}
	
	public bool GetNewCityEndFlg()
	{
		return m_new_city_end_flg;
	}
	
	public void ResetNewCityEndFlg()
	{
		m_new_city_end_flg = false;
	}
}
