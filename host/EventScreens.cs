// The event screens' pieces that scene-fields.txt cannot say: what the screens' prefabs held beyond what a field names.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Settings of the event screens' parts (BuildMainMenu).</summary>
	internal static void BuildEventScreens(SceneBuilder b)
	{
		// the bingo sheet's 25 cell slots in grid order; the free cell in the middle (12) has no slot, so 24 cells get a button
		b.Setting<PelsanexBingoSheetGui>(g => g.m_cell_pre[12] = null);
	}
}
