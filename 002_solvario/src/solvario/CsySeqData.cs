/*
 * A serializable description of one playable sequence: ID, difficulty, note asset, title images,
 * score rank thresholds and damage factor. The constructor fills in six default score thresholds.
 * ParseSongData parses the NoteData string and stores the result in SongData.
 */
using UnityEngine;

namespace solvario
{
	/// <summary>
	/// シーケンス情報
	/// </summary>
	[System.Serializable]
	public class CsySeqData
	{
		#region Field
		[SerializeField] protected int				m_id;				// SeqID
		[SerializeField] protected eDifficulty		m_difficulty;		// 楽曲難易度(Easy/Normal/Hard/Extreme)
		[SerializeField] protected TextAsset		m_noteAsset;		// ノーツアセット
		// 楽曲タイトル画像
		[SerializeField] protected UnityEngine.Texture2D	m_titleTexture;
		// 楽曲ネーム画像（新デザイン）
		[SerializeField] protected UnityEngine.Texture2D	m_titleTextureName;
		// スコアランク
		[SerializeField] protected int[]			m_scoreRankThreshold;
		// ダメージ倍率
		[SerializeField] protected float			m_damageBase;
		#endregion

		#region Method
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CsySeqData()
		{
			// There is one entry per eRank-style index, falling from 89999 at index 0 to 0 at
			// index 5; assigning a new array through the property replaces all of them.
			ScoreRankThreshold = new int[6];
			ScoreRankThreshold[0] = 89999;	// ランクD
			ScoreRankThreshold[1] = 79999;	// ランクC
			ScoreRankThreshold[2] = 69999;	// ランクB
			ScoreRankThreshold[3] = 59999;	// ランクA
			ScoreRankThreshold[4] = 49999;	// ランクS
			ScoreRankThreshold[5] = 0;		// ランクEXC
		}

		public int ID
		{
			get { return m_id; }
			set { m_id = value; }
		}
		
		public int MovieID{ get; set; }

		public eDifficulty Difficulty
		{
			get{ return m_difficulty; }
			set{ m_difficulty = value; }
		}
		
		public Texture2D TitleTexture
		{
			get{ return m_titleTexture; }
			set{ m_titleTexture = value; }
		}
		public Texture2D TitleTextureName
		{
			get{ return m_titleTextureName; }
			set{ m_titleTextureName = value; }
		}
		/// <summary>
		/// ノーツアセット
		/// パースした楽曲データは.SongDataへ
		/// </summary>
		public TextAsset NoteAsset
		{
			get{ return m_noteAsset; }
			set{ m_noteAsset = value; }
		}

		public string NoteData{get;set;}
		public string ResourceFilename{get;set;}
		public int[] ScoreRankThreshold
		{
			get{ return m_scoreRankThreshold; }
			set{ m_scoreRankThreshold = value; }
		}
		public float DamageBase
		{
			get{ return m_damageBase; }
			set{ m_damageBase = value; }
		}

		/// <summary>
		/// Only this class or a subclass can set it, so ParseSongData is the way it gets filled
		/// here.
		/// </summary>
		public CsySongData	SongData{get; protected set;}

		/// <summary>
		/// ノーツアセット（テキスト）に含まれる楽曲データをパースする
		/// </summary>
		public void ParseSongData()
		{
			Debug.Log("Parsing text in .NoteData");
			// This parses the NoteData string, not NoteAsset, so NoteData has to be set first.
			SongData = CsySongData.Parse( NoteData );
			Debug.Log("CsySongData saved to CsySeqData.SongData");
		}
		#endregion
	}
}
