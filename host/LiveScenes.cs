// The live select (11), the result (115/133) and the movie shop (462): the prefabs their scripts load by name.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The tutorial overlay that the live select, the result and the shops load from Resources ("TortezaTutorial");
	/// the model capture's own camera, which it switches off (the other fields of type Camera share the main one); the
	/// result's bingo sheet.
	/// </summary>
	static void BuildLive(SceneBuilder b)
	{
		// the bingo sheet's free cell (C_BINGO_FREE_CELL_NO) has no slot
		b.Setting<PelsanexBingoSheetGui>(g => g.m_cell_pre[12] = null);
		b.Setting<LanrarelModelCapture>(c => c.m_cap_cam = new GameObject("m_cap_cam", typeof(Camera)) { transform = { parent = c.transform } }.GetComponent<Camera>());
		Resources.Register("TortezaTutorial", Engine.CreatePrefab("TortezaTutorial", go => b.Add(go, typeof(TortezaTutorial))));
	}
}
