/*
 * Shows the missions of the selected city area as a scrolling list of reused buttons. Init makes
 * one button per parent slot. Open sorts the missions, puts a boss mission first, counts cleared
 * missions and restores the scroll position. Calc runs each frame: either normal scrolling and
 * touch handling, or, when a mission lock was just opened for this area, a chain of unlock
 * animations. After a touch, GetEndFlg turns true once the touched button's animation ends, and
 * GetSoundId hands out each pending sound id once.
 */
using UnityEngine;
using qualanex.entity;
using System;

public class TortezaLiveAllMissionIn : MonoBehaviour
{
	private enum eFlowType{
		calc,
		lock_open_wait,
		lock_break_in,
		lock_ae_in,
		lock_ae_wait,
		lock_ae_out,
	};

	public CguiBase m_in_out;

	public GameObject [] m_parent_tbl;
	public TortezaScroll m_scroll_obj;
	public GameObject m_btn_pre;
	public CguiBase m_lock_ae_base;
	public GameObject m_touch_stopper;

	int m_len;
	GameObject [] m_btn_obj_tbl;
	CguiBtnBase [] m_btn_base_tbl;
	TortezaButtonMissionLiveAll [] m_btn_scr_tbl;
	int m_touch_btn_no;

	private bool m_end_wait;
	private bool m_end_flg;

	private int m_flow_type;
	private bool m_lock_flg;
	/// <summary>
	/// Slot showing the boss mission, set by ButtonUpdate and used by the unlock animation states.
	/// </summary>
	private int m_boss_tbl_no;

	private Area m_area;
	private System.Collections.Generic.List < Mission > m_mission_list;
	private System.Collections.Generic.List < UserMission > m_user_mission_list;
	private int m_mission_clear_num;

	/// <summary>
	/// -1 means no sound is pending. Calc and ButtonTouchCheck set it, and GetSoundId reads and
	/// clears it.
	/// </summary>
	private int m_play_sound = -1;

	public void Init()
	{
		m_len = m_parent_tbl.Length;
		m_btn_obj_tbl = new GameObject [m_len];
		// The scroll object moves exactly these button instances, one per parent slot.
		m_scroll_obj.m_move_obj_tbl = new GameObject[m_len];
		m_btn_scr_tbl = new TortezaButtonMissionLiveAll [m_len];
		m_btn_base_tbl = new CguiBtnBase [m_len];

		for (int i = 0; i < m_len; i++) {
			m_btn_obj_tbl [i] = Instantiate (m_btn_pre);
			m_btn_obj_tbl [i].transform.parent = m_parent_tbl [i].transform;
			m_btn_obj_tbl [i].transform.localPosition = Vector3.zero;
			m_scroll_obj.m_move_obj_tbl[i] = m_btn_obj_tbl [i];
			m_btn_scr_tbl [i] = m_btn_obj_tbl [i].GetComponent<TortezaButtonMissionLiveAll> ();
			m_btn_base_tbl [i] = m_btn_obj_tbl [i].GetComponent<CguiBtnBase> ();
			m_btn_scr_tbl [i].Init ();
		}

		m_end_flg = false;
		m_end_wait = false;
		m_lock_flg = false;
	}

	public void Open()
	{
		m_touch_stopper.SetActive (false);
		System.Collections.Generic.List < Mission > sort_list = new System.Collections.Generic.List < Mission > ();
		m_flow_type = (int)eFlowType.calc;
		m_area = TortezaMenuData.CitySelect;
		m_scroll_obj.m_max_pos_num = m_area.missionList.Count;
		m_mission_list = m_area.missionList;
		// Ascending by orderNo.
		m_mission_list.Sort ((a, b) => a.orderNo - b.orderNo);

		//ボスミッションを先頭にする
		int boss_no = -1;
		int count = m_mission_list.Count;
		for (int i = 0; i < count; i++) {
			if (m_mission_list [i].bossMission) {
				boss_no = i;
				sort_list.Add (m_mission_list [i]);
				break;
			}
		}
		for (int i = 0; i < count; i++) {
			if (i != boss_no) {
				sort_list.Add (m_mission_list [i]);
			}
		}
		m_mission_list = sort_list;
		m_user_mission_list = TortezaMenuData.GetLiveAreaResponseList ().userMissionList;

		for (int i = 0; i < m_len; i++) {
			m_btn_base_tbl [i].Open ();
		}
		m_scroll_obj.InitScrollSet (TortezaMenuData.LiveAllMissionPos);
		m_scroll_obj.ResetScroll ();

		int clear_num = 0;
		for (int i = 0; i < count; i++) {
			// A mission counts as cleared when a matching user mission has clearCount above 0.
			UserMission user_mission = m_user_mission_list.Find (u_mission => u_mission.missionId == m_mission_list[i].id);
			if (user_mission != null && user_mission.clearCount > 0) {
				clear_num++;
			}
		}
		m_mission_clear_num = clear_num;

		// The unlock sequence runs only when the opened area is the selected one. Scrolling starts
		// at 0 so the boss entry, now first, is visible.
		m_lock_flg = TortezaMenuData.MissionOpenFlg;
		if (m_lock_flg) {
			if (TortezaMenuData.MissionOpenAreaId == TortezaMenuData.SelAreaId) {
				m_flow_type = (int)eFlowType.lock_open_wait;
				m_scroll_obj.InitScrollSet (0);
				m_scroll_obj.ResetScroll ();
			}
			else {
				m_lock_flg = false;
			}
		}
		ButtonUpdate ();
		m_end_flg = false;
		m_end_wait = false;
		m_touch_btn_no = 0;

		m_in_out.Open ();
	}

