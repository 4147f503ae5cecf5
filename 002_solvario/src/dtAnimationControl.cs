/*
 * Plays one clip from a list of named clips on an Animation, chosen by index, and remembers the
 * last index for play-state queries.
 */
using UnityEngine;

public class dtAnimationControl : MonoBehaviour {
	public Animation m_anime;

	public string[] m_anime_name;

	protected int m_no;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Checks only the last accepted clip.
	/// </summary>
	public bool GetAnimePlay()
	{
		return m_anime.IsPlaying( m_anime_name[m_no] );
	}

	public void SetAnimeCrossFade( int no )
	{
		// An index past the end is ignored, and m_no keeps its old value.
		if( no < m_anime_name.Length ){
			m_no = no;
			m_anime.CrossFade( m_anime_name[m_no] );
		}
	}

	public void SetAnimePlay( int no )
	{
		if( no < m_anime_name.Length ){
			m_no = no;
			m_anime.Play( m_anime_name[m_no] );
		}		
	}
}
