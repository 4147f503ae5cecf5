using UnityEngine;

namespace solvario.gui
{
	/// <summary>
	/// Base of the game GUI pieces: a small state machine NONE -> SHOW -> WAIT -> HIDE -> DONE,
	/// stepped by Update while not paused. Show activates the object and DONE deactivates it.
	/// </summary>
	public class CsyGUIBase : MonoBehaviour, IsyGUIBase
	{
		public enum eState
		{
			NONE,
			SHOW,		// 表示中
			WAIT,		// 表示完了
			HIDE,		// 非表示中
			DONE,		// 非表示完了
		}

		/************************************************************
		  public member methods
		 *************************************************************/
		public eState State
		{
			get { return m_state; }
		}

		/// <summary> 表示中か（SHOW/WAIT） </summary>
		public bool IsShowing
		{
			get { return (m_state == eState.SHOW || m_state == eState.WAIT); }
		}

		/// <summary> 初期化 </summary>
		public virtual void Init()
		{
			m_initialized = true;
		}

		public virtual void Reset()
		{
		}

		public virtual void SetPause(bool pause)
		{
			m_pause = pause;
		}

		/// <summary>
		/// Starts showing, from any state; a showing piece restarts its show.
		/// </summary>
		public virtual void Show()
		{
			gameObject.SetActive(true);
			SwitchState(eState.SHOW);
		}

		public virtual void Hide()
		{
			SwitchState(eState.HIDE);
		}

		/// <summary> 即座に非表示 </summary>
		public virtual void HideFast()
		{
			SwitchState(eState.DONE);
		}

		public void Update()
		{
			Run();
		}

		public virtual void Run()
		{
			// The state timer stops while paused, so timed hides wait for the pause to end.
			if (m_pause)
			{
				return;
			}

			m_timeElapsedState += Time.deltaTime;

			switch (m_state)
			{
				case eState.SHOW:
					ShowCalc();
					break;
				case eState.WAIT:
					WaitCalc();
					break;
				case eState.HIDE:
					HideCalc();
					break;
			}
		}

		/************************************************************
		  protected/private member methods
		 *************************************************************/
		protected virtual void ShowCalc()
		{
			SwitchState(eState.WAIT);
		}

		protected virtual void WaitCalc()
		{
		}

		protected virtual void HideCalc()
		{
			SwitchState(eState.DONE);
		}

		protected virtual void OnShowStart()
		{
		}

		protected virtual void OnWaitStart()
		{
		}

		protected virtual void OnHideStart()
		{
		}

		protected virtual void OnHideEnd()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Entering a state resets the state timer and runs that state's start handler.
		/// </summary>
		protected void SwitchState(eState state)
		{
			m_state = state;
			m_timeElapsedState = 0;

			switch (m_state)
			{
				case eState.SHOW:
					OnShowStart();
					break;
				case eState.WAIT:
					OnWaitStart();
					break;
				case eState.HIDE:
					OnHideStart();
					break;
				case eState.DONE:
					OnHideEnd();
					break;
			}
		}

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		protected eState m_state = eState.NONE;
		protected bool m_initialized = false;
		protected bool m_pause = false;

		/// <summary> 現在ステートの経過時間（秒） </summary>
		protected float m_timeElapsedState = 0;
	}

}// solvario.gui
