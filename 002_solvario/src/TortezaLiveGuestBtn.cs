/*
 * Fills in one guest or player entry in a list: name, rank, guest coin amount, leader frame color,
 * up/down level numbers, favorite-member icons and a title sprite. Button callbacks only set
 * flags. The outside code reads those flags through the Get* methods, and each read clears its
 * flag, so each touch is reported once. Avatar part boards open from outside through OpenPartsData
 * and close when a long press is released.
 */
using UnityEngine;
using UnityEngine.UI;

//=============================================================================================//
public class TortezaLiveGuestBtn : MonoBehaviour {
	/// <summary>
	/// Indexed by eObjTbl; needs entries up to friend_waku (index 9).
	/// </summary>
	public GameObject[] m_obj_tbl;
	public CguiBtnBase[] m_gui_btn_tbl;//canvas有り
	public TortezaTextBase[] m_text_tbl;//canvas有り	
	public TortezaNumberManager[] m_number_tbl;
	public SpriteRenderer m_waku_render;

	public prironor.ui.BelvevexUIButtonAdvanced[] m_btn_adv_tbl;
	public TortezaSpriteChangeList m_sprite_list;
	
	public TortezaSpriteColorChange m_leader_waku;
	public SpriteRenderer m_sprite_render;
	//*************//
	public SpriteRenderer m_shougou;
	//*************//
	//**Avatar**//
	public LanrarelPartsDataBoard[] m_parts_data_tbl;

	//=============================================================================================//
	private enum eNumberTbl{
		up = 0,
		down,
	}

	private enum eBtnAdvTbl{
		waku = 0,
		detail,
	}

	private enum eGuiBtnTbl{
		detail = 0,
	}

	private enum eTextTbl{
		guest = 0,
		name,
		rank,
	}
	
	private enum eObjTbl{
		max_up =0,
		max_down,
		oshi_01,
		oshi_02,
		oshi_03,
		oshi_04,
		oshi_05,
		oshi_06,
		guest_kyouryoku,
		friend_waku,
	}
	private enum eSpriteList{
		oshi_01 = 0,
		oshi_02,
		oshi_03,
		oshi_04,
		oshi_05,
		oshi_06,
	}
	//=============================================================================================//
	private GameObject m_canvas;
	/// <summary>
	/// The index chosen by SetLeaderNo, passed to the frame color change.
	/// </summary>
	private int m_oshi_flg;
	private int m_id;
	private int m_reader_no;
	/// <summary>
	/// One-shot touch flags set by the private Touch* methods and cleared by their getters.
	/// </summary>
	private bool m_touch_detail_flg;
	private bool m_touch_flg;
	//**Avatar**//
	private bool m_parts_touch;
	/// <summary>
	/// Set by a long avatar press, so that the release closes the part boards only after a long
	/// press.
	/// </summary>
	private bool m_long_press;

	//=============================================================================================//
	void Start () {
	}
	
