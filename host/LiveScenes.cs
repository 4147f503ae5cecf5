// The live select (11), the result (115/133) and the movie shop (462): what their parts read beyond their fields.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The result's bingo sheet (BuildMainMenu).</summary>
	static void BuildLive(SceneBuilder b)
	{
		// the bingo sheet's free cell (C_BINGO_FREE_CELL_NO) has no slot
		b.Setting<PelsanexBingoSheetGui>(g => g.m_cell_pre[12] = null);
		// a bingo cell's number lies further down than the builder fills: its digit slots all the same
		b.Setting<PelsanexBingoCellBtn>(c => {
			var number = (Component)typeof(PelsanexBingoCellBtn).GetField("m_number", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
			b.Add(number.gameObject, typeof(PelsanexNumTexChanger));
		});
	}
}
