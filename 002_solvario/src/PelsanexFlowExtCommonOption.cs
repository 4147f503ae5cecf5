/*
 * Runs the common options screen. Four drag sliders set BGM, music, SE and voice volume, and three
 * button groups set the notice, stamina and blog choices. Init builds the info buttons from a
 * prefab and splits them into groups, then loads the saved options into the sliders and
 * selections. The screen does not open until the leader's test voice has loaded or 5 seconds have
 * passed, and the voice loading is stepped once per frame by VoiceLoadCalc. Every change is saved
 * with SetOptionData. A change to the notice or blog setting is also sent to the server, and Calc
 * waits for the reply before it handles any more input.
 */
using UnityEngine;
using prironor.ui;

public class PelsanexFlowExtCommonOption : TortezaFlowBase {

	private enum eBtnID{
		eBtn01Bgm,
		eBtn02Music,
		eBtn03Se,
		eBtn04Voice,
		eBtnMax,
	}

	/// <summary>
	/// Sprite indices for the button faces; the order must match the sprite lists, because values
	/// are cast to int for SetSprite.
	/// </summary>
	private enum eBtnTexID{
		On,
		Off,
		All,
		Oshi,
		x1,
		x15,
		x2,
		Pattern1,
		Pattern2,
		Pattern3,
		Default,

		Left,
		Invisible,

		LeftUnder,
		Sound,
		Mute,

		RightToLeft,
		LeftToRight,
		Custom,
		Reset,

		Visible,

		Pattern4,
		Pattern5,

		Max,
	};

	private enum eBtnGroup{
		info_news,
		info_stamina,
		info_blog,
		Max,
	}

	private enum eSelectConfig{
		Gage,
		News,
		Recover,
		Blog,
		Max,
	}

	private const int C_BUTTON_NUM = 4;

	public CguiBase m_in_out;
	public GameObject[] m_obj_tbl;
	public TortezaSpriteChangeList[] m_sprite_tbl;
	public float m_bar_harf;
	public Transform[] m_gage_tbl;
	public GameObject m_scroll_bar_obj;
	public GameObject m_btn_pre;
	public GameObject[] m_group_btn_parent_tbl;

	public TortezaAssetLoader m_voice_asset_loader;

	private CguiBtnBase[] m_btn_tbl;
	private BelvevexUIButtonAdvanced[] m_ui_btn_tbl;
	private TortezaSpriteChangeList[] m_change_sprite_tbl;

	protected int[] m_next_tbl;

	private float[] m_vol_tbl;

	private bool m_response_flg;
	private int m_response_type;

	/// <summary>
	/// The last selections the server accepted. SetOptionData compares against these to decide what
	/// to send.
	/// </summary>
	private int[] m_old_select_tbl;

	protected LanrarelButtonEffect[] m_btn_ef_tbl;

	private	GameObject[] m_info_btn_tbl;
	private	int[] m_btn_cnt_tbl;
	private	CguiBtnBase[] m_info_btn_base_tbl;
	private	BelvevexUIButtonAdvanced[] m_ui_info_btn_tbl;
	private	TortezaSpriteChangeList[] m_info_btn_sprite_tbl;
	private LanrarelBtnGroup[] m_btn_group_tbl;


	/// <summary>
	/// Only element 0 is used; it holds the eBtnID of the slider being dragged.
	/// </summary>
	protected int[] m_select_confg_id;

	protected bool m_gage_scroll;
	/// <summary>
	/// World-space pointer positions. The gap between the last and current frame moves the slider
	/// knob.
	/// </summary>
	protected Vector2 m_start_pos;
	protected Vector2 m_end_pos;
	protected float m_pos_sub;
	private	int[] m_select_tbl;
	private int m_leader_no;
	private	TortezaAudioClip m_voice_test_clip;
	private	bool m_voice_load_comp;
	private	int m_voice_calc_flow;
	private float m_timer;

	/// <summary>
	/// States for VoiceLoadCalc; Init starts it at check.
	/// </summary>
	private enum eLoadCalcFlow{
		wait,
		check,
		dl_init,
		dl_wait,
		local_dl_init,
		local_dl_wait,
		set_clip,
		end,
	}


	public PelsanexFlowExtCommonOption(){
	}

