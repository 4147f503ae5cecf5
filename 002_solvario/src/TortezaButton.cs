/*
 * Records which numbered button was clicked and hands that number out once. Start calls Init,
 * which sets m_no to -1, meaning no click. A click stores the number in m_no, and GetHitNo returns
 * it and resets m_no to -1.
 */
using UnityEngine;
using UnityEngine.UI;				//	ボタン使用


public class TortezaButton : MonoBehaviour {
	public Text			m_text;
	public int			m_no;
	public GameObject	m_button;
	
	protected bool		m_init_flg = false;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Init() {
		m_no = -1;
	}
	
	public void SetHitNo( int no ) {
		//	一度だけ実施する
		if( m_init_flg == false ) {
			m_init_flg = true;
			Button btn = m_button.GetComponent( typeof( Button ) ) as Button;
			btn.onClick.AddListener( () => { HitCheck( no ); } );
		}
	}
	
	public void SetPos( Vector2 pos ) {
		Vector3	translate = this.transform.localPosition;
		
		translate.x = pos.x;
		translate.y = pos.y;
		
		this.transform.localPosition = translate;
	}
	
	public void SetText( string str ) {
		if( m_text != null ) {
			m_text.text = str;
		}
	}
	
	public void HitCheck( int no ) {
		m_no = no;
		
		Debug.Log( "hit buttn = " + m_no );
	}
	
	public int GetHitNo() {
		int	hit_no = m_no;
		m_no = -1;
		
		return( hit_no );
	}
}
