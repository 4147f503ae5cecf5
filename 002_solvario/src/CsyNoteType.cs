/*
 * Loads a note type table from a CSV resource once, keyed by its ID column, and answers lookups by
 * ID. Each entry's SuperType and InputType determine its graphics type, sprite index, segment
 * count, slide flag and score factor.
 */
using System.Collections.Generic;
using System.Linq;
using mt;
using UnityEngine;

public class CsyNoteType
{
	public const string PATH_NOTE_TYPE_TABLE	= "Data/note_type_table";
	public const string NOTE_TYPE_ID_HEADER	    = "ID";

	//! ノートGFXシーケンスタイプ
	public enum eGFXType
	{
		SIMPLE= 0,
		HOLD,
		RANGE,
		ACTION,
		DIRECTION,
		NUM,
	}
	
	//! ノート入力タイプ
	public enum eInputType
	{
		SIMPLE = 0,
		SLIDE_UP,
		SLIDE_DOWN,
		SLIDE_LEFT,
		SLIDE_RIGHT,
		SLIDE_UP_RIGHT,
		SLIDE_UP_LEFT,
		SLIDE_DOWN_RIGHT,
		SLIDE_DOWN_LEFT,
		NONE,
		NUM
	}
	
	//! GFXシーケンスでのノート大別
	public enum eSuperType
	{
		SIMPLE = 0,
		HOLD,
		RANGE,
		ACTION,
		DIRECTION,
	}

	public static Dictionary<int, CsyNoteType> s_noteDict   = null;
	public static List<int> s_listKeys						= null;

	//! ノートID
	public int ID							{ get; private set; }
	//! GFXシーケンスでのノート大別
	public eSuperType SuperType				{ get; protected set; }
	//! ノート入力タイプ
	public eInputType InputType				{ get; protected set; }
	//! ノートの色タイプ
	public int ColorId						{ get; protected set; }

	//! GFXタイプ
	public eGFXType GFXType
	{
		// eGFXType and eSuperType list the same members in the same order, so the cast keeps the
		// meaning.
		get { return (eGFXType)SuperType; }
	}
	
	// GFXインデックス
	public int SpriteID
	{
		get
		{
			// The sprite index is the input type's ordinal; for example, SLIDE_LEFT gives 3.
			return (int)InputType;
		}
	}

	//! ノートのシーケンスが何パートで構成されるか
	public int SegmentCount
	{
		get
		{
			// HOLD, RANGE以外は他のタイプでも、もし変更してもスコアシステムが破綻しない。
			if ((SuperType == eSuperType.SIMPLE) || (SuperType == eSuperType.DIRECTION))
			{
				return 1;
			}
			
			// HOLD, RANGE and ACTION return 2.
			return 2;
		}
	}

	public bool IsSlide
	{
		get
		{
			if ((InputType == eInputType.SIMPLE) || (InputType == eInputType.NONE))
			{
				return false;
			}
			return true;
		}
	}
	
	//! スコア係数
	public float ScoreFactor
	{
		get
		{
            if (SegmentCount > 1)
            {
                // Notes with two segments use 0.6 in place of 1.
                return SCORE_FACTOR_TWO_PART;
            }

			return 1.0f;
		}
	}

    private const float SCORE_FACTOR_TWO_PART = 0.6f;

	//!==============================================//
	//! insutance
	protected bool m_initialized	= false;

	public void InitInstance()
	{
		if (m_initialized)
		{
			return;
		}

		m_initialized	= true;
	}
	
	//!==============================================//
	//!static
	public static bool s_initialized = false;

	static CsyNoteType()
	{
		// Static field initializers, including s_initialized = false, run before this body, so
		// Init's assignments are not reset.
		Init();
	}

	public CsyNoteType()
	{
	}
	
	//! init
	public static void Init()
	{
		if (s_initialized)
		{
			return;
		}
		
		string s = BelvevexFile.LoadStringFromResource(PATH_NOTE_TYPE_TABLE);
		s_noteDict	  = BelvevexCSVParser.ParseToDict<CsyNoteType>(s, NOTE_TYPE_ID_HEADER);
		s_listKeys 	  = s_noteDict.Keys.ToList();
		
		for (int i = 0; i < s_listKeys.Count; i++)
		{
			s_noteDict[s_listKeys[i]].InitInstance();
		}
		
		s_initialized	= true;
	}
	
	//! IDに対応するタイプを返す
	public static CsyNoteType GetType(int id)
	{
		if (s_noteDict.ContainsKey(id))
		{
			return s_noteDict[id];
		}
		
		Debug.Log("No type for id : " + id);
		// Unknown IDs fall back to the entry with ID 0, so the table needs one.
		return s_noteDict[0];
	}
}