	public override void Init(){
		base.Init();

		int wk;
		// Index 2 of the data strings holds the destination count, and the values follow from
		// index 3.
		int wk2 = int.Parse( m_data_str_tbl[ 2 ] );
		m_select_confg_id = new int[ (int)eSelectConfig.Max ];

		if( wk2 > 0 ){
			m_next_tbl = new int[wk2];
			for( wk = 0 ; wk < wk2 ; wk++ ){
				int wk3 = 3 + wk;
				m_next_tbl[wk] = int.Parse( m_data_str_tbl[wk3] );
			}
		}

		// One info button is made from m_btn_pre under each group parent. At least 7 parents are
		// needed, because the group loop below takes 2+2+3 buttons and wChangeTexID has 7 entries.
		m_info_btn_tbl = new GameObject[m_group_btn_parent_tbl.Length];
		for( int i = 0 ; i < m_group_btn_parent_tbl.Length ; i++ ){
			GameObject btn = (GameObject)Instantiate( m_btn_pre );
			btn.transform.parent = m_group_btn_parent_tbl[i].transform;
			btn.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			btn.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			m_info_btn_tbl[i] = btn;
		}

		//配列確保とかもろもろ初期化
		m_btn_cnt_tbl = new int[]{
			2,2,3,
		};

		m_btn_group_tbl = new LanrarelBtnGroup[m_btn_cnt_tbl.Length];

		// One face per info button in flat order: group 0 On/Off, group 1 On/Off, group 2
		// All/Oshi/Off.
		eBtnTexID[] wChangeTexID = new eBtnTexID[]{
			eBtnTexID.On,eBtnTexID.Off,
			eBtnTexID.On,eBtnTexID.Off,eBtnTexID.All,eBtnTexID.Oshi,eBtnTexID.Off,
		};

		m_info_btn_base_tbl = new CguiBtnBase[m_info_btn_tbl.Length];
		m_ui_info_btn_tbl = new BelvevexUIButtonAdvanced[m_info_btn_tbl.Length];
		m_info_btn_sprite_tbl = new TortezaSpriteChangeList[m_info_btn_tbl.Length];
		m_btn_ef_tbl = new LanrarelButtonEffect[m_info_btn_tbl.Length];
		for( int i = 0 ; i < m_info_btn_tbl.Length ; i++ ){
			m_info_btn_base_tbl[i] = m_info_btn_tbl[i].GetComponent<CguiBtnBase>();
			m_info_btn_sprite_tbl[i] = m_info_btn_tbl[i].GetComponent<TortezaSpriteChangeList>();
			m_ui_info_btn_tbl[i] = m_info_btn_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
			m_btn_ef_tbl[i] = m_info_btn_tbl[i].GetComponent<LanrarelButtonEffect>();

			// The button's flat index i is passed to InfoButtonHit, which maps it back to a group
			// and a position.
			m_ui_info_btn_tbl[i].AddInputDelegate<int>( eEventType.CLICK, InfoButtonHit, i );
			m_info_btn_sprite_tbl[i].m_sprite_change_list[0].SetSprite( (int)wChangeTexID[i] );
			m_info_btn_sprite_tbl[i].m_sprite_change_list[1].SetSprite( (int)wChangeTexID[i] );
			m_info_btn_sprite_tbl[i].m_sprite_change_list[2].SetSprite( (int)wChangeTexID[i] );
		}

		int cnt = 0;
		// Buttons are handed out to the groups in order. With counts {2,2,3}, buttons 0–1 go to
		// group 0, 2–3 to group 1 and 4–6 to group 2.
		for( int i = 0 ; i < m_btn_cnt_tbl.Length ; i++ ){
			//配列確保
			m_btn_group_tbl[i] = this.gameObject.AddComponent<LanrarelBtnGroup>();
			m_btn_group_tbl[i].m_btn_obj_tbl = new GameObject[m_btn_cnt_tbl[i]];

			for( int j = 0 ; j < m_btn_cnt_tbl[i] ; j++ ){
				m_btn_group_tbl[i].m_btn_obj_tbl[j] = m_info_btn_tbl[cnt];
				cnt++;
			}
		}

		m_btn_tbl = new CguiBtnBase[(int)eBtnID.eBtnMax];
		m_ui_btn_tbl = new BelvevexUIButtonAdvanced[(int)eBtnID.eBtnMax];
		// m_btn_ef_tbl is replaced here, so it ends up holding the slider effects indexed by
		// eBtnID, which GagePress and the release step use.
		m_btn_ef_tbl = new LanrarelButtonEffect[ (int)eBtnID.eBtnMax ];
		m_change_sprite_tbl = new TortezaSpriteChangeList[(int)eBtnID.eBtnMax];
		for( int i = 0 ; i < (int)eBtnID.eBtnMax ; i++ ){
			m_btn_tbl[i] = m_obj_tbl[i].GetComponent<CguiBtnBase>();
			m_ui_btn_tbl[i] = m_obj_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
			m_btn_ef_tbl[i] = m_obj_tbl[i].GetComponent<LanrarelButtonEffect>();
			m_change_sprite_tbl[i] = m_obj_tbl[i].GetComponent<TortezaSpriteChangeList>();
			// PRESS (not CLICK) starts a drag on slider i.
			m_ui_btn_tbl[i].AddInputDelegate<int>( eEventType.PRESS, GagePress, i );
		}

		TortezaCommonOption common_option = TortezaMenuData.GetCommonOption();
		
		m_vol_tbl = new float[]{
			common_option.BgmVol, common_option.MusicVol, common_option.SeVol, common_option.VoiceCol,
		};

		for( int i = 0 ; i < m_vol_tbl.Length ; i++ ){
			Vector3 wk_pos = m_obj_tbl[i].transform.localPosition;
			// The knob x spans -m_bar_harf to +m_bar_harf for volume 0–1. For example, with vol
			// 0.25 and m_bar_harf 100, x = 200*0.25 - 100 = -50, and the gauge scale is 0.25.
			wk_pos.x = m_bar_harf * 2.0f * (m_vol_tbl[i] / 1.0f) - m_bar_harf;
			m_obj_tbl[i].transform.localPosition = wk_pos;
			m_gage_tbl[i].localScale = new Vector3( m_vol_tbl[i] / 1.0f, 1.0f, 1.0f );
		}

		// BoolToInt stores true as 0 and false as 1, so a 0 here means the option is on. The blog
		// value is stored as it is.
		m_select_tbl = new int[]{
			BoolToInt(common_option.NoticeFlg), BoolToInt(common_option.StaminaFlg), common_option.BlogVal,
		};

		// These start equal to m_select_tbl, so nothing is sent until the user changes a choice.
		m_old_select_tbl = new int[]{ 
			BoolToInt(common_option.NoticeFlg), BoolToInt(common_option.StaminaFlg), common_option.BlogVal,
		};

		m_scroll_bar_obj.SetActive(false);

		int[] wChangeSpriteTexID = new int[]{
			0,
			1,
			2,
		};

		for( int i = 0 ; i < m_sprite_tbl.Length ; i++ ){
			m_sprite_tbl[i].m_sprite_change_list[0].SetSprite( (int)wChangeSpriteTexID[i] );
		}

		m_leader_no = TortezaMenuData.GetDeckLeaderColorNo( TortezaMenuData.UseDeckNo );
		Debug.Log( m_leader_no );

		m_response_flg = false;

		m_voice_load_comp = false;
		m_voice_calc_flow = (int)eLoadCalcFlow.check;
		m_voice_test_clip = null;

		m_timer = 0;
	}

