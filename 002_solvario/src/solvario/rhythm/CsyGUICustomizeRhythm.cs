/*
 * Drives a rhythm-game button layout customisation screen: it switches layout patterns, shows or
 * hides colour buttons, and moves buttons apart when they overlap. SetGUIPattern and SetColorCount
 * drive two state controllers and clear the button offsets, while GetButtonOffsets and SetBtnPos
 * read and write those offsets. BtnPosUpdate pushes one button clear of the others using world
 * positions, then writes every button back as a parent-local offset. A second path works on the
 * m_btn_data_tbl copy of m_btn_tbl: when a drag ends, Calc moves the released button step by step
 * until it overlaps nothing. InitBtnData must run before Calc, because Calc and SetBtn index that
 * copy.
 */
using UnityEngine;
using prironor.ae;
using prironor.ui;

namespace solvario.rhythm{
	public class CsyGUICustomizeRhythm : MonoBehaviour {
		private const float c_MOVE_DELAY = 10f;

		[SerializeField]
		protected BelvevexAEStateController m_patternController;
		[SerializeField]
		protected BelvevexUIStateController m_colorButtonController;
		[SerializeField]
		protected BelvevexUIButtonAdvanced[] m_buttonColor;
		// Btn drag用データ
		[SerializeField]
		protected RectTransform [] m_btn_trans_tbl;	// 全てボタンのtranform
		[SerializeField]
		protected GameObject [] m_parent_tbl;		// ボタンの親
		[SerializeField]
		protected BelvevexUIDraggable [] m_btn_drag;		// ボタンのドラッグコンポーネント
		/// <summary>
		/// 重なり判定用Distance。
		/// </summary>
		[SerializeField]
		private float m_hit_dist;
		// ボタンObjエフェクト用コンポーネント
		[SerializeField]
		protected GameObject [] m_btn_tbl;	// btnObj記録用
		/// <summary>
		/// InitBtnData scales these by transform.localScale.x; a half length of 50 at scale 0.01
		/// gives a radius of 0.5.
		/// </summary>
		[SerializeField]
		protected float [] m_btn_half_len;	// BoundSizeの半径記録用
		protected int m_guiPattern;
		/// <summary>
		/// Copy of one button's state; id equals the button's index in m_btn_tbl, and CheckHitBtn
		/// relies on that.
		/// </summary>
		protected struct sBtnData{
			public int id;
			public Vector2 pos;
			public float r;
		}
		protected sBtnData [] m_btn_data_tbl;

		/// <summary>
		/// SetGUIPattern reapplies this count, so the visible buttons carry over when the pattern
		/// changes.
		/// </summary>
		protected int m_colorCount = 6;
		protected Vector3 m_prev_mouse_pos = Vector3.zero;
		/// <summary>
		/// -1 means no drag is in progress.
		/// </summary>
		protected int m_now_move_id = -1;

		public void Update(){
		}

		public void Calc(){
			// The first button seen dragging is kept for the whole drag, even if another one later
			// reports dragging.
			if(GetMoveBtnId() != -1){
				if(m_now_move_id == -1){
					m_now_move_id = GetMoveBtnId();
				}
			} else {
				if(m_now_move_id != -1){
					// Btnのポジションデータを参照する
					UpdateBtnData();
					// Entry 0 is the fallback if no entry has the stored id.
					sBtnData btn = m_btn_data_tbl[0];
					// idに対応した情報を取得
					for(int i = 0; i < m_btn_data_tbl.Length; i ++){
						if(m_btn_data_tbl[i].id == m_now_move_id){
							btn = m_btn_data_tbl[i];
						}
					}
					// Only a button released on top of another is moved; one dropped in free space
					// stays where it is.
					if(CheckHitBtn(btn)){
						// ポジションを計算
						SetBtn(btn);
					}
				}
				// Resetting here lets the next drag be detected fresh.
				m_now_move_id = -1;
			}
		}

		public void ResetOffsets()
		{
			for( int i = 0; i < m_buttonColor.Length; ++i )
			{
				m_buttonColor[i].Position = Vector3.zero;
			}
		}

