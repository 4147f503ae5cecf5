//-----------------------------------------------------------------------------
// include
//-----------------------------------------------------------------------------
using UnityEngine;
using System.Collections.Generic;

using solvario;
using mt;
using prironor.ae;
using prironor.ui;
using prironor.audio;

//-----------------------------------------------------------------------------
/// <summary>
/// ノートを制御.
/// </summary>
public class BelvevexNotePlayerModule : MonoBehaviour
{
  /// <summary>
  /// ロック状態.
  /// </summary>
  public enum eLaneState
  {
    NONE = 0,
    HOLD,
  }

  protected const int LANE_NUM  = 2;

  /// <summary>
  /// Milliseconds a missed note stays alive past its end time; UpdateNotes destroys a MISS note
  /// once playback time reaches TimeEnd plus this value.
  /// </summary>
  protected const float NOTE_END_TIME = 500.0f;

  //-----------------------------------------------------------------------------
  protected List<CsyNote>  m_listNote       = new List<CsyNote>(512);

  /// <summary>
  /// Every sprite taken from the note pools. CreateNote adds to it, DestroyNoteSprite removes from
  /// it, and End clears it after the pools are freed.
  /// </summary>
  protected List<CsyNoteSprite> m_listNoteSprite  = new List<CsyNoteSprite>(64);

  /// <summary>
  /// Hit effects that are still playing. UpdateEffects returns finished ones to m_poolEffectHit,
  /// and End frees whatever remains.
  /// </summary>
  protected List<BelvevexAEController> m_listEffect = new List<BelvevexAEController>(8);

  /// <summary>
  /// 最大数.
  /// </summary>
  [SerializeField]
  protected int             m_maxNotes            = 12;
  /// <summary>
  /// Pool size for the hold sprites. Init also uses it for the range pool, which is built from the
  /// same hold prefabs.
  /// </summary>
  [SerializeField]
  protected int       m_maxNoteHold         = 6;
  /// <summary>
  /// Pool size for action-note sprites.
  /// </summary>
  [SerializeField]
  protected int       m_maxNoteAction       = 4;
  /// <summary>
  /// Pool size for hit effects. When every effect is in use, CreateEffect silently skips the new
  /// one.
  /// </summary>
  [SerializeField]
  protected int       m_maxEffectHit        = 6;
  
  /// <summary>
  /// オーディオエフェクト.
  /// </summary>
  [SerializeField]
  protected BelvevexAEController   m_aeEffectHold;
  /// <summary>
  /// Played while a RANGE note is held, and stopped and hidden when it is released or destroyed.
  /// </summary>
  [SerializeField]
  protected BelvevexAEController   m_aeEffectRange;
  /// <summary>
  /// StartHoldEffect copies the first note sprite's image into this animator's renderer.
  /// </summary>
  [SerializeField]
  protected BelvevexUISpriteAnimator m_spriteEffect;

  /// <summary>
  /// ノーツ親.
  /// </summary>
  [SerializeField]
  protected Transform           m_noteRootTransform;

  /// <summary>
  /// Parent for every hit effect; each effect is placed at this transform's local origin with unit
  /// scale.
  /// </summary>
  [SerializeField]
  protected Transform       m_effectSpawnPos;

  /// <summary>
  /// Prefabs indexed by gameSettings.IconDesignLive in LIVE and INTRO modes, and by index 0 in
  /// RHYTHM mode. The index must be within the array.
  /// </summary>
  [SerializeField]
  protected CsyNoteSprite[] m_pfbNoteSprites;

  /// <summary>
  /// Used for both m_poolNoteHold and m_poolNoteRange, so hold and range notes share the same
  /// prefab choice.
  /// </summary>
  [SerializeField]
  protected CsyNoteSprite[] m_pfbNoteHoldSprites;

  [SerializeField]
  protected CsyNoteSprite[] m_pfbNoteActionSprites;

  [SerializeField]
  protected GameObject      m_pfbPopup_Miss;

  /// <summary>
  /// Prefab for the hit effect pool. CreateEffect reads a BelvevexAEController from each instance,
  /// so the prefab must carry one.
  /// </summary>
  [SerializeField]
  protected GameObject      m_pfbPopup_Hit;

  /// <summary>
  /// マックスのノートの幅.
  /// </summary>
  [SerializeField]
  protected Vector3         m_vecMaxOffset;

  /// <summary>
  /// 曲のビートの量
  /// </summary>
  [SerializeField]
  protected float             m_noteStartBeat       = 4.0f;
  /// <summary>
  /// Lead time in milliseconds: how long before TimeStart a note begins playing, and the divisor
  /// that maps time to on-screen length. CalcStartTime recomputes it whenever BPM or speed changes,
  /// and SetSongData sets it through SetBPMFast.
  /// </summary>
  protected float             m_noteStartTime       = 0;

  /// <summary>
  /// When set, UpdateNotes hits playing notes by itself as they come within 20% of the PERFECT
  /// window, and holds release with PERFECT.
  /// </summary>
  [SerializeField]
  protected bool              m_bAutohit            = false;

  /// <summary>
  /// Gates every chime sound made by hits, misses and successful releases.
  /// </summary>
  [SerializeField]
  protected bool              m_bChime              = false;

  /// <summary>
  /// Loaded into the Android sound pool by Init. It is used only on that platform.
  /// </summary>
  [SerializeField]
  protected string            m_chimeSoundPoolFilename;

  /// <summary>
  /// Played through BelvevexAudioManager when the Android sound pool is not in use.
  /// </summary>
  [SerializeField]
  protected AudioClip         m_audioChime           = null;

  protected CsyGameSettings m_gameSettings;
  /// <summary>
  /// Set by SetSongData. It must be present before Run, because UpdateBPM reads its BPM table every
  /// frame.
  /// </summary>
  protected CsySongData     m_songData;

  /// <summary>
  /// Pool for SIMPLE notes. GetNotePool also falls back to it for any GFX type it does not list.
  /// </summary>
  protected BelvevexObjectPool   m_poolNoteSprite;
  /// <summary>
  /// Pool for HOLD GFX notes.
  /// </summary>
  protected BelvevexObjectPool   m_poolNoteHold;
  /// <summary>
  /// Pool for RANGE GFX notes.
  /// </summary>
  protected BelvevexObjectPool   m_poolNoteRange;
  /// <summary>
  /// Pool for ACTION GFX notes.
  /// </summary>
  protected BelvevexObjectPool   m_poolNoteAction;
  /// <summary>
  /// Pool for hit effects. It is created in every mode except VIEW.
  /// </summary>
  protected BelvevexObjectPool   m_poolEffectHit;

  /// <summary>
  /// All note times are compared against this value in milliseconds. It already includes
  /// m_playbackOffset.
  /// </summary>
  protected float   m_playbackTime              = 0.0f;          // 現在時刻
  protected float   m_playbackTimeDelta         = 0.0f;          // PlaybackTime(t) - PlaybackTime(t-1)
  protected float   m_playbackTimePrev          = 0.0f;          // PlaybackTime(t-1)
  protected float   m_playbackTimeActual        = 0.0f;          // 実際の時間
  /// <summary>
  /// Set by SetPlaybackOffset and added to the input time in SmoothTime.
  /// </summary>
  protected float   m_playbackOffset            = 0.0f;          // 描画補正した分
  /// <summary>
  /// Adjusted by SmoothTime when the input clock stalls or jumps, then decayed back toward zero a
  /// little each frame.
  /// </summary>
  protected float   m_playbackSmoothOffset      = 0.0f;          // 補間の量

  /// <summary>
  /// BPM currently used for the lead time. UpdateBPM moves it toward m_targetBpm at m_bpmLerpRate
  /// per second. For example, going from 100 to 140 takes 0.8 s.
  /// </summary>
  protected float   m_bpm                       = 100.0f;
  protected float   m_targetBpm                 = 100.0f;
  protected float   m_bpmLerpRate               = 50.0f;

  /// <summary>
  /// Note speed multiplier. UpdateSpeed moves it toward m_noteTargetSpeedFactor at
  /// m_noteSpeedLerpRate per second, while SetSpeed jumps to the target immediately.
  /// </summary>
  protected float   m_noteSpeedFactor           = 1.0f;
  protected float   m_noteTargetSpeedFactor     = 1.0f;
  protected float   m_noteSpeedLerpRate         = 1.0f;

  /// <summary>
  /// Index of the first note that is not part of the leading run of DONE notes. The note loops
  /// start here, and Run marks play finished once it reaches the note count.
  /// </summary>
  protected int     m_noteDoneIndex             = 0;

  protected bool    m_bPause;
  protected bool    m_bVoiceEnabled             = false;
  public bool IsNotesFinished                   { get { return m_bNotesFinished; } }
  /// <summary>
  /// Set by Run when every note is done, and cleared by Begin.
  /// </summary>
  protected bool    m_bNotesFinished            = false;

  /// <summary>
  /// True in VIEW mode, where Init creates no pools. CreateNote, StartHoldEffect, End and Term
  /// check it so they never touch the missing pools.
  /// </summary>
  public bool SpritesDisabled                   { get; set; }

  /// <summary>
  /// Set when a hit leaves a note holding, and cleared on any release. While it is set,
  /// UpdatePadPos only detects slides inside a slider range.
  /// </summary>
  protected bool    m_bIsHolding                = false;
  /// <summary>
  /// True while a RANGE note's slide end is within its slide window. It re-arms slide detection
  /// once and is cleared by release or by the slide outcome.
  /// </summary>
  protected bool    m_bInSliderRange            = false;

  /// <summary>
  /// Active card skills. SkillStart and SkillEnd rebuild the rating tables from this list through
  /// SkillCalcEffects.
  /// </summary>
  protected List<CsyCardSkill>    m_activeSkillList       = new List<CsyCardSkill>(8);
  /// <summary>
  /// Active leader skills. These are applied per rating in GetAdjustedNoteRating, each with its own
  /// activation count and limit.
  /// </summary>
  protected List<CsyLeaderSkill>  m_activeLeaderSkills    = new List<CsyLeaderSkill>(4);

  /// <summary>
  /// Extra window width in frames for each rating, indexed by the int value of CsyNoteRating.eType.
  /// Each frame adds 1000/30 ms to that rating's window.
  /// </summary>
  protected int[]             m_skillFrameRangeIncrease   = new int[6];
  /// <summary>
  /// Rating remap table indexed by rating type. SkillCalcEffects resets each slot to its own type,
  /// so by default a rating maps to itself.
  /// </summary>
  protected CsyNoteRating.eType[] m_skillRatingAdjust     = new CsyNoteRating.eType[6];

  /// <summary>
  /// Number of BPM table entries already applied. UpdateBPM scans from here.
  /// </summary>
  protected int               m_bpmCount      = 0;

