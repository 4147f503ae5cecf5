/*
 * Detects a press that starts inside a RectTransform area and sorts the resulting drag into one of
 * eight directions when the button is released. Calc must run once per frame: a press inside the
 * area records the start point and raises the flags, each frame while the flick is active the
 * elapsed time and live move vector are updated, and on release the total vector is passed to
 * CheckFlickDir. The direction and flick vector last only until the next Calc call, which resets
 * them, so callers must read them in the same frame. eLeftEnd and eNon both equal 8 and serve as
 * the "no direction" value.
 */
using UnityEngine;

public class PelsanexFlickArea : MonoBehaviour
{
	/// <summary>
	/// Several names share a value (eRightUp = eRightBegin = 1, eDown = eRightEnd = 4, eLeftDown =
	/// eLeftBegin = 5), so a range check on Begin..End takes in the diagonals, and one that
	/// includes End also takes in eDown.
	/// </summary>
	public enum eFlickDir
	{
		eUp = 0,
		eRightBegin = 1,
		eRightUp = 1,
		eRight,
		eRightDown,
		eRightEnd = 4,
		eDown = 4,
		eLeftBegin = 5,
		eLeftDown = 5,
		eLeft,
		eLeftUp,
		/// <summary>
		/// Follows eLeftUp = 7, so it is 8 and equals eNon; Init, Calc and CheckFlickDir all use it
		/// for "no flick detected".
		/// </summary>
		eLeftEnd,
		eNon = 8
	}
	
	/// <summary>
	/// On release, m_flick_counter is set back to zero only when it has already passed this many
	/// seconds.
	/// </summary>
	public float		m_flick_time = 0.5f;
	/// <summary>
	/// Minimum absolute world-space distance on x, compared with &lt;=, for the horizontal axis to
	/// count as flicked; m_flick_length_y does the same for y.
	/// </summary>
	public float		m_flick_length_x = 5.0f;
	public float		m_flick_length_y = 5.0f;

	public RectTransform 	m_flick_area;
	
	Vector2 				m_old_mouse_pos;
	Vector2 				m_flick_vec;
	Vector2					m_move_vec;
	bool 					m_flick_flg;
	bool					m_flick_down_flg;
	
	float					m_flick_counter;
	eFlickDir				m_flickDir_stat;
	
	public void Init()
	{
		m_old_mouse_pos = Vector2.zero;
		m_flick_vec = Vector2.zero;
		m_move_vec = Vector2.zero;
		m_flick_flg = false;
		m_flick_down_flg = false;
		m_flickDir_stat = eFlickDir.eLeftEnd;
		m_flick_counter = 0.0f;
	}
	
	public void Calc( bool pause = false )
	{
		if( pause == true )
		{
			return;
		}
		// ScreenToWorldPoint returns a Vector3; the assignment to Vector2 drops z.
		Vector2 mouse_pos = Camera.main.ScreenToWorldPoint( Input.mousePosition );

		// 方向数値の初期化
		if( m_flickDir_stat != eFlickDir.eLeftEnd )
		{
			// A direction reported on the previous frame is cleared here, so GetFlickDirFlg and
			// GetFlickVector hold a result only on the frame of release.
			m_flick_flg = false;
			m_flick_vec = Vector2.zero;
			m_move_vec = Vector2.zero;
			m_flickDir_stat = eFlickDir.eLeftEnd;
		}
		
		// ダウン状態の初期化
		if( m_flick_down_flg == true )
		{
			// The down flag is true only for the single frame in which the press landed inside the
			// area.
			m_flick_down_flg = false;
		}
		
		// touchを押したときの処理
		if( Input.GetMouseButtonDown( 0 ) == true )
		{
			Vector2 m_pos = new Vector2( mouse_pos.x, mouse_pos.y );
			
			// ローカル座標 + シーンに置いた親のオフセット座標
			Vector3 v3LocalPos = m_flick_area.transform.localPosition;
			Rect rect = m_flick_area.rect;
			
			// The rect is in the RectTransform's own space; adding its localPosition moves it into
			// the parent's space, which is then compared with the world-space mouse point.
			rect.x += v3LocalPos.x;
			rect.y += v3LocalPos.y;
			
			if( rect.Contains( m_pos ) == true )
			{
				// フリック処理に必要なデータ取得
				m_old_mouse_pos = m_pos;
				m_flick_flg = true;
				m_flick_down_flg = true;
			}
		}
		// touchの押しを離した時の処理
		else if( Input.GetMouseButtonUp( 0 ) == true )
		{
			// ベクトルを求める関数
			m_flick_vec = mouse_pos - m_old_mouse_pos;
			// A release without a press inside the area gives a zero vector, which CheckFlickDir
			// turns into eLeftEnd as long as both thresholds are above zero.
			if(m_flick_flg == false){
				m_flick_vec = Vector2.zero;
				m_move_vec = Vector2.zero;
			}
			
			if( m_flick_counter > m_flick_time )
			{
				m_flick_counter = 0.0f;
			}
			
			m_flickDir_stat = CheckFlickDir( m_flick_vec );
			// A drag below both thresholds ends the flick here; otherwise m_flick_flg stays true
			// until the reset at the start of the next Calc.
			if( m_flickDir_stat == eFlickDir.eLeftEnd )
			{
				m_flick_flg = false;
			}
		}
		
		// 処理中
		if( m_flick_flg == true )
		{
			// 処理を維持する時間をはかる
			m_flick_counter += Time.deltaTime;
			m_move_vec = mouse_pos - m_old_mouse_pos;
		}
	}
	
