using UnityEngine;
using prironor.ui;

/// <summary>
/// 映像ショップの絞り込み.
/// The filter panel of the movie shop: Open shows it, a filter button (number = filter no) picks
/// the filter and closes it. GetTouch reports a touch once.
/// </summary>
public class TortezaFilterMovieShop : MonoBehaviour {
	public BelvevexUIButtonAdvanced[]	m_btn_tbl;		// 絞り込みボタン

	private int		m_select;			// 選択中の絞り込み
	private bool	m_touch_flg;		// タッチされた
	private bool	m_shop_flg;			// ショップから開いた
	private bool	m_init_flg;

	public void Init() {
		m_select	= 0;
		m_touch_flg	= false;
		if( !m_init_flg && m_btn_tbl != null ) {
			for( int i = 0; i < m_btn_tbl.Length; i++ ) {
				m_btn_tbl[i].AddInputDelegate<int>( eEventType.CLICK, ButtonHit, i );
			}
			m_init_flg = true;
		}
		gameObject.SetActive( false );
	}

	public void Open( bool shop_flg ) {
		m_shop_flg = shop_flg;
		gameObject.SetActive( true );
	}

	// 絞り込みボタン
	public void ButtonHit( int no ) {
		m_select	= no;
		m_touch_flg	= true;
		gameObject.SetActive( false );
	}

	public int GetSelect() {
		return m_select;
	}

	public bool GetTouch() {
		bool flg = m_touch_flg;
		m_touch_flg = false;
		return flg;
	}
}