  /// <summary>
  /// Total rating events the song can produce: one for each single-segment non-DIRECTION note, two
  /// for each two-segment normal note, and one for each two-segment ACTION note.
  /// </summary>
  public    int               RatingMaxCount  { get; protected set; }
  public    int               NoteCount       { get; protected set; }

  /// <summary>
  /// CallId of the note data behind the latest hit or successful release. It is reset to 0 by a
  /// press that hits nothing and by a MISS release.
  /// </summary>
  protected int               m_lastCallId;

  /// <summary>
  /// Receivers of every note event this class raises: start, hit, miss, release, drag, slide and
  /// silent variants.
  /// </summary>
  protected List<ImtNoteEventListener>  m_listNoteEventListener  = new List<ImtNoteEventListener>();

  /// <summary>
  /// Depth offset added to the spawn z of new sprites. It resets when notes are spaced far enough
  /// apart and otherwise increases, so close notes stack at distinct depths.
  /// </summary>
  protected int               m_noteSpriteCurrentOffset = 0;
  /// <summary>
  /// TimeEnd of the note most recently spawned by NotePlay. The gap from it decides whether the
  /// depth offset resets.
  /// </summary>
  protected float             m_timeLastNoteCreated     = 0.0f;

  /// <summary>
  /// True only on Android after Init. It selects the native sound pool over BelvevexAudioManager
  /// for the chime.
  /// </summary>
  protected bool              m_useSoundPool            = false;

  protected int               m_chimeSoundPoolId;

  public bool Autohit
  {
    get { return m_bAutohit; }
    set { m_bAutohit = value; }
  }

  public bool Chime
  {
    get { return m_bChime; }
    set { m_bChime = value; }
  }


  /// <summary>
  /// Seconds (compared against Time.time) that the pointer may stay still before a dragging ACTION
  /// note stops dragging.
  /// </summary>
  protected const float ACTION_MAX_IDLE_TIME = 0.15f;
  /// <summary>
  /// Time.time of the last press or pointer movement. ACTION notes use it to start and stop
  /// dragging.
  /// </summary>
  protected float       m_timeLastPosMoved  = 0.0f;
  /// <summary>
  /// Pointer path length since the last press. An ACTION release with less than
  /// ACTION_MIN_MOVE_DIST of movement is capped at OK.
  /// </summary>
  protected float       m_totalActionMoveDist = 0.0f;

  protected const float ACTION_MIN_MOVE_DIST = 100.0f;

  //---- SNS ------
  protected bool        m_padOnDown   = false;
  /// <summary>
  /// Set by OnRelease and consumed at the end of the next UpdatePadPos, which then clears
  /// m_padDown. Because of that order, the final movement before release is still measured.
  /// </summary>
  protected bool        m_padOnUp     = false;
  protected bool        m_padDown     = false;
  /// <summary>
  /// True for a single UpdatePadPos cycle after a slide gesture is recognised. UpdateNotes reads it
  /// to hit slide notes.
  /// </summary>
  protected bool        m_padOnSlide  = false;
  /// <summary>
  /// Allows one slide detection. A press re-arms it, and so does entering a slider range; detecting
  /// a slide disarms it.
  /// </summary>
  protected bool        m_padCanSlide = false;
  protected Vector2     m_padPos      = Vector2.zero;
  /// <summary>
  /// Gesture origin. The first UpdatePadPos after a press captures it, and entering a slider range
  /// resets it to the current position.
  /// </summary>
  protected Vector2     m_padPosInit  = Vector2.zero;
  /// <summary>
  /// Seconds accumulated from Time.deltaTime while the pad is down, measured from the gesture
  /// origin.
  /// </summary>
  protected float       m_padTimeDown = 0.0f;
  /// <summary>
  /// Vector from the gesture origin to the current position. SlideMatch reads its direction.
  /// </summary>
  protected Vector2     m_padVec      = Vector2.zero;

  /// <summary>
  /// Slide gestures must cover SLIDE_MIN_DIST within this many seconds.
  /// </summary>
  protected const float SLIDE_TIME_LIMIT  = 0.3333f;
  /// <summary>
  /// Minimum path length, in the units of the positions given to UpdatePadPos. OnRelease also
  /// checks it against the straight-line vector.
  /// </summary>
  protected const float SLIDE_MIN_DIST    = 30.0f;

  /// <summary>
  /// Path length walked since the gesture origin. This can exceed the length of m_padVec when the
  /// pointer curves.
  /// </summary>
  protected float     m_padDist = 0.0f;

  //-----------------------------------------------------------------
  /// <summary>
  /// 初期化.
  /// </summary>
  public virtual void Init( CsyGameSettings gameSettings )
  {
    // Store settings
    m_gameSettings          = gameSettings;

    // Pools
    if( CsyGameControllerBase.Instance.LivePlayerData.PlayMode == ePlayMode.LIVE
     || CsyGameControllerBase.Instance.LivePlayerData.PlayMode == ePlayMode.INTRO )
    {
      // LIVE and INTRO modes choose prefabs by the player's icon design. The range pool is built
      // from the hold prefab array.
      m_poolNoteSprite    = BelvevexObjectManager.CreatePool( m_pfbNoteSprites[gameSettings.IconDesignLive],     m_maxNotes );
      m_poolNoteHold      = BelvevexObjectManager.CreatePool( m_pfbNoteHoldSprites[gameSettings.IconDesignLive], m_maxNoteHold );
      m_poolNoteRange     = BelvevexObjectManager.CreatePool( m_pfbNoteHoldSprites[gameSettings.IconDesignLive], m_maxNoteHold );
      m_poolNoteAction    = BelvevexObjectManager.CreatePool( m_pfbNoteActionSprites[gameSettings.IconDesignLive], m_maxNoteAction );
    }
    else if( CsyGameControllerBase.Instance.LivePlayerData.PlayMode == ePlayMode.RHYTHM )
    {
      // RHYTHM mode always uses the first prefab of each array.
      m_poolNoteSprite    = BelvevexObjectManager.CreatePool( m_pfbNoteSprites[0],       m_maxNotes );
      m_poolNoteHold      = BelvevexObjectManager.CreatePool( m_pfbNoteHoldSprites[0],   m_maxNoteHold );
      m_poolNoteRange     = BelvevexObjectManager.CreatePool( m_pfbNoteHoldSprites[0],   m_maxNoteHold );
      m_poolNoteAction    = BelvevexObjectManager.CreatePool( m_pfbNoteActionSprites[0], m_maxNoteAction );
    }
    else if( CsyGameControllerBase.Instance.LivePlayerData.PlayMode == ePlayMode.VIEW )
    {
      // VIEW mode creates no pools and no sound pool. SpritesDisabled makes the pool-dependent
      // methods skip their work.
      SpritesDisabled = true;
      return;
    }
    // Hit effects are pooled the same way in LIVE, INTRO and RHYTHM modes.
    m_poolEffectHit     = BelvevexObjectManager.CreatePool( m_pfbPopup_Hit, m_maxEffectHit );

    // Each pooled sprite is initialised once here, before any note can allocate it.
    for (int i = 0; i < m_poolNoteSprite.PoolSize; ++i)       { m_poolNoteSprite.GetObj<CsyNoteSprite>(i).Init(); }
    for (int i = 0; i < m_poolNoteHold.PoolSize; ++i)         { m_poolNoteHold.GetObj<CsyNoteSprite>(i).Init(); }
    for (int i = 0; i < m_poolNoteRange.PoolSize; ++i)        { m_poolNoteRange.GetObj<CsyNoteSprite>(i).Init(); }
    for (int i = 0; i < m_poolNoteAction.PoolSize; ++i)       { m_poolNoteAction.GetObj<CsyNoteSprite>(i).Init(); }    

    // On Android the chime goes through the native sound pool, so the clip is loaded once here and
    // released in Term.
    if (Application.platform == RuntimePlatform.Android)
    {
      m_useSoundPool = true;
      BelvevexSoundPoolAndroid.Init();
      m_chimeSoundPoolId = BelvevexSoundPoolAndroid.LoadAsset(m_chimeSoundPoolFilename);
      BelvevexSoundPoolAndroid.SetVolume(1.0f);
    } // if
  } // Init()


  //-----------------------------------------------------------------------------
  /// <summary>
  /// プレイ開始.
  /// </summary>
  public virtual void Begin()
  {
    // All clocks restart at zero, so the times passed to Run are expected to count from the start
    // of play.
    m_playbackTime          = 0.0f;
    m_playbackTimePrev      = 0.0f;
    m_playbackTimeDelta     = 0.0f;
    m_playbackTimeActual    = 0.0f;

    // Resets note progress and sprite stacking so a replay of the same note list starts from the
    // first note.
    m_noteDoneIndex          = 0;
    m_noteSpriteCurrentOffset = 0;
    m_timeLastNoteCreated     = 0.0f;

    m_bpmCount              = 0;

    // Notes kept from SetSongData are reset rather than rebuilt, so Begin can be called again
    // without reparsing.
    foreach( var note in m_listNote )
    {
      note.Reset();
    }

    // ホールド用オーディオエフェクトを無効化.
    {
      // Hides the hold and range effects in case a previous play left one visible.
      m_aeEffectHold.SetVisible(false);
    }

    {
      m_aeEffectRange.SetVisible(false);
    }

    m_lastCallId = 0;

    // Clears the pad state so no press or slide carries over from a previous play.
    m_padOnDown = false;
    m_padDown   = false;
    m_padPos    = Vector2.zero;
    m_padPosInit = Vector2.zero;
    m_padTimeDown = 0.0f;
    m_padVec    = Vector2.zero;
    m_padDist   = 0.0f;

    m_bIsHolding = false;
    m_bNotesFinished = false;
  }


  //-----------------------------------------------------------------------------
  /// <summary>
  /// プレイ終了.
  /// </summary>
  public void End()
  {
    // Pools exist only when sprites are enabled, so End does nothing in VIEW mode.
    if (!SpritesDisabled)
    {
      // FreeAll returns every sprite at once, and the tracking list is cleared to match.
      m_poolNoteSprite.FreeAll();
      m_poolNoteHold.FreeAll();
      m_poolNoteRange.FreeAll();
      m_poolNoteAction.FreeAll();
      m_listNoteSprite.Clear();

      // Effects still playing are handed back to their pool before the list is emptied.
      for (var i = 0; i < m_listEffect.Count; ++i)
      {
        m_poolEffectHit.FreeObj(m_listEffect[i]);
      } // for

      m_listEffect.Clear();

      m_aeEffectHold.Stop();
      m_aeEffectRange.Stop();

      m_aeEffectHold.SetVisible(false);
      m_aeEffectRange.SetVisible(false);
    }
  }


