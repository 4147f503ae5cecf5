// The event screens' pieces that scene-fields.txt cannot say: what the screens' prefabs held beyond what a field names.
using System.Collections.Generic;
using System.Reflection;
using prironor.ui;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Settings of the event screens' parts (BuildMainMenu).</summary>
	internal static void BuildEventScreens(SceneBuilder b)
	{
		// the bingo sheet's 25 cell slots in grid order; the free cell in the middle (12) has no slot, so 24 cells get a button
		b.Setting<PelsanexBingoSheetGui>(g => g.m_cell_pre[12] = null);
		// a sheet's board in the sheet list (175): a click plays its fix animation (the third AE of its CguiBtnBase), the
		// button's select state
		b.Setting<PelsanexFlowEventBingoMissionList>(l => {
			var ae = (Component[])typeof(CguiBase).GetField("m_ae", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l.m_board_obj.GetComponent<CguiBtnBase>());
			var fix = new BelvevexUITransition();
			SceneBuilder.Set(fix, "m_type", eUITransitionType.AE_ANIMATION);
			SceneBuilder.Set(fix, "m_target", ae[2].gameObject);
			var select = new BelvevexUIButtonState();
			SceneBuilder.Set(select, "m_state", eUIButtonState.SELECT);
			SceneBuilder.Set(select, "m_transitions", new List<BelvevexUITransition> { fix });
			l.m_board_obj.GetComponent<BelvevexUIButtonAdvanced>().AddState(select);
		});
	}
}
