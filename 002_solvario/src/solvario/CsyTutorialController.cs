/*
 * Runs the scripted tutorial for the LIVE and RHYTHM play modes as a linear chain of states driven
 * by the inherited state manager. Init must run first: it sets up the shared game controller for
 * the chosen mode, clones the arrow and touch-icon templates, and loads tutorial text data keyed
 * by state ID. It then registers one nested state object per ID, linking each state to the one
 * added before it. StartTutorial switches to the first ID. From then on each state shows the NPC
 * window in Start and decides completion in Run, from elapsed time or playback position. It
 * advances through NextState at once, on a pad press, or on appeal events forwarded by OnPadPress
 * and OnAppeal. The nested states reach the controller's private fields and helpers directly, so
 * the game controller, window, pad, arrows and icons are shared by every state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using mt;
using prironor.audio;
using prironor.st;
using prironor.ui;
using solvario.gui;
using solvario.rhythm;

namespace solvario {
// チュートリアル制御
public class CsyTutorialController : BelvevexStateManager {

    #region シリアライズ変数
    /// <summary>
    /// Shared by all states: each state's Start sets its message, position and size and shows it,
    /// and the transition between states hides it again.
    /// </summary>
    [SerializeField] protected CsyGUITutorialWindow 		m_tutorialWindow = null;            // チュートリアルウインドウ
    /// <summary>
    /// Only the pad's GameObject is toggled here, to show or hide the press target. Whether the
    /// game itself reacts to pad input is the separate m_gameController.PadEnabled flag.
    /// </summary>
    [SerializeField] protected BelvevexUIButtonAdvanced 			m_pad = null;                       // パッド
    /// <summary>
    /// Template only: Init calls Init on it and then clones it TOUCH_ICON_MAX times. States work
    /// with the clones in m_listTouch, apart from TouchIconPlay, which also indexes the clones.
    /// </summary>
    [SerializeField] protected CsyGUITutorialIcon 			m_touchIcon = null;                 // タッチアイコン
    /// <summary>
    /// Template cloned ARROW_MAX times in Init; states address the clones by index through
    /// ArrowShow and ArrowHide.
    /// </summary>
    [SerializeField] protected CsyGUITutorialArrow          m_arrow = null;                     // 矢印

    /// <summary>
    /// Fallback source, parsed only when TortezaMenuData.TutorialData is empty.
    /// </summary>
    [SerializeField] protected TextAsset 					m_tutorialData = null;              // チュートリアルデータ(ローカルコピー)
    /// <summary>
    /// Played, paused and stopped under the handle m_bgmId by the Music helpers; play states start
    /// it when the player first presses the pad.
    /// </summary>
    [SerializeField] protected AudioClip 					m_bgmClip = null;                   // チュートリアルBGM
    /// <summary>
    /// Init picks one of these two charts according to m_mode and assigns it to the fresh
    /// CsySeqData.
    /// </summary>
    [SerializeField] protected TextAsset                    m_noteDataLive = null;              // チュートリアル用のlive譜面(live)
    [SerializeField] protected TextAsset                    m_noteDataRhythm = null;            // チュートリアル用のlive譜面(rhythm)
	[SerializeField] protected Texture2D                    m_texTitleLive = null;              // チュートリアル用タイトル(live)
	[SerializeField] protected Texture2D                    m_texTitleRhythm = null;            // チュートリアル用タイトル(rhythm)
    #endregion

    #region メンバ変数
    /// <summary>
    /// Set by Init. It chooses the chart, the game settings, the state sequence Init registers, and
    /// the first ID StartTutorial switches to.
    /// </summary>
    private eTutorialMode                                   m_mode;                             // チュートリアルモード
    /// <summary>
    /// Keyed by tutorial ID. AddState looks up each hard-coded ID here, and a state whose ID has no
    /// entry is not registered.
    /// </summary>
    private Dictionary<int, CsyTutorialData> 				m_dictData = null;                  // チュートリアルデータ
    /// <summary>
    /// Starts at 0, so the first registered state is chained from key 0 both in m_dictNextStateID
    /// and in SetTransition.
    /// </summary>
    private int                                             m_lastAddedStateId = 0;             // 最後に追加したステートのID（遷移用）
    /// <summary>
    /// Filled by AddState with previous→new pairs. In LIVE mode it holds 0→10010, 10010→10020 …
    /// 10170→10180, and the last state has no key, so NextState stops there.
    /// </summary>
    private Dictionary<int, int>	    		            m_dictNextStateID = new Dictionary<int, int>();    // ステートごとの次ステートIDの辞書
    /// <summary>
    /// Pool of ARROW_MAX clones; valid indices are 0 to 5, and any other index makes the list
    /// indexer throw.
    /// </summary>
    private List<CsyGUITutorialArrow>                       m_listArrow = new List<CsyGUITutorialArrow>();     // 矢印のリスト
    /// <summary>
    /// Pool of TOUCH_ICON_MAX clones; valid indices are 0 and 1.
    /// </summary>
    private List<CsyGUITutorialIcon> 			            m_listTouch = new List<CsyGUITutorialIcon>();      // タッチアイコン

    private CsyGameControllerBase 							m_gameController = null;            // ゲームコントローラー
    /// <summary>
    /// A single instance reused for every transition SetTransition registers. It must exist before
    /// the first AddState call.
    /// </summary>
    private CsyTransitionWaitGUIEnd 						m_transitionDefaultGUIEnd = null;   // チュートリアル画面終了用

    /// <summary>
    /// Audio handle passed to every BelvevexAudioManager call here; StartTutorial resets it to 0.
    /// </summary>
    private int                                             m_bgmId = 0;                        // BGM ID

    /// <summary>
    /// Cache for Instance, cleared by OnDestroy.
    /// </summary>
    private static CsyTutorialController					s_instance = null;                  // シングルトンインスタンス
    #endregion

    #region 定数
    /// <summary>
    /// E2 uses all six arrows at once, one per color button.
    /// </summary>
    private const int                                       ARROW_MAX = 6;                      // 矢印の最大表示数
    private const int                                       TOUCH_ICON_MAX = 2;                 // タッチアイコンの最大表示数
    /// <summary>
    /// Seconds after which a time-based state (PlaybackEnd 0) completes; the base state constructor
    /// copies it into WaitTime.
    /// </summary>
    private const float                                     DEFAULT_WAIT_TIME = 1.0f;           // ステート単体時の完了検出時間(デフォルト)
    #endregion

    #region プロパティ
    // シングルトンインスタンス
    public static CsyTutorialController Instance {
        // Searches the scene only while the cache is empty. It returns null when no controller
        // exists, so callers outside the tutorial must check for null.
        get {
            if(s_instance == null) {
                s_instance = FindObjectOfType<CsyTutorialController>();
                if(s_instance == null) {
                    // Not an error
                    // No instance is available in game scene
                }
            }
            return s_instance;
        }
    }
    #endregion

    #region パブリック関数
    // Destroy時呼び出し
    public void OnDestroy() {
        // Clearing the cache lets the next Instance access search the scene again instead of
        // holding a destroyed object.
        s_instance = null;
    }

    // 初期化
    public void Init( eTutorialMode mode ) {
        // Stored before the branches below, because it also selects the state sequence later in
        // Init and the entry ID in StartTutorial.
        m_mode = mode;

        m_tutorialWindow.Init();
        m_touchIcon.Init();

        // Every state reaches the game through this reference, so it must be set before any state
        // is added or started.
        m_gameController = CsyGameControllerBase.Instance;
        // A new sequence object replaces any earlier one; the mode branches below fill in its
        // chart and title texture.
        m_gameController.LivePlayerData.SeqData = new CsySeqData();

        if( m_mode == eTutorialMode.LIVE ) {
            m_gameController.LivePlayerData.SeqData.NoteAsset = m_noteDataLive;
			m_gameController.LivePlayerData.SeqData.TitleTextureName = m_texTitleLive;
            // Death is turned off so the tutorial cannot end early; A5 enables damage for one
            // section and then restores HP.
            m_gameController.DeathDisabled = true;
            m_gameController.GameSettings.IconDesignLive = 0;
        } else
        if( m_mode == eTutorialMode.RHYTHM ) {
            m_gameController.LivePlayerData.SeqData.NoteAsset = m_noteDataRhythm;
			m_gameController.LivePlayerData.SeqData.TitleTextureName = m_texTitleRhythm;
            m_gameController.DeathDisabled = true;
            // Rhythm mode also fixes the GUI pattern and note direction. E2 to E12 locate buttons
            // and the pad through this GUI, so it has to match.
            m_gameController.GameSettings.GUIPattern = 3;
            m_gameController.GameSettings.NoteDirection = CsyGameSettings.eNoteDirection.LEFT;
            m_gameController.GameSettings.IconDesignRhythm = 0;
        }

        // 矢印の複製
        for(int i = 0; i < ARROW_MAX; ++i) {
            var arrow = GameObject.Instantiate<CsyGUITutorialArrow>( m_arrow );
            arrow.transform.SetParent( this.transform, false );
            arrow.Init();
            m_listArrow.Add( arrow );
        }

        // タッチアイコンの複製
        for(int i = 0; i < TOUCH_ICON_MAX; ++i) {
            var icon = GameObject.Instantiate<CsyGUITutorialIcon>( m_touchIcon );
            icon.transform.SetParent( this.transform, false );
            icon.Init();
            m_listTouch.Add( icon );
        }

        // チュートリアルデータ取得
        if(TortezaMenuData.TutorialData.Count != 0) {
            m_dictData = TortezaMenuData.TutorialData;
        } else if( m_tutorialData != null ) {
            // HINT: 通信前のデバッグの時かPATH:GAMEからの起動時はここに来る
            Debug.Log( "No Tutorial data : parsing from local copy" );
            m_dictData = CsyTutorialData.ParseToDict( m_tutorialData.text );
        }
        // The list is only used for its count, which sizes the state manager.
        var listTutorialDataMaster = m_dictData.Values.ToList();

        // チュートリアルステート初期化
        base.Init( listTutorialDataMaster.Count );

        // チュートリアル共通パラメータ設定
        // チュートリアル・ウインドウの退場演出終了待ち
        m_transitionDefaultGUIEnd = new CsyTutorialController.CsyTransitionWaitGUIEnd( m_tutorialWindow );

        // チュートリアル構築
        m_lastAddedStateId = 0;

        // HINT : チュートリアルステートの追加 絶対番号(10010)はエディタ上で定義されたものに対応する。取扱い注意..
        if( mode == eTutorialMode.LIVE ) {
            // Each ID must exist in m_dictData. If 10020 were missing, AddState would return early
            // and the chain would link 10010 straight to 10030, skipping that step.
            this.AddState( new CsyTutorialStateA1(), 10010 );
            this.AddState( new CsyTutorialStateA2(), 10020 );
            this.AddState( new CsyTutorialStateA3(), 10030 );
            this.AddState( new CsyTutorialStateA4(), 10040 );
            this.AddState( new CsyTutorialStateA5(), 10050 );
            this.AddState( new CsyTutorialStateA6(), 10060 );
            this.AddState( new CsyTutorialStateA7(), 10070 );
            this.AddState( new CsyTutorialStateA8(), 10080 );
            this.AddState( new CsyTutorialStateA9(), 10090 );
            this.AddState( new CsyTutorialStateA10(), 10100 );
            this.AddState( new CsyTutorialStateA11(), 10110 );
            this.AddState( new CsyTutorialStateA12(), 10120 );
            this.AddState( new CsyTutorialStateA13(), 10130 );
            this.AddState( new CsyTutorialStateA14(), 10140 );
            this.AddState( new CsyTutorialStateA15(), 10150 );
            this.AddState( new CsyTutorialStateA16(), 10160 );
            this.AddState( new CsyTutorialStateA17(), 10170 );
            this.AddState( new CsyTutorialStateA18(), 10180 );
        } else
        if( mode == eTutorialMode.RHYTHM ) {
            this.AddState( new CsyTutorialStateE1(), 50010 );
            this.AddState( new CsyTutorialStateE2(), 50020 );
            this.AddState( new CsyTutorialStateE3(), 50030 );
            this.AddState( new CsyTutorialStateE4(), 50040 );
            this.AddState( new CsyTutorialStateE5(), 50050 );
            this.AddState( new CsyTutorialStateE6(), 50060 );
            this.AddState( new CsyTutorialStateE7(), 50070 );
            this.AddState( new CsyTutorialStateE8(), 50080 );
            this.AddState( new CsyTutorialStateE9(), 50090 );
            this.AddState( new CsyTutorialStateE10(), 50100 );
            this.AddState( new CsyTutorialStateE11(), 50110 );
            this.AddState( new CsyTutorialStateE12(), 50120 );
            this.AddState( new CsyTutorialStateE13(), 50130 );
        } else {
            // An unrecognised mode registers no states, so StartTutorial later switches to
            // nothing.
            Debug.LogWarning( "Illegal tutorial mode : " + mode );
        }

        // タッチ・ヘルプ非表示
        m_gameController.TouchHelpEnabled = false;
    }

    // チュートリアル開始
    public void StartTutorial() {
        // Call only after Init. It turns off pad, damage, appeal and both skill types, and the
        // individual states turn them on again as each lesson needs them.
        Debug.Log( "Start Tutorial" );

        // 初期化
        m_bgmId = 0;

        // HINT : デバッグ用フラグ初期化
        m_gameController.PadEnabled = false;
        m_gameController.DamageEnabled = false;
        m_gameController.AppealEnabled = false;
        m_gameController.CardSkillEnabled = false;
        m_gameController.LeaderSkillEnabled = false;

        // チュートリアルモードでスイッチ
        if( m_mode == eTutorialMode.LIVE ) {
            // Each entry ID must match the first AddState ID of the same mode in Init.
            this.SwitchState( 10010 );
        } else
        if( m_mode == eTutorialMode.RHYTHM ) {
            this.SwitchState( 50010 );
        }
    }

    // 次のステートへ遷移
    public void NextState() {
        // Guard for calls before StartTutorial or from the debug key when no state is active.
        if(this.CurrentState == null) {
            Debug.Log( "No current state" );
            return;
        }

        // Looks up the successor that AddState recorded. The final state has no entry, so
        // advancing from it only logs.
        if(m_dictNextStateID.ContainsKey( this.CurrentState.ID )) {
            var nextId = m_dictNextStateID[this.CurrentState.ID];
            this.SwitchState( nextId );
        } else {
            Debug.Log( "No Next State" );
        }
    }

    // ポーズ
    public void SetPause( bool pause ) {
        // Pauses or resumes every pooled icon, every arrow and the BGM together.
        for(int i = 0; i < m_listTouch.Count; ++i) {
            m_listTouch[i].SetPause( pause );
        }

        for(int i = 0; i < m_listArrow.Count; ++i) {
            m_listArrow[i].SetPause( pause );
        }

        // Resuming goes through Play2D with the handle only, so a clip that MusicPlay never
        // started has nothing to resume.
        this.MusicPause( pause );
    }

    // チュートリアルステート追加
    public void AddState( CsyTutorialState newState, int id ) {
        // Looks up data by the given id and registers the state under data.ID. It then chains the
        // state from m_lastAddedStateId and makes it the new chain tail.
        CsyTutorialData data = null;
        if(m_dictData.ContainsKey( id )) {
            data = m_dictData[id];
        }
        if(data == null) {
            Debug.LogWarning( "No tutorial data with id: " + id );
            return;
        }

        newState.SetController( this );
        // ID and data come from the tutorial data entry, and the chain below uses data.ID rather
        // than the id argument.
        newState.ID = data.ID;
        newState.TutorialData = data;
        base.AddState( data.ID, newState );

        // 直前に追加したステートからの遷移を登録
        m_dictNextStateID.Add( m_lastAddedStateId, newState.ID );
        // Every link uses the shared GUI-end transition, so moving between any two states first
        // waits for the window to close.
        this.SetTransition( m_lastAddedStateId, newState.ID, m_transitionDefaultGUIEnd );
        // The next AddState will link from this state, which keeps registration order equal to
        // play order.
        m_lastAddedStateId = newState.ID;
    }

    // パッド押下イベント
    public void OnPadPress() {
        // Casts to CsyTutorialState, so every registered state must derive from it or the cast
        // throws.
        if(this.CurrentState != null) {
            ((CsyTutorialState)this.CurrentState).OnPadDown();
        }
    }

    // アピール・イベント
    public void OnAppeal() {
        // Routed to the active state; only E10 and E11 react, by advancing.
        if(this.CurrentState != null) {
            ((CsyTutorialState)this.CurrentState).OnAppeal();
        }
    }
    #endregion

    #region 内部関数
    // 更新
    protected override void Run() {
        // The base manager runs its update first, then the development keys below are polled each
        // frame.
        base.Run();
        DebugInput();
    }

    // ゲームのチュートリアル用ポーズ
    protected void SetGameTutPause( bool pause ) {
        if(m_gameController != null) {
            // Silently does nothing before Init has set m_gameController.
            m_gameController.SetTutorialPause( pause );
        }
    }

    // BGM再生
    protected void MusicPlay() {
        BelvevexAudioManager.Play2D( m_bgmClip, m_bgmId, true );
    }

    // BGM停止
    protected void MusicStop() {
        BelvevexAudioManager.Stop2D( m_bgmId );
    }

    // BGMポーズ
    protected void MusicPause( bool pause ) {
        // Pausing keeps the handle, and resuming restarts it through Play2D with the same handle.
        if(pause) {
            BelvevexAudioManager.Pause2D( m_bgmId );
        } else {
            BelvevexAudioManager.Play2D( m_bgmId );
        }
    }

    // タッチアイコンのアニメーション再生
    protected void TouchIconPlay( CsyGUITutorialIcon.eAnim anim ) {
        // Shortcut for touch icon 0, which the demo states use.
        TouchIconPlay( 0, anim );
    }

    // タッチアイコンのアニメーション再生(番号指定)
    protected void TouchIconPlay( int idx, CsyGUITutorialIcon.eAnim anim ) {
        // idx must be 0 or 1 (TOUCH_ICON_MAX clones).
        m_listTouch[idx].Play( anim );
    }

    // タッチアイコン表示(ワールド座標)
    protected void TouchIconShow( int idx, Vector3 pos ) {
        // Converts a world position to this controller's local space and flattens z. A target at
        // world (5,2,3) under a controller at world (5,0,0) with unit scale becomes local (0,2,0).
        pos = this.transform.InverseTransformPoint( pos );
        pos.z = 0.0f;
        m_listTouch[idx].transform.localPosition = pos;
        m_listTouch[idx].Show();
    }

    // タッチアイコン非表示
    protected void TouchIconHide( int idx ) {
        m_listTouch[idx].Hide();
    }

    // 矢印取得
    protected CsyGUITutorialArrow GetArrow( int i ) {
        return m_listArrow[i];
    }

    // 矢印表示(ワールド座標)
    protected void ArrowShow( int i, Vector3 pos ) {
        pos = this.transform.InverseTransformPoint( pos );
        pos.z = 0.0f;
        m_listArrow[i].transform.localPosition = pos;
        m_listArrow[i].Show();
    }

    // 矢印表示(ローカル座標)
    protected void ArrowShow( int i, Vector2 pos ) {
        // Takes coordinates already in this controller's local space, for example (0,60) in A5,
        // without conversion.
        m_listArrow[i].transform.localPosition = pos;
        m_listArrow[i].Show();
    }

    // 矢印表示(対象からのオフセット)
    protected void ArrowShow( int i, Transform target, Vector3 offset ) {
        // With a null target the arrow sits at the offset from the controller origin. A4 passes
        // null with (0,-60,0), which places arrow 0 at local (0,-60).
        Vector3 pos = Vector3.zero;
        if(target != null) {
            pos = this.transform.InverseTransformPoint( target.position );
            pos.z = 0.0f;
        }
        m_listArrow[i].transform.localPosition = pos + offset;
        m_listArrow[i].Show();
    }

    // 矢印非表示
    protected void ArrowHide( int idx ) {
        m_listArrow[idx].Hide();
    }

    // デバッグ入力
    private void DebugInput() {
        // Development keys: Return advances, 7 plays the BGM, 8 pauses it, 9 resumes it and 0
        // stops it.
        if(Input.GetKeyDown( KeyCode.Return )) {
            NextState();
        }
        if(Input.GetKeyDown( KeyCode.Alpha7 )) {
            MusicPlay();
        }
        if(Input.GetKeyDown( KeyCode.Alpha8 )) {
            MusicPause( true );
        }
        if(Input.GetKeyDown( KeyCode.Alpha9 )) {
            MusicPause( false );
        }
        if(Input.GetKeyDown( KeyCode.Alpha0 )) {
            MusicStop();
        }
    }
    #endregion

    #region モード別のパラメータ
    /// <summary>
    /// Default NPC window position for LIVE states, in the window's own coordinates; the Rhythm
    /// base classes replace it with the RHYTHM value.
    /// </summary>
    private static readonly Vector3 DEFAULT_WINDOW_POS_LIVE = new Vector3( 0, 240, 0 );
    private static readonly Vector3 DEFAULT_WINDOW_POS_RHYTHM = new Vector3( 0, 300, 0 );
    /// <summary>
    /// A Vector2 stored in a Vector3 field gets z = 0; the state constructor assigns it back to a
    /// Vector2, giving (550,300).
    /// </summary>
    private static readonly Vector3 DEFAULT_WINDOW_SIZE = new Vector2( 550, 300 );
    #endregion

    #region 入れ子

    // チュートリアル ステート
    public class CsyTutorialState : ImtState {
        /// <summary>
        /// Set by AddState through SetController before the state can run; every method below
        /// dereferences it.
        /// </summary>
        protected CsyTutorialController 			m_controller = null;                // チュートリアル制御
        /// <summary>
        /// Summed from Time.deltaTime in Run. It drives WaitTime completion and the A16 and E12
        /// timelines.
        /// </summary>
        protected float 						    m_timeElapsed = 0.0f;	            // 経過時間（1秒経過で完了）
        /// <summary>
        /// Set once by Done. It makes Done idempotent and lets a later pad press advance the chain.
        /// </summary>
        protected bool 								m_done = false;                     // 完了したか

        public System.Enum Type { get; set; }											// チュートリアル ステート Type       [Import]
        public int ID { get; set; }														// チュートリアル ステート ID         [Import]
        public CsyTutorialData TutorialData { get; set; }                               // チュートリアル・データ             [Import]

        public bool PauseOnStart { get; set; }                                          // ゲーム開始時からポーズするか
        public bool ShowWindowOnStart { get; set; }                                     // NPCチュートリアルウインドウ表示する 」
        /// <summary>
        /// Starts from the mode default and is replaced in Start by a non-zero WindowPos from the
        /// tutorial data.
        /// </summary>
        public Vector3 WindowPos { get; set; }                                          // NPCチュートリアルウインドウ表示位置
        public Vector2 WindowSize { get; set; }                                         // NPCチュートリアルウインドウ表示サイズ
        /// <summary>
        /// Time-based completion delay in seconds, used by Run only when PlaybackEnd is 0. Play
        /// states use it instead as the delay before the pad appears.
        /// </summary>
        public float WaitTime { get; set; }                                             // ステート単体時の完了検出時間
        /// <summary>
        /// Playback position to seek to in Start; 0 means keep the current position.
        /// </summary>
        public int PlaybackStart { get; set; }                                          // ライブ再生開始位置
        /// <summary>
        /// Playback position that completes the state; 0 switches Run to time-based completion.
        /// </summary>
        public int PlaybackEnd { get; set; }                                            // ライブ再生終了位置
        public bool HideRatingCombo { get; set; }                                       // ステート開始時にコンボ・レーティングを非表示にするか

        /// <summary>
        /// Base defaults. Subclass constructors run after this one and override individual values,
        /// for example A5 turns PauseOnStart off.
        /// </summary>
        public CsyTutorialState() {
            this.PauseOnStart = true;
            this.HideRatingCombo = true;
            this.WindowPos = CsyTutorialController.DEFAULT_WINDOW_POS_LIVE;
            this.WindowSize = CsyTutorialController.DEFAULT_WINDOW_SIZE;
            this.WaitTime = CsyTutorialController.DEFAULT_WAIT_TIME;
        }

        // コントローラー設定
        public void SetController( CsyTutorialController controller ) {
            m_controller = controller;
        }

        // 開始
        public virtual void Start() {
            // Entry hook called when the manager switches to this state: it hides score feedback,
            // shows the window, applies pause and seek, then stops the combo.
            Debug.Log( "Start : " + this.TutorialData.Name + " " + TutorialData.AdvMethod );

            // Combo, rating and score bonus are hidden at once unless a state opts out, as A4
            // does.
            if(HideRatingCombo) {
                m_controller.m_gameController.GetGUIGameBase().GetGUICombo().HideFast();
                m_controller.m_gameController.GetGUIGameBase().GetGUIRating().HideFast();
                m_controller.m_gameController.GetGUIGameBase().GetGUIScore().HidePlus();
            }

            // Zero values in the data mean "use the state's own default". A data WindowPos of
            // (0,240,0) therefore overrides it, while (0,0,0) leaves it unchanged.
            if( this.TutorialData != null ) {
                m_controller.m_tutorialWindow.SetMessage( this.TutorialData.Message );
                if( this.TutorialData.WindowPos != Vector3.zero ) {
                    this.WindowPos = this.TutorialData.WindowPos;
                }
                if( this.TutorialData.WindowSize != Vector2.zero ) {
                    this.WindowSize = this.TutorialData.WindowSize;
                }
            }

            // NPCガイド・ウインドウ表示
            m_controller.m_tutorialWindow.SetPos( this.WindowPos );
            // A zero size skips SetSize, so the window keeps whatever size it last had.
            if( this.WindowSize != Vector2.zero ) {
                m_controller.m_tutorialWindow.SetSize( this.WindowSize.x, this.WindowSize.y );
            }
            m_controller.m_tutorialWindow.Show();

            // HINT : ゲームを一時停止
            if( PauseOnStart ) {
                // Both branches set the pause explicitly, so a pause left by the previous state is
                // cleared when PauseOnStart is false.
                m_controller.SetGameTutPause( true );
            } else {
                m_controller.SetGameTutPause( false );
            }

            // ゲームの開始位置を指定
            if( this.PlaybackStart != 0 ) {
                // Seeking happens before ComboStop, so the combo is reset at the new position.
                m_controller.m_gameController.PlaybackPos = this.PlaybackStart;
            }

            // コンボ停止
            m_controller.m_gameController.ComboStop();
        }

        // 更新
        public virtual void Run() {
            // Completion is checked every frame. Done guards itself, so repeated calls after
            // completion have no effect.
            m_timeElapsed += Time.deltaTime;

            // HINT : 再生位置 or 経過時間で終了タイミングを通達
            if( PlaybackEnd == 0 ) {
                // 経過時間が経過したら完了をステートへ通達
                if( m_timeElapsed >= WaitTime ) {
                    // Time-based path: with the default WaitTime of 1.0, Done fires on the first
                    // frame at or after 1 s.
                    Done();
                }
            } else {
                // Playback path: A2 with PlaybackEnd 7000 completes on the first frame at or past
                // 7000.
                if( m_controller.m_gameController.PlaybackPos >= PlaybackEnd ) {
                    Done();
                }
            }
        }

        // 終了
        public virtual void End() {
            // HINT : ポーズ中なら終了時にポーズ解除する
			if( PauseOnStart ) {
				// Releases only the pause that Start applied; states with PauseOnStart false leave
				// the pause as they found it.
				m_controller.SetGameTutPause( false );
			}

			// HINT : タッチ無効化しパッド非表示化
            m_controller.m_pad.gameObject.SetActive( false );
            // Hides the touch sign along with the pad, so neither carries over into the next
            // state.
            m_controller.m_tutorialWindow.TouchSignHide();
        }

        // パッド・プッシュイベント
        public virtual void OnPadDown() {
            // HINT : 完了ステートは次へ進む
            if(m_done) {
                // A press before completion is ignored, and a press after completion moves to the
                // successor.
                m_controller.NextState();
            }
        }

		// アピール・イベント
		public virtual void OnAppeal() {
		}

        // 完了
        protected virtual void Done() {
            // Both Run paths keep calling Done after completion, so this guard stops the branches
            // below from repeating.
            if( m_done ) {
                return;
            }

            // チュートリアル・ステートが終了した時点でのデバッグ
            Debug.Log( "DONE" );

			// TOUCH freezes the game, waits for the pad, and OnPadDown then advances. AUTO advances
			// right away. Any other value just marks the state done.
			if( TutorialData.AdvMethod == eAdvMethod.TOUCH ) {
				// HINT : ポーズしパッドを有効にしてクリックで次へ
				m_controller.SetGameTutPause( true );
				// TOUCH: the game is frozen and the pad is shown, and the next press reaches
				// OnPadDown, which calls NextState because m_done is true by then.
				m_controller.m_pad.gameObject.SetActive( true );
                m_controller.m_tutorialWindow.TouchSignShow();
            }
            else
            if( TutorialData.AdvMethod == eAdvMethod.AUTO ) {
				// HINT : そのまま次へ
				m_controller.NextState();
            }

            // Set after the branches. On the AUTO path NextState has already been called by this
            // point.
            m_done = true;
        }
    }

    // チュートリアル プレイ・ステート
    public class CsyTutorialStatePlay : CsyTutorialState {
        /// <summary>
        /// PRE_READY waits WaitTime, READY shows the pad and waits for a press, PLAY runs the chart
        /// until PlaybackEnd, and DONE follows Done.
        /// </summary>
        protected enum eState {
            PRE_READY,  // プレィ前
            READY,      // プレィ準備中
            PLAY,       // プレィ中
            DONE,       // プレィ終了
        }

        protected eState m_state;   // プレィ状態

        public CsyTutorialStatePlay() {
            // Here WaitTime is the delay before the pad appears, not a completion time.
            this.WaitTime = 1.0f;
        }

        // 開始
        public override void Start() {
            // The base Start pauses and seeks first, then the state machine begins in PRE_READY.
            base.Start();
            m_state = eState.PRE_READY;
        }

        // 更新
        public override void Run() {
            // base.Run is not called, so completion depends only on PlaybackEnd in the PLAY state.
            m_timeElapsed += Time.deltaTime;

            if(m_state == eState.PRE_READY) {
                // HINT : WaitTime経過後にタッチ受付状態になる
                if( m_timeElapsed >= WaitTime ) {
                    // With WaitTime 1.0, the pad and touch sign appear about 1 s after the state
                    // starts.
                    ReadyStart();
                }
            } else
            if(m_state == eState.READY) {
                // HINT : パッド操作待ち
            } else
            if(m_state == eState.PLAY) {
                // HINT : プレイ中
                if(m_controller.m_gameController.PlaybackPos >= PlaybackEnd) {
                    // PlaybackEnd has to be set, because with 0 the first PLAY frame would already
                    // satisfy this test.
                    Done();
                }
            }
        }

        // パッド押下イベント
        public override void OnPadDown() {
            // HINT : プレィ準備中なら準備開始へ
            if( m_state == eState.READY ) {
                // The first press in READY starts play; presses in other phases fall through to
                // the base, which only advances after Done.
                PlayStart();
            } else {
                base.OnPadDown();
            }
        }

        // プレィ準備開始
        protected virtual void ReadyStart() {
            // Shows the press target while the game stays paused from Start.
            m_controller.m_tutorialWindow.TouchSignShow();
            m_controller.m_pad.gameObject.SetActive( true );
            m_state = eState.READY;
        }

        // プレィ開始
        protected virtual void PlayStart() {
            // Hides the press target and hands input to the game, then unpauses and starts the
            // BGM, so the player now plays the chart.
            m_controller.m_tutorialWindow.TouchSignHide();
            m_controller.m_pad.gameObject.SetActive( false );
            m_controller.m_gameController.PadEnabled = true;

            m_controller.SetGameTutPause( false );
            m_controller.MusicPlay();
            m_state = eState.PLAY;
        }

        // 完了
        protected override void Done() {
            // Repeated Done calls from PLAY frames stop here, so the BGM is stopped only once.
            if( m_done ) {
                return;
            }

            // The base may already call NextState here (AUTO data) before the phase becomes DONE.
            base.Done();

            // DONE routes later pad presses to the base OnPadDown, which advances.
            m_state = eState.DONE;
            m_controller.MusicStop();
        }

        // 終了
        public override void End() {
            // Game pad input is disabled again and the BGM is stopped, even if the state is left
            // before finishing.
            base.End();

            m_controller.m_gameController.PadEnabled = false;
            m_controller.MusicStop();
        }
    }

    /// <summary>
    /// Demo state: the game auto-plays without pausing while touch icon 0 mimics the player's
    /// input, and completion comes from the base Run.
    /// </summary>
    public class CsyTutorialStateDemo : CsyTutorialState {

        public CsyTutorialStateDemo() :
        base() {
            // 5 s applies only when PlaybackEnd is 0; every demo subclass shown sets a
            // PlaybackEnd.
            this.PauseOnStart = false;
            this.WaitTime = 5.0f;   
        }

        /// <summary>
        /// Index of the next cue in a subclass timeline; TouchPlay advances it so each cue fires
        /// once.
        /// </summary>
        protected int m_touchPlayCount;

        public override void Start() {
            // The icon is shown after the base Start, and autoplay with the pad off makes the
            // chart play itself.
            base.Start();
            m_controller.m_listTouch[0].Show();
            // Autoplay is undone both in Done and in End, so it is cleared even if the state is
            // left before completing.
            m_controller.m_gameController.SetAutoPlay( true );	// オートプレイにしておく
            m_controller.m_gameController.PadEnabled = false;

            m_touchPlayCount = 0;
        }

        public override void End() {
            base.End();

            // Repeats the cleanup from Done for the case where End comes first.
            m_controller.m_listTouch[0].Hide();
            m_controller.m_gameController.SetAutoPlay( false );
        }

        // 完了
        protected override void Done() {
            if( m_done ) {
                return;
            }

            base.Done();

            // Cleanup happens right after the base Done, which may already have advanced the chain
            // on AUTO data.
            m_controller.m_listTouch[0].Hide();
            m_controller.m_gameController.SetAutoPlay( false );
        }

        // アニメーション
        protected virtual void TouchPlay( CsyGUITutorialIcon.eAnim anim ) {
            // Plays on icon 0 and advances the cue index.
            m_controller.TouchIconPlay( anim );
            m_touchPlayCount++;
        }
    }

	// ライブ ステートA1
	public class CsyTutorialStateA1 : CsyTutorialState {
		/// <summary>
		/// Uses all defaults: shows the message, pauses, and completes 1 s after starting.
		/// </summary>
		public CsyTutorialStateA1() {
		}
	}

	// ライブ ステートA2
	public class CsyTutorialStateA2 : CsyTutorialStateDemo {
		public CsyTutorialStateA2() : base() {
			// No seek, so playback continues from its current position and the state ends at 7000.
			this.PlaybackEnd = 7000;
		}

		// 更新
		public override void Run() {
			base.Run();

			// Three taps cued 2000 apart. At count 0 the first fires at or after 1950 and sets
			// count 1, which then waits for 3950, and count 2 waits for 5950.
			if( m_touchPlayCount == 0 ) {
				if( m_controller.m_gameController.PlaybackPos >= 1950.0f ) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			} else
			if( m_touchPlayCount == 1 ) {
				if( m_controller.m_gameController.PlaybackPos >= 3950.0f ) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			} else
			if( m_touchPlayCount == 2 ) {
				if( m_controller.m_gameController.PlaybackPos >= 5950.0f ) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			}
        }
    }

	// ライブ ステートA3
	public class CsyTutorialStateA3 : CsyTutorialStatePlay {
		public CsyTutorialStateA3() {
			// Play section: seeks to 8000, waits for the pad, then lets the player play until
			// 15000.
			this.PlaybackStart = 8000;
			this.PlaybackEnd = 15000;
        }
    }

	// ライブ ステートA4
	public class CsyTutorialStateA4 : CsyTutorialState {
		public CsyTutorialStateA4() {
            // Keeps combo and rating visible while the arrow points below the window.
            this.HideRatingCombo = false;
        }

        public override void Start() {
            base.Start();

            // HINT : 順番の矢印表示
            m_controller.ArrowShow( 0, null, new Vector3( 0f, -60f, 0f ) );
        }

        public override void End() {
            base.End();
            m_controller.ArrowHide( 0 );
        }
    }

	// ライブ ステートA5
	public class CsyTutorialStateA5 : CsyTutorialState {
		public CsyTutorialStateA5() {
			// The player sees the chart run from 16000 to 20000 without pausing and without input.
			this.PlaybackStart = 16000;
			this.PlaybackEnd = 20000;

			this.PauseOnStart = false;
		}

		// 開始
		public override void Start() {
			base.Start();

			m_controller.m_gameController.PadEnabled = false;
			// Damage is enabled while the pad is off, and each hit deals a fixed half of deck HP.
			// With ModifiedHp 1000, DamageBase is 500.
			m_controller.m_gameController.DamageEnabled = true;

            // HINT : ダメージの固定値を算出しておく
            m_controller.m_gameController.LivePlayerData.SeqData.DamageBase = m_controller.m_gameController.LivePlayerData.Deck.ModifiedHp * 0.5f;

            // HINT : 矢印表示
            m_controller.ArrowShow( 0, new Vector2( 0, 60 ) );
        }

		// 終了
		public override void End() {
			base.End();

			m_controller.m_gameController.PadEnabled = true;
			m_controller.m_gameController.DamageEnabled = false;
			// Returns pad input, turns damage off and refills HP to full, so the demonstration
			// damage has no lasting effect.
			m_controller.m_gameController.HpRecoverPercent( 1.0f );

            // HINT : 矢印非表示
            m_controller.ArrowHide( 0 );
        }
    }

	// ライブ ステートA6
	public class CsyTutorialStateA6 : CsyTutorialStateDemo {
		public CsyTutorialStateA6() : base() {
			// Demonstrates four flicks between 20000 and 28500 while the game auto-plays.
			this.PlaybackStart = 20000;
			this.PlaybackEnd = 28500;
		}

		public override void Start() {
			base.Start();

			// 上スワイプ
			m_controller.m_listTouch[0].Play( CsyGUITutorialIcon.eAnim.FLICK_UP_WAIT );
		}

		// 更新
		public override void Run() {
			base.Run();

			// Each direction has a WAIT pose followed by an ACT cue; WAIT steps raise the counter
			// by hand and ACT steps through TouchPlay. Counts run 0 to 7: up acts at 22000, right
			// waits at 23500 and acts at 24000, and so on to left acting at 28000.
			if( m_touchPlayCount == 0 ) {
				if( m_controller.m_gameController.PlaybackPos >= 22000.0f ) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.FLICK_UP_ACT );
					m_controller.m_listTouch[0].HideOnEnd = true;
				}
			} else
			if(m_touchPlayCount == 1) {
				if( m_controller.m_gameController.PlaybackPos >= 23500.0f ) {
					// 右スワイプ
					m_controller.m_listTouch[0].Play( CsyGUITutorialIcon.eAnim.FLICK_RIGHT_WAIT );
					// Raised by hand because the WAIT animation is played directly on the icon,
					// not through TouchPlay.
					m_touchPlayCount++;
				}
			} else
			if(m_touchPlayCount == 2) {
				if(m_controller.m_gameController.PlaybackPos >= 24000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.FLICK_RIGHT_ACT );
					m_controller.m_listTouch[0].HideOnEnd = true;
				}
			} else
			if(m_touchPlayCount == 3) {
				if(m_controller.m_gameController.PlaybackPos >= 25500.0f) {
					// 下スワイプ
					m_controller.m_listTouch[0].Play( CsyGUITutorialIcon.eAnim.FLICK_DOWN_WAIT );
					m_touchPlayCount++;
				}
			} else
			if(m_touchPlayCount == 4) {
				if( m_controller.m_gameController.PlaybackPos >= 26000.0f ) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.FLICK_DOWN_ACT );
					m_controller.m_listTouch[0].HideOnEnd = true;
				}
			} else
			if(m_touchPlayCount == 5) {
				if( m_controller.m_gameController.PlaybackPos >= 27500.0f ) {
					// 左スワイプ
					m_controller.m_listTouch[0].Play( CsyGUITutorialIcon.eAnim.FLICK_LEFT_WAIT );
					m_touchPlayCount++;
				}
			} else
			if(m_touchPlayCount == 6) {
				if( m_controller.m_gameController.PlaybackPos >= 28000.0f ) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.FLICK_LEFT_ACT );
					m_controller.m_listTouch[0].HideOnEnd = true;
				}
			}
		}
    }

	// ライブ ステートA7
	public class CsyTutorialStateA7 : CsyTutorialStatePlay {
		public CsyTutorialStateA7() {
			this.PlaybackStart = 30000;
			this.PlaybackEnd = 40000;
        }
    }

	// ライブ ステートA8
	public class CsyTutorialStateA8 : CsyTutorialStateDemo {
		/// <summary>
		/// Alternating tap and hold cues from 40000 to 53000.
		/// </summary>
		public CsyTutorialStateA8() : base() {
			this.PlaybackStart = 40000;
			this.PlaybackEnd = 53000;
		}

		public override void Start() {
			base.Start();

			// Calling TouchPlay here sets the counter to 1, so the Run timeline begins at count 1
			// (42000).
			TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT);
		}

		// 更新
		public override void Run() {
			base.Run();

			// Odd counts cue holds and even counts cue taps, every 2000 from 42000 to 52000.
			if(m_touchPlayCount == 1) {
				if(m_controller.m_gameController.PlaybackPos >= 42000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchPlayCount == 2) {
				if(m_controller.m_gameController.PlaybackPos >= 44000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchPlayCount == 3) {
				if(m_controller.m_gameController.PlaybackPos >= 46000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchPlayCount == 4) {
				if(m_controller.m_gameController.PlaybackPos >= 48000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchPlayCount == 5) {
				if(m_controller.m_gameController.PlaybackPos >= 50000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchPlayCount == 6) {
				if(m_controller.m_gameController.PlaybackPos >= 52000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			}
        }
    }

	// ライブ ステートA9
	public class CsyTutorialStateA9 : CsyTutorialStatePlay {
		public CsyTutorialStateA9() {
			this.PlaybackStart = 54000;
			this.PlaybackEnd = 68000;
        }
    }

	// ライブ ステートA10
	public class CsyTutorialStateA10 : CsyTutorialStateDemo {
		public CsyTutorialStateA10() : base() {
			// Hold-and-release pairs: a hold at 70000 and its release at 71500, repeating every
			// 4000 until 82000.
			this.PlaybackStart = 68000;
			this.PlaybackEnd = 82000;
		}

		public override void Start() {
			base.Start();
		}

		// 更新
		public override void Run() {
			base.Run();

			if(m_touchPlayCount == 0) {
				if(m_controller.m_gameController.PlaybackPos >= 70000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchPlayCount == 1) {
				if(m_controller.m_gameController.PlaybackPos >= 71500.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.REMOVE_ACT );
				}
			} else
			if(m_touchPlayCount == 2) {
				if(m_controller.m_gameController.PlaybackPos >= 74000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchPlayCount == 3) {
				if(m_controller.m_gameController.PlaybackPos >= 75500.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.REMOVE_ACT );
				}
			} else
			if(m_touchPlayCount == 4) {
				if(m_controller.m_gameController.PlaybackPos >= 78000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchPlayCount == 5) {
				if(m_controller.m_gameController.PlaybackPos >= 79500.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.REMOVE_ACT );
				}
			}
        }
    }

	// ライブ ステートA11
	public class CsyTutorialStateA11 : CsyTutorialStatePlay {
		public CsyTutorialStateA11() {
			this.PlaybackStart = 82000;
			this.PlaybackEnd = 96000;
        }
    }

	// ライブ ステートA12
	public class CsyTutorialStateA12 : CsyTutorialStateDemo {
		public CsyTutorialStateA12() : base() {
			// Alternating action and tap cues from 96000 to 116000.
			this.PlaybackStart = 96000;
			this.PlaybackEnd = 116000;
		}

		public override void Start() {
			base.Start();

			// 煽りを消す
			m_controller.m_gameController.GetGUIGameBase().GetGUIAction().SetHandVisible( false ); 
			// Shown again after the hand graphic is hidden; the base Start has already shown it
			// once.
			m_controller.m_listTouch[0].Show();
		}

		// 更新
		public override void Run() {
			base.Run();

			if(m_touchPlayCount == 0) {
				if(m_controller.m_gameController.PlaybackPos >= 98000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.ACTION_WAIT );
				}
			} else
			if(m_touchPlayCount == 1) {
				if(m_controller.m_gameController.PlaybackPos >= 101500.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchPlayCount == 2) {
				if(m_controller.m_gameController.PlaybackPos >= 104000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.ACTION_WAIT );
				}
			} else
			if(m_touchPlayCount == 3) {
				if(m_controller.m_gameController.PlaybackPos >= 107500.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchPlayCount == 4) {
				if(m_controller.m_gameController.PlaybackPos >= 110000.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.ACTION_WAIT );
				}
			} else
			if(m_touchPlayCount == 5) {
				if(m_controller.m_gameController.PlaybackPos >= 113500.0f) {
					TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			}
        }

		// 終了
		public override void End() {
			base.End();

			// 煽りを再表示
			m_controller.m_gameController.GetGUIGameBase().GetGUIAction().SetHandVisible( true );
		}
	}

	// ライブ ステートA13
	public class CsyTutorialStateA13 : CsyTutorialStatePlay {
		public CsyTutorialStateA13() {
			this.PlaybackStart = 116000;
			this.PlaybackEnd = 136000;
        }
    }

	// ライブ ステートA14
	public class CsyTutorialStateA14 : CsyTutorialStateDemo {
		public CsyTutorialStateA14() : base() {
			// Demo that only auto-plays from 136000 to 150000 with the icon hidden.
			this.PlaybackStart = 136000;
			this.PlaybackEnd = 150000;
		}

		public override void Start() {
			base.Start();

			// タッチ・インアニメが無いのでHide
			m_controller.m_listTouch[0].HideFast();
		}
	}

	// ライブ ステートA15
	public class CsyTutorialStateA15 : CsyTutorialState {
		/// <summary>
		/// Default paused message state that completes after 1 s.
		/// </summary>
		public CsyTutorialStateA15() {
		}
	}

	// ライブ ステートA16
	public class CsyTutorialStateA16 : CsyTutorialState {
		public CsyTutorialStateA16() {
			// Runs unpaused for 3 s, in which it triggers a skill at 1.0 s and pauses with the
			// window at 1.9 s.
			this.WaitTime = 3.0f;
			this.PauseOnStart = false;
		}

        /// <summary>
        /// Phase of the timeline: 0 before the skill, 1 after the skill, 2 after the window is
        /// shown.
        /// </summary>
        public int m_state = 0;

		/// <summary>
		/// base.Start is not called. The window is neither filled nor shown here, combo hiding,
		/// seek and ComboStop are skipped, and only the data position is taken for later use.
		/// </summary>
		public override void Start() {
			// NPCウインドウの表示位置を変更 ( 左側でカードスキルの発動を煽る )
			if( TutorialData.WindowPos != Vector3.zero ) {
				this.WindowPos = TutorialData.WindowPos;
			}

			// HINT : このステートはゲームを一時停止しない
			m_controller.SetGameTutPause( false );
		}

        // 更新
        public override void Run() {
            // The base Run still applies, so with PlaybackEnd 0 and WaitTime 3.0, Done fires at 3
            // s.
            base.Run();

            // Phase checks run after base.Run, so at 1.0 s the skill fires and at 1.9 s the window
            // opens, both before the 3 s completion.
            if( m_state == 0 ) {
                if( m_timeElapsed >= 1.0f ) {
                    m_state = 1;

					// HINT : カードスキルの演出
					m_controller.m_gameController.GameSettings.SkillActivationDisplayLive = true;
					// Skill display is turned on before toggling skill 0, so its activation effect
					// is shown.
					m_controller.m_gameController.SkillToggle( 0 );
				}
			} else
			if( m_state == 1 ) {
				// The message window appears only now, at the position taken in Start, and the
				// game is paused behind it.
				if( m_timeElapsed >= 1.9f ) {
					m_state = 2;

					// NPCウインドウの表示
					if( this.TutorialData != null ) {
						m_controller.m_tutorialWindow.SetMessage( this.TutorialData.Message );
						m_controller.m_tutorialWindow.SetPos( WindowPos );
						m_controller.m_tutorialWindow.Show();
					}

					// ゲームを一時停止
					m_controller.SetGameTutPause( true );
				}
			}
        }

		// 終了
		public override void End() {
			// Skill 0's GUI object is deactivated so it does not stay on screen into the next
			// state.
			base.End();

			// HINT : スキルを表示停止
			m_controller.m_gameController.GetGUIGameBase().GetSkillGUI( 0 ).gameObject.SetActive( false );
		}
	}

	// ライブ ステートA17
	public class CsyTutorialStateA17 : CsyTutorialState {
		/// <summary>
		/// Points an arrow at the menu button in the default paused message state.
		/// </summary>
		public CsyTutorialStateA17() {
		}

        // 開始
        public override void Start() {
            base.Start();

			// 矢印を表示
			Vector3 pos = m_controller.m_gameController.GetGUIGameBase().GetButtonMenu().transform.position;	// メニューボタン
			m_controller.ArrowShow( 0, pos );
			// Rotated 180° about Z after positioning, so the arrow points in the opposite
			// direction from its default.
			m_controller.GetArrow( 0 ).transform.localRotation = Quaternion.Euler( 0, 0, 180 );
		}

		// 終了
		public override void End() {
			base.End();

			m_controller.ArrowHide( 0 );
		}
    }

    // ライブ ステートA18
    public class CsyTutorialStateA18 : CsyTutorialState {
		/// <summary>
		/// Runs unpaused and completes after 3 s by time, without waiting for the music to end.
		/// </summary>
		public CsyTutorialStateA18() {
			this.WaitTime = 3.0f;
			this.PauseOnStart = false;
        }

		// 完了
		protected override void Done() {
			if( m_done ) {
				return;
			}
			// The base Done is bypassed, so neither TOUCH nor AUTO handling runs. Completion ends
			// the tutorial game directly.
			m_done = true;

            // HINT : BGMの完了を待たずに、強制的にゲーム終了をする
            m_controller.m_gameController.EndTutorial();
		}
    }

	////////////////////////////////////////////////////////////////////////////////////
	

	// ライブ ステートRhythm
	public class CsyTutorialStateRhythm : CsyTutorialState {
		/// <summary>
		/// Rhythm variant of the base state; only the default window position differs.
		/// </summary>
		public CsyTutorialStateRhythm() {
			this.WindowPos = CsyTutorialController.DEFAULT_WINDOW_POS_RHYTHM;
        }
    }

	// リズム ステートRhythmDemo
	public class CsyTutorialStateRhythmDemo : CsyTutorialStateRhythm {
        /// <summary>
        /// Cue index for the rhythm demo timelines, advanced by TouchPlay.
        /// </summary>
        protected int m_touchCount = 0;

		/// <summary>
		/// Unpaused and time-based after 1 s unless a subclass sets PlaybackEnd.
		/// </summary>
		public CsyTutorialStateRhythmDemo() {
			this.PauseOnStart = false;
            this.WaitTime = 1.0f;
        }

		// 開始
		public override void Start() {
			base.Start();

			// ニュートラル状態にしておく
			m_controller.m_gameController.SetAutoPlay( true );
			// The game auto-plays with pad input off, while the pad object stays visible so the
			// lesson can point at it.
			m_controller.m_gameController.PadEnabled = false;
            // Hidden again in End.
            m_controller.m_pad.gameObject.SetActive( true );
		}

		// 終了
		public override void End() {
			base.End();

			m_controller.m_gameController.SetAutoPlay( false );
            m_controller.m_pad.gameObject.SetActive( false );
		}

		// 完了
		protected override void Done() {
			// Adds nothing to the base Done apart from the repeated guard.
			if( m_done ) {
				return;
			}

			base.Done();
		}

		// アニメーション
		protected virtual void TouchPlay( CsyGUITutorialIcon.eAnim anim ) {
            // Counted before playing, the reverse of the LIVE demo, with the same effect on
            // timelines.
            m_touchCount++;
			m_controller.TouchIconPlay( 0, anim );
		}
    }

	// リズム ステートRhythmPlay
	public class CsyTutorialStateRhythmPlay : CsyTutorialStatePlay {
		/// <summary>
		/// Play state with the rhythm window position.
		/// </summary>
		public CsyTutorialStateRhythmPlay() {
			this.WindowPos = CsyTutorialController.DEFAULT_WINDOW_POS_RHYTHM;
        }
    }

	// リズム ステートE1
	public class CsyTutorialStateE1 : CsyTutorialStateRhythm {
		/// <summary>
		/// Default paused message state in the rhythm layout, completing after 1 s.
		/// </summary>
		public CsyTutorialStateE1() {
		}
    }

	// リズム ステートE2
	public class CsyTutorialStateE2 : CsyTutorialStateRhythm {
		public CsyTutorialStateE2() {
		}

		/// <summary>
		/// Places arrows 0 to 5 on color buttons 0 to 5; this needs all ARROW_MAX clones.
		/// </summary>
		public override void Start() {
			base.Start();

			Vector3 pos = Vector3.zero;
			var gui = m_controller.m_gameController.GetGUIGameBase();
			pos = gui.GetButtonColor( 0 ).transform.position;
			m_controller.ArrowShow( 0, pos );
			pos = gui.GetButtonColor( 1 ).transform.position;
			m_controller.ArrowShow( 1, pos );
			pos = gui.GetButtonColor( 2 ).transform.position;
			m_controller.ArrowShow( 2, pos );
			pos = gui.GetButtonColor( 3 ).transform.position;
			m_controller.ArrowShow( 3, pos );
			pos = gui.GetButtonColor( 4 ).transform.position;
			m_controller.ArrowShow( 4, pos );
			pos = gui.GetButtonColor( 5 ).transform.position;
			m_controller.ArrowShow( 5, pos );
		}

		public override void End() {
			base.End();

			// Hides the same six arrows Start showed.
			m_controller.ArrowHide( 0 );
			m_controller.ArrowHide( 1 );
			m_controller.ArrowHide( 2 );
			m_controller.ArrowHide( 3 );
			m_controller.ArrowHide( 4 );
			m_controller.ArrowHide( 5 );
		}
    }

	// リズム ステートE3
	public class CsyTutorialStateE3 : CsyTutorialStateRhythm {
		public CsyTutorialStateE3() {
		}

		/// <summary>
		/// Points arrow 0 at the game's pad GUI while paused.
		/// </summary>
		public override void Start() {
			base.Start();

			Vector3 pos = Vector3.zero;
			var gui = m_controller.m_gameController.GetGUIGameBase();
			pos = gui.GetGUIPad().transform.position; 
			m_controller.ArrowShow( 0, pos );
		}

		public override void End() {
			base.End();

			m_controller.ArrowHide( 0 );
		}
    }

	// リズム ステートE4
	public class CsyTutorialStateE4 : CsyTutorialStateRhythmDemo {
		public CsyTutorialStateE4() : base() {
			// Auto-plays until 1500.
			this.PlaybackEnd = 1500;
		}

		// 完了
		protected override void Done() {
			if( m_done ) {
				return;
			}

			base.Done();

			// Two arrows are placed in controller-local coordinates after completion, and End
			// hides them.
			Vector2 pos = new Vector2( 10.0f, 100.0f );
			m_controller.ArrowShow( 0, pos );
			pos = new Vector2( 100.0f, 100.0f );
			m_controller.ArrowShow( 1, pos );
		}

		public override void End() {
			base.End();

            m_controller.ArrowHide( 0 );
			m_controller.ArrowHide( 1 );
        }
    }

	// リズム ステートE5
	public class CsyTutorialStateE5 : CsyTutorialStateRhythm {
		public CsyTutorialStateE5() {
		}

		/// <summary>
		/// Shows touch icon 1 over color button 0 with the first hold animation.
		/// </summary>
		public override void Start() {
			base.Start();

			Vector3 pos = Vector3.zero;
			var gui = m_controller.m_gameController.GetGUIGameBase();
			pos = gui.GetGUIPad().transform.position;
			pos = gui.GetButtonColor( 0 ).transform.position;
			m_controller.TouchIconShow( 1, pos );
			// Index 1 is the second pooled icon; icon 0 is left untouched here.
			m_controller.TouchIconPlay( 1, CsyGUITutorialIcon.eAnim.HOLD_LIVE_01 );
        }

		public override void End() {
			base.End();
		}
    }

	// リズム ステートE6
	public class CsyTutorialStateE6 : CsyTutorialStateRhythmDemo {
		public CsyTutorialStateE6() : base() {
			// Auto-plays until 12000 while icon 0 taps the pad and icon 1 holds a color button.
			this.PlaybackEnd = 12000;
		}

		public override void Start() {
			base.Start();

			{
				Vector3 pos = Vector3.zero;
				var gui = m_controller.m_gameController.GetGUIGameBase();
				pos = gui.GetGUIPad().transform.position;
				// Icon 0 is placed over the pad with the idle tap pose, and icon 1 is placed over
				// color button 0.
				m_controller.TouchIconShow( 0, pos );
				m_controller.TouchIconPlay( 0, CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				pos = gui.GetButtonColor( 0 ).transform.position;
				m_controller.TouchIconShow( 1, pos );
				// The cast that follows requires m_gameController to be the rhythm controller.
				// Pressing color button 1 holds it down until End releases it.
				m_controller.TouchIconPlay( 1, CsyGUITutorialIcon.eAnim.HOLD_LIVE_02 );
                ((CsyRhythmGameController) m_controller.m_gameController).OnButtonColorPress( 1 );
			}
        }

		// 更新
		public override void Run() {
			base.Run();

			// Five taps cued every 2000, from 2000 to 10000.
			if(m_touchCount == 0) {
				if(m_controller.m_gameController.PlaybackPos >= 2000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			} else
			if(m_touchCount == 1) {
				if(m_controller.m_gameController.PlaybackPos >= 4000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			} else
			if(m_touchCount == 2) {
				if(m_controller.m_gameController.PlaybackPos >= 6000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			} else
			if(m_touchCount == 3) {
				if(m_controller.m_gameController.PlaybackPos >= 8000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
				}
			} else
			if(m_touchCount == 4) {
				if(m_controller.m_gameController.PlaybackPos >= 10000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_ACT );
                }
			}
		}

		public override void End() {
			base.End();

            // Both icons are hidden, and the color button pressed in Start is released through the
            // same rhythm-controller cast.
            m_controller.TouchIconHide( 0 );
            m_controller.TouchIconHide( 1 );
            ((CsyRhythmGameController) m_controller.m_gameController).OnButtonColorRelease( 1 );
        }
    }

	// リズム ステートE7
	public class CsyTutorialStateE7 : CsyTutorialStateRhythmPlay {
		public CsyTutorialStateE7() {
			// Player-controlled section from 12000 to 24000.
			this.PlaybackStart = 12000;
			this.PlaybackEnd = 24000;
        }
    }

	// リズム ステートE8
	public class CsyTutorialStateE8 : CsyTutorialStateRhythmDemo {
		public CsyTutorialStateE8() : base() {
			// Auto-plays from 24000 to 41000 with the same icon setup as E6.
			this.PlaybackStart = 24000;
			this.PlaybackEnd = 41000;
        }

		public override void Start() {
			base.Start();

			{
				Vector3 pos = Vector3.zero;
				var gui = m_controller.m_gameController.GetGUIGameBase();
				pos = gui.GetGUIPad().transform.position;
				m_controller.TouchIconShow( 0, pos );
				m_controller.TouchIconPlay( 0, CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				pos = gui.GetButtonColor( 0 ).transform.position;
				m_controller.TouchIconShow( 1, pos );
				m_controller.TouchIconPlay( 1, CsyGUITutorialIcon.eAnim.HOLD_LIVE_02 );
                ((CsyRhythmGameController) m_controller.m_gameController).OnButtonColorPress( 1 );
            }
		}

		// 更新
		public override void Run() {
			base.Run();

			// Eight cues alternate hold and tap: holds at 26000, 30000, 34000 and 38000, each
			// followed 1500 later by a tap.
			if(m_touchCount == 0) {
				if(m_controller.m_gameController.PlaybackPos >= 26000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchCount == 1) {
				if(m_controller.m_gameController.PlaybackPos >= 27500.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchCount == 2) {
				if(m_controller.m_gameController.PlaybackPos >= 30000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchCount == 3) {
				if(m_controller.m_gameController.PlaybackPos >= 31500.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchCount == 4) {
				if(m_controller.m_gameController.PlaybackPos >= 34000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchCount == 5) {
				if(m_controller.m_gameController.PlaybackPos >= 35500.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			} else
			if(m_touchCount == 6) {
				if(m_controller.m_gameController.PlaybackPos >= 38000.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.HOLD_WAIT );
				}
			} else
			if(m_touchCount == 7) {
				if(m_controller.m_gameController.PlaybackPos >= 39500.0f) {
                    TouchPlay( CsyGUITutorialIcon.eAnim.TOUCH_WAIT );
				}
			}
		}

		public override void End() {
			base.End();

            m_controller.TouchIconHide( 0 );
            m_controller.TouchIconHide( 1 );
            ((CsyRhythmGameController) m_controller.m_gameController).OnButtonColorRelease( 1 );
        }
    }

	// リズム ステートE9
	public class CsyTutorialStateE9 : CsyTutorialStateRhythmPlay {
		public CsyTutorialStateE9() {
			// Player-controlled section from 41000 to 59000.
			this.PlaybackStart = 41000;
			this.PlaybackEnd = 59000;
        }
    }

	// リズム ステートE10
	public class CsyTutorialStateE10 : CsyTutorialStateRhythm {
		public CsyTutorialStateE10() {
		}

		public override void Start() {
			base.Start();

			var gui = m_controller.m_gameController.GetGUIGameBase();
			// Arrow 0 sits at (-120,30) from the appeal GUI's position in controller-local space.
			m_controller.ArrowShow( 0, gui.GetGUIAppeal().transform, new Vector3( -120.0f, 30.0f, 0.0f ) );
        }

		/// <summary>
		/// An appeal advances at once, whether or not the 1 s time-based Done has fired.
		/// </summary>
		public override void OnAppeal() {
			m_controller.NextState();
		}

		public override void End() {
			base.End();

			m_controller.ArrowHide( 0 );
        }
    }

	// リズム ステートE11
	public class CsyTutorialStateE11 : CsyTutorialStateRhythm {
		public CsyTutorialStateE11() {
		}

		public override void Start() {
			base.Start();

			Vector3 pos = Vector3.zero;
			var gui = m_controller.m_gameController.GetGUIGameBase();
			// Points arrow 0 at the appeal GUI while paused.
			pos = gui.GetGUIAppeal().transform.position;
			m_controller.ArrowShow( 0, pos );

            // Gives the player one stored appeal so the appeal shown here can be used.
            m_controller.m_gameController.AppealSaveIncrease( 1 );
		}

		/// <summary>
		/// As in E10, an appeal advances immediately.
		/// </summary>
		public override void OnAppeal() {
			m_controller.NextState();
		}

		public override void End() {
			base.End();

			m_controller.TouchIconHide( 0 );
		}
    }

	// リズム ステートE12
	public class CsyTutorialStateE12 : CsyTutorialStateRhythm {
		public CsyTutorialStateE12() {
			// Runs unpaused so the appeal timer display can be seen for a moment.
			this.PauseOnStart = false;
		}

		public override void Start() {
			base.Start();

			var gui = m_controller.m_gameController.GetGUIGameBase();
			m_controller.ArrowShow( 0, gui.GetGUIAppeal().transform, new Vector3( -75.0f, 25.0f, 0.0f ) );
            // The appeal timer stays frozen during this state and is turned back on in End.
            m_controller.m_gameController.AppealTimerEnabled = false;
        }

        /// <summary>
        /// 0 until the pause, then 1, so the pause and Done happen only once.
        /// </summary>
        int m_state = 0;

		// 更新
		public override void Run() {
			base.Run();

			// Just after 1 s the game is paused and Done is called; the base Run may also call
			// Done at 1 s, but the guard keeps it single.
			if(m_state == 0 ) {
				if(m_timeElapsed > 1.0f) {
					m_state = 1;
					m_controller.SetGameTutPause( true );

					// HINT : ここで完了させて次のチュートリアルへ行き、停止中チュートリアルは動かないまま
					Done();
				}
			}
		}

		/// <summary>
		/// base.End is not called; only the arrow and the appeal timer are restored.
		/// </summary>
		public override void End() {
			m_controller.ArrowHide( 0 );
            m_controller.m_gameController.AppealTimerEnabled = true;
        }
    }

	// リズム ステートE13
	public class CsyTutorialStateE13 : CsyTutorialStateRhythm {
		/// <summary>
		/// Paused message state that ends the tutorial game after the default 1 s.
		/// </summary>
		public CsyTutorialStateE13() {
		}

		// 完了
		protected override void Done() {
			// Done is called every frame after 1 s, so the guard ensures EndTutorial is called
			// once.
			if( m_done ) {
				return;
			}
			// The base Done is bypassed, so TOUCH and AUTO data have no effect here.
			m_done = true;

			// HINT : BGMの完了を待たずに、強制的にゲーム終了をする
			m_controller.m_gameController.EndTutorial();
		}
    }

    #endregion

    #region ステート遷移処理

    // チュートリアル基本遷移クラス
	public class CsyTransitionWait : BelvevexStateTransition {
		/// <summary>
		/// Reset to 0 on the first Run after IsEnd is set, so the transition times again if it is
		/// reused.
		/// </summary>
		float 					m_timeElapsed = 0.0f;				// 経過時間(IsEndを検知したらクリア)
		/// <summary>
		/// Seconds of accumulated frame time before IsEnd is set.
		/// </summary>
		float 					m_timeWait = 5.0f;                  // 完了までにかかる時間
		
		// 更新
		public override void Run() {
			// Restarting the count here makes each reuse wait the full m_timeWait again.
			if( IsEnd ) {
				m_timeElapsed = 0;
			}
			m_timeElapsed += Time.deltaTime;

			// With a 5 s wait at 60 fps, this trips after about 300 frames.
			if( m_timeElapsed >= m_timeWait ) {
				IsEnd = true;
			}

			Debug.Log( m_timeElapsed );
		}
	}

    // チュートリアル終了待ち遷移クラス
    public class CsyTransitionWaitGUIEnd : BelvevexStateTransition {
        /// <summary>
        /// The GUI whose hide animation this transition waits on; Init passes the tutorial window.
        /// </summary>
        CsyGUIBase              m_gui = null;                       // チュートリアルウインドウ参照
        float                   m_timeElapsed = 0;                  // 経過時間

        /// <summary>
        /// The GUI must not be null, because Start and Run use it directly.
        /// </summary>
        public CsyTransitionWaitGUIEnd( CsyGUIBase gui ) {
            this.m_gui = gui;
        }

        // 開始
        public override void Start() {
            // Starts the window's exit animation as the transition begins.
            base.Start();
            m_gui.Hide();
        }

        // 更新
        public override void Run() {
			m_timeElapsed += Time.deltaTime;

			// Ends as soon as the window reports DONE, or after 1 s at the latest, so a window
			// that never reports DONE cannot stall the chain.
			if( m_gui.State == CsyGUIBase.eState.DONE ) {
				IsEnd = true;
			} else
			if( m_timeElapsed >= 1.0f ) {
				// HINT : 1秒経ったら強制的に遷移
				IsEnd = true;
			}
		}
    }

    #endregion
}
}
