/*
 * Shows a card that flips through an animation controller. Start opens the card button, applies
 * any stored new flag and fetches both card lists. SetCardNo and SetAvatarCardId each set the
 * sprite and the scale. The avatar path also switches the second label sprite and hides the first
 * avatar object.
 */
using UnityEngine;

using dtCardList;

public class TortezaCardFrip : MonoBehaviour {
	public prironor.ae.BelvevexAEController	m_flip_ae;
	
	public CguiBtnBase				m_card_btn;
	
	public GameObject	m_new_mark;
	
	public SpriteRenderer	m_card_sprite;
	
	private TortezaCardList	m_card_list;
	private TortezaCardList	m_avatar_card_list;
	
	public TortezaSpriteChangeList	m_sprite_list;
	
	public GameObject[]			m_avatar_card_tbl;
	public GameObject			m_card_obj;
	
	bool	m_new_flg;
	
	// Use this for initialization
	void Start () {
		m_card_btn.Open();
		
		// Applies a flag stored by a SetNewMark call made before Start.
		m_new_mark.SetActive( m_new_flg );
		
		m_card_list = TortezaCardListAsset.GetCardList();
		m_avatar_card_list = TortezaCardListAsset.GetAvatarCardList();
	}
	
	public void Open() {
		m_flip_ae.Play();
	}
	
	public void Reset() {
		m_flip_ae.Reset();
	}
	
	public void SetNewMark( bool flg ) {
		m_new_flg = flg;
		m_new_mark.SetActive( m_new_flg );
	}
	
	//	カードの絵柄を更新
	public void SetCardNo( int no ) {
		// The list is fetched again here, so this works even if called before Start has filled the
		// field.
		m_card_list = TortezaCardListAsset.GetCardList();
		
		//	カードデータから対象のカード番号の画像を取得してくる
		m_card_sprite.sprite = m_card_list.GetCardSprite( no, false );
		
		//	アニメ用にスケールを調整する
		m_card_obj.transform.localScale = new Vector3( 2.5f, 2.5f, 2.5f );
	}
	
	//	アバターならＩＤを指定する
	public void SetAvatarCardId( int id ) {
		m_avatar_card_list = TortezaCardListAsset.GetAvatarCardList();
		
		//	カードデータから対象のカード番号の画像を取得してくる
		m_card_sprite.sprite = m_avatar_card_list.GetIdToSprite( id );
		
		//	アバターならアイコンの文言は変更
		m_sprite_list.m_sprite_change_list[1].SetSprite( 1 );
		
		//	アニメ用にスケールを調整する
		m_card_obj.transform.localScale = new Vector3( 2.5f, 2.5f, 1.0f );
		
		// Only the avatar path hides this object, and SetCardNo never reactivates it.
		m_avatar_card_tbl[0].SetActive( false );
	}
	
	public void SetIcon( int no ) {
		// Sets the first sprite in the list, whereas SetAvatarCardId sets the second.
		m_sprite_list.m_sprite_change_list[0].SetSprite( no );
	}
}
