/*
 * Loads the note colour table from a resource once and keeps it both as a dictionary keyed by the
 * ID column and as a list. It answers lookups by ID or by Color value. The static constructor
 * calls Init on first use of the class, so no explicit setup is needed before a lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class CsyNoteColor
{
	public enum eType
	{
		NONE,
		RED,
		BLUE,
		PINK,
		PURPLE,
		GREEN,
		YELLOW,
		NUM,
	}


	/// <summary>
	/// Matches the six named colours between NONE and NUM in eType.
	/// </summary>
	public const int ACTUAL_COLOR_COUNT = 6;

	private const string PATH_TABLE_NOTE_COLOR_TYPES = "Data/color_type_table";


	protected static Dictionary<int, CsyNoteColor> m_dictNoteColor;

	protected static List<CsyNoteColor> m_listNoteColor;

	protected static List<int> m_listKeys;

	protected static bool s_initialized = false;


	public int ID { get; set; }

	public string	Name { get; set; }

	public Color Color { get; set; }

	public eType Type { get; set; }


	public CsyNoteColor()
	{
	}

	static CsyNoteColor()
	{
		Init();
	}

	public static void Init()
	{
		// Init may also be called directly; after the first load this flag makes further calls
		// no-ops.
		if (s_initialized)
		{
			return;
		}

		string table = BelvevexFile.LoadStringFromResource(PATH_TABLE_NOTE_COLOR_TYPES);
		m_dictNoteColor = BelvevexCSVParser.ParseToDict<CsyNoteColor>(table, "ID");
		m_listNoteColor = BelvevexCSVParser.ParseList<CsyNoteColor>(table);
		// The keys are copied into a list so that the Color lookup can walk the entries by index.
		m_listKeys = m_dictNoteColor.Keys.ToList<int>();

		s_initialized = true;
	}

	public static CsyNoteColor GetNoteColor(int id)
	{
		if (m_dictNoteColor.ContainsKey(id))
		{
			return m_dictNoteColor[id];
		}
		Debug.Log("Cant find color with id : " + id);
		return null;
	}

	/// <summary>
	/// Returns the first entry, in key-list order, whose Color compares equal to the argument.
	/// Returns null without logging when none matches, unlike the ID lookup.
	/// </summary>
	public static CsyNoteColor GetNoteColor(Color color)
	{
		for (int i = 0; i < m_listKeys.Count; i++)
		{
			if (m_dictNoteColor[m_listKeys[i]].Color == color)
			{
				return m_dictNoteColor[m_listKeys[i]];
			}
		}
		return null;
	}
}
