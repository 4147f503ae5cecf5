/*
 * Shows a combo number popup using the state flow of CsyGUIBase. Show sets the number, moves the
 * animation by digit count, plays it and enters the base show state. ShowCalc moves to WAIT once
 * the animation stops. WaitCalc hides after m_timeShow. The hide plays the animation in reverse,
 * and HideCalc moves to DONE when it stops.
 */
using UnityEngine;
using mt;
using prironor.ae;
using prironor.ui;

namespace solvario.gui
{
	/// <summary>
	/// コンボ数字＋文字の表示と消去
	/// </summary>
	public class BelvevexGUIComboPopup : CsyGUIBase
	{
		#region Fields
		[SerializeField] protected BelvevexUINumber			m_number;
		[SerializeField] protected SpriteRenderer		m_textCombo;
		[SerializeField] protected BelvevexAEController		m_aeController;
		[SerializeField] protected float				m_timeShow;	// 表示する時間
		protected Color			m_colorLast;// 前回値
		#endregion


		#region Methods

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			base.Init();
			// The popup starts out inactive until Show is called.
			gameObject.SetActive( false );
		}

		/// <summary>
		/// コンボ表示を行う
		/// </summary>
		/// <param name="val">Value.</param>
		public void Show( int val )
		{
			m_number.SetValue( val );
			Vector3 _pos = m_aeController.transform.localPosition ;
			// The horizontal offset depends on the digit count: 7 gives -50, 42 gives -35, and 150
			// or more gives -20.
			if( val < 10 )
			{
				_pos.x = -50f;
			}
			else if( val < 100 )
			{
				_pos.x = -35f;
			}
			else
			{
				_pos.x = -20f;
			}
			m_aeController.transform.localPosition = _pos;
			m_aeController.Play();
			base.Show();
		}

		public override void Hide()
		{
			// A popup that is already hiding or finished ignores the call, so the reverse
			// animation does not restart.
			if( m_state == eState.HIDE || m_state == eState.DONE )
				return;
			base.Hide ();
		}
		public override void SetPause( bool pause )
		{
			base.SetPause( pause );
			// The animation pauses together with the state timer, so the timing stays in step.
			m_aeController.Pause( pause );
		}

		protected override void WaitCalc ()
		{
			base.WaitCalc();
			if( m_timeElapsedState >= m_timeShow )
			{
				Hide();
			}
		}
		protected override void ShowCalc()
		{
			if( ! m_aeController.IsPlaying() )
			{
				SwitchState( eState.WAIT );
			}
		}
		protected override void HideCalc ()
		{
			if( ! m_aeController.IsPlaying() )
			{
				SwitchState( eState.DONE );
			}
		}
		protected override void OnHideStart()
		{
			// The hide animation is the show animation played backwards.
			m_aeController.ReversePlay();
		}
		#endregion
	}
}
