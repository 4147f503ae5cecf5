/*
 * Plays an Animation clip chosen by index into m_motion_name and reports whether the Animation is
 * still playing.
 */
using UnityEngine;

public class TortezaModelMotionChange : MonoBehaviour {

	public Animation m_anim;
	public string[] m_motion_name;

	public void Play( int no ){
		m_anim.Play( m_motion_name[no] );
	}

	public bool IsPlay(){
		bool ret = false;
		ret = m_anim.isPlaying;
		return ret;
	}
}
