using UnityEngine;

//動画所持時にもらえるメンバー情報
[System.Serializable]
public class TortezaMovieAvatarMemberReward {

	//データ
	[SerializeField]
	protected int						m_id;							// ID
	/// <summary>
	/// MovieId links this row to a movie; TortezaMovieData keeps these rows in
	/// MovieAvatarMemberRewardList.
	/// </summary>
	[SerializeField]
	protected int						m_movie_id;						// 動画ID
	[SerializeField]
	protected int						m_avatar_member_id;				// メンバーID
	[SerializeField]
	protected int						m_avatar_member_ex;				// ex


	//プロパティ
	public int ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int MovieId {
		get { return m_movie_id; }
		set { m_movie_id = value; }
	}
	public int AvatarMemberId {
		get { return m_avatar_member_id; }
		set { m_avatar_member_id = value; }
	}
	public int AvatarMemberEx {
		get { return m_avatar_member_ex; }
		set { m_avatar_member_ex = value; }
	}

}
