/*
 * Keeps the call table keyed by CallId, filled only when SetCallTable receives CSV text. Init
 * merely sets a flag. GetCallCount reports 0 until a table has been set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace solvario
{
	public class CsyCall
	{


		#region constants

		#endregion


		#region static methods

		protected static bool s_initialized;

		protected static Dictionary<int, CsyCall> s_dictCall;


		static CsyCall()
		{
			Init();
		}


		#endregion


		#region local properties

		public int CallId { get; set; }

		public string Text { get; set; }

		public Color Color { get; set; }

		public eAnimLength AnimLength { get; set; }

		public int AudioId { get; set; }

		/// <summary>
		/// Parsed from the CSV like the other properties, so the column must hold an integer.
		/// </summary>
		public int AudioFilename { get; set; }

		#endregion

		#region public methods

		public static void Init()
		{
			if (s_initialized)
			{
				return;
			}

			s_initialized = true;
		}

		public static CsyCall GetCall(int id)
		{
			CsyCall call = null;
			if (s_dictCall.TryGetValue(id, out call))
			{
				return call;
			}
			return null;
		}

		public static int GetCallCount()
		{
			if (s_dictCall == null)
			{
				return 0;
			}

			return s_dictCall.Count;
		}

		public static void SetCallTable(string table)
		{
			// Each call replaces the whole table rather than merging into it.
			s_dictCall = BelvevexCSVParser.ParseToDict<CsyCall>(table, "CallId");
			for (int i = 0; i < s_dictCall.Count; i++)
			{
				string text = s_dictCall.ElementAt(i).Value.Text;
				if (text == null)
				{
					text = string.Empty;
				}
				// Pads short texts on the right with spaces to three characters: "ab" becomes "ab
				// " and a null text becomes three spaces.
				if (text.Length < 3)
				{
					s_dictCall.ElementAt(i).Value.Text = string.Format("{0,-3}", text);
				}
			}
		}
		#endregion

		public enum eAnimLength
		{
			DEFAULT,
			SHORT,
			LONG
		}

	}
}
