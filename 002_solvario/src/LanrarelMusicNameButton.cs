using UnityEngine;
using talvanex;

/// <summary>
/// 音楽ボタン名変更
/// </summary>
public class LanrarelMusicNameButton : MonoBehaviour {
	//!< 1回目のバルーン表示の待ち時間
	private const float c_FIRST_BALLOON_INTERVAL = 0.5f;
	//!< バルーン切り替え時間
	private const float c_BALLOON_INTERVAL = 3f;
	//!< バルーンのGUI
	public CguiBase m_balloon_gui;
	//!< バルーンのオブジェクト
	public GameObject m_balloon_obj;
	//!< 曲名スプライト
	public SpriteRenderer m_title_sprite_render ;
	//!< バルーン切り替え
	public TortezaSpriteChange m_balloon_sprite_change;

	//!< バルーンの列挙
	public enum eBalloon {
		special = 0,	//!< スペシャル曲
		new_movie,		//!< 新曲
		limited_movie,	//!< 期間限定曲
		max,
	};
	//!< 各バルーンの状態。
	private bool[] m_balloon_flg;
	//!< バルーンを変えるためのタイマー
	private float m_balloon_timer;
	//!< バルーンを表示してる数
	private int m_balloon_view_num;
	//!< 現在表示してるバルーン
	private int m_balloon_view_cnt;

	//!< 1回目のバルーンを表示したかどうか
	private bool m_first_balloon;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init () {
		m_balloon_flg = new bool[ (int)eBalloon.max ];
		m_balloon_timer = 0;
		m_balloon_view_num = 0;
		// -1 means no balloon is selected.
		m_balloon_view_cnt = -1;
		m_first_balloon = false;

	}

	/// <summary>
	/// バルーンのテキスト貼り替え
	/// </summary>
	/// <param name="no">No.</param>
	private void SetBalloonText( int no ) {
		m_balloon_sprite_change.SetSprite (no);
	}

	/// <summary>
	/// Balloons the active.
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void SetBalloonActive( bool flg ) {
		m_balloon_obj.SetActive (flg);
	}

	/// <summary>
	/// バルーンタイマー初期化
	/// </summary>
	public void BalloonTimerInit () {
		m_balloon_timer = 0;
		m_balloon_view_cnt = -1;
		for (int i = 0; i < (int)eBalloon.max; ++i) {		
			// Selects the first enabled balloon in enum order.
			if(m_balloon_flg[ i ] && m_balloon_view_cnt < 0) {
				m_balloon_view_cnt = i; 
			}
		}
	}

	/// <summary>
	/// バルーン表示用のフラグを格納する
	/// </summary>
	/// <param name="sp_flg">If set to <c>true</c> special flg.</param>
	/// <param name="new_flg">If set to <c>true</c> new flg.</param>
	/// <param name="limited_flg">If set to <c>true</c> limited flg.</param>
	public void SetBalloonFlag( bool sp_flg, bool new_flg, bool limited_flg) {
		m_balloon_flg [(int)eBalloon.special] = sp_flg;
		m_balloon_flg [(int)eBalloon.new_movie] = new_flg;
		m_balloon_flg [(int)eBalloon.limited_movie] = limited_flg;
		int count = 0;
		m_balloon_view_cnt = -1;
		// Counts the enabled balloons and starts with the lowest enabled one. For example, if only
		// new_movie and limited_movie are set, the count is 2 and display starts at new_movie.
		for (int i = 0; i < (int)eBalloon.max; ++i) {
			if (m_balloon_flg [i]) {
				if (m_balloon_view_cnt < 0) {
					m_balloon_view_cnt = i;
				}
				count++;
			}
		}
		m_balloon_timer = 0;
		m_balloon_view_num = count;
		m_first_balloon = false;
	}

	/// <summary>
	/// バルーンオープン
	/// </summary>
	public void BalloonOpne() {
		m_balloon_gui.Open ();
	}

	/// <summary>
	/// バルーンクローズ
	/// </summary>
	public void BalloonClose() {
		m_balloon_gui.Close ();
		m_first_balloon = false;
		m_balloon_timer = 0;
	}

	/// <summary>
	/// バルーンがオープンかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is balloon opne; otherwise, <c>false</c>.</returns>
	public bool IsBalloonOpne() {
		if (m_balloon_gui.state == eGuiState.open || m_balloon_gui.state == eGuiState.idle ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// バルーン表示の更新
	/// </summary>
	public void BtnCalc () {
		if (m_balloon_view_num != 0) {
			if( !m_first_balloon ) {
				m_balloon_timer += Time.deltaTime;			
				// The first balloon opens 0.5 s after the flags are set or the balloon is closed.
				// Later switches happen every 3 s.
				if(m_balloon_timer > c_FIRST_BALLOON_INTERVAL) { 
					SetBalloonText( m_balloon_view_cnt);
					BalloonOpne();
					m_first_balloon = true;
					m_balloon_timer = 0;
				}
			}else{
				// With a single balloon there is nothing to rotate to.
				if( m_balloon_view_num > 1 ) {
					m_balloon_timer += Time.deltaTime;
					if(m_balloon_timer > c_BALLOON_INTERVAL) { 
						// Steps cyclically to the next enabled flag. m_balloon_view_num > 1
						// guarantees at least one enabled flag, so the loop ends.
						while(true) {
							m_balloon_view_cnt++;
							if(m_balloon_view_cnt >= m_balloon_flg.Length ) {
								m_balloon_view_cnt = 0;
							}
							if(m_balloon_flg[ m_balloon_view_cnt ]){
								break;
							}
						}
						m_balloon_timer = 0;
						SetBalloonText( m_balloon_view_cnt);
						BalloonOpne();
					}
				}
			}	
		}
	}

	public void SetMusicText( Sprite spr ) {
		m_title_sprite_render.sprite = spr;
	}
}
