/*
 * Multiplier for a pair of attributes from a 3x3 matrix, row att1 and column att2, with 1 on the
 * diagonal.
 */
using UnityEngine;

namespace solvario
{
	public class CsyAttribute
	{


		protected static float[,] s_compMatrix = new float[,]
		{
			{ 1f,	1.5f,	0.5f },
			{ 0.5f,	1f,		1.5f },
			{ 1.5f,	0.5f,	1f },
		};


		public static float CompatibilityFactor(eSolvarioAttribute att1, eSolvarioAttribute att2)
		{
			return s_compMatrix[(int)att1, (int)att2];
		}
	}
}
