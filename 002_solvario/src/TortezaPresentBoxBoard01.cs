/*
 * Drives one present-box entry: an icon chosen by present type, the name, description and
 * claim-deadline texts, a card or avatar card image, a frame color, and a touch flag. Awake loads
 * both card lists, detaches the texts from the canvas, sets frame color 0 and shows the card icon.
 */
using UnityEngine;

public class TortezaPresentBoxBoard01 : MonoBehaviour {

	public enum eIcon{
		coin,
		koban,
		gacha,
		card,
		ahieve,
		not_tex
	};
	public enum eText{
		present_name,
		setsumei,
		kigen
	};

	public GameObject[] m_icon_tbl;

	public TortezaTextBase [] m_text_tbl;
	public TortezaSpriteColorChange m_waku_color;

	public SpriteRenderer m_card_sprite_renderer;
	public TortezaSpriteChangeList m_gacha_type_sprite;

	TortezaCardList m_card_list;
	TortezaCardList m_avatar_list;

	bool m_touch_flg;
	int m_touch_id;

	void Awake(){
		m_card_list = TortezaCardListAsset.GetCardList();
		m_avatar_list = TortezaCardListAsset.GetAvatarCardList();

		//親子関係の解除
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvasParentFalse( true );
		}

		//枠線の色を設定する。
		m_waku_color.ColorChange( 0 );


		SetIconType( (int)eIcon.card );
	}

	//アイコンを設定する
	public void SetIconType( int type ){
		// Hides every icon, then shows only the one at type; not_tex or higher leaves all of them
		// hidden.
		for( int i=0; i<m_icon_tbl.Length; i++ ){
			m_icon_tbl[i].SetActive( false );
		}

		//たまたまあったｗ
		if( type < (int)eIcon.not_tex ){
			m_icon_tbl[type].SetActive( true );
		}
	}

	//プレゼント名のセッティング
	public void SetPresentNameText( string str ){
		//文字を設定する
		m_text_tbl[(int)eText.present_name].SetText( str );
	}
	//説明文のテキスト
	public void SetSetsumeiText( string str ){
		//文字を設定する
		m_text_tbl[(int)eText.setsumei].SetText( str );
	}

	//ガチャアイコンの設定
	public void SetGachaIconType( int no ){
		m_gacha_type_sprite.m_sprite_change_list[0].SetSprite( no );
	}

	//文字の設定
	public void SetKeepTimeText( System.DateTime time ){
		string str;
		// UserBoxKeepTime is multiplied by 10,000,000 ticks, so it counts seconds: 86400 puts the
		// deadline one day after time.
		System.TimeSpan timeSpan = new System.TimeSpan( TortezaMenuData.UserBoxKeepTime * 10000000L );
		System.DateTime set_time;

		set_time = time.Add( timeSpan );

		str = fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.uketori_kigen ) + " ";
		str += set_time.Year.ToString();
		str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.nen );
		str += set_time.Month.ToString();
		str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.tuki );
		str += set_time.Day.ToString();
		str += fenlavia.TortezaTextTable.GetText( fenlavia.eTextTbl.hi ) + " ";
		// The hour is not padded but the minutes are, for example 9:05.
		str += set_time.Hour.ToString() + ":";
		if( set_time.Minute < 10 ){
			str += "0";
		}
		str += set_time.Minute.ToString();

		//文字を設定する
		m_text_tbl[(int)eText.kigen].SetText( str );

	}

	//テキストアイコンのテクスチャを設定する
	public void SetCardTexId( int id ){
		// Card ids here are 1-based, so id 1 reads card list index 0.
		m_card_sprite_renderer.sprite = m_card_list.GetCardSprite( id-1, false );
	}

	//アバターカードのテクスチャを設定する
	public void SetAvatarCardTexId( int id ){
		m_card_sprite_renderer.sprite = m_avatar_list.GetIdToSprite( id );
	}

	//タッチしていることを伝える
	public void SetTouchButtonId( int id ){
		m_touch_id = id;
	}

	//ID番号を取得する
	public int GetTouchButtonId(){
		return m_touch_id;
	}

	//タッチしているか
	public bool GetTouchButton(){
		// Read-and-clear: returns true once per TouchButton call, then false until the next call.
		bool ret = m_touch_flg;
		m_touch_flg = false;
		return ret;
	}

	//ボタンを押したら
	void TouchButton(){
		m_touch_flg = true;
		Debug.Log( "touch id:" + m_touch_id );
	}

	//枠色変更
	public void SetColor( int no ){
		m_waku_color.ColorChange( no );
	}
}
