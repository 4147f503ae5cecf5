using System;
using UnityEngine;

namespace prironor.ae
{
	/// <summary>
	/// AEのデータに従ってスプライトを制御するクラス.
	/// </summary>
	public class BelvevexAEController : MonoBehaviour
	{
		/// <summary>
		/// フレームレート(初期).
		/// </summary>
		[SerializeField]
		protected float m_frameRate = 30;


		/// <summary>
		/// タイムスケール(初期).
		/// </summary>
		[SerializeField]
		protected float m_timeScale = 1;

		/// <summary>
		/// z座標の値を無視するかどうか.
		/// </summary>
		[SerializeField]
		protected bool m_bIgnoreZPos = true;

		/// <summary>
		/// AEのデータ（バイナリファイル）.
		/// </summary>
		[SerializeField]
		protected TextAsset m_aeData = null;

		/// <summary>
		/// 専用コンポーネントがついたオブジェクトを登録する.
		/// </summary>
		[SerializeField]
		protected GameObject[] m_sprite;

		/// <summary>
		/// オフセット量.
		/// </summary>
		[SerializeField]
		protected Vector2 m_vecOffset;

		/// <summary>
		/// 本家のワールド座標を使うか.
		/// </summary>
		[SerializeField]
		protected bool m_bUseAEOrigin = false;

		/// <summary>
		/// 最初に再生するかどうか.
		/// </summary>
		[SerializeField]
		protected bool m_bAutoPlay;

		/// <summary>
		/// ループするかどうか.
		/// </summary>
		[SerializeField]
		protected bool m_bLoop = false;

		/// <summary>
		/// リバース再生.
		/// </summary>
		[SerializeField]
		protected bool m_bReversePlayback = false;

		/// <summary>
		/// 再生終了時に非表示にするかどうか.
		/// </summary>
		[SerializeField]
		protected bool m_bHideOnEnd = false;

		/// <summary>
		/// trueにするとスケールを使用しないようにする.
		/// </summary>
		[SerializeField]
		protected bool m_bLockScale = false;

		/// <summary>
		/// trueにすると位置を使用しないようにする.
		/// </summary>
		[SerializeField]
		protected bool m_bLockPosition = false;

		/// <summary>
		/// trueにすると回転を使用しないようにする.
		/// </summary>
		[SerializeField]
		protected bool m_bLockAngle = false;
		/// <summary>
		/// trueにするとインデックスアニメーションを使用しないようにする.
		/// </summary>
		[SerializeField]
		protected bool m_bLockSprite = false;

		/// <summary>
		/// trueにすると色を使用しないようにする.
		/// </summary>
		[SerializeField]
		protected bool m_bLockColor = false;

		/// <summary>
		/// trueにすると有効フラグを無効にする.
		/// </summary>
		[SerializeField]
		protected bool m_bLockEnabled = false;

		/// <summary>
		/// trueにするとアルファ値のみ反映する.
		/// </summary>
		[SerializeField]
		protected bool m_bAnimateAlphaOnly = false;

		/// <summary>
		/// 補間を行うかどうか.
		/// </summary>
		[SerializeField]
		protected bool m_bTween = false;

		/// <summary>
		/// trueにすると経過時間を使用しない.
		/// </summary>
		[SerializeField]
		protected bool m_ignoreTime = false;

		/// <summary>
		/// 再生開始フレーム（そのフレームが再生される）.
		/// </summary>
		[SerializeField]
		protected int m_frameStart;

		/// <summary>
		/// 再生終了フレーム.
		/// </summary>
		[SerializeField]
		protected int m_frameEnd;

		// private.
		/// <summary>
		/// 専用スプライトのトランスフォーム.
		/// </summary>
		protected Transform[] m_spriteTransform;

		/// <summary>
		/// BelvevexUISpriteAnimatorのキャッシュ.
		/// </summary>
		protected prironor.ui.BelvevexUISpriteAnimator[] m_uiSpriteAnimator;

