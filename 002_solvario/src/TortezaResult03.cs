/*
 * Shows up to twelve reward cards that flip open on a result board. Start instantiates one flip
 * object per slot under m_card_parent_tbl, so that table needs twelve entries and every other
 * method must run after Start. Each slot takes a card or an avatar card, a new mark and, for
 * cards, an element icon.
 */
using UnityEngine;
using prironor.ae;

public class TortezaResult03 : MonoBehaviour {

	//定数
	const int C_CARD_MAX_NUM = 12;

	//エディタ関係
	public GameObject m_base_obj;				//リザルトの黒板

	public BelvevexAEController m_in_out;			//インアウト(アピールシーン)
	public GameObject m_frip_pre;				//フリップ用のオブジェ

	public GameObject [] m_card_parent_tbl;		//親になるオブジェのテーブル

	GameObject [] m_frip_tbl;

	TortezaCardFrip[] m_frip_scr_tbl;

	void Start () {
		m_frip_tbl = new GameObject[C_CARD_MAX_NUM];
		m_frip_scr_tbl = new TortezaCardFrip[C_CARD_MAX_NUM];
		for( int i=0; i<C_CARD_MAX_NUM; i++ ){
			m_frip_tbl[i] = (GameObject)Instantiate( m_frip_pre );
			m_frip_tbl[i].transform.parent = m_card_parent_tbl[i].transform;
			m_frip_tbl[i].transform.localPosition = Vector3.zero;
			m_frip_scr_tbl[i] = m_frip_tbl[i].GetComponent< TortezaCardFrip >();
		}
	}
	
	void Update () {
	
	}

	//表示非表示
	public void SetEnable( bool flg ){
		m_base_obj.SetActive( flg );
	}

	//カードの最大枚数分を表示
	public void SetCardNum( int num ){
		int i;

		// Shows the first num slots and hides the rest; num must be between 0 and 12.
		for( i=0; i<num; i++ ){
			m_frip_tbl[i].SetActive( true );
		}

		for( i=num; i<C_CARD_MAX_NUM; i++ ){
			m_frip_tbl[i].SetActive( false );
		}
	}

	//カードの中身を設定する。
	public void SetCardParam( int no, int card_id, bool new_flg ){
		int[] convert_tbl = new int[3];
		qualanex.entity.Card card_data = TortezaMenuData.GetCardListData2( card_id );
		convert_tbl[0] = 0;
		convert_tbl[1] = 1;
		convert_tbl[2] = 2;

		// card_id is 1-based, so card 1 sets index 0. The element read from the menu data picks
		// icon 0–2 through a table that leaves it unchanged, so it must be in 0–2.
		m_frip_scr_tbl[no].SetCardNo( card_id - 1);
		m_frip_scr_tbl[no].SetNewMark( new_flg );
		m_frip_scr_tbl[no].SetIcon( convert_tbl[card_data.element] );
	}

	//アバターカードの中身を設定する
	public void SetAvatarCardParam( int no, int avatar_id, bool new_flg ){
		m_frip_scr_tbl[no].SetAvatarCardId( avatar_id );
		m_frip_scr_tbl[no].SetNewMark( new_flg );
	}

	//カードアタック
	public void CardOpen( int no ){
		m_frip_scr_tbl[no].Open();
	}

	//カードリセット
	public void CardReset( int no ){
		m_frip_scr_tbl[no].Reset();
	}

	//リザルトの上昇
	public void Open(){
		m_in_out.Play();
	}
	//アウト処理
	public bool IsOpen(){
		return m_in_out.IsPlaying();
	}
	public void Close(){
		m_in_out.ReversePlay();
	}
	public bool IsClose(){
		return m_in_out.IsPlaying();
	}
}
