/*
 * Drags or auto-advances a looping list of UI objects along one axis, with inertia after release
 * and a scroll bar that follows the position. An outside caller runs Calc each frame: it turns
 * pointer input into a speed, decays that speed after release, and after an idle wait applies a
 * constant automatic speed, all through LoopScrollCalc. LoopScrollCalc keeps three linked values:
 * m_scroll_pos as the total distance, m_scroll_ofs as the distance within one m_itv step, and
 * m_scroll_point as the step index wrapped to m_max_data_num. Callers poll GetScrollChangeFlg to
 * learn that the index moved, and InitScrollSet places the list on a given index.
 */
using UnityEngine;

public class PelsanexAoutLoopScroll : MonoBehaviour {
	public RectTransform m_scroll_rect = null;		//!< タッチ判定用サイズ
	public GameObject m_touch_stopper = null;		//!< タッチ停止用オブジェクト
	public GameObject[] m_move_obj_tbl;				//!< 移動オブジェクトテーブル
	public GameObject m_scroll_bar = null;			//!< スクロールバーオブジェクト
	public GameObject m_scroll_base = null;			//!< スクロールバーの土台オブジェクト

	public bool m_scroll_vec_y = true;				//!< スクロールする方向（縦か横か）
	public float m_scroll_check = 15.0f;           //!< タッチの判定値
	public float m_scroll_max_speed = 60.0f;        //!< 移動最大値
	public float m_scroll_min_speed = 0.5f;         //!< 移動最小値
	public float m_scroll_decay = 0.95f;            //!< 減衰値

	public int m_max_data_num = 10;					//!< 表示データの数
	public int m_view_num = 4;						//!< 表示数（スクロールバー見せるか見せないかの判定に使う）
	public int m_last_view_num= 4;					//!< 表示数（ループ設定のオブジェクトは除いた数）
	public float m_itv = 120.0f;                     //!< 表示間隔
	public float m_bar_itv_half = 200.0f;            //!< スクロールバーの表示座標

	public bool m_aoutMode = true;					//!< オート設定
	public float m_aoutSpeed = 5.0f;               //!< スクロール速度（オート）
	public float m_aoutStartTimeMax = 3.0f;        //!< オート発動時間

	//---------個別------id
	private Vector2 m_old_mouse_pos = Vector2.zero;	//!< 1フレーム前のタッチ座標
	private Vector2 m_scroll_init_pos = Vector2.zero;	//!< 移動開始タッチ座標
	private bool m_touch_flg = false;               //!< タッチ判定フラグ
	private float m_scroll_speed = 0.0f;            //!< スクロール速度
	private bool m_scroll_flg = false;              //!< スクロールフラグ
	private bool m_scroll_change_flg = false;              //!< ループ変更フラグ
	private bool m_scroll_stop = false;              //!< スクロール停止フラグ

	private float m_scroll_pos = 0.0f;              //!< スクロール座標
	private float m_scroll_ofs = 0.0f;              //!< スクロールオフセット
	private int m_scroll_point = 0;                 //!< スクロールポイント

	private bool m_aoutFlg = false;					//!< スクロールオートフラグ
	private float m_aoutStartTimeCut = 0.0f;               //!< スクロールオートフラグ（待機時間）

	private Vector3 m_vir_scroll_bar = Vector3.zero;    //!< 仮想スクロールバー座標
	/// <summary>
	/// Set for the horizontal axis. LoopScrollCalc then subtracts the speed, and Start negates the
	/// auto speed, so automatic scrolling increases m_scroll_pos in both orientations.
	/// </summary>
	private bool m_revers_flg = false;              //!< スクロールバーが負の数の場合の反転フラグ
	private float m_aoutSpd = 0.0f;                //!< 自動移動速度

