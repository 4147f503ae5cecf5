/*
 * Controls the title screen. Start shows the title AE, and Update computes the single navi-button
 * hit box once per run. SetRunFlg moves the title object 1000 along x while stopped. ButtonTouch
 * stores the chosen navi in the static dtSystem.m_navi_no, which dtSelectManager reads when it
 * recreates its navi.
 */
using UnityEngine;

/// <summary>
/// タイトルシーンの管理クラス
/// </summary>
public class dtTitleManager : MonoBehaviour
{
	/** モード定義:タイトル開始 */
	public const int TITLE_START = 0;
	/** モード定義:タイトル終了 */
	public const int TITLE_END = 1;

	/** ドルナビUI作成為のAEオブジェクト */
	public prironor.ae.BelvevexAEController m_title_ae;
	/** ドル選択の時のAEオブジェクト */
	public prironor.ae.BelvevexAEController[] m_select_ae;
	/** 汎用スプライトクラス(ナビボタン用) */
	public dtSpriteChange m_sprite_obj;
	/** 汎用AEクラス(ナビボタン用) */
	public dtAeDataChange m_ae_obj;
	/** ナビボタン用のヒットエリア */
	public BelvevexUIButton[] m_ui_button;
	/** 使ってないはぁと棒 */
	public Texture[] btn_tex_tbl;
	/** タイトルオブジェクト */
	public GameObject m_title_obj;
	/** 走っているか判定するフラグ */
	private bool m_run_flg = true;
	/** モード */
	private int m_mode;
	/** ヒットエリアの初期化フラグ */
	private bool m_init_flg;


	// Use this for initialization
	void Start()
	{
		m_mode = TITLE_START;
		SetSelectVisible(false);
		SetVisible(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Clearing m_init_flg while stopped makes the hit box be recomputed after SetRunFlg(true)
		// moves the title object back.
		if(m_run_flg == false){
			m_init_flg = false;
			return;
		}
		if(m_init_flg == false){
			m_ui_button[0].CalcHitBox();
			m_init_flg = true;
		}
	}

	/** モードの取得 */
	public int GetMode()
	{
		return(m_mode);
	}


	/** タイトルオブジェクトの表示フラグ */
	public void SetVisible(bool flg)
	{
		m_title_ae.SetVisible(flg);
	}
	/** 選択用AEオブジェクトの表示フラグをセット */
	public void SetSelectVisible(bool flg)
	{
		for(int i = 0; i < m_select_ae.Length; i++){
		}
	}

	/** 実行フラグ設定 */
	public void SetRunFlg(bool flg)
	{
		m_run_flg = flg;
		if(m_run_flg == false){
			m_title_obj.transform.localPosition = new Vector3(1000, 0, 0);
		}else{
			m_title_obj.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	/* 使ってない */
	public void OnReturnButton()
	{
		Debug.Log("OnReturnButton()");
	}

	/** ナビボタンを押したときの処理 */
	private void ButtonTouch(int no)
	{
		dtSystem.m_navi_no = no;
	}
}
