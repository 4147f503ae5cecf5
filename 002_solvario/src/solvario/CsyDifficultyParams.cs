/*
 * Loads per-difficulty parameters from a resource CSV into a dictionary keyed by the Difficulty
 * column, once per run of Init. There is no static constructor, so Init must run before any
 * getter. Each getter returns null, 0 or an empty string for a difficulty missing from the table.
 */
using UnityEngine;
using System.Collections.Generic;


namespace solvario
{
	public class CsyDifficultyParams
	{


		#region constants

		protected const string PATH_DATA_TABLE = "Data/difficulty_params";

		#endregion


		#region static methods

		protected static Dictionary<int, CsyDifficultyParams> s_dictDiff;

		protected static bool m_initialized;


		#endregion


		#region local properties

		public int Difficulty { get; protected set; }

		public float BaseDamage { get; protected set; }

		public float BaseHpRecovery { get; protected set; }

		public string Name { get; protected set; }

		public string Suffix { get; protected set; }

		#endregion


		#region public methods

		public static void Init()
		{
			if (m_initialized)
			{
				return;
			}

			string table = BelvevexFile.LoadStringFromResource(PATH_DATA_TABLE);
			s_dictDiff = BelvevexCSVParser.ParseToDict<CsyDifficultyParams>(table, "Difficulty");
			m_initialized = true;
		}

		public static CsyDifficultyParams GetDiff(int difficulty)
		{
			CsyDifficultyParams diff;
			// The song-select screen uses the returned Name for difficulty buttons 0 to 3.
			if (s_dictDiff.TryGetValue(difficulty, out diff))
			{
				return diff;
			}
			return null;
		}

		public static float GetBaseDamage(int difficulty)
		{
			CsyDifficultyParams diff;
			if (s_dictDiff.TryGetValue(difficulty, out diff))
			{
				return diff.BaseDamage;
			}
			return 0f;
		}

		public static float GetBaseHpRegen(int difficulty)
		{
			CsyDifficultyParams diff;
			if (s_dictDiff.TryGetValue(difficulty, out diff))
			{
				return diff.BaseHpRecovery;
			}
			return 0f;
		}

		public static string GetSuffix(int difficulty)
		{
			CsyDifficultyParams diff;
			// The suffix ends the sequence filename built on the song-select screen; an empty
			// result leaves the name without a suffix.
			if (s_dictDiff.TryGetValue(difficulty, out diff))
			{
				return diff.Suffix;
			}
			return string.Empty;
		}

		#endregion


	}
}
