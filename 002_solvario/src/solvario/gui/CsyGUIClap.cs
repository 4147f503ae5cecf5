using UnityEngine;

namespace solvario.gui
{
	/// <summary>
	/// Hand-clap panel of the live player: shown for clap sections, each Clap plays the clap
	/// animation once.
	/// </summary>
	public class CsyGUIClap : CsyGUIBaseAE
	{
		public bool IsPlaying
		{
			get { return m_aeClap.IsPlaying(); }
		}

		public override void Init()
		{
			if (m_initialized)
			{
				return;
			}
			base.Init();

			// 最初は非表示
			gameObject.SetActive(false);
		}

		public void Clap()
		{
			m_aeClap.Play();
		}

		public override void SetPause(bool pause)
		{
			base.SetPause(pause);
			m_aeClap.Pause(pause);
		}

		/// <summary> 手拍子アニメ </summary>
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeClap = null;
	}

}// solvario.gui
