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
		// a sheet's board in the sheet list (175) and a mission of the challenge missions (172): a click plays the button's fix
		// animation, which the screen waits for
		b.Setting<PelsanexFlowEventBingoMissionList>(l => FixOnClick(l.m_board_obj));
		b.Setting<PelsanexFlowEventChallengemission>(c => FixOnClick(c.m_mission_btn_base_obj));
	}

	/// <summary>The button's select state plays its fix animation (the third AE of its CguiBtnBase).</summary>
	static void FixOnClick(GameObject button)
	{
		var ae = (Component[])typeof(CguiBase).GetField("m_ae", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button.GetComponent<CguiBtnBase>());
		var fix = new BelvevexUITransition();
		SceneBuilder.Set(fix, "m_type", eUITransitionType.AE_ANIMATION);
		SceneBuilder.Set(fix, "m_target", ae[2].gameObject);
		var select = new BelvevexUIButtonState();
		SceneBuilder.Set(select, "m_state", eUIButtonState.SELECT);
		SceneBuilder.Set(select, "m_transitions", new List<BelvevexUITransition> { fix });
		button.GetComponent<BelvevexUIButtonAdvanced>().AddState(select);
	}
}
