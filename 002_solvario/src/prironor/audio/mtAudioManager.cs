/*
 * Plays Unity audio through one shared manager holding two pools of AudioSources: positional
 * sources for world-space effects, and 2D sources addressed by index. Most static methods go
 * through Instance(), which returns the registered manager, finds one in the scene, or creates
 * one, and then call the matching instance method. The volume and mute setters instead use the
 * registered instance directly, so one must already exist. A source's volume is the master volume
 * times a pool or per-call volume, times 0 when muted. A single fade state steps one 2D source's
 * volume each time FadeCalc runs. The sound pool classes forward static calls to an Android Java
 * object.
 */
using UnityEngine;

namespace prironor.audio {
	/*
	 * mtAudioManager
	 * Control Unity Audio.
	 * You can place this class in a lot of the scene.
	 */
	
	////////////////////////////////////////
	/// AudioManager
	////////////////////////////////////////
	public class BelvevexAudioManager : MonoBehaviour
	{
		public const int C_BGM_CHANNEL_ID = 4;
		public const int C_MUSIC_CHANNEL_ID = 7;
		public const int C_VOICE_CHANNEL_ID = 8;

		[SerializeField]
		protected AudioSource[] m_audioSource;
		[SerializeField]
		protected AudioSource[] m_audioSource2D;
		[SerializeField]
		protected bool[] m_freeSource2D;
		[SerializeField]
		protected float m_sfxMaxDist;			// The closest b.a.c. Play sound.
		[SerializeField]
		protected bool m_bMute = false;
		[SerializeField]
		protected Camera m_cameraListener = null;	// When play 3D sound, the distance from Listener to sound source set to be audible.
		[SerializeField]
		protected bool[] m_play2dVolume = null;

		[SerializeField]
		protected float		m_volume = 1f;
		[SerializeField]
		protected float		m_2dVolume = 1f;
		[SerializeField]
		protected float		m_sfxVolume = 1f;

		protected bool		m_initialized = false;
		/// <summary>
		/// The registered manager; the first object to run Init claims it, and OnDestroy releases
		/// it only if it still points to that object.
		/// </summary>
		protected static BelvevexAudioManager m_instance;

		// フェード処理
		protected bool m_fade_flg;		// 有効
		protected bool m_fade_in;		// true==in, false==out
		/// <summary>
		/// m_fade_vol is the current fade level before master volume and mute are applied.
		/// m_fade_vol_rate is the amount added or removed per FadeCalc call. m_fade_id is the index
		/// of the 2D source being faded.
		/// </summary>
		protected float m_fade_vol;
		protected float m_fade_vol_rate;
		protected float m_fade_max_vol;
		protected int m_fade_id;

		public void Awake()
		{
			Init();
		}

		public void Init()
		{
			// Awake calls Init, and any later call returns at once.
			if (m_initialized)	{ return; }
			
			// A second manager still initializes its own sources but does not replace the
			// registered one.
			if(m_instance!=null) { Debug.LogWarning("Duplicate BelvevexAudioManager Instance"); }
			else{ m_instance = this; }

			if (m_cameraListener==null) {
				m_cameraListener = Camera.main;
			}
			
			// With no pool assigned, one child source is created at the manager's position, so the
			// pool has at least one source.
			if (m_audioSource==null) {
				m_audioSource = new AudioSource[1];
				GameObject go = new GameObject("AudioSource", typeof(AudioSource));
				m_audioSource[0] = go.GetComponent<AudioSource>();
				m_audioSource[0].transform.parent = transform;
				m_audioSource[0].transform.localPosition = Vector3.zero;
			}
			
			if (m_audioSource2D==null) {
				m_audioSource2D = new AudioSource[1];
				GameObject go = new GameObject("AudioSource", typeof(AudioSource));
				m_audioSource2D[0] = go.GetComponent<AudioSource>();
				m_audioSource2D[0].transform.parent = transform;
				m_audioSource2D[0].transform.localPosition = Vector3.zero;
			}

			// When the flags are missing, every channel defaults to volume-controlled, with one
			// flag per 2D source.
			if (m_play2dVolume == null || m_play2dVolume.Length == 0) {
				m_play2dVolume = new bool[m_audioSource2D.Length];
				for (int i=0; i<m_play2dVolume.Length; ++i) {
					m_play2dVolume[i] = true;
				}
			}

			// This is the static overload, so it acts on the registered instance and pushes the
			// current volumes to all of that instance's sources.
			SetVolume(m_volume);
			m_initialized = true;
			m_fade_flg = false;
		}