  //-----------------------------------------------------------------------------
  /// <summary>
  /// 後始末.
  /// </summary>
  public void Term()
  {
    // VIEW mode created no pools or sound pool, so there is nothing to delete.
    if (SpritesDisabled)
      return;

    BelvevexObjectManager.DeletePool(m_poolNoteSprite);
    BelvevexObjectManager.DeletePool(m_poolNoteHold);
    BelvevexObjectManager.DeletePool(m_poolNoteRange);
    BelvevexObjectManager.DeletePool(m_poolEffectHit);
    BelvevexObjectManager.DeletePool(m_poolNoteAction);

    m_listNoteSprite.Clear();
    m_listNote.Clear();
    m_listEffect.Clear();

    // The lists are nulled and nothing in this class recreates them, so the module cannot run
    // another song after Term.
    m_listNoteSprite        = null;
    m_listNote              = null;
    m_listEffect            = null;

    m_listNoteEventListener.Clear();
    m_listNoteEventListener = null;

    if (m_useSoundPool)
    {
      BelvevexSoundPoolAndroid.Unload(m_chimeSoundPoolId);
      BelvevexSoundPoolAndroid.Term();
    } // if
  } // Term()


  //-----------------------------------------------------------------------------
  /// <summary>
  /// 更新.
  /// </summary>
  public virtual void Run( float time )
  {
    // Order matters: the clock advances first, speed and BPM then update the lead time, notes are
    // judged against both, and effects finishing this frame are collected last.
    SmoothTime(time);
    UpdateSpeed();
    UpdateBPM();
    UpdateNotes();
    UpdateEffects();

    // Play is finished once the leading run of DONE notes covers the whole list. An empty note
    // list counts as finished on the first Run.
    if (m_noteDoneIndex >= m_listNote.Count)
    {
      m_bNotesFinished = true;
    } // if
  } // Run()


  //-----------------------------------------------------------------------------
  public virtual void SetSongData(CsySongData songData, bool isShort, float shortDuration )
  {
    // Rebuilds the note list from scratch and recounts the ratings.
    m_songData  = songData;
    m_listNote.Clear();
    RatingMaxCount = 0;

    // Parsed flags are cleared first, because the parse below marks the end notes of pairs as
    // consumed.
    for (int i = 0; i < m_songData.NoteCount; i++)
    {
      m_songData.NoteData[i].Parsed = false;
    }

    for (int i = 0; i < m_songData.NoteCount; i++)
    {
      CsyNoteData noteData = m_songData.NoteData[i];

      // Skips note data already used as the end of an earlier two-segment pair.
      if (noteData.Parsed)
      {
        continue;
      }

      CsyNote note = null;
      CsyNoteType noteType = CsyNoteType.GetType(noteData.Type);

      // A single-segment note becomes one CsyNote by itself.
      if (noteType.SegmentCount == 1)
      {
        // In short mode, parsing stops at the first note starting after shortDuration. For
        // example, with shortDuration 30000, a note at 30500 ends the list even if later data is
        // earlier. The data is therefore expected to be ordered by time.
        if (isShort && (noteData.Time > shortDuration))
        {
          break;
        }

        note = new CsyNote(noteData);
        noteData.Parsed = true;

        // DIRECTION notes add nothing to RatingMaxCount; every other single note adds one.
        if (noteType.SuperType == CsyNoteType.eSuperType.DIRECTION)
        {
        }
        else if (noteType.SuperType == CsyNoteType.eSuperType.ACTION)
        {
          RatingMaxCount += 1;
        }
        else
        {
          RatingMaxCount += 1;
        }
      }
      else if (noteType.SegmentCount == 2)
      {
        // The end of a two-segment note is the next note data with the same Type value.
        CsyNoteData endNoteData = null;
        for (int j = (i + 1); j < m_songData.NoteCount; j++)
        {
          endNoteData = m_songData.NoteData[j];
          if (endNoteData.Type == noteData.Type)
          {
            break;
          }
        }

        if (endNoteData == null)
        {
          Debug.LogWarning("Parse Error! End note not found for " + noteData.Type);
        }

        // Short mode drops a pair whose end falls after shortDuration, and stops parsing there.
        if (isShort && (endNoteData.Time > shortDuration))
        {
          break;
        }

        // Both halves are marked parsed, so the outer loop skips the end data when it reaches it.
        note = new CsyNote(noteData, endNoteData);
        noteData.Parsed = true;
        endNoteData.Parsed = true;
  
        if (noteType.SuperType == CsyNoteType.eSuperType.DIRECTION)
        {
        }
        else if (noteType.SuperType == CsyNoteType.eSuperType.ACTION)
        {
          RatingMaxCount += 1;
        }
        else
        {
          // Normal two-segment notes are rated on both press and release, so they count twice.
          // ACTION pairs count once.
          RatingMaxCount += 2;
        }
      }

      // A note is added only when its segment count is one or two.
      if (note != null)
      {
        AddNote(note);
      }
    }

    // Just set this fast, don't wait to interpolate
    SetBPMFast(m_songData.BPMData[0].Bpm);
  } // SetSongData()


  //-----------------------------------------------------------------------------
  public virtual void AddNote(CsyNote note)
  {
    // Notes are kept in data order. GetFirstNote, PerfectPlayingNotes and UpdateNotes all walk
    // this order.
    m_listNote.Add(note);
  } // AddNote()


  //-----------------------------------------------------------------------------
  public void SetPlaybackOffset(float offset)
  {
    // Milliseconds added to every time passed to Run.
    m_playbackOffset = offset;
  }


  //-----------------------------------------------------------------------------
  public void AddListenerNoteEvent(ImtNoteEventListener listener)
  {
    // Listeners are called in the order they were added. The same listener can be added more than
    // once.
    m_listNoteEventListener.Add(listener);
  } // AddListenerNoteEvent()

  public void RemoveListenerNoteEvent(ImtNoteEventListener listener)
  {
    m_listNoteEventListener.Remove(listener);
  } // RemoveListenerNoteEvent()


