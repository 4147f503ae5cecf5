/*
 * Maps a combo count to a multiplier using ranges loaded from a resource CSV. Init has no
 * static-constructor trigger, so it must run before GetFactor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace solvario
{
	public class CsyComboFactor
	{


		#region constants

		protected const string PATH_TABLE_COMBO_FACTOR = "Data/combo_factor";
		#endregion


		#region static methods

		protected static List<CsyComboFactor> s_listRange;


		#endregion


		#region local properties

		public int MinCount { get; set; }

		public int MaxCount { get; set; }

		public float Factor { get; set; }

		#endregion

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		public bool InRange(int combo)
		{
			if (combo >= this.MinCount && combo <= this.MaxCount)
			{
				return true;
			}
			return false;
		}


		#region methods

		public static void Init()
		{
			string table = BelvevexFile.LoadStringFromResource(PATH_TABLE_COMBO_FACTOR);
			s_listRange = BelvevexCSVParser.ParseList<CsyComboFactor>(table);
		}

		/// <summary>
		/// Gets the factor.
		/// </summary>
		/// <returns>The factor.</returns>
		/// <param name="combo">Combo.</param>
		public static float GetFactor(int combo)
		{
			// A combo of zero or less gives 0. Otherwise the first range in table order that
			// contains the combo wins, and a combo past every range gets the last row's factor;
			// with rows 1–10 and 11–50, a combo of 80 uses the 11–50 factor.
			if (combo <= 0)
			{
				return 0;
			}
			for (int i = 0; i < s_listRange.Count; i++)
			{
				if (s_listRange[i].InRange(combo))
				{
					return s_listRange[i].Factor;
				}
			}
			return s_listRange[s_listRange.Count - 1].Factor;
		}

		#endregion


	}
}