		public void OnDestroy()
		{
			if (m_instance == this) { m_instance = null; }
		}

		// Play Audio
		public int IPlay(AudioClip clip, Vector3 pos)
		{
			// Without a listener camera the distance check is skipped and any position is played.
			if (m_cameraListener) {
				float dist = Vector3.Distance(pos, m_cameraListener.transform.position);
				if (dist > m_sfxMaxDist) { return -1; }
			}
			
			for (int i = 0;i < m_audioSource.Length; ++i)
			{
				AudioSource audioSource= m_audioSource[i];
				if (!audioSource.isPlaying)
				{
					audioSource.clip = clip;
					audioSource.transform.position = pos;
					// Mute works as a factor of 0 on the volume; the source still plays.
					audioSource.volume = m_volume * m_sfxVolume * (m_bMute? 0:1);
					audioSource.Play();
					return i;
				}
			}
			return -1;
		}

		public void IStop(int id)
		{
			// id must be an index returned by IPlay; the -1 from a failed play is out of range.
			m_audioSource[id].Stop();
			return;
		}
		
		public int IPlay2D(AudioClip clip, bool loop)
		{
			return IPlay2D(clip, m_2dVolume, loop);
		}

		public int IPlay2D(AudioClip clip, float volume, bool loop)
		{
			// Scans up to the shorter of the 2D pool and m_freeSource2D, and returns the chosen
			// index, or -1 when every eligible source is busy.
			for (int i=0; i<m_audioSource2D.Length; ++i) {
				if (m_freeSource2D.Length <= i) {
					break;
				}
				if (!m_audioSource2D[i].isPlaying && m_freeSource2D[i]) {
					m_audioSource2D[i].clip = clip;
					m_audioSource2D[i].loop = loop;
					m_audioSource2D[i].volume = m_volume * volume * (m_bMute? 0:1);
					m_audioSource2D[i].Play();
					return i;
				}
			}
			return -1;
		}

		public void IPlay2D(AudioClip clip, int channel, bool loop)
		{
			IPlay2D(clip, m_2dVolume, channel, loop);
		}

		/// <summary>
		/// Plays on a fixed channel even if that channel is already playing, replacing its clip;
		/// channel must lie within the 2D pool.
		/// </summary>
		public void IPlay2D(AudioClip clip, float volume, int channel, bool loop)
		{
			if (m_audioSource2D[channel] != null) {
				m_audioSource2D[channel].clip = clip;
				m_audioSource2D[channel].loop = loop;
				if (m_play2dVolume[channel]) {
					m_audioSource2D[channel].volume = m_volume * volume * (m_bMute? 0:1);
				}
				m_audioSource2D[channel].Play();
			}
		}

		public void IPlay2D(int id)
		{
			if (m_audioSource2D[id] != null) {
				m_audioSource2D[id].Play();
			}
		}

		/// <summary>
		/// Returns id unchanged when nothing was stopped (id out of range, or no clip) and -1 after
		/// stopping, so the result can be kept as the caller's handle. Clearing the clip makes
		/// IIsPlaying report false for this index afterward.
		/// </summary>
		public int IStop2D(int id)
		{
			if (id >= m_audioSource2D.Length || id < 0) { return id; }
			if (m_audioSource2D[id].clip == null) { return id; }
			m_audioSource2D[id].Stop();
			m_audioSource2D[id].clip = null;
			return -1;
		}

		public void IPause2D(int id)
		{
			m_audioSource2D[id].Pause();
		}

		public bool IIsPlaying(int id)
		{
			if (id >= m_audioSource2D.Length || id < 0) { return false; }
			if (m_audioSource2D[id].clip == null) { return false; }
			return m_audioSource2D[id].isPlaying;
		}

		public void Set2DVolumevalue(float vol)
		{
			m_2dVolume = vol;
		}

