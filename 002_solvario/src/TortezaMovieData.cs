/*
 * Holds one movie master record, including its member reward rows and identifiers. It also keeps
 * display texts, playback times in milliseconds, file names for the movie, music and lyrics, a
 * gold price, and a start and end date. Every value is a plain get/set property, and no setter
 * checks ranges or relates one field to another.
 */
using UnityEngine;

//動画マスタ情報
[System.Serializable]
public class TortezaMovieData {

	//データ
	[SerializeField]
	protected TortezaMovieAvatarMemberReward[]			m_movie_avatar_member_reward_list;			// 動画に対応する記念Ave情報

	[SerializeField]
	protected int						m_id;									// ID
	[SerializeField]
	protected int						m_type;									// Type
	[SerializeField]
	protected int						m_order_no;								// order_no
	[SerializeField]
	protected int						m_music_id;								// MusicID
	[SerializeField]
	protected string					m_name;									// 動画名
	[SerializeField]
	protected int						m_element;								// 属性
	[SerializeField]
	protected string					m_summary;								// 説明文
	[SerializeField]
	protected int						m_live_place_id;						// 会場
	/// <summary>
	/// Double factor, stored and returned without rounding.
	/// </summary>
	[SerializeField]
	protected double					m_event_item_correct;					// バトルイベント効果
	[SerializeField]
	protected bool						m_event_target;							// ライブイベント対象
	/// <summary>
	/// A long count of milliseconds per the field note; no conversion happens here.
	/// </summary>
	[SerializeField]
	protected long						m_resume_time;							// 途中再生時間（ms）
	[SerializeField]
	protected int						m_camera_id;							// カメラID
	/// <summary>
	/// Also milliseconds as a long, independent of m_resume_time.
	/// </summary>
	[SerializeField]
	protected long						m_short_time;							// ショート再生時間（ms）
	/// <summary>
	/// File names are plain strings; nothing here checks for null or empty names.
	/// </summary>
	[SerializeField]
	protected string					m_movie_file_name;						// 動画ファイル
	[SerializeField]
	protected string					m_music_file_name;						// 楽曲ファイル
	[SerializeField]
	protected string					m_words_file_name;						// 歌詞ファイル
	/// <summary>
	/// Any int is accepted, including zero or negatives.
	/// </summary>
	[SerializeField]
	protected int						m_gold_price;							// ゴールド購入価格
	/// <summary>
	/// Only stored and returned; this class does no merging itself.
	/// </summary>
	[SerializeField]
	protected int						m_master_resource_id;					// データマージ用ID
	/// <summary>
	/// Both dates default to DateTime.MinValue until assigned, and nothing here checks that the
	/// start comes before the end.
	/// </summary>
	[SerializeField]
	protected System.DateTime			m_start_date;							// 開始日
	[SerializeField]
	protected System.DateTime			m_end_date;								// 終了日


	//プロパティ
	public TortezaMovieAvatarMemberReward[] MovieAvatarMemberRewardList {
		// The setter keeps the array reference it is given, so later changes to that array show
		// through this property; the field stays null until assigned.
		get { return m_movie_avatar_member_reward_list; }
		set { m_movie_avatar_member_reward_list = value; }
	}
	public int ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int Type {
		get { return m_type; }
		set { m_type = value; }
	}
	public int OrderNo {
		get { return m_order_no; }
		set { m_order_no = value; }
	}
	public int MusicId {
		get { return m_music_id; }
		set { m_music_id = value; }
	}
	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}
	public int Element {
		get { return m_element; }
		set { m_element = value; }
	}
	public string Summary {
		get { return m_summary; }
		set { m_summary = value; }
	}
	public int LivePlaceId {
		get { return m_live_place_id; }
		set { m_live_place_id = value; }
	}
	public double EventItemCorrect {
		get { return m_event_item_correct; }
		set { m_event_item_correct = value; }
	}
	public bool EventTarget {
		get { return m_event_target; }
		set { m_event_target = value; }
	}
	public long ResumeTime {
		get { return m_resume_time; }
		set { m_resume_time = value; }
	}
	public int CameraId {
		get { return m_camera_id; }
		set { m_camera_id = value; }
	}
	public long ShortTime {
		get { return m_short_time; }
		set { m_short_time = value; }
	}
	public string MovieFileName {
		get { return m_movie_file_name; }
		set { m_movie_file_name = value; }
	}
	public string MusicFileName {
		get { return m_music_file_name; }
		set { m_music_file_name = value; }
	}
	public string WordsFileName {
		get { return m_words_file_name; }
		set { m_words_file_name = value; }
	}
	public int GoldPrice {
		get { return m_gold_price; }
		set { m_gold_price = value; }
	}
	public int MasterResourceId {
		get { return m_master_resource_id; }
		set { m_master_resource_id = value; }
	}
	public System.DateTime StartDate {
		get { return m_start_date; }
		set { m_start_date = value; }
	}
	public System.DateTime EndDate {
		get { return m_end_date; }
		set { m_end_date = value; }
	}


}
