/*
 * Holds one music master record, each value behind a plain get/set property. It keeps the
 * TortezaMusicItemData entries for the song, its ID and sort order, title, BPM range and credits,
 * a merge ID, and a start and end date.
 */
using UnityEngine;
using ProjectDataBase;

//楽曲マスタ情報
[System.Serializable]
public class TortezaMusicData {

	//データ
	[SerializeField]
	protected TortezaMusicItemData[]		m_music_item_list;					// 楽曲に対応する音ゲー情報

	[SerializeField]
	protected int						m_id;								// ID
	/// <summary>
	/// Sort key; nothing here sorts by it.
	/// </summary>
	[SerializeField]
	protected int						m_order_no;							// order_no
	[SerializeField]
	protected string					m_name;								// 楽曲名
	/// <summary>
	/// BpmMax and BpmMin are independent ints; nothing enforces that min stays at or below max.
	/// </summary>
	[SerializeField]
	protected int						m_bpm_max;							// BPM max
	[SerializeField]
	protected int						m_bpm_min;							// BPM min
	[SerializeField]
	protected string					m_artist;							// アーティスト
	[SerializeField]
	protected string					m_music;							// 作曲者
	[SerializeField]
	protected string					m_song_writer;						// 作詞者
	/// <summary>
	/// Only carried here; no merging happens in this class.
	/// </summary>
	[SerializeField]
	protected int						m_master_resource_id;				// データマージ用ID
	/// <summary>
	/// Defaults to DateTime.MinValue until assigned; nothing checks it against the end date.
	/// </summary>
	[SerializeField]
	protected System.DateTime			m_start_date;						// 開始日
	[SerializeField]
	protected System.DateTime			m_end_date;							// 終了日


	//プロパティ
	public TortezaMusicItemData[] MusicItemList {
		// Stores and returns the array reference itself, which is null until assigned.
		get { return m_music_item_list; }
		set { m_music_item_list = value; }
	}
	public int ID {
		get { return m_id; }
		set { m_id = value; }
	}
	public int OrderNo {
		get { return m_order_no; }
		set { m_order_no = value; }
	}
	public string Name {
		get { return m_name; }
		set { m_name = value; }
	}
	public int BpmMax {
		get { return m_bpm_max; }
		set { m_bpm_max = value; }
	}
	public int BpmMin {
		get { return m_bpm_min; }
		set { m_bpm_min = value; }
	}
	public string Artist {
		get { return m_artist; }
		set { m_artist = value; }
	}
	public string Music {
		get { return m_music; }
		set { m_music = value; }
	}
	public string SongWriter {
		get { return m_song_writer; }
		set { m_song_writer = value; }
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
