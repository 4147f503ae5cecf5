/*
 * Drives a Java video player through Unity's Android bridge. One player object is shared by all
 * instances through static fields and is created on the first Init. Load and Play reset the
 * per-movie state, and AllocateTextures gives the player a native texture ID to draw into. Each
 * frame Calc reads the player's position in milliseconds, converts it to seconds and may smooth it
 * against frame time; it also unloads at the movie's end and stops playback that stays frozen.
 * Init must run first because every other call goes through the player object.
 */
using UnityEngine;

public class BelvevexMovieAndroid : BelvevexMovieBase
{
	protected const string UNITY_CURRENT_ACTIVITY		= @"currentActivity";
	protected const string ZAN_MOVIE_CLASS_PLAYER      = "com.studiozan.media.ZanUnityPlayer";
	protected const string ZAN_MOVIE_INIT              = "Init";
	protected const string ZAN_MOVIE_TERM              = "Term";
	protected const string ZAN_MOVIE_SET_CALLBACK_OBJECT  = "SetCallbackObject";
	protected const string ZAN_MOVIE_SET_CALLBACK_ON_PLAYBACK_END = "SetCallbackOnPlaybackEnd";
	protected const string ZAN_MOVIE_LOAD_MEDIA           = "LoadMedia";
	protected const string ZAN_MOVIE_SET_TEXTURE          = "SetTexture";
	protected const string ZAN_MOVIE_SET_VOLUME           = "SetVolume";
	protected const string ZAN_MOVIE_CALC                 = "Calc";
	protected const string ZAN_MOVIE_CALC_GET_TIME        = "CalcGetTime";
	protected const string ZAN_MOVIE_PLAY                 = "Play";
	protected const string ZAN_MOVIE_STOP                 = "Stop";
	protected const string ZAN_MOVIE_GET_PLAYBACK_POS     = "GetPlaybackPosition";
	protected const string ZAN_MOVIE_DRAW_FRAME           = "DrawFrame";
	protected const string ZAN_MOVIE_ON_APPLICATION_PAUSE = "OnApplicationPause";
	protected const string ZAN_MOVIE_IS_END               = "IsEnd";
	protected const string ZAN_MOVIE_SET_PAUSE            = "SetPause";
	protected const string ZAN_MOVIE_UNLOAD_MEDIA		 = "UnloadMedia";
	protected const string ZAN_MOVIE_SET_USE_OPENGLES30	 = "SetUseOpenGLES30";
	
	/// <summary>
	/// Static, so the Java player outlives any one instance and later Init calls reuse it; the
	/// player keeps the width and height from the first Init.
	/// </summary>
	protected static AndroidJavaClass      m_unityplayer = null;
	protected static AndroidJavaObject	   m_activity = null;
	protected static AndroidJavaObject      m_zanPlayer = null;
	/// <summary>
	/// Record which control calls have happened since Load or Play; the end and freeze checks in
	/// Calc branch on them.
	/// </summary>
	protected bool m_isPlayCalled = false;
	protected bool m_isStopCalled = false;
	protected bool m_isPauseCalled = false;

	/// <summary>
	/// The last two positions read from the player, in milliseconds; equal values mean no frame
	/// advanced.
	/// </summary>
	protected long m_moviePosition = 0;
	protected long m_moviePositionOld = 0;
	/// <summary>
	/// Seconds, summed from smoothDeltaTime, during which the position has stayed the same while
	/// playing.
	/// </summary>
	protected float m_freezeTime = 0;

	override public void Init(int width, int height) {
		base.Init(width, height);
		if (m_unityplayer == null) {
			m_unityplayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		}
		// The activity is fetched on every Init but is passed to the player only when the player
		// is first created.
		m_activity = m_unityplayer.GetStatic<AndroidJavaObject>( UNITY_CURRENT_ACTIVITY );

		if (m_zanPlayer == null) {
			Debug.Log("Android_CreatePlayer : Creating new player");
			m_zanPlayer = new AndroidJavaObject(ZAN_MOVIE_CLASS_PLAYER);
			m_zanPlayer.Call(ZAN_MOVIE_INIT, new object[3]{m_activity, width, height});
			Debug.Log("Android_CreatePlayer : Player created");
		} else {
			Debug.Log("Android_CreatePlayer : Player already exists, use this");
		}
	}

