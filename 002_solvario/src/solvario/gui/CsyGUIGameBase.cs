using UnityEngine;
using UnityEngine.UI;
using prironor.ae;
using prironor.ui;

namespace solvario.gui
{
	/// <summary>
	/// In-game HUD shared by the rhythm game and the live player: holds every GUI piece the game
	/// controller drives (fades, dialogs, rating, combo, score, HP, appeal, skills, pad) and hands
	/// them out through the getters.
	/// </summary>
	public class CsyGUIGameBase : MonoBehaviour
	{
		/************************************************************
		  public member methods
		 *************************************************************/
		public bool ScoreEnabled
		{
			get { return m_scoreEnabled; }
			set { m_scoreEnabled = value; }
		}

		public bool RatingEnabled
		{
			get { return m_ratingEnabled; }
			set { m_ratingEnabled = value; }
		}

		public bool ComboEnabled
		{
			get { return m_comboEnabled; }
			set { m_comboEnabled = value; }
		}

		/// <summary> 初期化（各GUIの初期化） </summary>
		public virtual void Init()
		{
			if (m_initialized)
			{
				return;
			}

			m_guiMovieFadeCover.Init();
			m_guiMovieFadeBlack.Init();
			m_guiFade.Init();
			m_guiPauseMenu.Init();
			m_guiDialog.Init();
			m_guiAge.Init();
			m_guiShop.Init();
			m_guiCountdown.Init();
			m_guiRating.Init();
			m_guiCombo.Init();
			m_guiScore.Init();
			m_guiAction.Init();
			m_guiSkillText.Init();
			m_guiTextVoltageMax.Init();
			m_guiActionText.Init();
			m_guiClap.Init();
			for (int i = 0; i < m_guiCardSkill.Length; i++)
			{
				m_guiCardSkill[i].Init();
			}
			for (int i = 0; i < m_guiPush.Length; i++)
			{
				m_guiPush[i].Init();
			}

			m_initialized = true;
		}

		/// <summary>
		/// Takes the play settings; runs Init first, so the pieces exist before the settings are
		/// applied.
		/// </summary>
		public virtual void Setup(CsyLivePlayerData liveData, CsyGameSettings gameSettings)
		{
			Init();

			m_liveData = liveData;
			m_gameSettings = gameSettings;

			m_guiPauseMenu.Setup(liveData);
			SetRatingPattern(gameSettings.RatingPattern);
			SetRatingLimit(gameSettings.RatingLimit);
		}

		/// <summary>
		/// The score starts at 0 and, unless the mode hides it (view, intro), is shown so its "+"
		/// figure runs.
		/// </summary>
		public virtual void Begin()
		{
			m_guiScore.Reset();
			if (m_scoreEnabled)
			{
				m_guiScore.Show();
			}
			SetTouchHelpShow(false);
		}

		public virtual void Term()
		{
			m_initialized = false;
		}

		/// <summary> プレイ開始 </summary>
		public virtual void StartPlay()
		{
			SetTouchHelpShow(false);
		}

		/// <summary>
		/// Pauses the play HUD. Dialogs, the pause menu, the shop and the countdown keep running,
		/// since they are used while the game is paused.
		/// </summary>
		public void SetPause(bool pause)
		{
			m_pause = pause;

			m_guiRating.SetPause(pause);
			m_guiCombo.SetPause(pause);
			m_guiScore.SetPause(pause);
			m_guiAppeal.SetPause(pause);
			m_guiAction.SetPause(pause);
			m_guiSkillText.SetPause(pause);
			m_guiTextVoltageMax.SetPause(pause);
			m_guiActionText.SetPause(pause);
			m_guiClap.SetPause(pause);
			for (int i = 0; i < m_guiCardSkill.Length; i++)
			{
				m_guiCardSkill[i].SetPause(pause);
			}
			for (int i = 0; i < m_guiPush.Length; i++)
			{
				m_guiPush[i].SetPause(pause);
			}
			m_aeTouchStart.Pause(pause);
		}

		/// <summary>
		/// The live player has a single layout; the rhythm game switches between its patterns.
		/// </summary>
		public virtual void SetGUIPattern(int pattern)
		{
		}

		/// <summary> 色ボタン（リズムゲームのみ） </summary>
		public virtual BelvevexUIButtonAdvanced GetButtonColor(int idx)
		{
			return null;
		}

		/// <summary> タッチ誘導の表示 </summary>
		public void SetTouchHelpShow(bool show)
		{
			if (show)
			{
				m_aeTouchStart.Play();
			}
			else
			{
				m_aeTouchStart.Stop();
				m_aeTouchStart.SetVisible(false);
			}
		}

		public void RatingPlay(CsyNoteRating.eType rating)
		{
			if (!m_ratingEnabled)
			{
				return;
			}
			m_guiRating.Show(rating);
		}

		/// <summary> 評価の切り替え表示（スキルで評価が上がった時） </summary>
		public void RatingPlay(CsyNoteRating.eType ratingOld, CsyNoteRating.eType ratingNew)
		{
			if (!m_ratingEnabled)
			{
				return;
			}
			m_guiRating.Show(ratingOld, ratingNew);
		}

		public void ComboPlay(int combo)
		{
			if (!m_comboEnabled)
			{
				return;
			}
			m_guiCombo.Show(combo);
		}

		public void ComboStop()
		{
			m_guiCombo.Hide();
		}

		public void AddScore(int score)
		{
			if (!m_scoreEnabled)
			{
				return;
			}
			m_guiScore.AddScore(score);
		}

		/// <summary> 判定パターン（デバッグ表示） </summary>
		public void SetRatingPattern(int pattern)
		{
			if (m_textRatingPattern != null)
			{
				m_textRatingPattern.Text = "Rating " + pattern;
			}
		}

