/*
 * Holds the parts of one area button: object toggles for the NEW mark, clear mark and campaign
 * text, text fields, two sprite switchers, and an animation table whose index 3 is in_ae.
 * LanrarelLiveAllCity fills it through SetButtonId, SetText, SetCityNo, SetFlagIcon and
 * SetNewText, and polls GetTouchButton, which reports each touch once.
 */
using UnityEngine;

public class LanrarelLiveAllCityButton : MonoBehaviour
{
	public enum eAeTbl
	{
		wait_ae = 0,
		select_ae,
		fix_ae,
		in_ae
	};

	public GameObject[] m_obj_tbl;
	
	public TortezaTextBase[] m_text_tbl;

	public TortezaSpriteChange m_city_name_sprite;

	public TortezaSpriteChange m_flag_icon_sprite;
	
	public prironor.ae.BelvevexAEController[] m_ae_tbl;
	
	public enum eObjTbl
	{
		city_name = 0,			//	エリアネーム
		new_mark,				//	NEWマーク
		clear_mark,				//	クリアマーク
		campaign_text,			//	キャンペーンテキスト
	};
	
	//	Id
	private int m_button_id;
	
	//	ボタン
	private bool m_button_touch_flg;

	/// <summary>
	/// SetCityNo swaps these two ids for the texture numbers below. Any other value is used as the
	/// sprite index unchanged.
	/// </summary>
	private const int C_LIVE_CITY_ID = 9899;
	private const int C_RHYTHM_CITY_ID = 9909;
	private const int C_LIVE_CITY_TEX_NO = 47;
	private const int C_RHYTHM_CITY_TEX_NO = 48;
	/// <summary>
	/// Open, Close and IsPlaying all drive m_ae_tbl[3], the in_ae entry of eAeTbl.
	/// </summary>
	public void Open()
	{
		m_ae_tbl[3].Play();
	}
	
	public void Close()
	{
		m_ae_tbl[3].ReversePlay();
	}
	
	public bool IsPlaying()
	{
		return m_ae_tbl[3].IsPlaying();
	}

	/// <summary>
	/// ビュー指定
	/// </summary>
	public void SetViewObj(int no, bool flg)
	{
		// Index 3 is the campaign text, whose first text object is enabled or disabled along with
		// it.
		m_obj_tbl[no].SetActive(flg);
		
		//	キャンペーン文字だったら
		if( no == 3 )
		{
			m_text_tbl[0].SetEnable(flg);
		}
	}

	/// <summary>
	/// NEW指定
	/// </summary>
	public void SetNewText(bool flg)
	{
		m_obj_tbl[1].SetActive(flg);
	}
	
	/// <summary>
	/// フラグアイコン指定
	/// </summary>
	public void SetFlagIcon(bool flg, int type = 0 )
	{
		// The sprite changes only while the icon is shown. The list passes type 1 for completed
		// areas and 0 for cleared ones.
		m_obj_tbl[2].SetActive(flg);
		
		if( flg == true )
		{
			m_flag_icon_sprite.SetSprite( type );
		}
	}
	
	public void SetCityNo(int no)
	{
		int set_no = no;

		if (no == C_LIVE_CITY_ID) {
			set_no = C_LIVE_CITY_TEX_NO;
		} else if (no == C_RHYTHM_CITY_ID) {
			set_no = C_RHYTHM_CITY_TEX_NO;
		}

		m_city_name_sprite.SetSprite( set_no );
	}
	
	public void SetText(string text)
	{
		for(int ii = 0; ii < m_text_tbl.Length; ii++)
		{
			m_text_tbl[ii].SetText(text);

		}
	}
	
	public void SetCanvas(GameObject canvas)
	{
		for(int ii = 0; ii < m_text_tbl.Length; ii++)
		{
			m_text_tbl[ii].SetCanvas(canvas);
			m_text_tbl[ii].CreateText(0);
		}
	}
	
	public void SetCanvasParentFalse(bool flg)
	{
		int ii;
		int len;
		
		len = m_text_tbl.Length;
		
		for(ii = 0; ii < len; ii++)
		{
			m_text_tbl[ii].SetCanvasParentFalse(flg);
		}
	}

	public void SetTextEnable(bool flg)
	{
		int ii;
		int len;
		
		len = m_text_tbl.Length;
		
		for(ii = 0; ii < len; ii++)
		{
			m_text_tbl[ii].SetEnable(flg);
		}
	}

	/// <summary>
	/// Ids 指定
	/// </summary>
	public void SetButtonId(int id)
	{
		m_button_id = id;
	}

	/// <summary>
	/// Ids 取得
	/// </summary>
	public int GetButtonId()
	{
		return m_button_id;
	}
	
	/// <summary>
	/// 以下ボタンタッチ処理
	/// </summary>
	private void TouchButton()
	{
		m_button_touch_flg = true;
	}
	
	public bool GetTouchButton()
	{
		// Reading clears the flag, so each touch is reported once and a second call before the
		// next touch returns false.
		bool return_val = m_button_touch_flg;
		m_button_touch_flg = false;
		return return_val;
	}
}
