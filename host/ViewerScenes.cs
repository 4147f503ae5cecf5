// The model viewer scene and the developers' song-select tool scene, built in code with the objects their scripts read.
using System;
using System.Collections.Generic;
using System.IO;
using prironor.ui;
using solvario;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	public const string ModelViewer = "SceneSolvarioModelViewer";
	public const string SongSelect = "SceneSongSelect";

	static partial void RegisterViewerScenes()
	{
		Engine.RegisterScene(ModelViewer, BuildModelViewer);
		Engine.RegisterScene(SongSelect, BuildSongSelect);
		RegisterToolScenes();
	}

	/// <summary>
	/// The avatar viewer (flow 10001). The menu has set the chosen parts and the avatar table; the bundles in the
	/// data folder name the art: the motion set and the body are registered here, other art is a blank placeholder.
	/// </summary>
	public static void BuildModelViewer()
	{
		SceneBuilder b = Builder();
		b.Lengths["PelsanexModelViewerManager.m_in_out_ctrl"] = 0;
		b.Holds["PelsanexModelViewerManager.m_return_btn"] = new[] { typeof(BelvevexUIButtonAdvanced) };
		RegisterArt(b);

		var root = new GameObject("ModelViewer");
		root.SetActive(false);
		b.Share(root.AddComponent<BelvevexUIEventSystem>());
		var viewer = root.AddComponent<PelsanexModelViewerManager>();
		viewer.m_camera_3d_obj = Camera(root);
		// the back button calls the viewer's TouchBackBtn, as set in the inspector
		var back = new BelvevexUIInputDelegate();
		SceneBuilder.Set(back, "m_eventType", eEventType.CLICK);
		SceneBuilder.Set(back, "m_target", root);
		SceneBuilder.Set(back, "m_methodName", "TouchBackBtn");
		b.Setting<BelvevexUIButtonAdvanced>(btn => btn.AddInputDelegate(back));
		b.Add(root, typeof(PelsanexModelViewerManager));
		// the camera far enough to hold the avatar the viewer scales up (35.7); the back button, about 100 pixels
		// square, in the screen's top-left corner as the menu's back button sits, away from the avatar
		viewer.m_camera_3d_obj.transform.localPosition = new Vector3(0f, 0f, -100f);
		viewer.m_return_btn.transform.localPosition = new Vector3(-26f, 51f, 0f);
		viewer.m_return_btn.GetComponent<RectTransform>().sizeDelta = new Vector2(10f, 10f);
		root.SetActive(true);
	}

	/// <summary>The developers' song select: the movie list, the difficulty buttons and the demo chart.</summary>
	public static void BuildSongSelect()
	{
		// the tables the tool reads from the data folder, where the download puts them
		foreach (string name in new[] { "call_table", "penlight_state_anim", "penlight_command" })
		{
			string file = Path.Combine(Application.persistentDataPath, name + ".csv");
			if (!File.Exists(file)) File.WriteAllText(file, Resources.Load<TextAsset>("Data/" + name).text);
		}
		var b = new SceneBuilder();
		var root = new GameObject("SongSelect");
		root.SetActive(false);
		root.AddComponent<BelvevexFileDownloader>();
		var ctrl = root.AddComponent<CsySongSelectController>();
		GameObject button = Engine.CreatePrefab("ButtonSong", go => { go.AddComponent<Button>(); new GameObject("Text", typeof(Text)).transform.SetParent(go.transform, false); });
		SceneBuilder.Set(b.Share(root.AddComponent<CsyGUISongSelect>()), "m_pfbButtonSong", button);
		SceneBuilder.Set(b.Share(root.AddComponent<CsyGUIDiffPanel>()), "m_pfbButtonSong", button);
		SceneBuilder.Set(b.Share(root.AddComponent<CsyMovieDatabase>()), "m_movieDataAsset", Resources.Load<TextAsset>("Data/movie_list"));
		var charts = new GameObject("NoteDataRhythm").AddComponent<BelvevexObjectIndexer>();
		charts.transform.SetParent(root.transform, false);
		SceneBuilder.Set(charts, "m_objects", new List<Object> { new TextAsset(Resources.Load<TextAsset>("Seq/demo_normal").text) { name = "demo_rhythm_normal" } });
		SceneBuilder.Set(ctrl, "m_noteDataRhythmAssetIndexer", charts);
		SceneBuilder.Set(ctrl, "m_playMode", ePlayMode.RHYTHM);
		foreach (Component c in b.Shared.Values) b.Add(c.gameObject, c.GetType());
		b.Add(root, typeof(CsySongSelectController));
		root.SetActive(true);
	}
}