		/// <summary>
		/// SpriteRendererのキャッシュ.
		/// </summary>
		protected SpriteRenderer[] m_spriteRenderer;
		/// <summary>
		/// UIElementのキャッシュ.
		/// </summary>
		protected prironor.ui.BelvevexUIElementBase[] m_uiElement;

		/// <summary>
		/// AEのパース済みデータ.
		/// </summary>
		protected AEData m_AEData;

		/// <summary>
		/// 前回のフレームのデータ（差分に使われる）.
		/// </summary>
		protected AEFrameData[] m_AEFrameDataPrev;

		/// <summary>
		/// 補間を使う場合に使われる.
		/// </summary>
		protected AEFrameData m_AEFrameDataTweened;

		/// <summary>
		/// 再生時間開始.
		/// </summary>
		protected float m_timePlaybackStart;

		/// <summary>
		/// AEのデータバイナリ.
		/// </summary>
		protected byte[] dataBytes;

		/// <summary>
		/// 再生ヘッドの位置（フレーム）.
		/// </summary>
		protected float m_playbackPos;

		/// <summary>
		/// 再生開始時間.
		/// </summary>
		protected float m_playbackStart;

		/// <summary>
		/// 経過時間.
		/// </summary>
		protected float m_timeElapsed;

		/// <summary>
		/// 再生中かどうか.
		/// </summary>
		protected bool m_bPlaying;

		/// <summary>
		/// 停止中かどうか.
		/// </summary>
		protected bool m_bPaused;

		/// <summary>
		/// フレーム更新が完了しているかどうか.
		/// </summary>
		protected bool m_bInitialized;

		/// <summary>
		/// ターゲットフレームレート.
		/// </summary>
		protected float m_targetFrameRate;

		/// <summary>
		/// 表示しているかどうか.
		/// </summary>
		protected bool m_bVisible = true;

		/// <summary>
		/// 自動再生するかどうか.
		/// </summary>
		public bool AutoPlay {
			get {
				return m_bAutoPlay;
			}
			set {
				m_bAutoPlay = value;
			}
		}

		/// <summary>
		/// ループするかどうか.
		/// </summary>
		public bool Loop { 
			get {
				return m_bLoop;
			}
			set {
				m_bLoop = value;
			}
		}

		/// <summary>
		/// AEの座標を使うかどうか.
		/// </summary>
		public bool UseAECoordinates { 
			get {
				return m_bUseAEOrigin;
			}
			set {
				m_bUseAEOrigin = value;
			}
		}
		/// <summary>
		/// 終了時に非表示にするかどうか.
		/// </summary>
		public bool HideOnEnd { 
			get {
				return m_bHideOnEnd;
			}
			set {
				m_bHideOnEnd = value;
			}
		}

		/// <summary>
		/// 逆再生かどうか.
		/// </summary>
		public bool ReversePlayback { 
			get {
				return m_bReversePlayback;
			}
			set {
				m_bReversePlayback = value;
			}
		} 

		/// <summary>
		/// trueにするとスケールを使用しない.
		/// </summary>
		public bool LockScale { 
			get {
				return m_bLockScale;
			}
			set {
				m_bLockScale = value;
			}
		}

		/// <summary>
		/// trueにすると位置を使用しない.
		/// </summary>
		public bool LockPosition { 
			get {
				return m_bLockPosition;
			}
			set {
				m_bLockPosition = value;
			}
		}
		/// <summary>
		/// trueにすると回転を使用しない.
		/// </summary>
		public bool LockAngle { 
			get {
				return m_bLockAngle;
			}
			set {
				m_bLockAngle = value;
			}
		}
		/// <summary>
		/// trueにするとインデックスアニメーションを使用しない.
		/// </summary>
		public bool LockSprite { 
			get {
				return m_bLockSprite;
			}
			set {
				m_bLockSprite = value;
			}
		}