		/// <summary> 判定の制限（デバッグ表示） </summary>
		public void SetRatingLimit(int limit)
		{
			if (m_textRatingLimit != null)
			{
				m_textRatingLimit.Text = "Limit " + limit;
			}
		}

		/// <summary> 楽曲タイトル画像 </summary>
		public void SetMovieCoverTex(Texture2D tex)
		{
			m_imageMovieCover.texture = tex;
		}

		/// <summary> 楽曲ネーム画像 </summary>
		public void SetMovieNameTex(Texture2D tex)
		{
			m_imageMovieName.texture = tex;
		}

		// GUI getters
		public CsyGUIFade GetGUIMovieFadeCover()		{ return m_guiMovieFadeCover; }
		public CsyGUIFade GetGUIMovieFadeBlack()		{ return m_guiMovieFadeBlack; }
		public CsyGUIFade GetGUIFade()					{ return m_guiFade; }
		public CsyGUIPauseMenu GetGUIPauseMenu()		{ return m_guiPauseMenu; }
		public CsyGUIDialog GetGUIDialog()				{ return m_guiDialog; }
		public CsyGUIAgeVerification GetGUIAge()		{ return m_guiAge; }
		public CsyGUIKobanShop GetGUIShop()				{ return m_guiShop; }
		public CsyGUICountdown GetGUICountdown()		{ return m_guiCountdown; }
		public CsyGUIRating GetGUIRating()				{ return m_guiRating; }
		public BelvevexGUIComboPopup GetGUICombo()		{ return m_guiCombo; }
		public CsyGUIScore GetGUIScore()				{ return m_guiScore; }
		public CsyGUIHp GetGUIHp()						{ return m_guiHp; }
		public CsyGUIAppeal GetGUIAppeal()				{ return m_guiAppeal; }
		public GameObject GetGUILane()					{ return m_guiLane; }
		public BelvevexUIButtonAdvanced GetGUIPad()		{ return m_buttonPad; }
		public BelvevexUIButtonAdvanced GetButtonMenu()	{ return m_buttonMenu; }
		public CsyGUICardSkill GetSkillGUI(int idx)		{ return m_guiCardSkill[idx]; }
		public CsyGUISkillText GetGUISkillText()		{ return m_guiSkillText; }
		public CsyGUIAction GetGUIAction()				{ return m_guiAction; }
		public CsyGUIBaseAE GetGUITextVoltageMax()		{ return m_guiTextVoltageMax; }
		public CsyGUIBaseAE GetGUIActionText()			{ return m_guiActionText; }
		public CsyGUIClap GetGUIClap()					{ return m_guiClap; }
		public CsyGUIBaseAE GetGUIPush(int idx)			{ return m_guiPush[idx]; }

		/************************************************************
		  protected/private member variables
		 *************************************************************/
		// Fades
		[SerializeField] protected CsyGUIFade m_guiMovieFadeCover = null;	// タイトルカバー
		[SerializeField] protected CsyGUIFade m_guiMovieFadeBlack = null;	// 開始時の黒
		[SerializeField] protected CsyGUIFade m_guiFade = null;				// 終了時のフェード

		// Dialogs
		[SerializeField] protected CsyGUIPauseMenu m_guiPauseMenu = null;
		[SerializeField] protected CsyGUIDialog m_guiDialog = null;
		[SerializeField] protected CsyGUIAgeVerification m_guiAge = null;
		[SerializeField] protected CsyGUIKobanShop m_guiShop = null;
		[SerializeField] protected CsyGUICountdown m_guiCountdown = null;

		// Play HUD
		[SerializeField] protected CsyGUIRating m_guiRating = null;
		[SerializeField] protected BelvevexGUIComboPopup m_guiCombo = null;
		[SerializeField] protected CsyGUIScore m_guiScore = null;
		[SerializeField] protected CsyGUIHp m_guiHp = null;
		[SerializeField] protected CsyGUIAppeal m_guiAppeal = null;
		[SerializeField] protected GameObject m_guiLane = null;
		[SerializeField] protected CsyGUICardSkill[] m_guiCardSkill = null;	// カード6枚分
		[SerializeField] protected CsyGUISkillText m_guiSkillText = null;
		[SerializeField] protected CsyGUIAction m_guiAction = null;
		[SerializeField] protected CsyGUIBaseAE m_guiTextVoltageMax = null;
		[SerializeField] protected CsyGUIBaseAE m_guiActionText = null;
		[SerializeField] protected CsyGUIClap m_guiClap = null;
		[SerializeField] protected CsyGUIBaseAE[] m_guiPush = null;			// 色ボタン誘導6個分

		// Buttons
		[SerializeField] protected BelvevexUIButtonAdvanced m_buttonPad = null;
		[SerializeField] protected BelvevexUIButtonAdvanced m_buttonMenu = null;
		[SerializeField] protected BelvevexUIToggleButton m_toggleColor = null;

		/// <summary> タッチ誘導 </summary>
		[SerializeField] protected BelvevexAEController m_aeTouchStart = null;

		// Title images
		[SerializeField] protected RawImage m_imageMovieCover = null;
		[SerializeField] protected RawImage m_imageMovieName = null;

		// Debug labels (optional)
		[SerializeField] protected BelvevexUIText m_textRatingPattern = null;
		[SerializeField] protected BelvevexUIText m_textRatingLimit = null;

		protected CsyLivePlayerData m_liveData;
		protected CsyGameSettings m_gameSettings;
		protected bool m_initialized = false;
		protected bool m_pause = false;

		protected bool m_scoreEnabled = true;
		protected bool m_ratingEnabled = true;
		protected bool m_comboEnabled = true;
	}

}// solvario.gui
