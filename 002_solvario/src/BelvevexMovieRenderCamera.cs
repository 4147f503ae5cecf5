/*
 * When attached to a camera, asks the ImtMovie given to Init to render a frame after each camera
 * render, but only while that movie is playing.
 */
using UnityEngine;

public class BelvevexMovieRenderCamera : MonoBehaviour {

	protected ImtMovie	m_movie;
	protected bool		m_initialized;

	public BelvevexMovieRenderCamera() : base() {
	}

	public void Init( ImtMovie movie ) {
		m_movie = movie;
		m_initialized = true;
		Debug.Log("BelvevexMovieRenderCamera : Init");
	}

	public void OnPostRender() {
		if( !m_initialized ) {
			return;
		}

		if( m_movie != null ) {
			if( m_movie.IsPlaying() ) {	
				m_movie.RenderFrame();
			}
		}
	}
}
