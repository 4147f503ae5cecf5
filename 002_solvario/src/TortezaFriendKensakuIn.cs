/*
 * Controls the user search pop-up. Open resets the touch flags and opens the in/out animation and
 * the search button; Close and the IsOpen and IsClose queries go through m_in_out. Touch handlers
 * only set flags. GetCodeBtnFlg consumes its flag, while the search flag stays set until
 * ResetTouchSearch or the next Open. SetAudio must be called before a search touch, since
 * TouchSearch plays a sound through the stored manager.
 */
using UnityEngine;

public class TortezaFriendKensakuIn : MonoBehaviour {
	public CguiBase m_in_out;
	public CguiBtnBase m_search_btn;
	public TortezaTextBase[] m_text;

	private GameObject m_canvas;

	private enum eText{
		kensaku = 0,
		my_code,
		code,
	}

	/// <summary>
	/// type 0 writes the my_code text and type 1 writes the code text, because index 0 holds the
	/// heading.
	/// </summary>
	public void SetCode( int type,string code ){
		m_text[type + 1].SetText( code );
	}

	public void Init(){
		m_search_sprite = m_search_btn.GetComponent<TortezaSpriteChangeList>();
		m_search_sprite.m_sprite_change_list[0].SetSprite( 14 );
	}
	public void SetCanvas( GameObject obj ){
		m_canvas = obj;
		for( int i = 0;i < m_text.Length;i++ ){
			m_text[i].SetCanvas( m_canvas );
		}
		// The heading is refilled from the text table on each call, so either setup call leaves it
		// set.
		m_text[0].SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.user_search ) );
	}
	public void SetCanvasParentFalse( bool flg ){
		for( int i = 0;i < m_text.Length;i++ ){
			m_text[i].SetCanvasParentFalse( flg );
		}
		m_text[0].SetText( fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.user_search ) );
	}

	public void Open(){
		m_touch_btn = false;
		m_code_btn = false;
		m_in_out.Open();
		m_search_btn.Open();
	}
	
	public bool IsOpen(){
		bool ret = false;
		ret = m_in_out.IsOpenPlaying();
		return ret;
	}
	
	public void Close(){
		m_in_out.Close();
	}

	public bool IsClose(){
		bool ret = false;
		ret = m_in_out.IsClosePlaying();
		return ret;
	}

	public void Calc(){
	}
	
	public bool GetSearchFlg(){
		bool ret = false;
		// The touch is held back while the button's fix animation plays, so the press shows only
		// after that animation ends.
		if( !m_search_btn.IsFixAnim() ){
			ret = m_touch_btn;
		}
		return ret;
	}
	
	public bool GetCodeBtnFlg(){
		bool ret = false;
		ret = m_code_btn;
		m_code_btn = false;
		return ret;
	}
	
	public void ResetTouchSearch(){
		m_touch_btn = false;
	}

	private bool m_touch_btn;
	private bool m_code_btn;
	private TortezaSpriteChangeList m_search_sprite;

	private void TouchSearch(){
		m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
		m_touch_btn = true;
		Debug.Log( "touch search" );
	}
	private void TouchCode(){
		m_code_btn = true;
		Debug.Log( "touch code" );
	}

	private prironor.audio.BelvevexAudioManager m_audio_manager;
	private TortezaAudioClipTbl m_audio_clip_tbl;
	public void SetAudio( prironor.audio.BelvevexAudioManager audio_manager,TortezaAudioClipTbl audio_clip_tbl ){
		m_audio_manager = audio_manager;
		m_audio_clip_tbl = audio_clip_tbl;
	}
}
