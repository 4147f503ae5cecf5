/*
 * Tutorial arrow element that deactivates its GameObject on first initialization and clears any
 * rotation each time showing starts.
 */
namespace solvario.gui
{
	public class CsyGUITutorialArrow : CsyGUIBaseAE
	{
		//========== public ==========

		public override void Init()
		{
			if (m_initialized == true) return;
			base.Init();
			this.gameObject.SetActive(false);
		}
		//========== protected ==========

		protected override void OnShowStart()
		{
			base.OnShowStart();
			this.transform.localRotation = UnityEngine.Quaternion.identity;
		}
	}
}
