// The scenes as their scene files held them: each built in code with the objects its scripts read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public const string MainMenu = "SceneSolvarioMainMenu";
	public const string Loader = "SceneSolvarioLoader";

	/// <summary>Flow number per slot of dtFlowManager's tables, as its Start fills them (slot 11 stays unused).</summary>
	public static readonly int[] FlowSlots = {
		0, 1, 2, 10, 11, 12, 13, 14, 15, 101, 102, -1, 103, 110, 111, 112, 113, 114, 115, 116, 117, 118, 120, 121, 122, 123,
		130, 131, 132, 133, 134, 10000, 140, 141, 142, 143, 201, 210, 211, 212, 213, 214, 215, 216, 217, 218, 219, 220, 221,
		434, 222, 223, 224, 225, 202, 230, 231, 232, 233, 234, 203, 240, 241, 242, 243, 244, 245, 246, 247, 248, 204, 260,
		261, 262, 263, 264, 265, 266, 267, 205, 280, 281, 282, 283, 206, 290, 291, 292, 402, 435, 501, 502, 503, 403, 441,
		504, 505, 506, 507, 508, 509, 350, 3, 4, 460, 461, 510, 511, 512, 513, 135, 514, 5, 462, 515, 516, 517, 150, 151,
		470, 471, 472, 473, 474, 152, 153, 518, 161, 162, 163, 164, 165, 166, 167, 168, 169, 170, 171, 172, 226, 173, 174,
		175, 176, 177, 178, 9000, 9000 };

	/// <summary>The screen class of each flow's prefab.</summary>
	public static readonly Dictionary<int, string> FlowClasses = new Dictionary<int, string> {
		{ 0, "TortezaFlowLogo" }, { 1, "TortezaFlowUserConf" }, { 2, "TortezaFlowTitle" }, { 3, "LanrarelFlowFirstPlayerInfo" },
		{ 4, "TortezaFlowSetupInit" }, { 5, "TortezaFlowExtOshiChange" }, { 10, "TortezaFlowHome" }, { 11, "TortezaFlowLive" },
		{ 12, "TortezaFlowMemberTop" }, { 13, "TortezaFlowFanmapTop" }, { 14, "TortezaFlowShopTop" }, { 15, "TortezaFlowExtTop" },
		{ 115, "TortezaFlowResult" }, { 133, "TortezaFlowResult" }, { 135, "TortezaFlowFriendPlayerDetail" },
		{ 150, "PelsanexFlowMemberMissonTop" }, { 151, "PelsanexFlowMemberMissonMissonlist" },
		{ 201, "TortezaFlowMemberFormation" }, { 210, "TortezaFlowMemberAvatar" }, { 222, "TortezaMemberDeckOneSelectBox" },
		{ 223, "TortezaFlowMemberDeckMultiSelectBox" }, { 226, "LanrarelFlowLeaderInfo" },
		{ 230, "TortezaFlowStrengtheningBaseSelectBox" }, { 233, "LanrarelFlowStrengtheningView" }, { 234, "LanrarelFlowStrengtheningLvup" },
		{ 240, "TortezaFlowSkillBaseSelectBox" }, { 243, "LanrarelFlowSkillView" }, { 245, "LanrarelFlowSkillCardSelectBox" }, { 248, "LanrarelFlowSkillLvup" },
		{ 260, "TortezaFlowLimitBreakBaseSelectBox" }, { 263, "LanrarelFlowLimitBreakView" }, { 264, "LanrarelFlowLimitBreakCardSelectBox" }, { 267, "LanrarelFlowLimitBreakUp" },
		{ 280, "TortezaFlowSoulConversionSelectBox" }, { 290, "TortezaFlowCardBoxSelect" },
		{ 402, "TortezaFlowGachaTop" }, { 434, "TortezaFlowGachaProduction" }, { 460, "TortezaFlowGachaProduction" },
		{ 435, "TortezaFlowGachaResult" }, { 461, "TortezaFlowGachaResult" },
		{ 470, "LanrarelFlowGachaDataCardBox" }, { 471, "LanrarelFlowGachaDataAvatarTop" }, { 472, "LanrarelFlowGachaDataAvatarBox" },
		{ 403, "TortezaFlowShopShopMenu" }, { 441, "TortezaFlowShopKobanPurchase" }, { 462, "TortezaFlowMovieShop" },
		{ 501, "TortezaFlowExtMemberList" }, { 502, "TortezaFlowExtMemberProfile" }, { 503, "TortezaFlowExtSerialCode" },
		{ 504, "TortezaFlowExtOshiChange" }, { 505, "TortezaFlowExtPictureBookTop" }, { 506, "TortezaFlowExtCardPictureBook" },
		{ 507, "TortezaFlowExtAvatarPictureBook" }, { 510, "LanrarelFlowExtOptionTop" }, { 511, "PelsanexFlowExtCommonOption" },
		{ 512, "LanrarelFlowExtGameOption" }, { 516, "LanrarelFlowExtGameOptionCustom" }, { 513, "PelsanexFlowExtMigration" },
		{ 514, "LanrarelFlowSupportTop" }, { 517, "LanrarelFlowExtAchievement" }, { 518, "LanrarelFlowExitPlayerInfo" },
		{ 161, "PelsanexFlowEventTop" }, { 9000, "TortezaFlowButtonTest" },
	};

	static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();

	public static void RegisterAll()
	{
		Engine.RegisterScene(MainMenu, BuildMainMenu);
		Engine.RegisterScene(Loader, () => new GameObject("SceneLoader", typeof(BelvevexSceneLoader)));
		RegisterGameScenes();
		RegisterViewerScenes();
	}

	/// <summary>The rhythm game and live player scenes (GameScenes.cs).</summary>
	static partial void RegisterGameScenes();
	/// <summary>The model viewer and the developers' tool scenes (ViewerScenes.cs).</summary>
	static partial void RegisterViewerScenes();

	internal static Type GameType(string name) { return typeof(dtFlowManager).Assembly.GetType(name); }

	/// <summary>Adds the named game classes (those in the build) to an object.</summary>
	internal static void AddAll(SceneBuilder b, GameObject go, params string[] classes)
	{
		foreach (string name in classes)
		{
			Type t = GameType(name);
			if (t != null) b.Add(go, t);
		}
	}

	internal static GameObject Camera(GameObject root)
	{
		var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		cam.transform.SetParent(root.transform, false);
		cam.transform.localPosition = new Vector3(0f, 0f, -10f);
		return cam;
	}

	public static void BuildMainMenu()
	{
		var b = new SceneBuilder();
		b.Lengths["BelvevexAudioManager.m_audioSource2D"] = 9;
		b.Lengths["TortezaFlowShopKobanPurchase.m_info_parent_tbl"] = 8;
		b.Lengths["TortezaAudioClipTbl.m_audio_clip_tbl"] = Enum.GetValues(typeof(TortezaAudioClipTbl.eAudioClipSE)).Length;
		// each GUI part opens with its first AE and closes with its second
		b.Setting<CguiBase>(g => { SceneBuilder.Set(g, "m_openIdx", new[] { 0 }); SceneBuilder.Set(g, "m_closeIdx", new[] { 1 }); });
		var root = new GameObject("MainMenu");
		root.SetActive(false);
		var cam = Camera(root).GetComponent<Camera>();
		b.Shared[typeof(Camera)] = cam;
		var flow = root.AddComponent<dtFlowManager>();
		b.Share(root.AddComponent<prironor.ui.BelvevexUIEventSystem>());
		b.Share(root.AddComponent<TortezaServerConnect>());
		b.Share(root.AddComponent<prironor.audio.BelvevexAudioManager>());
		b.Share(root.AddComponent<TortezaAudioClipTbl>());
		b.Share(root.AddComponent<TortezaPushCall>());
		b.Share(root.AddComponent<TortezaWipeManager>());
		b.Share(root.AddComponent<TortezaModelManager>());
		b.Share(flow);
		flow.m_btn_base_obj = Engine.CreatePrefab("MainButton", go => b.Add<TortezaButton>(go));
		var ui = new GameObject("MainMenuUI");
		ui.transform.SetParent(root.transform, false);
		b.Share(ui.AddComponent<TortezaMainMenu>());
		foreach (Component c in b.Shared.Values.ToList()) if (c != cam) b.Add(c.gameObject, c.GetType());

		var iap = new GameObject("IAP");
		iap.transform.SetParent(root.transform, false);
		b.Add(iap, typeof(TortezaIAP));
		Resources.Register("Push/pushCtrl", Engine.CreatePrefab("pushCtrl", go => AddAll(b, go, "TortezaPushCall", "kyRemoteNotificationScript", "CkmPushCtrl")));

		flow.m_flow_obj = new GameObject[FlowSlots.Length];
		flow.m_flow_name = new string[FlowSlots.Length];
		flow.m_asset_bundle_flg = new bool[FlowSlots.Length];
		for (int slot = 0; slot < FlowSlots.Length; slot++)
		{
			string cls;
			Type t;
			if (!FlowClasses.TryGetValue(FlowSlots[slot], out cls) || (t = GameType(cls)) == null) continue;
			flow.m_flow_obj[slot] = Engine.CreatePrefab("Flow" + FlowSlots[slot], go => b.Add(go, t));
		}
		root.SetActive(true);
	}
}
