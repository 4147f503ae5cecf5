// The live select (11), the result (115/133) and the movie shop (462): what their parts read beyond their fields.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The result's bingo sheet and the area clear's maps (BuildMainMenu).</summary>
	static void BuildLive(SceneBuilder b)
	{
		// each map of the area clear: a pin off and a pin on (its animation and sprite) at each city of its row of m_area_tbl
		GameObject pinOff = Engine.CreatePrefab("PinOff", go => { });
		GameObject pinOn = Engine.CreatePrefab("PinOn", go => { foreach (System.Type t in b.Holds["LanrarelResultSister.m_pin_tbl"]) b.Add(go, t); });
		b.Setting<LanrarelResultSister>(r => {
			var cities = (int[][])typeof(LanrarelResultSister).GetField("m_area_tbl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(r);
			for (int map = 0; map < r.m_instantiate_tbl.Length; map++)
			{
				r.m_instantiate_tbl[map].m_prefab = new[] { pinOff, pinOn };
				r.m_instantiate_tbl[map].m_parent = new GameObject[cities[map].Length];
				for (int i = 0; i < cities[map].Length; i++)
				{
					r.m_instantiate_tbl[map].m_parent[i] = new GameObject("city" + cities[map][i]);
					r.m_instantiate_tbl[map].m_parent[i].transform.SetParent(r.m_instantiate_tbl[map].transform, false);
				}
			}
		});
		// the bingo sheet's free cell (C_BINGO_FREE_CELL_NO) has no slot
		b.Setting<PelsanexBingoSheetGui>(g => g.m_cell_pre[12] = null);
		// a bingo cell's number lies further down than the builder fills: its digit slots all the same
		b.Setting<PelsanexBingoCellBtn>(c => {
			var number = (Component)typeof(PelsanexBingoCellBtn).GetField("m_number", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
			b.Add(number.gameObject, typeof(PelsanexNumTexChanger));
		});
	}
}
