/*
 * A serializable set of player options. Most options come in separate LIVE and rhythm-game
 * versions, and each property reads or writes one field. The constructor sets the defaults for
 * chime, color count and rating pattern. IsTutorial and IsLandscape are worked out from the
 * tutorial mode and the GUI pattern. SkillActivationDisplay picks the LIVE or rhythm flag
 * according to the play mode.
 */
using UnityEngine;

namespace solvario
{
	/// <summary>
	/// ゲーム設定に必要な情報をストアする
	/// </summary>
	[System.Serializable]
	public class CsyGameSettings
	{
		public enum eNoteDirection
		{
			LEFT,
			RIGHT
		}
		#region Fields
		/// <summary>
		/// The field starts as false, but the constructor sets it to true through Chime.
		/// </summary>
		[SerializeField] protected bool			m_chimeRhythm = false;
		[SerializeField] protected bool			m_chimeLive;
		[SerializeField] protected float		m_noteSpeedRhythm = 1.0f;
		[SerializeField] protected float		m_noteSpeedLive = 1.0f;
		[SerializeField] protected bool			m_autoplay;
		[SerializeField] protected bool			m_colorNote;
		[SerializeField] protected bool			m_skillActivationDisplayLive = true;
		[SerializeField] protected bool			m_skillActivationDisplayRhythm = true;
		[SerializeField] protected int			m_iconDesignLive;			// アイコンデザイン（1?2) LIVE
		[SerializeField] protected int			m_iconDesignRhythm;			// アイコンデザイン（1?2) リズムゲーム
		/// <summary>
		/// Both volumes start at 0.5.
		/// </summary>
		[SerializeField] protected float		m_movieVolume = 0.5f;
		[SerializeField] protected float		m_seVolume = 0.5f;
		[SerializeField] protected int			m_comboDisplayPosLive;		// COMBO表示位置（ 0?2 ) LIVE
		[SerializeField] protected int			m_comboDisplayPosRhythm;	// COMBO表示位置（ 0?2 ) リズムゲーム
		[SerializeField] protected int			m_ratingDisplayPosLive;		// ミス判定表示位置（ 0?2 ) LIVE
		[SerializeField] protected int			m_ratingDisplayPosRhythm;	// ミス判定表示位置（ 0?2 ) リズムゲーム
		[SerializeField] protected int			m_guiPattern;				// 表示方向　( 0 : 横（右回転), 1 : 横（左回転), 2 : 縦（上回転）, 3 : 縦（上回転） リズムゲーム
		[SerializeField] protected bool			m_callDisplay;				// 声援表示
		[SerializeField] protected int			m_colorCount;				// カラーノ数
		[SerializeField] protected eNoteDirection m_noteDirection;			// ノーツ方向
		/// <summary>
		/// The getter returns this array itself, so changing its elements changes the stored
		/// settings.
		/// </summary>
		[SerializeField] protected Vector3[]	m_buttonOffsets;			// ボタン位置ズレ

		/// <summary>
		/// This field is not marked SerializeField, so it keeps the constructor's value of 1 unless
		/// code sets it.
		/// </summary>
		protected int			m_ratingPattern; // 判定パターン( 1 : 300:400, 2 : 350:600 )
		[SerializeField] protected string		m_returnScene;
		[SerializeField] protected eTutorialMode m_tutorialMode;
		#endregion

		#region Property
		/// <summary>
		/// Chime reads and writes the rhythm-game flag; the LIVE flag is reached through ChimeLive.
		/// </summary>
		public bool Chime
		{
			get { return m_chimeRhythm; }
			set { m_chimeRhythm = value; }
		}
		public bool ChimeLive
		{
			get { return m_chimeLive; }
			set { m_chimeLive = value; }
		}
		public bool AutoPlay
		{
			get { return m_autoplay; }
			set { m_autoplay = value; }
		}
		public bool ColorNote
		{
			get { return m_colorNote; }
			set { m_colorNote = value; }
		}
		public float NoteSpeedRhythm
		{
			get { return m_noteSpeedRhythm; }
			set { m_noteSpeedRhythm = value; }
		}
		public float NoteSpeedLive
		{
			get { return m_noteSpeedLive; }
			set { m_noteSpeedLive = value; }
		}

