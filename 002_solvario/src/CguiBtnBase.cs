/*
 * Sets whether a button is enabled from two inputs: an outside enable switch and whether the base
 * class's fix animation is playing. It also latches presses so they can be polled later.
 * SetBtnAdvancedEnabled and Open raise a dirty bit that Run consumes, so the button component is
 * only touched when something has changed.
 */
using UnityEngine;

public class CguiBtnBase : CguiBase
{
	/// <summary>
	/// Positions within m_ae. Fix is 2, so IsFixAnim needs at least three entries.
	/// </summary>
	private enum eAeIdx
	{
		wait,
		select,
		fix,
	};
	
	prironor.ui.BelvevexUIButtonAdvanced				m_btnAdvanced = null;

	bool m_advancedEnabled = false;
	bool m_preFixAnimFlg = false;

	//====================================================
	//更新フラグ
	enum eUpdateFlg
	{
		advanced = 0x0001,
	};
	/// <summary>
	/// Bit set of pending refreshes. Only the advanced bit exists, and Run clears it once the
	/// button state is applied.
	/// </summary>
	int	m_updateFlg = 0;
	//====================================================

	public void SetBtnAdvancedEnabled(bool enableFlg)
	{
		if(m_advancedEnabled != enableFlg ){
			m_advancedEnabled = enableFlg;
			m_updateFlg |= (int)eUpdateFlg.advanced;
		}

	}

	public bool IsAdvancedEnabled()
	{
		return m_advancedEnabled;
	}

	public bool IsFixAnim()
	{
		// An array shorter than three counts as no fix animation playing.
		if( m_ae.Length > (int)eAeIdx.fix ){
			return m_ae[(int)eAeIdx.fix].IsPlaying();
		}
		return false;
	}

    protected override void Init()
    {
		base.Init();
		m_btnAdvanced = this.gameObject.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
		// This is also the default, so a later SetBtnAdvancedEnabled(true) changes nothing and
		// raises no flag.
		m_advancedEnabled = true;
		m_preFixAnimFlg = false;
    }

    protected override void Run()
    {
		base.Run();

		bool fixanimFlg = IsFixAnim();
		// Re-evaluates when the fix animation starts or stops, or when an enable change is
		// pending.
		if( fixanimFlg != m_preFixAnimFlg 
		 || (m_updateFlg & (int)eUpdateFlg.advanced ) != 0 ){
			if( fixanimFlg || m_advancedEnabled == false ){
				if(m_btnAdvanced.State != prironor.ui.eUIButtonState.DISABLED ){
					m_btnAdvanced.SetState( prironor.ui.eUIButtonState.DISABLED );
				}
			}else if(m_btnAdvanced.State == prironor.ui.eUIButtonState.DISABLED ){
				// Only a DISABLED button is put back to NORMAL, so any other state set elsewhere
				// is kept.
				m_btnAdvanced.SetState( prironor.ui.eUIButtonState.NORMAL );
			}
			m_updateFlg &= ~(int)eUpdateFlg.advanced;
		}
		m_preFixAnimFlg = fixanimFlg;

    }

	public override void Open()
    {
		m_touch_flg=false;
		base.Open();
		// Makes the next Run apply the enabled state again after opening.
		m_updateFlg |= (int)eUpdateFlg.advanced;
	}
	int		m_id;

	public void SetId( int id )
	{
		m_id = id;
	}

	public int GetId()
	{
		return m_id;
	}

	bool	m_touch_flg = false;

	public bool GetTouchButton()
	{
		//フィックスアニメが終わってから、押したかどうか取得。
		bool touch_flg = false;
		// While the fix animation plays, the press stays latched and false is returned. After the
		// animation ends, the press is returned and cleared, so each press is reported once.
		if( IsFixAnim() == false ){
			touch_flg = m_touch_flg;
			m_touch_flg = false;
		}
		return touch_flg;
	}

	public bool GetTouchButtonNoWait()
	{
		//フィックスアニメの終了を待たずに、押したかどうか取得。
		return m_touch_flg;
	}

	void TouchButton()
	{
		m_touch_flg = true;
		Debug.Log( "gui btn base touch!" );
	}
}
