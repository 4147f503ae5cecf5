/*
 * Drives one movie entry in a list: texts, a coin count, camera and icon sprites, a thumbnail, a
 * training value and an expandable board. Button callbacks set flags that outside code reads
 * through GetDetailState, GetClick and GetTouchSpecial. The first two clear on read; the special
 * flag stays set until it is toggled off or reset. Buy, have and free flags are plain stored
 * state, and the free flag also changes a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

//=============================================================================================//
public class TortezaLiveMovieBtn : MonoBehaviour {
	public CguiBase[] m_gui_base_tbl;
	//==aeを有る物に使用
	public prironor.ae.BelvevexAEController[] m_ae_tbl;
	/// <summary>
	/// Indexed by eObj; the time text entries are at 5–7.
	/// </summary>
	public GameObject[] m_obj_tbl;
	/// <summary>
	/// Indexed by eText, and for event movies by eEventTbl, whose values 6–8 share slots with the
	/// special texts.
	/// </summary>
	public TortezaTextBase[] m_text_tbl;
	public TortezaSpriteChangeList m_sprite_list;
	public TortezaNumberManager m_number_manager;


	public prironor.ui.BelvevexUIButtonAdvanced[] m_btn_adv_tbl;
	public CguiBtnBase[] m_btn_base_tbl;
	public SpriteRenderer m_samune_sprite;
	
	//=============================================================================================//
	private bool m_buy_flg;
	private bool m_have_flg;
	private bool m_free_flg;

	/// <summary>
	/// Detail, click and special-board state set by the private Touch* methods; the special flag
	/// also tracks whether the board is open.
	/// </summary>
	private bool m_detail;
	private bool m_click_flg;
	private bool m_special_flg;
	private int m_id;
	private enum eAe{
		special_in = 0,
	}
	public enum eObj{
		koban_waku = 0,
		koban,
		special_wait,
		special_board,
		ext_btn,
		time_text0,
		time_text1,
		time_text2,
	}
	public enum eText{
		cam = 0,//カメラアイコン
		info,
		limit,//回数制限の***，あと***
		value,//小判の数
		data,//データの有無
		live,//ライブ情報

		//インターンの特訓
		special_data,//特訓データ
		special_point,//特訓値
		special_hastu,//報酬
		info2,//ビデオの情報
	}
	// イベントムービーのテキスト (m_text_tbl の番号)
	public enum eEventTbl{
		period = 6,//期間
		effect,//効果
		future,//復活
	}
	
	private enum eSprite{
		title = 0,
		icon,
		waku,
	}
	//=============================================================================================//
	// Use this for initialization
	void Start () {
		m_detail = false;
		m_click_flg = false;
		m_special_flg = false;

	}
	
	//=============================================================================================//
	public void Open()
	{
		// Opens only the first two button bases, so the table needs at least two.
		m_btn_base_tbl[ 0 ].Open();
		m_btn_base_tbl[ 1 ].Open();
	}
	
	public void SetCanvas( GameObject obj )
	{
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvas(obj);
		}
		
	}
	
	public void SetCanvasParentFalse( bool flg )
	{
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvasParentFalse(flg);
		}
	}
	
	//=============================================================================================//
	//テキスト変更
	public void SetText( int no, string text )
	{
		SetTextEnable( no, true );
		m_text_tbl[ no ].SetText( text );
	}
	
	//テキスト表示
	public void SetTextEnable( int no, bool flg )
	{
		m_text_tbl[ no ].SetEnable( flg );
	}
	
	//テキスト全部表示
	public void SetTextAllEnable( bool flg )
	{
		for( int i=0; i<m_text_tbl.Length; i++ ){
			//小判テキストは小判が無い時に出さない
			if( flg == true && i == (int)eText.value ){
				if( m_obj_tbl[ (int)eObj.koban ].activeSelf == false ){
					continue;
				}
			}
			m_text_tbl[ i ].SetEnable( flg );
		}
	}
	
	//枚数が0なら非表示
	public void SetKoban( int num )
	{
		if( num > 0 ){
			m_obj_tbl[ (int)eObj.koban ].SetActive( true );
			SetText( (int)eText.value, num.ToString() );
		}else{
			m_obj_tbl[ (int)eObj.koban ].SetActive( false );
			SetTextEnable( (int)eText.value, false );
		}
	}
	
	//---------------//
	public void SetCamera( bool flg, string text = null )
	{
		if( flg == false ){
			m_sprite_list.m_sprite_change_list[ 0 ].SetSprite( 1 );
			SetTextEnable( (int)eText.cam, false );//テキスト非表示
		}else{
			m_sprite_list.m_sprite_change_list[ 0 ].SetSprite( 0 );
			if( text != null ){
				SetText( (int)eText.cam, text );//テキストセット
			}
		}
	}
	//---------------//
	public void SetIcon( int no )
	{
		int[] sprite_tbl = { 2, 1, 0 };
		m_sprite_list.m_sprite_change_list[ (int)eSprite.icon ].SetSprite( sprite_tbl[ no ] );
	}
	/// <summary>
	/// A value above 0 shows the number and the time texts; 0 or below hides them. The time texts
	/// are touched only when the table has more than six entries.
	/// </summary>
	public void SetSpecial( int no )
	{
		//小判わく
		if( no > 0 ){
			//特訓値
			m_number_manager.SetNumber( no );
			if(m_obj_tbl.Length>6){
				m_obj_tbl[ (int)eObj.time_text0 ].SetActive( true );
				m_obj_tbl[ (int)eObj.time_text1 ].SetActive( true );
				m_obj_tbl[ (int)eObj.time_text2 ].SetActive( true );
			}
		}else{
			//特訓値
			m_number_manager.SetNumberHide();
			if(m_obj_tbl.Length>6){
				m_obj_tbl[ (int)eObj.time_text0 ].SetActive( false );
				m_obj_tbl[ (int)eObj.time_text1 ].SetActive( false );
				m_obj_tbl[ (int)eObj.time_text2 ].SetActive( false );
			}
		}
	}
	//=============================================================================================//
	//インターンボタン
	//囲い展開
	public void OpenBoard()
	{
		m_ae_tbl[ (int)eAe.special_in ].Play();
	}
	
	public void CloseBoard()
	{
		m_ae_tbl[ (int)eAe.special_in ].ReversePlay();
	}
	
	
	//外側から使う
	public bool GetDetailState(){
		
		bool ret = m_detail;
		m_detail = false;
		return ret;
	}
	
	//ボタンに情報を持たすための物
	public void SetId( int id )
	{
		m_id = id;
	}
	
	public int GetId()
	{
		return m_id;
	}
	//=============================================================================================//
	public void SetSamuneSprite( Sprite samune )
	{
		m_samune_sprite.sprite = samune;
	}
	//=============================================================================================//
	//外側から使う
	public int GetClick(){
	
		int ret = -1;
		if( m_click_flg == true ){
			ret = m_id;
		}
		m_click_flg = false;
		return ret;
		
	}

	//ボタン有効 無効
	public void SetButtonEnable( bool flg )
	{
		for( int i=0; i<m_btn_adv_tbl.Length; i++ ){
			m_btn_adv_tbl[ i ].Enabled = flg;
		}
	}
	public void ResetTouchDetail()
	{
		m_detail = false;
	}	
	
	public void ResetTouchSpecial()
	{
		m_special_flg = false;
	}

	/// <summary>
	/// Unlike the other getters, does not clear the flag, because the flag also stands for the open
	/// board.
	/// </summary>
	public bool GetTouchSpecial()
	{
		return m_special_flg;
	}



	//======//
	public void SetBuyFlg( bool flg)
	{
		m_buy_flg = flg;
	}

	public bool GetBuyFlg()
	{
		return m_buy_flg;
	}	
	//======//
	public void SetHaveFlg( bool flg)
	{
		m_have_flg = flg;
	}
	
	public bool GetHaveFlg()
	{
		return m_have_flg;
	}
	//======//
	public void SetFreeFlg( bool flg)
	{
		m_free_flg = flg;
		
		if(!flg){
			//購入できません
			m_sprite_list.m_sprite_change_list[2].SetSprite(0);
		}else{
			m_sprite_list.m_sprite_change_list[2].SetSprite(1);
		}
	}
	
	public bool GetFreeFlg()
	{
		return m_free_flg;
	}	
	//=============================================================================================//
	//private
	
	//詳細閲覧ボタン
	private void TouchDetail()
	{
		m_detail = true;
	}
	//囲い内ボタン１つ
	private void TouchClick()
	{
		m_click_flg = true;
	}
	
	//押した時アビリティ情報が出てくる
	private void TouchSpecial()
	{
		if(!m_special_flg){	
			m_special_flg = true;
			OpenBoard();
		}else{
			m_special_flg = false;
			CloseBoard();
		}

		Debug.Log ("touch movie special");
	}
}
