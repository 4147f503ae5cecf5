/*
 * Plays one movie through a movie controller and scrolls two transforms sideways based on elapsed
 * playback time. Start initializes the controller, loads the file for the current platform and
 * plays it. Update turns time into an x position each frame. The button handlers reload, play,
 * pause or stop the movie, or reload the scene.
 */
using UnityEngine;
using System.IO;
using mt;

public class CsyMovieOnlyController : MonoBehaviour
{
	[SerializeField]	protected BelvevexMovieController	m_movieController;
	[SerializeField]	protected string				m_movieFilename;
	[SerializeField]	protected Transform				m_scroller;
	[SerializeField]	protected Transform				m_scroller2;
	[SerializeField]	protected float					m_scrollSpeed;
	
	protected float		m_playbackTime;
	protected float		m_playbackTime2;
	
	public void Start()
	{
		m_movieController.Init();
		LoadMovie(m_movieFilename);
		m_movieController.Play();
	}

	public void Update()
	{
		float textureWidth	= 512.0f;
		float totalWidth	= textureWidth * 2;
		
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			// In the Windows editor the movie clock is not read; time is simulated by adding frame
			// time in milliseconds.
			m_playbackTime += Time.deltaTime * 1000;
		}
		else
		{
			m_playbackTime = m_movieController.GetPlayTime();
		}
		
		float x = m_playbackTime / 1000 * m_scrollSpeed;
		// Wraps x into a span of two texture widths and shifts it left by one width: at speed 100
		// and 6000 ms, 600 % 1024 − 512 = 88.
		x = x % (totalWidth) - textureWidth;
		
		Vector3 p = m_scroller.localPosition;
		p.x = x;
		m_scroller.localPosition = p;
		
		if ((m_playbackTime > 0) && (m_movieController.IsPlaying))
		{
			// The second clock advances only while the movie plays after the first clock has
			// moved, so it freezes when playback pauses or stops.
			m_playbackTime2 += Time.deltaTime * 1000;
		}
		x = m_playbackTime2 / 1000 * m_scrollSpeed;
		x = x % (totalWidth) - textureWidth;
		
		p = m_scroller2.localPosition;
		p.x = x;
		m_scroller2.localPosition = p;
	}
	
	protected void LoadMovie(string filename)
	{
		string path = string.Empty;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			filename	+= ".mp4";
			path		= BelvevexDataUtils.DataPath() + filename;
	
			// Falls back to StreamingAssets when no copy exists at the data path.
			if (! File.Exists(path))
			{
				path = BelvevexDataUtils.StreamingAssetsPath() + filename;
			}
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			filename		= Path.GetFileNameWithoutExtension(filename);
			path			= BelvevexDataUtils.DataPath() + filename + ".dat";

			if (! File.Exists(path))
			{
				// Without a .dat file at the data path, the name without its extension is
				// addressed as a raw Android resource URI.
				path = "android.resource://" + BelvevexDataUtils.GetPackageName() + "/raw/" + filename;
			}
		}
		else
		{
			
		}

		m_movieController.LoadMovie(path);
	}
	
	public void OnButtonLoadClick()
	{
		LoadMovie(m_movieFilename);
	}
	
	public void OnButtonPlayClick()
	{
		m_movieController.Play();
	}
	
	public void OnButtonPauseClick()
	{
		m_movieController.Pause(true);
	}
	
	public void OnButtonStopClick()
	{
		m_movieController.Stop();
	}
	
	public void OnButtonResetClick()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
}
