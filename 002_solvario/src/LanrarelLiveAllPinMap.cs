/*
 * Keeps one pin per map parent and shows or hides each from two parallel arrays: a visibility flag
 * and a state value used as the sprite index of the pin's first TortezaSpriteChangeList entry.
 * Start builds the pins and the arrays, so every other method depends on it having run. Callers
 * change single pins, swap in whole flag or state arrays and refresh, or read the arrays back
 * through DustFlag and DustState.
 */
using UnityEngine;

/// <summary>
/// 地図ピン管理
/// </summary>
public class LanrarelLiveAllPinMap : MonoBehaviour {
	//--- public ------------------------------------------
	
	//--- [インスペクタから参照]
	public GameObject[] m_parent;		//< 表示地図の親オブジェクト
	public GameObject m_pin_base;		//< ピンのベースオブジェクト

	//--- [非公開]
	//--- protected ---------------------------------------
	protected bool[] m_pin_view;
	protected TortezaSpriteChangeList[] m_flag_sprite;
	protected int[] m_flag_state;
	
	protected GameObject[] m_pin_tbl;	//!< ピンオブジェクトテーブル
	
	//--- public ------------------------------------------
	/// <summary>
	/// >開始処理
	/// </summary>
	void Start () {
		// All four arrays share the index i, so m_pin_tbl[i], m_pin_view[i], m_flag_sprite[i] and
		// m_flag_state[i] describe the same pin.
		m_pin_tbl = new GameObject[m_parent.Length];
		m_pin_view = new bool[m_parent.Length];

		m_flag_sprite = new TortezaSpriteChangeList[m_parent.Length];
		m_flag_state = new int[m_parent.Length];
		//--- テーブル作成
		for ( int i = 0; i < m_parent.Length; i++ ){
		//--- pin
			m_pin_tbl[i] = Instantiate( m_pin_base );
			m_pin_tbl[i].transform.parent = m_parent[i].transform;
			// Assigning transform.parent keeps the world position, so the local position and scale
			// are reset afterwards to place the pin at its parent's origin.
			m_pin_tbl[i].transform.localPosition = new Vector3( 0, 0, 0 );
			m_pin_tbl[i].transform.localScale = new Vector3( 1, 1, 1 );

			m_flag_sprite[i] = m_pin_tbl[i].GetComponent<TortezaSpriteChangeList>();
		}
		// The flag array is freshly allocated and all false here, so this pass deactivates every
		// pin until flags are set.
		this.PinLoad();
	}

	/// <summary>
	/// ピンを指定した状態にセットする
	/// </summary>
	/// <param name="num">ピンNo</param>
	/// <param name="state">0:ノーマル 1:現在位置</param>
	public void SetPin( int num, int state = 0 ){
		// Pin numbers at or past the pin count are ignored.
		if ( m_pin_view.Length > num ) {
			m_pin_view[num] = true;
			m_flag_state[num] = state;
			m_pin_tbl[ num ].SetActive( true );
			m_flag_sprite[num].m_sprite_change_list[0].SetSprite( state );
		}
	}
	
	/// <summary>
	/// ピンの可視状態のセット
	/// </summary>
	public void SetPinVisible( int num, bool flag ){
		// Only the active state changes; m_pin_view keeps its value, so the next refresh restores
		// the recorded visibility.
		if ( m_pin_tbl.Length > num ){
			m_pin_tbl[ num ].SetActive( flag );
		}
	}
	
	/// <summary>
	/// 全ピンの可視状態のセット
	/// </summary>
	public void SetAllVisible( bool flag ){
		
		// Showing reactivates only pins whose flag is set, while hiding turns off every pin; the
		// flags are untouched, so hiding and then showing returns to the same set of pins.
		if (flag){
			for ( int i = 0; i < m_parent.Length; i++ ){
				if ( m_pin_view[i] ){
					m_pin_tbl[ i ].SetActive( flag );
				}
			}
		} else {
			for ( int i = 0; i < m_parent.Length; i++ ){
				m_pin_tbl[ i ].SetActive( flag );
			}
		}
	}
	
	/// <summary>
	/// ピンの状態を実際に画像反映させる
	/// </summary>
	public void PinLoad(){
		for ( int i = 0; i < m_parent.Length; i++ ){
			if ( m_pin_view[i] ){
				m_pin_tbl[ i ].SetActive( true );
				m_flag_sprite[i].m_sprite_change_list[0].SetSprite( m_flag_state[i] );
			} else {
				m_pin_tbl[ i ].SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// フラグとステータスからピンの表示を登録する
	/// </summary>
	public void PinLoad( bool[] flag_list, int[] state_list ){
		// The caller's arrays are kept by reference, not copied, so later edits to them take
		// effect on the next refresh; both must hold at least m_parent.Length elements.
		m_pin_view = flag_list;
		m_flag_state = state_list;
		
		for ( int i = 0; i < m_parent.Length; i++ ){
			if ( m_pin_view[i] ){
				m_pin_tbl[ i ].SetActive( true );
				m_flag_sprite[i].m_sprite_change_list[0].SetSprite( m_flag_state[i] );
			} else {
				m_pin_tbl[ i ].SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// ピンのステータスのみ更新
	/// </summary>
	public void SetPinStateList( int[] state_list ){
		m_flag_state = state_list;

		for ( int i = 0; i < m_parent.Length; i++ ){
			if ( m_pin_view[i] ){
				m_pin_tbl[ i ].SetActive( true );
				m_flag_sprite[i].m_sprite_change_list[0].SetSprite( m_flag_state[i] );
			} else {
				m_pin_tbl[ i ].SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// ピンのフラグのみ更新
	/// </summary>
	public void SetPinFlagList( bool[] flag_list ){
		m_pin_view = flag_list;

		for ( int i = 0; i < m_parent.Length; i++ ){
			if ( m_pin_view[i] ){
				m_pin_tbl[ i ].SetActive( true );
				m_flag_sprite[i].m_sprite_change_list[0].SetSprite( m_flag_state[i] );
			} else {
				m_pin_tbl[ i ].SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// ピンフラグ吐き出し
	/// </summary>
	public bool[] DustFlag(){
		// Returns the live array, not a copy.
		return m_pin_view;
	}

	/// <summary>
	/// ステータス吐き出し
	/// </summary>
	public int[] DustState(){
		return m_flag_state;
	}
}