		public void SetVolume(int channel, float vol)
		{
			m_audioSource2D[channel].volume = m_volume * vol * (m_bMute? 0:1);
			return;
		}

		/// <summary>
		/// Returns the cached manager, else searches the scene, else builds a new GameObject.
		/// AddComponent runs Awake on the new component, so it is initialized before it is
		/// returned.
		/// </summary>
		public static BelvevexAudioManager Instance()
		{
			if (m_instance != null) {
				return m_instance;
			}
			
			m_instance = FindObjectOfType(typeof(BelvevexAudioManager)) as BelvevexAudioManager;
			if (m_instance == null){
				Debug.Log("BelvevexAudioManager instance does not exist");
				GameObject go = new GameObject("BelvevexAudioManager Instance");
				m_instance = (BelvevexAudioManager)go.AddComponent<BelvevexAudioManager>();
			}
			return m_instance;
		}



		public static int Play2D(AudioClip clip, bool loop = false)
		{
			return BelvevexAudioManager.Instance().IPlay2D(clip, loop);
		}

		public static int Play2D(AudioClip clip, float volume, bool loop = false)
		{
			return BelvevexAudioManager.Instance().IPlay2D(clip, volume, loop);
		}

		public static void Play2D(AudioClip clip, int channel, bool loop = false)
		{
			BelvevexAudioManager.Instance().IPlay2D(clip, channel, loop);
		}

		public static void Play2D(AudioClip clip, float volume, int channel, bool loop = false)
		{
			BelvevexAudioManager.Instance().IPlay2D(clip, volume, channel, loop);
		}

		public static void Play2D(int id)
		{
			BelvevexAudioManager.Instance().IPlay2D(id);
		}


		public static void Pause2D(int id)
		{
			BelvevexAudioManager.Instance().IPause2D(id);
		}

		public static int Stop2D(int id)
		{
			return BelvevexAudioManager.Instance().IStop2D(id);
		}

		public static bool IsPlaying(int id)
		{
			return BelvevexAudioManager.Instance().IIsPlaying(id);
		}

		public static int Play(AudioClip clip, Vector3 pos)
		{
			return BelvevexAudioManager.Instance().IPlay(clip, pos);
		}
		
		public static void Stop(int id)
		{
			BelvevexAudioManager.Instance().IStop(id);
			return;
		}


		/// <summary>
		/// Recomputes every source from the pool volumes, so a 2D source that was given a per-call
		/// volume or a fade level is reset to m_2dVolume.
		/// </summary>
		public static void SetMute(bool mute)
		{
			m_instance.m_bMute = mute;
			for (int i=0; i<m_instance.m_audioSource.Length; ++i) {
				AudioSource audioSource= m_instance.m_audioSource[i];
			    audioSource.volume = m_instance.m_volume*m_instance.m_sfxVolume * (mute? 0:1);
			}
			foreach (AudioSource audioSource in m_instance.m_audioSource2D) {
				audioSource.volume = m_instance.m_volume*m_instance.m_2dVolume * (mute? 0:1);
			}
		}

		public static void SetSFXVolume(float vol)
		{
			m_instance.m_sfxVolume = vol;
			foreach (AudioSource audioSource in m_instance.m_audioSource) {
			    audioSource.volume = m_instance.m_volume*m_instance.m_sfxVolume * (m_instance.m_bMute? 0:1);
			}
		}
		
		public static void Set2DVolume(float vol)
		{
			m_instance.m_2dVolume = vol;
			foreach (AudioSource audioSource in m_instance.m_audioSource2D) {
			    audioSource.volume = m_instance.m_volume*m_instance.m_2dVolume * (m_instance.m_bMute? 0:1);
			}
		}

		/// <summary>
		/// Stores the master volume, then reapplies both pool volumes so every source picks up the
		/// new factor.
		/// </summary>
		public static void SetVolume(float vol)
		{
			m_instance.m_volume = vol;
			Set2DVolume(m_instance.m_2dVolume);
			SetSFXVolume(m_instance.m_sfxVolume);
		}

		public static AudioSource GetAudioSource2D(int idx)
		{
			return m_instance.m_audioSource2D[idx];
		}


		protected void CreateAudioSource()
		{
		}