	override public void Term() {
		Debug.Log("BelvevexMovieAndroid.Term");
		m_unityplayer = null;
		m_activity = null;
	}

	override public bool Load( string filepath ) {
		// When the player reports failure nothing below runs, so the previous movie's state is
		// kept.
		bool ret = m_zanPlayer.Call<bool>( ZAN_MOVIE_LOAD_MEDIA, new object[1]{filepath});
		if( ret ) {
			m_isEnd = false;
			m_isLoaded = true;
			m_playTimeRaw = 0;
			m_playTime = 0;
			m_smoothOffset = 0;
			m_isPlayCalled = false;
			m_isStopCalled = false;
			m_isPauseCalled = false;

			m_moviePosition = 0;
			m_moviePositionOld = 0;
			m_freezeTime = 0;

			// Overrides the base defaults: the smoothing offset is released 10 ms per frame and
			// frame time is capped at 40 ms.
			m_smoothingPerFrame = 10f;
			m_maxDeltaTime = 0.04f;
		}
		return ret;
	}
	
	override public void Unload() {
		m_zanPlayer.Call( ZAN_MOVIE_UNLOAD_MEDIA );
		m_isLoaded = false;
	}

	override public void Play() {
		base.Play();
		bool ret = m_zanPlayer.Call<bool>(ZAN_MOVIE_PLAY);
		// Checked right after starting, so a movie that ends at once is flagged at once.
		m_isEnd = m_zanPlayer.Call<bool>(ZAN_MOVIE_IS_END);
		m_isPlayCalled = true;
		m_isStopCalled = false;
		m_isPauseCalled = false;

		// Clearing these restarts freeze detection in Calc for the new playback.
		m_moviePosition = 0;
		m_moviePositionOld = 0;
		m_freezeTime = 0;

		if (ret == true)
		{
			Debug.Log("BelvevexMovieAndroid.Play : play successfully started");
		} else {
			Debug.Log("BelvevexMovieAndroid.Play : play failed");
		}
	}
	
	override public void Pause( bool pause ) {
		base.Pause( pause );
		m_zanPlayer.Call( ZAN_MOVIE_SET_PAUSE, new object[]{pause});
		// The freeze check in Calc is skipped while this is set.
		m_isPauseCalled = pause;
	}

	override public void Stop() {
		base.Stop();
		m_zanPlayer.Call(ZAN_MOVIE_STOP);
		m_isStopCalled = true;
		Debug.Log("BelvevexMovieAndroid.Stop");
	}
	