		/// <summary>
		/// trueにすると色を使用しない.
		/// </summary>
		public bool LockColor { 
			get {
				return m_bLockColor;
			}
			set {
				m_bLockColor = value;
			}
		}
		/// <summary>
		/// 有効フラグを使わない.
		/// </summary>
		public bool LockEnabled { 
			get {
				return m_bLockEnabled;
			}
			set {
				m_bLockEnabled = value;
			}
		}

		/// <summary>
		/// アルファ値のみ反映する.
		/// </summary>
		public bool AnimateAlphaOnly { 
			get {
				return m_bAnimateAlphaOnly;
			}
			set {
				m_bAnimateAlphaOnly = value;
			}
		}
		/// <summary>
		/// z座標を無視するかどうか.
		/// </summary>
		public bool IgnoreZPos { 
			get {
				return m_bIgnoreZPos;
			}
			set {
				m_bIgnoreZPos = value;
			}
		}

		/// <summary>
		/// toggle tweening.
		/// </summary>
		public bool Tween { 
			get {
				return m_bTween;
			}
			set {
				m_bTween = value;
			}
		}

		/// <summary>
		/// frame rate.
		/// </summary>
		public float FrameRate {
			get {
				return m_frameRate;
			}
			set {
				m_frameRate = value;
			}
		}
		/// <summary>
		/// 再生位置.
		/// </summary>
		public float PlaybackPos {
			get {
				return m_playbackPos;
			}
		}

		/// <summary>
		/// 再生時間.
		/// </summary>
		public float PlaybackTime {
			get {
				return m_timeElapsed;
			}
		}

		/// <summary>
		/// 見えているかどうか.
		/// </summary>
		public bool Visible {
			get {
				return m_bVisible;
			}
		}
		/// <summary>
		/// 開始フレーム.
		/// </summary>
		public int FrameStart {
			get {
				return m_frameStart;
			}
		}

		/// <summary>
		/// 時間を使わないかどうか.
		/// </summary>
		public bool IgnoreTime {
			get {
				return m_ignoreTime;
			}
			set {
				m_ignoreTime = value;
			}
		}