	public void Close()
	{
		if (!m_end_wait) {
			TortezaMenuData.LiveAllMissionPos = m_scroll_obj.GetScrollPoint ();
		}
		m_in_out.Close ();
		m_end_flg = false;
		m_end_wait = false;
	}

	public void Open2()
	{
		m_in_out.Open ();
	}

	public void Close2()
	{
		m_in_out.Close ();
	}

	public void Calc()
	{
		// After a touch, no more input is handled. The end is signalled once the touched button's
		// fixed animation stops.
		if (m_end_wait) {
			if (!m_btn_base_tbl [m_touch_btn_no].IsFixAnim ()) {
				m_end_flg = true;
			}
			return;
		}

		switch (m_flow_type) {
		case (int)eFlowType.calc:

			m_scroll_obj.Calc ();
			if (m_scroll_obj.GetScrollChangeFlg ()) {
				ButtonUpdate ();
			}

			int touch_no = ButtonTouchCheck ();
			if (touch_no >= 0) {
				TortezaMenuData.LiveMissionId = m_mission_list [touch_no].id;
				TortezaMenuData.LiveSelMissionData = m_mission_list [touch_no];
				// The saved position puts the chosen mission at the top, but never past the last
				// five. With 12 missions, touching 3 saves 3, touching 9 saves 7, and with 4
				// missions it saves 0.
				if (m_scroll_obj.m_max_pos_num - 5 > touch_no) {
					TortezaMenuData.LiveAllMissionPos = touch_no;
				}
				else if (m_scroll_obj.m_max_pos_num - 5 > 0) {
					TortezaMenuData.LiveAllMissionPos = m_scroll_obj.m_max_pos_num - 5;
				}
				else {
					TortezaMenuData.LiveAllMissionPos = 0;
				}
				m_end_wait = true;
			}
			break;

		// Each unlock state waits for its animation before moving on, while the touch stopper
		// blocks other input.
		case (int)eFlowType.lock_open_wait:
			m_touch_stopper.SetActive (true);
			if (!m_in_out.IsOpenPlaying ()) {
				m_flow_type = (int)eFlowType.lock_break_in;
				m_btn_scr_tbl [m_boss_tbl_no].SetLockView (true);
			}
			break;

		case (int)eFlowType.lock_break_in:
			m_btn_scr_tbl [m_boss_tbl_no].SetLockAnim ();
			m_flow_type = (int)eFlowType.lock_ae_in;
			m_play_sound = 38;
			break;

		case (int)eFlowType.lock_ae_in:
			if (!m_btn_scr_tbl [m_boss_tbl_no].IsLockAePlaying ()) {
				m_btn_scr_tbl [m_boss_tbl_no].SetLockTextAnim ();
				m_lock_ae_base.PlayAe (0, false);
				m_flow_type = (int)eFlowType.lock_ae_wait;
				m_play_sound = 37;
			}
			break;

		case (int)eFlowType.lock_ae_wait:
			// Waits until the first lock animation has finished and the mouse button is down.
			if (!m_lock_ae_base.IsPlayingAe (0) && Input.GetMouseButton (0)) {
				m_lock_ae_base.PlayAe (2, false);
				m_flow_type = (int)eFlowType.lock_ae_out;
			}
			break;

		case (int)eFlowType.lock_ae_out:
			// Clearing the global open flag and lock count keeps the unlock sequence from playing
			// again on the next Open.
			if (!m_lock_ae_base.IsPlayingAe (2)) {
				m_touch_stopper.SetActive (false);
				m_flow_type = (int)eFlowType.calc;
				TortezaMenuData.MissionOpenFlg = false;
				TortezaMenuData.LockMissionNum = 0;
				m_lock_flg = false;
				ButtonUpdate ();
			}
			break;
		}
	}

