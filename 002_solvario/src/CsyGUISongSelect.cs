/*
 * Song selection screen: AddSongButton builds one button per song under the scroll root, and song
 * clicks and mode toggles are passed on to the listener given to SetListener. A text field shows
 * status, which SetMessage replaces and AddMessage extends one line at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CsyGUISongSelect : MonoBehaviour {

	[SerializeField] protected GameObject m_pfbButtonSong;

	[SerializeField] protected ScrollRect m_scrollRect;

	[SerializeField] protected RectTransform m_buttonRoot;

	[SerializeField] protected Text m_textMessage;

	/// <summary>
	/// The click handlers call this listener, so SetListener must run before any button is pressed.
	/// </summary>
	protected IsyGUISongSelectListener m_listener;

	protected List<Button> m_buttonSongList = new List<Button>();

	void Awake () {
		Init();
	}

	void Update () {
	}

	public void Init (){
	}

	public void SetListener ( IsyGUISongSelectListener listener ) {
		m_listener = listener;
	}

	public void ClearSongButtons (){
		for ( int i = 0; i < m_buttonSongList.Count; i++ ){
			Destroy( m_buttonSongList[i].gameObject );
		}
		m_buttonSongList.Clear();
	}

	public void AddSongButton ( int id, string movieName )
	{
		GameObject go = Instantiate( m_pfbButtonSong, Vector3.zero, Quaternion.identity ) as GameObject;

		go.transform.SetParent ( m_buttonRoot.transform );

		Button b = go.GetComponent<Button>();
		b.GetComponentInChildren<Text>().text = movieName;
		// Each lambda captures its own id, so a click reports the song that button was built for.
		b.onClick.AddListener( ()=>OnButtonSongClick ( id ) );

		m_buttonSongList.Add ( b );
	}

	public void SetMessage ( string msg ){
		m_textMessage.text = msg;
	}

	public void AddMessage ( string msg ){
		m_textMessage.text += ( "\n" + msg );
	}

	public void OnButtonSongClick ( int id ){
		m_listener.OnButtonSongClick ( id );
	}

	public void OnButtonDiffClick ( int id ){
	}
	
	public void OnToggleModeClick ( int id ){
		m_listener.OnToggleModeClick ( id );
	}
}
