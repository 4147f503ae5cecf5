/*
 * Plays a movie through native plugin functions and exposes them as BelvevexMovieBase overrides.
 * Load obtains a native movie handle. AllocateTextures creates two native textures, wraps them as
 * Unity external textures and binds them to a material's _YTex and _UVTex. Calc is called each
 * frame: it advances the plugin, copies decoded frames into those textures while playing and
 * releases the handle once the movie ends. Stop is deferred: the plugin's stop is only sent after
 * the plugin has reported no resume for m_resumeToStopWait seconds, and Calc repeats the request
 * until then.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class BelvevexMovieIOS : BelvevexMovieBase {
#region Native plugin methods
	/// <summary>
	/// "__Internal" binds the imports to functions linked statically into the app, which is how
	/// native plugins are called on iOS.
	/// </summary>
	private const string MOVIE_DLL = "__Internal";

	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_Initialize();
	[DllImport (MOVIE_DLL)] public static extern System.IntPtr	ZanMovie_CreateMovie( string filepath );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_DestroyMovie( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] protected static extern void	ZanMovie_SetTexture( int tex, int channel );
	[DllImport (MOVIE_DLL)] public static extern bool	ZanMovie_Calc();
	[DllImport (MOVIE_DLL)] public static extern int	ZanMovie_CreateTexture( int width, int height, int no );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_DestroyTexture( int tex );
	[DllImport (MOVIE_DLL)] public static extern bool	ZanMovie_UpdateTextures( System.IntPtr movie, int texY, int texUV );
	[DllImport (MOVIE_DLL)] public static extern bool	ZanMovie_Play( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_Pause( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_SetPause( System.IntPtr movie, bool pause );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_Stop( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_Seek( System.IntPtr movie, int time );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_SetVolume( System.IntPtr movie, float volume );
	[DllImport (MOVIE_DLL)] public static extern int	ZanMovie_GetPlayTime( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] public static extern bool	ZanMovie_IsEnd( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] public static extern bool	ZanMovie_IsResume( System.IntPtr movie );
	[DllImport (MOVIE_DLL)] public static extern void	ZanMovie_OnApplicationPause( bool pause );
#endregion
	/// <summary>
	/// Seconds the plugin must go without reporting a resume before a requested stop is sent; it is
	/// also the cap for m_resumeCnt.
	/// </summary>
	protected float		m_resumeToStopWait = 1.0f;

	/// <summary>
	/// Native movie handle. Zero means no movie is open; Unload sets it to zero, and so does Calc
	/// when the movie ends.
	/// </summary>
	protected System.IntPtr	m_pMovie;
	protected string	m_filepath;
	/// <summary>
	/// Set when Stop is requested. m_stopped becomes true only once ZanMovie_Stop has actually been
	/// called, and Calc keeps calling Stop while the first flag is set and the second is not.
	/// </summary>
	protected bool		m_stopCalled;
	protected bool 		m_stopped;
	/// <summary>
	/// Seconds since the plugin last reported a resume, counted in Calc; at 60 frames per second it
	/// takes about 60 frames to reach the default 1.0.
	/// </summary>
	protected float 	m_resumeCnt;
#region BelvevexMovieBase implementation
	public BelvevexMovieIOS() : base() {
		
	}

	public override void Init(int width, int height) {
		base.Init(width, height);
		ZanMovie_Initialize();
	}

	public override void Term() {
		// Releases the two native textures made by AllocateTextures; the movie handle is released
		// by Unload or by Calc.
		ZanMovie_DestroyTexture( m_texID[0] );
		ZanMovie_DestroyTexture( m_texID[1] );
	}

	public override bool Load(string filepath) {
		// Any movie already loaded is released first; a zero handle then means the plugin could
		// not open the file.
		Unload();
		m_pMovie = ZanMovie_CreateMovie( filepath );
		if( m_pMovie != System.IntPtr.Zero ) {
			Debug.Log("Movie Loaded");
			// Kept so Play can reopen the same file after Calc has released the movie at its end.
			m_filepath = filepath;
			m_stopCalled = false;
			m_stopped = false;
			// Stop bookkeeping is reset so a stop requested for an earlier movie does not carry
			// over.
			m_resumeCnt = 0;
			m_isLoaded = true;
			return true;
		} else {
			return false;
		}
	}

	public override void Unload() {
		if( m_pMovie != System.IntPtr.Zero ) {
			DestroyMovie( m_pMovie );
			m_pMovie = System.IntPtr.Zero;
			m_isLoaded = false;
		}
	}

	public override void Play() {
		base.Play();

		// Calc zeroes the handle when a movie ends, so replaying reopens the last loaded file
		// here.
		if( m_pMovie == System.IntPtr.Zero ) {
			if( m_filepath != string.Empty ) {
				Load( m_filepath );
			}
		}
		
		ZanMovie_Play( m_pMovie );
		m_isEnd = false;
		m_stopCalled = false;
		m_stopped = false;
		m_resumeCnt = 0;
	}

	public override void Pause(bool pause) {
		base.Pause(pause);
        ZanMovie_SetPause( m_pMovie, pause );
	}

	public override void Stop() {
		base.Stop();
		// With an open handle the request is always recorded, but the plugin stop waits until
		// m_resumeCnt reaches m_resumeToStopWait. Example with the default 1.0: a Stop issued 0.4
		// s after the last resume is only recorded, and Calc's retries send it about 0.6 s later.
		if( m_pMovie != System.IntPtr.Zero ) {
			m_stopCalled = true;
			if( m_resumeCnt >= m_resumeToStopWait ) {
				ZanMovie_Stop( m_pMovie );
				m_stopped = true;
			}
		}
	}

	public override void Calc() {
		// The plugin is advanced on every call, whether or not a movie is playing.
		ZanMovie_Calc();
		if( m_playing ) {
			// The end is checked before frames are copied; reaching it clears m_playing, so no
			// further texture updates are made.
			if( ZanMovie_IsEnd( m_pMovie ) ) {
				m_isEnd = true;
				m_playing = false;
			} else {
				ZanMovie_UpdateTextures( m_pMovie, m_texID[0], m_texID[1] );	
			}
		}

		if( m_isLoaded ) {
			// Once the plugin reports the end, the handle is released and zeroed, and a later Play
			// reloads from m_filepath.
			if( ZanMovie_IsEnd( m_pMovie ) ) {
				ZanMovie_DestroyMovie( m_pMovie );
				m_pMovie = System.IntPtr.Zero;
				m_isLoaded = false;
			}

			// A resume restarts the wait; otherwise the counter grows by the frame time until it
			// reaches m_resumeToStopWait.
			if( ZanMovie_IsResume( m_pMovie ) ) {
				m_resumeCnt = 0;
			} else {
				if( m_resumeCnt < m_resumeToStopWait ) {
					m_resumeCnt += Time.deltaTime;
				}
			}

			// Retries a deferred stop each frame until the wait allows it.
			if( m_stopCalled ) {
				if( !m_stopped ) {
					Stop();
				}
			}
		}
	}

	public override float GetPlayTime() {
		if( m_pMovie != System.IntPtr.Zero ) {
			return (float)ZanMovie_GetPlayTime( m_pMovie );
		} else {
			return 0;
		}
	}

	public override void SetVolume(float volume) {
		base.SetVolume(volume);
		// The volume reaches the plugin only while a movie is open.
		if( m_pMovie != System.IntPtr.Zero ) {
			ZanMovie_SetVolume( m_pMovie, volume );
		}
	}

	public override void AllocateTextures(Material material, int width, int height) {
		// The luma texture is wrapped at full size and the chroma texture at half width and half
		// height; for 1280 by 720 that gives 640 by 360.
		TextureFormat formatMovieTexture = TextureFormat.RGBA32;    
		m_texID[0] = ZanMovie_CreateTexture(width, height, 0);
		m_texID[1] = ZanMovie_CreateTexture(width, height, 1);
		
        // CreateExternalTexture wraps the native texture id created just above, with no mipmaps
        // and in linear color space.
        m_tex[0] = Texture2D.CreateExternalTexture( width,
													height,
													formatMovieTexture,
													false,
													true,
													(System.IntPtr)m_texID[0] );
        m_tex[1] = Texture2D.CreateExternalTexture( width/2,
													height/2,
													formatMovieTexture,
													false,
													true,
													(System.IntPtr)m_texID[1] );
    	material.SetTexture ("_YTex",  	 	m_tex [0]);
    	material.SetTexture ("_UVTex", 		m_tex [1]);
    	
    	// Only the luma texture goes into the property block, under _MainTex.
    	m_block = new MaterialPropertyBlock();
		m_block.AddTexture("_MainTex", m_tex[0]);

    	Debug.Log("BelvevexMovieIOS : Textures Allocated");
	}

	public override void ClearScreen() {
		// Writes 0 into the luma texture's red channel and 128 into the chroma texture's red and
		// alpha channels. Luma 0 with chroma 128 is black in 8-bit YUV.
		Color32[] colors = m_tex[0].GetPixels32();
		for( int i = 0; i < colors.Length; i++ ) {
			colors[i].r = 0;
		}
		m_tex[0].SetPixels32( colors );
		m_tex[0].Apply();

		colors = m_tex[1].GetPixels32();
		for( int i = 0; i < colors.Length; i++ ) {
			colors[i].r = 128;
			colors[i].a = 128;
		}
		m_tex[1].SetPixels32( colors );
		m_tex[1].Apply();
	}

	public override void OnApplicationPause(bool pause) {
		// Forwarded to the plugin as a global event, without a movie handle.
		ZanMovie_OnApplicationPause(pause);
	}
#endregion
	
	/// <summary>
	/// Used by Unload to release a movie handle.
	/// </summary>
	protected void DestroyMovie( System.IntPtr ptr ) {
		ZanMovie_DestroyMovie( ptr );
	}
}
