/*
 * Default movie backend holding the state shared by platform players: size, volume, play time, and
 * the loaded, playing, paused, ended and app-paused flags. Its virtual methods mostly just store
 * their arguments or flags, and the query methods return those fields. A subclass overrides the
 * methods that talk to a real player and calls the base version where it wants the flags kept.
 */
using UnityEngine;

public class BelvevexMovieBase : ImtMovie
{
	protected Material	m_mat = null;
	protected int		m_width = 0;
	protected int		m_height = 0;
	protected float		m_volume = 0;
	protected float		m_playTime = 0.0f;
	protected float		m_playTimeRaw = 0.0f;
	protected float		m_smoothOffset = 0;
	protected bool		m_isLoaded = false;
	protected bool		m_playing = false;
	protected bool		m_isEnd = false;
	protected bool		m_paused = false;
	protected bool		m_appplicationPaused = false;

	protected MaterialPropertyBlock	m_block = null;

	/// <summary>
	/// Two slots; the Android subclass fills only slot 0, and SetImage also reads slot 0.
	/// </summary>
	protected Texture2D[]				m_tex = new Texture2D[2];
	protected int[]						m_texID = new int[2];

	protected bool	m_smoothing = true;
	/// <summary>
	/// Milliseconds of smoothing offset released per frame in Calc; the Android Load raises this to
	/// 10.
	/// </summary>
	protected float	m_smoothingPerFrame = 1f; // smoothing per milli sec.
	/// <summary>
	/// Upper bound, in seconds, on the frame time fed into smoothing.
	/// </summary>
	protected float m_maxDeltaTime = 0.04f;

	public BelvevexMovieBase() {
	}

	virtual public void Init(int width, int height) {
		m_width = width;
		m_height = height;
	}

	public virtual void Term()
	{
	}

	public virtual bool Load(string filepath)
	{
		// Marks the movie as loaded yet reports failure.
		m_isLoaded = true;
		return false;
	}
	public virtual void Unload()
	{
		m_isLoaded = false;
	}

	public virtual void Play()
	{
		m_playing = true;
	}

	public virtual void Pause( bool pause)
	{
		m_paused = pause;
	}

	public virtual void Stop()
	{
		m_playing = false;
	}

	public virtual void Calc()
	{
	}
	
	public virtual void RenderFrame()
	{
	}

	public virtual float GetPlayTime()
	{
		return m_playTime;
	}

	public virtual void SetVolume(float volume)
	{
		m_volume = volume;
	}
	
	public virtual float GetVolume()
	{
		return m_volume;
	}

	public virtual bool IsPlaying()
	{
		return m_playing;
	}

	public virtual bool IsPaused()
	{
		return m_paused;
	}

	public virtual bool IsEnd()
	{
		return m_isEnd;
	}

	public virtual bool IsLoaded() {
		return m_isLoaded;
	}

	public virtual void AllocateTextures( Material material, int width, int height ) {
		m_mat = material;
	}

	public virtual void SetImage( UnityEngine.UI.RawImage image ) {
		image.texture = m_tex[0];
	}

	public virtual void ClearScreen() {
	}

	public virtual void OnApplicationPause( bool pause ) {
		m_appplicationPaused = pause;
	}
}