	// 終了
	public void FlickFlgOff()
	{
		m_flick_flg = false;
		m_flick_vec = Vector2.zero;
		m_flickDir_stat = eFlickDir.eLeftEnd;
	}
	
	// フラグ取得
	public bool GetFlickFlg()
	{
		return m_flick_flg;
	}
	
	// ダウンしているか
	public bool GetFlickDownFlg()
	{
		return m_flick_down_flg;
	}
	
	public eFlickDir GetFlickDirFlg()
	{
		return m_flickDir_stat;
	}
	
	// フリック方向
	public bool IsFlickWidth()
	{
		// True for every direction except eUp, eDown (same value as eRightEnd) and eNon (same
		// value as eLeftEnd), so diagonals count as horizontal.
		bool ret_flg = true;
		if( ( m_flickDir_stat == eFlickDir.eUp ) ||
			( m_flickDir_stat == eFlickDir.eDown ) ||
			( m_flickDir_stat == eFlickDir.eNon ) ){
			ret_flg = false;
		}
		return ret_flg;
	}
		
	// フリック方向
	public bool IsFlickRight()
	{
		bool ret_flg = false;
		// Range 1..3 covers eRightUp, eRight and eRightDown. eRightEnd is left out, because it
		// equals eDown.
		if( (m_flickDir_stat >= eFlickDir.eRightBegin) &&
			(m_flickDir_stat < eFlickDir.eRightEnd) ){
			ret_flg = true;
		}
		return ret_flg;
	}
	
	// フリック方向
	public bool IsFlickHight()
	{
		// True for every direction except eRight, eLeft and eNon, so eUp, eDown and all four
		// diagonals count as vertical.
		bool ret_flg = true;
		if( ( m_flickDir_stat == eFlickDir.eRight ) ||
			( m_flickDir_stat == eFlickDir.eLeft ) ||
			( m_flickDir_stat == eFlickDir.eNon ) ){
			ret_flg = false;
		}
		return ret_flg;
	}
	
	// フリック方向
	public bool IsFlickUp()
	{
		// eRightBegin has the same value as eRightUp, so this matches up, up-right and up-left.
		bool ret_flg = false;
		if( (m_flickDir_stat == eFlickDir.eUp) ||
			(m_flickDir_stat == eFlickDir.eRightBegin) ||
			(m_flickDir_stat == eFlickDir.eLeftUp) ){
			ret_flg = true;
		}
		return ret_flg;
	}
	
	public Vector2 GetFlickVector()
	{
		return m_flick_vec;
	}
	
	// 移動中のベクトルを取得
	public Vector2 GetMoveVector()
	{
		return m_move_vec;
	}

	// tapした方向調べ、簡易フラグをたてる
	eFlickDir CheckFlickDir( Vector2 vec )
	{
		// The thresholds read m_flick_vec while the signs come from vec; Calc passes m_flick_vec,
		// so both are the same. With both lengths 5: (6,-7) passes both axes with x > 0 and y < 0,
		// giving eRightDown; (3,-8) passes only y with y < 0, giving eRightEnd, which is the value
		// of eDown.
		eFlickDir dir = eFlickDir.eLeftEnd;

		// 縦横それぞれにフリックしているか?
		bool widthFlick = false;
		bool hightFlick = false;
		
		if( m_flick_length_x <= Mathf.Abs( m_flick_vec.x ) ) widthFlick = true;
		if( m_flick_length_y <= Mathf.Abs( m_flick_vec.y ) ) hightFlick = true;
		
		
		// 斜め
		if( true == widthFlick && true == hightFlick )
		{
			if( vec.x > 0 ){
				dir = eFlickDir.eRightBegin;
				if( vec.y < 0 ){
					dir = eFlickDir.eRightDown;
				}
			}
			else{
				// x <= 0 with y >= 0 gives up-left; y < 0 gives eLeftBegin, which is the value of
				// eLeftDown.
				dir = eFlickDir.eLeftUp;
				if( vec.y < 0 ){
					dir = eFlickDir.eLeftBegin;
				}
			}
		}
		// 縦横どちらかにフリック
		else if( true == widthFlick )
		{
			dir = eFlickDir.eRight;
			if( vec.x < 0 ){
				dir = eFlickDir.eLeft;
			}
		}
		else if( true == hightFlick )
		{
			dir = eFlickDir.eUp;
			if( vec.y < 0 ){
				// eRightEnd has the same value as eDown, so a downward flick reads as eDown.
				dir = eFlickDir.eRightEnd;
			}
		}
		return dir;
	}
	
}