		#region public.
		/// <summary>
		/// Awake this instance.
		/// </summary>
		public void Awake ()
		{
			Init ();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init ()
		{
			// Init runs only once per instance. Awake, Play and UpdateSprites all call it, so the
			// asset is parsed a single time.
			if (m_bInitialized) {
				return;
			}

			// With no asset, m_bInitialized stays false, so each later Init call repeats this
			// check.
			if (m_aeData == null) {
				if (Application.isPlaying) {
					Debug.LogWarning ("No AE Data : " + gameObject.name);
				}
				return;
			}
				
			dataBytes = m_aeData.bytes;
			m_AEData = AEData.Deserialize (dataBytes, true);

			// Every per-layer cache is sized by the sprite count in the data, not by
			// m_sprite.Length.
			m_AEFrameDataPrev = new AEFrameData[m_AEData.spriteNum];
			m_AEFrameDataTweened = new AEFrameData ();
			m_uiSpriteAnimator = new prironor.ui.BelvevexUISpriteAnimator[m_AEData.spriteNum];
			m_spriteRenderer = new SpriteRenderer[m_AEData.spriteNum];
			m_uiElement = new prironor.ui.BelvevexUIElementBase[m_AEData.spriteNum];
			m_spriteTransform = new Transform[m_AEData.spriteNum];

			// Scene objects past spriteNum are ignored. If fewer objects are assigned, the loop
			// stops at the first missing index and the remaining cache slots stay null.
			for (int i = 0; i < m_AEData.spriteNum; i++) {
				// 足りない場合はログを表示.
				if (i >= m_sprite.Length) {
					Debug.LogWarning ("data sprite count > sprite array " + gameObject.name);
					break;
				}

				// Null entries are allowed here; UpdateSprite skips them.
				if (m_sprite [i] != null) {
					m_uiSpriteAnimator [i] = m_sprite [i].GetComponent<prironor.ui.BelvevexUISpriteAnimator> ();
					m_spriteRenderer [i] = m_sprite [i].GetComponent<SpriteRenderer> ();
					m_uiElement[i] = m_sprite[i].GetComponent<prironor.ui.BelvevexUIElementBase>();
					m_spriteTransform [i] = m_sprite [i].transform;
					if (m_uiSpriteAnimator[i] != null) {
						// SpriteAnimatorの初期化（Sprite名のキャッシュ）.
						m_uiSpriteAnimator [i].Init ();
					}
				}
			}

			// 前回データを無効.
			InvalidatePrevFrameData ();

			// This rate is used only by the IgnoreTime step in Update. vSyncCount 2 gives 30 and 1
			// gives 60. Otherwise Application.targetFrameRate is used when it is positive, else
			// 60.
			if (QualitySettings.vSyncCount == 2) {
				m_targetFrameRate = 30;
			} else if (QualitySettings.vSyncCount == 1) {
				m_targetFrameRate = 60;
			} else {
				if (Application.targetFrameRate > 0) {
					m_targetFrameRate = Application.targetFrameRate;
				} else {
					m_targetFrameRate = 60;
				}
			}

			m_bInitialized = true;
		}

		/// <summary>
		/// AEデータAssetの設定.
		/// </summary>
		/// <param name="aeDataAsset">Ae data asset.</param>
		public void Init (TextAsset aeDataAsset)
		{
			m_aeData = aeDataAsset;
			Init ();
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		public void Start ()
		{
			if (m_bAutoPlay) {
				Play ();
			}
		}

		/// <summary>
		/// Raises the enable event.
		/// </summary>
		void OnEnable ()
		{
			if (AutoPlay) {
				Play ();
			}
		}
			
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset()
		{
			if (IsPlaying ()) {
				Stop ();
			}

			UpdateSprites (0);
		}


		/// <summary>
		/// Update this instance.
		/// </summary>
		public void Update ()
		{
			if (m_bPlaying && !m_bPaused) {
				// 終端に来ているかどうか.
				bool bIsEnd = false;

				// 時間計測.
				m_timeElapsed += UnityEngine.Time.deltaTime;

				if (IgnoreTime) {
					// With IgnoreTime, each Update advances by a fixed step regardless of
					// deltaTime. For example, a frame rate of 30, a target of 60 and a scale of 1
					// give 0.5 frame per Update.
					m_playbackPos += (m_frameRate / m_targetFrameRate) * m_timeScale * (ReversePlayback ? -1 : 1);
				} else {
					// The position is recomputed from the start on every Update, so rounding does
					// not build up. For example, start 0, 0.5 s elapsed, scale 1 and rate 30 give
					// frame 15, or -15 when reversed.
					m_playbackPos = m_playbackStart + m_timeElapsed * m_timeScale * m_frameRate * (ReversePlayback ? -1 : 1);
				}

				float loopReminder = 0;
				// With frameNum 0 or 1 the divisor would be 0 or negative, so the remainder is
				// left at 0.
				if (m_AEData.frameNum > 1) {
					// This is the position wrapped into the range 0 to frameNum-1 and is used as
					// the restart point when looping. For example, frameNum 31 and position 31.5
					// give 1.5.
					loopReminder = m_playbackPos % (float)(m_AEData.frameNum - 1);
					if (ReversePlayback && loopReminder <= 0) {
						loopReminder += m_AEData.frameNum - 1;
					}
				}

				// 逆再生で先頭に到達した場合、そこでストップ.
				if (m_playbackPos <= 0 && ReversePlayback) {
					m_playbackPos = 0;
					bIsEnd = true;
				} else if (m_timeScale > 0) {
					// The forward end check only runs with a positive time scale. The last frame
					// index is always an end point, and m_frameEnd is an earlier one only when it
					// is positive.
					if (m_playbackPos >= m_AEData.frameNum - 1) {
						m_playbackPos = m_AEData.frameNum - 1;
						bIsEnd = true;
					} else if (m_frameEnd > 0 && m_playbackPos >= m_frameEnd) {
						loopReminder = (m_frameStart > 0 ? m_frameStart : 0) + (m_playbackPos - m_frameEnd);
						m_playbackPos = m_frameEnd;
						bIsEnd = true;
					}
				}

				// パースしているフレームを更新.
				UpdateSprites (m_playbackPos);

				// The clamped end frame has already been drawn before the loop restart or the
				// stop.
				if (bIsEnd) {
					if (m_bLoop) {
						// Play resets elapsed time and invalidates the cache, so the restart frame
						// rewrites every property.
						Play (m_bLoop, loopReminder, m_timeScale);
					} else {
						Stop ();
					}
				} // if ! Loop.
			} // if( m_bPlaying && !m_bPaused ).
		} // function::Update().

		/// <summary>
		/// Inits the sprite array.
		/// </summary>
		/// <param name="num">Number.</param>
		public void InitSpriteArray(int num) {
			m_AEData.spriteNum = num;
			m_sprite = new GameObject[num];
		}

		/// <summary>
		/// Sets the sprite at the index.
		/// </summary>
		public void SetSprite(int idx, GameObject sprite)
		{
			m_sprite [idx] = sprite;
			if (sprite != null) {
				m_uiSpriteAnimator [idx] = sprite.GetComponent<prironor.ui.BelvevexUISpriteAnimator> ();
				m_spriteRenderer [idx] = sprite.GetComponent<SpriteRenderer> ();
				m_uiElement[idx] = m_sprite[idx].GetComponent<prironor.ui.BelvevexUIElementBase>();
				m_spriteTransform [idx] = m_sprite [idx].transform;
			}
		}

		/// <summary>
		/// Play this instance.
		/// </summary>
		public void Play ()
		{
			// Play always runs forward with a non-negative scale. It starts at m_frameStart when
			// that is positive, else at frame 0.
			int frame = 0;

			if (m_frameStart > 0) {
				frame = m_frameStart;
			}

			ReversePlayback = false;
			Play (Loop, frame, Mathf.Abs(m_timeScale));
		}

		/// <summary>
		/// 最後のフレームから先頭に向かって再生する.
		/// </summary>
		public void ReversePlay ()
		{
			// Starts at the last frame. With frameNum 0 this would be -1, hence the clamp.
			int frame = m_AEData.frameNum - 1;
			if (frame < 0) {
				frame = 0;
			}
				
			ReversePlayback = true;
			Play (Loop, frame, Mathf.Abs(m_timeScale));
		}

		/// <summary>
		/// Play this instance.
		/// </summary>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="startPos">Start position.</param>
		/// <param name="timeScale">Time scale </param>
		public void Play (bool loop, float startPos, float timeScale)
		{
			// Init comes first so that Play works even when called before Awake.
			Init ();

			m_bPlaying = true;
			m_bPaused = false;

			// Activating an inactive object runs OnEnable, which may call Play again when AutoPlay
			// is set. The object is already active by then, so the call does not recurse.
			SetVisible (true);
			m_timeScale = timeScale;
			m_bLoop = loop;
			m_playbackStart = startPos;
			m_playbackPos = m_playbackStart;

			m_timePlaybackStart = Time.time;
			// Elapsed time restarts at zero so that the first Update starts from startPos.
			m_timeElapsed = 0;

			// 前回データを無効.
			InvalidatePrevFrameData ();

			UpdateSprites (m_playbackPos);
		} // function::Play().

		/// <summary>
		/// Stop this instance.
		/// </summary>
		public void Stop ()
		{
			m_bPlaying = false;

			// Stop leaves the current pose in place and only hides it when HideOnEnd is set.
			if (m_bHideOnEnd) {
				SetVisible (false);
			}
		}

		/// <summary>
		/// Pause the specified pause.
		/// </summary>
		/// <param name="pause">If set to <c>true</c> pause.</param>
		public void Pause(bool pause) {
			// While paused, Update skips the time accumulation, so resuming continues from the
			// same position.
			m_bPaused = pause;
		}

		/// <summary>
		/// Ises the playing.
		/// </summary>
		/// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
		public bool IsPlaying() {
			return m_bPlaying;
		}

		/// <summary>
		/// Sets the time scale.
		/// </summary>
		/// <param name="timeScale">Time scale.</param>
		public void SetTimeScale (float timeScale)
		{
			// In time-based mode the position is recomputed from the start with the new scale, so
			// it can jump. For example, after 1 s at rate 30, changing the scale from 1 to 2 moves
			// from frame 30 to 60.
			m_timeScale = timeScale;
		}

		/// <summary>
		/// Animates to the range of 0-1 according to.
		/// </summary>
		/// <param name="time">Time.</param>
		public void SetTime (float time)
		{
			// 0-1.
			time = Mathf.Clamp (time, 0, 1);

			// Maps 0 to 1 onto frames 0 to frameNum-1. With frameNum 31, 0.5 gives frame 15. The
			// cache is kept, so only changed properties are written.
			UpdateSprites ((m_AEData.frameNum - 1) * time);
		}

		/// <summary>
		/// Sets the frame.
		/// </summary>
		/// <param name="frame">Frame.</param>
		public void SetFrame(int frame) {
			// Invalidating first makes every property apply, even ones equal to the cached frame.
			InvalidatePrevFrameData ();
			UpdateSprites (frame);
		}

		/// <summary>
		/// Sets the visible.
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		public void SetVisible(bool visible) {
			m_bVisible = visible;
			// Children are left alone when LockEnabled is set, but this object is always toggled.
			// When it is deactivated, its Update stops running.
			for (int i = 0; i < m_AEData.spriteNum; i++) {
				// オブジェクトが存在していて、有効フラグでのコントロールを許可されている場合.
				if (m_sprite [i] != null && !m_bLockEnabled) {
					m_sprite [i].gameObject.SetActive (visible);
				}
			}

			gameObject.SetActive (visible);
		}

		/// <summary>
		/// Sets the frame start end.
		/// </summary>
		/// <param name="start">Start.</param>
		/// <param name="end">End.</param>
		public void SetFrameStartEnd(int start, int end) {
			m_frameStart = start;
			m_frameEnd = end;
		}
        /// <summary>
        /// すべてのスプライトの色を変更する.
        /// </summary>
        /// <param name="color">Color.</param>
		public void SetSpriteColor(Color color) {
			for (int i = 0; i < m_AEData.spriteNum; i++) {
				if (m_spriteRenderer [i] != null) {
					m_spriteRenderer [i].color = color;
				}
				if( m_uiElement[i] != null ) {
					m_uiElement[i].Color = color;
				}
			}
		}

		/// <summary>
		/// 色の変更.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetSpriteColor(int idx, Color color) {
			if (m_AEData.spriteNum > 0 && idx < m_AEData.spriteNum ) {
				if (m_spriteRenderer [idx] != null) {
					m_spriteRenderer [idx].color = color;
				}
				if( m_uiElement[idx] != null ) {
					m_uiElement[idx].Color = color;
				}
			}
		}

		/// <summary>
		/// Aの変更.
		/// </summary>
		/// <param name="alpha">Alpha.</param>
		public void SetSpriteAlpha(int idx, float alpha) {
			if (m_AEData.spriteNum > 0 && idx < m_AEData.spriteNum ) {
				if (m_spriteRenderer [idx] != null) {
					// Only alpha is replaced; the RGB already on the renderer is kept.
					Color color = m_spriteRenderer [idx].color;
					color.a = alpha;
					m_spriteRenderer [idx].color = color;
				}
				if( m_uiElement[idx] != null ) {
					Color color = m_uiElement[idx].Color;
					color.a = alpha;
					m_uiElement[idx].Color = color;
				}
			}
		}

		/// <summary>
		/// プロパティで定義した順序のインデックスからオブジェクト返す.
		/// </summary>
		/// <returns>The sprite.</returns>
		/// <param name="idx">Index.</param>
		public GameObject GetSprite(int idx) {
			return m_sprite[idx];
		}

		/// <summary>
		/// 内部で持っているオブジェクトの配列を返す.
		/// </summary>
		/// <returns>The sprite array.</returns>
		public GameObject[] GetSpriteArray() {
			return m_sprite;
		}

		/// <summary>
		/// Gets the sprite data.
		/// </summary>
		/// <returns>The sprite data.</returns>
		/// <param name="idx">Index.</param>
		public AESpriteData GetAESpriteData(int idx) {
			return m_AEData.spriteData [idx];
		}

		/// <summary>
		/// 前回フレームを無効化する.
		/// </summary>
		public void InvalidatePrevFrameData() {
			for (int i = 0; i < m_AEData.spriteNum; i++) {
				// Marks each cached frame as invalid with frameIdx -1. This needs the array that
				// Init creates.
				m_AEFrameDataPrev [i].frameIdx = -1;
			}
		}

		#endregion // public.

		#region protected.

		/// <summary>
		/// 指定したフレームの絵を更新.
		/// </summary>
		/// <param name="playbackPos">Playback position.</param>
		protected void UpdateSprites(float playbackPos)
		{
			if (!m_bInitialized) {
				Init ();
			}

			// Floor and ceil are clamped to valid frame indices. For example, 12.25 gives 12 and
			// 13 with a lerp of 0.25. Whole numbers give equal indices and a lerp of 0.
			int frameIdxFloor = Mathf.FloorToInt (playbackPos);
			int frameIdxCeil = Mathf.CeilToInt (playbackPos);

			frameIdxFloor = Mathf.Clamp (frameIdxFloor, 0, m_AEData.frameNum - 1);
			frameIdxCeil = Mathf.Clamp (frameIdxCeil, 0, m_AEData.frameNum - 1);

			// 切り捨てて足りない部分.
			float lerp = playbackPos - frameIdxFloor;

			for (int i = 0; i < m_AEData.spriteNum; i++) {
				// One scratch frame is reused for every layer, so tweening allocates nothing per
				// frame.
				if (m_bTween) {
					AEFrameData.Tween (m_AEData.spriteDataSimple [i].frameData [frameIdxFloor],
						m_AEData.spriteDataSimple [i].frameData [frameIdxCeil],
						lerp, ref m_AEFrameDataTweened);
					UpdateSprite (i, m_AEFrameDataTweened);
				} else {
					UpdateSprite (i, m_AEData.spriteDataSimple [i].frameData [frameIdxFloor]);
				}
						
			}
		}

		/// <summary>
		/// スプライトの更新.
		/// </summary>
		/// <param name="idx">Index.</param>
		/// <param name="data">Data.</param>
		protected void UpdateSprite(int idx, AEFrameData data) {
			// For a null slot, the previous-frame cache is not updated either.
			if (m_sprite[idx] == null) {
				return;
			}

			// 有効性.
			if (!m_bLockEnabled) {
				// The enabled state is applied on every call, without comparing it to the previous
				// frame.
				m_sprite [idx].SetActive (data.enabled);
			}

			// 前回のデータを取得.
			AEFrameData prevData = m_AEFrameDataPrev [idx];

			// AEのインデックスアニメーションへの対応.
			bool bChanged = false;
			// Each property below is written only when it differs from the last frame written to
			// this layer. Outside edits to the transform or color therefore remain until the data
			// changes or the cache is invalidated.
			if (!prevData.IsValid) {
				bChanged = true;
			} else {
				if (prevData.index != data.index) {
					bChanged = true;
				}
			}

			// スプライトのインデックス.
			if (bChanged && !m_bLockSprite && m_uiSpriteAnimator[idx] != null) {
				m_uiSpriteAnimator[idx].SetSpriteIndex (data.index);
			}

			Transform trans = m_spriteTransform [idx];

			// サイズ.
			Vector3 scale = data.scale;
			bChanged = false;
			if (!prevData.IsValid) {
				bChanged = true;
			} else {
				var v = (prevData.scale - scale);
				if (v.sqrMagnitude != 0) {
					bChanged = true;
				}
			}
			if (bChanged && !m_bLockScale) {
				// The z scale comes from the transform, not the data.
				trans.localScale = new Vector3 (scale.x, scale.y, trans.localScale.z);
			}

			float rot = data.rotation;
			bChanged = false;
			if (!prevData.IsValid) {
				bChanged = true;
			} else {
				if (prevData.rotation != rot) {
					bChanged = true;
				}
			}
			if (bChanged && !m_bLockAngle) {
				// The sign is inverted to match the y flip applied to the position below.
				Vector3 angle = new Vector3 (0, 0, -rot);
				trans.localEulerAngles = angle;
			}

			// ローカル.
			Vector3 pos = data.position;
			bChanged = false;
			if (!prevData.IsValid) {
				bChanged = true;
			} else {
				var v = (prevData.position - pos);
				if (v.sqrMagnitude != 0) {
					bChanged = true;
				}
			}
			if (bChanged && !m_bLockPosition) {
				// Child layers are placed relative to the parent's anchor, taken from frame 0
				// only.
				int parentId = m_AEData.spriteDataSimple [idx].parent;
				if (parentId >= 0) {
					// （親が存在する場合は親のアンカーからの相対位置にする）.
					AEFrameData prefData = m_AEData.spriteDataSimple [parentId].frameData [0];
					Vector3 oParent = prefData.anchor;
					pos -= oParent;
				} else {
					// Only root layers are shifted. With UseAEOrigin the composition centre
					// becomes the origin: for a width of 1920, x 960 maps to 0. Offset y is
					// subtracted because y is negated below, so a positive offset moves the layer
					// up.
					if (m_bUseAEOrigin) {
						// AEのアンカーが左上ではないので.
						pos.x -= m_AEData.width / 2f;
						pos.y -= m_AEData.height / 2f;
					}
					pos.x += m_vecOffset.x;
					pos.y -= m_vecOffset.y;
				}

				// yだけ反転する必要あり.
				Vector3 p;
				// IgnoreZPos keeps the transform's own z.
				if (m_bIgnoreZPos) {
					p = new Vector3 (pos.x, -pos.y, trans.localPosition.z);
				} else {
					p = new Vector3 (pos.x, -pos.y, pos.z);
				}
				trans.localPosition = p;
			}

			bChanged = false;
			if (!prevData.IsValid) {
				bChanged = true;
			} else {
				// Any change in any channel, including alpha, counts as a change.
				Vector4 diC = (Vector4)(prevData.color - data.color);
				if (diC.sqrMagnitude > 0) {
					bChanged = true;
				}
			}
			if (bChanged && !m_bLockColor) {
				// The alpha-only mode keeps RGB values set elsewhere, such as through
				// SetSpriteColor.
				if (m_bAnimateAlphaOnly) {
					SetSpriteAlpha (idx, data.color.a);
				}else {
					SetSpriteColor (idx, data.color);
				}
			}

			// 前回のデータを記録する.
			m_AEFrameDataPrev [idx] = data;
		}
		#endregion // protected.
	} // class BelvevexAEController.
} // namespace mt.ae.
