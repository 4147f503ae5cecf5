// The tutorial of the game scenes (the home's tutorial lives): the controller with the window, pad, touch icon and
// arrow that its fields name, the tutorial charts the scene file held, and its pad joined to it as the scene joined it.
using System.Collections.Generic;
using prironor.ae;
using prironor.ui;
using solvario;
using solvario.gui;
using UnityEngine;

public static partial class Scenes
{
	static void BuildTutorial(SceneBuilder b, GameObject root)
	{
		// the touch icon plays one AE state per animation (CsyGUITutorialIcon.eAnim)
		b.Setting<CsyGUITutorialIcon>(icon =>
		{
			var states = Field<BelvevexAEStateController>(icon, "m_stateController");
			var list = Field<List<BelvevexAEState>>(states, "m_listState");
			foreach (CsyGUITutorialIcon.eAnim anim in System.Enum.GetValues(typeof(CsyGUITutorialIcon.eAnim)))
			{
				var state = new BelvevexAEState();
				SceneBuilder.Set(state, "m_name", anim.ToString());
				list.Add(state);
			}
		});
		var go = new GameObject(nameof(CsyTutorialController));
		go.transform.SetParent(root.transform, false);
		var tutorial = (CsyTutorialController)b.Add(go, typeof(CsyTutorialController));
		// the charts of the live tutorial and the rhythm tutorial
		SceneBuilder.Set(tutorial, "m_noteDataLive", Resources.Load<TextAsset>("Seq/tutorial_live"));
		SceneBuilder.Set(tutorial, "m_noteDataRhythm", Resources.Load<TextAsset>("Seq/tutorial_rhythm"));
		// the pad is up only while a step waits for a tap
		var pad = Field<BelvevexUIButtonAdvanced>(tutorial, "m_pad");
		pad.AddInputDelegate(eEventType.PRESS, tutorial.OnPadPress);
		pad.gameObject.SetActive(false);
	}
}