	// Use this for initialization
	void Start () {
		m_old_mouse_pos = Vector2.zero;
		m_scroll_init_pos = Vector2.zero;
		m_touch_flg = false;
		m_scroll_speed = 0.0f;
		m_scroll_flg = false;
		m_scroll_change_flg = false;
		m_scroll_stop = false;
		m_aoutFlg = m_aoutMode;
		if(m_aoutFlg){
			// Starting the wait at its limit lets automatic scrolling begin on the first Calc with
			// no idle delay.
			m_aoutStartTimeCut = m_aoutStartTimeMax;
		}
		m_revers_flg = false;
		m_aoutSpd = m_aoutSpeed;
		if (!m_scroll_vec_y) {
			m_revers_flg = true;
			m_aoutSpd *= -1.0f;
		}
		// Seeds the bar position kept internally when m_scroll_bar is not assigned.
		m_vir_scroll_bar = m_scroll_rect.transform.localPosition;
	}

	//スクロール用メソッド
	public void Calc(){
		// Once ChangeObjView sets m_scroll_stop, Calc returns here on every call, and neither
		// dragging nor auto scrolling runs.
		Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
		if(m_scroll_stop){
			return;
		}
		float mx = 0.0f;
		float omx = 0.0f;
		float imx = 0.0f;
		if( m_scroll_vec_y == false){
			mx = mousePos.x;
			omx = m_old_mouse_pos.x;
			imx = m_scroll_init_pos.x;
		}else{
			mx = mousePos.y;
			omx = m_old_mouse_pos.y;
			imx = m_scroll_init_pos.y;
		}
		
		//-------------------------------スクロール処理
		if( Input.GetMouseButtonDown (0) )
		{
			Vector2 mousePos2D = new Vector2 (mousePos.x, mousePos.y);
			Vector3 rectPos = m_scroll_rect.transform.localPosition;
			Rect ray_rect = m_scroll_rect.rect;
			ray_rect.x += rectPos.x;
			ray_rect.y += rectPos.y;
			// Only a press inside the area starts a drag. Presses elsewhere leave m_touch_flg
			// false, so the held branch below ignores them.
			if (ray_rect.Contains (mousePos2D))	{
				m_scroll_init_pos = mousePos2D;
				m_old_mouse_pos = mousePos2D;
				
				m_touch_flg = true;
				m_scroll_speed = 0.0f;
				m_aoutFlg = false;
				m_aoutStartTimeCut = 0.0f;

			}

		}else if(Input.GetMouseButton(0)){
			if(m_touch_flg){//タッチ中
				// Speed is the pointer movement along the axis since the previous frame.
				m_scroll_speed = mx - omx;
				m_old_mouse_pos = mousePos;
				if(m_scroll_flg == false){
					// Until the pointer is more than m_scroll_check from where the press began,
					// movement is discarded, so a tap does not scroll. Crossing the threshold
					// turns the touch stopper on for the rest of the drag.
					if (Mathf.Abs (mx - imx) > m_scroll_check) {	
						m_scroll_flg = true;
						m_touch_stopper.SetActive(true);
					}else{
						m_scroll_speed = 0.0f;
					}
				}
				// Clamps to ±m_scroll_max_speed, so a fast flick moves at most that much per call.
				if(Mathf.Abs(m_scroll_speed) > m_scroll_max_speed){
					if(m_scroll_speed < 0.0f){ 
						m_scroll_speed = -m_scroll_max_speed;
					}else{
						m_scroll_speed = m_scroll_max_speed;
					}
				}
				m_aoutFlg = false;
				m_aoutStartTimeCut = 0.0f;
			}
		}else{//それ以外
			m_touch_flg = false;
			// Auto mode is armed on release, but it only moves once the wait counter reaches
			// m_aoutStartTimeMax.
			m_aoutFlg = true;
			m_aoutStartTimeCut += Time.deltaTime;
			// At 60 seconds the counter drops back to the limit. That value still passes the start
			// check, so auto scrolling carries on.
			if(m_aoutStartTimeCut >= 60.0f){
				m_aoutStartTimeCut = m_aoutStartTimeMax;
			}
		}
		// Inertia: each call moves by the speed, then multiplies it by m_scroll_decay. With 60 and
		// 0.95, the speed falls under 0.5 after about 94 calls.
		if(Mathf.Abs(m_scroll_speed) > m_scroll_min_speed){
			LoopScrollCalc(m_scroll_speed);
			m_scroll_speed *= m_scroll_decay;
			
		}else{
			// When inertia ends after a drag, the stopper is released and the idle counter
			// restarts from zero. Auto scrolling therefore resumes m_aoutStartTimeMax seconds
			// after the list settles.
			if(m_scroll_flg == true){
				m_scroll_speed = 0.0f;
				m_scroll_flg = false;
				m_touch_stopper.SetActive(false);
				m_aoutFlg = true;
				m_aoutStartTimeCut = 0.0f;
			}
		}
		//------------------------------------------オート回転

		if(m_aoutMode == false){
			m_aoutFlg = false;
		}else if(m_aoutFlg == true){
			// Scaling by deltaTime makes auto scrolling advance m_aoutSpeed units per second at
			// any frame rate.
			if(m_aoutStartTimeCut >= m_aoutStartTimeMax){
				float aoutSpeed = m_aoutSpd * Time.deltaTime;
				LoopScrollCalc(aoutSpeed);
			}
		}
	}

