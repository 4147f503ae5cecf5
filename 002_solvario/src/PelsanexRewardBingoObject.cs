/*
 * Sets up one bingo reward entry with three text slots, three sprite-swap slots and an icon
 * colour. Init registers the slot counts ahead of the base Init, tints the texts and fills a small
 * table of custom colours. SetBingoColor then picks either a shared preset colour or one of those
 * table colours from a single combined number, and SetBingoLineTex swaps the bingo sprite.
 */
using UnityEngine;

public class PelsanexRewardBingoObject : PelsanexRewardObjct
{
	public enum eRewardBingoTextId
	{
			eRewardBingoText01Name = 0,
			eRewardBingoText02Text,
			eRewardBingoText03Reward,
			eRewardBingoTextIdNum,
	};
	//----------------------------
	public enum eSpChangeBingoObjId
	{
			eSpChangeBingoObj01Icon = 0,
			eSpChangeBingo02Card,
			eSpChangeBingoObj03Bingo,
			eSpChangeBingoObjIdNum,
	};
	
	public TortezaSpriteColorChange[] m_spColChange;
	
	//----------------------------
	public enum eBingoColorId
	{
			//-- torteza --//
			eBingoColor06_Mem06 = (int)eTortezaColorChange.eTortezaColor06_Mem06,
			//-- pelsanex --//
			eBingoColorBasicBegin = (int)eTortezaColorChange.eTortezaColorIdNum,
			/// <summary>
			/// Custom colours are numbered right after the last shared preset, so both kinds share
			/// one int range; eBingoColorBasicEnd is Begin plus the four eCreateColorId entries.
			/// </summary>
			eBingoColor07 = eBingoColorBasicBegin + 0,
			eBingoColor08,
			eBingoColor09,
			eBingoColor10,
			eBingoColorBasicEnd = eBingoColorBasicBegin + eBingoColorBasicNum,
			eBingoColorBasicNum = (int)eCreateColorId.eCreateColorNum,
			//-----------
			eBingoColorIdNum = eBingoColorBasicEnd,
	};
	/// <summary>
	/// eBingoColor07 to eBingoColor10 map onto these by offset from Begin: 07 is gray, 08 brown, 09
	/// white, 10 blue-green.
	/// </summary>
	private enum eCreateColorId
	{
			eCreateColorGray = 0,
			eCreateColorBrown,
			eCreateColorWhite,
			eCreateColorBuleGreen,
			eCreateColorNum,
	};
	private Color[] m_col;
	//----------------------------
	public enum eBingoLineId
	{
			eBingoLine01 = 0,
			eBingoLine02,
			eBingoLine03,
			eBingoLine04,
			eBingoLine05,
			eBingoLine06,
			eBingoLine07,
			eBingoLine08,
			eBingoLine09,
			eBingoLine10,
			eBingoLine11,
			eBingoLine12,
			eBingoLine13,
			eBingoLineNum,
	};
	//----------------------------
	// Use this for initialization
	public override void Init(GameObject canvas, bool canvasParent = false)
	{
		//-- リスト設定 --//
		InitSetTextNum( (int)eRewardBingoTextId.eRewardBingoTextIdNum );
		// base.Init below always gets true, whatever canvasParent the caller passed.
		InitSetSpChangeNum( (int)eSpChangeBingoObjId.eSpChangeBingoObjIdNum );
		
		//-- 初期化 --//
		base.Init(canvas, true);
		
		//-- 文字--//
		for(int i = 0; i < m_text_num; i ++)
		{
			Color col;
			col.a = 1f;
			col = Color.white;
			
			// Only the body text is dark grey at 68/255 per channel; the name and reward texts
			// stay white.
			if( i == (int)eRewardBingoTextId.eRewardBingoText02Text )
			{
				col.r = 68.0f/255.0f;
				col.g = 68.0f/255.0f;
				col.b = 68.0f/255.0f;
			}
			
			m_textlist_obj.m_text_tbl[i].color = col;
		}
		
		//-- 色設定 --//
		int size = (int)eBingoColorId.eBingoColorBasicNum;
		m_col = new Color[size];
		for(int i = 0; i < size; i++)
		{
			// Every entry starts as opaque white; white is left that way and the other three are
			// overwritten below.
			m_col[i] = Color.white;
			m_col[i].a = 1.0f;
		}
		
		m_col[ (int)eCreateColorId.eCreateColorBrown ].r = 183.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorBrown ].g = 117.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorBrown ].b = 72.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorGray ].r = 103.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorGray ].g = 117.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorGray ].b = 145.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorBuleGreen ].r = 50.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorBuleGreen ].g = 208.0f/255.0f;
		m_col[ (int)eCreateColorId.eCreateColorBuleGreen ].b = 214.0f/255.0f;
		
	}
	
	//--------------------------
	public void SetBingoLineTex(int texNo)
	{
		//-- テクスチャ --//
		m_spChange_obj.m_list.m_sprite_change_list[(int)eSpChangeBingoObjId.eSpChangeBingoObj03Bingo].SetSprite(texNo);
	}
	
	//--------------------------
	public void SetBingoColor(int colorNo)
	{
		// Values below eTortezaColorIdNum are shared presets and are passed through as the enum;
		// numbers outside both ranges leave the icon colour unchanged.
		if( (colorNo >= 0) && (colorNo < (int)eTortezaColorChange.eTortezaColorIdNum) )
		{
			m_spColChange[ (int)eSpChangeBingoObjId.eSpChangeBingoObj01Icon ].ColorChange( (eTortezaColorChange)colorNo );
		}
		else if((colorNo >= (int)eBingoColorId.eBingoColorBasicBegin) && (colorNo < (int)eBingoColorId.eBingoColorBasicEnd) )
		{
			//-- 参照 --//
			int no = colorNo - (int)eBingoColorId.eBingoColorBasicBegin;
			
			// For example, colorNo = eBingoColorBasicBegin + 1 gives no = 1, the brown (183, 117,
			// 72)/255.
			m_spColChange[ (int)eSpChangeBingoObjId.eSpChangeBingoObj01Icon ].SetColor(m_col[no] );
		}
	}
}