	public bool GetEndFlg()
	{
		return m_end_flg;
	}

	/// <summary>
	/// Slots 0 to m_len-2 show consecutive missions from the scroll point, and the last slot shows
	/// the one before it (or 0). With 6 slots and scroll point 4, the slots show 4 to 8 plus 3, and
	/// a slot whose index reaches the mission count is hidden.
	/// </summary>
	public void ButtonUpdate()
	{
		int no;
		int i;
		int st_num = m_scroll_obj.GetScrollPoint ();
		for (i = 0; i < m_len; i++) {
			if (i == m_len - 1) {
				if (st_num > 0) {
					no = st_num - 1;
				}
				else {
					no = 0;
				}
			}
			else {
				no = i + st_num;
			}
			if (no < m_scroll_obj.m_max_pos_num) {
				m_btn_obj_tbl [i].SetActive (true);
				m_btn_scr_tbl [i].SetButtonId (no);
				int mission_no;
				if (!m_mission_list [no].bossMission) {
					mission_no = m_mission_list [no].orderNo;
				}
				else {
					mission_no = 0;
				}
				m_btn_scr_tbl [i].SetMissionNo (mission_no);

				bool lock_flg = false;
				// mission_no 0 marks the boss. Outside the unlock sequence, the boss stays locked
				// while bossMissionCount exceeds the clear count, showing the difference (5
				// needed, 3 cleared gives 2). During the sequence it shows 1, so the animation can
				// break it.
				if (mission_no == 0) {
					// The last slot is the wrap-around slot, so it never becomes the animation
					// target.
					if (i != m_len - 1) {
						m_boss_tbl_no = i;
					}
					if (!m_lock_flg) {
						if (m_area.bossMissionCount > m_mission_clear_num) {
							int lock_num = m_area.bossMissionCount - m_mission_clear_num;
							m_btn_scr_tbl [i].SetLockNum (lock_num);
							TortezaMenuData.LockMissionNum = lock_num;
							lock_flg = true;
						}
						else {
							TortezaMenuData.LockMissionNum = 0;
						}
					}
					else {
						m_btn_scr_tbl [i].SetLockNum (1);
						lock_flg = true;
					}
				}

				m_btn_scr_tbl [i].SetLockView (lock_flg);
				m_btn_scr_tbl [i].SetText (m_mission_list [no].title);

				bool clear_flg = false;
				UserMission user_mission = m_user_mission_list.Find (u_mission => u_mission.missionId == m_mission_list[no].id);
				if (user_mission != null && user_mission.clearCount > 0) {
					clear_flg = true;
				}
				// During the unlock sequence the boss is never shown as cleared.
				if (m_lock_flg && mission_no == 0) {
					clear_flg = false;
				}

				m_btn_scr_tbl [i].SetClearText (clear_flg);
			}
			else {
				m_btn_obj_tbl [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Returns the first touched slot's mission index, or -1. A locked button still sets sound 3
	/// but selects nothing. FirstMissionFlg is true when the chosen mission is not cleared.
	/// </summary>
	private int ButtonTouchCheck()
	{
		int touch_no = -1;

		for (int i = 0; i < m_len; i++) {
			if (m_btn_scr_tbl [i].GetTouchButton ()) {
				if (!m_btn_scr_tbl [i].GetLockFlg ()) {
					touch_no = m_btn_scr_tbl [i].GetButtonId ();
					TortezaMenuData.FirstMissionFlg = !(m_btn_scr_tbl [i].GetClearFlg ());
					m_touch_btn_no = i;
				}
				m_play_sound = 3;
				break;
			}
		}

		return touch_no;
	}

	public int GetSoundId()
	{
		int ret = m_play_sound;
		m_play_sound = -1;
		return ret;
	}

	/// <summary>
	/// Resets the button's local x and y to 0 and sets only its z.
	/// </summary>
	public void SetBtnPos(int no,float z_pos)
	{
		Vector3 pos = new Vector3(0.0f,0.0f,z_pos);
		m_btn_obj_tbl [no].transform.localPosition = pos;
	}
}
