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
	public static readonly Dictionary<int, Type> FlowClasses = new Dictionary<int, Type> {
		{ 0, typeof(TortezaFlowLogo) }, { 1, typeof(TortezaFlowUserConf) }, { 2, typeof(TortezaFlowTitle) }, { 3, typeof(LanrarelFlowFirstPlayerInfo) },
		{ 4, typeof(TortezaFlowSetupInit) }, { 5, typeof(TortezaFlowExtOshiChange) }, { 10, typeof(TortezaFlowHome) }, { 11, typeof(TortezaFlowLive) },
		{ 12, typeof(TortezaFlowMemberTop) }, { 13, typeof(TortezaFlowFanmapTop) }, { 14, typeof(TortezaFlowShopTop) }, { 15, typeof(TortezaFlowExtTop) },
		{ 115, typeof(TortezaFlowResult) }, { 133, typeof(TortezaFlowResult) }, { 135, typeof(TortezaFlowFriendPlayerDetail) },
		{ 150, typeof(PelsanexFlowMemberMissonTop) }, { 151, typeof(PelsanexFlowMemberMissonMissonlist) },
		{ 201, typeof(TortezaFlowMemberFormation) }, { 210, typeof(TortezaFlowMemberAvatar) }, { 222, typeof(TortezaMemberDeckOneSelectBox) },
		{ 223, typeof(TortezaFlowMemberDeckMultiSelectBox) }, { 226, typeof(LanrarelFlowLeaderInfo) },
		{ 230, typeof(TortezaFlowStrengtheningBaseSelectBox) }, { 233, typeof(LanrarelFlowStrengtheningView) }, { 234, typeof(LanrarelFlowStrengtheningLvup) },
		{ 240, typeof(TortezaFlowSkillBaseSelectBox) }, { 243, typeof(LanrarelFlowSkillView) }, { 245, typeof(LanrarelFlowSkillCardSelectBox) }, { 248, typeof(LanrarelFlowSkillLvup) },
		{ 260, typeof(TortezaFlowLimitBreakBaseSelectBox) }, { 263, typeof(LanrarelFlowLimitBreakView) }, { 264, typeof(LanrarelFlowLimitBreakCardSelectBox) }, { 267, typeof(LanrarelFlowLimitBreakUp) },
		{ 280, typeof(TortezaFlowSoulConversionSelectBox) }, { 290, typeof(TortezaFlowCardBoxSelect) },
		// the member part's screens without a script of their own, by TortezaFlowConst and the tables that lead to them:
		// body list 217 (FLOW_MEMBER_BODY_LIST), background list 219, body detail 221 (217's table), card box check 291
		// (290's table), avatar detail 509 (507's table)
		{ 217, typeof(TortezaFlowMemberBodyList) }, { 219, typeof(TortezaFlowMemberBGList) }, { 221, typeof(TortezaFlowBodyDetail) },
		{ 291, typeof(TortezaFlowCardCheck) }, { 509, typeof(TortezaFlowExtAvatarDetailPictureBook) },
		{ 402, typeof(TortezaFlowGachaTop) }, { 434, typeof(TortezaFlowGachaProduction) }, { 460, typeof(TortezaFlowGachaProduction) },
		{ 435, typeof(TortezaFlowGachaResult) }, { 461, typeof(TortezaFlowGachaResult) },
		{ 470, typeof(LanrarelFlowGachaDataCardBox) }, { 471, typeof(LanrarelFlowGachaDataAvatarTop) }, { 472, typeof(LanrarelFlowGachaDataAvatarBox) },
		{ 403, typeof(TortezaFlowShopShopMenu) }, { 441, typeof(TortezaFlowShopKobanPurchase) }, { 462, typeof(TortezaFlowMovieShop) },
		{ 501, typeof(TortezaFlowExtMemberList) }, { 502, typeof(TortezaFlowExtMemberProfile) }, { 503, typeof(TortezaFlowExtSerialCode) },
		{ 504, typeof(TortezaFlowExtOshiChange) }, { 505, typeof(TortezaFlowExtPictureBookTop) }, { 506, typeof(TortezaFlowExtCardPictureBook) },
		{ 507, typeof(TortezaFlowExtAvatarPictureBook) }, { 510, typeof(LanrarelFlowExtOptionTop) }, { 511, typeof(PelsanexFlowExtCommonOption) },
		{ 512, typeof(LanrarelFlowExtGameOption) }, { 516, typeof(LanrarelFlowExtGameOptionCustom) }, { 513, typeof(PelsanexFlowExtMigration) },
		{ 514, typeof(LanrarelFlowSupportTop) }, { 517, typeof(LanrarelFlowExtAchievement) }, { 518, typeof(LanrarelFlowExitPlayerInfo) },
		{ 161, typeof(PelsanexFlowEventTop) }, { 9000, typeof(TortezaFlowButtonTest) },
		{ 350, typeof(TortezaFlowFriendPlayerDetail) },
		// the event screens, by the flows their code leads to (EventTop's tabs and rule buttons, CreateEventTable's event types, TortezaFlowConst)
		{ 162, typeof(PelsanexFlowEventBingoTop) }, { 163, typeof(PelsanexFlowEventVsTop) }, { 164, typeof(PelsanexFlowEventTop) }, { 165, typeof(PelsanexFlowEventTop) },
		{ 166, typeof(PelsanexFlowEventPointRanking) }, { 169, typeof(PelsanexFlowEventGiftTotalPoint) }, { 170, typeof(PelsanexFlowEventGiftRanking) },
		{ 171, typeof(PelsanexFlowEventBingoGift) }, { 172, typeof(PelsanexFlowEventChallengemission) }, { 173, typeof(PelsanexFlowEventAllUserTotalPoint) },
		{ 174, typeof(PelsanexFlowEventBingoMission) }, { 175, typeof(PelsanexFlowEventBingoMissionList) }, { 176, typeof(PelsanexFlowEventScoreRankingSelect) },
		{ 177, typeof(PelsanexFlowEventScoreRanking) }, { 178, typeof(PelsanexFlowEventMarathonRanking) },
		// the nationwide live's screens (TortezaFlowConst.FLOW_WHOLE_COUNTRY_LIVE*)
		{ 101, typeof(TortezaFlowLiveTop) }, { 110, typeof(TortezaFlowCountryLiveStageSel) }, { 111, typeof(TortezaFlowCountryLiveMissionSel) },
		{ 112, typeof(TortezaFlowCountryLiveMusicSel) }, { 113, typeof(TortezaFlowCountryLiveMovieSel) }, { 116, typeof(TortezaFlowCountryLiveSisterCity) },
		{ 117, typeof(TortezaFlowCountryLiveMissionComplete) }, { 120, typeof(TortezaFlowCountryLiveMemberMission) },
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

	/// <summary>
	/// The art that the downloaded bundles name (a bundle here holds its asset's name): the motion set, the avatar
	/// body with its attach points (head, hand), and the picture lists; other art is a blank placeholder.
	/// </summary>
	internal static void RegisterArt(SceneBuilder b)
	{
		Resources.Register("ModelMotionSetPrefab", Engine.CreatePrefab("ModelMotionSetPrefab", go => {
			var anim = go.AddComponent<Animation>();
			for (int i = 0; i < (int)TortezaModelManager.eMotion.motion_num; i++)
				anim.AddClip(new AnimationClip { name = PelsanexSolvarioModelMotionTbl.GetName(i), length = 1f, wrapMode = WrapMode.ClampForever }, PelsanexSolvarioModelMotionTbl.GetName(i));
		}));
		b.Lengths["dtObjArray.m_obj"] = 2;
		Resources.Register("AvatarBody", Engine.CreatePrefab("AvatarBody", go => {
			foreach (Type t in b.Holds["TortezaModelManager.m_body_model"]) b.Add(go, t);
			go.AddComponent<BoxCollider>();
		}));
		foreach (string list in new[] { "music_title_list", "CongnomenList", "movie_thumbnail_list" })
			Resources.Register(list, Engine.CreatePrefab(list, go => b.Add(go, typeof(TortezaCardList))));
	}

	/// <summary>A builder with what the menu scenes share: the audio manager's 2D channels (up to 8) and a clip per sound.</summary>
	internal static SceneBuilder Builder()
	{
		var b = new SceneBuilder();
		b.Lengths["BelvevexAudioManager.m_audioSource2D"] = 9;
		b.Lengths["TortezaAudioClipTbl.m_audio_clip_tbl"] = Enum.GetValues(typeof(TortezaAudioClipTbl.eAudioClipSE)).Length;
		// the AE files the scene named: a blank animation of ten frames, so that each open and close plays to its end
		var ae = new TextAsset(new prironor.ae.AEData { frameNum = 10, frameRate = 30 }.Serialize()) { name = "blank_ae" };
		b.Setting<prironor.ae.BelvevexAEController>(c => SceneBuilder.Set(c, "m_aeData", ae));
		return b;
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
		SceneBuilder b = Builder();
		b.Lengths["dtFlowManager.m_flow_obj"] = 0;
		b.Lengths["TortezaFlowShopKobanPurchase.m_info_parent_tbl"] = 8;
		b.Lengths["LanrarelFlowFirstPlayerInfo.m_ui_btn_tbl"] = 14;
		b.Lengths["TortezaFlowExtTop.m_parent_tbl"] = 8;
		b.Lengths["TortezaFlowExtOshiChange.m_ui_btn_tbl"] = 8;
		// the card lists' button slots and the member screens' prefabs (MemberScreens.cs)
		MemberScreens(b);
		// each GUI part opens with its first AE and closes with its second
		b.Setting<CguiBase>(g => { SceneBuilder.Set(g, "m_openIdx", new[] { 0 }); SceneBuilder.Set(g, "m_closeIdx", new[] { 1 }); });
		ButtonTestSettings(b);
		BuildEventScreens(b);
		var root = new GameObject("MainMenu");
		root.SetActive(false);
		var cam = Camera(root).GetComponent<Camera>();
		b.Shared[typeof(Camera)] = cam;
		// the model manager starts before the flow manager: its Start resets the load that a screen's Init asks for
		b.Share(root.AddComponent<TortezaModelManager>());
		var flow = root.AddComponent<dtFlowManager>();
		b.Share(root.AddComponent<prironor.ui.BelvevexUIEventSystem>());
		b.Share(root.AddComponent<TortezaServerConnect>());
		b.Share(root.AddComponent<prironor.audio.BelvevexAudioManager>());
		b.Share(root.AddComponent<TortezaAudioClipTbl>());
		b.Share(root.AddComponent<TortezaPushCall>());
		b.Share(root.AddComponent<TortezaWipeManager>());
		b.Share(flow);
		flow.m_btn_base_obj = Engine.CreatePrefab("MainButton", go => b.Add<TortezaButton>(go));
		var ui = new GameObject("MainMenuUI");
		ui.transform.SetParent(root.transform, false);
		TortezaMainMenu menu = b.Share(ui.AddComponent<TortezaMainMenu>());
		foreach (Component c in b.Shared.Values.ToList()) if (c != cam) b.Add(c.gameObject, c.GetType());

		// the back button answers 9999 to the screens, as the scene joined it to the menu's TouchButton
		menu.m_back_btn_obj.GetComponent<prironor.ui.BelvevexUIButtonAdvanced>().AddInputDelegate<int>(prironor.ui.eEventType.CLICK, no => menu.SendMessage("TouchButton", no), 9999);
		RegisterArt(b);
		BuildLive(b);
		BuildShopScreens(b);
		var iap = new GameObject("IAP");
		iap.transform.SetParent(root.transform, false);
		b.Add(iap, typeof(TortezaIAP));
		Resources.Register("Push/pushCtrl", Engine.CreatePrefab("pushCtrl", go => {
			b.Add(go, typeof(TortezaPushCall));
			b.Add(go, typeof(kyRemoteNotificationScript));
			b.Add(go, typeof(CkmPushCtrl));
		}));

		flow.m_flow_obj = new GameObject[FlowSlots.Length];
		flow.m_flow_name = new string[FlowSlots.Length];
		flow.m_asset_bundle_flg = new bool[FlowSlots.Length];
		for (int slot = 0; slot < FlowSlots.Length; slot++)
		{
			Type t;
			if (!FlowClasses.TryGetValue(FlowSlots[slot], out t)) continue;
			flow.m_flow_obj[slot] = Engine.CreatePrefab("Flow" + FlowSlots[slot], go => b.Add(go, t));
		}
		root.SetActive(true);
	}
}
