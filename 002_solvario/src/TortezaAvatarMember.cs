/*
 * Holds one avatar member's serializable state: a long instance ID, an int member master ID, level
 * and experience counters, a favorite flag and two int play settings. Each value sits behind a
 * get/set property with no checks.
 */
using UnityEngine;


//アバターメンバ情報
[System.Serializable]
public class TortezaAvatarMember {

	//データ
	[SerializeField]
	protected long				m_id;						// ID
	[SerializeField]
	protected int				m_avatar_member_id;			// アバターメンバID
	[SerializeField]
	protected int				m_lv;						// Lv
	[SerializeField]
	protected int				m_exp;						// EXP
	/// <summary>
	/// Kept separately from m_exp; nothing here derives one from the other, so callers must update
	/// both.
	/// </summary>
	[SerializeField]
	protected int				m_total_exp;				// EXP累積
	[SerializeField]
	protected bool				m_favorite;					// お気に入り？
	[SerializeField]
	protected int				m_leader_play;				// リーダー演出？
	[SerializeField]
	protected int				m_camera_play;				// カメラ演出？


	//プロパティ
	public long ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int AvatarMemberId {
		get { return m_avatar_member_id; }
		set { m_avatar_member_id = value; }
	}
	public int Lv {
		get { return m_lv; }
		set { m_lv = value; }
	}
	public int Exp {
		get { return m_exp; }
		set { m_exp = value; }
	}
	public int TotalExp {
		get { return m_total_exp; }
		set { m_total_exp = value; }
	}
	public bool Favorite {
		get { return m_favorite; }
		set { m_favorite = value; }
	}
	public int LeaderPlay {
		get { return m_leader_play; }
		set { m_leader_play = value; }
	}
	public int CameraPlay {
		get { return m_camera_play; }
		set { m_camera_play = value; }
	}

}