		// アイコンデザイン（1?2) LIVE
		public int	IconDesignLive
		{
			get { return m_iconDesignLive; }
			set { m_iconDesignLive = value; }
		}
		// アイコンデザイン（1?2) リズムゲーム
		public int	IconDesignRhythm
		{
			get { return m_iconDesignRhythm; }
			set { m_iconDesignRhythm = value; }
		}
		// COMBO表示位置（ 0?2 ) LIVE
		public int	ComboDisplayPositionLive
		{
			get { return m_comboDisplayPosLive; }
			set { m_comboDisplayPosLive = value; }
		}
		// COMBO表示位置（ 0?2 ) リズムゲーム
		public int	ComboDisplayPositionRhythm
		{
			get { return m_comboDisplayPosRhythm; }
			set { m_comboDisplayPosRhythm = value; }
		}
		// ミス判定表示位置（ 0?2 ) LIVE
		public int	RatingDisplayPositionLive
		{
			get { return m_ratingDisplayPosLive; }
			set { m_ratingDisplayPosLive = value; }
		}
		// ミス判定表示位置（ 0?2 ) リズムゲーム
		public int	RatingDisplayPositionRhythm
		{
			get { return m_ratingDisplayPosRhythm; }
			set { m_ratingDisplayPosRhythm = value; }
		}
		// スキル発動表示 LIVE
		public bool	SkillActivationDisplayLive
		{
			get { return m_skillActivationDisplayLive; }
			set { m_skillActivationDisplayLive = value; }
		}
		// スキル発動表示 リズムゲーム
		public bool	SkillActivationDisplayRhythm
		{
			get { return m_skillActivationDisplayRhythm; }
			set { m_skillActivationDisplayRhythm = value; }
		}
		// 声援表示
		public bool CallDisplay
		{
			get { return m_callDisplay; }
			set { m_callDisplay = value; }
		}
		// 動画音量
		public float MovieVolume
		{
			get { return m_movieVolume; }
			set { m_movieVolume = value; }
		}
		// SE音量
		public float SEVolume
		{
			get { return m_seVolume; }
			set { m_seVolume = value; }
		}
		// カラーノ数
		public int ColorCount
		{
			get { return m_colorCount; }
			set { m_colorCount = value; }
		}
		// ノーツ方向
		public eNoteDirection NoteDirection
		{
			get { return m_noteDirection; }
			set { m_noteDirection = value; }
		}
		// ボタン位置ずれ
		public Vector3[] ButtonOffsets
		{
			get { return m_buttonOffsets; }
			set { m_buttonOffsets = value; }
		}
		// 表示方向　( 0 : 横（右回転), 1 : 横（左回転), 2 : 縦（上回転）, 3 : 縦（上回転） リズムゲーム
		public int GUIPattern
		{
			get { return m_guiPattern; }
			set { m_guiPattern = value; }
		}
		// 判定幅
		public int RatingLimit { get; set; }
		// 判定結果パターン
		public int RatingPattern
		{
			get { return m_ratingPattern; }
			set { m_ratingPattern = value; }
		}

		#endregion

		#region Method
		/// <summary>
		/// These three assignments go through the properties and replace the field initializers of
		/// those members.
		/// </summary>
		public CsyGameSettings()
		{
			Chime = true;
			ColorCount = 6;
			RatingPattern = 1;
		}

		public string ReturnScene
		{
			get { return m_returnScene; }
			set{ m_returnScene = value; }
		}
		public eTutorialMode TutorialMode
		{
			get { return m_tutorialMode; }
			set{ m_tutorialMode = value; }
		}
		public bool IsTutorial
		{
			// Only the LIVE and RHYTHM tutorial modes count as a tutorial; every other
			// eTutorialMode value gives false.
			get { return TutorialMode == eTutorialMode.LIVE || TutorialMode == eTutorialMode.RHYTHM; }
		}

		// 横画面であるかどうか
		public bool IsLandscape
		{
			// Patterns 0, 1 and 2 count as landscape; 3 or any other value gives false.
			get { return ( GUIPattern == 0 || GUIPattern == 1 || GUIPattern == 2 ); }
		}

		// スキル発動表示
		public bool SkillActivationDisplay( ePlayMode playMode )
		{
			if( playMode == ePlayMode.LIVE )
			{
				// Returns the LIVE flag for LIVE mode and the rhythm flag for RHYTHM mode.
				return SkillActivationDisplayLive;
			}
			else if( playMode == ePlayMode.RHYTHM )
			{
				return SkillActivationDisplayRhythm;
			}
			// Any other play mode gives false.
			return false;
		}
		#endregion
	}
}