  //-----------------------------------------------------------------------------
  public virtual CsyNote OnPress(int lane)
  {
    // The press window is the widest enabled rating window, tried OK, then GOOD, then PERFECT,
    // including any skill bonus. If none is enabled the window is 0.
    float adjustedTimeRange = 0;

    if (CsyNoteRating.OK.Enabled)
    {
      adjustedTimeRange = AdjustedTimeRange(CsyNoteRating.OK);
    }
    else if (CsyNoteRating.GOOD.Enabled)
    {
      adjustedTimeRange = AdjustedTimeRange(CsyNoteRating.GOOD);
    }
    else if (CsyNoteRating.PERFECT.Enabled)
    {
      adjustedTimeRange = AdjustedTimeRange(CsyNoteRating.PERFECT);
    }

    // Picks the earliest PLAYING note whose end is still within the window. For example, at 10000
    // ms with a 100 ms window, any playing note ending at or after 9900 ms qualifies.
    CsyNote closestNote = GetFirstNote(m_playbackTime - adjustedTimeRange, true);
    bool hit = false;
    float deltaTime = 0;
    bool createSlider = false;

    // A press restarts ACTION drag tracking: the idle timer begins now and the accumulated move
    // distance starts at zero.
    m_timeLastPosMoved = Time.time;
    m_totalActionMoveDist = 0.0f;

    // press instructions
    //---------------------------------
    m_padTimeDown = 0.0f;
    m_padPosInit = Vector3.zero;
    m_padOnDown = true;
    m_padDown   = true;
    m_padCanSlide = true;
    //---------------------------------


    if (closestNote != null)
    {
      // Positive means the press came early, negative means it came late.
      deltaTime = closestNote.TimeStart - m_playbackTime;
      CsyNoteRating rating = GetNoteRating(deltaTime);

      if (rating != CsyNoteRating.MISS)
      {
        // Single-segment slide notes are returned without a hit; the slide gesture detected in
        // UpdateNotes hits them later. That early return also skips the chime and the no-hit
        // event.
        if( !closestNote.NoteType.IsSlide || closestNote.NoteType.SegmentCount == 2 )
        {
          hit = true;
        }
        else
        {
          createSlider = true;
          return closestNote;
        }
      }
      else if (closestNote.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
      {
        // ACTION notes accept a press outside the rating windows, as long as it is no more than
        // the press window early and the note has not ended.
        if ((deltaTime <= adjustedTimeRange) && (m_playbackTime < closestNote.TimeEnd))
        {
          hit = true;
        }
      }
    }

    // Only a note still PLAYING is hit; otherwise the press counts as hitting nothing.
    if (hit && (closestNote.State == CsyNote.eState.PLAYING))
    {
      NoteHit(closestNote, deltaTime, lane);
    }
    else
    {
      // A press that hits nothing clears the last call id, sounds the chime and notifies
      // listeners.
      m_lastCallId = 0;
      if (!createSlider)
      {
        ChimePlay();
      }
      closestNote = null;

      for (int i = 0; i < m_listNoteEventListener.Count; i++)
      {
        m_listNoteEventListener[i].OnPressNoHit();
      }
    }

    return closestNote;
  } // OnPress()


  //-----------------------------------------------------------------------------
  public void OnRelease(int lane)
  {
    // Releases every HOLDING note, not just one in the given lane.
    CsyNote note = null;

    //---------------------------------
    m_padOnUp = true;
    // Lifting the pointer ends any slider range, so a new range must re-arm slide detection.
    m_bInSliderRange = false;
    //---------------------------------

    for (int i = 0; i < m_listNote.Count; i++)
    {
      note = m_listNote[i];

      if (note.State == CsyNote.eState.HOLDING)
      {
        // Distance from the end time, taken as an absolute value so early and late releases are
        // rated alike.
        float deltaTime = note.TimeEnd - m_playbackTime;
        deltaTime = Mathf.Abs(deltaTime);

        // A release with a non-slide end is rated from its timing distance.
        if( !note.NoteTypeEnd.IsSlide )
        {
          if (deltaTime <= CsyNoteRating.OK.TimeRangeMS)
          {
            NoteRelease(note, deltaTime);
          }
          else
          {
            NoteRelease(note, deltaTime);
          }
        }
        else if( note.NoteTypeEnd.IsSlide )
        {
          // A slide end counts only when the drag is at least SLIDE_MIN_DIST long, lasted no more
          // than SLIDE_TIME_LIMIT seconds and points the right way. Otherwise the release is a
          // MISS.
          if ((m_padVec.sqrMagnitude >= SLIDE_MIN_DIST * SLIDE_MIN_DIST)
           && (m_padTimeDown <= SLIDE_TIME_LIMIT)
           && SlideMatch(m_padVec, note.NoteTypeEnd))
          {
            NoteRelease(note, deltaTime);
          }
          else
          {
            NoteRelease(note, CsyNoteRating.MISS);
          }
        }
      }
    }
  }


  //-----------------------------------------------------------------------------
  public void UpdatePadPos( Vector2 pos )
  {
    // The first call after a press captures the origin and resets the gesture measurements.
    if( m_padOnDown )
    {
      m_padPos        = pos;
      m_padPosInit    = pos;
      m_padTimeDown   = 0.0f;
      m_padOnDown     = false;
      m_padDist       = 0.0f;
    }
    else if( m_padDown )
    {
      // Distance is added only when the pointer actually moved, and movement also refreshes the
      // ACTION idle timer.
      if( m_padPos != pos )
      {
        m_timeLastPosMoved = Time.time;
        m_totalActionMoveDist += Vector2.Distance(m_padPos, pos);
        m_padDist += Vector2.Distance(m_padPos, pos);
      }

      m_padPos      = pos;
      // The vector is measured from the gesture origin, so a drag out and back can yield a short
      // vector over a long path.
      m_padVec      = (Vector2)(m_padPos) - (Vector2)(m_padPosInit);
      // Adds frame time in seconds, to be checked against SLIDE_TIME_LIMIT.
      m_padTimeDown += Time.deltaTime;

      if( m_padCanSlide )
      {
        // While a note is held, slides are detected only inside a slider range, so dragging during
        // an ordinary hold does not trigger one.
        if( !m_bIsHolding || m_bInSliderRange )
        {
          // For example, 40 units of travel within 0.2 s is a slide, but the same travel after
          // 0.35 s is not.
          if ((m_padDist >= SLIDE_MIN_DIST) &&
            (m_padTimeDown < SLIDE_TIME_LIMIT))
          {
            // A slide fires once per arming. The next cycle sees m_padCanSlide false and clears
            // m_padOnSlide.
            m_padOnSlide = true;
            m_padCanSlide = false;

            for (int i = 0; i < m_listNoteEventListener.Count; i++)
            {
              m_listNoteEventListener[i].OnSlide();
            }
          }
        }
      }
      else
      {
        m_padOnSlide = false;
      }
    }
    else
    {
      m_padOnSlide = false;
    }


    // Release takes effect after this frame's position is processed.
    if( m_padOnUp )
    {
      m_padDown     = false;
      m_padOnUp     = false;
    }
  } // UpdatePadPos()


  //-----------------------------------------------------------------------------
  public void SetPause(bool pause)
  {
    // Pauses the hold, range and active hit effects together with the play state.
    m_bPause = pause;
    m_aeEffectHold.Pause(pause);
    m_aeEffectRange.Pause(pause);
    for (int e = 0; m_listEffect.Count > e; ++e)
    {
      m_listEffect[e].Pause(pause);
    }
  }


  //-----------------------------------------------------------------------------
  public void SetVoiceEnabled(bool enabled)
  {
    m_bVoiceEnabled = enabled;
  } // SetVoiceEnabled()


  //-----------------------------------------------------------------------------
  public void SetTargetSpeed(float speed)
  {
    // The speed eases toward this value through UpdateSpeed.
    m_noteTargetSpeedFactor = speed;
  }


  //-----------------------------------------------------------------------------
  public void SetSpeed(float speed)
  {
    // Sets the speed immediately and recomputes the lead time, with no easing.
    m_noteTargetSpeedFactor = speed;
    m_noteSpeedFactor = speed;
    CalcStartTime();
  }


  //-----------------------------------------------------------------------------
  public void   SkillStart( CsyCardSkill skill )
  {
    // Each change to the active card skills rebuilds both skill tables from scratch.
    m_activeSkillList.Add( skill );
    SkillCalcEffects();
  }


  //-----------------------------------------------------------------------------
  public void   SkillEnd( CsyCardSkill skill )
  {
    // Remove drops only the first matching entry; the tables are then rebuilt.
    m_activeSkillList.Remove( skill );
    SkillCalcEffects();
  }


  //-----------------------------------------------------------------------------
  public void   SkillStart( CsyLeaderSkill skill )
  {
    // Leader skills are not folded into tables; GetAdjustedNoteRating reads them on every rating.
    m_activeLeaderSkills.Add( skill );
    SkillCalcEffects();
  }


  //-----------------------------------------------------------------------------
  public void   SkillEnd( CsyLeaderSkill skill )
  {
    m_activeLeaderSkills.Remove( skill );
    SkillCalcEffects();
  }

  public void PerfectPlayingNotes(float range)
  {
    // Walks notes from the first unfinished one and stops at the first note starting more than
    // range ms after now. This relies on start times being in order.
    for (int i = m_noteDoneIndex; i < m_listNote.Count; i++)
    {
      CsyNote note = m_listNote[i];
      float delta = note.TimeStart - m_playbackTime;
      if (delta > range)
        break;

      // Notes in the covered span are rated PERFECT through the silent paths, which set the rating
      // and notify listeners without effects or chime, and are then destroyed. Notes in other
      // states are left as they are.
      switch (note.State)
      {
        case CsyNote.eState.HOLDING:
          {
            NoteSilentRelease(note, CsyNoteRating.PERFECT);
            NoteDestroy(note);
          }
          break;
        case CsyNote.eState.PLAYING:
        case CsyNote.eState.NONE:
          {
            NoteSilentHit(note, CsyNoteRating.PERFECT);
            // Two-segment notes get a silent PERFECT release as well, so both of their ratings are
            // filled.
            if (note.NoteType.SegmentCount > 1)
            {
              NoteSilentRelease(note, CsyNoteRating.PERFECT);
            }
            NoteDestroy(note);
          }
          break;
      }
    }
  }

  public void ClearMissedNotes()
  {
    // Destroys every MISS note at once instead of waiting for its fade-out.
    for (int i = m_noteDoneIndex; i < m_listNote.Count; i++)
    {
      CsyNote note = m_listNote[i];
      switch (note.State)
      {
        case CsyNote.eState.MISS:
          {
            NoteDestroy(note);
          }
          break;
        default:
          break;
      }

    }
  }

  //-----------------------------------------------------------------------------
  protected void SmoothTime(float time)
  {
    // The previous time is saved before the update, so the delta and BPM checks can see the span
    // this frame covers.
    m_playbackTimePrev     = m_playbackTime;

    // Step of the input clock since the last call.
    float timeDelta = time - m_playbackTimeActual;

    float adjustedTime = 33.333f;

    // occasionally this value will be 0.  (Android.)
    if (timeDelta == 0.0f && time >= 2000.0f)
    {
      // A zero step after the first 2000 ms adds one 1/30 s frame to the smoothing offset.
      m_playbackSmoothOffset += 33.333f; // 1/30 sec in milliseconds
    }
    else if (timeDelta > adjustedTime)
    {
      // Any step larger than 33.333 ms subtracts its excess. For example, a 50 ms step lowers the
      // offset by 16.667.
      m_playbackSmoothOffset -= (timeDelta - adjustedTime);
    }

    // The offset decays each call by 10% and then one more unit toward zero, snapping to zero once
    // within 1. For example, 10 becomes 8, then 6.2.
    if (m_playbackSmoothOffset > 0)
    {
      m_playbackSmoothOffset *= 0.9f;
      m_playbackSmoothOffset -= 1;

      if (m_playbackSmoothOffset < 1)
      {
        m_playbackSmoothOffset = 0;
      }
    }
    else if (m_playbackSmoothOffset < 0)
    {
      m_playbackSmoothOffset *= 0.9f;
      m_playbackSmoothOffset += 1;

      if (m_playbackSmoothOffset > -1)
      {
        m_playbackSmoothOffset = 0;
      }
    }

    m_playbackTimeActual = time;


    if (Application.platform == RuntimePlatform.Android)
    {
      // Playback time is the input time plus the offset set by SetPlaybackOffset.
      m_playbackTime          = time + m_playbackOffset;
    }
    else
    {
      m_playbackTime          = time + m_playbackOffset;
    }


    // How far playback time moved this frame. It can be negative if the input time goes back.
    m_playbackTimeDelta     = m_playbackTime - m_playbackTimePrev;
  } // SmoothTime()


  //-----------------------------------------------------------------------------
  protected void UpdateSpeed()
  {
    // Changes speed by m_noteSpeedLerpRate per second in the target's direction. For example, 1.0
    // toward 1.5 at rate 1 with a 16 ms frame gives 1.016.
    if (m_noteSpeedFactor != m_noteTargetSpeedFactor)
    {
      float delta = m_noteTargetSpeedFactor - m_noteSpeedFactor;
      delta = Mathf.Sign(delta);
      delta = delta * m_noteSpeedLerpRate * Time.deltaTime;

      float testSpeedFactor = m_noteSpeedFactor + delta;
      if(delta < 0)
      {
        // Clamping to the target stops the step from overshooting.
        m_noteSpeedFactor = Mathf.Clamp(testSpeedFactor, m_noteTargetSpeedFactor, m_noteSpeedFactor);
      }
      else
      {
        m_noteSpeedFactor = Mathf.Clamp(testSpeedFactor, m_noteSpeedFactor, m_noteTargetSpeedFactor);
      }

      // The lead time depends on speed, so it is recomputed on every change.
      CalcStartTime();
    }
  }


  //-----------------------------------------------------------------------------
  protected void UpdateBPM()
  {
    // Checks the BPM entries not yet applied and takes any whose time falls within the span from
    // the previous to the current playback time. Later entries in the same span overwrite earlier
    // ones.
    for (int i = m_bpmCount; i < m_songData.BpmCount; i++)
    {
      CsyBpmData bpmData = m_songData.BPMData[i];

      if( m_playbackTimePrev <= bpmData.Time && bpmData.Time <= m_playbackTime && m_bpmCount <= i)
      {
        m_targetBpm = bpmData.Bpm;
        m_bpmCount++;
      }
    }


    // Eases the current BPM toward the target at m_bpmLerpRate per second, clamped so it never
    // passes the target.
    if( m_targetBpm != m_bpm )
    {
      float delta = m_targetBpm - m_bpm;
      delta = Mathf.Sign(delta);
      delta *= m_bpmLerpRate * Time.deltaTime;

      float testBpm = m_bpm + delta;
      if(delta < 0)
      {
        m_bpm = Mathf.Clamp(testBpm, m_targetBpm, m_bpm);
      }
      else
      {
        m_bpm = Mathf.Clamp(testBpm, m_bpm, m_targetBpm);
      }

      CalcStartTime();
    }
  }

  //-----------------------------------------------------------------------------
  protected void UpdateNotes()
  {
    // The OK window including any skill frame bonus, used below for late misses on normal notes.
    float okTimeRange = AdjustedTimeRange(CsyNoteRating.OK);

    // Starts at the first unfinished note, so done notes at the front are not revisited.
    for (int i = m_noteDoneIndex; i < m_listNote.Count; i++)
    {
      CsyNote note = m_listNote[i];

      bool breakLoop = false;
      float deltaTime = 0.0f;

      switch (note.State)
      {
        // A waiting note either starts (DIRECTION) or begins playing once the lead time is
        // reached.
        case CsyNote.eState.NONE:
          // DIRECTION notes get no sprites; they only fire their start event once playback passes
          // TimeStart.
          if (note.NoteType.SuperType == CsyNoteType.eSuperType.DIRECTION)
          {
            if (m_playbackTime > note.TimeStart)
            {
              if (!note.Started)
              {
                NoteStart(note);
              }
            }
          }
          else if (m_playbackTime > note.TimeStart - m_noteStartTime)
          {
            // A note that is due but already past its end plus the OK window is destroyed without
            // being shown, which happens for example when playback jumps ahead.
            if (m_playbackTime < note.TimeEnd + CsyNoteRating.OK.TimeRangeMS)
            {
              NotePlay(note);
            }
            else
            {
              NoteDestroy(note);
            }
          }
          else
          {
            // Stops at the first waiting note that is not yet due. Later notes are assumed to be
            // due later still, which is why the list is kept in time order.
            breakLoop = true;
          }
          break;
        case CsyNote.eState.PLAYING:
          // Playing notes are moved on screen every frame, whatever happens to them below.
          NoteUpdate(note);

          deltaTime = note.TimeStart - m_playbackTime;

          // Autohit rates PERFECT once the note is within 20% of the PERFECT early window, and
          // also once it has passed.
          if (m_bAutohit)
          {
            if (deltaTime < CsyNoteRating.PERFECT.TimeRangeMS * 0.2f)
            {
              NoteHit(note, CsyNoteRating.PERFECT);
            }
          }
          else
          {
            // The start event fires when playback reaches TimeStart, whether or not the player has
            // pressed.
            if (m_playbackTime >= note.TimeStart)
            {
              NoteStart(note);
            }

            // An ACTION note never pressed is released at its end. The zero delta means its rating
            // comes from drag time, which is then zero.
            if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
            {
              if (m_playbackTime > note.TimeEnd)
              {
                NoteRelease(note, 0);
              }
            }
            else if( note.NoteType.IsSlide )
            {
              // Slide notes wait for a slide gesture in the matching direction. A gesture that
              // rates MISS leaves the note playing.
              if( m_padOnSlide )
              {
                if( SlideMatch(m_padVec, note.NoteType) )
                {
                  CsyNoteRating rating = GetAdjustedSlideNoteRating(deltaTime);

                  if (rating != CsyNoteRating.MISS)
                  {
                    NoteHit(note, rating);
                  }
                }
              }
              else if( deltaTime < -CsyNoteRating.OK.TimeRangeSlideEndMS )
              {
                // Without a slide, the note is missed once it is later than the OK slide end
                // window.
                NoteMissPass(note);
              }
            }
            else if (deltaTime < -okTimeRange)
            {
              // Other notes are missed once they are later than the widened OK window.
              NoteMissPass(note);
            }
          }
          break;
        case CsyNote.eState.HOLDING:
          // Held notes keep updating their sprites while held.
          NoteUpdate(note);

          // HOLD notes release by themselves at their end with a zero delta, which rates as the
          // tightest window that contains zero.
          if (note.NoteType.SuperType == CsyNoteType.eSuperType.HOLD)
          {
            if (m_playbackTime >= note.TimeEnd)
            {
              NoteRelease(note, 0);
            }
          }
          else if (note.NoteType.SuperType == CsyNoteType.eSuperType.RANGE)
          {
            deltaTime = note.TimeEnd - m_playbackTime;

            // Near a RANGE note's slide end, slide detection is re-armed once, with the origin
            // moved to the current pointer position so only the final flick is measured.
            if ((deltaTime < CsyNoteRating.OK.TimeRangeSlideMS) && note.NoteTypeEnd.IsSlide )
            {
              if (!m_bInSliderRange)
              {
                m_bInSliderRange = true;
                m_padTimeDown = 0.0f;
                m_padDist = 0.0f;
                m_padCanSlide = true;
                m_padPosInit = m_padPos;
              }
            }

            // Autohit releases RANGE notes with PERFECT at their end.
            if (m_bAutohit)
            {
              if (m_playbackTime >= note.TimeEnd)
              {
                NoteRelease(note, CsyNoteRating.PERFECT);
              }
            }
            else if( note.NoteType.IsSlide )
            {
              // Past the slide end window, the note releases with its best rating so far, or
              // misses when there is none.
              if (m_playbackTime > note.TimeEnd + CsyNoteRating.OK.TimeRangeSlideEndMS)
              {
                if ((note.RatingBest == CsyNoteRating.NONE) || (note.RatingBest == null))
                {
                  NoteMissEnd(note);
                }
                else
                {
                  NoteRelease(note, note.RatingBest);
                }

                m_bInSliderRange = false;
              }
              else if( m_padOnSlide && SlideMatch(m_padVec, note.NoteType) )
              {
                // A matching slide before that deadline releases the note with its slide timing
                // rating. A MISS rating leaves it held, but the slider range still ends.
                CsyNoteRating rating = GetAdjustedSlideNoteRating(deltaTime);

                if (rating != CsyNoteRating.MISS)
                {
                  NoteRelease(note, rating);
                }

                m_bInSliderRange = false;
              }
            }
            else if( m_playbackTime > note.TimeEnd + okTimeRange )
            {
              // RANGE notes without a slide must be released by OnRelease. Once past their end
              // plus the OK window, they miss.
              NoteMissEnd(note);
            }
          }
          else if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
          {
            // ACTION notes release at their end. Between start and end, dragging stops after the
            // pointer has been still for ACTION_MAX_IDLE_TIME and resumes once it moves again.
            if (m_playbackTime >= note.TimeEnd)
            {
              NoteRelease(note, 0.0f);
            }
            else if(note.Dragging)
            {
              if ( (Time.time - m_timeLastPosMoved >= ACTION_MAX_IDLE_TIME) && !m_bAutohit )
              {
                NoteDragStop(note);
              }
            }
            else if ((Time.time - m_timeLastPosMoved) < ACTION_MAX_IDLE_TIME)
            {
              NoteDragStart(note);
            }
          }
          break;
        case CsyNote.eState.HIT:
          // A fully hit note is destroyed on the next frame after its hit.
          NoteDestroy(note);
          break;
        case CsyNote.eState.MISS:
          // Missed notes keep updating, so their sprites fade out, until NOTE_END_TIME after their
          // end.
          NoteUpdate(note);

          if (m_playbackTime >= (note.TimeEnd + NOTE_END_TIME))
          {
            NoteDestroy(note);
          }
          break;
        case CsyNote.eState.RELEASED:
          // Released notes stay on screen, fading, until their end time has passed.
          NoteUpdate(note);

          if (m_playbackTime >= note.TimeEnd)
          {
            NoteDestroy(note);
          }
          break;
        case CsyNote.eState.DONE:
          // The done index advances only across a contiguous run. For example, if notes 0 and 1
          // are DONE, 2 is HOLDING and 3 is DONE, it stops at 2.
          if (i == m_noteDoneIndex)
            m_noteDoneIndex = i + 1;
          break;
      }

      if (breakLoop) { break; }
    }
  }


  //-----------------------------------------------------------------------------
  /// <summary>
  /// エフェクトの更新.
  /// </summary>
  protected void UpdateEffects()
  {
    // After RemoveAt the index steps back, so the element that moved into this slot is checked
    // next.
    for (var i = 0; i < m_listEffect.Count; ++i)
    {
      if (!m_listEffect[i].IsPlaying())
      {
        m_poolEffectHit.FreeObj(m_listEffect[i]);
        m_listEffect.RemoveAt(i);

        --i;
      }
    }
  } // UpdateEffects()

  //-----------------------------------------------------------------------------
  /// <summary>
  /// ノートが終わったら.
  /// </summary>
  protected void OnNotesFinished()
  {
    m_bNotesFinished = true;
  } // OnNotesFinished()


  //-----------------------------------------------------------------------------
  /// <summary>
  /// ノートを演奏.
  /// </summary>
  protected virtual void NotePlay(CsyNote note)
  {
    // Move the note to playing before any sprites are created.
    note.Play();

    // Gap from the previous spawned note's end, as a fraction of the lead time. For example, with
    // a 2400 ms lead, a 300 ms gap gives 0.125, below 0.2, so the depth offset increases.
    float timeDelta = note.TimeStart - m_timeLastNoteCreated;
    float timeRel = TimeToRelLength(timeDelta);
    if (timeRel >= 0.2f)
    {
      m_noteSpriteCurrentOffset = 0;
    }
    else
    {
      m_noteSpriteCurrentOffset++;
    }
    
    // Each note gets two sprites, lane 0 and lane 1. NoteSpriteUpdate places the first on the
    // negative x side and the other on the positive side.
    CreateNote(note, 0);
    CreateNote(note, 1);
    // Positions and scales the new sprites in the frame they are created.
    NoteUpdate(note);
    m_timeLastNoteCreated = note.TimeEnd;
  } // NotePlay()


  //-----------------------------------------------------------------------------
  protected virtual void NoteStart(CsyNote note)
  {
    // Guards against duplicate start events; UpdateNotes and NoteHit can both reach here for the
    // same note.
    if (note.Started)
      return;

    note.Start(m_playbackTime);

    for (var i = 0; i < m_listNoteEventListener.Count; ++i)
    {
      m_listNoteEventListener[i].OnNoteStart(note);
    }
  }


  //-----------------------------------------------------------------------------
  protected virtual void NoteHit(CsyNote note, float deltaTime, int lane)
  {
    // Repeat presses on an already hit note are ignored, except for ACTION notes, which can be
    // pressed again to resume dragging.
    if ((note.HitCount > 0)
     && (note.NoteType.SuperType != CsyNoteType.eSuperType.ACTION))
    {
      return;
    }

    note.Lane = lane;

    // Rates with and without skills. When they differ, RatingOld keeps the rating from timing
    // alone.
    CsyNoteRating adjustedRating = GetAdjustedNoteRating(deltaTime);
    CsyNoteRating actualRating = GetNoteRating(deltaTime);

    if (actualRating != adjustedRating)
    {
      note.RatingOld = actualRating;
    }

    // ACTION notes are hit with NONE at press; their real rating comes at release from drag time.
    if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
    {
      if (!note.Started)
      {
        NoteStart(note);
      }

      NoteHit(note, CsyNoteRating.NONE);
    }
    else
    {
      NoteHit(note, adjustedRating);
    }
  }

  protected void NoteHit(CsyNote note, CsyNoteRating rating)
  {
    // A rating switched off (Enabled false), other than NONE, counts as a press that hit nothing.
    if ((!rating.Enabled) && (rating != CsyNoteRating.NONE))
    {
      ChimePlay();

      for (int i = 0; i < m_listNoteEventListener.Count; i++)
      {
        m_listNoteEventListener[i].OnPressNoHit();
      }

      return;
    }

    NoteStart(note);

    // Hit decides the note's next state. A note that ends up HIT gets hit effects; any other state
    // is a held note, which gets its hold effect.
    note.Hit(m_playbackTime);
    note.Rating = rating;
    m_lastCallId = note.NoteDataStart.CallId;


    if (!SpritesDisabled)
    {
      if (note.State == CsyNote.eState.HIT)
      {
        // Create hit effects
        //---------------------------------
        CreateEffects(note);
        //---------------------------------
      }
      else
      {
        StartHoldEffect(note);
        m_bIsHolding = true;
      }
    }


    // ACTION notes start dragging as soon as they are hit.
    if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
    {
      NoteDragStart(note);
    }

    if (Chime)
    {
      if (m_useSoundPool)
      {
        BelvevexSoundPoolAndroid.Play(m_chimeSoundPoolId);
      }
      else
      {
        BelvevexAudioManager.Play2D(m_audioChime, false);
      }
    }

    // Listeners receive the note with a zero second argument.
    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteHit(note, 0);
    }
  }

