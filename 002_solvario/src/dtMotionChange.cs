/*
 * Steps through 54 body motions, each looked up by number in PelsanexSolvarioModelMotionTbl, using
 * Init, MotionPlay, NextMotion and PrevMotion. Each frame, Update watches the current clip's
 * normalized time. When the clip finishes, Update either marks the end for IsMotionEnd or follows
 * m_motNo_tbl to a next motion. The enter motion, number 45, is started with Play rather than a
 * cross-fade when reached through that table.
 */
using UnityEngine;

public class dtMotionChange : MonoBehaviour
{

	private const int C_MOTION_NUM = 54;
	private const int C_MOTION_ENTER = 45;
	private const int C_MOTION_TEST_1 = 0;
	private const int C_MOTION_TEST_2 = 1;
	private const int C_MOTION_TEST_3 = 2;
	private const int C_MOTION_TEST_4 = 3;

	public Animation m_anime_body;
	public Texture[] m_tex;

	int m_no;
	int m_no_old;
	int m_num;
	bool m_anim_end;

	/// <summary>
	/// Kept out of Unity serialization, so it is never saved or shown in the Inspector.
	/// </summary>
	[System.NonSerialized]
	public bool m_viewer_mode;

	/// <summary>
	/// Follow-up motion for each motion number, with -1 meaning none. For example, motion 6 moves
	/// on to 7 and motion 14 to 15 when it finishes.
	/// </summary>
	int[] m_motNo_tbl = {
		-1,-1,-1,-1,-1,			//0-4
		-1, 7,-1,-1,-1,			//5-9
		-1,-1,-1,-1,15, 		//10-14
		-1,17,-1,-1,-1,			//15-19
		-1,-1,-1,-1,-1,			//20-24
		-1,-1,-1,29,-1,			//25-29
		-1,-1,-1,-1,35,			//30-34
		-1,-1,-1,-1,-1,			//35-39
		-1,-1,-1,-1,-1,			//40-44
		-1,-1,-1,-1,-1,			//45-49
		-1,-1,-1,-1,			//50-53
	};

	// Use this for initialization
	void Start ()
	{
	}

	public void Init()
	{
		m_no = 0;
		m_no_old = 0;
		m_num = C_MOTION_NUM;
		Debug.Log( "motion num:" + m_num );
		m_anim_end = false;
		m_anime_body.Play( PelsanexSolvarioModelMotionTbl.GetName( m_no ) );
	}

	// Update is called once per frame
	void Update ()
	{
		// A change of m_no since the last frame clears the end flag and skips the time check for
		// that frame.
		if( m_no != m_no_old )
		{
			m_anim_end = false;
			m_no_old = m_no;
		}
		else
		{
			float time = 0.0f;
			if( m_anime_body != null )
			{
				time = m_anime_body[PelsanexSolvarioModelMotionTbl.GetName(m_no)].normalizedTime;
			}
			// normalizedTime reaches 1 when the clip finishes its first pass.
			if( time >= 1.0f )
			{
				m_anim_end = true;
				int next = m_motNo_tbl[m_no]; 
				// With no follow-up, the end flag stays set. Otherwise the next motion starts and
				// the flag is cleared.
				if( next >= 0 )
				{
					m_no = next;
					// The enter motion starts abruptly with Play; every other follow-up
					// cross-fades over 0.3 seconds.
					if( m_no != C_MOTION_ENTER )
					{
						m_anime_body.CrossFade( PelsanexSolvarioModelMotionTbl.GetName( m_no ), 0.3f );
					}
					else
					{
						m_anime_body.Play( PelsanexSolvarioModelMotionTbl.GetName( m_no ) );
					}
					m_anim_end = false;
				}
			}
		}
	}

	public int GetMotionNo()
	{
		return m_no;
	}

	public void MotionPlay( int no )
	{
		// Only the upper bound is checked.
		if( C_MOTION_NUM > no )
		{
			m_no = no;
			m_anime_body.CrossFade( PelsanexSolvarioModelMotionTbl.GetName( m_no ) );
			m_anim_end = false;
		}
	}

	public void NextMotion()
	{
		// Wraps forward, so 53 goes to 0.
		m_no = ( m_no + 1 ) % C_MOTION_NUM;
		if( m_no != C_MOTION_ENTER || m_no < C_MOTION_TEST_1 || m_no > C_MOTION_TEST_4 )
		{
			m_anime_body.CrossFade( PelsanexSolvarioModelMotionTbl.GetName( m_no ) );
		}
		else
		{
			m_anime_body[PelsanexSolvarioModelMotionTbl.GetName(m_no-1)].time = 0.0f;
			m_anime_body.Play( PelsanexSolvarioModelMotionTbl.GetName( m_no  ));
		}
	}
	public void PrevMotion()
	{
		// Adding the count before subtracting keeps the value non-negative, so 0 goes to 53.
		m_no = ( m_no + C_MOTION_NUM - 1 ) % C_MOTION_NUM;
		if( m_no != C_MOTION_ENTER || m_no < C_MOTION_TEST_1 || m_no > C_MOTION_TEST_4 )
		{
			m_anime_body.CrossFade( PelsanexSolvarioModelMotionTbl.GetName( m_no ) );
		}
		else
		{
			m_anime_body[PelsanexSolvarioModelMotionTbl.GetName(m_no+1)].time = 0.0f;
			m_anime_body.Play( PelsanexSolvarioModelMotionTbl.GetName( m_no  ));
		}
	}

	public bool IsMotionEnd()
	{
		return m_anim_end;
	}
}