	//ループ移動工程
	void LoopScrollCalc(float speed){
		bool loopFlg = false;
		int i;
		Vector3 guiPos;
		float interval = 0.0f;
		int ii = 0;
		float barMaxItv;
		bool barEnable = false;
		interval = m_itv;
		
		if (m_revers_flg) {	//マイナスだったら
			m_scroll_pos -= speed;
			m_scroll_ofs -= speed;
		} else {
			m_scroll_pos += speed;
			m_scroll_ofs += speed;
		}
		// Carries whole intervals from the offset into the index. With m_itv 120, an offset of 130
		// becomes index +1 with offset 10, and -130 becomes index -1 with offset -10. At most ten
		// carries happen per call.
		while (Mathf.Abs (m_scroll_ofs) >= interval && ii< 10) {
			if (m_scroll_ofs >= interval) {
				m_scroll_point += 1;	//座標を加算
				m_scroll_ofs -= interval;
				loopFlg = true;
			} else if (m_scroll_ofs <= -interval) {
				m_scroll_point -= 1;	//座標を減算
				m_scroll_ofs += interval;
				loopFlg = true;
			}
			ii++;
		}
		// Wraps the index into 0..m_max_data_num-1 and shifts the position by a full cycle, so
		// position and index stay in step. With 10 items and spacing 120, index 10 becomes 0 and
		// the position drops by 1200.
		if (m_scroll_point >= m_max_data_num) {
			m_scroll_point -= m_max_data_num;
			m_scroll_pos -= m_max_data_num * interval;
		}
		if (m_scroll_point < 0) {
			m_scroll_point += m_max_data_num ;
			m_scroll_pos += m_max_data_num * interval;
		}
		// Every moved object gets the same within-step offset on the scroll axis, while its other
		// coordinates keep their values.
		for (i = 0; i < m_move_obj_tbl.Length; i++) {	//10個しかない前提なので動かす
			guiPos = m_move_obj_tbl[i].transform.localPosition;
			if(m_scroll_vec_y == false){
				guiPos.x = m_scroll_ofs;
				if (m_revers_flg) {	//マイナスだったら
					guiPos.x *= -1.0f;
				}
			}else{
				guiPos.y = m_scroll_ofs;
			}
			m_move_obj_tbl[i].transform.localPosition = guiPos;
		}

		if (loopFlg) {	//ループしたら情報変更
			// Stays set until GetScrollChangeFlg reads and clears it.
			m_scroll_change_flg = true;
		}

		//-----スクロールバー動かす
		guiPos = Vector3.zero;
		if (m_scroll_bar != null) {
			guiPos = m_scroll_bar.transform.localPosition;
		} else {
			guiPos = m_vir_scroll_bar;
		}
		guiPos.y = 0.0f;
		// Position 0 puts the bar at +m_bar_itv_half and position barMaxItv puts it at
		// -m_bar_itv_half, clamped beyond both ends. Example: 10 items, m_last_view_num 4, spacing
		// 120 and half 200 give barMaxItv 720, so position 360 maps to y 0.
		barMaxItv = (m_max_data_num - m_last_view_num) * interval;
		if(m_max_data_num > m_view_num){//バーを出すか。対象数が表示数を超えていたらバーを出す
			barEnable = true;
			guiPos.y = m_bar_itv_half - (m_scroll_pos / barMaxItv) * m_bar_itv_half * 2;
			if (guiPos.y > m_bar_itv_half) {
				guiPos.y = m_bar_itv_half;
			} else if (guiPos.y < -m_bar_itv_half) {
				guiPos.y = -m_bar_itv_half;
			}
		}
		if (m_scroll_bar != null) {
			m_scroll_bar.transform.localPosition = guiPos;
		} else {
			m_vir_scroll_bar = guiPos;
		}
		// The bar base is shown only while there are more items than m_view_num.
		if (m_scroll_base != null) {
			m_scroll_base.SetActive(barEnable);
		}
	}