  protected void NoteDragStart(CsyNote note)
  {
    // ACTION notes reuse the hold or range effect that StartHoldEffect picks by GFX type.
    note.DragStart(m_playbackTime);
    StartHoldEffect(note);

    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteDragStart(note);
    }
  }

  protected void NoteDragStop(CsyNote note)
  {
    // Only the hold effect is stopped here, which is the one StartHoldEffect plays for ACTION GFX.
    note.DragStop(m_playbackTime);
    m_aeEffectHold.Stop();
    m_aeEffectHold.SetVisible(false);

    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteDragStop(note);
    }
  }


  //-----------------------------------------------------------------------------
  protected void NoteMissHit(CsyNote note)
  {
    // Skills can turn a miss into a real hit; RatingOld then records that the timing alone was a
    // MISS.
    CsyNoteRating adjustedRating = GetAdjustedNoteRating(CsyNoteRating.MISS);

    if (adjustedRating != CsyNoteRating.MISS)
    {
      note.RatingOld = CsyNoteRating.MISS;
      NoteHit(note, adjustedRating);
      return;
    }

    note.MissHit(m_playbackTime);
    m_lastCallId = note.NoteDataStart.CallId;


    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteMissHit(note);
    }

    ChimePlay();
  } // NoteMissHit()


  //-----------------------------------------------------------------------------
  protected void NoteMissEnd(CsyNote note)
  {
    // A held note that ran out is released with MISS, or with whatever the skills turn MISS into.
    CsyNoteRating adjustedRating = GetAdjustedNoteRating(CsyNoteRating.MISS);

    if (adjustedRating != CsyNoteRating.MISS)
    {
      note.RatingOld = CsyNoteRating.MISS;
    }

    NoteRelease(note, adjustedRating);
  } // NoteMissEnd()


  //-----------------------------------------------------------------------------
  protected void NoteMissPass(CsyNote note)
  {
    // As with a missed press, skills may convert the pass into a hit; otherwise the note is marked
    // missed and listeners are told.
    CsyNoteRating adjustedRating = GetAdjustedNoteRating(CsyNoteRating.MISS);

    if (adjustedRating != CsyNoteRating.MISS)
    {
      note.RatingOld = CsyNoteRating.MISS;
      NoteHit(note, adjustedRating);
      return;
    }

    note.Miss(m_playbackTime);
    m_lastCallId = note.NoteDataStart.CallId;


    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteMiss(note);
    }
  } // NoteMissPass()


  //-----------------------------------------------------------------------------
  protected virtual void NoteRelease(CsyNote note, float deltaTime)
  {
    CsyNoteRating rating = null;

    // ACTION notes are rated by how much of their duration was spent dragging.
    if (note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION)
    {
      if (note.Dragging)
      {
        NoteDragStop(note);
      }

      // An early release only stops dragging; the note stays held and can resume.
      if (m_playbackTime < note.TimeEnd)
      {
        return;
      }

      // For example, 1500 ms of dragging on a 2000 ms note gives 0.75, which is compared against
      // each rating's threshold.
      float percentage = note.DragTime / note.TimeDelta;

      rating = GetActionNoteRating(percentage);

      // Total pointer travel under ACTION_MIN_MOVE_DIST caps any passing rating at OK.
      if ((m_totalActionMoveDist < ACTION_MIN_MOVE_DIST) && (rating != CsyNoteRating.MISS))
      {
        rating = CsyNoteRating.OK;
      }

      if (Autohit)
        rating = CsyNoteRating.PERFECT;

      rating = GetAdjustedNoteRating(rating);

      // The timing rating from the delta is kept as RatingOld whenever it differs from the final
      // rating.
      CsyNoteRating actualRating = GetNoteRating(deltaTime);

      if (actualRating != rating)
      {
        note.RatingOld = actualRating;
      }
    }
    else
    {
      // Other notes are rated by timing at the end, with skills applied.
      rating = GetAdjustedNoteRating(deltaTime);

      CsyNoteRating actualRating = GetNoteRating(deltaTime);

      if (actualRating != rating)
      {
        note.RatingOld = actualRating;
      }
    }

    NoteRelease(note, rating);
  } // NoteRelease()


  //-----------------------------------------------------------------------------
  protected virtual void NoteRelease(CsyNote note, CsyNoteRating rating)
  {
    // A rating switched off is stored as MISS.
    if (!rating.Enabled)
    {
      note.RatingEnd = CsyNoteRating.MISS;
    }
    else
    {
      note.RatingEnd = rating;
    }
    
    m_bIsHolding = false;

    note.Release(m_playbackTime);

    // The effect for the note's GFX type is stopped and hidden.
    if(note.NoteType.GFXType == CsyNoteType.eGFXType.HOLD)
    {
      m_aeEffectHold.Stop();
      m_aeEffectHold.SetVisible(false);
    }
    else if(note.NoteType.GFXType == CsyNoteType.eGFXType.RANGE)
    {
      m_aeEffectRange.Stop();
      m_aeEffectRange.SetVisible(false);
    }

    // Only a successful release records its call id and spawns release effects.
    if (note.RatingEnd != CsyNoteRating.MISS)
    {
      m_lastCallId = note.NoteDataEnd.CallId;
      CreateEffects(note);        // Create release effects
    }
    else
    {
      m_lastCallId = 0;
    }

    // The release chime is skipped in RHYTHM mode, and for MISS or NONE results.
    if ((note.RatingEnd != CsyNoteRating.MISS) &&
      (note.RatingEnd != CsyNoteRating.NONE) && 
      CsyGameControllerBase.Instance.LivePlayerData.PlayMode != ePlayMode.RHYTHM)
    {
      ChimePlay();
    }


    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteRelease(note);
    }
  } // NoteRelease()


  //-----------------------------------------------------------------------------
  protected void NoteDestroy(CsyNote note)
  {
    // Marks the note DONE so UpdateNotes can advance past it, then returns its sprites to their
    // pools.
    note.Done();

    DestroyNoteSprites(note);

    // Stops the effect matching the note's GFX type, so a destroyed hold or range note never
    // leaves its effect running.
    if (note.NoteType.GFXType == CsyNoteType.eGFXType.HOLD)
    {
      m_aeEffectHold.Stop();
      m_aeEffectHold.SetVisible(false);
    }
    else if (note.NoteType.GFXType == CsyNoteType.eGFXType.RANGE)
    {
      m_aeEffectRange.Stop();
      m_aeEffectRange.SetVisible(false);
    }
  } // NoteDestroy()


  //-----------------------------------------------------------------------------
  protected virtual void NoteUpdate(CsyNote note)
  {
    // Works out sprite scales and position from the time left to the note's start and end.
    float scaleStart = 0.0f;
    float deltaTimeEnd = note.TimeEnd - m_playbackTime;
    float deltaTimeStart = note.TimeStart - m_playbackTime;
    // fper is the inverse of the OK window, so one OK window of elapsed time maps to one unit of
    // scale.
    float fper = 1.0f / CsyNoteRating.OK.TimeRangeMS; 
    // The value stays clamped at 1 until TimeStart, then drops to 0 over one OK window. For
    // example, with a 100 ms window, 50 ms past the start gives 0.5.
    float scaleEnd = deltaTimeStart * fper + 1.0f; // 急に出ると乱れるのでスケールイン処理を行う
    // The same ramp as above, measured from TimeEnd.
    float scaleVert = deltaTimeEnd * fper + 1.0f;
    float interpOut = 1.0f;

    scaleEnd = Mathf.Clamp(scaleEnd, 0.0f, 1.0f);
    scaleVert = Mathf.Clamp(scaleVert, 0.0f, 1.0f);

    // The remaining time is clamped between 0 and the lead time plus the note's duration before it
    // is turned into a length.
    deltaTimeEnd  = Mathf.Clamp(deltaTimeEnd, 0.0f, m_noteStartTime + note.TimeDelta);
    scaleStart  = TimeToLength(deltaTimeEnd);

    //-----------------------------------------------------------------------------
    // Start処理だけは画面外に出さないようにスケールする.
    float deltaTimeStartPos = Mathf.Min(deltaTimeEnd, note.TimeDelta);  
    // The start is capped at the note's duration, so it never maps past the lead distance.
    deltaTimeStartPos = TimeToLength(deltaTimeStartPos);
    //-----------------------------------------------------------------------------


    if (note.State == CsyNote.eState.MISS || note.State == CsyNote.eState.RELEASED)
    {
      // Missed and released notes fade over 166 ms from release. For example, 83 ms after release
      // gives 0.5.
      interpOut = Mathf.Clamp(1.0f - ((m_playbackTime - note.ReleaseTime) / 166.0f), 0.0f, 1.0f);
    }

    NoteSpriteUpdate(note, scaleEnd, scaleVert, interpOut, scaleStart, deltaTimeStartPos);
  } // NoteUpdate()

  protected virtual void NoteSilentHit(CsyNote note, CsyNoteRating rating)
  {
    // Sets only the rating and notifies listeners. There is no state change, effect, chime or call
    // id.
    note.Rating = rating;

    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteSilentHit(note);
    }
  }

  protected virtual void NoteSilentRelease(CsyNote note, CsyNoteRating rating)
  {
    // Sets only the end rating and notifies listeners.
    note.RatingEnd = rating;

    for (int i = 0; i < m_listNoteEventListener.Count; i++)
    {
      m_listNoteEventListener[i].OnNoteSilentRelease(note);
    }
  }

  //-----------------------------------------------------------------------------
  /// <summary>
  /// ノートスプライトの更新.
  /// </summary>
  protected virtual void NoteSpriteUpdate(CsyNote note, float scaleStart, float scaleEnd, float scaleVert, float deltaPos, float delta)
  {
    // The fourth argument sets the x position: the first sprite at its negative and the rest at
    // its positive, so the pair moves symmetrically.
    for (int i = 0; i < note.NoteSpriteList.Count; i++)
    {
      CsyNoteSprite noteSprite = note.NoteSpriteList[i];
      noteSprite.SetScaleStart(scaleStart);
      noteSprite.SetScaleEnd(scaleEnd);
      noteSprite.SetScaleVert(scaleVert);
      noteSprite.SetDelta(delta);

      Vector3 pos = noteSprite.Position;
      if (i == 0)
      {
        noteSprite.Position = new Vector3(-deltaPos, pos.y, pos.z);
      }
      else
      {
        noteSprite.Position = new Vector3(deltaPos, pos.y, pos.z);
      }
    }
  } // NoteSpriteUpdate()

  //-----------------------------------------------------------------------------
  protected void SkillCalcEffects()
  {
    // Slots in the six-entry skill tables that each card skill effect writes to.
    int MissOkIndex = 4;
    int OkIndex = 3;
    int GoodIndex = 2;
    int PerfectIndex = 1;

    // Set default values
    for (int i = 0; i < 6; i++)
    {
      // Defaults are no extra range and each rating mapped to itself, so the tables rebuild from
      // scratch each time.
      m_skillFrameRangeIncrease[i] = 0;
      m_skillRatingAdjust[i] = (CsyNoteRating.eType)(i);
    }

    for (int i = 0; i < m_activeSkillList.Count; i++)
    {
      // Only the range-up effects read the numeric value, as a frame count.
      int val = (int)m_activeSkillList[i].EffectValue;

      switch (m_activeSkillList[i].EffectType)
      {
        case eSkillEffect.RATING_MISS_TO_OK:
          // Remap effects merge into any existing slot value through CsyNoteRating.Compare, so
          // several active skills combine on the same slot.
          m_skillRatingAdjust[MissOkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[MissOkIndex], CsyNoteRating.OK.Type);
          break;

        case eSkillEffect.RATING_OK_TO_GOOD:
          m_skillRatingAdjust[OkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[OkIndex], CsyNoteRating.GOOD.Type);
          break;

        case eSkillEffect.RATING_GOOD_TO_PERFECT:
          m_skillRatingAdjust[GoodIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[GoodIndex], CsyNoteRating.PERFECT.Type);
          break;

        case eSkillEffect.RATING_MISS_OK_RATING_UP:
          m_skillRatingAdjust[MissOkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[MissOkIndex], CsyNoteRating.OK.Type);
          m_skillRatingAdjust[OkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[OkIndex], CsyNoteRating.GOOD.Type);
          break;

        case eSkillEffect.RATING_MISS_OK_GOOD_RATING_UP:
          m_skillRatingAdjust[MissOkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[MissOkIndex], CsyNoteRating.OK.Type);
          m_skillRatingAdjust[OkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[OkIndex], CsyNoteRating.GOOD.Type);
          m_skillRatingAdjust[GoodIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[GoodIndex], CsyNoteRating.PERFECT.Type);
          break;

        case eSkillEffect.RATING_MISS_OK_GOOD_TO_PERFECT:
          m_skillRatingAdjust[MissOkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[MissOkIndex], CsyNoteRating.PERFECT.Type);
          m_skillRatingAdjust[OkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[OkIndex], CsyNoteRating.PERFECT.Type);
          m_skillRatingAdjust[GoodIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[GoodIndex], CsyNoteRating.PERFECT.Type);
          break;

        case eSkillEffect.RATING_OK_GOOD_RATING_UP:
          m_skillRatingAdjust[OkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[OkIndex], CsyNoteRating.GOOD.Type);
          m_skillRatingAdjust[GoodIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[GoodIndex], CsyNoteRating.PERFECT.Type);
          break;

        case eSkillEffect.RATING_OK_GOOD_TO_PERFECT:
          m_skillRatingAdjust[OkIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[OkIndex], CsyNoteRating.PERFECT.Type);
          m_skillRatingAdjust[GoodIndex] = CsyNoteRating.Compare(m_skillRatingAdjust[GoodIndex], CsyNoteRating.PERFECT.Type);
          break;

        case eSkillEffect.RATING_PERFECT_RANGE_UP:
          // The largest frame bonus wins rather than bonuses adding up. For example, skills of 2
          // and 3 frames give 3 frames, about 100 ms.
          m_skillFrameRangeIncrease[PerfectIndex] = Mathf.Max(m_skillFrameRangeIncrease[PerfectIndex], val);
          break;

        case eSkillEffect.RATING_GOOD_PERFECT_RANGE_UP:
          m_skillFrameRangeIncrease[PerfectIndex] = Mathf.Max(m_skillFrameRangeIncrease[PerfectIndex], val);
          m_skillFrameRangeIncrease[GoodIndex] = Mathf.Max(m_skillFrameRangeIncrease[GoodIndex], val);
          break;

        case eSkillEffect.RATING_OK_GOOD_PERFECT_RANGE_UP:
          m_skillFrameRangeIncrease[PerfectIndex] = Mathf.Max(m_skillFrameRangeIncrease[PerfectIndex], val);
          m_skillFrameRangeIncrease[GoodIndex] = Mathf.Max(m_skillFrameRangeIncrease[GoodIndex], val);
          m_skillFrameRangeIncrease[OkIndex] = Mathf.Max(m_skillFrameRangeIncrease[OkIndex], val);
          break;

        default:
          break;
      }
    }
  } // SkillCalcEffects()


  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetAdjustedNoteRating(CsyNoteRating rating)
  {
    CsyNoteRating adjustedRating = rating;

    // A non-zero slot replaces the rating with the mapped type; a zero slot leaves it unchanged.
    if (0 != m_skillRatingAdjust[(int)rating.Type])
    {
      adjustedRating = CsyNoteRating.GetRating(m_skillRatingAdjust[(int)rating.Type]);
    }

    for (int i = 0; i < m_activeLeaderSkills.Count; i++)
    {
      // A leader skill applies while its count is under its limit; a limit of 0 means no limit.
      if ((m_activeLeaderSkills[i].ActivationCount < m_activeLeaderSkills[i].ActivationLimit) ||
        (m_activeLeaderSkills[i].ActivationLimit == 0))
      {
        // Leader skills are applied in order, each seeing the result of the ones before it, and
        // every upgrade uses one activation.
        switch (m_activeLeaderSkills[i].EffectType)
        {
          case eLeaderSkillEffect.RATING_MISS_TO_OK:
            if ((adjustedRating == CsyNoteRating.MISS) || (adjustedRating == CsyNoteRating.MISS_HIT))
            {
              adjustedRating = CsyNoteRating.OK;
              m_activeLeaderSkills[i].ActivationCount += 1;
            }
            break;

          case eLeaderSkillEffect.RATING_MISS_OK_GOOD_RATING_UP:
            if ((adjustedRating == CsyNoteRating.MISS) || (adjustedRating == CsyNoteRating.MISS_HIT) ||
              (adjustedRating == CsyNoteRating.OK) || (adjustedRating == CsyNoteRating.GOOD))
            {
              // Raises the rating one step through NextRating.
              adjustedRating = adjustedRating.NextRating;
              m_activeLeaderSkills[i].ActivationCount += 1;
            }
            break;

          case eLeaderSkillEffect.RATING_MISS_OK_GOOD_TO_PERFECT:
            if ((adjustedRating == CsyNoteRating.MISS) || (adjustedRating == CsyNoteRating.MISS_HIT) ||
              (adjustedRating == CsyNoteRating.OK) || (adjustedRating == CsyNoteRating.GOOD))
            {
              adjustedRating = CsyNoteRating.PERFECT;
              m_activeLeaderSkills[i].ActivationCount += 1;
            }
            break;

          case eLeaderSkillEffect.RATING_OK_TO_GOOD:
            if (adjustedRating == CsyNoteRating.OK)
            {
              adjustedRating = CsyNoteRating.GOOD;
              m_activeLeaderSkills[i].ActivationCount += 1;
            }
            break;

          case eLeaderSkillEffect.RATING_GOOD_TO_PERFECT:
            if (adjustedRating == CsyNoteRating.GOOD)
            {
              adjustedRating = CsyNoteRating.PERFECT;
              m_activeLeaderSkills[i].ActivationCount += 1;
            }
            break;

          case eLeaderSkillEffect.RATING_OK_GOOD_RATING_UP:
            if (adjustedRating == CsyNoteRating.OK ||
              (adjustedRating == CsyNoteRating.GOOD))
            {
              adjustedRating = adjustedRating.NextRating;
              m_activeLeaderSkills[i].ActivationCount += 1;
            }
            break;

          default:
            break;
        }
      }
    }
    return adjustedRating;
  }


  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetNoteRating(float deltaTime)
  {
    // Frame bonuses become milliseconds at 33.333332 ms per frame.
    float offsetPerfect = m_skillFrameRangeIncrease[(int)CsyNoteRating.PERFECT.Type] * 33.333332f;
    float offsetGood = m_skillFrameRangeIncrease[(int)CsyNoteRating.GOOD.Type] * 33.333332f;
    float offsetOk = m_skillFrameRangeIncrease[(int)CsyNoteRating.OK.Type] * 33.333332f;

    // Windows are checked from narrowest to widest. TimeRangeMS bounds early presses and
    // TimeRangeEndMS bounds late ones. For example, PERFECT 50 ms with a 1-frame bonus accepts up
    // to 83.3 ms early.
    if (deltaTime <= (CsyNoteRating.PERFECT.TimeRangeMS + offsetPerfect) &&
      deltaTime >= (-CsyNoteRating.PERFECT.TimeRangeEndMS - offsetPerfect))
    {
      return CsyNoteRating.PERFECT;
    }
    else if (deltaTime <= (CsyNoteRating.GOOD.TimeRangeMS + offsetGood) &&
      deltaTime >= (-CsyNoteRating.GOOD.TimeRangeEndMS - offsetGood))
    {
      return CsyNoteRating.GOOD;
    }
    else if (deltaTime <= (CsyNoteRating.OK.TimeRangeMS + offsetOk) &&
      deltaTime >= (-CsyNoteRating.OK.TimeRangeEndMS - offsetOk))
    {
      return CsyNoteRating.OK;
    }
    else
    {
      return CsyNoteRating.MISS;
    }
  }

  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetSlideNoteRating(float deltaTime)
  {
    // The same tiered check as GetNoteRating, using the slide-specific early and late windows.
    float offsetPerfect = m_skillFrameRangeIncrease[(int)CsyNoteRating.PERFECT.Type] * 33.333332f;
    float offsetGood = m_skillFrameRangeIncrease[(int)CsyNoteRating.GOOD.Type] * 33.333332f;
    float offsetOk = m_skillFrameRangeIncrease[(int)CsyNoteRating.OK.Type] * 33.333332f;

    if (deltaTime <= (CsyNoteRating.PERFECT.TimeRangeSlideMS + offsetPerfect) &&
      deltaTime >= (-CsyNoteRating.PERFECT.TimeRangeSlideEndMS - offsetPerfect))
    {
      return CsyNoteRating.PERFECT;
    }
    else if (deltaTime <= (CsyNoteRating.GOOD.TimeRangeSlideMS + offsetGood) &&
      deltaTime >= (-CsyNoteRating.GOOD.TimeRangeSlideEndMS - offsetGood))
    {
      return CsyNoteRating.GOOD;
    }
    else if (deltaTime <= (CsyNoteRating.OK.TimeRangeSlideMS + offsetOk) &&
      deltaTime >= (-CsyNoteRating.OK.TimeRangeSlideEndMS - offsetOk))
    {
      return CsyNoteRating.OK;
    }
    else
    {
      return CsyNoteRating.MISS;
    }
  }


  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetActionNoteRating(float percentage)
  {
    // Thresholds are checked from highest to lowest, so the best rating the fraction reaches is
    // returned.
    if (percentage >= CsyNoteRating.PERFECT.ActionPercentThreshold)
    {
      return CsyNoteRating.PERFECT;
    }
    else if (percentage >= CsyNoteRating.GOOD.ActionPercentThreshold)
    {
      return CsyNoteRating.GOOD;
    }
    else if (percentage >= CsyNoteRating.OK.ActionPercentThreshold)
    {
      return CsyNoteRating.OK;
    }
    else
    {
      return CsyNoteRating.MISS;
    }
  }


  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetAdjustedNoteRating(float deltaTime)
  {
    CsyNoteRating actualRating = GetNoteRating(deltaTime);

    return GetAdjustedNoteRating(actualRating);
  }


  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetAdjustedSlideNoteRating(float deltaTime)
  {
    CsyNoteRating actualRating = GetSlideNoteRating(deltaTime);

    return GetAdjustedNoteRating(actualRating);
  }


  //-----------------------------------------------------------------------------
  protected CsyNoteRating GetAdjustedActionRating(float percentage)
  {
    CsyNoteRating actualRating = GetActionNoteRating(percentage);

    return GetAdjustedNoteRating(actualRating);
  }


  //-----------------------------------------------------------------------------
  protected float AdjustedTimeRange(CsyNoteRating rating)
  {
    // Only the early window is widened here. A frame count divided by 30 and times 1000 gives
    // milliseconds; for example, 2 frames adds 66.7 ms.
    float adjustTime = rating.TimeRangeMS;

    adjustTime += (m_skillFrameRangeIncrease[(int)rating.Type] / 30.0f) * 1000.0f;

    return adjustTime;
  }

  //-----------------------------------------------------------------------------
  protected CsyNote GetFirstNote(float time, bool onlyPlaying)
  {
    // Returns the first match in list order, so an earlier-listed note wins over a later one.
    for (int i = 0; i < m_listNote.Count; i++)
    {
      if ((onlyPlaying == false) || (m_listNote[i].State == CsyNote.eState.PLAYING))
      {
        if (time <= m_listNote[i].TimeEnd)
        {
          return m_listNote[i];
        }
      }
    }

    return null;
  }

  //-----------------------------------------------------------------------------
  protected CsyNoteSprite CreateNote(CsyNote note, int lane)
  {
    // Returns null in VIEW mode, where no pools exist.
    if (SpritesDisabled)
      return null;

    CsyNoteSprite noteSprite = null;

    CsyNoteType nt = note.NoteType;

    CsyNoteType.eGFXType gfxType = nt.GFXType;

    // プールのインスタンス.
    BelvevexObjectPool pool = GetNotePool(gfxType);

    // オブジェクトプールからオブジェクトを取り出す.
    noteSprite = pool.AllocObject<CsyNoteSprite>();

    // オブジェクトプールからオブジェクトの取り出しに失敗したらスキップ.
    if (noteSprite == null)
    {
      // An exhausted pool just leaves the note with fewer sprites; play continues.
      Debug.LogWarning("Create Note failed. No Free object in pool");
      return null;
    }

    // ノーツを設定する.
    noteSprite.Setup(note, lane);

    // Sprites go under the note root when one is set, and under this object otherwise.
    if (m_noteRootTransform != null)
    {
      noteSprite.transform.parent = m_noteRootTransform;
    }
    else
    {
      noteSprite.transform.parent = transform;
    }

    // New sprites spawn at the maximum offset, pushed in z by the current stacking offset.
    Vector3 vp = m_vecMaxOffset;
    vp.z += m_noteSpriteCurrentOffset;

    noteSprite.transform.localPosition = vp;
    noteSprite.transform.localScale = Vector3.one;

    // The sprite is tracked both globally and on the note, so End and DestroyNoteSprites can each
    // free it.
    m_listNoteSprite.Add(noteSprite);
    note.AddNoteSprite(noteSprite);
    return noteSprite;
  }

  protected void DestroyNoteSprite(CsyNoteSprite note)
  {
    // The pool is chosen from the sprite's own Type, which must match the pool it came from.
    BelvevexObjectPool pool = GetNotePool(note.Type);

    pool.FreeObj(note);

    m_listNoteSprite.Remove(note);
  }

  protected void DestroyNoteSprites(CsyNote note)
  {
    for (int i = 0; note.NoteSpriteList.Count > i; ++i)
    {
      DestroyNoteSprite(note.NoteSpriteList[i].GetComponent<CsyNoteSprite>());
    }
    // The note's list is emptied after every sprite is returned, so a second destroy frees
    // nothing.
    note.NoteSpriteList.Clear();
  }

  //-----------------------------------------------------------------------------
  /// <summary>
  /// エフェクトを生成.
  /// </summary>
  protected void CreateEffect(CsyNoteSprite note)
  {
    // When the effect pool is exhausted, the effect is skipped.
    GameObject obj = m_poolEffectHit.AllocObject();
    if (null == obj) { return; }
    Vector3 p = Vector3.zero;

    // Every effect appears at the shared spawn point.
    obj.transform.parent = m_effectSpawnPos;
    obj.transform.localPosition = p;
    obj.transform.localScale = Vector3.one;
    BelvevexAEController aec = obj.GetComponent<BelvevexAEController>();

    aec.Play();
    m_listEffect.Add(aec);
  } // CreateEffect()
  protected void CreateEffects(CsyNote note)
  {
    // One hit effect per sprite the note owns.
    for (int i = 0; i < note.NoteSpriteList.Count; ++i)
    {
      CreateEffect(note.NoteSpriteList[i].GetComponent<CsyNoteSprite>());
    }
  }

  protected virtual void StartHoldEffect(CsyNote note)
  {
    if (SpritesDisabled)
      return;

    // ACTION notes reuse the hold effect. Other GFX types play none.
    if (note.NoteType.GFXType == CsyNoteType.eGFXType.HOLD)
    {
      m_aeEffectHold.Play();
    }
    else if (note.NoteType.GFXType == CsyNoteType.eGFXType.RANGE)
    {
      m_aeEffectRange.Play();
    }
    else if (note.NoteType.GFXType == CsyNoteType.eGFXType.ACTION)
    {
      m_aeEffectHold.Play();
    }

    if (note.NoteSpriteList.Count > 0)
    {
      // The animator takes the image of the note's first sprite.
      m_spriteEffect.GetSpriteRenderer().sprite = note.NoteSpriteList[0].SpriteRenderer.sprite;
    }
  }


  //-----------------------------------------------------------------------------
  protected float TimeToLength(float time)
  {
    // 時間から長さへの変換
    time /= m_noteStartTime;
    // Maps time to distance along x. For example, with a 2400 ms lead, 1200 ms gives half of
    // m_vecMaxOffset.x.
    return (time * m_vecMaxOffset.x);
  } // TimeToLength()

  protected float TimeToRelLength(float time)
  {
    // The same ratio without the distance factor; 1.0 equals one full lead time.
    time /= m_noteStartTime;
    return time;

  } // TimeToRelLength()


  //-----------------------------------------------------------------------------
  protected void SetBPMFast(float bpm)
  {
    // Skips easing by setting both current and target BPM.
    m_bpm = bpm;
    m_targetBpm = bpm;

    CalcStartTime();
  }


  //-----------------------------------------------------------------------------
  protected void CalcStartTime()
  {
    // Beats divided by BPM, times 60000, gives milliseconds, then the result is divided by speed.
    // For example, 4 beats at 100 BPM and speed 1 gives 2400 ms; speed 2 gives 1200 ms.
    m_noteStartTime = m_noteStartBeat / m_bpm * 60000.0f / m_noteSpeedFactor;
  }


  //-----------------------------------------------------------------------------
  protected BelvevexObjectPool GetNotePool(CsyNoteType.eGFXType gfxType)
  {
    // GFX types not listed fall back to the simple note pool.
    BelvevexObjectPool pool = m_poolNoteSprite;

    switch (gfxType)
    {
      case CsyNoteType.eGFXType.SIMPLE:
        pool = m_poolNoteSprite;
        break;
      case CsyNoteType.eGFXType.HOLD:
        pool = m_poolNoteHold;
        break;
      case CsyNoteType.eGFXType.RANGE:
        pool = m_poolNoteRange;
        break;
      case CsyNoteType.eGFXType.ACTION:
        pool = m_poolNoteAction;
        break;
    }

    return pool;
  }

  protected void ChimePlay()
  {
    // Plays nothing when the chime is off.
    if (Chime)
    {
      if (m_useSoundPool)
      {
        BelvevexSoundPoolAndroid.Play(m_chimeSoundPoolId);
      }
      else
      {
        BelvevexAudioManager.Play2D(m_audioChime, false);
      }
    }
  }

  static protected bool SlideMatch( Vector3 slideVec, CsyNoteType noteType )
  {
    // A zero vector has no direction, so it never matches.
    if( slideVec == Vector3.zero )
      return false;

    // Angle in degrees: 0 points to +x, 90 to +y, and ±180 to -x.
    float   theta = Mathf.Atan2( slideVec.y, slideVec.x );

    theta *= Mathf.Rad2Deg;

    var iType = noteType.InputType;
    if(iType == CsyNoteType.eInputType.SLIDE_UP)
    {
      // Range bounds are inclusive and overlap, so a 45° vector such as (10, 10) matches UP, RIGHT
      // and UP_RIGHT.
      if(theta >= 45.0f && theta <= 135.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_DOWN)
    {
      if(theta <= -45.0f && theta >= -135.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_LEFT)
    {
      // Left wraps around ±180°, so it needs an or of both ends.
      if(theta <= -135.0f || theta >= +135.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_RIGHT)
    {
      if(theta >= -45.0f && theta <= 45.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_UP_RIGHT)
    {
      if(theta >= 0.0f && theta <= 90.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_UP_LEFT)
    {
      if(theta >= 90.0f && theta <= 180.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_DOWN_RIGHT)
    {
      if(theta <= 0.0f && theta >= -90.0f)
      {
        return true;
      }
    }
    else if(iType == CsyNoteType.eInputType.SLIDE_DOWN_LEFT)
    {
      if(theta <= -90.0f && theta >= -180.0f)
      {
        return true;
      }
    }

    return false;
  }


} // BelvevexNotePlayerModule
