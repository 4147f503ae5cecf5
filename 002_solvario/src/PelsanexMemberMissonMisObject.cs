/*
 * Mission entry built on PelsanexRewardObjct, with two sprite slots and three text slots. It shows
 * a mission number, a description in dark grey, and either a reward icon with reward text or a
 * title sprite, depending on the reward type. The reward text length then sets how far left the
 * icon sits.
 */
using UnityEngine;
using UnityEngine.UI;

public class PelsanexMemberMissonMisObject : PelsanexRewardObjct {

	new enum eSpObjId
	{
		eObj01Icon = 0,
		eObj02Syougo = 1,
		eNum = 2,

	};
	
	new enum eTextId
	{
		eText01Exp = 0,
		eText02Title,
		eText03Reward,
		eNum,
	};

	private const int C_TEXT_SIZE = 20;
	private const float C_TEXT_XMOVE = 40;
	
	public PelsanexNumTexChanger m_number;
	
	//ここのEnumでマイルド欄の登録を行おう
	new
	public
	enum eMissonRewardTypeId
	{
		eRewardType_IconBegin = 0,
		
		/// <summary>
		/// Shares the value 8 with eRewardType_Syougo, so the check type &lt; eRewardType_IconEnd
		/// takes types 0 to 7 as icon rewards. Type 8 and above, and negative types, show the
		/// sprite instead.
		/// </summary>
		eRewardType_IconEnd = 8,	// これより上はアイコンが表示される方達
		
		eRewardType_Syougo = 8,
		
		eRewardTypeNum,
	};

	public SpriteRenderer m_clear_render;	// クリアマーク
	
	
	private
	bool m_tiket_flg;
	
	override
	public void Init( GameObject canvas , bool canvasParent = false )
	{
		// スプライトと文字の数を指定
		InitSetSpChangeNum( ( int )eSpObjId.eNum );
		// The slot counts are given before base.Init; the number display and text colours are set
		// only after it returns.
		InitSetTextNum( ( int )eTextId.eNum );
		
		base.Init( canvas , canvasParent );
		
		// 全部設定したあとの初期化
		m_number.Init();

		UnityEngine.Color eCol;
		for( int i = 0 ; i < ( int )eTextId.eNum ; i++ )
		{
			eCol.a = 1.0f;
			// Only the description text is dark grey; the title and reward texts are white, all
			// fully opaque.
			if( i == ( int )eTextId.eText01Exp ) //１つ目だけ
			{
				//RGB
				eCol.r = 0.26666668f;
				eCol.g = 0.26666668f;
				eCol.b = 0.26666668f;
			}
			else// 他は白
			{
				eCol = Color.white;
			}
			m_textlist_obj.m_text_tbl[ i ].color = eCol;
		}
	}

	/***** 外関数 *****/
	// ミッション番号設定
	public
	void SetMissionNo( int no )
	{
		m_number.SetNumber( no );
	}
	
	public
	void SetMissonReward( int type , int card = 0 , int rea = 0, Sprite sp = null )
	{
		// Icon rewards hide sprite slot 1 and show the reward text; other types do the reverse and
		// swap in sp when one is given.
		if( type >= 0 && type < ( int )eMissonRewardTypeId.eRewardType_IconEnd ){
			// アイコンを表示する方達の場合
			m_icon.SetVisble( true );
			
			if( type == 7 )
			{	// リインカーネーションカードチケット
				SetRewardType( type, card, rea, null );
				m_tiket_flg = true;
			}
			else
			{
				SetRewardType( type, 0, 0, null );
			}
			m_textlist_obj.m_list.m_tetxBase_list[
					( int )eTextId.eText03Reward ].SetEnable(true);
			m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.enabled = false;
		}
		else{
			// アイコンを表示しない方達の場合
			m_icon.SetVisble( false );
			m_textlist_obj.m_list.m_tetxBase_list[
					( int )eTextId.eText03Reward ].SetEnable(false);
			m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.enabled = true;
			if( sp != null )
			{
				m_spChange_obj.m_list.m_sprite_change_list[1].m_sprite_render.sprite = sp;
			}
		}
		
		// m_tiket_flg ends up true only for types 3 to 6; SetRewardText reads it to decide the
		// icon shift.
		m_tiket_flg = false;
		if( type >= 3 &&
			type < 7){
			m_tiket_flg = true;
		}
	}
	
	public 
	void SetRewardText( string reText)
	{
		//はじめはしまっておく
		SetText( (int)eTextId.eText03Reward, reText );
		
		// 位置調整
		float dis_out = 66.666664f;
		// The icon moves left by about 66.67 units for each character plus one. For example, "abc"
		// gives 4 * -66.67 = -266.67, or -226.67 when m_tiket_flg is false.
		int length = reText.Length + 1;
		float posx = -1 * dis_out * length;

		if(m_tiket_flg == false)
		{
			posx += C_TEXT_XMOVE;
		}
		m_icon.transform.localPosition = new Vector3(posx, 0.0f, 0.0f);
	}

	public 
	void SetMissonText( string reText)
	{
		SetText( (int)eTextId.eText01Exp, reText );
	}

	public
	void SetClear(bool clear)
	{
		m_clear_render.enabled = clear;
	}
}
