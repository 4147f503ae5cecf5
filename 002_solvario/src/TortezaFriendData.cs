/*
 * Holds one friendship record between two users behind get/set properties. It keeps the other
 * user's meta data, the IDs on both sides and friend points, the request state with offer and
 * answer times, co-op counts and a candidate flag.
 */
using UnityEngine;

// フレンド情報
[System.Serializable]
public class TortezaFriendData {

	// 相手ユーザーのメタ情報
	[SerializeField]
	protected TortezaUserMeta		m_target_user;			// 相手ユーザの情報

	// 共通項目
	[SerializeField]
	protected long				m_id;					// ID
	[SerializeField]
	protected long				m_from_user_id;			// 依頼者ユーザーID
	[SerializeField]
	protected long				m_target_user_id;		// 対象ユーザーID
 	[SerializeField]
	protected int				m_friend_point;			// フレンドポイント	

	// フレンドリクエストパラメータ
	[SerializeField]
	protected int				m_friend_state;			// フレンド状態[1:フレンド申請中 2:申請応答中 3:フレンド 9:notフレンド]
	/// <summary>
	/// Answer and offer times default to DateTime.MinValue until set, so an unset record shows that
	/// value.
	/// </summary>
	[SerializeField]
	protected System.DateTime	m_answer_date;			// 回答日時
	[SerializeField]
	protected System.DateTime	m_offer_date;			// オファー日時


	// Co-opパラメータ
	[SerializeField]
	protected int				m_total_coop_count;		// total waza use [newCoopで使ってる]
	/// <summary>
	/// Also defaults to DateTime.MinValue until a co-op time is assigned.
	/// </summary>
	[SerializeField]
	protected System.DateTime	m_last_coop_date;		// last coop date

	// フレンドチェック
	[SerializeField]
	protected bool				m_check_friend;			// フレンド候補者か



	/// <summary>
	/// Kept apart from TargetUserId; nothing here keeps the two consistent.
	/// </summary>
	public TortezaUserMeta TargetUser {
		get { return m_target_user; }
		set { m_target_user = value; }
	}
	public long ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public long FromUserId {
		get { return m_from_user_id; }
		set { m_from_user_id = value; }
	}
	public long TargetUserId {
		get { return m_target_user_id; }
		set { m_target_user_id = value; }
	}
	public int FriendPoint {
		get { return m_friend_point; }
		set { m_friend_point = value; }
	}
	/// <summary>
	/// Any int is accepted; the values listed on the field are not checked here.
	/// </summary>
	public int FriendState {
		get { return m_friend_state; }
		set { m_friend_state = value; }
	}
	public System.DateTime AnswerDate {
		get { return m_answer_date; }
		set { m_answer_date = value; }
	}
	public System.DateTime OfferDate {
		get { return m_offer_date; }
		set { m_offer_date = value; }
	}
	public int TotalCoopCount {
		get { return m_total_coop_count; }
		set { m_total_coop_count = value; }
	}
	public System.DateTime LastCoopDate {
		get { return m_last_coop_date; }
		set { m_last_coop_date = value; }
	}
	public bool CheckFriend {
		get { return m_check_friend; }
		set { m_check_friend = value; }
	}

}
