/*
 * Shows one member profile page: seven text slots, three sprite-change slots (title, picture,
 * avatar), a set of colour-change sprites and one button. Init must run before any other call,
 * because it looks up the button components and registers the click listener. The setters write by
 * enum index into lists held by the base class. A click is stored in a flag that the caller polls
 * and clears through IsClickBtn.
 */
using UnityEngine;

public class PelsanexMemberProfPageObject : PelsanexRewardObjct
{
    enum eChangeSpID
	{
		eId01_tit = 0,
		eId02_pic,
		eId03_ava,
		eNum,
	};
	/// <summary>
	/// Passed to InitSetSpChangeNum in Init. Each eChangeSpID value before eNum indexes one slot in
	/// the base sprite-change list.
	/// </summary>
	private const int	C_CHNAGE_SP_NUM		= (int)( eChangeSpID.eNum );


	enum eColorChangeSpID
	{
		eId01_lin = 0,
		eID02_bg,
		eNum,
	};
	private const int	C_COLORCHNAGE_SP_NUM= (int)( eColorChangeSpID.eNum );


	enum eTextID
	{
		eText01PageMol  = 0,
		eText02PageDen  ,
		eText03Rub		,
		eText04Name		,
		eText05Color	,
		eText06Brith	,
		eText07Song		,
		eTextNum,
	};
	/// <summary>
	/// Seven text slots. The enum order is the index into the base text list, so reordering the
	/// entries changes which label each setter writes to.
	/// </summary>
	private const int	C_TEXT_NUM			= (int)(eTextID.eTextNum);


	public TortezaSpriteColorChange[]	m_sp_color_change_list;

	//ボタン
	public GameObject m_btn_obj;
	private CguiBtnBase m_btn;
	private prironor.ui.BelvevexUIButtonAdvanced m_btn_ui;
	/// <summary>
	/// ButtonHit sets this flag and IsClickBtn clears it, so each click is reported to a single
	/// poll.
	/// </summary>
	private bool m_touchBtn;

    public override void Init( GameObject canvas, bool canvasParent = false )
    {
        //リスト初期化
        InitSetTextNum  ( C_TEXT_NUM );
        InitSetSpChangeNum  ( C_CHNAGE_SP_NUM );

        base.Init( canvas );

		m_btn = m_btn_obj.GetComponent<CguiBtnBase>();
		m_btn_ui = m_btn_obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>();
		//通常ボタンのリスナー
		m_btn_ui.AddInputDelegate<int>(prironor.ui.eEventType.CLICK, ButtonHit , (int)0 );
		m_touchBtn = false;

        //--------------------------------------------------------------
        //カラーセット
        //--------------------------------------------------------------
        for( int i = (int)(eTextID.eText01PageMol); i < C_TEXT_NUM; i++ )
        {
            // Both paths set every channel. Alpha is set here, then either the whole Color.white
            // replaces it or the three grey channels are set, each 0x44/0xFF, about 0.267.
            Color col;
            col.a = 1.0f;
            // Indices 0 and 1 are the page numerator and denominator, which are white. The profile
            // texts from index 2 onward are grey.
            if( i <= (int)(eTextID.eText02PageDen) )
            {
                col = Color.white;
            }
            else
            {
                col.r = (float)(0x44)/(float)(0xFF);
                col.g = (float)(0x44)/(float)(0xFF);
                col.b = (float)(0x44)/(float)(0xFF);
            }
            m_textlist_obj.m_list.m_tetxBase_list[i].SetColor(col);
        }
    }

    //外部制御
    public void ButtonOpen()
    {
        m_btn.Open();
    }

    public void SetPageNumber( string no, string num )
    {
        SetText( (int)(eTextID.eText01PageMol), no );
        SetText( (int)(eTextID.eText02PageDen), num);
    }

    public void SetName( string furigana, string name )
    {
        SetText( (int)(eTextID.eText03Rub), furigana );
        SetText( (int)(eTextID.eText04Name), name );
    }

    public void SetColorName( string name )
    {
        SetText( (int)(eTextID.eText05Color), name );
    }

    public void SetBitrhDay( string day )
    {
        SetText( (int)(eTextID.eText06Brith), day );
    }

    public void SetLikeSong( string song )
    {
        SetText( (int)(eTextID.eText07Song), song );
    }

    public void SetPageColor( Color col )
    {
        for( int i = 0; i < m_sp_color_change_list.Length; i++ )
		{
			m_sp_color_change_list[i].SetColor(col);
		}
    }

    //設定
    public void SetSpriteTitle( int id )
    {
        m_spChange_obj.m_list.m_sprite_change_list [(int)(eChangeSpID.eId01_tit )].SetSprite( id );
    }

    public void SetSpritePicture( int id )
    {
        m_spChange_obj.m_list.m_sprite_change_list [(int)(eChangeSpID.eId02_pic )].SetSprite( id );
    }
    public void SetSpriteData( Sprite sp,int no ){ m_spChange_obj.m_list.m_sprite_change_list [(int)(eChangeSpID.eId02_pic )].SetSpriteData(sp,no); }

    public void SetAvterSptire( Sprite sp )
    {
        // Assigns straight to the slot's renderer instead of calling SetSprite, so the avatar can
        // be any sprite and not only one picked by index.
        m_spChange_obj.m_list.m_sprite_change_list [(int)(eChangeSpID.eId03_ava )].m_sprite_render.sprite = sp;
    }

    public void SetAvterSpriteId( int id )
    {
        m_spChange_obj.m_list.m_sprite_change_list [(int)(eChangeSpID.eId03_ava )].SetSprite( id );
    }


	//イベント処理

	//外部制御
	public void ButtonHit( int no )
	{
		Debug.Log ("PlayBtn Hit");
		m_touchBtn = true; 
	}
	/// <summary>
	/// Returns true once after a click, then false until the next click.
	/// </summary>
	public bool IsClickBtn(){
		if (m_touchBtn == true) {
			m_touchBtn = false;
			return true;
		} else {
			return false;
		}
	}

	public void SetBtnEnable( bool enable ){
		m_btn.SetBtnAdvancedEnabled (enable);
	}
};