		/// <summary>
		/// Picks a source the same way as the volume overload of IPlay2D, but starts playback
		/// startTime seconds into the clip.
		/// </summary>
		public int IPlay2D(AudioClip clip, float volume, bool loop, float startTime)
		{
			for (int i=0; i<m_audioSource2D.Length; ++i) {
				if (m_freeSource2D.Length <= i) {
					break;
				}
				if (!m_audioSource2D[i].isPlaying && m_freeSource2D[i]) {
					m_audioSource2D[i].clip = clip;
					m_audioSource2D[i].loop = loop;
					m_audioSource2D[i].volume = m_volume * volume * (m_bMute? 0:1);
					m_audioSource2D[i].time = startTime;
					m_audioSource2D[i].Play();
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Starts a clip at volume 0 on the first free 2D source and arms the shared fade. The step
		/// size comes from the current frame time: fadeInTime 1 with deltaTime 0.02 gives 50 frames
		/// and a rate of 0.02, so a maxVol of 0.8 is reached after 40 FadeCalc calls. There is only
		/// one fade state, so starting another fade replaces this one.
		/// </summary>
		public int IPlay2DFadeIn(AudioClip clip, bool loop, float fadeInTime, float maxVol, float startTime = 0)
		{
			for (int i=0; i<m_audioSource2D.Length; ++i) {
				if (m_freeSource2D.Length <= i) {
					break;
				}
				if (!m_audioSource2D[i].isPlaying && m_freeSource2D[i]) {
					m_audioSource2D[i].clip = clip;
					m_audioSource2D[i].loop = loop;
					m_audioSource2D[i].volume = m_volume * 0 * (m_bMute? 0:1);
					m_audioSource2D[i].time = startTime;
					m_audioSource2D[i].Play();
					// フェードイン開始
					m_fade_flg = true;
					m_fade_in = true;
					m_fade_vol = 0;
					float frames = fadeInTime / Time.deltaTime;			// 経過フレーム数
					m_fade_vol_rate = 1 / frames;
					m_fade_id = i;
					m_fade_max_vol = maxVol;
					return i;
				}
			}
			return -1;
		}
			
		/// <summary>
		/// Fades the source of the last fade-in, starting from its max volume rather than its
		/// current level. With fadeOutTime 0.5 and deltaTime 0.02 the rate is 0.04, so 0.8 reaches
		/// 0 in 20 calls. Returns that source's index.
		/// </summary>
		public int IPlay2DFadeOut(float fadeOutTime)
		{
			m_fade_flg = true;
			m_fade_in = false;
			m_fade_vol = m_fade_max_vol;
			float frames = fadeOutTime / Time.deltaTime;			// 経過フレーム数
			m_fade_vol_rate = 1 / frames;
			return m_fade_id;
		}

		public bool IsFade()
		{
			return m_fade_flg;
		}

		/// <summary>
		/// Advances the fade by one step per call. Nothing in this class calls it, so its owner
		/// must call it once per frame for the fade times to hold. Reaching the target ends the
		/// fade; a fade-out that reaches 0 leaves the source playing silently.
		/// </summary>
		public void FadeCalc()
		{
			if (m_fade_flg) {
				if (m_audioSource2D[m_fade_id] == null) {	// stop後にBGMを切り替えると発生する?
					m_fade_flg = false;
					return;
				}

				if (m_fade_in) {
					m_fade_vol += m_fade_vol_rate;
					if (m_fade_vol >= m_fade_max_vol) {
						m_fade_vol = m_fade_max_vol;
						m_fade_flg = false;
					}
					m_audioSource2D[m_fade_id].volume = m_volume * m_fade_vol * (m_bMute? 0:1);
				}
				else {
					m_fade_vol -= m_fade_vol_rate;
					if (m_fade_vol <= 0) {
						m_fade_vol = 0;
						m_fade_flg = false;
					}
					m_audioSource2D[m_fade_id].volume = m_volume * m_fade_vol * (m_bMute? 0:1);
				}
			}
		}
	}
	
	
	////////////////////////////////////////
	/// SEManager
	////////////////////////////////////////
	/*
	 * Use Android SE
	 */
	 

	public class BelvevexSoundPool : BelvevexSoundPoolAndroid
	{
	}
		
	/// <summary>
	/// Fallback in which every method does nothing, and the loaders and Play return 0.
	/// </summary>
	public class BelvevexSoundPoolBase {
		public static void Init() {}
		public static void Term() {}
		public static int Load(string filepath) { return 0; }
		public static int LoadRaw(string filename) { return 0; }
		public static int LoadAsset(string filename) { return 0; }
		public static int Play(int id) { return 0; }
		public static void Unload(int id) {}
		public static void SetVolume(float volume) {}	// 0 ～ 1
	}
	
	/// <summary>
	/// BelvevexSoundPool inherits this class, so static calls through that name resolve to these
	/// methods, which hide the base class's no-ops. Each method forwards to the Java object by
	/// method name.
	/// </summary>
	public class BelvevexSoundPoolAndroid : BelvevexSoundPoolBase {
		protected const string NORDELIA_SOUND_POOL_CLASS			= "com.elvilor.android.audio.NordeliaSoundPool";
		protected const string NORDELIA_SOUND_POOL_METHOD_INIT	= "Init";
		protected const string NORDELIA_SOUND_POOL_METHOD_TERM	= "Term";
		protected const string NORDELIA_SOUND_POOL_METHOD_LOAD	= "Load";
		protected const string NORDELIA_SOUND_POOL_METHOD_LOADRAW	= "LoadRaw";
		protected const string NORDELIA_SOUND_POOL_METHOD_LOADASSET	= "LoadAsset";
		protected const string NORDELIA_SOUND_POOL_METHOD_UNLOAD	= "Unload";
		protected const string NORDELIA_SOUND_POOL_METHOD_PLAY	= "Play";
		protected const string NORDELIA_SOUND_POOL_METHOD_SETVOLUME	= "SetVolume";
		
		// http://developer.android.com/reference/android/media/AudioManager.html
		// int : STREAM_MUSIC
		// int : STREAM_NOTIFICATION
		protected const int ANDROID_STREAM_MUSIC = 3;
		protected const int ANDROID_STREAM_NOTIFICATION = 5;
		
		protected static AndroidJavaObject m_objSoundPool = null;
		protected static AndroidJavaObject m_activity = null;
		protected static bool m_initialized = false;

		/// <summary>
		/// Gets the current Unity activity and creates the Java sound pool on the music stream;
		/// every other method calls that object, so Init must run first.
		/// </summary>
		public static void Init() {
			if (m_initialized) { return; }
			//Android設定
			AndroidJavaClass androidPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			m_activity = androidPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			m_objSoundPool = new AndroidJavaObject(NORDELIA_SOUND_POOL_CLASS);
			m_objSoundPool.Call(NORDELIA_SOUND_POOL_METHOD_INIT, new object[] {m_activity, ANDROID_STREAM_MUSIC});
			m_initialized = true;
		}
		
		/// <summary>
		/// Drops the Java object and clears the flag, so a later Init builds a new one.
		/// </summary>
		public static void Term() {
			if (!m_initialized) { return; }
			m_objSoundPool.Call(NORDELIA_SOUND_POOL_METHOD_TERM);
			m_objSoundPool = null;
			m_initialized = false;
		}
		
		public static int Load(string filepath) {
			return m_objSoundPool.Call<int>(NORDELIA_SOUND_POOL_METHOD_LOAD,filepath);
		}

		public static int LoadRaw(string filename) {
			return m_objSoundPool.Call<int>(NORDELIA_SOUND_POOL_METHOD_LOADRAW,filename);
		}
		
		public static int LoadAsset(string filename) {
			return m_objSoundPool.Call<int>(NORDELIA_SOUND_POOL_METHOD_LOADASSET,filename);
		}
		
		public static int Play(int id) {
			return m_objSoundPool.Call<int>(NORDELIA_SOUND_POOL_METHOD_PLAY,id);
		}

		public static void Unload(int id) {
			m_objSoundPool.Call(NORDELIA_SOUND_POOL_METHOD_UNLOAD,id);
		}
		
		public static void SetVolume(float volume) {	// 0～1
			m_objSoundPool.Call(NORDELIA_SOUND_POOL_METHOD_SETVOLUME,volume);
		}
	}
}