	protected override void InAnimeStartCalc(){

		// Opening waits for the voice clip, with a 5 s fallback, so the voice slider usually has a
		// sample to play.
		if( m_voice_load_comp || m_timer > 5.0f ){
			m_in_out.Open();
			for( int i = 0 ; i < m_btn_tbl.Length ; i++ ){
				m_btn_tbl[i].Open();
			}
			if( m_info_btn_base_tbl != null ){
				for( int i = 0 ; i < m_info_btn_base_tbl.Length ; i++ ){
					m_info_btn_base_tbl[i].Open();
				}
			}

			// Each group highlights its saved choice. m_select_tbl and m_btn_group_tbl both have 3
			// entries.
			for( int i = 0 ; i < m_select_tbl.Length ; i++ ){
				m_btn_group_tbl[i].Init( m_select_tbl[i] );
			}

			m_mode = 2;

			m_timer = 0;
		}
		else{
			// Until the screen opens, each frame steps the loader once and adds to the fallback
			// timer.
			VoiceLoadCalc();
			m_timer += Time.deltaTime;
		}
	}

	protected override void InAnimeWaitCalc(){
		if( m_voice_load_comp ){
			VoiceLoadCalc();
		}

		if( m_in_out.IsOpenPlaying() != true ){
			m_mode = 3;
		}
	}

