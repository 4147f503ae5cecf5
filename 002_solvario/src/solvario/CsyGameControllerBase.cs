/*
 * Drives one play session as a Unity component. Init resolves settings, loads the movie and note
 * data, builds deck and skill state, then Begin enters a small state machine (INIT, START, PLAY,
 * END or DEAD, DISPOSE) whose current state object is ticked from Update through Run. During PLAY
 * each frame advances the playback clock, feeds it to the note player, then runs drain, skill
 * timers, skill and leader checks, score flushing, appeal timing and the dead and end checks. The
 * note player reports results back through the listener methods, which update combo, rating
 * counts, score, appeal and HP. Every ending fills the shared result record, and DISPOSE waits for
 * the movie to unload before loading the next scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using prironor.act;
using prironor.audio;
using solvario.gui;

namespace solvario
{
	/// <summary>
	/// Registers itself with the note player as the note-event listener, so hits, misses, releases
	/// and drags reported during the note player's Run arrive in the On... methods below; a static
	/// instance is kept for the Instance property.
	/// </summary>
	public class CsyGameControllerBase : MonoBehaviour, ImtNoteEventListener
	{
		protected const int SLIDE_MIN_DIST = 30;
		/// <summary>
		/// Passed to the note player's PerfectPlayingNotes when play resumes after a paid continue,
		/// and by the O debug key.
		/// </summary>
		protected const float TIME_TOUCH_SHOW_TIP = 3.0f;
		protected const float RETRY_NOTE_CLEAR_RANGE = 3000.0f;

		/// <summary>
		/// Base pop scale for the score GUI; ScoreUpdate adds 0.1 per skill bonus that touched a
		/// hit this frame, e.g. two bonused hits give 1.5 + 0.2 = 1.7.
		/// </summary>
		protected const float SCORE_BASE_SCALE = 1.5f;
		/// <summary>
		/// Besides the score pop scale, this 0.1 also multiplies deck power in CalcScore and deck
		/// appeal in AppealCalcVal.
		/// </summary>
		protected const float SCORE_ADD_SCALE_PER_SKILL = 0.1f;

		/// <summary>
		/// The three retire prompts are chosen by OnButtonPauseQuit: one for INTRO, one for VIEW,
		/// and this one for every other play mode.
		/// </summary>
		protected const string DIALOG_MSG_RETIRE =
				"リタイアすると、クリアしたときにもらえる経験値や報酬などがもらえません。\nリタイアしますか？";
		protected const string DIALOG_MSG_RETIRE_INTRO = "自己紹介コール体験\nプレイを終わりますか？";
		protected const string DIALOG_MSG_RETIRE_VIEW = "視聴を終了しますか？";

		/// <summary>
		/// Formatted with the held koban count by the dead state's first dialog; its first button
		/// continues and its second ends the play with a failure.
		/// </summary>
		protected const string DIALOG_MSG_CONTINUE = "ＨＰが０になってしまいました。\nしゃちほ小判１枚を使用してＨＰを全快して続きからはじめますか？\n所持しゃちほ小判　{0}枚";
		/// <summary>
		/// Confirmation shown before the continue request is sent, again formatted with the current
		/// koban count.
		/// </summary>
		protected const string DIALOG_MSG_USE_COIN = "しゃちほ小判を1枚使用してよろしいですか？\n所持しゃちほ小判　{0}枚";
		/// <summary>
		/// Shown when the count is zero, and again after the shop closes if the count is still
		/// zero.
		/// </summary>
		protected const string DIALOG_MSG_BUY_COIN = "しゃちほ小判が足りません\nショップへしゃちほ小判を購入しにいきますか？";
		/// <summary>
		/// Shown when the spent amount has reached the limit chosen in age verification; dismissing
		/// it returns to the continue dialog.
		/// </summary>
		protected const string DIALOG_MSG_BUY_LIMIT_REACHED = "今月の購入課金額を超えているため購入する事ができません。";
		protected const string DIALOG_MSG_BUY_CONFIRM = "購入確認確認\n「しゃちほ小判を{0}個\n{1}円で購入しますか」";
		protected const string DIALOG_MSG_USE_COIN_FAIL = "通信エラー";
		protected const string DIALOG_MSG_SERVER_FAIL = "通信エラー";
		/// <summary>
		/// Both load-error messages are formatted with a file name in Init; their dialog retires
		/// the session whichever button is pressed.
		/// </summary>
		protected const string DIALOG_MSG_ERROR_MOVIE_LOAD = "動画データロード失敗：{0}";
		protected const string DIALOG_MSG_ERROR_NOTE_LOAD = "譜面データロード失敗：{0}";

		/// <summary>
		/// NUM sizes m_stateList, so any new state must go before it. NONE has no state object, so
		/// while m_state is NONE the current state is null and Run does nothing.
		/// </summary>
		public enum eState
		{
			NONE,
			INIT,
			START,
			PLAY,
			END,
			DEAD,
			DISPOSE,

			NUM,
		}

		/// <summary>
		/// These inspector references are used by Init without null checks, so each must be
		/// assigned on the scene object.
		/// </summary>
		[SerializeField] protected CsyGUIGameBase m_gui;
		[SerializeField] protected BelvevexMovieController m_movieController;
		[SerializeField] protected BelvevexNotePlayerModule m_notePlayer;
		[SerializeField] protected BelvevexSubtitleRenderer m_subtitleRenderer;
		[SerializeField] protected BelvevexGUIFukidashiModule m_fukidashiModule;
		[SerializeField] protected TortezaServerConnect m_serverConnect;
		[SerializeField] protected CsyLivePlayerData m_liveData;
		[SerializeField] protected CsyGameSettings m_gameSettings;
		/// <summary>
		/// Applied only when the live data arrives with PlayMode NONE.
		/// </summary>
		[SerializeField] protected ePlayMode m_defaultPlayMode;
		/// <summary>
		/// Makes Init and Term idempotent; it is set only at the very end of a successful Init, so
		/// a load error leaves it false.
		/// </summary>
		protected bool m_initialized;
		/// <summary>
		/// Set through SetPause; m_tutPause is the tutorial's own pause. The GUI is paused when
		/// either is set, and StatePlayRun stops while either is set.
		/// </summary>
		protected bool m_pause;
		protected bool m_tutPause;

		/// <summary>
		/// Ticked every frame in Run before the current state runs, whatever the state.
		/// </summary>
		protected BelvevexActionQueue m_actionQueue = new BelvevexActionQueue();
		/// <summary>
		/// Indexed by (int)rating.Type. The mission checks read slot 1 as perfect, 2 as good, 3 as
		/// ok and 4 under RATING_MISS, matching the slot constants in SkillCalcEffects.
		/// </summary>
		protected int[] m_noteRatingCount = new int[6];

		/// <summary>
		/// Both start true in Init through their properties; mission setup can switch them off. The
		/// decrease factor multiplies each card skill's activation chance.
		/// </summary>
		protected bool m_leaderSkillEnabled;
		protected bool m_cardSkillEnabled;
		protected float m_skillRateDecreaseFactor = 1.0f;

		/// <summary>
		/// Taken from the live data in Init; every skill, score and appeal path dereferences it.
		/// </summary>
		protected CsyDeck m_deck;
		protected CsySongData m_songData;

		//local vars
		protected float m_playbackPos;

		//Score vars
		protected float m_score;
		/// <summary>
		/// Per-frame accumulators: note callbacks and one-shot skills add to them during the frame,
		/// and ScoreUpdate moves the total into m_score and zeroes both.
		/// </summary>
		protected float m_scoreThisFrame;
		protected float m_scoreBonusFactorCountThisFrame;
		/// <summary>
		/// Rebuilt by SkillCalcEffects from the active timed skills, one slot per rating type.
		/// Factors start at 1 and flat bonuses at 0; CalcScore applies them as value times factor
		/// plus bonus.
		/// </summary>
		protected float[] m_scoreSkillBonusFactor = new float[6];
		protected float[] m_scoreSkillBonus = new float[6];
		protected int[] m_scoreSkillBonusCount = new int[6];

		//Appeal vars
		protected float m_appealGauge;
		/// <summary>
		/// Gauge fill and its ceiling. Each full gauge becomes one unit of m_appealSaved, which the
		/// increase paths stop adding to at 10 or more.
		/// </summary>
		protected float m_appealGaugeMax;
		protected int m_appealSaved;
		/// <summary>
		/// Level stacks once for each AppealStart and returns to 0 in AppealEnd; time remaining
		/// grows by 5 s per start.
		/// </summary>
		protected int m_appealLevel;
		protected bool m_appealMode;
		protected float m_appealTimeRemaining;
		protected float m_appealScoreFactor = 1.0f;
		/// <summary>
		/// Appeal counterparts of the score bonus arrays, with the same rating-type indexing and
		/// the same rebuild in SkillCalcEffects.
		/// </summary>
		protected float[] m_appealSkillBonus = new float[6];
		protected float[] m_appealSkillBonusFactor = new float[6];
		/// <summary>
		/// Per-second gauge drain set by an APPEAL_DRAIN mission condition; DrainUpdate subtracts
		/// it every PLAY frame.
		/// </summary>
		protected float m_appealDrain;

		/// <summary>
		/// The highest level reached and the number of starts; both are reset in Begin and read by
		/// the APPEAL_LV and APPEAL mission checks.
		/// </summary>
		protected int m_appealMaxLvl;
		protected int m_appealCount;

		//Combo vars
		protected int m_combo;
		/// <summary>
		/// Current combo, total combo hits, and best combo; the best combo is compared against the
		/// note player's rating count in CalcResultData.
		/// </summary>
		protected int m_comboTotal;
		protected int m_comboMax;
		/// <summary>
		/// Multiplier from CsyComboFactor for the current combo, applied to score and appeal;
		/// OnComboMiss sets it straight back to 1.
		/// </summary>
		protected float m_comboFactor = 1.0f;

		//FC vars
		protected bool m_fullCombo = true;

		//HP vars
		protected float m_hp;
		/// <summary>
		/// Lowest HP seen since Begin, lowered by damage and drain; HP_KEEP missions compare it
		/// rather than current HP.
		/// </summary>
		protected float m_hpLowPoint;
		/// <summary>
		/// Counts combo hits toward natural regen, which fires every 10 hits when enabled, and is
		/// cleared by any combo break.
		/// </summary>
		protected int m_hpRecoverComboCounter;
		/// <summary>
		/// Starts at 1 so the HP ratios have a nonzero divisor before Init sets it from the deck's
		/// modified HP.
		/// </summary>
		protected float m_hpMax = 1.0f;
		protected float m_damageResist;
		protected float m_damageIncreaseFactor = 1.0f;
		protected float m_hpDrain;
		/// <summary>
		/// Zero means "start at full": Init replaces 0 with m_hpMax. An HP_START mission or an
		/// ALWAYS_HP_1 leader skill sets it to 1 beforehand.
		/// </summary>
		protected float m_hpInitial;
		protected bool m_hpNaturalRecoverEnabled;

		//Mission vars
		protected float m_hpMissionClearVal;

		//State vars
		protected eState m_state;
		/// <summary>
		/// One object per eState, created by InitStates; m_currentState is the slot for m_state, or
		/// null for NONE.
		/// </summary>
		protected CsyGameState m_currentState;
		protected CsyGameState[] m_stateList = new CsyGameState[(int)eState.NUM];

		//Tutorial
        protected CsyTutorialController m_tutorial;

		//Dead vars
		protected bool m_deadReserve;
		protected float m_deadReserveCnt;

		//Skill 
		protected List<CsyCardSkill> m_activeCardSkill = new List<CsyCardSkill>(6);
		protected List<CsyLeaderSkill> m_leaderSkillList = new List<CsyLeaderSkill>(4);

		//static vars
		protected static CsyGameControllerBase m_instance;

		//Settings
		[SerializeField] protected UnityEngine.ScreenOrientation m_screenOrientation = ScreenOrientation.Portrait;

		/// <summary>
		/// Looks the controller up in the scene the first time it is read; if none exists it logs a
		/// warning and adds a new one on a fresh GameObject. Term clears the cached reference, so
		/// the next read searches again.
		/// </summary>
		public static CsyGameControllerBase Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = FindObjectOfType(typeof(CsyGameControllerBase)) as CsyGameControllerBase;
					if (m_instance == null)
					{
						Debug.LogWarning("No Instance found");
						m_instance = new GameObject("CsyGameControllerBase").AddComponent<CsyGameControllerBase>();
					}
				}
				return m_instance;
			}
		}

		/// <summary>
		/// In milliseconds: the clock paths add Time.deltaTime * 1000, and the device paths copy
		/// the movie's play time.
		/// </summary>
		public float PlaybackPos
		{
			get { return m_playbackPos;}
			set { m_playbackPos = value;}
		}

		/// <summary>
		/// Base for the per-phase states. The states are built with the parameterless constructor,
		/// so the controller is injected by SwitchState through SetController before each Start.
		/// The base counts elapsed time while unpaused and forwards pad events to the controller's
		/// play handlers.
		/// </summary>
		protected class CsyGameState
		{
			protected float m_timeElapsed;
			protected CsyGameControllerBase m_controller;
			protected bool m_paused;

			public CsyGameState()
			{
			}

			public CsyGameState(CsyGameControllerBase controller)
			{
				m_controller = controller;
			}

			public float TimeElapsed
			{
				get { return m_timeElapsed;}
			}

			public void SetController(CsyGameControllerBase controller)
			{
				m_controller = controller;
			}

			public virtual void Start()
			{
				m_timeElapsed = 0;
			}

			/// <summary>
			/// Elapsed time stops growing while this state's own pause flag is set; START's title
			/// wait and END's volume fade both read it.
			/// </summary>
			public virtual void Run()
			{
				if (m_paused)
					return;
				m_timeElapsed += Time.deltaTime;
			}

			public virtual void End()
			{
			}

			public virtual void OnPadPress()
			{
				m_controller.StatePlayPadPress();
			}

			public virtual void OnPadRelease()
			{
				m_controller.StatePlayPadRelease();
			}

			public virtual void Pause(bool pause)
			{
				m_paused = pause;
			}

			public virtual void OnApplicationPause(bool pause)
			{
			}
		}

		/// <summary>
		/// Entering INIT immediately switches on to START from inside its own Start; this works
		/// because SwitchState records the new m_state before calling Start.
		/// </summary>
		protected class CsyGameStateInit : CsyGameState
		{
			public CsyGameStateInit()
			{
			}

			public override void Start()
			{
				base.Start();
				m_controller.StateInitStart();
			}
		}

		/// <summary>
		/// Title and fade phase before play. Tutorial LIVE or RHYTHM waits 0.7 s and skips the
		/// cover fade; other modes wait 1.5 s, hide the fade cover, and move on once it reports
		/// DONE. Entering FADE_IN hides the black fade and switches the controller to PLAY in the
		/// same call.
		/// </summary>
		protected class CsyGameStateStart : CsyGameState
		{
			private const float TITLE_WAIT_TIME = 1.5f;
			private const float TITLE_WAIT_TIME_TUTORIAL = 0.7f;

			public enum eStateStart
			{
				TITLE,
				FADE_OUT,
				FADE_IN,
				DONE,
			}

			protected eStateStart m_state;

			protected CsyGUIFade m_guiMovieFadeCover;
			protected CsyGUIFade m_guiMovieFadeBlack;

			public CsyGameStateStart()
			{
			}

			public override void Start()
			{
				base.Start();
				m_guiMovieFadeCover = m_controller.m_gui.GetGUIMovieFadeCover();
				m_guiMovieFadeBlack = m_controller.m_gui.GetGUIMovieFadeBlack();

				SwitchState(eStateStart.TITLE);
			}

			/// <summary>
			/// base.Run advances the elapsed time that the title waits compare against, so the wait
			/// also stops while this state is paused.
			/// </summary>
			public override void Run()
			{
				base.Run();
				m_controller.StateStartRun();

				switch (m_state)
				{
					case eStateStart.TITLE:
						if (m_controller.m_gameSettings.TutorialMode == eTutorialMode.LIVE ||
						    m_controller.m_gameSettings.TutorialMode == eTutorialMode.RHYTHM)
						{
							if (m_timeElapsed > TITLE_WAIT_TIME_TUTORIAL)
								SwitchState(eStateStart.FADE_IN);
						}
						else
						{
							if (m_timeElapsed > TITLE_WAIT_TIME)
								SwitchState(eStateStart.FADE_OUT);
						}
						break;
					case eStateStart.FADE_OUT:
						if (m_guiMovieFadeCover.State == CsyGUIBase.eState.DONE)
							SwitchState(eStateStart.FADE_IN);
						break;
					case eStateStart.FADE_IN:
						if (m_guiMovieFadeBlack.State == CsyGUIBase.eState.DONE)
							SwitchState(eStateStart.DONE);
						break;
				}
			}

			public override void OnPadPress()
			{
				m_controller.StatePlayPadPress();
			}

			public override void OnPadRelease()
			{
				m_controller.StatePlayPadRelease();
			}



			/// <summary>
			/// Unlike the play state, this shows or hides the pause menu at once and also pauses
			/// both fade widgets, so a paused fade resumes where it stopped.
			/// </summary>
			public override void Pause(bool pause)
			{
				base.Pause(pause);
				if (pause)
				{
					m_controller.m_gui.GetGUIPauseMenu().Show();
				}
				else
				{
					m_controller.m_gui.GetGUIPauseMenu().Hide();
				}
				m_controller.SetPause(pause);
				m_guiMovieFadeCover.SetPause(pause);
				m_guiMovieFadeBlack.SetPause(pause);
			}

			public override void OnApplicationPause(bool pause)
			{
			}


			protected void SwitchState(eStateStart state)
			{
				m_state = state;
				Debug.Log("Start State : " + state);

				switch (m_state)
				{
					case eStateStart.FADE_OUT:
						m_guiMovieFadeCover.Hide();
						break;
					case eStateStart.FADE_IN:
						m_guiMovieFadeBlack.Hide();
						m_controller.SwitchState(eState.PLAY);
						break;
					case eStateStart.DONE:
						break;
				}
			}
		}

		/// <summary>
		/// Play phase with its own pause sub-state. NORMAL runs the game, PAUSE shows the menu and
		/// pauses the controller, and PAUSE_OUT waits for the menu's hide to finish; only leaving
		/// PAUSE_OUT unpauses the controller, so notes stay frozen until the menu is fully gone.
		/// </summary>
		protected class CsyGameStatePlay : CsyGameState
		{
			public enum eStatePlay
			{
				NORMAL,
				PAUSE,
				PAUSE_OUT,
			}

			protected eStatePlay m_state;

			public CsyGameStatePlay()
			{
			}

			/// <summary>
			/// Does not call the base Start or Run, so TimeElapsed stays unused in this state.
			/// StatePlayStart also runs again on re-entry after a continue.
			/// </summary>
			public override void Start()
			{
				m_controller.StatePlayStart();
				// m_state is NORMAL by default, so on first entry this call returns at the
				// same-state guard.
				SwitchState(eStatePlay.NORMAL);
			}

			/// <summary>
			/// PAUSE has no case, so nothing runs while the menu is up; PAUSE_OUT polls the menu
			/// until it reports DONE.
			/// </summary>
			public override void Run()
			{
				switch (m_state)
				{
					case eStatePlay.NORMAL:
						m_controller.StatePlayRun();
						break;
					case eStatePlay.PAUSE_OUT:
						if (m_controller.m_gui.GetGUIPauseMenu().State == CsyGUIBase.eState.DONE)
							SwitchState(eStatePlay.NORMAL);
						break;
				}
			}

			public override void End()
			{
			}

			public override void OnPadPress()
			{
				m_controller.StatePlayPadPress();
			}

			public override void OnPadRelease()
			{
				m_controller.StatePlayPadRelease();
			}

			/// <summary>
			/// Only two transitions are honoured: pause from NORMAL, and resume from PAUSE. A pause
			/// request during PAUSE_OUT, or a resume during NORMAL, is ignored.
			/// </summary>
			public override void Pause(bool pause)
			{
				switch (m_state)
				{
					case eStatePlay.NORMAL:
						if (pause)
							SwitchState(eStatePlay.PAUSE);
						break;
					case eStatePlay.PAUSE:
						if (!pause)
							SwitchState(eStatePlay.PAUSE_OUT);
						break;
				}
			}

			/// <summary>
			/// Exit actions run on the old sub-state before the entry actions of the new one, which
			/// is why SetPause(false) happens when leaving PAUSE_OUT rather than when entering
			/// NORMAL.
			/// </summary>
			protected void SwitchState(eStatePlay state)
			{
				if (m_state == state)
					return ;

				switch (m_state)
				{
					case eStatePlay.NORMAL:
						break;
					case eStatePlay.PAUSE:
						break;
					case eStatePlay.PAUSE_OUT:
						m_controller.SetPause(false);
						break;
				}

				m_state = state;
				switch (m_state)
				{
					case eStatePlay.NORMAL:
						break;
					case eStatePlay.PAUSE:
						m_controller.m_gui.GetGUIPauseMenu().Show();
						m_controller.SetPause(true);
						break;
					case eStatePlay.PAUSE_OUT:
						m_controller.m_gui.GetGUIPauseMenu().Hide();
						break;
				}
			}
		}

		/// <summary>
		/// Closing phase. A non-short movie goes straight to END, which calls EndNormal. A short
		/// movie shows the GUI fade and, while it runs, keeps moving the notes and ramping the
		/// movie volume down; the phase moves to END once the fade widget reports WAIT.
		/// </summary>
		protected class CsyGameStateEnd : CsyGameState
		{
			protected enum eStateEnd
			{
				START,
				FADE,
				END,
			}

			private const float DEFAULT_FADE_TIME = 2.5f;

			private float m_baseVol;
			private float m_fadeTime;

			protected eStateEnd m_state;

			public CsyGameStateEnd()
			{
			}

			/// <summary>
			/// base.Start zeroes the elapsed time, so the volume ramp in FADE measures from the
			/// moment this state began.
			/// </summary>
			public override void Start()
			{
				base.Start();

				if (!(m_controller.LivePlayerData.MovieData.IsShort))
				{
					SwitchState(eStateEnd.END);
				}
				else
				{
					SwitchState(eStateEnd.START);
				}
			}

			public override void Run()
			{
				base.Run();

				// START runs for a single frame and then hands over to FADE.
				switch (m_state)
				{
					case eStateEnd.START:
						m_controller.UpdatePlaybackPos();
						m_controller.m_notePlayer.Run(m_controller.m_playbackPos);
						SwitchState(eStateEnd.FADE);
						break;
					case eStateEnd.FADE:
						m_controller.UpdatePlaybackPos();
						m_controller.m_notePlayer.Run(m_controller.m_playbackPos);
						// Linear ramp from the captured volume: for example, a base of 0.8 and a
						// fade of 2.5 s give 0.8 * (1 - 1.25 / 2.5) = 0.4 at 1.25 s.
						float vol = m_baseVol*(1.0f - m_timeElapsed/m_fadeTime);
						m_controller.m_movieController.SetVolume(vol);
						if (m_controller.m_gui.GetGUIFade().State == CsyGUIBase.eState.WAIT)
							SwitchState(eStateEnd.END);
						break;
				}
			}


			/// <summary>
			/// Entry actions run when m_state is assigned. START picks the movie's FadeTime when it
			/// is positive and 2.5 s otherwise, passes it to the GUI fade, and captures the current
			/// volume as the ramp's starting level.
			/// </summary>
			protected void SwitchState(eStateEnd state)
			{
				m_state = state;

				switch (m_state)
				{
					case eStateEnd.START:
						if (m_controller.LivePlayerData.MovieData.FadeTime > 0)
						{
							m_fadeTime = m_controller.LivePlayerData.MovieData.FadeTime;
						}
						else
						{
							m_fadeTime = DEFAULT_FADE_TIME;
						}
						m_controller.m_gui.GetGUIFade().FadeTime = m_fadeTime;

						m_controller.m_gui.GetGUIFade().Show();
						m_baseVol = m_controller.m_movieController.GetVolume();
						break;
					case eStateEnd.END:
						m_controller.EndNormal();
						break;
				}
			}
		}

		/// <summary>
		/// Final state, entered by End. It unpauses and mutes the movie, then checks every frame
		/// whether the movie controller still reports it as loaded, calling LoadNextScene on any
		/// frame where it does not.
		/// </summary>
		protected class CsyGameStateDispose : CsyGameState
		{
			public CsyGameStateDispose()
			{
			}

			public override void Start()
			{
				base.Start();

				m_controller.m_movieController.Pause(false);
				m_controller.m_movieController.SetVolume(0.0f);
			}

			public override void Run()
			{
				if (!(m_controller.m_movieController.IsLoaded))
				{
					m_controller.LoadNextScene();
				}
			}
		}

		/// <summary>
		/// Continue flow after HP runs out, driven by dialogs. Continue leads to a koban use
		/// confirmation, a server request, and a countdown back to PLAY. With no koban it goes to
		/// the buy dialog, a spent-amount request, age verification, and then either the shop or
		/// the limit notice. Each Start method shows a widget and sets the mode; Run polls the
		/// widget and calls the matching End method.
		/// </summary>
		protected class CsyGameStateDead : CsyGameState
		{
			protected enum eMode
			{
				MODE_CONTINUE,
				MODE_USE_COIN,
				MODE_WAIT_CONTINUE,
				MODE_ERROR,
				MODE_BUY_COIN,
				MODE_REQUEST_SPENT_AMT,
				MODE_AGE_VERIFY,
				MODE_LIMIT_REACHED,
				MODE_SHOP,
				MODE_COUNTDOWN,
			}

			protected eMode m_mode;
			protected CsyGUIDialog m_dialog;
			protected CsyGUIAgeVerification m_guiAge;
			protected CsyGUIKobanShop m_guiShop;

			/// <summary>
			/// -1 until a button is pressed. Callbacks store the button id (0 for the first button,
			/// 1 for the second) and the End methods branch on it once the dialog has finished
			/// hiding.
			/// </summary>
			protected int m_dialogLastResp = -1;

			public CsyGameStateDead()
			{
			}

			/// <summary>
			/// Pauses the controller, which freezes the notes, the GUI and the movie; SetPause
			/// leaves the movie paused while m_state is DEAD. The base Start is not called here.
			/// </summary>
			public override void Start()
			{
				m_controller.SetPause(true);
				m_dialog = m_controller.m_gui.GetGUIDialog();
				m_guiAge = m_controller.m_gui.GetGUIAge();
				m_guiShop = m_controller.m_gui.GetGUIShop();
				ContinueStart();
			}

			/// <summary>
			/// A GUI reporting DONE means its hide has finished, so each End method runs one frame
			/// after the callback hid it. MODE_COUNTDOWN has no case because the countdown's own
			/// callback moves the game on.
			/// </summary>
			public override void Run()
			{
				switch (m_mode)
				{
					case eMode.MODE_CONTINUE:
						if (m_dialog.State == CsyGUIBase.eState.DONE)
							ContinueEnd();
						break;
					case eMode.MODE_USE_COIN:
						if (m_dialog.State == CsyGUIBase.eState.DONE)
							UseCoinEnd();
						break;
					case eMode.MODE_WAIT_CONTINUE:
						WaitContinueCalc();
						break;
					case eMode.MODE_ERROR:
						ErrorCalc();
						break;
					case eMode.MODE_BUY_COIN:
						if (m_dialog.State == CsyGUIBase.eState.DONE)
							BuyCoinEnd();
						break;
					case eMode.MODE_REQUEST_SPENT_AMT:
						RequestSpentCalc();
						break;
					case eMode.MODE_AGE_VERIFY:
						if (m_guiAge.State == CsyGUIBase.eState.DONE)
							AgeVerifyEnd();
						break;
					case eMode.MODE_LIMIT_REACHED:
						LimitReachedCalc();
						break;
					case eMode.MODE_SHOP:
						ShopCalc();
						break;
				}
			}


			/// <summary>
			/// Stores the button id and starts hiding the dialog; the Calc method for the current
			/// mode reacts once the hide is done.
			/// </summary>
			protected void DialogDefaultCallback(int id)
			{
				m_dialogLastResp = id;

				m_dialog.Hide();
			}

			/// <summary>
			/// The count shown is read from the menu data at the time the dialog opens. Button 0
			/// continues; button 1 goes to ContinueDialogCallback's failure path.
			/// </summary>
			protected void ContinueStart()
			{
				m_mode = eMode.MODE_CONTINUE;
				int koban = 1;
				koban = TortezaMenuData.GetKoban();
				m_dialog.SetMessage(string.Format(DIALOG_MSG_CONTINUE, koban));
				m_dialog.SetButtonFontSprite(0, CsyGUIDialog.eButtonFontSprite.OK);
				m_dialog.SetButtonFontSprite(1, CsyGUIDialog.eButtonFontSprite.STOP);
				m_dialog.SetCallback(ContinueDialogCallback);
				m_dialog.SetButtonCount(2);

				m_dialog.Show();
			}

			/// <summary>
			/// STOP ends the session through EndFail without hiding the dialog or waiting. Any
			/// other button hides the dialog, and ContinueEnd then acts on the stored id.
			/// </summary>
			protected void ContinueDialogCallback(int id)
			{
				if (id == 1)
				{
					m_controller.EndFail();
				}
				else
				{
					m_dialogLastResp = id;
					m_dialog.Hide();
				}
			}

			/// <summary>
			/// Reads the koban count again at decision time, so a count changed while the dialog
			/// was open is taken into account.
			/// </summary>
			protected void ContinueEnd()
			{
				if (m_dialogLastResp == 0)
				{
					int koban = 1;
					koban = TortezaMenuData.GetKoban();

					if (koban >= 1)
					{
						UseCoinStart();
					}
					else
					{
						BuyCoinStart();
					}
				}
			}

			protected void UseCoinStart()
			{
				m_mode = eMode.MODE_USE_COIN;

				int koban = TortezaMenuData.GetKoban();

				m_dialog.SetCallback(UseCoinDialogCallback);
				m_dialog.SetMessage(string.Format(DIALOG_MSG_USE_COIN, koban));
				m_dialog.SetButtonFontSprite(0, CsyGUIDialog.eButtonFontSprite.OK);
				m_dialog.SetButtonFontSprite(1, CsyGUIDialog.eButtonFontSprite.STOP);
				m_dialog.SetButtonCount(2);

				m_dialog.Show();
			}

			protected void UseCoinDialogCallback(int id)
			{
				m_dialogLastResp = id;
				m_dialog.Hide();
			}

			/// <summary>
			/// Button 1 returns to the continue dialog; any other id proceeds to the server
			/// request.
			/// </summary>
			protected void UseCoinEnd()
			{
				if (m_dialogLastResp == 1)
				{
					ContinueStart();
				}
				else
				{
					WaitContinueStart();
				}
			}

			/// <summary>
			/// Sends the continue request; WaitContinueCalc polls the connection for the outcome
			/// every frame.
			/// </summary>
			protected void WaitContinueStart()
			{
				m_mode = eMode.MODE_WAIT_CONTINUE;
				m_controller.m_serverConnect.AreaContinueResponse();
			}

			/// <summary>
			/// The response result is -1 while pending, 0 on failure and 1 on success; any other
			/// value keeps the state waiting.
			/// </summary>
			protected void WaitContinueCalc()
			{
				int result = m_controller.m_serverConnect.GetResponseResult();
				if (result != -1)
				{
					if (result == 0)
					{
						Debug.Log("AreaContinueResponse error");
						ErrorStart();
					}
					else if (result == 1)
					{
						
						// The server has accepted the continue, so the refill and the countdown
						// start here.
						CountdownStart();
					}
				}
			}

			/// <summary>
			/// A one-button error dialog using the default callback. After it hides, ErrorCalc
			/// returns to the use-coin confirmation, so a failed continue request or a failed
			/// spent-amount request both lead back there.
			/// </summary>
			protected void ErrorStart()
			{
				m_mode = eMode.MODE_ERROR;

				m_dialog.SetCallback(DialogDefaultCallback);
				m_dialog.SetMessage("通信エラー");
				m_dialog.SetButtonFontSprite(0, CsyGUIDialog.eButtonFontSprite.BUY);
				m_dialog.SetButtonFontSprite(1, CsyGUIDialog.eButtonFontSprite.STOP);
				m_dialog.SetButtonFontSprite(2, CsyGUIDialog.eButtonFontSprite.OK);
				m_dialog.SetButtonCount(1);

				m_dialog.Show();
			}

			protected void ErrorCalc()
			{
				if (m_dialog.State == CsyGUIBase.eState.DONE)
				{
					UseCoinStart();
				}
			}

			/// <summary>
			/// Fetches the shared dialog from the GUI again; it is the same widget the other modes
			/// use through m_dialog.
			/// </summary>
			protected void BuyCoinStart()
			{
				m_mode = eMode.MODE_BUY_COIN;

				CsyGUIDialog dialog = m_controller.m_gui.GetGUIDialog();
				dialog.SetCallback(BuyCoinDialogCallback);
				dialog.SetMessage(DIALOG_MSG_BUY_COIN);
				dialog.SetButtonFontSprite(0, CsyGUIDialog.eButtonFontSprite.BUY);
				dialog.SetButtonFontSprite(1, CsyGUIDialog.eButtonFontSprite.STOP);
				dialog.SetButtonCount(2);
				dialog.Show();
			}

			protected void BuyCoinDialogCallback(int id)
			{
				m_dialogLastResp = id;
				m_dialog.Hide();
			}

			/// <summary>
			/// Button 1 (STOP) returns to the continue dialog; button 0 (BUY) asks the server for
			/// the amount already spent.
			/// </summary>
			protected void BuyCoinEnd()
			{
				if (m_dialogLastResp == 1)
				{
					ContinueStart();
				}
				else
				{
					RequestSpentStart();
				}
			}

			protected void RequestSpentStart()
			{
				m_mode = eMode.MODE_REQUEST_SPENT_AMT;

				m_controller.m_serverConnect.ShopPurchaseListResponse();
			}

			/// <summary>
			/// Uses the same result codes as WaitContinueCalc; on success the age verification
			/// panel decides the spending limit.
			/// </summary>
			protected void RequestSpentCalc()
			{
				int result = m_controller.m_serverConnect.GetResponseResult();
				if (result != -1)
				{
					if (result == 0)
					{
						Debug.Log("Request Spent Error");
						ErrorStart();
					}
					else if (result == 1)
					{

						AgeVerifyStart();
					}
				}
			}

			protected void AgeVerifyStart()
			{
				m_mode = eMode.MODE_AGE_VERIFY;

				m_guiAge.SetCallback(AgeVerifyCallback);
				m_guiAge.Show();
			}

			/// <summary>
			/// Hides the panel first and then stores the choice; AgeVerifyEnd runs once the panel
			/// reports DONE.
			/// </summary>
			protected void AgeVerifyCallback(int id)
			{
				m_guiAge.Hide();
				m_dialogLastResp = id;
			}

			/// <summary>
			/// Maps the age choice to a spending limit: 0 gives 5000, 1 gives 20000, 2 gives -1 (no
			/// limit), and 3 goes back to the buy dialog. A limit is enforced only when it is
			/// positive and not above the spent amount. For example, choice 0 with 6000 spent shows
			/// the limit notice; with 3000 spent the shop opens. Spent is 0 when no shop response
			/// is stored.
			/// </summary>
			protected void AgeVerifyEnd()
			{
				int limit = 0;
				int spent = 0;

				qualanex.response.ShopResponse res = TortezaMenuData.GetShopResponse();
				if (res != null)
				{
					spent = res.realMoney;
				}

				if (m_dialogLastResp == 0)
				{
					limit = 5000;
				}
				else if (m_dialogLastResp == 1)
				{
					limit = 20000;
				}
				else if (m_dialogLastResp == 2)
				{
					limit = -1;
				}
				else if (m_dialogLastResp == 3)
				{
					BuyCoinStart();
					return ;
				}
				else
				{
					AgeVerifyStart();
				}

				if (limit <= spent && limit > 0)
				{
					LimitReachedStart();
				}
				else
				{
					ShopStart();
				}
			}

			/// <summary>
			/// Uses button slot 2 (OK) with a button count of 1. After the notice hides,
			/// LimitReachedCalc returns to the continue dialog.
			/// </summary>
			protected void LimitReachedStart()
			{
				m_mode = eMode.MODE_LIMIT_REACHED;

				m_dialog.SetCallback(DialogDefaultCallback);
				m_dialog.SetMessage(DIALOG_MSG_BUY_LIMIT_REACHED);
				m_dialog.SetButtonFontSprite(2, CsyGUIDialog.eButtonFontSprite.OK);
				m_dialog.SetButtonCount(1);

				m_dialog.Show();
			}

			protected void LimitReachedCalc()
			{
				if (m_dialog.State == CsyGUIBase.eState.DONE)
				{
					ContinueStart();
				}
			}

			protected void ShopStart()
			{
				m_mode = eMode.MODE_SHOP;

				m_controller.m_gui.GetGUIShop().Show();
			}

			/// <summary>
			/// After the shop closes the koban count is read again: none bought leads back to the
			/// buy dialog, otherwise to the use-coin confirmation.
			/// </summary>
			protected void ShopCalc()
			{
				if (m_guiShop.State == CsyGUIBase.eState.DONE)
				{
					int koban = TortezaMenuData.GetKoban();

					if (koban <= 0)
					{
						BuyCoinStart();
					}
					else
					{
						UseCoinStart();
					}
				}
			}

			/// <summary>
			/// Runs once when the continue is granted. It refills HP to max, resolves notes within
			/// the retry range, drops missed notes, zeroes the skill activation counts so limited
			/// skills can fire again, flushes any pending score, and hides the rating, combo and
			/// score-plus displays. The game stays paused until the countdown calls back.
			/// </summary>
			protected void CountdownStart()
			{
				m_mode = eMode.MODE_COUNTDOWN;

				m_controller.m_gui.GetGUICountdown().StartCountdown(CountdownEnd);
				m_controller.HpSet(m_controller.m_hpMax);

				m_controller.m_notePlayer.PerfectPlayingNotes(RETRY_NOTE_CLEAR_RANGE);
				m_controller.m_notePlayer.ClearMissedNotes();
				m_controller.ResetSkillActivationCounters();

				m_controller.ScoreUpdate();
				m_controller.m_gui.GetGUIRating().HideFast();
				m_controller.m_gui.GetGUICombo().HideFast();
				m_controller.m_gui.GetGUIScore().HidePlus();
			}

			/// <summary>
			/// Entering PLAY runs StatePlayStart, which plays the movie and calls SetPause(false).
			/// m_state is already PLAY by then, so SetPause also unpauses the movie.
			/// </summary>
			protected virtual void CountdownEnd()
			{
				m_controller.SwitchState(eState.PLAY);
			}
		}

		/// <summary>
		/// Runs once per component, from Start. Each step depends on the ones before it: global
		/// settings and live data are resolved first, then the GUI, note player, movie and chart
		/// are set up, then missions, leader skills and deck stats are applied. A failed movie or
		/// chart load shows an error dialog and returns before m_initialized is set and before
		/// Begin, so the state machine never starts and the dialog's retire path goes to DISPOSE
		/// through the already built states.
		/// </summary>
		public virtual void Init()
		{
			if (m_initialized)
				return;

			// Claims the static slot only if it is empty; an existing instance is kept.
			if (m_instance == null)
			{
				m_instance = this;
			}
			else
			{
			}

			Screen.orientation = m_screenOrientation;
			// With auto-rotation, only the two landscape orientations are allowed.
			if (Screen.orientation == ScreenOrientation.AutoRotation)
			{
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
			}

			if (Application.platform == RuntimePlatform.Android)
			{
				Application.targetFrameRate = SLIDE_MIN_DIST;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Application.targetFrameRate = SLIDE_MIN_DIST;
			}
			else
			{
				Application.targetFrameRate = SLIDE_MIN_DIST;
			}
			
			CsySolvario.Init();

			InitStates();

			// Everything starts enabled; the play mode and tutorial blocks further down switch
			// parts off.
			PadEnabled = true;
			ScoreEnabled = true;
			DamageEnabled = true;
			AppealEnabled = true;
			AppealTimerEnabled = true;
			TouchHelpEnabled = true;
			LeaderSkillEnabled = true;
			CardSkillEnabled = true;
			m_skillRateDecreaseFactor = 1.0f;

			// Data passed in from the global holder wins; otherwise the inspector default on this
			// component is used.
			if (CsySolvario.LiveData != null)
			{
				Debug.Log("Getting live playerdata");
				m_liveData = CsySolvario.LiveData;
			}
			else
			{
				Debug.Log("Using default livedata");
			}

			if (LivePlayerData.PlayMode == ePlayMode.NONE)
				LivePlayerData.PlayMode = m_defaultPlayMode;

			// Global settings win when present. Otherwise this component's settings are published
			// to the global holder, so other code reads the same object.
			if (CsySolvario.GameSettings != null)
			{
				Debug.Log("Using System Game Settings");
				m_gameSettings = CsySolvario.GameSettings;
			}
			else
			{
				Debug.Log("Using Default Game Settings");
				CsySolvario.GameSettings = m_gameSettings;
			}

			// Keeps the screen awake for VIEW playback; LoadNextScene restores the system sleep
			// setting.
			if (LivePlayerData.PlayMode == ePlayMode.VIEW)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			
			BelvevexObjectManager.Instance.Init();

			// In tutorial LIVE or RHYTHM no movie is loaded, and the playback clock is driven by
			// frame time in UpdatePlaybackPos.
			if (m_gameSettings.TutorialMode == eTutorialMode.LIVE || m_gameSettings.TutorialMode == eTutorialMode.RHYTHM)
			{
				InitTutorial();
			}

			m_gui.Setup(m_liveData, m_gameSettings);

			m_notePlayer.Init(m_gameSettings);
			m_notePlayer.AddListenerNoteEvent(this);

			// Only LIVE and RHYTHM have a speed option; other modes use 1.0. AppealStart and
			// AppealEnd derive their speeds from the same options.
			float noteSpeed = 1.0f;
			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{
				noteSpeed = m_gameSettings.NoteSpeedLive;
			}
			else if (LivePlayerData.PlayMode == ePlayMode.RHYTHM)
			{
				noteSpeed = m_gameSettings.NoteSpeedRhythm;
			}
			m_notePlayer.SetSpeed(noteSpeed);

			CsyNoteRating.SetRatingLimit(m_gameSettings.RatingLimit);

			bool load = false;

			m_movieController.Init();

			// On platforms other than iOS and Android, LoadMovie returns true without loading
			// anything, and UpdatePlaybackPos then runs the clock from frame time.
			if (m_gameSettings.TutorialMode != eTutorialMode.LIVE && m_gameSettings.TutorialMode != eTutorialMode.RHYTHM)
			{
				load = LoadMovie(LivePlayerData.MovieData);
				if (!load)
				{
					Debug.Log("LoadMovie Error");
					ErrorStart(string.Format(DIALOG_MSG_ERROR_MOVIE_LOAD, LivePlayerData.MovieData.MovieFilename));
					return;
				}
			}
			else
			{
				load = true;
			}

			m_movieController.SetVolume(m_gameSettings.MovieVolume);
			BelvevexAudioManager.Set2DVolume(m_gameSettings.SEVolume);

			load = LoadSeqData(LivePlayerData.SeqData);
			if (!load)
			{
				Debug.Log("LoadSeq Error");
				ErrorStart(string.Format(DIALOG_MSG_ERROR_NOTE_LOAD, LivePlayerData.MovieData.MovieFilename));
				return;
			}

			m_deck = LivePlayerData.Deck;

			// Mission setup runs before the leader skills so that LEADER_SKILL_DISABLE is already
			// in force when LeaderSkillCheck first tries to start one. Leader card bonuses are
			// applied before the deck's stats are calculated and adjusted for the movie.
			MissionInitialConditions();
			LeaderSkillInit();
			LeaderSkillCheck();
			m_deck.CalcStats();
			m_deck.SetMovieFactor(LivePlayerData.MovieData.LiveID, LivePlayerData.MovieData.IsPaid, LivePlayerData.MovieData.Attribute);
			m_deck.CalcModifiedStats();

			// VIEW below forces autoplay on regardless of this setting; SetAutoPlay writes the
			// value back into the shared settings.
			SetAutoPlay(m_gameSettings.AutoPlay);

			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{

				SetChime(m_gameSettings.ChimeLive);
			}
			else if (LivePlayerData.PlayMode == ePlayMode.RHYTHM)
			{
			
				SetChime(m_gameSettings.Chime);
			}
			else if (LivePlayerData.PlayMode == ePlayMode.VIEW)
			{
				// VIEW is watch-only: input, damage and appeal are off, and the HP, appeal, score
				// and lane GUIs are hidden.
				SetAutoPlay(true);
				DamageEnabled = false;
				PadEnabled = false;
				AppealEnabled = false;
				m_gui.GetGUIHp().gameObject.SetActive(false);
				m_gui.GetGUIAppeal().gameObject.SetActive(false);
				m_gui.GetGUIScore().gameObject.SetActive(false);
				m_gui.GetGUILane().SetActive(false);
				m_gui.ScoreEnabled = false;
				m_gui.RatingEnabled = false;
				m_gui.ComboEnabled = false;
			}
			else if (LivePlayerData.PlayMode == ePlayMode.INTRO)
			{
				// INTRO hides the HP, appeal and score GUIs and disables damage, but pad input
				// stays enabled.
				DamageEnabled = false;
				m_gui.GetGUIHp().gameObject.SetActive(false);
				m_gui.GetGUIAppeal().gameObject.SetActive(false);
				m_gui.GetGUIScore().gameObject.SetActive(false);
				m_gui.ScoreEnabled = false;


			}

			// Max HP comes from the deck after the leader bonuses. With m_hpInitial still 0, play
			// starts at full; for example a deck HP of 2000 starts at 2000, but an HP_START
			// mission leaves it at 1.
			m_hpMax = m_deck.ModifiedHp;
			if (m_hpInitial == 0)
				m_hpInitial = m_hpMax;

			// A second leader pass after the stats have been calculated, then SkillCalcEffects
			// clears all card skill bonuses and damage resistance before play.
			LeaderSkillCheck();
			SkillCalcEffects();

			// Conditions applied by the earlier call are already marked Cleared and are skipped,
			// so their effects are not applied twice.
			MissionInitialConditions();
			AppealUpdateGUI();

			m_fukidashiModule.Init();


			// The SP tutorials cannot die; HP bottoms out at 10 % of the deck's HP, e.g. 200 for a
			// deck HP of 2000.
			if (m_gameSettings.TutorialMode == eTutorialMode.LIVE_SP)
			{
				DeathDisabled = true;
				DeathDisabledMinHp = LivePlayerData.Deck.ModifiedHp*0.1f;
				AppealEnabled = false;
			}
			else if (m_gameSettings.TutorialMode == eTutorialMode.RHYTHM_SP)
			{
				DeathDisabled = true;
				DeathDisabledMinHp = LivePlayerData.Deck.ModifiedHp*0.1f;
			}

			m_initialized = true;
			// Reset to NONE so that Begin's switch to INIT is not dropped by the same-state guard.
			m_state = eState.NONE;

			Begin();
		}



		/// <summary>
		/// Clears the static instance and shuts down the GUI and the note player; it does nothing
		/// if Init never completed.
		/// </summary>
		public virtual void Term()
		{
			if (!m_initialized)
				return;

			m_initialized = false;
			m_instance = null;
			m_gui.Term();
			m_notePlayer.Term();
		}

		/// <summary>
		/// Resets the per-run values (HP from m_hpInitial, low point, dead reserve, appeal counters
		/// and gauge max) before entering INIT, which chains straight on to START.
		/// </summary>
		public virtual void Begin()
		{
			m_gui.Begin();
			m_notePlayer.Begin();
			m_fukidashiModule.Begin();

			m_hp = m_hpInitial;
			m_gui.GetGUIHp().SetMaxHp(m_hpMax);
			m_gui.GetGUIHp().SetHp(m_hpInitial);
			m_hpLowPoint = m_hp;
			m_deadReserve = false;
			m_deadReserveCnt = 0;

			m_appealMaxLvl = 0;
			m_appealCount = 0;
			m_appealGaugeMax = CsyAppeal.GetGaugeMax(LivePlayerData);

			m_fullCombo = true;

			SwitchState(eState.INIT);
		}

		/// <summary>
		/// Tutorials never loaded a movie, so there is nothing to stop. DISPOSE then waits for the
		/// movie to unload before the scene changes.
		/// </summary>
		public virtual void End()
		{
			if (!(m_gameSettings.IsTutorial))
			{
				m_movieController.Stop();
			}
			SwitchState(eState.DISPOSE);
		}

		/// <summary>
		/// Unity's Start and Update callbacks route into Init and Run, and OnDestroy into Term.
		/// </summary>
		public void Start()
		{
			Init();
		}

		public void OnDestroy()
		{
			Term();
		}

		public void Update()
		{
			Run();
		}

		/// <summary>
		/// Debug keys are polled first, then the action queue, then the current state. Before
		/// Begin, or after a load error, the current state is null and only the first two run.
		/// </summary>
		public void Run()
		{
			DebugInput();
			m_actionQueue.Update();
			if (m_currentState != null)
			{
				m_currentState.Run();
			}
			else
			{
			}
		}

		/// <summary>
		/// Reloads the scene that is currently loaded, going through the loader scene.
		/// </summary>
		public virtual void Reset()
		{
			BelvevexSceneLoader.LoadScene(Application.loadedLevelName, "SceneSolvarioLoader");
		}

		/// <summary>
		/// Backgrounding the app during START or PLAY opens the pause menu through the state's
		/// Pause; nothing is resumed on return, so the player closes the menu to continue.
		/// </summary>
		public void OnApplicationPause(bool pause)
		{
			if (pause)
			{
				if (m_state == eState.PLAY || m_state == eState.START)
				{
					m_currentState.Pause(true);
				}
			}
			else
			{
			}
		}

		/// <summary>
		/// Does nothing if the flag is unchanged. On pause the movie always pauses, but it resumes
		/// only when the state is not DEAD, so the movie stays still during the continue dialogs
		/// until PLAY restarts it. In tutorial LIVE and RHYTHM the tutorial controller is paused
		/// instead of the movie.
		/// </summary>
		public virtual void SetPause(bool pause)
		{
			if (m_pause == pause)
				return;
			m_pause = pause;
			m_notePlayer.SetPause(pause);
			m_gui.SetPause(pause || m_tutPause);
			m_fukidashiModule.SetPause(pause);

			if (m_gameSettings.TutorialMode != eTutorialMode.LIVE && m_gameSettings.TutorialMode != eTutorialMode.RHYTHM)
			{
				if (pause)
				{
					m_movieController.Pause(true);
				}
				else if (m_state != eState.DEAD)
				{
					m_movieController.Pause(false);
				}
			}
			else
			{
                m_tutorial.SetPause(pause);
			}
		}

		/// <summary>
		/// Affects only the GUI and the StatePlayRun gate; the note player and the movie are not
		/// touched.
		/// </summary>
		public void SetTutorialPause(bool pause) {
			if (m_tutPause == pause)
				return;
			m_tutPause = pause;
			m_gui.SetPause(pause);
		}

		/// <summary>
		/// Writes into the shared settings object, so the choice carries over to later sessions
		/// that use the same settings.
		/// </summary>
		public void SetAutoPlay(bool auto)
		{
			m_gameSettings.AutoPlay = auto;
			m_notePlayer.Autohit = auto;
		}

		/// <summary>
		/// The value is stored under the key for the current mode, LIVE or RHYTHM; other modes
		/// update only the note player.
		/// </summary>
		public void SetChime(bool chime)
		{
			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{
				m_gameSettings.ChimeLive = chime;
			}
			else if (LivePlayerData.PlayMode == ePlayMode.RHYTHM)
			{
				m_gameSettings.Chime = chime;
			}
			m_notePlayer.Chime = chime;	
		}

		/// <summary>
		/// Cycles 0, 1, 2 and wraps; for example 2 + 1 = 3 and 3 % 3 = 0. The settings, the GUI and
		/// the static rating table all receive the new value.
		/// </summary>
		public void SetRatingNext()
		{
			m_gameSettings.RatingPattern = (m_gameSettings.RatingPattern + 1)%3;
			m_gui.SetRatingPattern(m_gameSettings.RatingPattern);
			CsyNoteRating.SetRatingPattern(m_gameSettings.RatingPattern);
		}

		/// <summary>
		/// Same 0 to 2 cycle as the rating pattern, done with an explicit wrap.
		/// </summary>
		public void SetRatingLimitNext()
		{
			m_gameSettings.RatingLimit++;
			if (m_gameSettings.RatingLimit > 2)
				m_gameSettings.RatingLimit = 0;
			m_gui.SetRatingLimit(m_gameSettings.RatingLimit);
			CsyNoteRating.SetRatingLimit(m_gameSettings.RatingLimit);
		}

		public CsyGUIGameBase GetGUIGameBase()
		{
			return m_gui;
		}

		public TortezaServerConnect GetServerConnect()
		{
			return m_serverConnect;
		}

		public CsyLivePlayerData LivePlayerData
		{
			get { return m_liveData; }
			set { m_liveData = value; }
		}

		public CsyGameSettings GameSettings
		{
			get { return m_gameSettings; }
			set { m_gameSettings = value; }
		}


		/// <summary>
		/// These auto-properties default to false; Init sets the gameplay flags to true and the
		/// play modes switch some of them off again.
		/// </summary>
		public bool PadEnabled
		{
			get;
			set;
		}

		public bool ScoreEnabled
		{
			get;
			set;
		}

		public bool DamageEnabled
		{
			get;
			set;
		}

		public bool AppealEnabled
		{
			get;
			set;
		}

		public bool AppealTimerEnabled
		{
			get;
			set;
		}

		public bool CardSkillEnabled
		{
			get { return m_cardSkillEnabled; }
			set { m_cardSkillEnabled = value; }
		}

		public bool LeaderSkillEnabled
		{
			get { return m_leaderSkillEnabled; }
			set { m_leaderSkillEnabled = value; }
		}

		/// <summary>
		/// When set, HpDamage keeps HP at or above DeathDisabledMinHp and never reserves death;
		/// InitTutorial and the SP tutorial modes set it.
		/// </summary>
		public bool DeathDisabled
		{
			get;
			set;
		}

		public float DeathDisabledMinHp
		{
			get;
			set;
		}

		public bool TouchHelpEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// ACTION notes are skipped entirely. A MISS here leaves the combo as it is, OK breaks it,
		/// and GOOD or PERFECT extend it by one. The rating is then counted and shown, showing the
		/// change from RatingOld to the new rating when RatingOld is set, and score, appeal, skill
		/// conditions and the note's call all follow.
		/// </summary>
		public virtual void OnNoteHit(CsyNote note, int pad)
		{
			if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
				return ;

			CsyNoteRating rating = note.Rating;

			if (rating == CsyNoteRating.MISS)
			{
			}
			else if (rating == CsyNoteRating.OK)
			{
				OnComboMiss();
			}
			else
			{
				OnCombo(1);
			}

			// Counted after the combo update but before scoring; the mission checks and the result
			// record read these counts.
			m_noteRatingCount[(int)rating.Type] ++;

            if (note.RatingOld != null) 
            {
            	m_gui.RatingPlay(note.RatingOld.Type, rating.Type);
            }
            else
            {
				m_gui.RatingPlay(rating.Type);
            }

			ScoreNoteHit(note, note.Rating);
			float appealVal = AppealCalcVal(note, false);
			AppealIncrease(appealVal);

			SkillConditionUpdateOnRating(rating);
			NoteExecute(note);
		}

		/// <summary>
		/// A missed note with two segments counts twice, once for its start and once for its end.
		/// For example, a missed two-segment note adds 2 to its rating slot, yet damage is applied
		/// only once.
		/// </summary>
		public virtual void OnNoteMiss(CsyNote note)
		{
			m_gui.RatingPlay(note.Rating.Type);

			OnComboMiss();
			m_noteRatingCount[(int)note.Rating.Type] ++;
			// Only the rating count doubles; the combo break and the damage are applied once.
			if (note.NoteType.SegmentCount == 2)
			{
				m_noteRatingCount[(int)note.Rating.Type] ++;
			}

			SkillConditionUpdateOnRating(note.Rating);

			float damage = HpCalcDamage();
			HpDamage(damage);
		}

		/// <summary>
		/// DIRECTION notes play their call when they start; other types play theirs on hit through
		/// NoteExecute.
		/// </summary>
		public virtual void OnNoteStart(CsyNote note)
		{
			if (note.NoteType.SuperType == CsyNoteType.eSuperType.DIRECTION)
			{
				NoteExecute(note);
			}
		}

		/// <summary>
		/// Handles the end of a two-part note using its end rating. Both MISS and OK break the
		/// combo, the call comes from the end data, and damage is applied only when the end rating
		/// is MISS.
		/// </summary>
		public virtual void OnNoteRelease(CsyNote note)
		{
			CsyNoteRating rating = note.RatingEnd;

			if (note.RatingEnd == CsyNoteRating.MISS)
			{
				OnComboMiss();
			}
			else if (rating == CsyNoteRating.OK)
			{
				OnComboMiss();
			}
			else
			{
				OnCombo(1);
			}

			m_noteRatingCount[(int)rating.Type] ++;

			if (note.RatingOldEnd != null)
			{
				m_gui.RatingPlay(note.RatingOldEnd.Type, note.RatingEnd.Type);
			}
			else
			{
				m_gui.RatingPlay(note.RatingEnd.Type);
			}
			ScoreNoteHit(note, note.RatingEnd);

			float appealVal = AppealCalcVal(note, true);
			AppealIncrease(appealVal);

			int callId = note.NoteDataEnd.CallId;
			FukidashiPlay(callId, note.NoteDataEnd.CallTime/1000.0f);

			SkillConditionUpdateOnRating(rating);

			if (note.RatingEnd == CsyNoteRating.MISS)
			{
				float damage = HpCalcDamage();
				HpDamage(damage);
			}
		}

		/// <summary>
		/// Shows the MISS_HIT rating but counts under the note's own rating type. Unlike OnNoteMiss
		/// it does not update skill conditions.
		/// </summary>
		public virtual void OnNoteMissHit(CsyNote note)
		{
			m_gui.RatingPlay(CsyNoteRating.eType.MISS_HIT);

			OnComboMiss();
			m_noteRatingCount[(int)note.Rating.Type] ++;
			if (note.NoteType.SegmentCount == 2)
			{
				m_noteRatingCount[(int)note.Rating.Type] ++;
			}

			float damage = HpCalcDamage();
			HpDamage(damage);
		}

		/// <summary>
		/// Same bookkeeping as OnNoteHit without showing the rating or playing the call.
		/// </summary>
		public virtual void OnNoteSilentHit(CsyNote note)
		{
			if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
				return ;

			CsyNoteRating rating = note.Rating;

			if (rating == CsyNoteRating.MISS)
			{

			}
			else if (rating == CsyNoteRating.OK)
			{
				OnComboMiss();
			}
			else
			{
				OnCombo(1);
			}

			m_noteRatingCount[(int)rating.Type] ++;
			ScoreNoteHit(note, note.Rating);
			float appealVal = AppealCalcVal(note, false);
			AppealIncrease(appealVal);

			SkillConditionUpdateOnRating(rating);
		}

		/// <summary>
		/// Same as OnNoteRelease without the rating display or the call.
		/// </summary>
		public virtual void OnNoteSilentRelease(CsyNote note)
		{
			CsyNoteRating rating = note.RatingEnd;

			if (note.RatingEnd == CsyNoteRating.MISS)
			{
				OnComboMiss();
			}
			else if (rating == CsyNoteRating.OK)
			{
				OnComboMiss();
			}
			else
			{
				OnCombo(1);
			}

			m_noteRatingCount[(int)rating.Type] ++;
			ScoreNoteHit(note, note.RatingEnd);

			float appealVal = AppealCalcVal(note, true);
			AppealIncrease(appealVal);

			SkillConditionUpdateOnRating(rating);

			if (note.RatingEnd == CsyNoteRating.MISS)
			{
				float damage = HpCalcDamage();
				HpDamage(damage);
			}
		}

		/// <summary>
		/// The action text is shown during drags only in LIVE mode.
		/// </summary>
		public virtual void OnNoteDragStart(CsyNote note)
		{
			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{
				m_gui.GetGUIActionText().Show();	
			}
		}

		public virtual void OnNoteDragStop(CsyNote note)
		{
			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{
				m_gui.GetGUIActionText().Hide();
			}
		}

		public virtual void OnPressNoHit()
		{
		}

		/// <summary>
		/// CallTime is in milliseconds and is passed on in seconds; for example 1500 becomes a 1.5
		/// s wait. The bubble plays only when CallDisplay is set.
		/// </summary>
		protected virtual void NoteExecute(CsyNote note)
		{
			FukidashiPlay(note.NoteData.CallId, note.NoteData.CallTime/1000.0f);
		}

		public void OnSlide()
		{
		}

		/// <summary>
		/// The menu button goes through the current state, so PLAY and START show their pause menu,
		/// while states that keep the base Pause only set their own flag.
		/// </summary>
		public void OnButtonMenuClick()
		{
			if (m_currentState != null)
			{
				m_currentState.Pause(true);
			}
		}

		public void OnButtonPauseBack()
		{
			if (m_currentState != null)
			{
				m_currentState.Pause(false);
			}
		}

		public void OnPauseMenuFinish()
		{
		}

		/// <summary>
		/// Button 0 retires the session; button 1 just hides the dialog and leaves the pause menu
		/// in place.
		/// </summary>
		public void OnButtonPauseQuit()
		{
			CsyGUIDialog dialog = m_gui.GetGUIDialog();
			if (LivePlayerData.PlayMode == ePlayMode.INTRO)
			{
				dialog.SetMessage(DIALOG_MSG_RETIRE_INTRO);
			}
			else if (LivePlayerData.PlayMode == ePlayMode.VIEW)
			{
				dialog.SetMessage(DIALOG_MSG_RETIRE_VIEW);
			}
			else
			{
				dialog.SetMessage(DIALOG_MSG_RETIRE);
			}
			dialog.SetButtonFontSprite(0, CsyGUIDialog.eButtonFontSprite.OK);
			dialog.SetButtonFontSprite(1, CsyGUIDialog.eButtonFontSprite.STOP);
			dialog.SetCallback(DialogQuitCallback);
			dialog.SetButtonCount(2);
			dialog.Show();
		}

		public void OnPadPress()
		{
			if (m_currentState != null)
			{
				m_currentState.OnPadPress();
			}
		}

		public void OnPadRelease()
		{
			if (m_currentState != null)
			{
				m_currentState.OnPadRelease();
			}
		}

		/// <summary>
		/// An appeal starts only when at least one gauge is stored; the tutorial is notified on
		/// every press.
		/// </summary>
		public void OnButtonAppealClick()
		{
			if (m_appealSaved > 0)
			{
				AppealStart();
			}

            if (m_tutorial != null) {
                m_tutorial.OnAppeal();
            }
		}

		public void OnGUIGameEvent(eGUIGameEvent guiEvent)
		{
		}

		public void OnButtonMoviePress()
		{
		}

		/// <summary>
		/// Subtitles come from the string first, then from the text asset, and otherwise the
		/// renderer gets an empty string. iOS uses name + ".mp4" under the data path, falling back
		/// to streaming assets; Android strips the extension, tries name + ".dat" under the data
		/// path, then the app's raw resource URI. Other platforms return true without loading;
		/// otherwise the result is whether the controller reports the movie as loaded after
		/// LoadMovie.
		/// </summary>
		protected bool LoadMovie(CsyMovieData movieData)
		{
			string subtitle = null;
			if (movieData.SubtitleString != null)
			{
				subtitle = movieData.SubtitleString;
				Debug.Log("Subtitle string loaded");
			}

			if (subtitle == null && movieData.SubtitleAsset != null)
			{
				subtitle = movieData.SubtitleAsset.text;
				Debug.Log("Subtitle asset loaded");
			}

			if (subtitle != null)
			{
				m_subtitleRenderer.Init(subtitle);
			}
			else
			{
				m_subtitleRenderer.Init(string.Empty);
			}

			string path = string.Empty;
			string fileName = movieData.MovieFilename;

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				fileName += ".mp4";
				path = BelvevexDataUtils.DataPath() + fileName;

				if (!File.Exists(path))
				{
					path = BelvevexDataUtils.StreamingAssetsPath() + fileName;
				}
			}
			else if (Application.platform == RuntimePlatform.Android)
			{	
				fileName = Path.GetFileNameWithoutExtension(fileName);
				path = BelvevexDataUtils.DataPath() +fileName + ".dat";

				if (!File.Exists(path))
				{
					path = "android.resource://" + BelvevexDataUtils.GetPackageName() + "/raw/" + fileName;
				}
			}
			else
			{
				return true;
			}

			path = BelvevexDataUtils.GetURLPath(path);
			m_movieController.LoadMovie(path);

			return m_movieController.IsLoaded;
		}

		/// <summary>
		/// Takes prebuilt SongData first, then a non-empty NoteData string, then the NoteAsset
		/// text. A non-null but empty NoteData string ends the chain, so the asset is not used and
		/// the load reports failure. The title textures are applied only after parsing has
		/// succeeded.
		/// </summary>
		protected bool LoadSeqData(CsySeqData seqData)
		{
			TextAsset textAsset = null;
			string data = null;
			CsySongData songData = null;

			if (seqData.SongData != null)
			{
				songData = seqData.SongData;
			}
			else if (seqData.NoteData != null)
			{
				if (seqData.NoteData != string.Empty)
				{
					data = seqData.NoteData;
					songData = CsySongData.Parse(data);
				}
			}
			else if (seqData.NoteAsset != null)
			{
				textAsset = seqData.NoteAsset;
				data = textAsset.text;
				songData = CsySongData.Parse(data);
			}

			if (songData == null)
			{
				Debug.LogWarning("Song Data not found");
				return false;
			}

			if (seqData.TitleTexture != null)
			{
				m_gui.SetMovieCoverTex(seqData.TitleTexture);
			}
			if (seqData.TitleTextureName != null)
			{
				m_gui.SetMovieNameTex(seqData.TitleTextureName);
			}

			SetNoteData(songData);

			return true;
		}

		/// <summary>
		/// Virtual so subclasses can adjust the chart; the note player is told whether the movie is
		/// short and how long it runs.
		/// </summary>
		protected virtual void SetNoteData(CsySongData songdata)
		{
			m_songData = songdata;
			m_notePlayer.SetSongData(m_songData, LivePlayerData.MovieData.IsShort, LivePlayerData.MovieData.ShortDuration);
		}

		/// <summary>
		/// Fills every slot except NONE, which stays null.
		/// </summary>
		protected void InitStates()
		{
			for (int i = 0; i < (int)eState.NUM; i++)
			{
				switch ((eState)i)
				{
					case eState.INIT:
						m_stateList[i] = new CsyGameStateInit();
						break;
					case eState.START:
						m_stateList[i] = new CsyGameStateStart();
						break;
					case eState.PLAY:
						m_stateList[i] = new CsyGameStatePlay();
						break;
					case eState.DEAD:
						m_stateList[i] = new CsyGameStateDead();
						break;
					case eState.END:
						m_stateList[i] = new CsyGameStateEnd();
						break;
					case eState.DISPOSE:
						m_stateList[i] = new CsyGameStateDispose();
						break;
				}
			}
		}

		protected void TermStates()
		{
			for (int i = 0; i < (int)eState.NUM; i++)
			{
				m_stateList[i] = null;
			}
		}

		/// <summary>
		/// Ignores a switch to the current state. The old state's End runs first, and m_state is
		/// set before the new state's Start, so a Start that switches again (INIT to START, START
		/// to PLAY) sees the right current state. The controller is re-injected on every entry.
		/// </summary>
		protected void SwitchState(eState state)
		{
			if (m_state == state)
				return ;
			Debug.Log("Switch state : " + state);

			if (m_currentState != null)
			{
				m_currentState.End();
			}

			m_currentState = m_stateList[(int)state];
			m_state = state;

			if (m_currentState != null)
			{
				m_currentState.SetController(this);
				m_currentState.Start();
			}
		}

		/// <summary>
		/// Virtual hook; by default INIT passes straight through to START.
		/// </summary>
		protected virtual void StateInitStart()
		{
			SwitchState(eState.START);
		}


		protected virtual void StateStartRun()
		{
		}
		
		/// <summary>
		/// Runs on every entry to PLAY, including after a continue, so the movie is played and the
		/// game unpaused each time.
		/// </summary>
		protected virtual void StatePlayStart()
		{
			if (m_gameSettings.TutorialMode != eTutorialMode.LIVE && m_gameSettings.TutorialMode != eTutorialMode.RHYTHM)
			{
				Debug.Log("Playing Movie");
				m_movieController.Play();
			}
			SetPause(false);
			m_gui.StartPlay();
			if (m_gameSettings.TutorialMode == eTutorialMode.LIVE || m_gameSettings.TutorialMode == eTutorialMode.RHYTHM)
			{
				m_tutorial.StartTutorial();
			}
		}

		/// <summary>
		/// The order matters. Notes run right after the clock, so hit callbacks fill the score
		/// accumulators before ScoreUpdate. Skill timers and checks also run before ScoreUpdate, so
		/// a SCORE_FINAL_PLUS skill started this frame is flushed this frame. The dead and end
		/// checks come last and see the updated HP and position.
		/// </summary>
		protected virtual void StatePlayRun()
		{
			if (m_pause || m_tutPause)
				return ;

			UpdatePlaybackPos();
			UpdatePadPos();

			m_notePlayer.Run(m_playbackPos);

			m_subtitleRenderer.Run(m_playbackPos);

			DrainUpdate();
			HpColorUpdate();

			SkillUpdate();
			SkillCheck();

			LeaderSkillCheck();

			ScoreUpdate();
			AppealUpdateTime();
			CheckDead();
			CheckEnd();
		}

		protected virtual void StatePlayEnd()
		{
		}

		/// <summary>
		/// A single pad, index 0. Presses are dropped while the pad is disabled or the game is
		/// paused.
		/// </summary>
		protected virtual void StatePlayPadPress()
		{
			if (!PadEnabled)
				return ;
			if (!m_pause)
			{
				m_notePlayer.OnPress(0);
			}
		}

		protected virtual void StatePlayPadRelease()
		{
			if (!m_pause)
			{
				if (!PadEnabled)
				return ;
				m_notePlayer.OnRelease(0);
			}
		}

		/// <summary>
		/// Tutorials and the editor or desktop build accumulate milliseconds from frame time, e.g.
		/// a 0.016 s frame adds 16. iOS and Android copy the movie's play time, so a position
		/// changed in any other way is overwritten on the next call there.
		/// </summary>
		protected void UpdatePlaybackPos()
		{
			if (m_gameSettings.TutorialMode == eTutorialMode.LIVE || m_gameSettings.TutorialMode == eTutorialMode.RHYTHM)
			{
				m_playbackPos += Time.deltaTime*1000;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				m_playbackPos = (float)m_movieController.GetPlayTime();
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				m_playbackPos = m_movieController.GetPlayTime();
			}
			else
			{
				if (m_pause == false)
					m_playbackPos += Time.deltaTime*1000;
			}
		}

		protected void UpdatePadPos()
		{
			m_notePlayer.UpdatePadPos(m_gui.GetGUIPad().GetInputPos());
		}

		/// <summary>
		/// Tutorials always disable death, on top of what Init sets for the SP modes.
		/// </summary>
		protected void InitTutorial()
		{
            m_tutorial = CsyTutorialController.Instance;
			m_tutorial.Init(m_gameSettings.TutorialMode);

			DeathDisabled = true;
		}

		/// <summary>
		/// Clears the combo and its factor without clearing the full-combo flag or the skill
		/// counters.
		/// </summary>
		public void ComboStop()
		{
			m_combo = 0;
			m_comboFactor = CsyComboFactor.GetFactor(m_combo);
		}

		/// <summary>
		/// Updates the best combo, shows the combo from 2 upward, and looks up the combo factor.
		/// Inactive card skills with a COMBO condition count up by one. Every 10 combo hits,
		/// natural regen restores the difficulty's base amount when enabled.
		/// </summary>
		protected void OnCombo(int combo)
		{
			m_combo += combo;
			m_comboTotal += combo;
			if (m_combo > m_comboMax)
			{
				m_comboMax = m_combo;
			}

			if (m_combo > 1)
			{
				m_gui.ComboPlay(m_combo);
			}


			m_comboFactor = CsyComboFactor.GetFactor(m_combo);

			//FC Skill cond update
			for (int i=0; i<m_deck.Card.Length; i++)
			{
				if (m_deck.Card[i] == null)
				{
					continue;
				}

				CsyCardSkill skill = m_deck.Card[i].Skill;
				if (skill == null)
				{
					continue;
				}

				if (skill.Active)
				{
					continue;
				}

				if (skill.ConditionType == eSkillCondition.COMBO)
				{
					skill.ConditionCount ++;
				}
			}

			//natural regen
			m_hpRecoverComboCounter++;
			if (m_hpRecoverComboCounter >= 10 && m_hpNaturalRecoverEnabled)
			{
				HpRecover(CsyDifficultyParams.GetBaseHpRegen((int)LivePlayerData.SeqData.Difficulty));
				m_hpRecoverComboCounter = 0;
			}
		}

		/// <summary>
		/// A combo break ends full-combo status for the rest of the run. COMBO-condition counters
		/// reset for every card skill, including active ones, and the regen counter restarts.
		/// </summary>
		protected void OnComboMiss()
		{
			m_combo = 0;
			m_comboFactor = 1.0f;
			m_fullCombo = false;
			m_gui.ComboStop();

			//FC skill cond update
			for (int i=0; i<m_deck.Card.Length; i++)
			{
				if (m_deck.Card[i] == null)
				{
					continue;
				}

				CsyCardSkill skill = m_deck.Card[i].Skill;
				if (skill == null)
				{
					continue;
				}

				if (skill.ConditionType == eSkillCondition.COMBO)
				{
					skill.ConditionCount = 0;
				}
			}
			m_hpRecoverComboCounter = 0;
		}

		protected void HpSet(float hp)
		{
			m_hp = hp;
			m_hp = Mathf.Clamp(m_hp, 0, m_hpMax);
			m_gui.GetGUIHp().SetHp(hp);
		}

		/// <summary>
		/// Not gated by DamageEnabled. HP is clamped to the range 0 to max, while the GUI is given
		/// the requested amount.
		/// </summary>
		protected void HpRecover(float hp)
		{
			m_hp += hp;
			m_hp = Mathf.Clamp(m_hp, 0, m_hpMax);
			m_gui.GetGUIHp().RecoverHp(hp);
		}

		public void HpRecoverPercent(float percent)
		{
			float hp = percent * m_hpMax;
			HpRecover(hp);
		}

		/// <summary>
		/// Clamps HP to the range 0 to max, then applies the DeathDisabled floor. At zero HP with
		/// death allowed, an active death-save leader skill recovers HP; otherwise death is
		/// reserved. For example, 50 HP taking 80 damage ends at 0; with a floor of 200 it is set
		/// to 200.
		/// </summary>
		protected void HpDamage(float damage)
		{
			if (!DamageEnabled)
				return;

			m_hp -= damage;
			m_hp = Mathf.Clamp(m_hp, 0, m_hpMax);

			if (DeathDisabled)
			{
				if (m_hp <= DeathDisabledMinHp)
				{
					m_hp = DeathDisabledMinHp;
				}
			}

			if (m_hp < m_hpLowPoint)
				m_hpLowPoint = m_hp;

			m_gui.GetGUIHp().TakeDamage(damage);

			if (m_hp <= 0 && !DeathDisabled)
			{
				if (LeaderSkillCheckDeathSave())
				{
				}
				else
				{
					m_deadReserve = true;
				}
			}
		}

		/// <summary>
		/// Base damage from the chart, scaled by resistance and the mission factor; for example,
		/// 100 with resistance 0.3 and factor 1.5 gives 100 * 0.7 * 1.5 = 105.
		/// </summary>
		protected float HpCalcDamage()
		{
			float damage = LivePlayerData.SeqData.DamageBase;

			//Static factors
			damage = damage*(1.0f - m_damageResist)*m_damageIncreaseFactor;

			return damage;
		}

		/// <summary>
		/// The clamp's lower bound of 1 means drain alone cannot reduce HP to zero. For example, a
		/// drain of 2 per second over a 0.5 s frame removes 1.
		/// </summary>
		protected void DrainUpdate()
		{
			m_hp -= m_hpDrain*Time.deltaTime;
			m_hp = Mathf.Clamp(m_hp, 1, m_hpMax);
			if (m_hp < m_hpLowPoint)
				m_hpLowPoint = m_hp;
			m_gui.GetGUIHp().SetHp(m_hp);

			m_appealGauge -= m_appealDrain*Time.deltaTime;
			m_gui.GetGUIAppeal().SetGauge(m_appealGauge/CsyAppeal.GetGaugeMax(m_liveData));
		}

		/// <summary>
		/// Runs only when a mission is attached. HP_PCT_OVER_CLEAR compares current HP and HP_KEEP
		/// compares the low point, e.g. a value of 50 with 600/1000 gives 0.6 &gt;= 0.5, so green.
		/// When several such conditions exist, the last one in the list sets the colour.
		/// </summary>
		protected void HpColorUpdate()
		{
			if (LivePlayerData.Mission == null)
				return ;

			for (int i=0; i<LivePlayerData.Mission.Conditions.Count; i++)
			{
				if (LivePlayerData.Mission.Conditions[i].Type == CsyMissionCondition.eType.HP_PCT_OVER_CLEAR)
				{
					if ((m_hp/m_hpMax) >= LivePlayerData.Mission.Conditions[i].Value/100.0f)
					{
						m_gui.GetGUIHp().SetColor(Color.green);
					}
					else
					{
						m_gui.GetGUIHp().SetColor(Color.red);
					}
				}
				else if (LivePlayerData.Mission.Conditions[i].Type == CsyMissionCondition.eType.HP_KEEP)
				{
					if ((m_hpLowPoint/m_hpMax) >= LivePlayerData.Mission.Conditions[i].Value/100.0f)
					{
						m_gui.GetGUIHp().SetColor(Color.green);
					}
					else
					{
						m_gui.GetGUIHp().SetColor(Color.red);
					}
				}
			}
		}

		public void ComboReset()
		{

		}

		/// <summary>
		/// Zeroes the leader activation counts and the card skill activation counts, which lets
		/// skills with an activation limit fire again after a continue. It assumes at least 6 card
		/// slots.
		/// </summary>
		protected void ResetSkillActivationCounters()
		{
			for (int i=0; i<m_leaderSkillList.Count; i++)
			{
				m_leaderSkillList[i].ActivationCount = 0;
			}
			for (int i=0; i<6; i++)
			{
				if (m_deck.Card[i] == null)
					continue;
				if (m_deck.Card[i].Skill == null)
					continue;
				m_deck.Card[i].Skill.ActivationCount = 0;
			}
		}

		/// <summary>
		/// A PERFECT rating advances inactive PERFECT-condition skills. Any rating passed in, MISS
		/// included, advances inactive ICON-condition skills.
		/// </summary>
		protected void SkillConditionUpdateOnRating(CsyNoteRating rating)
		{
			if (rating == CsyNoteRating.PERFECT)
			{
				for (int i=0; i<6; i++)
				{
					if (m_deck.Card[i] == null)
					{
						continue;
					}
					CsyCardSkill skill = m_deck.Card[i].Skill;
					if (skill == null)
					{
						continue;
					}
					if (skill.Active)
					{
						continue;
					}
					if (skill.ConditionType == eSkillCondition.PERFECT)
					{
						skill.ConditionCount ++;
					}
				}
			}
			for (int i=0; i<6; i++)
			{
				if (m_deck.Card[i] == null)
				{
					continue;
				}
				CsyCardSkill skill = m_deck.Card[i].Skill;
				if (skill == null)
				{
					continue;
				}
				if (skill.Active)
				{
					continue;
				}
				if (skill.ConditionType == eSkillCondition.ICON)
				{
					skill.ConditionCount ++;
				}
			}
		}

		/// <summary>
		/// Skips inactive-ineligible cases: active skills, and skills that have used up their
		/// activation limit (a limit of 0 means unlimited). A skill whose condition count has
		/// reached its value gets one chance roll.
		/// </summary>
		protected void SkillCheck()
		{
			for (int i=0; i<m_deck.Card.Length; i++)
			{
				if (m_deck.Card[i] == null)
				{
					continue;
				}
				CsyCard card = m_deck.Card[i];
				CsyCardSkill skill = card.Skill;
				if (skill == null)
				{
					continue;
				}
				if (skill.Active)
				{
					continue;
				}
				if (skill.ActivationCount >= skill.ActivationLimit && skill.ActivationLimit != 0)
				{
					continue;
				}
				if (card.Skill.ConditionCount >= card.Skill.ConditionValue)
				{
					SkillTryStart(card, card.Skill, i);
				}
			}
		}

		/// <summary>
		/// Chance is (Rate / 100 + SkillRateUp) times the mission factor; for example, 40 with a
		/// 0.1 bonus and a factor of 0.5 gives (0.4 + 0.1) * 0.5 = 0.25. A failed roll resets the
		/// condition count. A successful roll while card skills are disabled changes nothing, so
		/// the roll repeats on every frame while the condition holds.
		/// </summary>
		protected void SkillTryStart(CsyCard card, CsyCardSkill skill, int idx)
		{
			float rate = (skill.Rate/100.0f + card.SkillRateUp)*m_skillRateDecreaseFactor;
			if (BelvevexRandom.Chance(rate))
			{
				if (CardSkillEnabled)
				{
					SkillStart(card, skill, idx);
				}
				else
				{
				}

			}
			else
			{
				SkillFail(skill);
			}
		}

		/// <summary>
		/// Used by the digit debug keys. It bypasses the condition and chance checks and turns the
		/// slot's skill on or off directly.
		/// </summary>
		public void SkillToggle(int idx)
		{
			if (m_deck.Card[idx] != null && m_deck.Card[idx].Skill != null)
			{
				if (m_deck.Card[idx].Skill.Active)
				{
					SkillEnd(m_deck.Card[idx].Skill, idx);
				}
				else
				{
					SkillStart(m_deck.Card[idx], m_deck.Card[idx].Skill, idx);
				}
			}
		}

		/// <summary>
		/// A NONE effect does nothing and does not count as an activation. A positive duration
		/// makes the skill timed and adds it to the active list; otherwise it is a one-shot whose
		/// immediate effect below is all it does. The condition count restarts from zero after each
		/// activation.
		/// </summary>
		protected void SkillStart(CsyCard card, CsyCardSkill skill, int idx)
		{
			if (skill.EffectType == eSkillEffect.NONE)
			{
				return ;
			}

			if (skill.Duration > 0)
			{
				skill.Active = true;
				skill.TimeRemaining = skill.Duration;
				m_activeCardSkill.Add(skill);
			}
			skill.ActivationCount ++;
			skill.ConditionCount = 0;

			switch (skill.EffectType)
			{
				case eSkillEffect.SCORE_FINAL_PLUS:
					// A one-shot score bonus goes into this frame's accumulator and is flushed by
					// ScoreUpdate later in the same frame.
					m_scoreThisFrame += skill.EffectValue;
					break;
				case eSkillEffect.HP_RECOVER:
					HpRecover(skill.EffectValue);
					break;
				case eSkillEffect.HP_RECOVER_PERCENT:
					HpRecover((skill.EffectValue/100.0f*m_hpMax));
					break;
				case eSkillEffect.APPEAL_GAUGE_PERCENT_UP:
					AppealIncrease(skill.EffectValue/100.0f*CsyAppeal.GetGaugeMax(LivePlayerData));
					break;
			}

			m_notePlayer.SkillStart(skill);
			// Rebuilt after the list has changed, so a new timed bonus applies from the next hit.
			SkillCalcEffects();
 
			if (m_gameSettings.SkillActivationDisplay(LivePlayerData.PlayMode))
			{
				CsyGUICardSkill skillGUI = m_gui.GetSkillGUI(idx);
				if (skill.Duration > 0)
				{
					skillGUI.SetOneShot(false);
				}
				else
				{
					skillGUI.SetOneShot(true);
				}
				if (card.CardSprite != null)
				{
					skillGUI.SetCardSprite(card.CardSprite);
				}
				skillGUI.SetMessage((int)skill.GetSuperType());
				skillGUI.Show();

				CsyGUISkillText skillText = m_gui.GetGUISkillText();
				skillText.SetSkillActive(m_activeCardSkill);
			}
		}

		protected void SkillFail(CsyCardSkill skill)
		{
			skill.ConditionCount = 0;
		}

		/// <summary>
		/// Timed skills count down in seconds and the GUI shows whole seconds rounded up, e.g. 2.3
		/// shows 3; a skill ends once its time reaches 0. TIME-condition skills accumulate seconds
		/// while they are inactive.
		/// </summary>
		protected void SkillUpdate()
		{
			for (int i=0; i<6; i++)
			{
				if (m_deck.Card[i] == null)
				{
					continue;
				}
				CsyCardSkill skill = m_deck.Card[i].Skill;
				if (skill == null)
				{
					continue;
				}
				if (!skill.Active)
				{
					continue;
				}

				skill.TimeRemaining -= Time.deltaTime;

				CsyGUICardSkill skillGUI = m_gui.GetSkillGUI(i);
				skillGUI.UpdateTime((int)Mathf.CeilToInt(skill.TimeRemaining));

				if (skill.TimeRemaining <= 0)
				{
					SkillEnd(skill, i);
				}
			}

			for (int i=0; i<6; i++)
			{
				if (m_deck.Card[i] == null)
				{
					continue;
				}
				CsyCardSkill skill = m_deck.Card[i].Skill;
				if (skill == null)
				{
					continue;
				}
				if (skill.Active)
				{
					continue;
				}
				if (skill.ConditionType == eSkillCondition.TIME)
				{
					skill.ConditionCount += Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// Clearing the condition count means the skill has to meet its condition again from zero
		/// before it can re-trigger.
		/// </summary>
		protected void SkillEnd(CsyCardSkill skill, int idx)
		{
			skill.ConditionCount = 0;
			skill.Active = false;
			m_activeCardSkill.Remove(skill);
			SkillCalcEffects();

			m_notePlayer.SkillEnd(skill);

			if (m_gameSettings.SkillActivationDisplay(LivePlayerData.PlayMode))
			{
				m_gui.GetSkillGUI(idx).Hide();
				m_gui.GetGUISkillText().SetSkillActive(m_activeCardSkill);
			}
		}

		protected void SkillActivate(CsyCardSkill skill)
		{
			int idx = m_deck.GetSkillIndex(skill);
			m_gui.GetSkillGUI(idx).Activate();
		}

		/// <summary>
		/// Starts from neutral values and sums the active timed skills; slots 1, 2 and 3 are
		/// perfect, good and ok. Flat bonuses add up, and percentage skills add to a factor of 1,
		/// so two 20 % skills give 1.4. Damage guard is assigned rather than added, so the last
		/// such skill in the list wins.
		/// </summary>
		protected void SkillCalcEffects()
		{
			const int NOTE_PERFECT = 1;
			const int NOTE_GOOD = 2;
			const int NOTE_OK = 3;

			//Clear skill
			for (int i=0; i<6; i++)
			{
				m_appealSkillBonus[i] = 0.0f;
				m_appealSkillBonusFactor[i] = 1.0f;
				m_scoreSkillBonus[i] = 0.0f;
				m_scoreSkillBonusFactor[i] = 1.0f;
				m_scoreSkillBonusCount[i] = 0;
			}
			m_damageResist = 0.0f;

			for (int i=0; i<m_activeCardSkill.Count; i++)
			{
				CsyCardSkill skill = m_activeCardSkill[i];
				if (skill == null)
				{
					continue;
				}
				if (!skill.Active)
				{
					continue;
				}

				switch (skill.EffectType)
				{
					case eSkillEffect.SCORE_BASE_PLUS:
						m_scoreSkillBonus[NOTE_PERFECT] += skill.EffectValue;
						m_scoreSkillBonus[NOTE_GOOD] += skill.EffectValue;
						m_scoreSkillBonus[NOTE_OK] += skill.EffectValue;
						m_scoreSkillBonusCount[NOTE_PERFECT] ++;
						m_scoreSkillBonusCount[NOTE_GOOD] ++;
						m_scoreSkillBonusCount[NOTE_OK] ++;
						break;
					case eSkillEffect.SCORE_BASE_PERCENT_UP:
						m_scoreSkillBonusFactor[NOTE_PERFECT] += (skill.EffectValue/100.0f);
						m_scoreSkillBonusFactor[NOTE_GOOD] += (skill.EffectValue/100.0f);
						m_scoreSkillBonusFactor[NOTE_OK] += (skill.EffectValue/100.0f);
						m_scoreSkillBonusCount[NOTE_PERFECT] ++;
						m_scoreSkillBonusCount[NOTE_GOOD] ++;
						m_scoreSkillBonusCount[NOTE_OK] ++;
						break;
					case eSkillEffect.SCORE_GOOD_PERFECT_BASE_UP:
						m_scoreSkillBonus[NOTE_GOOD] += skill.EffectValue;
						m_scoreSkillBonus[NOTE_PERFECT] += skill.EffectValue;
						m_scoreSkillBonusCount[NOTE_GOOD] ++;
						m_scoreSkillBonusCount[NOTE_PERFECT] ++;
						break;
					case eSkillEffect.SCORE_GOOD_PERFECT_PERCENT_UP:
						m_scoreSkillBonusFactor[NOTE_GOOD] += (skill.EffectValue/100.0f);
						m_scoreSkillBonusFactor[NOTE_PERFECT] += (skill.EffectValue/100.0f);
						m_scoreSkillBonusCount[NOTE_GOOD] ++;
						m_scoreSkillBonusCount[NOTE_PERFECT] ++;
						break;
					case eSkillEffect.SCORE_PERFECT_UP:
						m_scoreSkillBonus[NOTE_PERFECT] += skill.EffectValue;
						m_scoreSkillBonusCount[NOTE_PERFECT] ++;
						break;
					case eSkillEffect.SCORE_PERFECT_PERCENT_UP:
						m_scoreSkillBonusFactor[NOTE_PERFECT] += (skill.EffectValue/100.0f);
						m_scoreSkillBonusCount[NOTE_PERFECT] ++;
						break;
					case eSkillEffect.APPEAL_GAUGE_GOOD_PERFECT_UP:
						m_appealSkillBonus[NOTE_GOOD] += skill.EffectValue;
						m_appealSkillBonus[NOTE_PERFECT] += skill.EffectValue;
						break;
					case eSkillEffect.APPEAL_GAUGE_GOOD_PERFECT_PERCENT_UP:
						m_appealSkillBonusFactor[NOTE_GOOD] += (skill.EffectValue/100.0f);
						m_appealSkillBonusFactor[NOTE_PERFECT] += (skill.EffectValue/100.0f);
						break;
					case eSkillEffect.APPEAL_GAUGE_PERFECT_UP:
						m_appealSkillBonus[NOTE_PERFECT] += skill.EffectValue;
						break;
					case eSkillEffect.APPEAL_GAUGE_PERFECT_PERCENT_UP:
						m_appealSkillBonusFactor[NOTE_PERFECT] += (skill.EffectValue/100.0f);
						break;
					case eSkillEffect.DAMAGE_GUARD_PERCENT:
						m_damageResist = skill.EffectValue/100.0f;
						break;
				}
			}
		}

		/// <summary>
		/// Collects the head and body skills of the leader and the sub leader (up to four) and
		/// precomputes which cards each one targets. Running it again would append the same skills
		/// a second time.
		/// </summary>
		protected void LeaderSkillInit()
		{
			if (m_deck == null)
				return ;

			if (m_deck.Leader != null)
			{
				if (m_deck.Leader.SkillHead != null)
				{
					m_leaderSkillList.Add(m_deck.Leader.SkillHead);
				}
				if (m_deck.Leader.SkillBody != null)
				{
					m_leaderSkillList.Add(m_deck.Leader.SkillBody);
				}
			}
			if (m_deck.SubLeader != null)
			{
				if (m_deck.SubLeader.SkillHead != null)
				{
					m_leaderSkillList.Add(m_deck.SubLeader.SkillHead);
				}
				if (m_deck.SubLeader.SkillBody != null)
				{
					m_leaderSkillList.Add(m_deck.SubLeader.SkillBody);
				}
			}

			for (int i=0; i<m_leaderSkillList.Count; i++)
			{
				m_leaderSkillList[i].CalcTargetCardArray(m_deck);
			}
		}

		protected void LeaderSkillCheck()
		{
			for (int i=0; i<m_leaderSkillList.Count; i++)
			{
				LeaderSkillCheck(m_leaderSkillList[i]);
			}
		}

		/// <summary>
		/// An inactive skill is started when it still has activations left (a limit of 0 or less
		/// means unlimited) and its condition holds. An active skill is ended once its condition
		/// fails. The ALWAYS, COOP and DECK conditions have no end case, so once started they stay
		/// active.
		/// </summary>
		protected void LeaderSkillCheck(CsyLeaderSkill skill)
		{
			if (skill == null)
				return ;

			if (!skill.Active)
			{
				if (skill.ActivationLimit > skill.ActivationCount || skill.ActivationLimit <= 0)
				{
					switch (skill.ConditionType)
					{
						case eLeaderSkillCondition.ALWAYS:
						case eLeaderSkillCondition.ALWAYS_HP_1:
							LeaderSkillStart(skill);
							break;
						case eLeaderSkillCondition.COOP_SAME_HEAD:
						case eLeaderSkillCondition.COOP_SAME_BODY:
						case eLeaderSkillCondition.COOP_SAME_BODY_AND_HEAD:
						case eLeaderSkillCondition.COOP_SAME_MEMBER:
							if (skill.ConditionValue == 1)
							{
								LeaderSkillStart(skill);
							}
							break;
						// MemberID is treated as a bit mask; for example, with ConditionValue2 =
						// 6, a card with either of those two bits set counts. The skill starts
						// when at least ConditionValue cards match.
						case eLeaderSkillCondition.DECK_HAS_X_CARD_Y:
							int counter = 0;
							for (int i=0; i<m_deck.Card.Length; i++)
							{
								CsyCard card = m_deck.Card[i];
								if (card == null)
									continue;
								if ((card.MemberID & (int)skill.ConditionValue2) != 0)
								{
									counter ++;
								}
							}

							if (counter >= skill.ConditionValue)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.VOLTAGE_GAUGE_MAX:
							if (m_appealGauge >= CsyAppeal.GetGaugeMax(m_liveData))
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.APPEAL_TIME:
							if (m_appealMode)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.HP_GAUGE_MAX:
							if (m_hp >= m_hpMax)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.HP_GAUGE_ABOVE:
							// HP is compared as a percentage, e.g. 300 / 1000 * 100 = 30 against
							// ConditionValue.
							if ((m_hp/m_hpMax*100) >= skill.ConditionValue)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.HP_GAUGE_BELOW:
							if ((m_hp/m_hpMax*100) <= skill.ConditionValue)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.COMBO_ABOVE:
							if (m_combo >= skill.ConditionValue)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.COMBO_BELOW:
							if (m_combo <= skill.ConditionValue)
							{
								LeaderSkillStart(skill);
							}
							break;
						case eLeaderSkillCondition.COMBO_FULL:
							if (m_fullCombo)
							{
								LeaderSkillStart(skill);
							}
							break;
					}
				}
			}
			else
			{
				switch (skill.ConditionType)
				{
					case eLeaderSkillCondition.VOLTAGE_GAUGE_MAX:
						if (m_appealGauge < CsyAppeal.GetGaugeMax(m_liveData))
						{
							LeaderSkillEnd(skill);
						}
						break;
					case eLeaderSkillCondition.APPEAL_TIME:
						if (!m_appealMode)
						{
							LeaderSkillEnd(skill);

						}
						break;
					case eLeaderSkillCondition.HP_GAUGE_MAX:
						if (m_hp < m_hpMax)
						{
							LeaderSkillEnd(skill);
						}
						break;
					case eLeaderSkillCondition.HP_GAUGE_ABOVE:
						if ((m_hp/m_hpMax*100) < skill.ConditionValue)
						{
							LeaderSkillEnd(skill);
						}
						break;
					case eLeaderSkillCondition.HP_GAUGE_BELOW:
						if ((m_hp/m_hpMax*100) > skill.ConditionValue)
						{
							LeaderSkillEnd(skill);
						}
						break;
					case eLeaderSkillCondition.COMBO_ABOVE:
						if (m_combo < skill.ConditionValue)
						{
							LeaderSkillEnd(skill);
						}
						break;
					case eLeaderSkillCondition.COMBO_BELOW:
						if (m_combo > skill.ConditionValue)
						{
							LeaderSkillEnd(skill);
						}
						break;
					case eLeaderSkillCondition.COMBO_FULL:
						if (!m_fullCombo)
						{
							LeaderSkillEnd(skill);
						}
						break;
				}
			}
		}

		/// <summary>
		/// While leader skills are disabled, nothing happens and the skill stays inactive, so it is
		/// checked again every frame. Card stat effects recompute every card's bonuses, rating
		/// shifts are registered with the note player, and VOLTAGE_MAX adds stored appeal.
		/// </summary>
		protected void LeaderSkillStart(CsyLeaderSkill skill)
		{
			if (!m_leaderSkillEnabled)
				return ;

			skill.Active = true;

			Debug.Log("Leader skill start : " + skill.EffectType + " Condition : " + skill.ConditionType);

			switch (skill.ConditionType)
			{
				case eLeaderSkillCondition.ALWAYS_HP_1:
					// Affects only the starting HP, which Begin reads, so this matters for skills
					// started during Init.
					m_hpInitial = 1;
					break;
			}

			switch (skill.EffectType)
			{
				case eLeaderSkillEffect.POWER_PERCENT_UP:
				case eLeaderSkillEffect.POWER_UP:
				case eLeaderSkillEffect.HP_PERCENT_UP:
				case eLeaderSkillEffect.HP_UP:
				case eLeaderSkillEffect.APPEAL_PERCENT_UP:
				case eLeaderSkillEffect.APPEAL_UP:
				case eLeaderSkillEffect.SKILL_RATE_UP:
					LeaderSkillCalcCardEffects();
					break;
				case eLeaderSkillEffect.RATING_MISS_TO_OK:
				case eLeaderSkillEffect.RATING_OK_TO_GOOD:
				case eLeaderSkillEffect.RATING_GOOD_TO_PERFECT:
				case eLeaderSkillEffect.RATING_MISS_OK_RATING_UP:
				case eLeaderSkillEffect.RATING_MISS_OK_GOOD_TO_PERFECT:
				case eLeaderSkillEffect.RATING_OK_GOOD_RATING_UP:
				case eLeaderSkillEffect.RATING_OK_GOOD_TO_PERFECT:
					m_notePlayer.SkillStart(skill);
					break;
				case eLeaderSkillEffect.VOLTAGE_MAX:
					AppealSaveIncrease((int)skill.EffectValue);
					break;
					
			}
		}

		protected void LeaderSkillEnd(CsyLeaderSkill skill)
		{
			skill.Active = false;

			Debug.Log("Leader Skill End : " + skill.EffectType + " Condition : " + skill.ConditionType);

			switch (skill.EffectType)
			{
				case eLeaderSkillEffect.POWER_PERCENT_UP:
				case eLeaderSkillEffect.POWER_UP:
				case eLeaderSkillEffect.HP_PERCENT_UP:
				case eLeaderSkillEffect.HP_UP:
				case eLeaderSkillEffect.APPEAL_PERCENT_UP:
				case eLeaderSkillEffect.APPEAL_UP:
				case eLeaderSkillEffect.SKILL_RATE_UP:
					LeaderSkillCalcCardEffects();
					break;
				case eLeaderSkillEffect.RATING_MISS_TO_OK:
				case eLeaderSkillEffect.RATING_OK_TO_GOOD:
				case eLeaderSkillEffect.RATING_GOOD_TO_PERFECT:
				case eLeaderSkillEffect.RATING_MISS_OK_RATING_UP:
				case eLeaderSkillEffect.RATING_MISS_OK_GOOD_TO_PERFECT:
				case eLeaderSkillEffect.RATING_OK_GOOD_RATING_UP:
				case eLeaderSkillEffect.RATING_OK_GOOD_TO_PERFECT:
					m_notePlayer.SkillEnd(skill);
					break;
				case eLeaderSkillEffect.VOLTAGE_MAX:
					AppealSaveIncrease((int)skill.EffectValue);
					break;
			}
		}

		/// <summary>
		/// Adds to the card's bonuses; percentage values are divided by 100, e.g. 15 becomes 0.15.
		/// </summary>
		protected void LeaderSkillApplyOnCard(CsyLeaderSkill skill, CsyCard card)
		{
			switch (skill.EffectType)
			{
				case eLeaderSkillEffect.POWER_PERCENT_UP:
					card.PowerUpPercent += skill.EffectValue/100.0f;
					break;
				case eLeaderSkillEffect.POWER_UP:
					card.PowerUp += skill.EffectValue;
					break;
				case eLeaderSkillEffect.HP_PERCENT_UP:
					card.HpUpPercent += skill.EffectValue/100.0f;
					break;
				case eLeaderSkillEffect.HP_UP:
					card.HpUp += skill.EffectValue;
					break;
				case eLeaderSkillEffect.APPEAL_PERCENT_UP:
					card.AppealUpPercent += skill.EffectValue/100.0f;
					break;
				case eLeaderSkillEffect.APPEAL_UP:
					card.AppealUp += skill.EffectValue;
					break;
				case eLeaderSkillEffect.SKILL_RATE_UP:
					card.SkillRateUp += skill.EffectValue/100.0f;
					break;
			}
		}

		/// <summary>
		/// The first active death-recovery skill with remaining activations heals and uses one
		/// activation. A limit of 0 never passes the count check. For example, a 50 % recovery with
		/// a max of 1000 restores 500.
		/// </summary>
		protected bool LeaderSkillCheckDeathSave()
		{
			for (int i=0; i<m_leaderSkillList.Count; i++)
			{
				if (m_leaderSkillList[i].Active)
				{
					if (m_leaderSkillList[i].ActivationCount < m_leaderSkillList[i].ActivationLimit)
					{
						if (m_leaderSkillList[i].EffectType == eLeaderSkillEffect.DEATH_HP_RECOVER_AMOUNT)
						{
							m_leaderSkillList[i].ActivationCount ++;
							HpRecover(m_leaderSkillList[i].EffectValue);
							return true;
						}
						else if (m_leaderSkillList[i].EffectType == eLeaderSkillEffect.DEATH_HP_RECOVER_PERCENT)
						{
							m_leaderSkillList[i].ActivationCount ++;
							HpRecoverPercent(m_leaderSkillList[i].EffectValue/100.0f);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Zeroes every card's leader bonuses and reapplies all currently active leader skills, so
		/// ending a skill removes its bonus. The deck's modified stats are then recomputed.
		/// </summary>
		protected void LeaderSkillCalcCardEffects()
		{
			for (int i=0; i<m_deck.Card.Length; i++)
			{
				if (m_deck.Card[i] == null)
					continue;

				CsyCard card = m_deck.Card[i];
				card.HpUp = 0;
				card.HpUpPercent = 0;
				card.PowerUp = 0;
				card.PowerUpPercent = 0;
				card.AppealUp = 0;
				card.AppealUpPercent = 0;
				card.SkillRateUp = 0;

				for (int z=0; z<m_leaderSkillList.Count; z++)
				{
					CsyLeaderSkill skill = m_leaderSkillList[z];

					if (!skill.Active)
						continue;

					if (skill.Target == eSkillTarget.ALL_CARDS)
					{
						LeaderSkillApplyOnCard(skill, card);
					}
					else if (skill.Target == eSkillTarget.CARD_ATTRIBUTE ||
					         skill.Target == eSkillTarget.CARD_RARITY_SPECIFIC ||
					         skill.Target == eSkillTarget.CARD_RARITY_UP ||
					         skill.Target == eSkillTarget.CARD_LIVE_NAME ||
					         skill.Target == eSkillTarget.CARD_MEMBER)
					{
						if (skill.TargetCardArray.Contains(i))
						{
							LeaderSkillApplyOnCard(skill, card);
						}
					}
				}
			}

			m_deck.CalcModifiedStats();
		}

		protected void MissionInitialConditions()
		{
			if (LivePlayerData.Mission != null)
			{
				for (int i=0; i<LivePlayerData.Mission.Conditions.Count; i++)
				{
					MissionInitialCondition(LivePlayerData.Mission.Conditions[i]);
				}
			}
		}

		/// <summary>
		/// Setup-type conditions are applied once and marked Cleared, which also makes them count
		/// as met in the final check. A rate decrease of 50 multiplies the chance by 0.5, while a
		/// damage increase multiplies by the raw value, e.g. 2 doubles miss damage.
		/// </summary>
		protected void MissionInitialCondition(CsyMissionCondition condition)
		{
			if (condition.Cleared)
				return ;

			switch (condition.Type)
			{
				case CsyMissionCondition.eType.HP_START:
					m_hpInitial = 1;
					condition.Cleared = true;
					break;
				case CsyMissionCondition.eType.LEADER_SKILL_DISABLE:
					m_leaderSkillEnabled = false;
					condition.Cleared = true;
					break;
				case CsyMissionCondition.eType.SUB_SKILL_DISABLE:
					m_cardSkillEnabled = false;
					condition.Cleared = true;
					break;
				case CsyMissionCondition.eType.SUB_SKILL_RATE_DECREASE:
					m_skillRateDecreaseFactor *= (condition.Value/100.0f);
					condition.Cleared = true;
					break;
				case CsyMissionCondition.eType.HP_DRAIN:
					m_hpDrain += condition.Value;
					condition.Cleared = true;
					break;
				case CsyMissionCondition.eType.APPEAL_DRAIN:
					m_appealDrain += condition.Value;
					condition.Cleared = true;
					break;
				case CsyMissionCondition.eType.MISS_DAMAGE_INCREASE:
					m_damageIncreaseFactor *= (condition.Value);
					condition.Cleared = true;
					break;
			}
		}

		/// <summary>
		/// Returns true when there is no mission, and stops at the first condition that fails.
		/// </summary>
		protected bool MissionCheckClearConditions()
		{
			if (LivePlayerData.Mission != null)
			{
				for (int i=0; i<LivePlayerData.Mission.Conditions.Count; i++)
				{
					if (!MissionCheckClearCondition(LivePlayerData.Mission.Conditions[i]))
					{
						Debug.Log("Mission Condition Fail : " + LivePlayerData.Mission.Conditions[i].Type);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Sets Cleared when the condition is met and returns Cleared, so conditions already
		/// cleared during setup, or of types with no case here, pass. RATING_MISS passes with at
		/// most Value misses, RATING_OK with at most Value ok-plus-miss ratings, and RATING_GOOD
		/// with at least Value good-plus-perfect ratings. The rank cases read the result record, so
		/// CalcResultData has to run first, as EndNormal does.
		/// </summary>
		protected bool MissionCheckClearCondition(CsyMissionCondition condition)
		{
			switch (condition.Type)
			{
				case CsyMissionCondition.eType.COMBO:
					if (m_comboMax >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.COMBO_FULL:
					if (m_fullCombo)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_MISS:
					if (m_noteRatingCount[4] <= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_OK:
					if (m_noteRatingCount[3] + m_noteRatingCount[4] <= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_GOOD:
					if (m_noteRatingCount[2] + m_noteRatingCount[1] >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_PERFECT:
					if (m_noteRatingCount[1] >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.SCORE:
					if (m_score >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RANK_PLAY:
					if ((int)(CsySolvario.ResultData.PlayRank) >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RANK_SCORE:
					if ((int)(CsySolvario.ResultData.ScoreRank) >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RANK_TOTAL:
					if ((int)(CsySolvario.ResultData.TotalRank) >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.APPEAL:
					if (m_appealCount >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.APPEAL_LV:
					if (m_appealMaxLvl >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.DECK_CARD_ATTRIBUTE:
					condition.Cleared = true;
					for (int i=0; i<m_deck.Card.Length; i++)
					{
						CsyCard card = m_deck.Card[i];
						if (card != null)
						{
							if (card.Attribute != (eSolvarioAttribute)condition.Value)
							{
								condition.Cleared = false;
							}
						}
					}
					break;
				case CsyMissionCondition.eType.HP_PCT_OVER_CLEAR:
					if (m_hp/m_hpMax*100 >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.HP_KEEP:
					if (m_hpLowPoint/m_hpMax*100 >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
			}

			return condition.Cleared;
		}

		/// <summary>
		/// Evaluates each condition with MissionCheckClearCondition, the same test used when the
		/// play ends.
		/// </summary>
		protected bool MissionCheckClearPossible()
		{
			if (LivePlayerData.Mission != null)
			{
				for (int i=0; i<LivePlayerData.Mission.Conditions.Count; i++)
				{
					if (!MissionCheckClearCondition(LivePlayerData.Mission.Conditions[i]))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Some types return directly: COMBO_FULL, APPEAL and APPEAL_LV return true when already
		/// met, HP_PCT_OVER_CLEAR returns true, HP_KEEP returns false below its value, and setup or
		/// chart-type conditions return their Cleared flag. Every other branch may set Cleared and
		/// then falls through to the final false.
		/// </summary>
		protected bool MissionCheckClearPossible(CsyMissionCondition condition)
		{
			switch (condition.Type)
			{
				case CsyMissionCondition.eType.COMBO:
					if (m_comboMax >= condition.Value)
					{
						condition.Cleared = true;
						Debug.Log(m_comboMax);
					}
					else
					{
						int possible = m_combo + m_notePlayer.RatingMaxCount;
					}
					break;
				case CsyMissionCondition.eType.COMBO_FULL:
					if (m_fullCombo)
					{
						return true;
					}
					break;
				case CsyMissionCondition.eType.RATING_MISS:
					if (m_noteRatingCount[4] < condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_OK:
					if (m_noteRatingCount[3] + m_noteRatingCount[4] <= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_GOOD:
					if (m_noteRatingCount[2] + m_noteRatingCount[1] >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.RATING_PERFECT:
					if (m_noteRatingCount[1] >= condition.Value)
					{
						condition.Cleared = true;
					}
					break;
				case CsyMissionCondition.eType.SCORE:
					break;
				case CsyMissionCondition.eType.RANK_PLAY:
					break;
				case CsyMissionCondition.eType.RANK_SCORE:
					break;
				case CsyMissionCondition.eType.RANK_TOTAL:
					break;
				case CsyMissionCondition.eType.APPEAL:
					if (m_appealCount >= condition.Value)
					{
						return true;
					}
					break;
				case CsyMissionCondition.eType.APPEAL_LV:
					if (m_appealMaxLvl >= condition.Value)
					{
						return true; 
					}
					break;
				case CsyMissionCondition.eType.DECK_CARD_ATTRIBUTE:
					for (int i=0; i<m_deck.Card.Length; i++)
					{
						CsyCard card = m_deck.Card[i];
						if (card != null)
						{
							if (card.Attribute != (eSolvarioAttribute)condition.Value)
							{
								return false;
							}
						}
					}
					break;
				case CsyMissionCondition.eType.HP_PCT_OVER_CLEAR:
					return true;
				case CsyMissionCondition.eType.HP_KEEP:
					if (m_hpLowPoint/m_hpMax*100 < condition.Value)
					{
						return false;
					}
					break;
				case CsyMissionCondition.eType.HP_START:
				case CsyMissionCondition.eType.LEADER_SKILL_DISABLE:
				case CsyMissionCondition.eType.SUB_SKILL_DISABLE:
				case CsyMissionCondition.eType.SUB_SKILL_RATE_DECREASE:
				case CsyMissionCondition.eType.APPEAL_DRAIN:
				case CsyMissionCondition.eType.MISS_DAMAGE_INCREASE:
					return condition.Cleared;
				case CsyMissionCondition.eType.MUSIC:
				case CsyMissionCondition.eType.DIFFICULTY:
				case CsyMissionCondition.eType.DIFFICULTY_OVER:
				case CsyMissionCondition.eType.GAME_TYPE:
					return condition.Cleared;
			}

			return false;
		}

		/// <summary>
		/// Adds this hit's score to the frame total and counts how many active score skills applied
		/// to its rating; the count only affects the GUI pop scale.
		/// </summary>
		protected void ScoreNoteHit(CsyNote note, CsyNoteRating rating)
		{
			float score = CalcScore(note, rating);
			m_scoreThisFrame += score;
			m_scoreBonusFactorCountThisFrame += m_scoreSkillBonusCount[(int)rating.Type];
		}

		/// <summary>
		/// For example, two PERFECT hits in one frame with one score skill active give a count of
		/// 2, so the scale is 1.7. The float total goes to m_score and the truncated integer to the
		/// GUI. Both accumulators are zeroed even when nothing was scored.
		/// </summary>
		protected void ScoreUpdate()
		{
			if (m_scoreThisFrame > 0)
			{
				float scale = SCORE_BASE_SCALE;
				scale += (m_scoreBonusFactorCountThisFrame * SCORE_ADD_SCALE_PER_SKILL);
				m_score += m_scoreThisFrame;
				CsyGUIScore scoreGUI = m_gui.GetGUIScore();
				scoreGUI.SetScaling(scale);
				m_gui.AddScore((int)m_scoreThisFrame);
			}
			m_scoreThisFrame = 0;
			m_scoreBonusFactorCountThisFrame = 0;
		}

		/// <summary>
		/// Uses one stored gauge, raises the level by one and adds 5 s. For example, starting at
		/// level 0 gives level 1 with 5 s; pressing again with 3 s left gives level 2 with 8 s. The
		/// note speed comes from the level and the player's speed option index, and the score speed
		/// shown uses option index 0.
		/// </summary>
		protected void AppealStart()
		{
			if (m_appealSaved <= 0)
				return;

			m_appealMode = true;
			m_appealCount ++;
			m_appealLevel ++;
			if (m_appealLevel > m_appealMaxLvl)
			{
				m_appealMaxLvl = m_appealLevel;
			}
			m_appealSaved --;
			m_appealTimeRemaining += 5.0f;
			m_appealScoreFactor = CsyAppeal.GetScoreFactor(m_appealLevel);

			m_gui.GetGUIAppeal().SetTime(m_appealTimeRemaining);

			float noteSpeed = 1.0f;
			int optIndex = 0;
			float optSpeed = 1.0f;
			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{
				optSpeed = m_gameSettings.NoteSpeedLive;
			}
			else if (LivePlayerData.PlayMode == ePlayMode.RHYTHM)
			{
				optSpeed = m_gameSettings.NoteSpeedRhythm;
			}
			optIndex = CsySolvario.GetOptionSpeedIndex(optSpeed);
			noteSpeed = CsyAppeal.GetOptionSpeedFactor(m_appealLevel, optIndex);
			m_notePlayer.SetTargetSpeed(noteSpeed);

			float scoreSpeed = CsyAppeal.GetOptionSpeedFactor(m_appealLevel, 0);
			m_gui.GetGUIAppeal().SetScoreSpeed(m_appealScoreFactor, scoreSpeed);
			
			m_gui.GetGUIAppeal().SetActive(true);
			AppealUpdateGUI();
		}

		/// <summary>
		/// Drops straight back to level 0 and a score factor of 1, then restores the option note
		/// speed in the same way as Init.
		/// </summary>
		protected void AppealEnd()
		{
			m_appealMode = false;
			m_appealScoreFactor = 1.0f;
			m_appealLevel = 0;

			m_gui.GetGUIAppeal().SetActive(false);

			float noteSpeed = 1.0f;
			if (LivePlayerData.PlayMode == ePlayMode.LIVE)
			{
				noteSpeed = m_gameSettings.NoteSpeedLive;
			}
			else if (LivePlayerData.PlayMode == ePlayMode.RHYTHM)
			{
				noteSpeed = m_gameSettings.NoteSpeedRhythm;
			}
			m_notePlayer.SetTargetSpeed(noteSpeed);
		}

		/// <summary>
		/// The appeal ends when the timer reaches zero; with the timer disabled, appeal mode lasts
		/// until something else ends it.
		/// </summary>
		protected void AppealUpdateTime()
		{
			if (m_appealMode && AppealTimerEnabled)
			{
				m_appealTimeRemaining -= Time.deltaTime;
				m_gui.GetGUIAppeal().SetTime(m_appealTimeRemaining);

				if (m_appealTimeRemaining <= 0)
				{
					AppealEnd();
				}
			}
		}

		/// <summary>
		/// Uses the end rating for releases and the start rating otherwise. The value is deck
		/// appeal * 0.1 * rating * type * combo * level factor * skill factor + flat bonus; for
		/// example, 5000 appeal with every factor at 1 and no bonus gives 500.
		/// </summary>
		protected float AppealCalcVal(CsyNote note, bool end)
		{
			float factorRating;
			CsyNoteRating rating = note.Rating;
			if (end)
			{
				factorRating = note.RatingEnd.ScoreFactor;
				rating = note.RatingEnd;
			}
			else
			{
				factorRating = note.Rating.ScoreFactor;
			}

			float factorType = note.NoteType.ScoreFactor;
			float appeal = m_deck.ModifiedAppeal;
			float factorVolatage = CsyAppeal.GetVoltageFactor(m_appealLevel);

			float val = appeal*SCORE_ADD_SCALE_PER_SKILL*factorRating*factorType*m_comboFactor*factorVolatage*m_appealSkillBonusFactor[(int)rating.Type] + m_appealSkillBonus[(int)rating.Type];
			return val;
		}

		/// <summary>
		/// Refused only when 10 or more are already stored; otherwise the full amount is added, so
		/// a leader skill adding 3 to 9 stored reaches 12.
		/// </summary>
		public void AppealSaveIncrease(int save)
		{
			if (m_appealSaved >= 10)
				return ;

			m_appealSaved += save;
			m_gui.GetGUIAppeal().SetSaved(m_appealSaved);
			m_gui.GetGUIAppeal().SetGauge(m_appealGauge/CsyAppeal.GetGaugeMax(m_liveData));
			m_gui.GetGUITextVoltageMax().Show();
		}

		/// <summary>
		/// Surplus carries over: with a max of 1000, a gauge of 900 plus 350 is 1250, which stores
		/// one unit and leaves 250. Reaching 10 stored empties the gauge, and further gains are
		/// ignored until an appeal is used.
		/// </summary>
		protected void AppealIncrease(float appeal)
		{
			if (!AppealEnabled)
				return ;

			if (m_appealSaved >= 10)
				return ;

			m_appealGauge += appeal;
			if (m_appealGauge >= CsyAppeal.GetGaugeMax(m_liveData))
			{
				while (m_appealGauge >= m_appealGaugeMax)
				{
					AppealSaveIncrease(1);
					m_appealGauge -= CsyAppeal.GetGaugeMax(m_liveData);
				}
				if (m_appealSaved >= 10)
				{
					m_appealGauge = 0.0f;
				}
				m_appealGauge = Mathf.Clamp(m_appealGauge, 0, m_appealGaugeMax);
			}
			m_gui.GetGUIAppeal().SetGauge(m_appealGauge /CsyAppeal.GetGaugeMax(m_liveData));
		}

		protected void AppealUpdateGUI()
		{
			CsyGUIAppeal appeal = m_gui.GetGUIAppeal();
			appeal.SetGauge(m_appealGauge /CsyAppeal.GetGaugeMax(m_liveData));
			appeal.SetSaved(m_appealSaved);
			appeal.SetCount(m_appealLevel);
		}

		protected void FukidashiPlay(int id, float waitTime)
		{
			if (m_gameSettings.CallDisplay)
			{
				m_fukidashiModule.Play(id, waitTime);
			}
		}

		/// <summary>
		/// Callbacks are cleared before acting. Button 0 retires; any other button just hides the
		/// dialog and play stays paused under the menu.
		/// </summary>
		protected void DialogQuitCallback(int id)
		{
			m_gui.GetGUIDialog().ClearCallbacks();
			if (id == 0)
			{
				EndRetire();
			}
			else
			{
				m_gui.GetGUIDialog().Hide();
			}
		}

		/// <summary>
		/// A one-button dialog; whichever id comes back, ErrorDialogCallback retires the session.
		/// </summary>
		public void ErrorStart(string message)
		{
			CsyGUIDialog dialog = m_gui.GetGUIDialog();
			dialog.SetMessage(message);
			dialog.SetButtonFontSprite(0, CsyGUIDialog.eButtonFontSprite.NO);
			dialog.SetButtonFontSprite(1, CsyGUIDialog.eButtonFontSprite.YES);
			dialog.SetButtonFontSprite(2, CsyGUIDialog.eButtonFontSprite.OK);
			dialog.SetCallback(ErrorDialogCallback);
			dialog.SetButtonCount(1);
			dialog.Show();
		}

		public void ErrorDialogCallback(int id)
		{
			EndRetire();
		}

		public void EndTutorial()
		{
			SwitchState(eState.END);
		}

		/// <summary>
		/// Result type: with no mission the play is a normal clear; otherwise it depends on whether
		/// every mission condition holds after the results have been calculated.
		/// </summary>
		protected virtual void EndNormal()
		{
			CalcResultData();
			if (LivePlayerData.Mission == null)
			{
				CsySolvario.ResultData.ResultType = CsyResultData.eResultType.CLEAR_NORMAL;
			}
			else if (MissionCheckClearConditions())
			{
				CsySolvario.ResultData.ResultType = CsyResultData.eResultType.CLEAR_MISSION;
			}
			else
			{
				CsySolvario.ResultData.ResultType = CsyResultData.eResultType.FAIL_MISSION;
			}
			End();
		}

		/// <summary>
		/// The ranks are calculated first and then forced to D; the score rank keeps its calculated
		/// value.
		/// </summary>
		protected void EndFail()
		{
			CalcResultData();
			CsySolvario.ResultData.PlayRank = CsyResultData.eRank.D;
			CsySolvario.ResultData.TotalRank = CsyResultData.eRank.D;
			CsySolvario.ResultData.ResultType = CsyResultData.eResultType.FAIL_NORMAL;
			End();
		}

		protected void EndRetire()
		{
			CalcResultData();
			CsySolvario.ResultData.PlayRank = CsyResultData.eRank.D;
			CsySolvario.ResultData.TotalRank = CsyResultData.eRank.D;
			CsySolvario.ResultData.ResultType = CsyResultData.eResultType.RETIRE;
			End();
		}

		protected void EndError()
		{
			CalcResultData();
			CsySolvario.ResultData.ResultType = CsyResultData.eResultType.ERROR;
			End();
		}

		/// <summary>
		/// Restores portrait and the system sleep setting, then loads the configured return scene
		/// or, if none is set, the main menu.
		/// </summary>
		protected virtual void LoadNextScene()
		{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			if (m_gameSettings.ReturnScene != string.Empty && m_gameSettings.ReturnScene != null)
			{
				Debug.Log("Loading : " + m_gameSettings.ReturnScene);
				BelvevexSceneLoader.LoadScene(m_gameSettings.ReturnScene, "SceneSolvarioLoader");
			}
			else
			{
				BelvevexSceneLoader.LoadScene("SceneSolvarioMainMenu", "SceneSolvarioLoader");
			}
		}

		/// <summary>
		/// Replaces the global result record on every call. Full combo is revoked if the best combo
		/// differs from the note player's rated-note count. The play percentage is the earned play
		/// points over an all-perfect total; for example, 100 notes with 90 perfect at 1.0 and 10
		/// good at 0.5 give 95 / 100 = 0.95.
		/// </summary>
		protected void CalcResultData()
		{
			CsySolvario.ResultData = new CsyResultData();
			CsyResultData data = CsySolvario.ResultData;

			data.Score = m_score;
			data.ComboMax = m_comboMax;
			if (data.ComboMax != m_notePlayer.RatingMaxCount)
			{
				m_fullCombo = false;
			}
			data.RatingCountPerfect = m_noteRatingCount[(int)CsyNoteRating.PERFECT.Type];
			data.RatingCountGood = m_noteRatingCount[(int)CsyNoteRating.GOOD.Type];
			data.RatingCountOk = m_noteRatingCount[(int)CsyNoteRating.OK.Type];
			data.RatingCountMiss = m_noteRatingCount[(int)CsyNoteRating.MISS.Type];

			float score = m_notePlayer.RatingMaxCount*CsyNoteRating.PERFECT.PlayPoint;
			float percentScore = data.RatingCountPerfect*CsyNoteRating.PERFECT.PlayPoint
				+data.RatingCountGood*CsyNoteRating.GOOD.PlayPoint
				+data.RatingCountOk*CsyNoteRating.OK.PlayPoint;
			float percent = percentScore/score;

			data.PlayPercentage = percent;
			data.PlayRank = CsyResultData.CalcPlayRank(percent);

			// Thresholds are checked from the highest (index 5, EXC) down to index 1 (C); a score
			// below index 1 gives D, and index 0 is not read here.
			if (m_score >= LivePlayerData.SeqData.ScoreRankThreshold[5]) {
				data.ScoreRank = CsyResultData.eRank.EXC;
			} else if (m_score >= LivePlayerData.SeqData.ScoreRankThreshold[4]) {
				data.ScoreRank = CsyResultData.eRank.S;
			} else if (m_score >= LivePlayerData.SeqData.ScoreRankThreshold[3]) {
				data.ScoreRank = CsyResultData.eRank.A;
			} else if (m_score >= LivePlayerData.SeqData.ScoreRankThreshold[2]) {
				data.ScoreRank = CsyResultData.eRank.B;
			} else if (m_score >= LivePlayerData.SeqData.ScoreRankThreshold[1]) {
				data.ScoreRank = CsyResultData.eRank.C;
			} else {
				data.ScoreRank = CsyResultData.eRank.D;
			}

			data.RemainingHpPercent = (m_hp/m_hpMax);

			data.CalcTotalRank();
		}

		/// <summary>
		/// Deck power * 0.1 * rating * type * combo * appeal factor, then the skill factor and flat
		/// bonus. For example, 8000 power with every factor at 1 gives 800, and with a 1.2 factor
		/// and a bonus of 50 it gives 1010.
		/// </summary>
		protected float CalcScore(CsyNote note, CsyNoteRating rating)
		{
			float factorRating = rating.ScoreFactor;
			float factorType = note.NoteType.ScoreFactor;
			float power = m_deck.ModifiedPower;

			float val = power*SCORE_ADD_SCALE_PER_SKILL*factorRating*factorType*m_comboFactor*m_appealScoreFactor;
			float result = val*m_scoreSkillBonusFactor[(int)rating.Type] + m_scoreSkillBonus[(int)rating.Type];

			return result;
		}

		/// <summary>
		/// Death is delayed until more than 0.134 s has built up over PLAY frames, about nine
		/// frames at 60 fps, and the reserve is cleared after switching.
		/// </summary>
		protected void CheckDead()
		{
			if (m_deadReserve)
			{
				m_deadReserveCnt += Time.deltaTime;
				if (m_deadReserveCnt > 0.134f)
				{
					SwitchState(eState.DEAD);
					m_deadReserve = false;
				}
			}
		}

		/// <summary>
		/// Tutorials end through EndTutorial instead. In the editor, short movies end by position
		/// and full ones when the notes run out. On devices, short movies end by position or when
		/// the movie ends, and full ones when the movie ends.
		/// </summary>
		protected void CheckEnd()
		{
			if (m_gameSettings.TutorialMode == eTutorialMode.LIVE || m_gameSettings.TutorialMode == eTutorialMode.RHYTHM)
				return ;

			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				if (LivePlayerData.MovieData.IsShort)
				{
					if (m_playbackPos >= LivePlayerData.MovieData.ShortDuration)
					{
						SwitchState(eState.END);
					}
				}
				else if (m_notePlayer.IsNotesFinished)
				{
					SwitchState(eState.END);
				}
			}
			else
			{
				if (LivePlayerData.MovieData.IsShort)
				{
					if (m_playbackPos >= LivePlayerData.MovieData.ShortDuration)
					{
						SwitchState(eState.END);
					}
					else if (m_movieController.IsEnd)
					{
						SwitchState(eState.END);
					}
				}
				else
				{
					if (m_movieController.IsEnd)
					{
						SwitchState(eState.END);
					}
				}
			}
		}

		/// <summary>
		/// Polled every frame from Run in every state, before the action queue and the current
		/// state.
		/// </summary>
		protected virtual void DebugInput()
		{
			DebugInputGame();
			DebugInputPlayback();
			DebugInputSkill();
			DebugInputCall();
			DebugInputCustom(); 
		}

		/// <summary>
		/// V acts as the pad, R starts an appeal, and T toggles the current state's pause according
		/// to the controller's pause flag.
		/// </summary>
		protected void DebugInputGame()
		{
			if (Input.GetKeyDown(KeyCode.V))
			{
				OnPadPress();
			}
			if (Input.GetKeyUp(KeyCode.V))
			{
				OnPadRelease();
			}

			if (Input.GetKeyDown(KeyCode.R))
			{
				AppealStart();
			}

			if (Input.GetKeyDown(KeyCode.T))
			{
				if (m_pause)
				{
					m_currentState.Pause(false);
				}
				else
				{
					m_currentState.Pause(true);
				}
			}
		}

		/// <summary>
		/// Keypad keys play fixed call ids with no delay, subject to CallDisplay.
		/// </summary>
		protected void DebugInputCall()
		{
			if (Input.GetKeyDown(KeyCode.Keypad0))
			{
				FukidashiPlay(67, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad1))
			{
				FukidashiPlay(45, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad2))
			{
				FukidashiPlay(1, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad3))
			{
				FukidashiPlay(2, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad4))
			{
				FukidashiPlay(17, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad5))
			{
				FukidashiPlay(18, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad6))
			{
				FukidashiPlay(19, 0.0f);
			}
			if (Input.GetKeyDown(KeyCode.Keypad7))
			{
				FukidashiPlay(50, 0.0f);
			}
		}

		/// <summary>
		/// Digit keys 1 to 6 toggle the skills in card slots 0 to 5.
		/// </summary>
		protected virtual void DebugInputSkill()
		{
			if (Input.GetKeyDown(KeyCode.Alpha1))
			{
				SkillToggle(0);
			}
			if (Input.GetKeyDown(KeyCode.Alpha2))
			{
				SkillToggle(1);
			}
			if (Input.GetKeyDown(KeyCode.Alpha3))
			{
				SkillToggle(2);
			}
			if (Input.GetKeyDown(KeyCode.Alpha4))
			{
				SkillToggle(3);
			}
			if (Input.GetKeyDown(KeyCode.Alpha5))
			{
				SkillToggle(4);
			}
			if (Input.GetKeyDown(KeyCode.Alpha6))
			{
				SkillToggle(5);
			}
		}

		protected virtual void DebugInputPlayback()
		{
			if (Input.GetKeyDown(KeyCode.I))
			{

				m_playbackPos += 10000;
			}
			if (Input.GetKeyDown(KeyCode.O))
			{
				m_notePlayer.PerfectPlayingNotes(RETRY_NOTE_CLEAR_RANGE);
			}
			if (Input.GetKeyDown(KeyCode.P))
			{
				SetPause(!m_pause);
			}
		}

		/// <summary>
		/// Period and comma force END and DEAD, Y stores a gauge, U adds a large amount of appeal,
		/// G and H deal or heal 100 HP, and J and backslash play sample rating displays.
		/// </summary>
		private void DebugInputCustom()
		{
			if (Input.GetKeyDown(KeyCode.Period))
			{
				SwitchState(eState.END);
			}
			if (Input.GetKeyDown(KeyCode.Comma))
			{
				SwitchState(eState.DEAD);
			}
			if (Input.GetKeyDown(KeyCode.Y))
			{
				AppealSaveIncrease(1);
			}
			if (Input.GetKeyDown(KeyCode.U))
			{
				AppealIncrease(10000);
			}
			if (Input.GetKeyDown(KeyCode.G))
			{
				HpDamage(100);
			}
			if (Input.GetKeyDown(KeyCode.H))
			{
				HpRecover(100);
			}
			if (Input.GetKeyDown(KeyCode.J))
			{
				m_gui.RatingPlay(CsyNoteRating.eType.PERFECT);
			}
			if (Input.GetKeyDown(KeyCode.Backslash))
			{
				m_gui.GetGUIRating().Show(CsyNoteRating.eType.GOOD, CsyNoteRating.eType.PERFECT);
			}
		}
	}
}
