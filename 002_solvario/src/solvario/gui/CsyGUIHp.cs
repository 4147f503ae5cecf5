using UnityEngine;

namespace solvario.gui
{
	/// <summary>
	/// HP gauge: keeps its own value in 0..max, shows it on the gauge and as a number, and plays
	/// the damage effect on each hit.
	/// </summary>
	public class CsyGUIHp : MonoBehaviour
	{
		public void SetMaxHp(float maxHp)
		{
			m_maxHp = maxHp;
			m_gauge.SetMaxValue(maxHp);
			UpdateDisplay();
		}

		public void SetHp(float hp)
		{
			m_hp = Mathf.Clamp(hp, 0, m_maxHp);
			UpdateDisplay();
		}

		public void RecoverHp(float hp)
		{
			SetHp(m_hp + hp);
		}

		public void TakeDamage(float damage)
		{
			SetHp(m_hp - damage);
			if (m_aeDamage != null)
			{
				m_aeDamage.Play();
			}
		}

		public void SetColor(Color color)
		{
			m_gauge.SetColor(color);
		}

		protected void UpdateDisplay()
		{
			m_gauge.SetValue(m_hp);
			if (m_numberHp != null)
			{
				m_numberHp.SetValue((int)m_hp);
			}
		}

		[SerializeField] protected prironor.ui.BelvevexUIGauge m_gauge = null;
		/// <summary> HP数値（無い場合もある） </summary>
		[SerializeField] protected prironor.ui.BelvevexUINumber m_numberHp = null;
		/// <summary> ダメージ演出（無い場合もある） </summary>
		[SerializeField] protected prironor.ae.BelvevexAEController m_aeDamage = null;

		protected float m_hp;
		protected float m_maxHp = 1.0f;
	}

}// solvario.gui