	//最大数
	public void SetDataMaxNum(int num){
		// Only stores the count. ResetScroll or InitScrollSet repositions the objects and the bar.
		m_max_data_num = num;
	}

	//再計算
	public void ResetScroll(){
		// Zero speed applies wrapping, object offsets and the bar position without moving the
		// list.
		LoopScrollCalc(0.0f);
	}

	//セットポイント
	public void InitScrollSet(int point){
		// Puts the list exactly on an item, with offset zero and position point × m_itv, then
		// refreshes layout and visibility.
		m_scroll_point = point;
		m_scroll_ofs = 0.0f;
		m_scroll_pos = m_itv * point;
		LoopScrollCalc (0.0f);
		ChangeObjView ();	//表示設定
	}

	//対象数が動かすオブジェクトより少なかったら非表示にする処理
	public void ChangeObjView(){
		int i;
		int maxDataNum = m_max_data_num;
		// Two objects in the table are not counted as item slots.
		int objMaxNum = m_move_obj_tbl.Length - 2;	//レイアウト調整用のオブジェクトを除く
		// With no more items than slots, scrolling stops, and nothing here clears m_scroll_stop
		// again. Objects with index up to m_max_data_num stay active: 12 objects and 5 items give
		// 10 slots, so indices 0–5 show and 6–11 hide. With more items than slots, visibility is
		// left unchanged.
		if (maxDataNum <= objMaxNum) {
			m_scroll_stop = true;
			for (i = 0; i < m_move_obj_tbl.Length; i++) {
				m_move_obj_tbl [i].SetActive (true);
				if (i > maxDataNum) {
					m_move_obj_tbl [i].SetActive (false);
				}
			}
		}
	}

	//ポイントを返す
	public int GetScrollPoint(){
		return m_scroll_point;
	}

	//オブジェクトの存在を返す
	public bool GetObjEnable(int no){
		return m_move_obj_tbl[no].activeSelf;
	}

	//スクロール終わったりかを返す
	public bool GetScrollChangeFlg(){
		// Read-and-clear: returns true once after the index moves, then false until it moves
		// again.
		bool flg = m_scroll_change_flg;
		m_scroll_change_flg = false;
		return flg;
	}
	//スクロールしているかを返す
	public bool GetScrollFlg(){
		// True from when a drag passes the threshold until its inertia falls below
		// m_scroll_min_speed.
		return m_scroll_flg;
	}

}