		public void SetGUIPattern( int pattern )
		{
			// m_guiPattern is set first because SetColorCount uses it to pick the controller
			// state.
			m_guiPattern = pattern;

			m_patternController.SwitchState( pattern );

			if( m_colorButtonController != null )
			{
				SetColorCount( m_colorCount );
			}

			ResetOffsets();
		}

		public void SetColorCount( int colorCount )
		{
			m_colorCount = colorCount;
			// Always walks six slots, so m_buttonColor needs at least six entries; slots at or
			// past the count are hidden and disabled.
			for( int i = 0; i < 6; ++i )
			{
				if( i < colorCount )
				{
					m_buttonColor[i].SetVisible( true );
					m_buttonColor[i].SetState( eUIButtonState.NORMAL );
				}
				else
				{
					m_buttonColor[i].SetVisible( false );
					m_buttonColor[i].SetState( eUIButtonState.DISABLED );
				}
			}

			if( colorCount == 2 )
			{
				// Each pattern takes three controller states: pattern*3 for two buttons,
				// pattern*3+1 for three and pattern*3+2 for six.
				m_colorButtonController.SwitchState( m_guiPattern*3 );
			}
			else if( colorCount == 3 )
			{
				// Pattern 1 with three buttons selects state 1*3+1 = 4. Any count other than 2, 3
				// or 6 still updates visibility but switches no state.
				m_colorButtonController.SwitchState( m_guiPattern*3+1 );
			}
			else if( colorCount == 6 )
			{
				m_colorButtonController.SwitchState( m_guiPattern*3+2 );
			}
		}

		// ボタンのオフセット座標を取得
		public Vector3[] GetButtonOffsets()
		{
			// Slots past the number of buttons stay zero; more than six buttons would go past the
			// end of the array.
			Vector3[] offsets = new Vector3[6];
			for( int i = 0; i < m_buttonColor.Length; ++i )
			{
				offsets[i] = m_buttonColor[i].Position;
			}
			return offsets;
		}

		public void OnButtonSolvarioDown( int idx )
		{
		}

		public void OnButtonSolvarioRelease( int idx )
		{
		}

