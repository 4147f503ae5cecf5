/*
 * Drives one bingo cell button through a mode machine that sequences its animations. A press in
 * wait mode plays a select animation, then a fix animation, and the cell holds in a fixed mode
 * until the caller deselects it. A press on a cleared cell only shows the selection frame. Modes
 * advance only when BtnCalc is called, and callers deselect through SetSelct(false). Animations
 * come from the inherited m_ae array indexed by eCellBtnAe, while a separate frame animation and
 * sprites show the selection frame.
 */
using UnityEngine;

public class PelsanexBingoCellBtn : CguiBtnBase {

	[SerializeField] PelsanexNumTexChanger			m_number = null;		//!< 数字
	[SerializeField] TortezaSpriteColorChange[]		m_number_color = null;	//!< 数字カラー
	[SerializeField] prironor.ae.BelvevexAEController		m_fream_ae = null;
	[SerializeField] SpriteRenderer[]			m_fream_sp = null;


	/// <summary>
	/// Indices into m_ae, so the array must hold the animations in this order.
	/// </summary>
	private enum eCellBtnAe {
		eWait,
		eSelect,
		eFix,
		eResultGet,
		eResultNoGet,
		eClear
	};

	private enum eCellBtnMode{
		eWait,
		eSelect,
		eFix,
		eFixEnd,
		eResultGet,
		eResultNoGet,
		eClear,
		eClearEnd
	}


	private bool				m_select_flg;			//!< 選択フラグ
	private eCellBtnMode		m_btn_mode;				//!< ボタンモード管理
	private int					m_missionNo;			//!< ミッション番号
	private prironor.ui.BelvevexUIButtonAdvanced m_btn_adv;		//!< ボタン

	/// <summary>
	/// The frame sprites start hidden and the cell starts in wait mode.
	/// </summary>
	protected override void Init(){
		base.Init ();
		m_number.Init ();
		m_btn_adv = this.gameObject.GetComponent<prironor.ui.BelvevexUIButtonAdvanced> ();
		FreamEnable (false);
		m_select_flg = false;
		m_btn_mode = eCellBtnMode.eWait;
	}

	//ボタンの遷移関係
	public void BtnCalc(){

		//ボタンを押したらアニメするためのやつ
		if(m_btn_adv.State == prironor.ui.eUIButtonState.DOWN){
			// Only clear and wait modes react to a press. Presses while animating, fixed or
			// showing a result are ignored.
			if (m_btn_mode == eCellBtnMode.eClear) {		//クリアが終わっていたらおすと選択画面へと行く
				PlaySelectFream ();
				m_select_flg = true;
				m_btn_mode = eCellBtnMode.eClearEnd;
			} else if (m_btn_mode == eCellBtnMode.eWait) {
				ButtonSelect ();
				m_select_flg = true;
			}
		}

		// Each step below advances one mode per call, once the matching animation has stopped.
		if (m_btn_mode == eCellBtnMode.eSelect) {		//クリックアニメが始まっていたら
			if (!IsSelectBtnAnim ()) {					//クリックアニメが終わったら
				ButtonFix ();							//固定アニメへ行く
				PlaySelectFream ();
			}
		} else if (m_btn_mode == eCellBtnMode.eFix) {	//固定アニメが始まってたら
			if (!IsFixAnim ()) {						//固定アニメが終わったら
				m_btn_mode = eCellBtnMode.eFixEnd;
			}
		} else if (m_btn_mode == eCellBtnMode.eFixEnd) {//選択状態だったら
			// Deselection comes from outside, because nothing in BtnCalc clears m_select_flg.
			if (!m_select_flg) {						//選択解除されていたら待機アニメへ行く
				ButtonWait ();
				StopSelectFream ();
			}
		} else if(m_btn_mode == eCellBtnMode.eClearEnd){//クリア終わってる状態で選択解除されていたら待機へ戻る
			// Returns to eClear without touching the animations, so the clear animation is not
			// replayed.
			if (!m_select_flg) {
				StopSelectFream ();
				m_btn_mode = eCellBtnMode.eClear;
			}
		}
	}

	//----------色変更
	public void SetNumberColor(Color col){
		for (int i = 0; i < m_number_color.Length; i++) {
			m_number_color [i].SetColor (col);
		}
	}
	//----------色変更
	public void SetNumberColorId(int id){
		for (int i = 0; i < m_number_color.Length; i++) {
			m_number_color [i].ColorChange(id);
		}

	}
	//数字
	public void SetMissonNumber(int no){
		m_missionNo = no;
		m_number.SetNumber (no);
	}

	//数字
	public int GetMissonNumber(){
		return m_missionNo;
	}

	//クリアしてたらセットする
	public void SetClear(bool clear){
		// Passing false leaves the mode and animations unchanged.
		if (clear == true) {
			AllAeAnimReset ();
			m_ae [(int)eCellBtnAe.eClear].Play ();
			m_btn_mode = eCellBtnMode.eClear;
		}
	}

