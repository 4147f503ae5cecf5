/*
 * MonoBehaviour that creates and owns a movie backend, sets it up in Awake and tears it down in
 * OnDestroy. It forwards Unity's per-frame Update and application-pause events to the backend. The
 * material, size, volume and optional RawImage set in the scene feed the backend's setup, and the
 * public methods pass playback control straight through.
 */
using UnityEngine;

/// <summary>
/// Always drives a BelvevexMovieAndroid. The platform only picks the shader override and whether a
/// render camera is attached.
/// </summary>
public class BelvevexMovieController : MonoBehaviour {

	[SerializeField]
	protected Material					m_movieMaterial;
	[SerializeField]
	protected UnityEngine.UI.RawImage	m_image;
	[SerializeField]
	protected int						m_width;
	[SerializeField]
	protected int						m_height;
	[SerializeField]
	protected float						m_volume;
	[SerializeField]
	protected Shader					m_shaderIOS;
	[SerializeField]
	protected Shader					m_shaderAndroid;

	protected bool				m_initialized = false;
	protected BelvevexMovieAndroid	m_movie;
	protected BelvevexMovieRenderCamera m_renderCamera;
	
	/// <summary>
	/// These read the backend, so they need Init to have run and Term not to have run yet.
	/// </summary>
	public bool IsLoaded {get { return m_movie.IsLoaded();}}
	public bool IsPlaying {get { return m_movie.IsPlaying();}}
	public bool IsPaused {get { return m_movie.IsPaused();}}
	public bool IsEnd {get { return m_movie.IsEnd();}}

	void Awake() {
		Init();
	}

	void OnDestroy() {
		Term();
	}

	void OnApplicationPause( bool pause ) {
		m_movie.OnApplicationPause( pause );
	}

	public void Init() {
		// Repeat calls return early, so calling Init before Awake does not build a second backend.
		if( m_initialized ) { return; }

		m_movie = new BelvevexMovieAndroid();
		
		m_movie.Init( m_width,m_height );

		if( Application.platform == RuntimePlatform.Android ) {
			if( m_shaderAndroid != null ) {
				m_movieMaterial.shader = m_shaderAndroid;
				m_movieMaterial.color = Color.white;
			}
		} else if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			if( m_shaderIOS != null ) {
				m_movieMaterial.shader = m_shaderIOS;
				m_movieMaterial.color = Color.white;
			}
		}
		// Runs after the shader override above, but the Android backend's AllocateTextures then
		// assigns its own shader to this same material.
		m_movie.AllocateTextures( m_movieMaterial, m_width,m_height );
		
		if( m_image != null ) {
			m_movie.SetImage( m_image );
		}

		// Fills the texture with black before any movie is loaded.
		m_movie.ClearScreen();

		if( Application.platform == RuntimePlatform.Android ) {
			// Needs a camera tagged MainCamera; a BelvevexMovieRenderCamera already on it is
			// reused rather than added twice.
			Camera mainCam = Camera.main;
			m_renderCamera = mainCam.GetComponent<BelvevexMovieRenderCamera>();
			if( m_renderCamera == null ) {
				m_renderCamera = mainCam.gameObject.AddComponent<BelvevexMovieRenderCamera>();
			}
			m_renderCamera.Init( m_movie );
		}
		m_initialized = true;
	}

	public void Term() {
		if( !m_initialized ) { return; }
		// Stops playback before the backend is released and dropped.
		Stop();
		m_movie.Term();
		m_movie = null;
		m_initialized = false;
	}

	public void LoadMovie(string filepath) {
		// The result of Load is not checked, and the serialized volume is applied after every
		// load.
		m_movie.Load( filepath );
		m_movie.SetVolume( m_volume );
	}

	public void UnloadMovie() {
		m_movie.Unload();
	}

    public void Update()
    {
        // Polls the player every frame, which also triggers the automatic unload at the movie's
        // end.
        m_movie.Calc();
    }

    public void Play() {
		m_movie.Play();
	}

	public void Pause( bool pause ) {
		m_movie.Pause( pause );
	}

	public void Stop() {
		m_movie.Stop();
	}

	public void SetVolume( float volume ) {
		m_movie.SetVolume( volume );
	}

	public float GetVolume() {
		return m_movie.GetVolume();
	}

	public float GetPlayTime() {
		return m_movie.GetPlayTime();
	}
}
