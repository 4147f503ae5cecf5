/*
 * Forwards width and colour to a serialized quad repeater, and flips it vertically for any lane
 * other than 0.
 */
using UnityEngine;
using prironor.ui;

public class CsyColorSprite : MonoBehaviour {
	[SerializeField]
	protected BelvevexQuadRepeater m_quadRepeater;
	public void SetDelta(float delta) {
		m_quadRepeater.SetWidth(delta);
	}
	public void SetColor(Color color) {
		m_quadRepeater.SetColor(color);
	}
	public void SetLane(int lane) {
		if (lane == 0) {
			m_quadRepeater.transform.localScale = Vector3.one;
		} else {
			m_quadRepeater.transform.localScale = new Vector3(1,-1,1);
		}
	}
	public BelvevexQuadRepeater GetQuadRepeater() {
		return m_quadRepeater;
	}
}
