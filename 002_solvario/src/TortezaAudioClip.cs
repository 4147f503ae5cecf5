/*
 * Holds a single AudioClip reference as a public field on a component.
 */
using UnityEngine;

public class TortezaAudioClip : MonoBehaviour {
	public AudioClip m_audio_clip;
}