		protected void DebugInput()
		{
			// ここのキー入力等はDebug用

			if( Input.GetKeyDown(KeyCode.Alpha1) )
			{
				SetGUIPattern( 0 );
			}
			if( Input.GetKeyDown(KeyCode.Alpha2) )
			{
				SetGUIPattern( 1 );
			}
			if( Input.GetKeyDown(KeyCode.Alpha3) )
			{
				SetGUIPattern( 2 );
			}

			if( Input.GetKeyDown(KeyCode.Keypad2) )
			{
				SetColorCount( 2 );
			}
			if( Input.GetKeyDown(KeyCode.Keypad3) )
			{
				SetColorCount( 3 );
			}
			if( Input.GetKeyDown(KeyCode.Keypad6) )
			{
				SetColorCount( 6 );
			}
			if( Input.GetKeyDown(KeyCode.C) )
			{
				Debug.Log(CheckOverlap());
			}
			if( Input.GetKeyDown(KeyCode.R) )
			{
				ResetOffsets();
			}
		}
		/// <summary>
		/// pos needs at least as many entries as m_buttonColor, as the array from GetButtonOffsets
		/// has.
		/// </summary>
		public void SetBtnPos(Vector3 [] pos){
			for( int i = 0; i < m_buttonColor.Length; ++i )
			{
				m_buttonColor[i].Position = pos[i];
			}
		}
		// ボタンのポジションを更新し、重なりが無くなるまで位置をずらす
		public void BtnPosUpdate(int no){
			// 現在のポジションデータ格納
			Vector2 [] now_pos_tbl = new Vector2[m_btn_trans_tbl.Length];
			// Positions are in world space, so the hit distance is scaled by this object's x
			// scale.
			Vector2 scale = transform.localScale;
			for(int i = 0; i < now_pos_tbl.Length; i ++){
				now_pos_tbl[i] = m_btn_trans_tbl[i].position;
			}
			bool hit_f = false;
			Vector2 [] hit_pos_tbl;
			int hit_cnt = 0;
			int check_cnt = 0;
			do{
				check_cnt ++;
				hit_f = false;
				// とりあえずヒットしているかチェック
				hit_cnt = 0;
				for(int i = 0; i < now_pos_tbl.Length; i ++){
					// 対象ID以外と重なっている場合
					if(i != no){
						if(Mathf.Abs(Vector2.Distance(now_pos_tbl[i],now_pos_tbl[no])) < m_hit_dist * scale.x){
							hit_cnt ++;
							hit_f = true;
						}
					}
				}
				// 重なっていた場合
				// 重なっている判定になったものを格納
				hit_pos_tbl = new Vector2[hit_cnt];
				hit_cnt = 0;
				for(int i = 0; i < now_pos_tbl.Length; i ++){
					// 対象ID以外と重なっている場合
					if(i != no){
						if(Mathf.Abs(Vector2.Distance(now_pos_tbl[i],now_pos_tbl[no])) < m_hit_dist * scale.x){
							hit_pos_tbl[hit_cnt] = now_pos_tbl[i];
							hit_cnt ++;
						}
					}
				}
				if(hit_f){
					// Places the button just outside the average of the buttons it overlaps, then
					// checks again.
					now_pos_tbl[no] = GetNearPoint(hit_pos_tbl, now_pos_tbl[no], m_hit_dist * scale.x);
					// From the eleventh try on, the position's own coordinates are also scaled by
					// check_cnt/1000 (1.1% at try 11). This moves it away from the world origin to
					// break back-and-forth cycles between neighbours.
					if(check_cnt > 10){
						now_pos_tbl[no].x += now_pos_tbl[no].x * (check_cnt / 1000f);
						now_pos_tbl[no].y += now_pos_tbl[no].y * (check_cnt / 1000f);
					}
					hit_f = false;
				}
				// 再度当たり判定をとる
				for(int i = 0; i < now_pos_tbl.Length; i ++){
					// 対象ID以外と重なっている場合
					if(i != no){
						if(Mathf.Abs(Vector2.Distance(now_pos_tbl[i],now_pos_tbl[no])) < m_hit_dist * scale.x){
							hit_f = true;
						}
					}
				}
			}
			while(hit_f);
			// 計算終了
			for(int i = 0; i < now_pos_tbl.Length; i ++){
				// Rewrites every button, not only the moved one, as a parent-local offset with z
				// set to 0.
				m_buttonColor[i].Position = new Vector3(m_parent_tbl[i].transform.InverseTransformPoint(now_pos_tbl[i]).x, m_parent_tbl[i].transform.InverseTransformPoint(now_pos_tbl[i]).y, 0);
			}
		}
		// 重なっているボタンがあるかチェック
		public bool CheckOverlap(){
			Vector3 scale = transform.localScale;
			Vector3 [] now_pos_tbl = new Vector3[m_btn_trans_tbl.Length];
			for(int i = 0; i < now_pos_tbl.Length; i ++){
				now_pos_tbl[i] = m_btn_trans_tbl[i].position;
			}
			for(int i = 0; i < now_pos_tbl.Length; i ++){
				for(int j = 0; j < now_pos_tbl.Length; j ++){
					if(i != j){
						// Any pair closer than the scaled hit distance returns true at once.
						if(Mathf.Abs(Vector3.Distance(now_pos_tbl[i], now_pos_tbl[j])) < m_hit_dist * scale.x){
							return true;
						}
					}
				}
			}
			return false;
		}
		// 移動させてるBtnidを取得 : -1は空
		private int GetMoveBtnId(){
			// Returns the lowest index that is being dragged.
			int m_id = -1;
			for(int i = 0; i < m_btn_drag.Length; i ++){
				if(m_btn_drag[i].IsDragg()){
					m_id = i;
					break;
				}
			}
			return m_id;
		}
		// 一番近いポイントを、重なっているボタンの位置から取得
		private Vector2 GetNearPoint(Vector2 [] base_pos_tbl, Vector2 move_pos, float r){
			// posの平均値を計算
			Vector2 m_pos;
			float m_x = 0;
			float m_y = 0;
			for(int i = 0; i < base_pos_tbl.Length; i ++){
				m_x += base_pos_tbl[i].x;
				m_y += base_pos_tbl[i].y;
			}
			// hit_f is true when this is called, so there is at least one position and the
			// division is safe.
			m_pos = new Vector2(m_x / base_pos_tbl.Length, m_y / base_pos_tbl.Length);
			Vector2 diff_vec = move_pos - m_pos;
			float z_angle = Mathf.Atan2(diff_vec.y, diff_vec.x);
			r += 0.1f;
			// The result lies at distance r+0.1 from the average, on the side of move_pos: average
			// (0,0), move_pos (1,0) and r 2 give (2.1,0). If move_pos equals the average, Atan2
			// returns 0 and the push goes along +x.
			Vector2 pos = new Vector2(m_pos.x + r * Mathf.Cos(z_angle), m_pos.y + r * Mathf.Sin(z_angle));
			return pos;
		}
		private bool CheckCircleHit(Vector2 start_vec, Vector2 end_vec, Vector2 circle_pos, float r){
			return false;
		}
		// カスタマイズしたボタンの判定チェック : 返り値：重なっていたらtrue
		private bool CheckHitBtn(sBtnData check_btn){
			for(int i = 0; i < m_btn_tbl.Length; i ++){
				// 自分自身はスルー
				if(i != check_btn.id){
					// Two buttons overlap when the distance between their centres is less than the
					// sum of their radii.
					if(Vector2.Distance(check_btn.pos, m_btn_data_tbl[i].pos) < m_btn_data_tbl[i].r + check_btn.r){
						return true;
					}
				}
			}
			return false;
		}
		// 対象のBtnの座標値のセット
		private void SetBtn(sBtnData check_btn){
			bool m_hit_f = true;
			// セットする座標の計算
			float set_dist = 2f;
			int check_cnt;
			int check_max_cnt = 0;
			Vector2 check_pos = Vector2.zero;
			for(check_cnt = 0; check_cnt < m_btn_data_tbl.Length; check_cnt ++){
				// 自分自身はスルー
				if(m_btn_data_tbl[check_cnt].id != check_btn.id){
					// 重なっている場合
					if(Vector2.Distance(check_btn.pos, m_btn_data_tbl[check_cnt].pos) < m_btn_data_tbl[check_cnt].r + check_btn.r){
						check_pos += m_btn_data_tbl[check_cnt].pos;
						check_max_cnt ++;
					}
				}
			}
			// check_max_cnt is at least 1 here, because SetBtn is only called after CheckHitBtn
			// has found an overlap.
			check_pos /= check_max_cnt;
			// 逃げる方向のベクトル計算
			check_pos = check_btn.pos - check_pos;
			// ベクトルが0なら
			if(check_pos == Vector2.zero)	check_pos = Vector2.one;
			// ポジションの移動
			while(m_hit_f){
				// Steps along the escape direction until nothing overlaps, so the last step can
				// overshoot by up to 2 units.
				check_btn.pos += check_pos.normalized * set_dist;
				// 判定チェック
				m_hit_f = CheckHitBtn(check_btn);
			}
			for(check_cnt = 0; check_cnt < m_btn_data_tbl.Length; check_cnt ++){
				if(m_btn_data_tbl[check_cnt].id == check_btn.id){
					m_btn_data_tbl[check_cnt] = check_btn;
				}
			}
			// Applies the updated copy to every button's transform.
			SetDataBtnPos();
		}
		// Dataの座標をセットする
		private void SetDataBtnPos(){
			for(int i = 0;  i < m_btn_tbl.Length; i ++){
				Vector3 set_pos = m_btn_data_tbl[i].pos;
				// Keeps each object's own z and takes only x and y from the copy.
				set_pos.z = m_btn_tbl[i].transform.position.z;
				m_btn_tbl[i].transform.position = set_pos;
			}
		}
		private void UpdateBtnData(){
			for(int i = 0; i < m_btn_tbl.Length; i ++){
				// Copies the current transform positions into the data table, dropping z.
				m_btn_data_tbl[i].pos = m_btn_tbl[i].transform.position;
			}
		}
		public void InitBtnData(){
			// Btn数分の配列をとる
			m_btn_data_tbl = new sBtnData [m_btn_tbl.Length];
			int i;
			Vector2 scale = transform.localScale;
			for(i = 0; i < m_btn_tbl.Length; i ++){
				m_btn_data_tbl[i].id = i;
				m_btn_data_tbl[i].pos = m_btn_tbl[i].transform.position;
				m_btn_data_tbl[i].r = m_btn_half_len[i] * scale.x;
			}
		}
  	}
}