	//=============================================================================================//
	public void SetCanvas( GameObject obj )
	{
		m_canvas = obj;
		
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvas(m_canvas);
		}
	}
	
	/// <summary>
	/// Besides the text setting, also calls Init on every part board, so it must run before the
	/// boards are used.
	/// </summary>
	public void SetCanvasParentFalse( bool flg )
	{
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvasParentFalse(flg);
		}
		
		for( int i=0; i<m_parts_data_tbl.Length; i++ ){
			m_parts_data_tbl[i].Init();
		}
	}	
	//=============================================================================================//
	//懇意度リーダー切り替え
	public void SetLeaderNo( int no )
	{
		int i;

		int[] data_tbl = {1,2,4,8,16,32};
		int cg_no = 0;
		for( i = 0; i < 6; i++ )
		{
			if( no == data_tbl[i] ){
				cg_no = i;
				break;
			}
		}
		m_reader_no = cg_no;
		m_leader_waku.ColorChange( m_reader_no );
	}
	//=============================================================================================//
	//リアクション表示
	public void SetLeaderLevel( int up_lv, int down_lv )
	{
		if ( up_lv > 0 ){
			m_obj_tbl[ (int)eObjTbl.max_up ].SetActive( false );
			m_number_tbl[ (int)eNumberTbl.up ].SetNumber( up_lv );
		} else {
			m_obj_tbl[ (int)eObjTbl.max_up ].SetActive( true );
			m_number_tbl[ (int)eNumberTbl.up ].SetNumberHide();
		}
		
		if( down_lv > 0 ){
			m_obj_tbl[ (int)eObjTbl.max_down ].SetActive( false );
			m_number_tbl[ (int)eNumberTbl.down ].SetNumber( down_lv );
		} else {
			m_obj_tbl[ (int)eObjTbl.max_down ].SetActive( true );
			m_number_tbl[ (int)eNumberTbl.down ].SetNumberHide();
		}
	}
	//=============================================================================================//
	//みんなのランキング順位
	public void SetRank( int no )
	{
		m_text_tbl[(int)eTextTbl.rank].SetEnable(true);
		m_text_tbl[(int)eTextTbl.rank].SetText( no.ToString() );
	}

		
	//取材先、プレイヤーネーム
	public void SetName(string name)
	{
		m_text_tbl[(int)eTextTbl.name].SetEnable(true);
		m_text_tbl[(int)eTextTbl.name].SetText( name );
	}
	//=============================================================================================//
	//取材協力費
	public void SetGuest( int coin )
	{
		if( coin >= 0 ){
			m_text_tbl[ (int)eTextTbl.guest ].SetEnable(true);
			m_text_tbl[ (int)eTextTbl.guest ].SetText( coin.ToString() );
		}else{
			m_obj_tbl[(int)eObjTbl.guest_kyouryoku].SetActive(false);
		}
	}
	
	//フレンドチーム
	public void SetFriendWakuEnable( bool flg )
	{
		m_obj_tbl[ (int)eObjTbl.friend_waku ].SetActive( flg );
	}
	//=============================================================================================//
	//全テキスト非表示
	public void TextAllHide()
	{
		for( int i=0; i < m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetEnable(false);
		}
	}
	
	//=============================================================================================//
	//推しメン表示
	public void SetOshiMember(int flg)
	{
		int tbl = 0;
		int checker = 1;
		int oshi_flg = flg;
		for( int j=0; j<6; j++ ){
			m_obj_tbl[ (int)eObjTbl.oshi_01 + j ].SetActive(false);
			if ( (checker&oshi_flg) != 0 ){
				m_obj_tbl[ (int)eObjTbl.oshi_01 + tbl ].SetActive(true);
				m_sprite_list.m_sprite_change_list[tbl].SetSprite( j );
				tbl++;
			}
			checker <<= 1;
		}
	}

	//ボタン有効 無効
	public void SetButtonEnable( bool flg )
	{
		for( int i=0; i<m_btn_adv_tbl.Length; i++ ){
			m_btn_adv_tbl[ i ].Enabled = flg;
		}
	}

	//詳細閲覧ボタンのタッチ情報を渡す
	public bool GetTouchDetail(){
		
		bool ret = m_touch_detail_flg;
		m_touch_detail_flg = false;
		return ret;
	}
	
	public bool GetTouchWaku(){
		
		bool ret = m_touch_flg;
		m_touch_flg = false;
		return ret;
	}

	//ボタンに情報を持たすための物
	public void SetId( int id )
	{
		m_id = id;
	}
	
	//見た目に影響ないですよ
	public int GetId()
	{
		return m_id;
	}

	//懇意度の詳細ボタンを表示できるように
	public void DetailBtnOpen()
	{
		m_gui_btn_tbl[ (int)eGuiBtnTbl.detail].Open();
	}
	
	//=============================================================================================//
	//private
	//懇意度詳細ボタンのタッチ処理
	private void TouchDetail()
	{
		m_touch_detail_flg = true;
	}
	
	//枠を押した時
	private void TouchWaku()
	{
		m_touch_flg = true;
	}

	//***********//
	//称号
	public void SetCognomenSprite( Sprite spr )
	{
		m_shougou.sprite = spr;
	}
	//***********//

	//**Avatar**//
	//パーツデータボードの開閉
	public void SetUserMeta(qualanex.entity.UserMeta meta)
	{
		for( int i=0; i<m_parts_data_tbl.Length; i++ ){
			m_parts_data_tbl[i].SetUserData( meta );
		}
	}

	/// <summary>
	/// Only records the touch; the caller opens the boards after reading GetTouchAvatar.
	/// </summary>
	private void TouchAvatar()
	{
		//開くのは外側でやる。
		m_parts_touch = true;

		Debug.Log ("TouchAvatar");
	}
	
	private void TouchAvatarLong()
	{
		m_parts_touch = true;
		if(m_long_press == false){
			m_long_press = true;
		}
	}
	
	/// <summary>
	/// Closes every board only when a long press came before, then resets so a short press release
	/// does nothing.
	/// </summary>
	private void TouchAvatarRelease()
	{
		if(m_long_press == true){
			ClosePartsData();
			m_long_press = false;
		}
	}
	
	//外側で使う
	public bool GetTouchAvatar(){
		
		bool ret = m_parts_touch;
		m_parts_touch = false;
		return ret;
	}
	
	/// <summary>
	/// Picks the board by pointer height, where Input.mousePosition counts y from the bottom of the
	/// screen. The upper half opens board 1 and the lower half board 0, and a board that is already
	/// open is not opened again. At least two boards are required.
	/// </summary>
	public void OpenPartsData()
	{
		int touch_dir =-1;
		float height = Screen.height/2f;

		if(Input.mousePosition.y > height){
			if( m_parts_data_tbl[1].IsOpen() == false ){
				m_parts_data_tbl[1].Open();
			}
		}else{
			if( m_parts_data_tbl[0].IsOpen() == false ){
				m_parts_data_tbl[0].Open();
			}
		}
	}
	
	public void ClosePartsData()
	{
		for( int i=0; i<m_parts_data_tbl.Length; i++ ){
			if( m_parts_data_tbl[i].IsClose() == false ){
				m_parts_data_tbl[i].Close();
			}
		}
	}
	//開いているなら 処理をやめる
	public bool IsOpenPartsData()
	{
		for( int i=0; i<m_parts_data_tbl.Length; i++ ){
			if( m_parts_data_tbl[i].IsOpen() == true ){
				return true;
			}
		}
		return false;
	}
	//閉じていたら 処理をやめる
	public bool IsClosePartsData()
	{
		for( int i=0; i<m_parts_data_tbl.Length; i++ ){
			if( m_parts_data_tbl[i].IsClose() == true ){
				return true;
			}
		}
		return false;
	}
	//***********//
}
