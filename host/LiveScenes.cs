// The live select (11), the result (115/133) and the movie shop (462): what their parts read beyond their fields.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The result's bingo sheet, event parts and the area clear's maps (BuildMainMenu).</summary>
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
		// the result's event parts hold their mission text and reward rows one level deeper than the event screens (174), past
		// the builder's depth: the rows' text templates as there
		System.Action<PelsanexRewardObjct> texts = r => { foreach (TortezaTextBase t in r.m_text_list.m_tetxBase_list) b.Add(t.gameObject, typeof(TortezaTextBase), b.MaxDepth); };
		b.Setting<PelsanexFlowEventBingoResult>(r => texts(r.m_mission_exp_obj.GetComponent<PelsanexBingoMissionExpObjct>()));
		b.Setting<PelsanexFlowEventResult>(r => { foreach (PelsanexRewardObjct row in r.m_reward_Obj) texts(row); texts(r.m_reward_eventTopObj); });
	}
}
