/*
 * Drives one friend-list row: its text fields, leader level numbers, a label sprite, up to six
 * member icons chosen by a bit mask, two configurable buttons plus a detail button, and pop-up
 * parts data panels. Setters write straight into inspector-assigned arrays indexed by the private
 * enums, so each array's order must match its enum. Touch handlers only raise flags. Callers poll
 * GetTouchButton, GetTouchId and GetTouchAvatar, which hand back a pending value and clear it.
 * SetCanvas should run before the text setters, and SetCanvasParentFalse also resets the parts
 * data panels.
 */
using UnityEngine;

public class TortezaFriendBoard01 : MonoBehaviour {
	public GameObject[] m_obj_tbl;
	public CguiBtnBase[] m_gui_btn_tbl;
	public TortezaTextBase[] m_text_tbl;
	public TortezaNumberManager[] m_number_tbl;
	public TortezaSpriteChangeList[] m_sprite_list;
	public TortezaSpriteColorChange m_leader_waku;
	public SpriteRenderer m_sprite_render;
	public SpriteRenderer m_shougou;

	/// <summary>
	/// Indexes into m_sprite_list. The six oshi entries come first so SetOshiMember can add a slot
	/// number to oshi_1.
	/// </summary>
	private enum eSpriteTbl{
		oshi_1 = 0,
		oshi_2,
		oshi_3,
		oshi_4,
		oshi_5,
		oshi_6,
		conf_1,
		conf_2,
		leader_font,
	}

	private enum eGuiBtnTbl{
		conf_1 = 0,
		conf_2,
		detail,
	}

	private enum eTextTbl{
		rank = 0,
		name,
		login_time,
	}

	/// <summary>
	/// Indexes into m_obj_tbl. conf_1 and conf_2 sit at 0 and 1 so SetButtonEnable can add a button
	/// number to conf_1.
	/// </summary>
	private enum eObjTbl{
		conf_1 = 0,
		conf_2,
		oshi_1,
		oshi_2,
		oshi_3,
		oshi_4,
		oshi_5,
		oshi_6,

		max_up,
		max_down,

		detail_btn,
		leader_waku,
	}

	private enum eNumberTbl{
		head = 0,
		body,
	}

	/// <summary>
	/// Slots inside one TortezaSpriteChangeList's m_sprite_change_list; the eSpriteConfFont values
	/// are the sprite numbers chosen within a slot.
	/// </summary>
	private enum eSpriteConfList{
		font = 0,
		but01,
		but02,
	}

	private enum eSpriteConfFont{
		confirm = 0,
		release,
		delete,
	}
	private GameObject m_canvas;

	/// <summary>
	/// Pending button press, set by TouchButton and consumed by GetTouchButton.
	/// </summary>
	private int m_touch_btn_no;
	private bool m_touch_btn_flg;
	private int m_touch_id;
	private bool m_touch_flg;
	public LanrarelPartsDataBoard[] m_parts_data_tbl;
	private bool m_parts_touch;
	private bool m_long_press;

	/// <summary>
	/// Opens every GUI button and drops any touch left pending from earlier use.
	/// </summary>
	public void Init(){
		for( int i = 0;i < m_gui_btn_tbl.Length;i++ ){
			m_gui_btn_tbl[i].Open();
		}

		m_touch_btn_flg = false;
		m_touch_flg = false;
	}

	public void SetCanvas( GameObject obj ){
		m_canvas = obj;
		for( int i = 0;i < m_text_tbl.Length;i++ ){
			m_text_tbl[i].SetCanvas( m_canvas );
		}
	}

