/*
 * Stops and resets any playing animation, then plays slot 2 of the inherited m_ae array as the
 * unlock animation. IconAnimReset stops and resets every slot.
 */
using UnityEngine;

public class PelsanexBingoLockIconGui : CguiBase {

	public void PlayUnlockIconAnim(){
		for (int i = 0; i < m_ae.Length; i++) {
			if (m_ae [i].IsPlaying ()) {
				m_ae [i].Stop ();
				m_ae [i].Reset ();
			}
		}
		m_ae [2].Play ();
	}
	public bool IsPlayUnlockIconAnim(){
		return m_ae [2].IsPlaying ();
	}

	public void IconAnimReset(){
		for (int i = 0; i < m_ae.Length; i++) {
			m_ae [i].Stop ();
			m_ae [i].Reset ();
		}
	}




}
