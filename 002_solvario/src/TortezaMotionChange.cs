using UnityEngine;

/// <summary>
/// モーション変更を可能とさせるクラス
/// </summary>
public class TortezaMotionChange : MonoBehaviour
{
	/** 使うアニメーション */
	public Animation m_anime_obj;
	/** モーションの名前テーブル */
	public string[] m_motion_name;
	/** 再生中のモーションNO */
	private int m_no;
	/** 再生速度 */
	float m_speed = 1.0f;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/** モーション再生 */
	public void Play(int no)
	{
		// The speed is applied on each Play call, so SetSpeed affects only later plays.
		m_anime_obj[m_motion_name[no]].speed = m_speed;
		m_anime_obj.Play(m_motion_name[no]);
	}

	/** モーションストップ */
	public void Stop()
	{
		m_anime_obj.Stop();
	}

	/** モーション停止時間セット */
	public void PlayStop(int no, float time)
	{
		// Only seeks the clip time; despite the name it does not pause.
		m_anime_obj[m_motion_name[no]].time = time;
	}

	/** モーション再生時間 */
	public float PlayTime(int no)
	{
		float time = 0;
		time = m_anime_obj[m_motion_name[no]].time;
		return(time);
	}

	/** 再生速度をセット */
	public void SetSpeed(float spd)
	{
		m_speed = spd;
	}

	/** 再生中か？ */
	public bool IsPlay()
	{
		bool flg = false;
		flg = m_anime_obj.isPlaying;
		return(flg);
	}
}