	protected override void OutAnimeStartCalc(){
		// Any sample still playing is stopped before the screen closes.
		if( m_audio_manager.IIsPlaying( (int)TortezaAudioManager.eAudio2DCh.Voice ) ){
			m_audio_manager.IStop2D( (int)TortezaAudioManager.eAudio2DCh.Voice );
		}

		if( m_audio_manager.IIsPlaying( (int)TortezaAudioManager.eAudio2DCh.Music ) ){
			m_audio_manager.IStop2D( (int)TortezaAudioManager.eAudio2DCh.Music );
		}

		m_in_out.Close();
		m_mode = 6;

		TitleClose();
	}

	protected override void OutAnimeWaitCalc(){
		if( m_in_out.IsClosePlaying() != true ){
			m_mode = 7;
		}
	}

	protected override void Calc(){

		if( m_voice_load_comp ){
			VoiceLoadCalc();
		}

		if( m_response_flg ){
			// A negative result means the reply is still pending. A non-zero result marks the sent
			// value as accepted by copying it into m_old_select_tbl. A result of 0 leaves the old
			// value, so the next SetOptionData sends the change again.
			int wRes = m_connect.GetResponseResult();
			if( wRes >= 0 ){
				if( wRes == 0 ){
				}
				else{
					m_old_select_tbl[m_response_type] = m_select_tbl[m_response_type]; 
				}

				m_response_flg = false;
			}

			// While a reply is pending, slider dragging and navigation are skipped for this frame.
			if( m_response_flg ){
				return;
			}
		}


		if( m_gage_scroll ){
			if( Input.GetMouseButton( 0 ) ){
				m_start_pos = (Vector2)Camera.main.ScreenToWorldPoint( Input.mousePosition );
				// The horizontal world-space movement since the last frame; m_end_pos is updated
				// below so the next frame measures from here.
				m_pos_sub = m_start_pos.x - m_end_pos.x;

				Vector3 wk_pos = m_obj_tbl[m_select_confg_id[0]].transform.localPosition;

				// If the move would push the knob past either end, it is clamped to ±m_bar_harf;
				// otherwise the knob is shifted by the delta.
				if( Mathf.Abs( ( m_pos_sub + wk_pos.x ) ) > m_bar_harf ){
					if( ( m_pos_sub + wk_pos.x ) < 0.0f ){
						m_obj_tbl[m_select_confg_id[0]].transform.localPosition = new Vector3( -m_bar_harf, wk_pos.y, wk_pos.z );
					}
					else{
						m_obj_tbl[m_select_confg_id[0]].transform.localPosition = new Vector3( m_bar_harf, wk_pos.y, wk_pos.z );
					}
				}
				else{
					Vector3 new_pos = new Vector3( m_pos_sub, 0, 0 );
					m_obj_tbl[m_select_confg_id[0]].transform.localPosition += new_pos;
				}

				float wk = m_obj_tbl[m_select_confg_id[0]].transform.localPosition.x;
				// The gauge scale is the inverse of the Init mapping: x = 0 with m_bar_harf 100
				// gives (0+100)/200 = 0.5.
				m_gage_tbl[m_select_confg_id[0]].localScale = new Vector3( ( wk + m_bar_harf ) / ( m_bar_harf * 2 ), 1.0f, 1.0f );

				m_end_pos = m_start_pos;

				// Only the BGM slider changes the volume live while it is dragged. The other
				// sliders are applied when the pointer is released.
				if( m_select_confg_id[0] == (int)eBtnID.eBtn01Bgm ){
					float wvol = ( m_obj_tbl[m_select_confg_id[0]].transform.localPosition.x + m_bar_harf ) / ( m_bar_harf * 2 );
					m_audio_manager.SetVolume( (int)TortezaAudioManager.eAudio2DCh.BGM, wvol );
				}
			}

			// On release, each slider stores its value in its own m_vol_tbl slot and sets the
			// audio manager volume. The music, SE and voice sliders also play a sample, and the
			// voice slider plays one only once the test clip has loaded.
			if( Input.GetMouseButtonUp( 0 ) ){
				m_btn_ef_tbl[m_select_confg_id[0]].PlayAe( LanrarelButtonEffect.eAeType.OffAe );

				m_gage_scroll = false;

				if( m_audio_manager.IIsPlaying( (int)TortezaAudioManager.eAudio2DCh.Music ) ){
					m_audio_manager.IStop2D( (int)TortezaAudioManager.eAudio2DCh.Music );
				}

				if( m_audio_manager.IIsPlaying( (int)TortezaAudioManager.eAudio2DCh.Voice ) ){
					m_audio_manager.IStop2D( (int)TortezaAudioManager.eAudio2DCh.Voice );
				}

				float wvol = ( m_obj_tbl[m_select_confg_id[0]].transform.localPosition.x + m_bar_harf ) / ( m_bar_harf * 2 );

				if( m_select_confg_id[0] == (int)eBtnID.eBtn01Bgm ){
					m_vol_tbl[0] = wvol;
					m_audio_manager.SetVolume( (int)TortezaAudioManager.eAudio2DCh.BGM, wvol );
				}
				else if( m_select_confg_id[0] == (int)eBtnID.eBtn02Music ){
					m_vol_tbl[1] = wvol;
					m_audio_manager.SetVolume( (int)TortezaAudioManager.eAudio2DCh.Voice, wvol );
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.op_music_01 ), (int)TortezaAudioManager.eAudio2DCh.Voice, false );
				}
				else if( m_select_confg_id[0] == (int)eBtnID.eBtn03Se ){
					m_vol_tbl[2] = wvol;
					m_audio_manager.Set2DVolumevalue( wvol );
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
				}
				else if( m_select_confg_id[0] == (int)eBtnID.eBtn04Voice ){
					m_vol_tbl[3] = wvol;
					m_audio_manager.SetVolume( (int)TortezaAudioManager.eAudio2DCh.Music, wvol );
					if( m_voice_test_clip != null ){
						m_audio_manager.IPlay2D( m_voice_test_clip.m_audio_clip, (int)TortezaAudioManager.eAudio2DCh.Music, false );
					}
				}
				else{
					Debug.Log( "error" );
				}

				// The final slider value is saved into the common options.
				SetOptionData();
			}
		}

		int hit_no;
		bool flg = false;
		hit_no = HitCheck();
		if( hit_no >= 0 ){
			if( hit_no >= 0 && hit_no < 6 ){
				if( m_next_tbl[hit_no] != m_this_flow_no ){
					m_next_flow_no = m_next_tbl[hit_no];
					flg = true;
				}
			}
			else if( hit_no == 9999 ){
				m_next_flow_no = m_prev_flow_no;
				flg = true;
			}
			else{
				m_next_flow_no = hit_no;
				flg = true;
			}
			
			if( flg ){
				m_out_wait_flg = true;
			}
		}
	}

	private int HitCheck(){
		int hid = -1;

		for( int i = 0 ; i < MAIN_BUTTON_NUM ; i++ ){
			int hit = m_main_btn_scr[i].GetHitNo();
			if( hit >= 0 ){
				hid = hit;
				break;
			}
		}

		hid = m_main_menu.GetTouchResult();

		return hid;
	}

	/// <summary>
	/// Any sample still playing is stopped and the confirm sound is played. The flat index is then
	/// mapped to a group and a position, that group's highlight and saved selection are updated,
	/// and the options are saved.
	/// </summary>
	private void InfoButtonHit( int no ){
		if( m_audio_manager.IIsPlaying( (int)TortezaAudioManager.eAudio2DCh.Voice ) ){
			m_audio_manager.IStop2D( (int)TortezaAudioManager.eAudio2DCh.Voice );
		}

		if( m_audio_manager.IIsPlaying( (int)TortezaAudioManager.eAudio2DCh.Music ) ){
			m_audio_manager.IStop2D( (int)TortezaAudioManager.eAudio2DCh.Music );
		}

		m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );

		int wk = GetSelectBtnLine( no );

		m_btn_group_tbl[wk].SetPushNo( GetSelectBtnNo( no ) );
		m_select_tbl[wk] = GetSelectBtnNo( no );
		SetOptionData();
	}

	public void GagePress( int no ){
		m_btn_ef_tbl[no].PlayAe( LanrarelButtonEffect.eAeType.OffSelect );

		// A second press during a drag is ignored, so only the first slider pressed moves until
		// the pointer is released.
		if( !m_gage_scroll ){
			m_gage_scroll = true;
			m_pos_sub = 0.0f;
			m_end_pos = (Vector2)Camera.main.ScreenToWorldPoint( Input.mousePosition );

			m_select_confg_id[0] = no;
		}
	}

	/// <summary>
	/// Walks the groups in order, counting buttons, and returns the position inside the group. With
	/// counts {2,2,3}, index 4 gives 0 and index 3 gives 1. An index past the last button returns
	/// -1.
	/// </summary>
	private int GetSelectBtnNo( int no ){
		int cnt = 0;
		for( int i = 0 ; i < (int)eBtnGroup.Max ; i++ ){
			for( int j = 0 ; j < m_btn_cnt_tbl[i] ; j++ ){
				if( cnt == no ){
					return j;
				}
				else{
					cnt++;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Uses the same walk but returns the group: index 4 gives group 2 and index 3 gives group 1.
	/// </summary>
	private int GetSelectBtnLine( int no ){
		int cnt = 0;
		for( int i = 0 ; i < (int)eBtnGroup.Max ; i++ ){
			for( int j = 0 ; j < m_btn_cnt_tbl[i] ; j++ ){
				if( cnt == no ){
					return i;
				}
				else{
					cnt++;
				}
			}
		}
		return -1;
	}

	private void SetOptionData(){
		// All four volumes and the three selections are written on every call, and IntToBool turns
		// 0 back into true.
		TortezaMenuData.SetCommonOption(
			m_vol_tbl[0], m_vol_tbl[1], m_vol_tbl[2], m_vol_tbl[3],
			IntToBool( m_select_tbl[0] ),IntToBool( m_select_tbl[1] ), m_select_tbl[2] );

		//サーバーに送る
		if( m_select_tbl[0] != m_old_select_tbl[0] ){
			m_response_type = 0;
			m_response_flg = true;

			m_connect.ChangeAllowPushResponse( IntToBool( m_select_tbl[0] ) );
		}
		else if( m_select_tbl[2] != m_old_select_tbl[2] ){
			m_response_type = 2;
			m_response_flg = true;

			m_connect.ChangeMemberPushResponse( m_select_tbl[2] );
		}
	}

	/// <summary>
	/// The mapping is inverted: true gives 0 and false gives 1. IntToBool undoes it.
	/// </summary>
	private	static int BoolToInt( bool b ){
		if( b == true ){
			return 0;
		}
		return 1;
	}

	private	static bool IntToBool( int i ){
		if( i == 0 ){
			return true;
		}
		return false;
	}

	private	void VoiceLoadCalc(){
		switch( m_voice_calc_flow ){
			case (int)eLoadCalcFlow.check :
				// The bundle name uses 2 raised to the leader colour number; leader 3 gives
				// "title_call_8.unity3d".
				string file_name = "title_call_" + (int)Mathf.Pow( 2, m_leader_no ) + ".unity3d";
				m_voice_asset_loader.FileName = file_name;

				// Without a local copy the bundle is downloaded first; with one, it is loaded
				// directly.
				if( !m_voice_asset_loader.ExistsCheck( m_voice_asset_loader.FileName ) ){
					m_voice_calc_flow = (int)eLoadCalcFlow.dl_init;
				}
				else{
					m_voice_calc_flow = (int)eLoadCalcFlow.local_dl_init;
				}
				break;
			case (int)eLoadCalcFlow.dl_init :
				m_voice_asset_loader.DownloadBundle( true );
				m_voice_calc_flow = (int)eLoadCalcFlow.dl_wait;
				break;
			case (int)eLoadCalcFlow.dl_wait :
				if( m_voice_asset_loader.DownloadCompFlg ){
					if( m_voice_asset_loader.GetDlOk() ){
						m_voice_calc_flow = (int)eLoadCalcFlow.local_dl_init;
					}
					else{
						// A failed download goes back to dl_init and retries, with no limit on the
						// number of retries.
						m_voice_calc_flow = (int)eLoadCalcFlow.dl_init;
					}
				}
				break;
			case (int)eLoadCalcFlow.local_dl_init :
				m_voice_asset_loader.LocalLoadBundle( 0 );
				m_voice_calc_flow = (int)eLoadCalcFlow.local_dl_wait;
				break;
			case (int)eLoadCalcFlow.local_dl_wait :
				if( m_voice_asset_loader.GetLoadComp() ){
					m_voice_calc_flow = (int)eLoadCalcFlow.set_clip;
				}
				break;
			case (int)eLoadCalcFlow.set_clip :
				// The loaded object is parented under this screen and its TortezaAudioClip becomes
				// the voice sample. Setting m_voice_load_comp lets InAnimeStartCalc open the
				// screen.
				GameObject go = m_voice_asset_loader.CreateAssetBundleData( false );
				go.transform.parent = this.gameObject.transform;

				m_voice_test_clip = go.GetComponent<TortezaAudioClip>();
				m_voice_load_comp = true;
				m_voice_calc_flow = (int)eLoadCalcFlow.end;
				break;
			default :
				break;
		}
	}
}
