/*
 * Runs the unlock presentation of a locked bingo sheet as a state machine stepped by Run, next to
 * an icon GUI and a text label. PlayUnlckAnim starts the sequence. Run then resets every m_ae
 * animation, starts the icon unlock animation and opens m_unlock_gui, and waits until both finish.
 * It holds for one second, plays m_ae[2] while closing m_unlock_gui, and settles in
 * eUnlockCloseEnd once m_ae[2] stops, which IsUnLockAnim reports.
 */
using UnityEngine;

public class PelsanexBingoLockSheetGui : CguiBase {
	enum eGui_stat{
		eNonActive,

		eOpen,
		eClose,
		eUnlockOpen,
		eUnlockOpenWait,
		eUnlockWait,
		eUnlockClose,
		eUnlockCloseWait,
		eUnlockCloseEnd,
	}

	public PelsanexBingoLockIconGui m_icon_gui;

	[System.NonSerialized]
	public GameObject m_unlock_obj;
	[System.NonSerialized]
	public CguiBase m_unlock_gui;

	public TortezaTextBase	m_textBase;

	bool m_unlock;
	float m_gui_timer;
	eGui_stat m_gui_stat;

	public void InitTextCreate(GameObject canvas){
		m_textBase.SetCanvas (canvas);
		m_textBase.SetCanvasParentFalse (true);
		m_textBase.CreateText (0);
		Color col = new Color (0.26666668f, 0.26666668f, 0.26666668f);
		m_textBase.SetColor (col);
	}

	public void SetText(string txt){
		m_textBase.SetText (txt);
	}

	public void SetTextColor(Color col){
		m_textBase.SetColor (col);
	}

	public void SetTextEnable(bool flg){
		m_textBase.SetEnable (flg);
	}

	protected override void Init ()
	{
		base.Init ();
		m_gui_stat = eGui_stat.eNonActive;
	}

	public override void Open(){
		base.Open ();
		m_icon_gui.Open ();
		m_gui_stat = eGui_stat.eOpen;

		m_unlock = false;
		// The timer is zeroed only here, so Open must come before each PlayUnlckAnim; otherwise
		// the one-second hold in eUnlockWait ends at once because the timer is already past 1.
		m_gui_timer = 0f;
	}

	public override void Close(){
		base.Close ();
		m_icon_gui.Close ();
		m_gui_stat = eGui_stat.eClose;
	}


	protected override void Run ()
	{
		base.Run ();
		// Outside an unlock sequence, including eOpen and eClose, Run does nothing beyond the base
		// call.
		if (m_unlock == false) {
			return;
		}
		switch (m_gui_stat) {
		case eGui_stat.eUnlockOpen:
			ResetAeAnim ();
			m_icon_gui.PlayUnlockIconAnim ();
			m_unlock_gui.Open ();
			m_gui_stat = eGui_stat.eUnlockOpenWait;
			break;
		case eGui_stat.eUnlockOpenWait:
			bool icon_unlock_open = m_icon_gui.IsPlayUnlockIconAnim();
			bool unlock_open = m_unlock_gui.IsOpenPlaying();
			if (icon_unlock_open == false && 
				unlock_open == false) {
				m_gui_stat = eGui_stat.eUnlockWait;
			}
			break;
		case eGui_stat.eUnlockWait:
			m_gui_timer += Time.deltaTime;
			if (m_gui_timer >= 1f) {
				m_ae[2].Play ();
				m_unlock_gui.Close ();
				m_gui_stat = eGui_stat.eUnlockClose;
			}
			break;
		case eGui_stat.eUnlockClose:
			if (m_ae [2].IsPlaying () == false) {
				m_unlock = false;
				m_gui_stat = eGui_stat.eUnlockCloseEnd;
			}
			break;
		}

	}

	public void PlayUnlckAnim(){
		m_unlock = true;
		m_gui_stat = eGui_stat.eUnlockOpen;
	}

	/// <summary>
	/// Returns true in every state except eUnlockCloseEnd, so it also reads true before any unlock
	/// has been started.
	/// </summary>
	public bool IsUnLockAnim(){
		bool ret = true;
		if (m_gui_stat == eGui_stat.eUnlockCloseEnd) {
			ret = false;
		}
		return ret;
	}

	void ResetAeAnim(){
		for (int i = 0; i < m_ae.Length; i++) {
			m_ae [i].Stop ();
			m_ae [i].Reset ();
		}
	}
}
