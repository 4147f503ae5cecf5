/*
 * Holds the fixed numbers for the appeal mechanic: gauge maximums by play mode, short flag and
 * difficulty; score and voltage multipliers by count or level; and a speed matrix by appeal level
 * and option. Each getter clamps its index into the table, so out-of-range input returns the
 * nearest edge entry instead of throwing.
 */
using UnityEngine;

namespace solvario
{
	public class CsyAppeal
	{


		public const float BASE_REDUCTION = 0.5f;

		public const int MAX_SAVE = 10;

		public const float APPEAL_TIME = 5f;


		#region appeal matrix

		/// <summary>
		/// Indexed by eDifficulty; the four gauge tables currently hold identical values, so only
		/// difficulty changes the result.
		/// </summary>
		private static readonly float[] APPEAL_GAUGE_MAX_RHYTHM = new float[]{
			6000f,
			20000f,
			45000f,
			90000f
		};

		private static readonly float[] APPEAL_GAUGE_MAX_RHYTHM_SHORT = new float[]{
			6000f,
			20000f,
			45000f,
			90000f
		};

		private static readonly float[] APPEAL_GAUGE_MAX_LIVE = new float[]{
			6000f,
			20000f,
			45000f,
			90000f
		};

		private static readonly float[] APPEAL_GAUGE_MAX_LIVE_SHORT = new float[]{
			6000f,
			20000f,
			45000f,
			90000f
		};

		private static readonly float[] SCORE_FACTOR = new float[]{
			1.0f,
			1.1f,
			1.1f,
			1.15f,
			1.15f,
			1.2f,
			1.2f,
			1.25f,
			1.25f,
			1.3f,
			1.3f,
		};

		private static readonly float[] VOLTAGE_FACTOR = new float[]{
			1.0f,
			1.1f,
			1.1f,
			1.15f,
			1.15f,
			1.2f,
			1.2f,
			1.25f,
			1.25f,
			1.3f,
			1.3f,
		};

		// appeal_lvl x option value
		protected static readonly float[,] s_appealOptionMatrix = new float[,]
		{
			{ 1.0f, 1.5f, 2.0f },
			{ 1.0f, 1.5f, 2.0f },
			{ 1.0f, 1.5f, 2.0f },
			{ 1.5f, 3.0f, 3.5f },
			{ 1.5f, 3.0f, 3.5f },
			{ 2.0f, 3.5f, 4.0f },
			{ 2.0f, 3.5f, 4.0f },
			{ 2.5f, 4.0f, 4.5f },
			{ 2.5f, 4.0f, 4.5f },
			{ 3.0f, 4.5f, 5.0f },
			{ 3.0f, 4.5f, 5.0f },
		};

		#endregion


		/// <summary>
		/// For example, a count of 15 clamps to 10 and gives 1.3, while a negative count gives 1.0.
		/// </summary>
		public static float GetScoreFactor(int count)
		{
			int i = Mathf.Clamp(count, 0, SCORE_FACTOR.Length - 1);
			return SCORE_FACTOR[i];
		}

		public static float GetVoltageFactor(int level)
		{
			int i = Mathf.Clamp(level, 0, VOLTAGE_FACTOR.Length - 1);
			return VOLTAGE_FACTOR[i];
		}

		public static float GetGaugeMax(CsyLivePlayerData liveData)
		{
			ePlayMode playMode = liveData.PlayMode;
			eDifficulty diff = (eDifficulty)liveData.SeqData.Difficulty;
			bool isShort = liveData.MovieData.IsShort;

			float[] tbl = null;
			// Every mode other than RHYTHM uses the live tables.
			if (playMode == ePlayMode.RHYTHM)
			{
				if (isShort)
				{
					tbl = APPEAL_GAUGE_MAX_RHYTHM_SHORT;
				}
				else
				{
					tbl = APPEAL_GAUGE_MAX_RHYTHM;
				}
			}
			else
			{
				if (isShort)
				{
					tbl = APPEAL_GAUGE_MAX_LIVE_SHORT;
				}
				else
				{
					tbl = APPEAL_GAUGE_MAX_LIVE;
				}
			}
			// For example, a difficulty of 5 clamps to index 3 and gives 90000.
			int i = Mathf.Clamp((int)diff, 0, tbl.Length - 1);
			return tbl[i];
		}

		public static float GetOptionSpeedFactor(int appealLvl, int option)
		{
			// For example, appeal level 4 with option 1 gives 3.0, and level 20 with option 9
			// clamps to the last cell, 5.0.
			appealLvl = Mathf.Clamp(appealLvl, 0, s_appealOptionMatrix.GetLength(0) - 1);
			option = Mathf.Clamp(option, 0, s_appealOptionMatrix.GetLength(1) - 1);
			return s_appealOptionMatrix[appealLvl, option];
		}
	}
}
