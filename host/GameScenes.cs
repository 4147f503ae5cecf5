// The rhythm game and live player scenes: the controller, its note player and GUI, wired as the scenes' inspectors wired them.
// The menu hands them the play (CsySolvario.LiveData, GameSettings) and the penlight and call tables before it loads them.
using System.Collections.Generic;
using System.Reflection;
using prironor.ae;
using prironor.audio;
using prironor.ui;
using solvario;
using solvario.gui;
using solvario.live;
using solvario.penlight;
using solvario.rhythm;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGameScenes()
	{
		Engine.RegisterScene(CsySolvario.SCENE_NAME_RHYTHM, () => BuildGame<CsyRhythmGameController, CsyNotePlayerRythm, CsyGUIRhythmGame>(ePlayMode.RHYTHM, ScreenOrientation.LandscapeLeft));
		Engine.RegisterScene(CsySolvario.SCENE_NAME_RHYTHM_PORTRAIT, () => BuildGame<CsyRhythmGameController, CsyNotePlayerRythm, CsyGUIRhythmGame>(ePlayMode.RHYTHM, ScreenOrientation.Portrait));
		// a play that no one set up (the prototype's select) returns to the prototype's result
		Engine.RegisterScene(CsySolvario.SCENE_NAME_LIVE, () => BuildGame<CsyLivePlayerController, BelvevexNotePlayerModule, CsyGUILivePlayer>(ePlayMode.LIVE, ScreenOrientation.Portrait, PrototypeResult));
	}

	static void BuildGame<TCtl, TNotes, TGui>(ePlayMode mode, ScreenOrientation orientation, string returnScene = null)
		where TCtl : CsyGameControllerBase where TNotes : BelvevexNotePlayerModule where TGui : CsyGUIGameBase
	{
		T Get<T>(object target, string field)
		{
			for (System.Type t = target.GetType(); ; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null) return (T)f.GetValue(target);
			}
		}
		T Child<T>(GameObject parent) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}

		var b = new SceneBuilder();
		b.Lengths["CsyGUIDialog.m_button"] = b.Lengths["CsyGUIDialog.m_buttonFont"] = 3;
		b.Lengths["BelvevexPenlightModule.m_group"] = 4;
		b.Lengths["BelvevexUISpriteAnimator.m_sprites"] = 10;	// the digits
		b.Holds["BelvevexNotePlayerModule.m_pfbPopup_Hit"] = new[] { typeof(BelvevexAEController) };
		b.Holds["CsyGUIGameBase.m_guiAction"] = new[] { typeof(BelvevexAEStateController) };
		b.Setting<BelvevexNotePlayerModule>(n => SceneBuilder.Set(n, "m_vecMaxOffset", new Vector3(400f, 0f, 0f)));
		b.Setting<CsyNotePlayerRythm>(n => SceneBuilder.Set(n, "m_maxColorSprites", 8));
		b.Setting<CsyGameControllerBase>(c => { SceneBuilder.Set(c, "m_defaultPlayMode", mode); SceneBuilder.Set(c, "m_screenOrientation", orientation); Get<CsyGameSettings>(c, "m_gameSettings").ReturnScene = returnScene; });
		// the rhythm game's glow-stick: waits, taps and returns by itself once let go
		b.Setting<BelvevexGUIPenlight>(p =>
		{
			var states = Get<List<BelvevexGUIPenlight.BelvevexGUIPenlightState>>(p, "m_penlightState");
			foreach (var s in new[] { BelvevexGUIPenlight.eState.WAIT, BelvevexGUIPenlight.eState.TAP, BelvevexGUIPenlight.eState.TAP_AUTORETURN })
				states.Add(new BelvevexGUIPenlight.BelvevexGUIPenlightState { State = s, NextState = s == BelvevexGUIPenlight.eState.TAP_AUTORETURN ? BelvevexGUIPenlight.eState.WAIT : BelvevexGUIPenlight.eState.NONE });
		});
		// the live player's two glow-sticks per group (their states come from the penlight tables)
		b.Setting<BelvevexGUIPenlightGroup>(g => { for (int i = 0; i < 2; i++) g.Add(Child<BelvevexGUIPenlight>(g.gameObject)); });

		var root = new GameObject(typeof(TCtl).Name);
		root.SetActive(false);
		Camera(root);
		b.Share(root.AddComponent<BelvevexUIEventSystem>());
		b.Add<BelvevexAudioManager>(root);
		var ctl = b.Share(Child<TCtl>(root));
		var notes = b.Share(Child<TNotes>(root));
		var gui = b.Share(Child<TGui>(root));
		foreach (Component c in new Component[] { notes, gui, ctl }) b.Add(c.gameObject, c.GetType());
		// the movie's covers are up when the scene opens
		SceneBuilder.Set(gui.GetGUIMovieFadeCover(), "m_showOnInit", true);
		SceneBuilder.Set(gui.GetGUIMovieFadeBlack(), "m_showOnInit", true);

		gui.GetGUIPad().AddInputDelegate(eEventType.PRESS, ctl.OnPadPress);
		gui.GetGUIPad().AddInputDelegate(eEventType.RELEASE, ctl.OnPadRelease);
		gui.GetButtonMenu().AddInputDelegate(eEventType.CLICK, ctl.OnButtonMenuClick);
		Get<BelvevexUIButtonAdvanced>(gui.GetGUIPauseMenu(), "m_buttonReturn").AddInputDelegate(eEventType.CLICK, ctl.OnButtonPauseBack);
		Get<BelvevexUIButtonAdvanced>(gui.GetGUIPauseMenu(), "m_buttonRetire").AddInputDelegate(eEventType.CLICK, ctl.OnButtonPauseQuit);
		CsyGUIDialog dialog = gui.GetGUIDialog();
		var buttons = Get<BelvevexUIButtonAdvanced[]>(dialog, "m_button");
		for (int i = 0; i < buttons.Length; i++) buttons[i].AddInputDelegate(eEventType.CLICK, dialog.OnButtonClick, i);
		// the appeal gauge is its own button
		gui.GetGUIAppeal().gameObject.AddComponent<BelvevexUIButtonAdvanced>().AddInputDelegate(eEventType.CLICK, ctl.OnButtonAppealClick);
		var rhythm = gui as CsyGUIRhythmGame;
		for (int i = 0; rhythm != null && i < 6; i++)
		{
			rhythm.GetButtonColor(i).AddInputDelegate(eEventType.PRESS, rhythm.OnButtonSolvarioDown, i + 1);
			rhythm.GetButtonColor(i).AddInputDelegate(eEventType.RELEASE, rhythm.OnButtonSolvarioRelease, i + 1);
		}
		BuildTutorial(b, root);
		root.SetActive(true);
	}
}