	override public void Calc() {
		m_moviePositionOld = m_moviePosition;
		m_moviePosition = m_zanPlayer.Call<long>( ZAN_MOVIE_CALC_GET_TIME );
		float prevTime = (float)(m_moviePosition) / 1000f;

		// Seconds of movie time since the previous Calc, measured against the unsmoothed time.
		float playTimeDelta = prevTime - m_playTimeRaw;

		// Smoothing starts after the first nonzero position and is suspended while the app or the
		// movie is paused. The offset, in milliseconds, adds up how far frame time ran ahead of
		// movie time, then loses m_smoothingPerFrame each frame, and anything inside that band
		// snaps to zero. Example with Load's values: capped frame time 0.04 minus movie delta 0.02
		// adds 20, which is above 10 and leaves 10, so the reported play time is the raw time plus
		// 0.01 s.
		if( m_smoothing && m_playTimeRaw > 0 && !m_appplicationPaused && !m_paused ) {
			float deltaTime = Time.smoothDeltaTime;
			if( deltaTime > m_maxDeltaTime ) {
				deltaTime = m_maxDeltaTime;
			}
			m_smoothOffset += (deltaTime - playTimeDelta)*1000f;
			if( m_smoothOffset > m_smoothingPerFrame ) {
				m_smoothOffset -= m_smoothingPerFrame;
			} else if( m_smoothOffset < -m_smoothingPerFrame ) {
				m_smoothOffset += m_smoothingPerFrame;
			} else {
				m_smoothOffset = 0;
			}
		}
		m_playTimeRaw = prevTime;
		m_playTime = prevTime + m_smoothOffset / 1000f;


		// movie end.
		if( m_isLoaded ) {
			if (m_zanPlayer.Call<bool>(ZAN_MOVIE_IS_END)) {
				// blackフレームを入れるためにUnloadで終わったことをm_isEndで知らせておく
				Unload();
				m_isEnd = true;
			} else if (m_isPlayCalled == false && m_isStopCalled == true) {
				Unload();
				m_isEnd = true;
			}

			// check freeze.
			if (m_isPlayCalled && !m_isStopCalled && !m_isPauseCalled) {
				if (m_moviePosition == m_moviePositionOld) {
					m_freezeTime += Time.smoothDeltaTime;
					if (m_freezeTime > 5.0f && m_playTime > 3.0f) {
						Stop();
					}
				} else {
					m_freezeTime = 0;
				}
			}
		}
	}
	
	override public void RenderFrame() {
		if (m_zanPlayer == null) { return; }
		// Clears Unity's cached render state, because the native player changes GL state while it
		// draws.
		GL.InvalidateState();
		m_zanPlayer.Call(ZAN_MOVIE_DRAW_FRAME);
	}
	
	override public float GetPlayTime() {
		return m_playTime;
	}

	override public void SetVolume(float volume) {
		base.SetVolume( volume );
		m_zanPlayer.Call(ZAN_MOVIE_SET_VOLUME,new object[]{volume});
	}

	override public void AllocateTextures( Material material, int width, int height ) {
		base.AllocateTextures( material, width, height );

		TextureFormat texformat = TextureFormat.RGBA32;
		// Linear RGBA32 texture with no mipmaps; its native ID is the target the Java player
		// renders into.
		m_tex[0] = new Texture2D( width,height,texformat, false, true );
		// Replaces any shader assigned to the material before this call.
		material.shader = Shader.Find("Custom/Vertex Colored Simple");
		material.SetTexture("_MainTex", m_tex[0]);
		m_texID[0] = m_tex[0].GetNativeTextureID();

		// Sets the native texture ID to be used by the native video player
		m_zanPlayer.Call( ZAN_MOVIE_SET_TEXTURE, new object[]{m_texID[0],width,height});
		m_block = new MaterialPropertyBlock();
		m_block.AddTexture("_MainTex",m_tex[0]);
		

		Debug.Log("BelvevexMovieAndroid : Texture Set");
	}

	override public void ClearScreen() {
		// Sets every pixel to black RGB with an alpha byte of 1, then uploads the result with
		// Apply.
		Color32[] data = m_tex[0].GetPixels32();
		for( int i = 0;i < data.Length;i++ ) {
			data[i].r = 0;
			data[i].g = 0;
			data[i].b = 0;
			data[i].a = 1;
		}
		m_tex[0].SetPixels32( data );
		m_tex[0].Apply();
	}

	override public void OnApplicationPause( bool pause ) {
		base.OnApplicationPause( pause );
		m_zanPlayer.Call( ZAN_MOVIE_ON_APPLICATION_PAUSE, new object[]{pause} );

		// Once the pause state has changed, play time is reset from the player's position and
		// smoothing starts again from zero.
		m_moviePosition = m_zanPlayer.Call<long>( ZAN_MOVIE_GET_PLAYBACK_POS );
		m_playTime = (float)m_moviePosition / 1000f;
		m_playTimeRaw = m_playTime;
		m_smoothOffset = 0;
	}
}