	/// <summary>
	/// Besides forwarding the flag to each text, resets every parts data panel through its Init.
	/// </summary>
	public void SetCanvasParentFalse( bool flg ){
		for( int i = 0;i < m_text_tbl.Length;i++ ){
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
		for( int i = 0;i < m_parts_data_tbl.Length;i++ ){
			m_parts_data_tbl[i].Init();
		}
	}

	public void SetLeaderWakuEnable( bool flg ){
		m_obj_tbl[(int)eObjTbl.leader_waku].SetActive( flg );
	}

	/// <summary>
	/// false selects the confirm sprite and true the release sprite. SetFavorite writes the same
	/// slot with the opposite mapping, so whichever runs last decides what shows.
	/// </summary>
	public void SetFriendFont( bool friend ){
		int sprite_num;
		if( !friend ){
			sprite_num = (int)eSpriteConfFont.confirm;
		}
		else{
			sprite_num = (int)eSpriteConfFont.release;
		}
		m_sprite_list[(int)eSpriteTbl.leader_font].m_sprite_change_list[(int)eSpriteConfList.font].SetSprite( sprite_num );
	}

	public void SetWakuColor( int no ){
		m_leader_waku.ColorChange( no );
	}

	public void SetFavorite( bool fav ){
		if( !fav ){
			m_sprite_list[(int)eSpriteTbl.leader_font].m_sprite_change_list[(int)eSpriteConfList.font].SetSprite( (int)eSpriteConfFont.release );
		}
		else{
			m_sprite_list[(int)eSpriteTbl.leader_font].m_sprite_change_list[(int)eSpriteConfList.font].SetSprite( (int)eSpriteConfFont.confirm );
		}
	}

	/// <summary>
	/// A level above zero shows the number and hides the max_up or max_down object. Zero or less
	/// hides the number and shows that object instead. Head and body are handled separately: (12,
	/// 0) shows 12 for head and the max_down object for body.
	/// </summary>
	public void SetLeaderLevel( int head_lv,int body_lv ){
		if( head_lv > 0 ){
			m_obj_tbl[(int)eObjTbl.max_up].SetActive( false );
			m_number_tbl[(int)eNumberTbl.head].SetNumber( head_lv );
		}
		else{
			m_obj_tbl[(int)eObjTbl.max_up].SetActive( true );
			m_number_tbl[(int)eNumberTbl.head].SetNumberHide();
		}
		if( body_lv > 0 ){
			m_obj_tbl[(int)eObjTbl.max_down].SetActive( false );
			m_number_tbl[(int)eNumberTbl.body].SetNumber( body_lv );
		}
		else{
			m_obj_tbl[(int)eObjTbl.max_down].SetActive( true );
			m_number_tbl[(int)eNumberTbl.body].SetNumberHide();
		}
	}

	public void SetRank( int rank ){
		TortezaTextBase text = m_text_tbl[(int)eTextTbl.rank];
		text.SetEnable( true );
		text.SetText( rank.ToString() );
	}

	public void SetName( string name ){
		TortezaTextBase text = m_text_tbl[(int)eTextTbl.name];
		text.SetEnable( true );
		text.SetText( name );
	}

	public void SetLoginTime( string log ){
		TortezaTextBase text = m_text_tbl[(int)eTextTbl.login_time];
		text.SetEnable( true );
		text.SetText( log );
	}

	public void TextAllHide(){
		for( int i = 0, count = m_text_tbl.Length;i < count;i++ ){
			m_text_tbl[i].SetEnable( false );
		}
	}
	
	/// <summary>
	/// Treats the low six bits of flg as members 0 to 5 and packs the set ones into the first
	/// slots, so the icons have no gaps. Example: flg = 42 (binary 101010) shows slots 0, 1 and 2
	/// with sprites 1, 3 and 5. Higher bits are ignored.
	/// </summary>
	public void SetOshiMember( int flg ){
		int j = 0;
		int tmp = 1;
		GameObject icon_obj;
		// Hides all six slots first so slots left over from a previous mask do not stay visible.
		for( int i = 0;i < (int)eSpriteTbl.oshi_1 + 6;i++ ){
			icon_obj = m_obj_tbl[(int)eObjTbl.oshi_1 + i];
			icon_obj.SetActive( false );
		}

		j = 0;
		for( int i = 0;i < (int)eSpriteTbl.oshi_1 + 6;i++ ){
			// j advances only when a bit is set, while i names the member whose sprite is shown.
			icon_obj = m_obj_tbl[(int)eObjTbl.oshi_1 + j];
			if( ( tmp & flg ) != 0 ){
				icon_obj.SetActive( true );
				m_sprite_list[(int)eSpriteTbl.oshi_1 + j].m_sprite_change_list[0].SetSprite( i );
				++j;
			}

			tmp <<= 1;
		}
	}

	/// <summary>
	/// no 0 picks the conf_1 sprites and any other value picks conf_2. A non-negative type becomes
	/// the font sprite and also chooses the button art, 0 giving confirm and anything else release,
	/// before the button is opened. A negative type hides the button instead.
	/// </summary>
	public void SetButtonTex( int no,int type ){
		int sprite_no;
		int button_no = 0;
		if( no == (int)eGuiBtnTbl.conf_1 ){
			sprite_no = (int)eSpriteTbl.conf_1;
		}
		else{
			sprite_no = (int)eSpriteTbl.conf_2;
		}
		if( type == 0 ){
			button_no = (int)eSpriteConfFont.confirm;
		}
		else{
			button_no = (int)eSpriteConfFont.release;
		}
		TortezaSpriteChangeList list = m_sprite_list[sprite_no];
		
		if( type >= 0 ){
			list.m_sprite_change_list[(int)eSpriteConfList.font].SetSprite( type );
			list.m_sprite_change_list[(int)eSpriteConfList.but01].SetSprite( button_no );
			list.m_sprite_change_list[(int)eSpriteConfList.but02].SetSprite( button_no );
			SetButtonEnable( no,true );
		}
		else{
			SetButtonEnable( no,false );
		}
	}

	/// <summary>
	/// Enabling only calls Open on the GUI button. Disabling deactivates an object: 0 and 1 map to
	/// conf_1 and conf_2, and 2 or above maps to detail_btn.
	/// </summary>
	public void SetButtonEnable( int no,bool flg ){
		if( flg ){
			m_gui_btn_tbl[no].Open();
		}
		else{
			if( no < (int)eGuiBtnTbl.detail ){
				m_obj_tbl[(int)eObjTbl.conf_1 + no].SetActive( false );
			}
			else{
				m_obj_tbl[(int)eObjTbl.detail_btn].SetActive( false );
			}
		}
	}

	/// <summary>
	/// Returns the pressed button number once, then -1 until TouchButton runs again.
	/// </summary>
	public int GetTouchButton(){
		int ret = -1;
		if( m_touch_btn_flg ){
			ret = m_touch_btn_no;
			m_touch_btn_flg = false;
		}
		return ret;
	}

	public void SetTouchId( int id ){
		m_touch_id = id;
	}
	/// <summary>
	/// Uses the same one-shot pattern: the stored id comes back only after TouchId, then -1. GetId
	/// reads the id without consuming anything.
	/// </summary>
	public int GetTouchId(){
		int ret = -1;
		if( m_touch_flg ){
			ret = m_touch_id;
			m_touch_flg = false;
		}
		return ret;
	}
	public int GetId(){
		return m_touch_id;
	}

	private void TouchButton( int no ){
		m_touch_btn_flg = true;
		m_touch_btn_no = no;
	}
	
	private void TouchId(){
		m_touch_flg = true;
	}

	public void SetShougou( Sprite spr ){
		m_shougou.sprite = spr;
	}

	public void SetUserMeta( TortezaUserMeta meta ){
		for( int i = 0;i < m_parts_data_tbl.Length;i++){
			m_parts_data_tbl[i].SetUserData( meta );
		}
	}

	private void TouchAvatar(){
		m_parts_touch = true;
		Debug.Log( "TouchAvatar" );
	}

	/// <summary>
	/// Reads and clears the avatar touch flag, so a second call right after returns false.
	/// </summary>
	public bool GetTouchAvatar(){
		bool ret = m_parts_touch;
		m_parts_touch = false;
		return ret;
	}

	/// <summary>
	/// Marks a long press so that TouchAvatarRelease knows to close the panels. A release with no
	/// long press leaves them open.
	/// </summary>
	private void TouchAvatarLong(){
		m_parts_touch = true;
		if( !m_long_press ){
			m_long_press = true;
		}
	}

	private void TouchAvatarRelease(){
		if( m_long_press ){
			ClosePartsData();
			m_long_press = false;
		}
	}

	/// <summary>
	/// Picks a panel by pointer height. Unity measures Input.mousePosition from the bottom, so on a
	/// 1080-pixel screen a y of 700 (above 540) opens index 1 and a y of 300 opens index 0. The
	/// table needs at least two entries.
	/// </summary>
	public void OpenPartsData(){
		if( Input.mousePosition.y > Screen.height / 2f ){
			if( !m_parts_data_tbl[1].IsOpen() ){
				m_parts_data_tbl[1].Open();
			}
		}
		else{
			if( !m_parts_data_tbl[0].IsOpen() ){
				m_parts_data_tbl[0].Open();
			}
		}
	}

	/// <summary>
	/// Closes each panel that does not yet report closed, so repeated calls do not restart a close.
	/// </summary>
	public void ClosePartsData(){
		for( int i = 0;i < m_parts_data_tbl.Length;i++ ){
			if( !m_parts_data_tbl[i].IsClose() ){
				m_parts_data_tbl[i].Close();
			}
		}
	}

	/// <summary>
	/// Returns true as soon as any panel reports open; an empty table gives false.
	/// </summary>
	public bool IsOpenPartsData(){
		for( int i = 0;i < m_parts_data_tbl.Length;i++ ){
			if( m_parts_data_tbl[i].IsOpen() ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only once every panel reports closed.
	/// </summary>
	public bool IsClosePartsData(){
		for( int i = 0;i < m_parts_data_tbl.Length;i++ ){
			if( !m_parts_data_tbl[i].IsClose() ){
				return false;
			}
		}
		return true;
	}
}
