/*
 * Runs the menu scene as a sequence of screen objects called flows, each carrying a
 * TortezaFlowBase script. Start builds the table from flow number to slot, creates the starting
 * flow and the seven shared main buttons, and applies the stored audio and push setup. Update
 * watches the live flow's OutWait and EndFlg. When a flow ends, Update destroys it and creates the
 * next one from a prefab, from Resources or from an asset bundle, or it leaves for the game or
 * model-viewer scene. InitThisFlow gives each new flow the shared services and a string table from
 * SetDataStr, and GetSubTitle picks the main menu's title numbers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One flow is live at a time, held in m_this_flow_obj and m_this_flow_script; while a bundle load
/// is pending, both are null. The tables m_flow_obj, m_flow_name, m_asset_bundle_flg and
/// m_wipe_flg_tbl are indexed by the slot that GetFlowTblNo returns, not by the flow number. A
/// screen such as flow 201 therefore reads index 36 of each of those arrays.
/// </summary>
public class dtFlowManager : MonoBehaviour
{
	/// <summary>
	/// Size of the slot tables m_flow_no and m_wipe_flg_tbl. Start assigns flow numbers to slots
	/// below this bound, and GetFlowTblNo scans every one of the 148 slots. Adding a flow needs a
	/// free slot under this limit, and the inspector arrays m_flow_obj, m_flow_name and
	/// m_asset_bundle_flg need an entry at that same slot.
	/// </summary>
	const int C_FLOW_MAX = 148;
	
	/// <summary>
	/// Passed to every new flow as its TargetCam in InitThisFlow. The manager does not use it
	/// otherwise.
	/// </summary>
	public Camera m_tar_cam;

	/// <summary>
	/// Shared menu bar that outlives the flows. Start and Update open or close it according to the
	/// flow number, set its subtitle, enable or disable its main buttons and clear its button and
	/// touch state at each flow change.
	/// </summary>
	public TortezaMainMenu m_main_menu;

	/// <summary>
	/// Prefabs indexed by slot. A non-null entry is always used first. A null entry makes Start and
	/// the relogin path use Resources.Load with m_flow_name, while Update also checks
	/// m_asset_bundle_flg and may load an asset bundle instead.
	/// </summary>
	public GameObject[] m_flow_obj;
	/// <summary>
	/// Maps slot to flow number. Although it is public, Start replaces it with a fresh array of
	/// C_FLOW_MAX entries and fills it in code, so values entered in the inspector have no effect.
	/// </summary>
	public int[] m_flow_no;
	
	/// <summary>
	/// Both canvases are handed to every flow through InitThisFlow. m_canvas is also the parent of
	/// the seven main buttons made in Start, so those buttons are not destroyed along with a flow
	/// object.
	/// </summary>
	public GameObject m_canvas;
	public GameObject m_sub_canvas;

	/// <summary>
	/// Template cloned seven times in Start. Each clone's TortezaButton component is used without a
	/// null check, so the template must carry one.
	/// </summary>
	public GameObject m_btn_base_obj;

	/// <summary>
	/// Per-slot name with two uses: it is the Resources path for Resources.Load, and with
	/// ".unity3d" appended it is the bundle file name handed to m_asset_loader.
	/// </summary>
	public string[] m_flow_name;
	/// <summary>
	/// Per-slot switch that only Update reads, and only when the slot has no prefab. A true value
	/// loads the flow asynchronously through m_asset_loader. Start and the relogin path never read
	/// it and go straight to Resources.Load.
	/// </summary>
	public bool[] m_asset_bundle_flg;

	/// <summary>
	/// Starting flow number taken from the inspector. Start overwrites it with the stored game-back
	/// flow when TortezaMenuData returns zero or more. A negative value leaves the manager idle:
	/// Start creates no flow, buttons or audio setup, and Update returns before any flow handling.
	/// </summary>
	public	int	m_init_flow;

	/// <summary>
	/// Shared services passed to each flow by InitThisFlow. Update also polls m_connect for a
	/// relogin request, and on relogin it clears m_model_manager's models. Start applies the stored
	/// volumes to m_audio_manager.
	/// </summary>
	public TortezaServerConnect		m_connect;
	public TortezaModelManager		m_model_manager;
	public prironor.audio.BelvevexAudioManager	m_audio_manager;
	public TortezaAudioClipTbl		m_audio_clip_tbl;
	/// <summary>
	/// Loader for flow bundles. Update sets its FileName, calls LocalLoadBundle, then polls
	/// GetLoadComp on later frames until CreateAssetBundleData can return the flow object.
	/// </summary>
	public TortezaAssetLoader		m_asset_loader;
	/// <summary>
	/// Receives the flow number on every frame of Update and, for each new flow, the wipe-in switch
	/// from m_wipe_flg_tbl and a reset to its default position.
	/// </summary>
	public TortezaWipeManager		m_wipe_manager;
	public TortezaPushCall			m_push_notify_manager;
	public TortezaAssetLoader		m_tex_asset_loader;

	/// <summary>
	/// Card image buffer and its loader. CardBufferInit sets them up and registers the buffer with
	/// TortezaCardListAsset, and every flow also receives both through InitThisFlow.
	/// </summary>
	public TortezaCardList			m_card_list_buffer;
	public TortezaAssetLoader		m_card_list_loader;

	/// <summary>
	/// Avatar counterpart of the card buffer. It is set up in CardBufferInit without a keep list
	/// and is also handed to every flow.
	/// </summary>
	public TortezaCardList			m_avatar_card_list_buffer;
	public TortezaAssetLoader		m_avatar_card_list_loader;

	/// <summary>
	/// Flow to come back to after the game or model-viewer scene. SetDataStr sets it for some
	/// screens, and it is stored through TortezaMenuData.SetGameBackFlowNo when the scene is left.
	/// </summary>
	protected int m_game_next;

	/// <summary>
	/// Number of the live flow. SetDataStr, GetSubTitle, the slot lookup and the main-menu range
	/// check of 10 to 8999 all use this value. A negative value makes Update skip all flow
	/// handling.
	/// </summary>
	protected int m_this_flow_no;
	/// <summary>
	/// Read from the live flow's NextFlowNo on every frame in which it reports OutWait. Once the
	/// flow sets EndFlg, this value becomes m_this_flow_no. It is also the number the wipe manager
	/// receives each frame.
	/// </summary>
	protected int m_next_flow_no;
	/// <summary>
	/// Previous flow number, starting at -1. Callers update it before InitThisFlow, so SetDataStr
	/// can copy it into entry [1] for screens whose back flow depends on which screen opened them.
	/// </summary>
	protected int m_old_flow_no;

	/// <summary>
	/// Instance of the live flow. It is null while a bundle load is pending, and InitThisFlow looks
	/// its TortezaFlowBase script up from this object.
	/// </summary>
	protected GameObject m_this_flow_obj;
	protected GameObject m_next_flow_obj;
	
	protected TortezaFlowBase m_this_flow_script;
	protected TortezaFlowBase m_next_flow_script;
	
	/// <summary>
	/// Table built by SetDataStr and given to the flow as DataStrTbl. After a flow is created,
	/// entry [1] is parsed as an int. A value of zero or more turns on the second argument of
	/// InitMainBtn and the flag passed to SetSubTitle.
	/// </summary>
	protected string[] m_data_str;
	
	/// <summary>
	/// The seven main buttons. Start creates them once, and each new flow receives the same objects
	/// through SetMainBtn with indexes 0 to 6.
	/// </summary>
	protected GameObject[] m_btn_obj;

	/// <summary>
	/// Per-slot wipe-in switch. Start sets every slot to true and then clears slots 0 and 112, so
	/// only flows 0 and 5 start without a wipe-in.
	/// </summary>
	private bool[] m_wipe_flg_tbl;

	/// <summary>
	/// Outputs of GetSubTitle. m_main_menu.SetSubTitle reads them right after the call, so they
	/// only hold values for the flow that was initialised most recently.
	/// </summary>
	private int m_title_bar_no;
	private int m_title_font_no;

	/// <summary>
	/// 0 when the flow object was created synchronously, 1 while a bundle load from m_asset_loader
	/// is pending. Update's script-less branch waits while the value is 1 and initialises the flow
	/// once it is back to 0.
	/// </summary>
	private int m_asset_load_mode;

	private float m_gc_timer;

	private bool m_common_tex_flg;
	private int m_tex_load_no;
	private int m_tex_load_flow_no;

	void Awake()
	{
	}

	void Start()
	{
		solvario.CsySolvario.Init();

		// Global settings applied before any flow exists: the frame rate is capped at 30, the app
		// keeps running in the background and the screen is locked to portrait.
		Application.targetFrameRate = 30;
		Application.runInBackground = true;
		Screen.orientation = ScreenOrientation.Portrait;

		Debug.Log(Application.platform);

		// The slot table is rebuilt here on every Start, and each flow number below gets a fixed
		// slot. The inspector arrays indexed by slot must follow this layout. For example, flow
		// 201 is slot 36, so its prefab belongs in m_flow_obj[36] and its name in m_flow_name[36].
		m_flow_no = new int[C_FLOW_MAX];

		// Every wipe-in switch starts as true. Among the assignments below, only the false ones
		// for slots 0 and 112 change anything; the true ones restate the default.
		m_wipe_flg_tbl = new bool[C_FLOW_MAX];
		for(int i = 0; i < C_FLOW_MAX; i++)
		{
			m_wipe_flg_tbl[i] = true;
		}

		m_asset_load_mode = 0;

		// Slots are grouped by flow-number range. Flows 0–2 and 10–15 come first, then the 100s,
		// 200s, 400s and 500s. Later additions such as 3, 4, 5, 460–462, 470–474 and the 161–178
		// run are appended towards the end.
		m_flow_no[ 0] =   0;
		m_wipe_flg_tbl[ 0] = false;
		
		m_flow_no[ 1] =   1;
		m_flow_no[ 2] =   2;
		m_wipe_flg_tbl[ 2] = true;
		
		m_flow_no[ 3] =  10;
		m_wipe_flg_tbl[ 3] = true;
		
		m_flow_no[ 4] =  11;
		m_wipe_flg_tbl[ 4] = true;

		m_flow_no[ 5] =  12;
		m_wipe_flg_tbl[ 5] = true;
		
		m_flow_no[ 6] =  13;
		m_wipe_flg_tbl[ 6] = true;
		
		m_flow_no[ 7] =  14;
		m_wipe_flg_tbl[ 7] = true;
		
		m_flow_no[ 8] =  15;
		m_wipe_flg_tbl[ 8] = true;
		
		m_flow_no[ 9] = 101;
		m_flow_no[10] = 102;
		m_flow_no[12] = 103;
		
		m_flow_no[13] = 110;
		m_flow_no[14] = 111;
		m_flow_no[15] = 112;
		m_flow_no[16] = 113;
		m_flow_no[17] = 114;
		m_flow_no[18] = 115;
		m_flow_no[19] = 116;
		m_flow_no[20] = 117;
		m_flow_no[21] = 118;
		
		m_flow_no[22] = 120;
		m_flow_no[23] = 121;
		m_flow_no[24] = 122;
		m_flow_no[25] = 123;
		
		m_flow_no[26] = 130;
		m_flow_no[27] = 131;
		m_flow_no[28] = 132;
		m_flow_no[29] = 133;
		m_wipe_flg_tbl[29] = true;
		m_flow_no[30] = 134;
		
		// Slot 31 holds 10000. Update never creates a screen for that number; it loads a game
		// scene instead. Flow 10001, which Update treats the same way for the model viewer, has no
		// slot. That is harmless because its branch never indexes the slot arrays.
		m_flow_no[31] = 10000;

		m_flow_no[32] = 140;
		m_flow_no[33] = 141;
		m_flow_no[34] = 142;
		m_flow_no[35] = 143;

		m_flow_no[36] = 201;

		m_flow_no[37] = 210;
		m_flow_no[38] = 211;
		m_flow_no[39] = 212;
		m_flow_no[40] = 213;
		m_flow_no[41] = 214;
		m_flow_no[42] = 215;
		m_flow_no[43] = 216;
		m_flow_no[44] = 217;
		m_flow_no[45] = 218;
		m_flow_no[46] = 219;
		m_flow_no[47] = 220;
		m_flow_no[48] = 221;
		// Flow 434 sits among the 21x block at slot 49, so its inspector entries live at index 49
		// even though its number belongs to the 400s.
		m_flow_no[49] = 434;
		m_wipe_flg_tbl[49] = true;
		
		m_flow_no[50] = 222;
		m_flow_no[51] = 223;
		m_flow_no[52] = 224;
		m_flow_no[53] = 225;
		
		m_flow_no[54] = 202;
		m_flow_no[55] = 230;
		m_flow_no[56] = 231;
		m_flow_no[57] = 232;
		m_flow_no[58] = 233;
		m_flow_no[59] = 234;

		m_flow_no[60] = 203;
		m_flow_no[61] = 240;
		m_flow_no[62] = 241;
		m_flow_no[63] = 242;
		m_flow_no[64] = 243;
		m_flow_no[65] = 244;
		m_flow_no[66] = 245;
		m_flow_no[67] = 246;
		m_flow_no[68] = 247;
		m_flow_no[69] = 248;

		m_flow_no[70] = 204;
		m_flow_no[71] = 260;
		m_flow_no[72] = 261;
		m_flow_no[73] = 262;
		m_flow_no[74] = 263;
		m_flow_no[75] = 264;
		m_flow_no[76] = 265;
		m_flow_no[77] = 266;
		m_flow_no[78] = 267;

		m_flow_no[79] = 205;
		m_flow_no[80] = 280;
		m_flow_no[81] = 281;
		m_flow_no[82] = 282;
		m_flow_no[83] = 283;

		m_flow_no[84] = 206;
		m_flow_no[85] = 290;
		m_flow_no[86] = 291;
		m_flow_no[87] = 292;
		
		m_flow_no[88] = 402;
		m_flow_no[89] = 435;
		
		m_flow_no[90] = 501;
		m_flow_no[91] = 502;
		m_flow_no[92] = 503;

		m_flow_no[93] = 403;
		m_flow_no[94] = 441;
		
		m_flow_no[95] = 504;
		m_flow_no[96] = 505;
		m_flow_no[97] = 506;
		m_flow_no[98] = 507;
		m_flow_no[99] = 508;
		m_flow_no[100] = 509;

		m_flow_no[101] = 350;
		
		m_flow_no[102] = 3;
		
		m_flow_no[103] =  4;
		m_wipe_flg_tbl[103] = true;
		
		m_flow_no[104] =  460;
		m_wipe_flg_tbl[104] = true;

		m_flow_no[105] =  461;
		
		m_flow_no[106] = 510;
		m_flow_no[107] = 511;
		m_flow_no[108] = 512;
		m_flow_no[109] = 513;
		m_flow_no[110] = 135;
		m_flow_no[111] = 514;
		
		m_flow_no[112] =   5;
		m_wipe_flg_tbl[112] = false;
		
		m_flow_no[113] = 462;
		m_flow_no[114] = 515;
		m_flow_no[115] = 516;
		m_flow_no[116] = 517;
		m_flow_no[117] = 150;
		m_flow_no[118] = 151;

		m_flow_no[119] = 470;
		m_flow_no[120] = 471;
		m_flow_no[121] = 472;
		m_flow_no[122] = 473;
		m_flow_no[123] = 474;

		m_flow_no[124] = 152;
		m_flow_no[125] = 153;
		m_flow_no[126] = 518;

		m_flow_no[127] = 161;
		m_flow_no[128] = 162;
		m_flow_no[129] = 163;
		m_flow_no[130] = 164;
		m_flow_no[131] = 165;
		m_flow_no[132] = 166;
		m_flow_no[133] = 167;
		m_flow_no[134] = 168;
		m_flow_no[135] = 169;
		m_flow_no[136] = 170;
		m_flow_no[137] = 171;
		m_flow_no[138] = 172;
		m_flow_no[139] = 226;
		m_flow_no[140] = 173;
		m_flow_no[141] = 174;
		m_flow_no[142] = 175;
		m_flow_no[143] = 176;
		m_flow_no[144] = 177;
		m_flow_no[145] = 178;
		// Slots 146 and 147 both hold 9000. Because GetFlowTblNo stops at the first match, slot
		// 146 is the one whose prefab, name and wipe switch flow 9000 uses.
		m_flow_no[146] = 9000;
		m_flow_no[147] = 9000;

		// A stored number of zero or more is the value Update writes with SetGameBackFlowNo before
		// it loads a game or model-viewer scene. That number replaces the inspector's m_init_flow,
		// and CpCheckFlg is cleared in that case. The common-texture request flag is cleared every
		// time.
		int game_back = TortezaMenuData.GetGameBackFlowNo();
		TortezaMenuData.CommonTexReqFlg = false;
		if(game_back >= 0)
		{
			m_init_flow = game_back;
			
			m_tex_load_flow_no = 0;
			
			TortezaMenuData.CpCheckFlg = false;
		}


		// The old flow starts at -1. Cases in SetDataStr that copy m_old_flow_no into entry [1]
		// therefore give -1 for the first flow, and its back flag stays off.
		m_this_flow_no = m_init_flow;
		m_old_flow_no = -1;

		// The wipe manager receives the starting flow number before the flow object exists. Update
		// later keeps it fed with m_next_flow_no.
		m_wipe_manager.SetFlowNo(m_this_flow_no);

		if(m_this_flow_no >= 0)
		{
			// Start only chooses between the slot prefab and Resources.Load; m_asset_bundle_flg is
			// not consulted here. A starting flow therefore needs either a prefab in its slot or
			// an asset under its m_flow_name in a Resources folder.
			int no = GetFlowTblNo(m_this_flow_no);
			if(m_flow_obj[no] != null)
			{
				m_this_flow_obj = Instantiate(m_flow_obj[no]) as GameObject;
				m_asset_load_mode = 0;
			}
			else
			{
				Debug.Log("no:" + no + " name:" + m_flow_name[no]);
				// Resources.Load returns null for a missing path, and Instantiate with null
				// throws. The name must therefore exist in a Resources folder for this fallback to
				// work.
				Object tmp_obj = Resources.Load(m_flow_name[no], typeof(GameObject));
				m_this_flow_obj = Instantiate(tmp_obj) as GameObject;
			}
			
			// InitThisFlow runs before StartInAnime, so the flow already has its camera, services
			// and data table when its in animation begins.
			if(m_this_flow_obj != null)
			{
				InitThisFlow();

				m_this_flow_script.StartInAnime();
			}
			
			// Layout of the seven buttons: six sit along the bottom at y = -270, from x = -140 to
			// 140 in 55-unit steps, with a 60-unit gap at the centre (-30 to 30). The seventh sits
			// at (-145, 190), near the upper left.
			Vector2[] btn_pos_tbl = new Vector2[7];
			string[] btn_str_tbl = new string[7];
			int[] hit_no_tbl = new int[7];
			
			m_btn_obj = new GameObject[7];
			
			btn_pos_tbl[0].x = - 140.0f;
			btn_pos_tbl[0].y = - 270.0f;
			
			btn_pos_tbl[1].x =  - 85.0f;
			btn_pos_tbl[1].y = - 270.0f;
			
			btn_pos_tbl[2].x =  - 30.0f;
			btn_pos_tbl[2].y = - 270.0f;
			
			btn_pos_tbl[3].x =  30.0f;
			btn_pos_tbl[3].y = - 270.0f;
			
			btn_pos_tbl[4].x =  85.0f;
			btn_pos_tbl[4].y = - 270.0f;
			
			btn_pos_tbl[5].x =  140.0f;
			btn_pos_tbl[5].y = - 270.0f;
			
			btn_pos_tbl[6].x =  - 145.0f;
			btn_pos_tbl[6].y =  190.0f;
			
			
			// All seven labels start empty; this loop sets no text.
			btn_str_tbl[0] = string.Empty;
			btn_str_tbl[1] = string.Empty;
			btn_str_tbl[2] = string.Empty;
			btn_str_tbl[3] = string.Empty;
			btn_str_tbl[4] = string.Empty;
			btn_str_tbl[5] = string.Empty;
			btn_str_tbl[6] = string.Empty;
			
			// Hit numbers 0 to 5 match the bottom buttons' array indexes. The seventh button gets
			// 9999 rather than 6, which keeps its hit number apart from the row.
			hit_no_tbl[0] = 0;
			hit_no_tbl[1] = 1;
			hit_no_tbl[2] = 2;
			hit_no_tbl[3] = 3;
			hit_no_tbl[4] = 4;
			hit_no_tbl[5] = 5;
			hit_no_tbl[6] = 9999;
			
			// Each clone gets its TortezaButton set up, is parented to m_canvas and is hidden. The
			// manager keeps the references in m_btn_obj, and every later flow receives these same
			// seven objects.
			for(int i = 0; i < 7; i++)
			{
				m_btn_obj[i] = Instantiate(m_btn_base_obj) as GameObject;
				m_btn_obj[i].transform.parent = m_canvas.transform;
				TortezaButton t_button = m_btn_obj[i].GetComponent<TortezaButton>();
				t_button.Init();
				t_button.SetHitNo(hit_no_tbl[i]);
				t_button.SetText(btn_str_tbl[i]);
				t_button.SetPos(btn_pos_tbl[i]);
				m_btn_obj[i].SetActive(false);
			}
			
			// The buttons are handed to the flow only once they exist. That is why this loop runs
			// here after creation, and why Update repeats it after each InitThisFlow rather than
			// inside it.
			if(m_this_flow_obj != null)
			{
				for(int i = 0; i < 7; i++)
				{
					m_this_flow_script.SetMainBtn(m_btn_obj[i], i);
				}
			}
			
			
			// Flows from 10 up to but not including 9000 show the main menu. flg turns on when the
			// flow's table names a back flow, that is when [1] is zero or more. m_data_str exists
			// only when a flow object was created, hence the null checks on m_this_flow_obj.
			bool flg = false;
			if(m_this_flow_no >= 10 && m_this_flow_no < 9000)
			{
				GetSubTitle(m_this_flow_no);
				
				m_main_menu.SetMainButtonEnable(true);
				
				if(m_this_flow_obj != null)
				{
					// Example: flow 11 sets [1] to "-1", so flg stays false and InitMainBtn gets
					// (true, false). Flow 201 sets [1] to "12", which gives (true, true) and a
					// true flag for SetSubTitle.
					if((m_data_str[1] != null) && (int.Parse(m_data_str[1]) >= 0))
					{
						flg = true;
					}
				}
				
				if(m_this_flow_obj != null)
				{
					if(flg == true)
					{
						m_this_flow_script.InitMainBtn(true, true);
					}
					else
					{
						m_this_flow_script.InitMainBtn(true, false);
					}
				}
				
				
				// Subtitle numbers come from GetSubTitle just above. Unlike the two creation paths
				// in Update, Start opens the menu without calling TitleOpen.
				m_main_menu.SetSubTitle(m_title_bar_no, m_title_font_no, flg);
				
				m_main_menu.Open();
				
				m_main_menu.SetInfoTextFlow(m_this_flow_no, -1);
			}
			else
			{
				// Flows outside 10 to 8999, such as 0 to 5 and 9000, start with the main buttons
				// disabled and the menu closed.
				m_main_menu.SetMainButtonEnable(false);
				
				m_main_menu.Close();
				
				if(m_this_flow_obj != null)
				{
					m_this_flow_script.InitMainBtn(false, false);
				}
			}
			
			// The common background is opened whichever branch ran.
			m_main_menu.CommonBgOpen(true);
			
			// Stored option volumes are applied before the first frame. BGM, music and voice each
			// go to their channel ID, while the SE value goes through Set2DVolumevalue.
			TortezaCommonOption t_common_option = TortezaMenuData.GetCommonOption();
			
			m_audio_manager.SetVolume(prironor.audio.BelvevexAudioManager.C_BGM_CHANNEL_ID, t_common_option.BgmVol);
			m_audio_manager.SetVolume(prironor.audio.BelvevexAudioManager.C_MUSIC_CHANNEL_ID, t_common_option.MusicVol);
			m_audio_manager.Set2DVolumevalue(t_common_option.SeVol);
			
			m_audio_manager.SetVolume(prironor.audio.BelvevexAudioManager.C_VOICE_CHANNEL_ID, t_common_option.VoiceCol);
			
			// Creates the push controller and stores its kyRemoteNotificationScript component in
			// TortezaMenuData, where it can be reached after this point.
			CkmPushCtrl tmp_ctrl = CkmPushCtrl.Initialize();
			TortezaMenuData.RemoteNotificationScript = tmp_ctrl.gameObject.GetComponent<kyRemoteNotificationScript>() as kyRemoteNotificationScript;

			// Runs last, after the start flow is created. It does nothing unless
			// TortezaMenuData.UserEnable is already true.
			CardBufferInit();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// flg mirrors Start's back-flow test. It is computed afresh in whichever branch creates a
		// flow during this frame.
		bool flg = false;
		
		
		if(m_common_tex_flg == true)
		{
			CommonTexLoad();
		}
		
		// With no live flow number, none of the flow handling below runs, including the wipe
		// update.
		if(m_this_flow_no < 0)
			return;
		
		m_gc_timer += Time.deltaTime;
		if(m_gc_timer >= 10.0f)
		{
			m_gc_timer = 0.0f;
		}
		
		// While a script exists, three cases are checked in this order each frame: the flow wants
		// to leave (OutWait), the flow has set EndFlg, or the connection asks for a relogin. The
		// earlier case wins within a frame. Without a script, the bottom branch finishes a pending
		// bundle load.
		if(m_this_flow_script != null)
		{
			// The wipe manager is given m_next_flow_no rather than m_this_flow_no. After a flow
			// reports OutWait, the wipe manager already sees the target flow during the out
			// animation.
			m_wipe_manager.SetFlowNo(m_next_flow_no);

			// NextFlowNo is copied and StartOutAnime is called on every frame in which OutWait
			// reads true. How long that state lasts is up to the flow script.
			if(m_this_flow_script.OutWait == true)
			{
				m_next_flow_no = m_this_flow_script.NextFlowNo;
				
				Debug.Log("next flow = " + m_next_flow_no);
				
				m_this_flow_script.StartOutAnime();
			}
			else if(m_this_flow_script.EndFlg == true)
			{
				// The finished flow object is destroyed and unused assets are released before the
				// next flow is created.
				Destroy(m_this_flow_obj);
				Resources.UnloadUnusedAssets();

				// The outgoing number is kept both here and in TortezaMenuData.OldFlowNo. This
				// must happen before InitThisFlow, because SetDataStr reads m_old_flow_no for
				// caller-dependent back flows.
				m_old_flow_no = m_this_flow_no;
				TortezaMenuData.OldFlowNo = m_old_flow_no;
				
				m_this_flow_no = m_next_flow_no;
				
				// Slot for the new flow. A number with no slot maps to slot 0.
				int no = GetFlowTblNo(m_this_flow_no);
				
				// Menu button hits and touch results are cleared before the next flow is set up,
				// so input from the old flow does not remain in the menu's state.
				m_main_menu.ResetButtonHit();
				m_main_menu.ResetTouchResult();
				
				// Flow 10000 is not a screen object; it leaves the menu scene for a game scene
				// chosen from TortezaMenuData. LiveGameMode 1 leads to the rhythm game and any
				// other value to the live player, and each path records its own TrackEvent call
				// first.
				if(m_this_flow_no == 10000)
				{
					m_main_menu.SceneOutCheck(true);
					
					if(TortezaMenuData.LiveGameMode == 1)
					{
						TortezaMetapsManager.TrackEvent("play", "rhythm", 1);

						// Pattern types 0 to 2 open the rhythm scene without a suffix; 3 and above
						// open the _portrait variant.
						if(TortezaMenuData.GameOptionPatternType < 3)
						{
							// Both branches load the same scene name. The licence check only
							// chooses between BelvevexSceneLoader and Application.LoadLevel.
							if(Application.HasProLicense())
							{
								BelvevexSceneLoader.LoadScene("SceneSolvarioRhythmGame");
							}
							else
							{
								Application.LoadLevel("SceneSolvarioRhythmGame");
							}
						}
						else
						{
							if(Application.HasProLicense())
							{
								BelvevexSceneLoader.LoadScene("SceneSolvarioRhythmGame_portrait");
							}
							else
							{
								Application.LoadLevel("SceneSolvarioRhythmGame_portrait");
							}
						}
					}
					else
					{
						// Mode 0 records "live" and any other mode besides 1 records "watch". Both
						// then open the same live-player scene.
						if(TortezaMenuData.LiveGameMode == 0)
						{
							TortezaMetapsManager.TrackEvent("play", "live", 1);
						}
						else
						{
							TortezaMetapsManager.TrackEvent("play", "watch", 1);
						}

						if(Application.HasProLicense())
						{
							BelvevexSceneLoader.LoadScene("SceneSolvarioLivePlayer");
						}
						else
						{
							Application.LoadLevel("SceneSolvarioLivePlayer");
						}
					}

					// Assets are released again after the scene load is requested.
					Resources.UnloadUnusedAssets();

					// In view mode the return point is forced to flow 11, overriding the value
					// SetDataStr stored in m_game_next.
					if(TortezaMenuData.ViewModeFlg == true)
					{
						m_game_next = 11;
					}
					// Stores the return flow, which Start reads back with GetGameBackFlowNo as its
					// starting flow. Example: flow 114 sets m_game_next to 115, and the following
					// flows 118 and 140 leave it alone. Reaching 10000 from 140 therefore brings
					// Start back at flow 115.
					TortezaMenuData.SetGameBackFlowNo(m_game_next);
				}
				else if(m_this_flow_no == 10001)
				{
					m_main_menu.SceneOutCheck(true);
					
					if(Application.HasProLicense())
					{
						BelvevexSceneLoader.LoadScene("SceneSolvarioModelViewer");
					}
					else
					{
						Application.LoadLevel("SceneSolvarioModelViewer");
					}
					
					TortezaMenuData.SetGameBackFlowNo(m_game_next);
				}
				else
				{
					// Ordinary screens: a prefab in the slot is used first. Otherwise, non-bundle
					// slots load synchronously from Resources, and bundle slots start an
					// asynchronous bundle load.
					if(m_flow_obj[no] != null)
					{
						m_this_flow_obj = Instantiate(m_flow_obj[no]) as GameObject;
						m_asset_load_mode = 0;
					}
					else if(m_asset_bundle_flg[no] == false)
					{
						// The mode check means this synchronous load only runs when no bundle load
						// is marked as pending.
						if(m_asset_load_mode == 0)
						{
							Debug.Log("no:" + no + " name:" + m_flow_name[no]);
							Object tmp_obj = Resources.Load(m_flow_name[no], typeof(GameObject));
							m_this_flow_obj = Instantiate(tmp_obj) as GameObject;
							m_asset_load_mode = 0;
						}
					}
					else
					{
						// The bundle file name is the slot name plus ".unity3d", so a name "X"
						// loads "X.unity3d". Object and script are cleared so that from the next
						// frame Update takes the script-less branch below and waits there.
						m_asset_loader.FileName = m_flow_name[no] + ".unity3d";
						m_asset_loader.LocalLoadBundle();
						m_asset_load_mode = 1;
						
						m_this_flow_obj = null;
						m_this_flow_script = null;
					}

					// Only a synchronously created flow is initialised now. A bundle flow is
					// initialised in the script-less branch once its load completes.
					if(m_asset_load_mode == 0)
					{
						InitThisFlow();

						for(int i = 0; i < 7; i++)
						{
							m_this_flow_script.SetMainBtn(m_btn_obj[i], i);
						}
						
						m_this_flow_script.StartInAnime();
						
						// Same main-menu setup as in Start, with two differences: InitThisFlow has
						// just filled m_data_str, so no object null check is needed, and TitleOpen
						// is called after Open.
						if(m_this_flow_no >= 10 && m_this_flow_no < 9000)
						{
							m_main_menu.SetMainButtonEnable(true);
							
							if((m_data_str[1] != null) && (int.Parse(m_data_str[1]) >= 0))
							{
								flg = true;
							}
							
							
							GetSubTitle(m_this_flow_no);
							
							if(flg == true)
							{
								m_this_flow_script.InitMainBtn(true, true);
							}
							else
							{
								m_this_flow_script.InitMainBtn(true, false);
							}
							
							
							m_main_menu.SetSubTitle(m_title_bar_no, m_title_font_no, flg);
							
							m_main_menu.Open();
							m_main_menu.TitleOpen();
							
							m_main_menu.SetInfoTextFlow(m_this_flow_no, -1);
						}
						else
						{
							// Outside 10 to 8999 the main buttons are disabled and the flow is
							// told to start without them before the menu closes.
							m_main_menu.SetMainButtonEnable(false);

							m_this_flow_script.InitMainBtn(false, false);

							m_main_menu.Close();
						}
					}
				}
			}
			else if(m_connect.GetReloginFlg() == true)
			{
				// Relogin is only acted on when the flow is neither leaving nor has set EndFlg. It
				// tears down the flow and the loaded models, clears the relogin flag and the
				// user-enabled state, and restarts at flow 1 without an out animation.
				Destroy(m_this_flow_obj);
				
				m_model_manager.ModelDelete();
				
				Resources.UnloadUnusedAssets();
				
				m_connect.ResetReloginFlg();
				
				m_old_flow_no = m_this_flow_no;
				TortezaMenuData.OldFlowNo = m_old_flow_no;
				
				// With UserEnable false, a later CardBufferInit call does nothing until the flag
				// is set again.
				TortezaMenuData.UserEnable = false;
				
				// Flow 1 is created straight from its prefab or Resources; its bundle flag is not
				// checked.
				m_this_flow_no = 1;
				
				int no = GetFlowTblNo(m_this_flow_no);
				
				if(m_flow_obj[no] != null)
				{
					m_this_flow_obj = Instantiate(m_flow_obj[no]) as GameObject;
				}
				else
				{
					Debug.Log("no:" + no + " name:" + m_flow_name[no]);
					Object tmp_obj = Resources.Load(m_flow_name[no], typeof(GameObject));
					m_this_flow_obj = Instantiate(tmp_obj) as GameObject;
				}
				
				// Initialisation follows the usual order: data table, then buttons, then menu
				// state, with the in animation last.
				InitThisFlow();
				
				for(int i = 0; i < 7; i++)
				{
					m_this_flow_script.SetMainBtn(m_btn_obj[i], i);
				}
				
				m_main_menu.ResetButtonHit();
				m_main_menu.ResetTouchResult();
				
				// Flow 1 is below 10, so the menu is set up as in the closed branches, without the
				// range check.
				m_main_menu.SetMainButtonEnable(false);
				
				m_this_flow_script.InitMainBtn(false, false);
				
				m_main_menu.Close();
				
				m_this_flow_script.StartInAnime();
			}
		}
		else
		{
			// Reached while m_this_flow_script is null, which follows a bundle request. Mode 1
			// polls the loader on each frame, and once the load completes the mode drops to 0 so
			// the block below initialises the flow in the same frame.
			if(m_asset_load_mode == 1)
			{
				if(m_asset_loader.GetLoadComp() == true)
				{
					// m_this_flow_obj comes from the loader here. If CreateAssetBundleData returns
					// an object without TortezaFlowBase, InitThisFlow leaves the script null.
					m_this_flow_obj = m_asset_loader.CreateAssetBundleData();
					m_asset_load_mode = 0;
				}
			}
			
			// This block mirrors the synchronous path above: InitThisFlow, the seven buttons, the
			// in animation, then the main-menu state chosen by the 10 to 8999 range and the back
			// flag from [1].
			if(m_asset_load_mode == 0)
			{
				InitThisFlow();
				
				for(int i = 0; i < 7; i++)
				{
					m_this_flow_script.SetMainBtn(m_btn_obj[i], i);
				}
				
				m_this_flow_script.StartInAnime();
				
				if(m_this_flow_no >= 10 && m_this_flow_no < 9000)
				{
					m_main_menu.SetMainButtonEnable(true);
					
					if((m_data_str[1] != null) && (int.Parse(m_data_str[1]) >= 0))
					{
						flg = true;
					}
					
					
					GetSubTitle(m_this_flow_no);
					
					if(flg == true)
					{
						m_this_flow_script.InitMainBtn(true, true);
					}
					else
					{
						m_this_flow_script.InitMainBtn(true, false);
					}
					
					
					m_main_menu.SetSubTitle(m_title_bar_no, m_title_font_no, flg);
					
					m_main_menu.Open();
					m_main_menu.TitleOpen();
					
					m_main_menu.SetInfoTextFlow(m_this_flow_no, -1);
				}
				else
				{
					m_main_menu.SetMainButtonEnable(false);

					m_this_flow_script.InitMainBtn(false, false);

					m_main_menu.Close();
				}
			}
		}
	}

	/// <summary>
	/// Maps a flow number to the title bar and font numbers that SetSubTitle uses. Both are reset
	/// to 0 first, so cases that set only m_title_bar_no, such as 202 or 231, leave the font at 0,
	/// and unlisted flows fall to 0/0. In the shown code it is only called for flows 10 to 8999.
	/// </summary>
	void GetSubTitle(int no)
	{
		m_title_bar_no = 0;
		m_title_font_no = 0;
		
		switch(no)
		{
			// Flows 10 to 15 each get their own bar, 0 to 5. The font equals the bar except for
			// flow 11, which uses font 15.
			case 10:
				m_title_bar_no = 0;
				m_title_font_no = 0;
				break;
				
			case 11:
				m_title_bar_no = 1;
				m_title_font_no = 15;
				break;

			case 12:
				m_title_bar_no = 2;
				m_title_font_no = 2;
				break;

			case 13:
				m_title_bar_no = 3;
				m_title_font_no = 3;
				break;

			case 14:
				m_title_bar_no = 4;
				m_title_font_no = 4;
				break;

			case 15:
				m_title_bar_no = 5;
				m_title_font_no = 5;
				break;

			case 100:
				m_title_bar_no = 1;
				m_title_font_no = 25;
				break;

			// The 2xx screens all use bar 2 and differ only in font. Most of 210 to 219 use 36,
			// 211 uses 35, and 220 and 221 use 37.
			case 201:
				m_title_bar_no = 2;
				m_title_font_no = 31;
				break;

			case 210:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 211:
				m_title_bar_no = 2;
				m_title_font_no = 35;
				break;

			case 212:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 213:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 214:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 215:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 216:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 217:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 218:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 219:
				m_title_bar_no = 2;
				m_title_font_no = 36;
				break;

			case 220:
				m_title_bar_no = 2;
				m_title_font_no = 37;
				break;

			case 221:
				m_title_bar_no = 2;
				m_title_font_no = 37;
				break;

			case 222:
				m_title_bar_no = 2;
				m_title_font_no = 35;
				break;

			case 223:
				m_title_bar_no = 2;
				m_title_font_no = 35;
				break;

			case 202:
				m_title_bar_no = 2;
				break;

			case 230:
				m_title_bar_no = 2;
				m_title_font_no = 29;
				break;

			case 231:
				m_title_bar_no = 2;
				break;

			case 233:
				m_title_bar_no = 2;
				m_title_font_no = 33;
				break;

			case 234:
				m_title_bar_no = 2;
				m_title_font_no = 33;
				break;

			case 203:
				m_title_bar_no = 2;
				break;

			case 240:
				m_title_bar_no = 2;
				m_title_font_no = 29;
				break;

			case 241:
				m_title_bar_no = 2;
				break;

			case 243:
				m_title_bar_no = 2;
				m_title_font_no = 32;
				break;

			case 245:
				m_title_bar_no = 2;
				break;

			case 246:
				m_title_bar_no = 2;
				break;

			case 248:
				m_title_bar_no = 2;
				m_title_font_no = 32;
				break;

			case 204:
				m_title_bar_no = 2;
				break;

			case 260:
				m_title_bar_no = 2;
				m_title_font_no = 29;
				break;

			case 261:
				m_title_bar_no = 2;
				break;

			case 263:
				m_title_bar_no = 2;
				m_title_font_no = 34;
				break;

			case 264:
				m_title_bar_no = 2;
				m_title_font_no = 35;
				break;

			case 265:
				m_title_bar_no = 2;
				break;

			case 267:
				m_title_bar_no = 2;
				m_title_font_no = 34;
				break;

			case 205:
				m_title_bar_no = 2;
				break;

			case 280:
				m_title_bar_no = 2;
				m_title_font_no = 35;
				break;

			case 281:
				m_title_bar_no = 2;
				break;

			case 283:
				m_title_bar_no = 2;
				m_title_font_no = 38;
				break;

			case 206:
				m_title_bar_no = 2;
				break;

			case 290:
				m_title_bar_no = 2;
				m_title_font_no = 30;
				break;

			case 291:
				m_title_bar_no = 2;
				break;

			// Both result flows, 133 and 115, share bar 1 and font 23.
			case 133:
			case 115:
				m_title_bar_no = 1;
				m_title_font_no = 23;
				break;

			// The 400s use bar 4 and the 500s bar 5. Flow 462 reuses font 15, the same as flow 11,
			// and flow 3 uses bar 5 with font 55 like flow 514.
			case 402:
				m_title_bar_no = 4;
				m_title_font_no = 40;
				break;

			case 435:
				m_title_bar_no = 4;
				m_title_font_no = 41;
				break;

			case 501:
				m_title_bar_no = 5;
				m_title_font_no = 50;
				break;

			case 502:
				m_title_bar_no = 5;
				m_title_font_no = 51;
				break;

			case 503:
				m_title_bar_no = 5;
				m_title_font_no = 56;
				break;

			case 403:
				m_title_bar_no = 4;
				m_title_font_no = 42;
				break;

			case 441:
				m_title_bar_no = 4;
				m_title_font_no = 43;
				break;

			case 462:
				m_title_bar_no = 4;
				m_title_font_no = 15;
				break;

			case 504:
				m_title_bar_no = 5;
				m_title_font_no = 54;
				break;

			case 505:
				m_title_bar_no = 5;
				m_title_font_no = 62;
				break;

			case 506:
				m_title_bar_no = 5;
				m_title_font_no = 45;
				break;

			case 507:
				m_title_bar_no = 5;
				m_title_font_no = 44;
				break;

			case 350:
				m_title_bar_no = 3;
				m_title_font_no = 10;
				break;

			case 3:
				m_title_bar_no = 5;
				m_title_font_no = 55;
				break;

			case 461:
				m_title_bar_no = 4;
				m_title_font_no = 41;
				break;

			case 510:
				m_title_bar_no = 5;
				m_title_font_no = 53;
				break;

			case 511:
				m_title_bar_no = 5;
				m_title_font_no = 49;
				break;

			case 512:
				m_title_bar_no = 5;
				m_title_font_no = 53;
				break;

			case 513:
				m_title_bar_no = 5;
				m_title_font_no = 48;
				break;

			case 135:
				m_title_bar_no = 3;
				m_title_font_no = 10;
				break;

			case 514:
				m_title_bar_no = 5;
				m_title_font_no = 55;
				break;

			case 515:
				m_title_bar_no = 5;
				m_title_font_no = 15;
				break;

			case 517:
				m_title_bar_no = 5;
				m_title_font_no = 77;
				break;

			case 150:
				m_title_bar_no = 1;
				m_title_font_no = 18;
				break;

			case 151:
				m_title_bar_no = 1;
				m_title_font_no = 20;
				break;

			case 470:
				m_title_bar_no = 4;
				m_title_font_no = 69;
				break;

			case 471:
				m_title_bar_no = 4;
				m_title_font_no = 71;
				break;

			case 472:
				m_title_bar_no = 4;
				m_title_font_no = 70;
				break;

			case 473:
				m_title_bar_no = 4;
				m_title_font_no = 68;
				break;

			case 474:
				m_title_bar_no = 4;
				m_title_font_no = 37;
				break;

			case 152:
				m_title_bar_no = 1;
				m_title_font_no = 67;
				break;

			case 153:
				m_title_bar_no = 1;
				m_title_font_no = 67;
				break;

			case 518:
				m_title_bar_no = 5;
				m_title_font_no = 10;
				break;

			// The 161 to 178 run uses bar 1. Several of its members share a font, for example 184
			// for 168 to 171 and 14 for 161 and 162.
			case 161:
				m_title_bar_no = 1;
				m_title_font_no = 14;
				break;

			case 169:
				m_title_bar_no = 1;
				m_title_font_no = 184;
				break;

			case 170:
				m_title_bar_no = 1;
				m_title_font_no = 184;
				break;

			case 172:
				m_title_bar_no = 1;
				m_title_font_no = 181;
				break;

			case 174:
				m_title_bar_no = 1;
				m_title_font_no = 182;
				break;

			case 175:
				m_title_bar_no = 1;
				m_title_font_no = 180;
				break;

			case 162:
				m_title_bar_no = 1;
				m_title_font_no = 14;
				break;

			case 168:
			case 171:
				m_title_bar_no = 1;
				m_title_font_no = 184;
				break;

			case 226:
				m_title_bar_no = 2;
				m_title_font_no = 22;
				break;

			case 173:
				m_title_bar_no = 1;
				m_title_font_no = 183;
				break;

			case 164:
				m_title_bar_no = 1;
				m_title_font_no = 64;
				break;

			case 176:
				m_title_bar_no = 1;
				m_title_font_no = 78;
				break;

			case 177:
				m_title_bar_no = 1;
				m_title_font_no = 64;
				break;

			case 178:
				m_title_bar_no = 1;
				m_title_font_no = 39;
				break;

			// These twelve detail flows share bar 2 and font 37. SetDataStr gives the same flows,
			// plus 474, a nine-entry table whose back flow is the caller.
			case 224:
			case 225:
			case 232:
			case 242:
			case 244:
			case 247:
			case 262:
			case 266:
			case 282:
			case 292:
			case 508:
			case 509:
				m_title_bar_no = 2;
				m_title_font_no = 37;
				break;
				
			default:
				m_title_bar_no = 0;
				m_title_font_no = 0;
				break;
		}
	}

	
	
	
	
	
	/// <summary>
	/// Linear scan of all C_FLOW_MAX slots; the first slot holding flow_no wins. A number with no
	/// slot returns 0, which is flow 0's slot. Example: 460 is found at slot 104, and 9000 stops at
	/// 146 before reaching 147.
	/// </summary>
	int GetFlowTblNo(int flow_no)
	{
		int ret_no = 0;
		
		for(int i = 0; i < C_FLOW_MAX; i++)
		{
			if(m_flow_no[i] == flow_no)
			{
				ret_no = i;
				break;
			}
		}
		
		return ret_no;
	}

	/// <summary>
	/// Builds m_data_str for a flow and ends by writing it to the live script, so
	/// m_this_flow_script must already be set. Most tables share one layout: [0] is the flow
	/// number, [1] a back flow or -1, [2] how many target flow numbers follow from [3], and some
	/// cases add one trailing count. Most target lists begin with the six shared flows 10 to 15.
	/// </summary>
	void SetDataStr(int flow_no)
	{
		int tmp;
		
		switch(flow_no)
		{
			// Flows 0 to 5 have short tables with one or two targets: 0 leads to 1, 1 to 2, and 2
			// to 10 or 3. Flow 0 and flow 1 set [1] to -1, so they have no back flow.
			case 0:
				m_data_str = new string[4];
				
				tmp = 0;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";

				m_data_str[2] = "1";
				
				tmp = 1;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;

			case 1:
				m_data_str = new string[4];

				tmp = 1;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "1";
				
				tmp = 2;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;

			case 2:
				m_data_str = new string[5];

				tmp = 2;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "2";
				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 3;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				break;
				
			// Flow 3 names 2 as its back flow and 5 as its only target. Flow 4 names 5 as its back
			// flow and lists 10 and 5, and flow 5 names 3 and lists 4.
			case 3:
				m_data_str = new string[4];

				tmp = 3;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 2;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "1";
				
				tmp = 5;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
			case 4:
				m_data_str = new string[5];
				
				tmp = 4;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 5;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "2";
				

				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 5;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				break;
				
			case 5:
				m_data_str = new string[5];
				
				tmp = 5;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 3;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "1";
				
				tmp = 4;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
			// Flow 10 has the six shared targets and a back flow of 2. In tutorial mode it also
			// sets m_game_next to 11, the flow that Start returns to after a game.
			case 10:
				m_data_str = new string[9];
				
				tmp = 10;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 2;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();

				if(TortezaMenuData.TutorialFlg == true)
				{
					m_game_next = 11;
				}
				break;
				
			// Flow 11 has the largest table: the six shared targets plus 14 more, including 10000
			// at [9], which starts a game directly. [2] is 20 = 6 + 14, and the trailing "14" at
			// [23] counts the extra targets. It sets m_game_next to 133 for the return.
			case 11:
				m_data_str = new string[24];
				
				tmp = 11;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";
				
				m_data_str[2] = "20";
				

				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();

				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();

				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();

				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 10000;
				
				m_data_str[9] = string.Empty + tmp.ToString();


				tmp = 102;
				
				m_data_str[10] = string.Empty + tmp.ToString();


				tmp = 103;
				
				m_data_str[11] = string.Empty + tmp.ToString();

				
				
				tmp = 135;
				
				m_data_str[12] = string.Empty + tmp.ToString();

				
				
				tmp = 403;
				
				m_data_str[13] = string.Empty + tmp.ToString();

				

				tmp = 462;
				
				m_data_str[14] = string.Empty + tmp.ToString();

				tmp = 515;
				
				m_data_str[15] = string.Empty + tmp.ToString();

				tmp = 441;
				
				m_data_str[16] = string.Empty + tmp.ToString();
				
				tmp = 150;
				
				m_data_str[17] = string.Empty + tmp.ToString();
				
				
				tmp = 161;
				
				m_data_str[18] = string.Empty + tmp.ToString();
				
				tmp = 162;
				
				m_data_str[19] = string.Empty + tmp.ToString();
				
				tmp = 163;
				
				m_data_str[20] = string.Empty + tmp.ToString();
				
				tmp = 164;
				
				m_data_str[21] = string.Empty + tmp.ToString();
				
				tmp = 165;
				
				m_data_str[22] = string.Empty + tmp.ToString();

				m_data_str[23] = "14";
				
				m_game_next = 133;
				break;

			// Flows 161 to 165 share one table shape: no back flow, nine targets (the shared six
			// plus 11, 166 and 167), and a trailing "3" that counts the three extra targets.
			case 161:
				m_data_str = new string[13];
				
				tmp = 161;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";
				
				m_data_str[2] = "9";
				

				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				
				
				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				
				tmp = 166;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 167;
				
				m_data_str[11] = string.Empty + tmp.ToString();


				m_data_str[12] = "3";
				break;
				
			case 162:
				m_data_str = new string[13];
				
				tmp = 162;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "9";
				
				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				
				
				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				
				tmp = 166;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 167;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				

				m_data_str[12] = "3";
				break;
				
			case 163:
				m_data_str = new string[13];
				
				tmp = 163;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "9";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				tmp = 166;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 167;
				
				m_data_str[11] = string.Empty + tmp.ToString();

				
				m_data_str[12] = "3";
				break;
				
			case 164:
				m_data_str = new string[13];
				
				tmp = 164;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "9";
				
				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				
				
				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				
				tmp = 166;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 167;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				
				m_data_str[12] = "3";
				break;
				
			case 165:
				m_data_str = new string[13];
				
				tmp = 165;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "9";
				
				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				
				
				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				
				tmp = 166;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 167;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				
				m_data_str[12] = "3";
				break;
				
			// Flow 166 takes its back flow from m_old_flow_no and records whichever flow opened
			// it. For example, going from 163 to 166 gives [1] = "163", which turns the back flag
			// on.
			case 166:
				m_data_str = new string[9];
				
				tmp = 166;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			// Flow 167 also records its caller in [1] and adds 292 and 168 as targets, with a
			// trailing 2. Flow 168 names 167 as its back flow and lists only 292.
			case 167:
				m_data_str = new string[12];
				
				tmp = 167;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 292;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 168;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;
				
			case 168:
				m_data_str = new string[11];
				
				tmp = 168;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 167;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 292;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			// Flows 169, 170, 171 and 178 use the caller as back flow and list only the shared
			// six. Flows 172, 174 and 175 use fixed back flows of 161, 175 and 162.
			case 169:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 170:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

				
			case 171:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

			case 172:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 161;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

				
			case 174:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 175;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 176:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 176;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

			
			case 177:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 177;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 178:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 175:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 162;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

				
			// The 150 group forms a small chain. 150 has back flow 11 and lists 151 and 152, 152
			// lists 153, and each child names its parent as back flow.
			case 150:
				m_data_str = new string[12];
				
				tmp = 150;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 151;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 152;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;
				
			case 151:
				m_data_str = new string[9];
				
				tmp = 151;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 150;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

			case 152:
				m_data_str = new string[11];
				
				tmp = 152;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 150;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 153;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;

			case 153:
				m_data_str = new string[9];
				
				tmp = 153;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 152;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				
			// Flow 12 is the hub of the 2xx screens. It has twelve targets, the shared six plus
			// 201, 230, 240, 260, 280 and 290, and a trailing "6" for those six. It has no back
			// flow.
			case 12:
				m_data_str = new string[16];
				
				tmp = 12;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";
				
				m_data_str[2] = "12";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 201;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 230;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 240;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				tmp = 260;
				
				m_data_str[12] = string.Empty + tmp.ToString();

				tmp = 280;
				
				m_data_str[13] = string.Empty + tmp.ToString();

				tmp = 290;
				
				m_data_str[14] = string.Empty + tmp.ToString();
				
				
				m_data_str[15] = "6";
				break;
				
			// Flow 201 returns to 12 and lists 210, 222, 223 and 224, with a trailing 4. Flows 222
			// and 223 each name 201 as their back flow and list one detail flow, 224 or 225.
			case 201:
				m_data_str = new string[14];
				
				tmp = 201;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "10";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 210;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 222;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 223;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				tmp = 224;
				
				m_data_str[12] = string.Empty + tmp.ToString();
				
				m_data_str[13] = "4";
				break;
				
			case 222:
				m_data_str = new string[11];
				
				tmp = 222;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 201;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 224;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 223:
				m_data_str = new string[11];
				
				tmp = 223;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 201;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 225;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			// Generic detail table shared by the flows listed: the caller from m_old_flow_no as
			// back flow and only the shared six targets. Example: going from 201 to 224 gives [1]
			// = "201", so Update turns the back flag on.
			case 224:
			case 225:
			case 232:
			case 242:
			case 244:
			case 247:
			case 262:
			case 266:
			case 282:
			case 292:
			case 508:
			case 509:
			case 474:
				m_data_str = new string[9];
				
				tmp = flow_no;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			// Flow 210 returns to 201 and lists 504 and 10001 as extra targets. It also sets
			// m_game_next to 210, so returning from the model viewer lands back on 210.
			case 210:
				m_data_str = new string[12];
				
				tmp = 210;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 201;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 504;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 10001;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				
				m_game_next = 210;
				break;

			
			// Flows 216 and 217 return to 210. Each lists one detail flow, 220 or 221, plus 210
			// itself. Flows 220 and 221 name 216 and 217 as their back flows.
			case 216:
				m_data_str = new string[12];
				
				tmp = 216;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 210;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 220;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 210;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;

			case 217:
				m_data_str = new string[12];
				
				tmp = 217;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 210;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 221;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 210;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
			// Flows 218 and 219 return to 210 and list only 210 beyond the shared six.
			case 218:
				m_data_str = new string[11];
				
				tmp = 218;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 210;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 210;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				


			case 219:
				m_data_str = new string[11];

				tmp = 219;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 210;

				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;

				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 11;

				m_data_str[4] = string.Empty + tmp.ToString();

				tmp = 12;

				m_data_str[5] = string.Empty + tmp.ToString();

				tmp = 13;

				m_data_str[6] = string.Empty + tmp.ToString();

				tmp = 14;

				m_data_str[7] = string.Empty + tmp.ToString();

				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 210;

				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 220:
				m_data_str = new string[9];
				
				tmp = 220;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 216;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 221:
				m_data_str = new string[9];
				
				tmp = 221;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 217;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

			// Each of 202 to 206 returns to 12 and lists exactly one next flow: 230, 240, 260, 280
			// or 290.
			case 202:
				m_data_str = new string[11];
				
				tmp = 202;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 230;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;

			// Flows 230 and 231 list 232 and 233. Flow 233 lists 234 and 232, and 234 lists only
			// 233, with [1] = -1 so it has no back flow.
			case 230:
				m_data_str = new string[12];
				
				tmp = 230;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 232;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 233;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;
				
			case 231:
				m_data_str = new string[12];

				tmp = 231;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 230;

				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "8";


				tmp = 10;

				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 11;

				m_data_str[4] = string.Empty + tmp.ToString();

				tmp = 12;

				m_data_str[5] = string.Empty + tmp.ToString();

				tmp = 13;

				m_data_str[6] = string.Empty + tmp.ToString();

				tmp = 14;

				m_data_str[7] = string.Empty + tmp.ToString();

				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 232;

				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 233;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
			case 233:
				m_data_str = new string[12];
				
				tmp = 233;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 230;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 234;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 232;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;
				
			case 234:
				m_data_str = new string[11];
				
				tmp = 234;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 233;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			case 203:
				m_data_str = new string[11];
				
				tmp = 203;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 240;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			// The 24x chain follows the same pattern. 240 and 241 lead to 242 and 243. 243 leads
			// to 244, 245 and 248 with a trailing 3. 245 and 246 lead to 247 and 248. 248 lists
			// only 243 and has [1] = -1.
			case 240:
				m_data_str = new string[12];
				
				tmp = 240;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 242;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 243;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;

			case 241:
				m_data_str = new string[12];
				
				tmp = 241;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 240;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 242;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 243;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;
				
			// Flows 226 and 173 take their back flow from the caller and list only the shared six.
			case 226:
				m_data_str = new string[9];
				
				tmp = 226;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

			case 173:
				m_data_str = new string[9];
				
				tmp = 173;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

			case 243:
				m_data_str = new string[13];
				
				tmp = 243;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 240;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "9";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 244;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 245;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 248;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				m_data_str[12] = "3";
				break;

			case 245:
				m_data_str = new string[12];
				
				tmp = 245;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 243;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 247;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 248;				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
			case 246:
				m_data_str = new string[12];

				tmp = 246;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 245;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "8";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();

				tmp = 247;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 248;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
			case 248:
				m_data_str = new string[11];
				
				tmp = 248;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 243;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			case 204:
				m_data_str = new string[11];
				
				tmp = 204;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 260;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			// In the 26x chain, 260 and 261 lead to 262 and 263, 263 leads to 264 and 262, and 264
			// and 265 lead to 266 and 267. Flow 267 lists only 263 and has no back flow.
			case 260:
				m_data_str = new string[12];
				
				tmp = 260;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 262;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 263;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;

				
				case 261:
				m_data_str = new string[12];
				
				tmp = 261;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 260;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 262;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 263;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
				case 263:
				m_data_str = new string[12];

				tmp = 263;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 260;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 264;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 262;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				
				m_data_str[11] = "1";
				break;
				
				case 264:
				m_data_str = new string[12];
				
				tmp = 264;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 263;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 266;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 267;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;

				
				case 265:
				m_data_str = new string[12];
				
				tmp = 265;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 264;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 266;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 267;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
				case 267:
				m_data_str = new string[11];

				tmp = 267;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 263;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
			case 205:
				m_data_str = new string[11];
				
				tmp = 205;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 280;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
				// In the 28x chain, 280 leads to 282 and 283, and 281 leads to 283. Flow 283
				// builds [1] from -1, so it has no back flow, and lists 280.
				case 280:
				m_data_str = new string[12];
				
				tmp = 280;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 282;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 283;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
				case 281:
				m_data_str = new string[11];

				tmp = 281;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 280;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 283;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
				case 283:
				m_data_str = new string[11];

				tmp = 283;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = -1;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 280;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
			case 206:
				m_data_str = new string[11];
				
				tmp = 206;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 290;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			// In the 29x chain, 290 returns to 12 and leads to 292 and 291. Flow 291 names 290
			// both as back flow and as its only extra target.
			case 290:
				m_data_str = new string[12];
				
				tmp = 290;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 292;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 291;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
				case 291:
				m_data_str = new string[11];

				tmp = 291;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 290;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 290;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
			// Flow 13 has no back flow and lists 350 as its only extra target. Flow 350 names 13
			// as its back flow.
			case 13:
				m_data_str = new string[11];
				
				tmp = 13;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";
				
				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 350;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			// Flow 14 lists 402 twice, then 462 and 403, with a trailing 4. All three of those
			// flows name 14 as their back flow in their own tables.
			case 14:
				m_data_str = new string[14];
				
				tmp = 14;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "10";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 402;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 402;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				tmp = 462;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				tmp = 403;
				
				m_data_str[12] = string.Empty + tmp.ToString();
				
				
				m_data_str[13] = "4";
				break;

			// Flow 462 writes [1] as "14" directly. In tutorial mode it also sets m_game_next to
			// 11, the same return point that flow 10 uses.
			case 462:
				m_data_str = new string[11];

				tmp = 462;

				m_data_str[0] = string.Empty + tmp.ToString();


				m_data_str[1] = 14.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();


				m_data_str[10] = "1";

				if(TortezaMenuData.TutorialFlg == true)
				{
					m_game_next = 11;
				}
				break;
				
			// Flow 402 returns to 14 and lists six extra targets: 434, 441, 403, 460, 470 and 471.
			// Flows 434 and 460 have four-entry tables that lead on to 435 and 461.
			case 402:
				m_data_str = new string[16];
				
				tmp = 402;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "12";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 434;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 441;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				tmp = 403;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				tmp = 460;
				
				m_data_str[12] = string.Empty + tmp.ToString();

				tmp = 470;
				
				m_data_str[13] = string.Empty + tmp.ToString();

				tmp = 471;
				
				m_data_str[14] = string.Empty + tmp.ToString();
				
				
				m_data_str[15] = "6";
				break;
				
				// Flow 435 has no back flow and lists 402 and 292. Flow 461 also has no back flow
				// and lists only 402.
				case 435:
				m_data_str = new string[12];

				tmp = 435;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";


				m_data_str[2] = "8";

				
				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 402;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 292;
				
				m_data_str[10] = string.Empty + tmp.ToString();


				m_data_str[11] = "2";
				break;
				
				
			case 461:
				m_data_str = new string[11];

				tmp = 461;

				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 402;
				
				m_data_str[9] = string.Empty + tmp.ToString();


				m_data_str[10] = "1";
				break;
				
				
				// In the 47x chain, 470 leads to 474 and 471 leads to 472 and 473. Flows 472 and
				// 473 name 471 as back flow, and 474 uses the generic detail table.
				case 470:
				m_data_str = new string[11];

				tmp = 470;

				m_data_str[0] = string.Empty + tmp.ToString();


				tmp = 402;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 474;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
				case 471:
				m_data_str = new string[12];

				tmp = 471;

				m_data_str[0] = string.Empty + tmp.ToString();


				tmp = 402;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "8";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 472;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 473;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
				case 472:
				m_data_str = new string[9];

				tmp = 472;

				m_data_str[0] = string.Empty + tmp.ToString();


				tmp = 471;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				break;
				
				case 473:
				m_data_str = new string[9];

				tmp = 473;

				m_data_str[0] = string.Empty + tmp.ToString();


				tmp = 471;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			// Flow 403 returns to 14 and lists 441 and then 403 three times, with a trailing 4.
			// Flow 441 names 403 as its back flow.
			case 403:
				m_data_str = new string[14];
				
				tmp = 403;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "10";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 441;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 403;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				tmp = 403;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				tmp = 403;
				
				m_data_str[12] = string.Empty + tmp.ToString();
				
				
				m_data_str[13] = "4";
				break;
				
			
				case 441:
				m_data_str = new string[9];

				tmp = 441;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 403;

				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			// Flow 15 has eleven extra targets ([2] = 17 = 6 + 11, trailing "11"). Among them is
			// flow 2, which makes a pre-menu flow reachable from this menu.
			case 15:
				m_data_str = new string[21];
				
				tmp = 15;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";
				
				m_data_str[2] = "17";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 501;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 503;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				tmp = 504;
				
				m_data_str[11] = string.Empty + tmp.ToString();

				tmp = 505;
				
				m_data_str[12] = string.Empty + tmp.ToString();

				tmp = 2;
				
				m_data_str[13] = string.Empty + tmp.ToString();

				tmp = 510;
				
				m_data_str[14] = string.Empty + tmp.ToString();

				tmp = 513;
				
				m_data_str[15] = string.Empty + tmp.ToString();

				tmp = 514;
				
				m_data_str[16] = string.Empty + tmp.ToString();

				tmp = 515;
				
				m_data_str[17] = string.Empty + tmp.ToString();
				
				tmp = 517;
				
				m_data_str[18] = string.Empty + tmp.ToString();
				
				
				tmp = 518;
				
				m_data_str[19] = string.Empty + tmp.ToString();
				
				m_data_str[20] = "11";
				break;
				
			// Flows 514, 513, 517 and 518 return to 15 with only the shared six. Flow 510 lists
			// 511 and 512, and 512 lists 516, each child naming its parent as back flow.
			case 514:
				m_data_str = new string[9];
				
				tmp = 514;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 510:
				m_data_str = new string[12];
				
				tmp = 510;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 511;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 512;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;

				
				case 511:
				m_data_str = new string[9];

				tmp = 511;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 510;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				case 512:
				m_data_str = new string[11];

				tmp = 512;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 510;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 516;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
				case 516:
				m_data_str = new string[9];

				tmp = 516;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 512;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				case 513:
				m_data_str = new string[9];

				tmp = 513;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";
				
				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				
			// Flow 501 leads to 502. Flows 503, 505 and 515 return to 15, 505 lists 506 and 507,
			// and those two lead on to 508 and 509.
			case 501:
				m_data_str = new string[11];
				
				tmp = 501;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 502;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;

			case 502:
				m_data_str = new string[9];
				
				tmp = 502;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 501;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				
				
				
				case 503:
				m_data_str = new string[9];

				tmp = 503;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			// Flow 504 takes its back flow from the caller and names 210 as its next flow. Both 15
			// and 210 list 504, so [1] holds whichever of them opened it.
			case 504:
				m_data_str = new string[11];
				
				tmp = 504;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = m_old_flow_no;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 210;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;

			case 505:
				m_data_str = new string[12];
				
				tmp = 505;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 506;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 507;
				
				m_data_str[10] = string.Empty + tmp.ToString();

				m_data_str[11] = "2";
				break;
				
				case 506:
				m_data_str = new string[11];

				tmp = 506;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 505;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 508;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
				case 507:
				m_data_str = new string[11];

				tmp = 507;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 505;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 509;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
			// Flow 515 returns to 15 and names 11 as its single extra target.
			case 515:
				m_data_str = new string[11];
				
				tmp = 515;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 11;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				m_data_str[10] = "1";
				break;
				
			case 517:
				m_data_str = new string[9];
				
				tmp = 517;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;

				case 518:
				m_data_str = new string[9];

				tmp = 518;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				
			// Flow 101 starts the 11x chain, 110, 111, 112, 113, 114. Each step names the previous
			// one as back flow and the next as its only extra target. Flow 101 itself returns to
			// 11 and also lists 120.
			case 101:
				m_data_str = new string[12];
				
				tmp = 101;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 11;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 110;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 120;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;

			case 110:
				m_data_str = new string[11];
				
				tmp = 110;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 101;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 111;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 111:
				m_data_str = new string[11];
				
				tmp = 111;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 110;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 112;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 112:
				m_data_str = new string[11];
				
				tmp = 112;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 111;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 113;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;

			case 113:
				m_data_str = new string[11];
				
				tmp = 113;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 112;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 114;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;

			// Flow 114 leads to 118 and sets m_game_next to 115, which is the return point Update
			// stores when the game starts.
			case 114:
				m_data_str = new string[11];
				
				tmp = 114;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 113;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 118;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";

				m_game_next = 115;
				break;

			// Flows 118, 140, 115, 141, 116 and 117 use short tables without the shared six. 118
			// leads to 140 or back to 114, and 140 leads to 10000, the game. After the game, 115
			// leads to 141, 141 to 116, and 116 to 110 or 117.
			case 118:
				m_data_str = new string[6];
				
				tmp = 118;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "2";


				tmp = 140;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 114;
				
				m_data_str[4] = string.Empty + tmp.ToString();


				m_data_str[5] = "2";
				break;

				
				case 140:
				m_data_str = new string[6];

				tmp = 140;

				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "1";


				tmp = 10000;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
				
			case 115:
				m_data_str = new string[4];
				
				tmp = 115;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "1";


				tmp = 141;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
			case 141:
				m_data_str = new string[4];

				tmp = 141;

				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "1";


				tmp = 116;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
			case 116:
				m_data_str = new string[6];
				
				tmp = 116;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "2";


				tmp = 110;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 117;
				
				m_data_str[4] = string.Empty + tmp.ToString();


				m_data_str[5] = "2";
				break;
				
			case 117:
				m_data_str = new string[6];
				
				tmp = 117;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "2";


				tmp = 110;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 111;
				
				m_data_str[4] = string.Empty + tmp.ToString();


				m_data_str[5] = "2";
				break;
				
				
			// Flow 102 starts the 13x chain and lists 130 and 122. From there 130 leads to 131,
			// 131 to 132, 132 to 134, 134 to 142, and 142 to 10000. Flow 132 sets m_game_next to
			// 133, so the game returns to that result flow.
			case 102:
				m_data_str = new string[12];
				
				tmp = 101;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 11;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "8";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 130;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				tmp = 122;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				m_data_str[11] = "2";
				break;
				
			case 130:
				m_data_str = new string[11];
				
				tmp = 130;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 102;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 131;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 131:
				m_data_str = new string[11];
				
				tmp = 131;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 130;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 132;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 132:
				m_data_str = new string[11];
				
				tmp = 132;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 130;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 134;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";

				m_game_next = 133;
				break;

			case 134:
				m_data_str = new string[6];
				
				tmp = 134;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "2";


				tmp = 142;
				
				m_data_str[3] = string.Empty + tmp.ToString();

				tmp = 132;
				
				m_data_str[4] = string.Empty + tmp.ToString();


				m_data_str[5] = "2";
				break;

				
				case 142:
				m_data_str = new string[6];

				tmp = 142;

				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "1";


				tmp = 10000;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
				
			case 133:
				m_data_str = new string[4];
				
				tmp = 133;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "1";


				// The result screen's only target comes from TortezaMenuData, so it depends on where
				// the result was reached from.
				tmp = TortezaMenuData.GetResultBackFlowNo();
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;

				
				// Flow 143 has a single target, 130, and no back flow.
				case 143:
				m_data_str = new string[4];
				
				tmp = 143;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "1";


				tmp = 130;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
				
			// Flows 103 and 135 both return to 11 with only the shared six targets.
			case 103:
				m_data_str = new string[9];

				tmp = 103;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 11;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				
			// Flows 120 and 121 form a parent and child pair, as do 122 and 123. In each pair the
			// child names its parent as back flow.
			case 120:
				m_data_str = new string[11];
				
				tmp = 120;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 101;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "7";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				

				tmp = 121;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				m_data_str[10] = "1";
				break;
				
			case 121:
				m_data_str = new string[9];

				tmp = 121;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 120;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;

				
				case 122:
				m_data_str = new string[11];

				tmp = 122;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 102;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "7";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();


				tmp = 123;
				
				m_data_str[9] = string.Empty + tmp.ToString();

				
				m_data_str[10] = "1";
				break;
				
				case 123:
				m_data_str = new string[9];

				tmp = 123;

				m_data_str[0] = string.Empty + tmp.ToString();

				tmp = 122;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				m_data_str[2] = "6";


				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;

				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
				
			// Table for flow 10000, whose only target is m_game_next, the same value Update stores
			// as the game-back flow.
			case 10000:
				m_data_str = new string[4];
				
				tmp = 10000;
				
				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";
				
				m_data_str[2] = "1";


				tmp = m_game_next;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
				
			case 434:
				m_data_str = new string[4];

				tmp = 434;

				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "1";


				tmp = 435;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
			case 460:
				m_data_str = new string[4];

				tmp = 460;

				m_data_str[0] = string.Empty + tmp.ToString();

				m_data_str[1] = "-1";

				m_data_str[2] = "1";


				tmp = 461;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				break;
				
				
			// Flow 9000 names 15 as its back flow and lists 10 to 15 twice, giving twelve targets
			// and a trailing 6.
			case 9000:
				m_data_str = new string[16];
				
				tmp = 9000;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[1] = string.Empty + tmp.ToString();
				
				m_data_str[2] = "12";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();

				
				tmp = 10;
				
				m_data_str[9] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[10] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[11] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[12] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[13] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[14] = string.Empty + tmp.ToString();
				
				
				m_data_str[15] = "6";
				break;

				
			case 350:
				m_data_str = new string[9];
				
				tmp = 350;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				
			case 135:
				m_data_str = new string[9];
				
				tmp = 135;
				
				m_data_str[0] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[1] = string.Empty + tmp.ToString();

				
				m_data_str[2] = "6";

				
				tmp = 10;
				
				m_data_str[3] = string.Empty + tmp.ToString();
				
				tmp = 11;
				
				m_data_str[4] = string.Empty + tmp.ToString();
				
				tmp = 12;
				
				m_data_str[5] = string.Empty + tmp.ToString();
				
				tmp = 13;
				
				m_data_str[6] = string.Empty + tmp.ToString();
				
				tmp = 14;
				
				m_data_str[7] = string.Empty + tmp.ToString();
				
				tmp = 15;
				
				m_data_str[8] = string.Empty + tmp.ToString();
				break;
				

  			// Flows with no case get a four-entry table: [0] = "0", [1] = "-1", and [2] = "0", so
  			// no targets are listed.
  			default:
				m_data_str = new string[4];
				
				m_data_str[0] = "0";
				
				m_data_str[1] = "-1";
				
				m_data_str[2] = "0";
				
				m_data_str[3] = "0";
				break;
		}


		// During an event (EventTopFlowNo > 0 and NotEventEndFlg), [4] is replaced with the
		// event's top flow. Only tables with at least eight entries change; in the common layout
		// [4] holds 11, the second shared target. Flow 12's "11" becomes the event number, while
		// flow 0's four-entry table is untouched.
		if(TortezaMenuData.EventTopFlowNo > 0 && TortezaMenuData.NotEventEndFlg == true)
		{
			if(m_data_str != null && m_data_str.Length >= 8)
			{
				tmp = TortezaMenuData.EventTopFlowNo;

				m_data_str[4] = string.Empty + tmp.ToString();

				Debug.Log("change str:" + tmp);
			}
		}


		// The table is handed over after the event override, so the flow receives the final
		// version.
		m_this_flow_script.DataStrTbl = m_data_str;
	}

	string GetFlowName(int flow_no)
	{
		string	name;
		
		switch(flow_no)
		{
			case 0:
				name = string.Empty;
				break;
				
			case 1:
				name = string.Empty;
				break;
				
			case 2:
				name = string.Empty;
				break;
				
			case 10:
				name = string.Empty;
				break;
				
			case 11:
				name = @"Live";
				break;
				
			case 12:
				name = string.Empty;
				break;

			case 13:
				name = @"Fanmap";
				break;
				
			case 14:
				name = @"Shop";
				break;
				
			case 15:
				name = @"Ext";
				break;
				
			case 101:
				name = @"全国ライブ";
				break;
				
			case 102:
				name = @"ライブ体験";
				break;
				
			case 103:
				name = @"イベント";
				break;
			
				
			case 120:
				name = @"メンバーミッション";
				break;
				
			case 121:
				name = @"メンバー一覧";
				break;
			
			case 122:
				name = @"メンバーミッション";
				break;
				
			case 123:
				name = @"メンバー一覧";
				break;
			
			case 110:
				name = @"Stage Select";
				break;
				
			case 111:
				name = @"Mission Select";
				break;
				
			case 112:
				name = @"Music Select";
				break;
				
			case 130:
				name = @"Music Select";
				break;
				
			case 113:
				name = @"Movie Select";
				break;
				
			case 131:
				name = @"Movie Select";
				break;
				
			case 114:
				name = @"Difficulty Select";
				break;
				
			case 132:
				name = @"Difficulty Select";
				break;
				
			case 115:
				name = @"Result";
				break;
				
			case 133:
				name = @"Result";
				break;
				
			case 116:
				name = @"Sister City";
				break;
				
			case 117:
				name = @"Mission Complete";
				break;

			case 118:
				name = @"Stamina Check";
				break;
				
			case 134:
				name = @"Stamina Check";
				break;

				
			case 140:
				name = @"スタミナ消費";
				break;
				
			case 142:
				name = @"スタミナ消費";
				break;
				
			case 141:
				name = @"レコード記録";
				break;
				
			case 143:
				name = @"レコード記録";
				break;
				
			case 434:
				name = @"gacha";
				break;
				
			case 201:
				name = string.Empty;
				break;
				
			case 222:
				name = string.Empty;
				break;
				
			case 223:
				name = string.Empty;
				break;
				
			case 224:
			case 225:
			case 232:
			case 242:
			case 244:
			case 247:
			case 262:
			case 266:
			case 282:
			case 292:
				name = string.Empty;
				break;
				
				case 202:
				name = @"強化特訓画面";
				break;
				
				case 230:
				case 240:
				case 260:
				name = string.Empty;
				break;
				
				case 231:
				case 241:
				case 246:
				case 261:
				case 265:
				case 281:
				case 291:
				name = @"選択確認画面";
				break;
				
				case 233:
				case 243:
				case 263:
				name = @"強化画面";
				break;
				
				case 234:
				name = @"LVUP演出画面";
				break;
				
				case 203:
				name = @"特技特訓画面";
				break;
				
				case 245:
				case 264:
				name = string.Empty;
				break;
				
				case 248:
				name = @"スキルUP演出画面";
				break;
				
				case 204:
				name = @"限界突破猛特訓画面";
				break;
				
				case 267:
				name = @"限界突破演出画面";
				break;
				
				case 205:
				name = @"スター魂に変換画面";
				break;
				
				case 280:
				name = string.Empty;
				break;
				
				case 283:
				name = @"スター魂化画面";
				break;
				
				case 206:
				name = string.Empty;
				break;
				
				case 290:
				name = string.Empty;
				break;
				
			case 210:
				name = @"アバター変更画面";
				break;
				
			case 216:
				name = @"ヘッド一覧画面";
				break;
				
			case 217:
				name = @"ボディ一覧画面";
				break;
				
			case 218:
				name = @"持ち物一覧画面";
				break;
				
			case 219:
				name = @"背景一覧画面";
				break;
				
			case 220:
				name = @"ヘッド詳細画面";
				break;
				
			case 221:
				name = @"ボディ詳細画面";
				break;

			case 10000:
				name = @"Game";
				break;

				
			default:
				name = @"none";
				break;
		}
		
		return name;
	}

	/// <summary>
	/// Connects the newly created m_this_flow_obj to the shared scene objects and services, then
	/// calls Init last, after every setter has run. Callers set m_this_flow_no and m_old_flow_no
	/// beforehand, because SetDataStr and the wipe lookup read them.
	/// </summary>
	protected void InitThisFlow()
	{
		// Throws below if the object has no TortezaFlowBase component.
		m_this_flow_script = m_this_flow_obj.GetComponent<TortezaFlowBase>();
		
		m_this_flow_script.TargetCam = m_tar_cam;
		
		m_this_flow_script.SetMainMenu(m_main_menu);
		
		// SetDataStr needs m_this_flow_script from the lookup above, because it ends by writing
		// DataStrTbl to it.
		SetDataStr(m_this_flow_no);
		
		m_this_flow_script.SetCanvasObj(m_canvas);
		
		m_this_flow_script.SetSubCanvasObj(m_sub_canvas);
		
		m_this_flow_script.SetConnect(m_connect);
		
		m_this_flow_script.SetModelManager(m_model_manager);
		
		m_this_flow_script.SetAudioManager(m_audio_manager);
		
		m_this_flow_script.SetAudioClipTbl(m_audio_clip_tbl);

		m_this_flow_script.SetWipeManager(m_wipe_manager);

		m_this_flow_script.SetPushNotifyManager(m_push_notify_manager);

		m_this_flow_script.SetCardListBuffer(m_card_list_buffer);
		m_this_flow_script.SetCardListLoader(m_card_list_loader);
		
		m_this_flow_script.SetAvatarCardListBuffer(m_avatar_card_list_buffer);
		m_this_flow_script.SetAvatarCardListLoader(m_avatar_card_list_loader);

		// Wipe-in switch by slot: flows 0 and 5 turn it off, and every other flow turns it on. The
		// wipe is also moved back to its default position for each new flow.
		int no = GetFlowTblNo(m_this_flow_no);
		
		m_wipe_manager.SetWipeInEnable(m_wipe_flg_tbl[no]);
		
		m_wipe_manager.SetPos(m_wipe_manager.GetDefPos());

		m_this_flow_script.Init();
	}

	/// <summary>
	/// Loads the four shared lists from bundles, one per call. Each list is skipped when
	/// TortezaCardListAsset already holds it. Runs every Update while m_common_tex_flg is set.
	/// </summary>
	void CommonTexLoad()
	{
		string[] path_tbl = new string[4];
		GameObject tmp_obj;
		TortezaCardList tmp_card_list = null;
		int i;
		
		bool req_flg = false;

		path_tbl[0] = "card_list.unity3d";
		path_tbl[1] = "ava_card_list.unity3d";
		path_tbl[2] = "music_title_list.unity3d";
		path_tbl[3] = "CongnomenList.unity3d";

		if(m_tex_load_flow_no == 0)
		{
			for(i = m_tex_load_no; i < 4; i++)
			{
				if(i == 0)
				{
					tmp_card_list = TortezaCardListAsset.GetCardList();
				}
				else if(i == 1)
				{
					tmp_card_list = TortezaCardListAsset.GetAvatarCardList();
				}
				else if(i == 2)
				{
					tmp_card_list = TortezaCardListAsset.GetMusicTitleList();
				}
				else if(i == 3)
				{
					tmp_card_list = TortezaCardListAsset.GetCongnomenList();
				}

				if(tmp_card_list == null)
				{
					req_flg = true;
					m_tex_load_no = i;

					break;
				}
			}

			if(req_flg == false)
			{
				m_tex_load_flow_no = 2;

				m_common_tex_flg = false;
				
				TortezaMenuData.CommonTexReqFlg = false;
				
				return;
			}

			Debug.Log("m_tex_load_no = " + m_tex_load_no);
			
			m_tex_asset_loader.FileName = path_tbl[m_tex_load_no];
			m_tex_asset_loader.LocalLoadBundle();

			m_tex_load_flow_no = 1;
		}
		else if(m_tex_load_flow_no == 1)
		{
			if(m_tex_asset_loader.GetLoadComp() == true)
			{
				// The object must carry TortezaCardList, or tmp_card_list is null and the Set call
				// stores null.
				tmp_obj = m_tex_asset_loader.CreateAssetBundleData(false);
				
				tmp_card_list = tmp_obj.GetComponent<TortezaCardList>() as TortezaCardList;

				if(m_tex_load_no == 0)
				{
					TortezaCardListAsset.SetCardList(tmp_card_list);
				}
				else if(m_tex_load_no == 1)
				{
					TortezaCardListAsset.SetAvatarCardList(tmp_card_list);
				}
				else if(m_tex_load_no == 2)
				{
					TortezaCardListAsset.SetMusicTitleList(tmp_card_list);
				}
				else if(m_tex_load_no == 3)
				{
					TortezaCardListAsset.SetCongnomenList(tmp_card_list);
				}

				m_tex_load_no++;
				
				if(m_tex_load_no > 3)
				{
					m_tex_load_flow_no = 2;

					m_common_tex_flg = false;
					
					TortezaMenuData.CommonTexReqFlg = false;
				}
				else
				{
					m_tex_load_flow_no = 0;
				}
			}
		}
	}

	/// <summary>
	/// Sets up the card and avatar image buffers and registers them with TortezaCardListAsset. It
	/// only acts when TortezaMenuData.UserEnable is true. Start calls it last, and being public it
	/// can be called again once user data is available.
	/// </summary>
	public
	void CardBufferInit()
	{
		if(TortezaMenuData.UserEnable == true)
		{
			Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ CardBufferInit()");
			
			List<int> not_remove_id = new List<int>();

			// The card buffer is initialised with 5 where the avatar buffer below uses -1; the
			// other arguments are the same.
			m_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", 5, TortezaCardList.eType.card);
			m_card_list_buffer.SetAssetLoader(m_card_list_loader);
			
			TortezaDeck deck_tmp;
			TortezaCard card_tmp;
			
			// Collects the distinct card ids from decks 0 to 5 into a keep list. Entries of 0 are
			// skipped, and a card that resolves to the same CardID in several decks is added only
			// once.
			for(int i = 0; i < 6; i++)
			{
				if(TortezaMenuData.UserEnable == true)
				{
					deck_tmp = TortezaMenuData.GetDeckDic(i);
					
					for(int j = 0; j < deck_tmp.IdTbl.Length; j++)
					{
						if(deck_tmp.IdTbl[j] != 0)
						{
							card_tmp = TortezaMenuData.GetCardInId(deck_tmp.IdTbl[j]);
							
							if(not_remove_id.Contains(card_tmp.CardID) == false)
							{
								not_remove_id.Add(card_tmp.CardID);
							}
						}
					}
				}
				else
				{
					not_remove_id.Add(i + 1);
				}
			}
			
			// In tutorial mode, six fixed ids from 133 to 138 are added to the keep list as well.
			if(TortezaMenuData.TutorialFlg == true)
			{
				not_remove_id.Add(133);
				not_remove_id.Add(134);
				not_remove_id.Add(135);
				not_remove_id.Add(136);
				not_remove_id.Add(137);
				not_remove_id.Add(138);
			}
			
			// The keep list is passed as an array, and TortezaCardListAsset then serves this
			// buffer as the card list.
			m_card_list_buffer.SetNotRemoveId(not_remove_id.ToArray());
			
			TortezaCardListAsset.SetCardList(m_card_list_buffer);



			// The avatar buffer is set up the same way but gets no keep list before
			// TortezaCardListAsset starts serving it.
			m_avatar_card_list_buffer.Init(100, ".jpg", string.Empty, "_half", -1, TortezaCardList.eType.avatar);
			m_avatar_card_list_buffer.SetAssetLoader(m_avatar_card_list_loader);
			
			TortezaCardListAsset.SetAvatarCardList(m_avatar_card_list_buffer);
		}
	}
}
