/*
 * Fills an event reward top panel with point counts, the next reward's icon and text, and icon
 * visibility. Init registers the text and sprite-slot counts before the base Init and tints the
 * texts. DrawNextReward sets the reward icon through the base class and then shifts m_move_obj
 * left in proportion to the length of the reward text.
 */
using UnityEngine;

//----------------------------------
// 活動報酬TOP
//----------------------------------
public class PelsanexRewardEventTopObject : PelsanexRewardObjct
{
	public enum eSpChangeRewardTopObjId
	{
		eSpChangeRewardTopObj01Icon = 0,
		eSpChangeRewardTopObj02Card,
		eSpChangeRewardTopObjIdNum,
	};
	
	private const int C_TEXT_NUM = (int)eYmEventTopTextId.eTextNum;
	private const int C_TEXT_SIZE = 20;
	/// <summary>
	/// Icon type meaning no reward: the text is blanked and m_move_obj is not moved.
	/// </summary>
	private const int C_SYOGO = -1;
	private const float C_TEXT_XMOVE = -5.0f;
	public GameObject m_move_obj;
	/// <summary>
	/// True for icon types 3 to 6; it adds one more unit to the shift.
	/// </summary>
	private bool m_tiket_flg;
	
	//----------------------------------
	// Use this for initialization
	//----------------------------------
	public override void Init(GameObject canvas, bool canvasParent = false)
	{
		//-- 初期化 --//
		InitSetTextNum( (int)eYmEventTopTextId.eTextNum );
		InitSetSpChangeNum( (int)eSpChangeRewardTopObjId.eSpChangeRewardTopObjIdNum );
		base.Init(canvas, canvasParent);
		
		//-- 色変え --//
		for(int i = 0; i < (int)eYmEventTopTextId.eTextNum; i ++)
		{
			// Only the next-reward text is white; both point texts are dark grey (68/255).
			Color col;
			col.a = 1f;
			
			//-- 報酬 --//
			if(i == (int)eYmEventTopTextId.eText03NextReward)				col = Color.white;
			//-- 次経験値と現在経験値は--//
			else															col = new Color(68.0f/255.0f, 68.0f/255.0f, 68.0f/255.0f);
			
			m_textlist_obj.m_text_tbl[i].color = col;
		}
	}
	
	//----------------------------------
	public void DrawNowPoint(int nextPt, int totalPt)
	{
		m_textlist_obj.m_text_tbl[(int)eYmEventTopTextId.eText01NextPoint].text = nextPt.ToString();
		m_textlist_obj.m_text_tbl[(int)eYmEventTopTextId.eText02TotalPoint].text = totalPt.ToString();
	}
	
	//----------------------------------
	public void DrawNowPointMax()
	{
		// Only the next-point text is replaced; the total keeps its last value.
		m_textlist_obj.m_text_tbl[(int)eYmEventTopTextId.eText01NextPoint].text = "----";
	}
	//----------------------------------
	// 報酬:Iconタイプ（C_SYOGOは消し)
	public void DrawNextReward(int iconType, string text, int card=0, int rea=0, Sprite sp=null)
	{
		//-- リワード --//
		SetRewardType(iconType, card, rea, sp);
		
		//-- 文字設定 --//
		m_textlist_obj.m_text_tbl[(int)eYmEventTopTextId.eText03NextReward].text = text;
		
		//-- 移動させる --//
		m_tiket_flg = false;
		if( (iconType >= 3) && (iconType < 7) )
		{
			m_tiket_flg = true;
		}
		
		//-- 移動させたる --//
		if(iconType != C_SYOGO)
		{
			//-- 幅 --//
			float width = (float)C_TEXT_SIZE * 4.0f;
			
			//-- 移動--//
			int count = text.Length + 1;
			// For example, width is 20 * 4 = 80, and a 3-character text with icon type 4 gives
			// count 5 and x = -400; y and z are reset to 0.
			if( m_tiket_flg == true ) count += 1;
			float diff = -width * count;
			m_move_obj.transform.localPosition = new Vector3(diff, 0.0f, 0.0f);
		}else
		{
			// Clears the text that was set above, so no text shows for C_SYOGO.
			m_textlist_obj.m_text_tbl[(int)eYmEventTopTextId.eText03NextReward].text = "";
		}
	}
	
	//----------------------------------
	public void ChangeTextColor(int idx, Color col)
	{
		// idx is an index into the text table, in eYmEventTopTextId order.
		m_textlist_obj.m_text_tbl[idx].color = col;
	}
	
	//----------------------------------
	public void SetIconVisble(bool flg)
	{
		// Covers both sprite-swap slots, the icon and the card.
		for(int i = 0; i < (int)eSpChangeRewardTopObjId.eSpChangeRewardTopObjIdNum; i++)
		{
			m_spChange_obj.m_list.m_sprite_change_list[i].SetVisible(flg);
		}
	}
}
