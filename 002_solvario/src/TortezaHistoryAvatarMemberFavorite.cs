/*
 * Holds one entry of a member favorite history: the entry ID, the acting user's ID and name, the
 * resulting member as a string, and the action time.
 */
using UnityEngine;
using qualanex.entity;

//メンバーお気に入り履歴
[System.Serializable]
public class TortezaHistoryAvatarMemberFavorite {

	//データ
	[SerializeField]							
	protected long				m_id;						//			@NotNull
	[SerializeField]						
	protected long				m_user_id;					//	long	@NotNull
	[SerializeField]						
	protected string			m_user_name;				//	String	
	/// <summary>
	/// Stored as a string rather than a numeric ID.
	/// </summary>
	[SerializeField]						
	protected string			m_after_avatar_member;		//	string	@NotNull
	/// <summary>
	/// Defaults to DateTime.MinValue until assigned.
	/// </summary>
	[SerializeField]						
	protected System.DateTime	m_action_date;				//	Date	


	//プロパティ
	public long ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public long UserId {
		get { return m_user_id; }
		set { m_user_id = value; }
	}
	public string UserName {
		get { return m_user_name; }
		set { m_user_name = value; }
	}
	public string AfterAvatarMember {
		get { return m_after_avatar_member; }
		set { m_after_avatar_member = value; }
	}
	public System.DateTime ActionDate {
		get { return m_action_date; }
		set { m_action_date = value; }
	}

}
