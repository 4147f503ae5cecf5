/*
 * A serializable record for one movie or song entry: IDs, names, the movie file, subtitles,
 * attribute, flags and up to MAX_SEQ sequence slots. The constructor creates both sequence arrays
 * at that fixed length. Deserialize builds an instance from a CSV entry and then fills SeqID from
 * separate columns. Copy moves a chosen set of fields into another instance.
 */
using UnityEngine;

namespace solvario
{
	/// <summary>
	/// ムービー再生に必要な情報をストアする
	/// </summary>
	[System.Serializable]
	public class CsyMovieData
	{
		/// <summary>
		/// This is the length of both sequence arrays and the number of SeqID_ columns that
		/// Deserialize reads.
		/// </summary>
		public const int		MAX_SEQ	= 4;

		#region Field
		[SerializeField] protected int			m_id;						// MasterData ID
		[SerializeField] protected string		m_name;						// 楽曲名
		[SerializeField] protected string		m_subName;					// 楽曲サブ表示名
		[SerializeField] protected string		m_movieFilename;			// ファイル名
		[SerializeField] protected TextAsset	m_subtitleAsset;			// 字幕アセット
		[SerializeField] protected eSolvarioAttribute	m_attribute;			// 楽曲のAttribute（色属性）
		[SerializeField] protected int			m_songId;					// 音楽MasterId
		[SerializeField] protected bool			m_isShort;					// ショート楽曲か
		[SerializeField] protected int			m_shortDuration;			// ショート曲の秒数
		[SerializeField] protected float		m_fadeTime;					// フェードにかかる秒数
		[SerializeField] protected bool			m_isPaid;					// 有償か
		[SerializeField] protected int			m_liveId;					// ライブID(LIVE時)
		/// <summary>
		/// This array is not serialized; it comes from the constructor or from the SeqID setter.
		/// </summary>
		protected int[]		m_seqId;								// シーケンスデータ
		protected CsySeqData[]	m_sequence;
		#endregion

		#region Method

		public CsyMovieData()
		{
			m_sequence = new CsySeqData[MAX_SEQ];
			m_seqId = new int[MAX_SEQ];
		}

		public int ID
		{
			get{ return m_id; }
			set{ m_id = value; }
		}
		public string MovieFilename
		{
			get{ return m_movieFilename; }
			set{ m_movieFilename = value; }
		}
		public string Name
		{
			get{ return m_name; }
			set{ m_name = value; }
		}
		public string SubName
		{
			get { return m_subName; }
			set { m_subName = value; }
		}
		public int[] SeqID
		{
			get{ return m_seqId; }
			set{ m_seqId = value; }
		}
		/// 楽曲属性（色）
		public	eSolvarioAttribute Attribute
		{
			get {return m_attribute;}
			set {m_attribute = value;}
		}
		public int SongID
		{
			get{ return m_songId; }
			set{ m_songId = value; }
		}
		/// <summary>
		/// These auto-properties have no serialized field behind them.
		/// </summary>
		public bool LiveEnabled{ get;set; }
		public bool RhythmEnabled{ get;set; }
		public bool IsPaid
		{
			get{ return m_isPaid; }
			set{ m_isPaid = value; }
		}
		public int LiveID
		{
			get{ return m_liveId; }
			set{ m_liveId = value; }
		}
		public bool IsShort
		{
			get{ return m_isShort; }
			set{ m_isShort = value; }
		}
		public int ShortDuration
		{
			get{ return m_shortDuration; }
			set{ m_shortDuration = value; }
		}
		public float FadeTime
		{
			get { return m_fadeTime; }
			set { m_fadeTime = value; }
		}
		//! サブタイトルファイル
		public TextAsset SubtitleAsset
		{
			get { return m_subtitleAsset; }
			set { m_subtitleAsset = value; }
		}
		public string SubtitleString{ get;set; }
		// 3カ所のリズム楽曲プレイ(0:オープニング/1:中盤/2:終盤/3:シーケンスなし)
		public CsySeqData[] Sequence
		{
			get{ return m_sequence; }
			set{ m_sequence = value; }
		}

		public bool IntroMovie{get;set;}

		public static CsyMovieData Deserialize( BelvevexCSVEntry entry )
		{
			CsyMovieData _data = entry.Deserialize<CsyMovieData>();
			// SeqID Array
			for( int i=0; i < MAX_SEQ; i++ )
			{
				// SeqID is written by index, so the instance returned by entry.Deserialize must
				// already hold an array of at least MAX_SEQ elements, as the constructor creates.
				// Example: i=2 reads column "SeqID_2" into SeqID[2].
				_data.SeqID[i] = entry.GetInt( "SeqID_" + i );
			}
			return _data;
		}
		public static void Copy( CsyMovieData src, CsyMovieData dest )
		{
			// Only ID, MovieFilename, Name, LiveEnabled, RhythmEnabled and IntroMovie are copied;
			// dest keeps its own values for every other member.
			dest.ID				= src.ID ;
			dest.MovieFilename	= src.MovieFilename ;
			dest.Name			= src.Name;
			dest.LiveEnabled	= src.LiveEnabled;
			dest.RhythmEnabled	= src.RhythmEnabled;
			dest.IntroMovie		= src.IntroMovie;
		}
		#endregion
	}
}