	//リザルト時にマスを更新する用
	public void PlayResultAnim(bool get){
		AllAeAnimReset ();
		if (get == false) {
			m_ae [(int)eCellBtnAe.eResultNoGet].Play ();
			m_btn_mode = eCellBtnMode.eResultNoGet;
		} else {
			m_ae [(int)eCellBtnAe.eResultGet].Play ();
			m_btn_mode = eCellBtnMode.eResultGet;
		}

	}

	//クリアかどうか返す
	public bool IsClear(){
		bool flg = false;
		// Returns false in eClearEnd, so a cleared cell that is currently selected does not report
		// as clear.
		if(m_btn_mode == eCellBtnMode.eClear){
			flg = true;
		}
		return flg;
	}

	//リザルト用アニメーション中？
	public bool IsResultAnim(){
		bool flg = false;
		if(m_btn_mode == eCellBtnMode.eResultNoGet){
			// Outside the two result modes this returns false even if an animation is playing.
			flg = m_ae [(int)eCellBtnAe.eResultNoGet].IsPlaying ();

		}else if(m_btn_mode == eCellBtnMode.eResultGet){
			flg = m_ae [(int)eCellBtnAe.eResultGet].IsPlaying ();

		}
		return flg;
	}

	//固定アニメしている？
	public bool IsBtnFixAnim(){
		bool flg = false;
		if (m_btn_mode == eCellBtnMode.eFix) {
			flg = true;
		}
		return flg;
	}

	//固定アニメ終わっている？
	public bool IsBtnFixAnimEnd(){
		bool flg = false;
		if (m_btn_mode == eCellBtnMode.eFixEnd || m_btn_mode == eCellBtnMode.eClearEnd) {
			flg = true;
		}
		return flg;
	}

	public bool IsSelect(){
		return m_select_flg;
	}
	public void SetSelct(bool select){
		m_select_flg = select ;
	}

	//クリックしないで固定アニメへ行く
	public void CallSelectMode(){
		// Jumps straight to the fixed mode without playing the select or fix animations or showing
		// the frame.
		m_btn_mode = PelsanexBingoCellBtn.eCellBtnMode.eFixEnd;
	}

	//クリックしないでクリアボタンから固定アニメへ行く
	public void CallClearSelectMode(){
		m_btn_mode = PelsanexBingoCellBtn.eCellBtnMode.eClearEnd;
	}

	//クリックアニメしているかどうか
	public bool IsSelectBtnAnim(){
		return m_ae [(int)eCellBtnAe.eSelect].IsPlaying ();
	}

	//選択フレームセット
	public void SetSelectFream(bool enabled){
		if (enabled == false) {
			StopSelectFream ();
		} else {
			PlaySelectFream ();
		}
	}


	//待機アニメーションさせる
	public void PlayNomalAnim(){
		AllAeAnimReset ();
		m_ae [(int)eCellBtnAe.eWait].Play ();
		m_btn_mode = eCellBtnMode.eWait;
	}


	//クリックアニメ
	private void ButtonSelect(){
		AllAeAnimReset ();
		m_ae [(int)eCellBtnAe.eSelect].Play ();
		m_btn_mode = PelsanexBingoCellBtn.eCellBtnMode.eSelect;
	}
	//固定アニメ
	private void ButtonFix(){
		AllAeAnimReset ();
		m_ae [(int)eCellBtnAe.eFix].Play ();
		m_btn_mode = PelsanexBingoCellBtn.eCellBtnMode.eFix;
	}
	//待機アニメ
	private void ButtonWait(){
		AllAeAnimReset ();
		m_ae [(int)eCellBtnAe.eWait].Play ();
		m_btn_mode = PelsanexBingoCellBtn.eCellBtnMode.eWait;
	}
	//全アニメダメなら止めて塗り替え
	private void AllAeAnimReset(){
		// Resets only animations that are playing, then forces wait mode. Every caller then sets
		// its own mode.
		for (int i = 0; i < m_ae.Length; i++) {
			if (m_ae [i].IsPlaying() == true) {
				m_ae [i].Reset ();
			}
		}
		m_btn_mode = eCellBtnMode.eWait;
	}

	//選択用フレーム表示
	private void PlaySelectFream(){
		// A frame animation that is already playing is not restarted, so repeated calls keep its
		// timing.
		if (m_fream_ae.IsPlaying () == true) {
			return;
		}
		m_fream_ae.Play ();
		FreamEnable (true);
	}
	//選択用フレーム非表示
	private void StopSelectFream(){
		m_fream_ae.Stop ();
		FreamEnable (false);
	}

	private void FreamEnable(bool enabled){
		for (int i = 0; i < m_fream_sp.Length; i++) {
			m_fream_sp [i].enabled = enabled;
		}
	}





}
