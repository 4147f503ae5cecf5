/*
 * Runs a screen where the user picks favorite members among six characters, each shown by a 3D
 * model. Init reads saved favorites, or starts empty on a first setup, and fixes the order models
 * load in. After that, Calc and the out-animation callbacks step a per-model state machine each
 * frame. Button presses toggle entries in m_push_chara, which every step reads to decide whether a
 * model jumps onto the stage, poses or runs off. Confirming either saves the choice locally on a
 * first setup, or sends it to the server and waits for the reply. Only after every model reaches
 * End and the wipe finishes are the models deleted and the flow handed on.
 */
using UnityEngine;
using prironor.ae;
using qualanex.response;

// 推しメン変更.
public class TortezaFlowExtOshiChange : TortezaFlowBase
{
	// m_mode に入れる値 (TortezaFlowBase.MODE_xxx): イン待ち, アウト待ち, 終了。m_mode へそのまま代入するので int の定数
	private static class eMenuMode
	{
		public const int OutWait = MODE_IN_ANIME_WAIT;
		public const int End = MODE_OUT_ANIME_WAIT;
		public const int Term = MODE_OUT_ANIME_END;
	}

	// 推しメン.
	private enum eMember
	{
		Red = 0,
		Blue,
		Pink,
		Purple,
		Green,
		Yellow,
		Max,
	}
	
	// ボタンID.
	private enum eBtnID
	{
		Chara1 = 0,
		Chara2,
		Chara3,
		Chara4,
		Chara5,
		Chara6,
		Set,
		NonSet,
	}
	
	// キャラクターモデル処理
	protected enum eModelFlow
	{
		Load =0,
		Init,
		Init2,
		OutWaitInit,
		OutWait,
		JumpInit,
		JumpWait,
		Wait,
		AwayInit,
		AwayWait,
		SelectTurn,
		SelectTurnWait,
		SelectPose,
		SelectWait,
		EndStart,
		EndDown,
		EndWait,
		End,
	}
	
	// スタート下座標.
	private const float	c_DOWN_POS = -250.0f;
	private const int	c_MEMBER_MAX = 6;
	
	public float	m_move_speed	= 500.0f;	// 移動速度.
	public float	m_move_speed_select	= 800.0f;	// 選択時移動速度.
	public float	m_end_timer		= 4.0f;	// 終了タイマー.
	
	// 選択インデックスを格納
	protected int[] m_next_tbl;	
	// 子Gui
	public CguiBase				m_in_out;
	public CguiBtnBase[] 		m_btn_base_tbl;						// 表示切替共通BTNベーススクリプト.
	public TortezaSpriteChangeList[]	m_sprite_change_tbl;			// アニメーションチェンジリスト.
	public prironor.ui.BelvevexUIButtonAdvanced[]	m_ui_btn_tbl;					// ボタン.
	public LanrarelButtonEffect[]	m_btn_ef;							// ボタン演出.
	public TortezaSpriteColorChange[]	m_color_change_tbl;			// Image色変更.
	public TortezaModelManager[]	m_model_tbl;						// モデルスクリプト.
	public TortezaDialogManager		m_dialog_win;						// ダイアログ.
	public GameObject			m_bg_obj;							// 背景オブジェ.
	public CguiBase				m_first_logo_gui;					// サインインタイムロゴ.
	public prironor.ui.BelvevexUIButtonAdvanced[]	m_touch_model_ui_tbl;		// タッチ判定.
	
	/// <summary>
	/// Member indices of the current selection, packed to the front with -1 for empty slots.
	/// Example: members 1 and 4 chosen gives [1,4,-1,-1,-1,-1].
	/// </summary>
	private int[]	m_push_chara;						// 押されたオブジェ.
	private TortezaAvatarMember[]	m_buf_member;				// メンバーデータバッファ.
	private bool	m_connect_oshi	= false;			// 推し変更通信中フラグ.
	private Color32	m_gray;								// グレー.
	private bool	m_connect_retry;					// 通信リトライフラグ.
	private int		m_model_load_cnt;						// モデル.
	private bool	m_now_load;
	private bool	m_load_end;
	private eModelFlow[] m_model_flow;
	private Vector3[]	m_stage_pos_tbl;					// ステージ座標.
	private int		m_push_member_cnt;					// 選択人数.
	/// <summary>
	/// Member indices in load order, selected members first; ModelLoadClac loads the models in this
	/// order.
	/// </summary>
	private int[]	m_push_member_order;				// ロード順番.
	/// <summary>
	/// Set once the confirmed choice is applied; from then on JumpWait leads to EndStart instead of
	/// Wait, and OutAnimeStartCalc waits for every model to reach End.
	/// </summary>
	private bool	m_out;								// アウト中に押されたかのフラグ.
	private Vector3[]	m_model_pos;
	private Vector3[]	m_model_tar_pos;
	private Vector3[]	m_model_rot;
	private Vector3[]	m_model_tar_rot;
	/// <summary>
	/// Used as the movement speed in units per second by PosMoveCalc, and as degrees per second by
	/// RotMoveCalc.
	/// </summary>
	private float[]		m_model_timer;
	private float[]		m_model_pose_timer;
	private int[,]		m_model_parts_id_tbl;				// 内部ID.
	private bool		m_first_setting;					// 初回設定.
	private int			m_arrive_cnt;						// モデル移動.
	/// <summary>
	/// Marks models that have reached EndStart, so EndStart can hold each model until the others
	/// catch up.
	/// </summary>
	private bool[]		m_end_check;						// 終了移動判定.
	/// <summary>
	/// Favorite state read at Init, written back if the server rejects the change.
	/// </summary>
	private bool[]		m_init_fav_tbl;						// 対象ステートを取得.
	private bool		m_dialog;							// ダイアログ表示中.
	public BelvevexAEController[]	m_effect_tbl;				// ジャンプエフェクト.
	private bool[]		m_effect_play_chk;					// ジャンプエフェクト中.
	private bool		m_wipe_play;						// ワイプフラグ.
	/// <summary>
	/// Set once the wipe ends, so ModelLoadClac starts no new load while the screen closes.
	/// </summary>
	private bool		m_load_stop;						// ワイプ終了時にロードを行わない.
	
	public override void Init()
	{
		base.Init();
		m_wipe_auto_cancel_flg = true;							// ワイプオートキャンセルフラグ.

		m_bg_obj.SetActive(true);
		m_main_menu.CommonBgEnable(false);						// 共通背景表示.

		// 初回かどうか、メニューデータが残っているかどうか.
		if(!TortezaMenuData.UserEnable)
			m_first_setting = true;
		else
			m_first_setting = false;
		
		// Entry 2 of the flow data holds how many next-flow numbers follow from entry 3 on.
		// SetData reads m_next_tbl[0] and [6], and Calc reads [0] to [5] by hit number.
		int next_num = int.Parse(m_data_str_tbl[2]);

		m_gray	= new Color32(128, 128, 128, 255);

		m_push_chara					= new int[c_MEMBER_MAX];
		
		m_model_flow	= new eModelFlow[c_MEMBER_MAX];
		m_model_pos		= new Vector3[c_MEMBER_MAX];
		m_model_tar_pos	= new Vector3[c_MEMBER_MAX];
		m_model_rot		= new Vector3[c_MEMBER_MAX];
		m_model_tar_rot	= new Vector3[c_MEMBER_MAX];
		m_model_timer	= new float[c_MEMBER_MAX];
		m_model_pose_timer	= new float[c_MEMBER_MAX];
		m_buf_member	= new TortezaAvatarMember[c_MEMBER_MAX];
		m_init_fav_tbl	= new bool[c_MEMBER_MAX];
		m_end_check		= new bool[c_MEMBER_MAX];

		m_connect_oshi	= false;
		m_push_member_cnt	= 0;
		
		// コピー.
		for(int i = 0; i < m_push_chara.Length; i++)
		{
			if(!m_first_setting)
			{
				m_buf_member[i]		= TortezaMenuData.GetAvatarMemberData(i);
				m_init_fav_tbl[i]	= m_buf_member[i].Favorite;
				if(m_buf_member[i].Favorite)
				{
					// Member ids are read as powers of two, so log base 2 gives the member index.
					// Example: id 16 gives 4.
					m_push_chara[i]	= (int)Mathf.Log(m_buf_member[i].AvatarMemberId, 2.0f);
					m_push_member_cnt++;
				}
				else
				{
					// 初期値が-1なら勝手に入ります。
					m_push_chara[i] = -1;
				}
			}
			else
				m_push_chara[i] = -1;
			
			m_model_pose_timer[i] = 0.0f;
		}
		
		// Sorts m_push_chara into member order and fixes the load order before the button effects
		// are set.
		InitMemberOrder();
		// Starts the effect of each button whose member is already selected.
		for(int j = 0; j < m_btn_ef.Length; j++)
		{
			for (int i = 0; i < m_push_chara.Length; i++)
			{
				if (m_push_chara[i] == j)
				{
					m_btn_ef [j].Init(true);
				}
			}
		}
		
		// 選択肢数チェック.
		if(next_num > 0)
		{
			m_next_tbl	= new int[next_num];
			
			for(int i = 0; i < next_num; i++)
			{
				m_next_tbl[i]	= int.Parse(m_data_str_tbl[3 + i]);
			}
		}
		
		// アイコンの設定.
		if(m_sprite_change_tbl != null)
		{
			for(int i = 0; i < m_sprite_change_tbl.Length; i++)
			{
				m_sprite_change_tbl[i].m_sprite_change_list[0].SetSprite(i);
				m_sprite_change_tbl[i].m_sprite_change_list[1].SetSprite(i);
				m_sprite_change_tbl[i].m_sprite_change_list[2].SetSprite(i);
			}
		}
		
		// Buttonの設定.
		if(m_ui_btn_tbl != null)
		{
			for(int i = 0; i < m_ui_btn_tbl.Length; i++)
			{
				// Each button passes its own table index, so ButtonHit receives the eBtnID value.
				m_ui_btn_tbl[i].AddInputDelegate<int>(prironor.ui.eEventType.CLICK, new System.Action<int>(ButtonHit), i);
			}
		}
		
		for(int i = 0; i < m_color_change_tbl.Length; i++)
		{
			// Every image starts gray.
			m_color_change_tbl[i].SetColor(m_gray);
		}

		m_effect_play_chk	= new bool[m_effect_tbl.Length];
		for(int i = 0; i < m_effect_tbl.Length; i++)
		{
			m_effect_tbl[i].SetVisible(false);
			m_effect_play_chk[i]	= false;
		}
		
		// モデル関連
		m_model_load_cnt	= 0;
		m_now_load			= false;
		m_load_end			= false;
		
		for(int i = 0; i < c_MEMBER_MAX; i++)
		{
			m_model_flow[i]	= eModelFlow.Load;
			m_model_pos[i]	= Vector3.zero;
			m_model_tar_pos[i]	= Vector3.zero;
			m_model_rot[i]	= Vector3.zero;
			m_model_tar_rot[i]	= Vector3.zero;
			m_model_timer[i]	= 0.0f;
			m_end_check[i]		= false;
		}
		
		// One pair of part ids per member, passed to SetModelId by ModelLoadClac.
		m_model_parts_id_tbl	= new int[,]{{119001, 125013},
				                 			{219001, 225013},
				                 			{319001, 325013},
				                 			{419001, 425013},
				                 			{519001, 525013},
				                 			{619001, 625013}
				                 			};
		
		// ステージ配置座標.
		m_stage_pos_tbl	= new Vector3[]{new Vector3(-130.0f, 15.0f, 600.0f),
				                        new Vector3(40.0f, 15.0f, 600.0f),
				                        new Vector3(210.0f, 15.0f, 600.0f),
				                        new Vector3(-220.0f, -50.0f, 300.0f),
				                        new Vector3(-50.0f, -50.0f, 300.0f),
				                        new Vector3(120.0f, -50.0f, 300.0f)};
		
		// タッチモデル初期化.
		for(int i = 0; i < m_touch_model_ui_tbl.Length; i++)
		{
			// 初期は動かない.
			m_touch_model_ui_tbl[i].SetActive(false);
		}
		
		// オーディオ、オーディオクリップ渡す.
		m_dialog_win.SetAudioManager(m_audio_manager);
		m_dialog_win.SetAudioClipTbl(m_audio_clip_tbl);
	}

	// ボタン押下.
	public void ButtonHit(int no)
	{
		
		bool b_flg = false;
		switch(no)
		{
		case (int)eBtnID.Chara1:
		case (int)eBtnID.Chara2:
		case (int)eBtnID.Chara3:
		case (int)eBtnID.Chara4:
		case (int)eBtnID.Chara5:
		case (int)eBtnID.Chara6:
			{
				int memCnt = 0;
				// Removing a member compacts the list at once. Example: dropping 1 from
				// [1,4,-1,...] leaves [4,-1,...]. The member appears at most once, so the scan
				// finds no second match after the shift.
				for(int i = 0; i < m_push_chara.Length; i++)
				{
					if(m_push_chara[i] == no)
					{
						m_push_chara[i]	= -1;
						m_push_chara	= ListArrange(m_push_chara);
						b_flg = true;
					}
				}
				
				// 未選択配列にないものを
				if(!b_flg)
				{
					// Six slots for six members, so an empty slot always exists for a member not
					// yet chosen.
					for(int i = 0; i < m_push_chara.Length; i++)
					{
						if(m_push_chara[i] == -1)
						{
							m_push_chara[i] = no;
							break;
						}
					}
				}
				
				// 選択数を算出する.
				for(int i = 0; i < m_push_chara.Length; i++)
				{
					if(m_push_chara[i] != -1)
						memCnt++;
				}
				m_push_member_cnt	= memCnt;

				// Any playing sound effect is stopped first so the click sound restarts from the
				// beginning.
				if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se))
				{
					m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
				}

				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),
				                        TortezaAudioClipTbl.ePlayer2D.se, false);
			}
			break;
		case (int)eBtnID.Set:
			{
				// ダイアログを出して、よいですか？を行う.
				if(!m_first_setting)
				{
					// ダイアログ.
					m_dialog = true;
					
					m_dialog_win.SetDialogType(0);
					m_dialog_win.SetButtonType(2);
					m_dialog_win.SetTitle(0);
					m_dialog_win.SetButtonTex(0, 1);
					m_dialog_win.SetButtonTex(1, 2);
					m_dialog_win.SetTextCanvasParentFalse(true);
					m_dialog_win.SetText("本当に推しメンを変更しますか？");
					m_dialog_win.Open();
					
					m_dialog_win.SetDialogPosZ(-600.0f);
				}
				else
				{
					SetData();
				}
				
				if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se))
				{
					m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se);
				}
				
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s),
				                        TortezaAudioClipTbl.ePlayer2D.se, false);
			}
			break;
			
		default:
			break;
		}
		
		SetButtonUpdate();		// ボタン情報更新.
	}
	
	// 前詰め.
	private int[] ListArrange(int[] list)
	{
		// Moves every value other than -1 to the front in place, keeping their order, and returns
		// the same array. Example: [-1,3,-1,5]: p=0 takes 3 from index 1, p=1 takes 5 from index
		// 3, giving [3,5,-1,-1].
		for(int p = 0; p < list.Length; p++)
		{
			if(list[p] == -1)
			{
				for(int j = p; j < list.Length; j++)
				{
					if(list[j] != -1)
					{
						list[p] = list[j];
						list[j] = -1;
						break;
					}
				}
			}
		}
		
		return list;
	}
	
	// ボタンの当たり判定を調整する.
	private void BaseButtonEnable(bool state)
	{
		for(int i = 0; i < m_ui_btn_tbl.Length; i++)
		{
			m_ui_btn_tbl[i].Enabled = state;
		}
		// タッチ判定.
		for(int i = 0; i < m_touch_model_ui_tbl.Length; i++)
		{
			m_touch_model_ui_tbl[i].Enabled = state;
		}
	}
	
	
	// ボタン情報更新.
	private void SetButtonUpdate()
	{
		// どれかが選択されていればボタン3を表示.
		// どれも選ばれていないならボタン4を表示.
		for(int i = 0; i < m_push_chara.Length; i++)
		{
			if(m_push_chara[i] != -1)
			{
				// Set needs at least one selection. On a first setup it also waits until every
				// model has loaded (m_load_end).
				if(!m_first_setting)
				{
					m_ui_btn_tbl[(int)eBtnID.Set].SetActive(true);
					m_ui_btn_tbl[(int)eBtnID.NonSet].SetActive(false);
					return;
				}
				else if (m_load_end)
				{
					m_ui_btn_tbl[(int)eBtnID.Set].SetActive(true);
					m_ui_btn_tbl[(int)eBtnID.NonSet].SetActive(false);
					return;
				}
			}
		}
		
		m_ui_btn_tbl[(int)eBtnID.Set].SetActive(false);
		m_ui_btn_tbl[(int)eBtnID.NonSet].SetActive(true);
	}
	
	// モデルロード関数.
	void ModelLoadClac()
	{
		if(m_model_load_cnt != m_model_tbl.Length)
		{
			if(!m_model_tbl[m_push_member_order[m_model_load_cnt]].GetModelLoadComp())
			{
				if(!m_now_load&&!m_load_stop)
				{
					m_now_load = true;
					Debug.Log(m_model_parts_id_tbl[m_push_member_order[m_model_load_cnt],0].ToString() + ":"
					          + m_model_parts_id_tbl[m_push_member_order[m_model_load_cnt],1].ToString());
					
					m_model_tbl[m_push_member_order[m_model_load_cnt]].SetModelId(m_model_parts_id_tbl[m_push_member_order[m_model_load_cnt],0],
					                                                m_model_parts_id_tbl[m_push_member_order[m_model_load_cnt],1], -1);
					
					m_model_tbl[m_push_member_order[m_model_load_cnt]].LoadStart();
				}
			}
			else
			{
				m_now_load	= false;
				m_model_load_cnt++;
			}
		}
		
		// m_load_end stays false until all models have loaded.
		if(m_model_load_cnt == m_model_tbl.Length)
		{
			m_load_end = true;
		}
	}
	
	/// <summary>
	/// Advances each model's flow by one step per call. Models that are not loaded stay in Load, so
	/// loading and staging overlap.
	/// </summary>
	void ModelCalc()
	{
		if(!m_load_end)
		{
			ModelLoadClac();
		}
		
		// Modelの計算処理.
		for(int i = 0; i < m_model_tbl.Length; i++)
		{
			switch(m_model_flow[i])
			{
			case eModelFlow.Load:
				// ロードが終わったら.
				if(m_model_tbl[i].GetModelLoadComp())
				{
					m_model_flow[i]	= eModelFlow.Init;
				}
				break;
			case eModelFlow.Init:
				{
					// The model starts c_DOWN_POS below its slot and facing 180 degrees, then
					// rises in JumpWait.
					m_model_pos[i].Set(m_stage_pos_tbl[i].x , m_stage_pos_tbl[i].y + c_DOWN_POS, m_stage_pos_tbl[i].z);
					m_model_tbl[i].m_model.transform.localPosition	= m_model_pos[i];
					
					m_model_rot[i].Set(0.0f, 180.0f, 0.0f);
					m_model_tbl[i].m_model.transform.localRotation
						= Quaternion.Euler(m_model_rot[i]);
					
					// アクティブにして.
					m_model_tbl[i].m_model.SetActive(true);
					m_model_flow[i]	= eModelFlow.Init2;
				}
				break;
			case eModelFlow.Init2:
				m_model_tbl[i].SetScale(new Vector3(60.0f, 60.0f, 60.0f), false);
				m_model_tbl[i].PhysicsInit();
				m_model_tbl[i].MotionPlay(0, 0);
				m_model_flow[i]	= eModelFlow.OutWaitInit;
				break;
			// Also the re-entry point after a model has run off, so a model can jump in again if
			// it is reselected.
			case eModelFlow.OutWaitInit:
				m_arrive_cnt++;
				m_model_pos[i].Set(m_stage_pos_tbl[i].x , m_stage_pos_tbl[i].y + c_DOWN_POS, m_stage_pos_tbl[i].z);
				m_model_tbl[i].m_model.transform.localPosition	= m_model_pos[i];
				
				m_model_tbl[i].MotionPlay(0, 0);
				
				m_model_flow[i] = eModelFlow.OutWait;
				break;
			case eModelFlow.OutWait:
				{
					// 誰がを待つ.
					for(int j = 0; j < m_push_chara.Length; j++)
					{
						// Outside a first setup a model waits here until its member is selected.
						// On a first setup every model jumps in at once.
						if(!m_first_setting)
						{
							if (m_push_chara[j] == i)
							{
								m_model_flow[i] = eModelFlow.JumpInit;
								break;
							}
						}
						else
						{
							m_model_flow[i] = eModelFlow.JumpInit;
						}

					}
					
				}
				break;
			case eModelFlow.JumpInit:
				m_model_flow[i] = eModelFlow.JumpWait;
				m_model_tbl[i].MotionPlay(41, 0);
				m_model_tar_pos[i].Set(m_stage_pos_tbl[i].x, m_stage_pos_tbl[i].y, m_stage_pos_tbl[i].z);
				// Jump rise speed: 1500 units per second covers the 250-unit drop in about 0.17
				// seconds.
				m_model_timer[i]	= 1500.0f;
				
				m_model_tar_pos[i]	= m_stage_pos_tbl[i];
				break;
			case eModelFlow.JumpWait:
				// 演出を行う.
				if(!m_effect_play_chk[i])
				{
					if(!m_effect_tbl[i].IsPlaying())
					{
						PosMoveCalc(i, m_effect_tbl[i]);
					}
					else
					{
						m_effect_play_chk[i]	= true;
					}
				}

				// 動き終わったら.
				if(m_model_tbl[i].IsMotionEnd())
				{
					m_effect_play_chk[i]	= false;
					// After confirmation a model that lands goes straight to the ending steps.
					if(!m_out)
					{
						m_model_flow[i] = eModelFlow.Wait;
					}
					else
					{
						m_model_flow[i] = eModelFlow.EndStart;
					}
					
					m_model_tbl[i].MotionPlay(0, 0);
				}
				break;
			case eModelFlow.Wait:
				// A model deselected on a first setup stays here instead of leaving, since every
				// model stays on stage in that mode.
				if(!CheckMyPush(i))
				{
					if(!m_first_setting)
					{
						m_model_flow[i] = eModelFlow.AwayInit;
						m_model_tbl[i].MotionPlay(0, 0);
					}
				}
				else
				{
					m_model_flow[i] = eModelFlow.SelectTurn;
				}
				break;
			case eModelFlow.SelectTurn:
				m_model_tbl[i].MotionPlay(12, 0);
				m_model_flow[i] = eModelFlow.SelectTurnWait;
				break;
			case eModelFlow.SelectTurnWait:
				// Deselecting during the turn or pose sends the model away, or on a first setup
				// back to Wait.
				if(!CheckMyPush(i))
				{
					if(!m_first_setting)
					{
						m_model_flow[i] = eModelFlow.AwayInit;
					}
					else
					{
						m_model_flow[i] = eModelFlow.Wait;
						m_model_tbl[i].MotionPlay(0, 0);
					}
				}
				else
				{
					if(m_model_tbl[i].IsMotionEnd())
					{
						m_model_flow[i] = eModelFlow.SelectPose;
					}
				}
				break;
			case eModelFlow.SelectPose:
				m_model_tbl[i].MotionPlay(17, 0);
				m_model_flow[i] = eModelFlow.SelectWait;
				break;
			case eModelFlow.SelectWait:
				if(!CheckMyPush(i))
				{
					if(!m_first_setting)
					{
						m_model_flow[i] = eModelFlow.AwayInit;
					}
					else
					{
						m_model_flow[i] = eModelFlow.Wait;
						m_model_tbl[i].MotionPlay(0, 0);
					}
				}
				break;
			case eModelFlow.AwayInit:
				// 走り.
				m_model_tbl[i].MotionPlay(7, 0);
				m_model_pos[i] = m_stage_pos_tbl[i];
				// Run-off speed: 100 units per second takes 2.5 seconds to cover 250 units.
				m_model_timer[i]	= 100.0f;
				m_model_tar_pos[i].Set(m_stage_pos_tbl[i].x , m_stage_pos_tbl[i].y + c_DOWN_POS, m_stage_pos_tbl[i].z);
				
				m_model_flow[i]	= eModelFlow.AwayWait;
				// The touch area goes off as soon as the model leaves.
				m_touch_model_ui_tbl[i].SetActive(false);
				break;
			case eModelFlow.AwayWait:
				PosMoveCalc(i, eModelFlow.OutWaitInit);
				break;
			case eModelFlow.EndStart:
				{
					// Marked first so the checks below count this model as arrived.
					m_end_check[i]	= true;
					if(!CheckMyPush(i))
					{
						// 走り.
						if(!m_first_setting)
						{
							m_model_pos[i] = m_stage_pos_tbl[i];
							m_model_timer[i]	= 100.0f;
							m_model_tar_pos[i].Set(m_stage_pos_tbl[i].x , m_stage_pos_tbl[i].y + c_DOWN_POS, m_stage_pos_tbl[i].z);
							m_model_tbl[i].MotionPlay(7, 0);
							
							m_model_flow[i]	= eModelFlow.EndDown;
						}
						else
						{
							// On a first setup unselected models leave only once all six have
							// reached EndStart.
							bool b_flg	= true;
							for(int j = 0; j < m_model_flow.Length; j++)
							{
								if(!m_end_check[j])
								{
									b_flg	= false;
								}
							}
							
							if(b_flg)
							{
								// 走り.
								m_model_tbl[i].MotionPlay(7, 0);
								m_model_pos[i]	= m_stage_pos_tbl[i];
								m_model_timer[i]	= 100.0f;
								m_model_tar_pos[i].Set(m_stage_pos_tbl[i].x , m_stage_pos_tbl[i].y + c_DOWN_POS, m_stage_pos_tbl[i].z);
								
								m_model_tbl[i].m_model.transform.localPosition	= m_model_pos[i];
								
								m_model_flow[i]	= eModelFlow.EndDown;
							}
						}
					}
					else
					{
						bool b_flg	= true;
						// Selected models start their final pose (motion 13) together: outside a
						// first setup once every selected model has arrived, on a first setup once
						// all six have.
						if(!m_first_setting)
						{
							// fragを見る.
							for(int j = 0; j < m_model_flow.Length; j++)
							{
								if(CheckMyPush(j)&&
									!m_end_check[j])
								{
									b_flg	= false;
								}
							}
						}
						else
						{
							// fragを見る.
							for(int j = 0; j < m_model_flow.Length; j++)
							{
								if(!m_end_check[j])
								{
									b_flg	= false;
								}
							}
						}
						
						if(b_flg)
						{
							m_model_tbl[i].MotionPlay(13, 0);
							m_model_flow[i] = eModelFlow.EndWait;
						}
					}
				}
				break;
			case eModelFlow.EndDown:
				PosMoveCalc(i, eModelFlow.End);
				break;
			case eModelFlow.EndWait:
				// Holds the final pose for m_end_timer seconds (4 by default) before End.
				m_model_pose_timer[i]	+= Time.deltaTime;
				if(m_model_pose_timer[i] > m_end_timer)
				{
					m_model_flow[i] = eModelFlow.End;
				}
				break;
			case eModelFlow.End:
			default:
				break;
			}
		}
	}

	// 向き調整.
	void RotMoveCalc(int no, eModelFlow next)
	{
		// Turns toward m_model_tar_rot at m_model_timer degrees per second. A current angle of 0
		// is read as 360 when the target is above 180, so the turn goes down. Example: target 270
		// moves from 360 to 270 instead of from 0 up. The arrival check compares whole degrees.
		float	move_speed	= m_model_timer[no] * Time.deltaTime;
		
		m_model_tbl[no].MotionPlay(1, 0);
		
		Vector3 local_euler_angle	= m_model_tbl[no].m_model.transform.localRotation.eulerAngles;
		if(local_euler_angle.y == 0.0f &&
		   (m_model_tar_rot[no].y - 180.0f > 0.0f))
		{
			local_euler_angle.y	= 360.0f;
		}

		m_model_tbl[no].m_model.transform.localRotation
			= Quaternion.Euler(Vector3.MoveTowards(local_euler_angle ,m_model_tar_rot[no], move_speed));

		// ターゲット値についたら行動を変更する.
		if((int)m_model_tbl[no].m_model.transform.localRotation.eulerAngles.y == (int)m_model_tar_rot[no].y)
		{
			m_model_flow[no] = next;
			m_model_tbl[no].MotionPlay(0, 0);
		}
	}
	
	// 座標調整.
	void PosMoveCalc(int no, eModelFlow next)
	{
		// Moves up to speed times frame time toward the target and switches to next on exact
		// arrival, which MoveTowards reaches once the remaining distance is within one step.
		float	move_speed	= m_model_timer[no] * Time.deltaTime;
		
		m_model_tbl[no].m_model.transform.localPosition
			= Vector3.MoveTowards(m_model_tbl[no].m_model.transform.localPosition
			                      ,m_model_tar_pos[no]
			                      , move_speed);

		// ターゲット値についたら行動を変更する.
		if(m_model_tbl[no].m_model.transform.localPosition == m_model_tar_pos[no])
			m_model_flow[no] = next;
	}
	void PosMoveCalc(int no)
	{
		float	move_speed	= m_model_timer[no] * Time.deltaTime;
		
		m_model_tbl[no].m_model.transform.localPosition
			= Vector3.MoveTowards(m_model_tbl[no].m_model.transform.localPosition
			                      ,m_model_tar_pos[no]
			                      , move_speed);
	}
	/// <summary>
	/// Moves like the other overload, but arrival enables the touch area, plays the given jump
	/// effect and restarts the jump sound on the sub channel.
	/// </summary>
	void PosMoveCalc(int no, BelvevexAEController ae)
	{
		float	move_speed	= m_model_timer[no] * Time.deltaTime;
		
		m_model_tbl[no].m_model.transform.localPosition
			= Vector3.MoveTowards(m_model_tbl[no].m_model.transform.localPosition
			                      ,m_model_tar_pos[no]
			                      , move_speed);

		// ターゲット値についたら行動を変更する.
		if(m_model_tbl[no].m_model.transform.localPosition == m_model_tar_pos[no])
		{
			m_touch_model_ui_tbl[no].SetActive(true);		// タッチ判定ON.
			// エフェクトを再生させる.
			ae.Play();
			if(m_audio_manager.IIsPlaying(TortezaAudioClipTbl.ePlayer2D.se_sub))
			{
				m_audio_manager.IStop2D(TortezaAudioClipTbl.ePlayer2D.se_sub);
			}

			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_jump),
			                        TortezaAudioClipTbl.ePlayer2D.se_sub, false);
		}
	}
	
	// ロード順番を設定.
	void InitMemberOrder()
	{
		// Outside a first setup, selected members are put first in member order and the rest
		// follow. Example: m_push_chara [4,1,-1,...] gives order [1,4,0,2,3,5].
		int[] init_member = new int[] {0,1,2,3,4,5};
		int[] init_push	  = new int[init_member.Length];
		if(!m_first_setting)
		{
			int[] rare_tbl = new int[init_member.Length];
					
			int sort_now = 0;
			// 態度を持つものを持ってくる.
			for(int i = 0; i < init_push.Length; i++)
			{
				rare_tbl[i]	= -1;
				for(int j = 0; j < init_member.Length; j++)
				{
					if(init_member[i] == m_push_chara[j])
					{
						rare_tbl[sort_now] = m_push_chara[j];
						sort_now++;
					}
				}
			}
			
			// 態度を持たないものを入れる.
			bool b_flg	= false;
			for(int i = 0; i < init_member.Length; i++)
			{
				b_flg	= false;
				for(int j = 0; j < init_member.Length; j++)
				{
					if(rare_tbl[j] == init_member[i])
					{
						b_flg	= true;
					}
				}
				
				if(!b_flg)
				{
					rare_tbl[sort_now] = init_member[i];
					sort_now++;
				}
			}
			
			init_member	= rare_tbl;
		}
		
		// 初期化.
		for(int i = 0; i < init_member.Length; i++)
		{
			init_push[i]	= -1;
		}
		
		// Rebuilds the selection in that same order, then compacts it, so the example selection
		// becomes [1,4,-1,-1,-1,-1].
		for(int i = 0; i < init_push.Length; i++)
		{
			for(int j = 0; j < init_member.Length; j++)
			{
				if(init_member[i] == m_push_chara[j])
				{
					init_push[i] = init_member[i];
				}
			}
		}
		
		init_push			= ListArrange(init_push);
		m_push_chara		= init_push;
		m_push_member_order	= init_member;
	}
	
	// エラーダイアログを開きます.
	void ErrorWindou(int no)
	{
		m_dialog_win.SetDialogType(0);
		m_dialog_win.SetButtonType(1);
		m_dialog_win.SetTitle(2);
		m_dialog_win.SetButtonTex(0, 0);
		m_dialog_win.SetTextCanvasParentFalse(true);

		string str = string.Empty;
		switch(no)
		{
		case 0:
			str		= talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.oshi_error_shortage);
			break;
		case 1:
			str		= talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.oshi_error_leader);
			break;
		case 2:
			str		= talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.oshi_error_fraud);
			break;
		default:
			str		= talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.oshi_error);
			break;
		}
		m_dialog_win.SetText(str);
		m_dialog_win.Open();
		
		m_dialog_win.SetDialogPosZ(-600.0f);
	}
	
	// キャラクター終了時の処理をセットする.
	void EndModelFlowSetting()
	{
		for(int i = 0; i < m_model_tbl.Length; i++)
		{
			m_model_flow[i]	= eModelFlow.EndStart;
		}
		
		for(int i = 0; i < m_model_tbl.Length; i++)
		{
			// まだモデルが出来てない
			if(!m_model_tbl[i].GetModelLoadComp())
			{
				// An unloaded, unselected model is finished at once and marked arrived so it never
				// blocks the others. Unloaded selected models go back to Load and follow the full
				// entry path.
				if(!m_first_setting)
				{
					if(!CheckMyPush(i))
					{
						m_model_flow[i] = eModelFlow.End;
						m_end_check[i]	= true;
					}
					else
					{
						m_model_flow[i] = eModelFlow.Load;
					}
				}
				else
				{
					m_model_flow[i] = eModelFlow.Load;	
				}
			}
			else // できていた.
			{
				// A model in motion 41 continues its JumpWait. A selected model in motion 7 is
				// sent to JumpInit again to come back on stage.
				if(m_model_tbl[i].GetMotionNo() == 41)
				{
					m_model_flow[i] = eModelFlow.JumpWait;
				}
				// 選ばれていて退場中ならば戻します.
				if(CheckMyPush(i)&&
				   m_model_tbl[i].GetMotionNo() == 7)
				{
					m_model_flow[i] = eModelFlow.JumpInit;
				}
			}
		}
	}
	
	// 自分自身を探します.
	bool CheckMyPush(int no)
	{
		// True when the member index appears anywhere in the current selection.
		for(int i = 0; i < m_push_chara.Length; i++)
		{
			if(m_push_chara[i] == no)
				return true;
		}
		
		return false;
	}
	
	// メンバーデータをセットします.
	void SetData()
	{
		// フラグを立てて返す.
		// 設定.
		int cnt;
		bool b_flg;
		
		// 1 for each selected member and 0 for the rest, indexed by member slot.
		int[] chara_flag = new int[m_push_chara.Length];
		
		for(int i = 0; i < m_push_chara.Length; i++)
		{
			b_flg	= false;
			if(!m_first_setting)
			{
				// 初回設定フラグがOFFのとき.
				TortezaAvatarMember buf_member = TortezaMenuData.GetAvatarMemberData(i);
				// チェック処理.
				for(cnt = 0; cnt < m_push_chara.Length; cnt++)
				{
					// A slot counts as chosen when the log base 2 of its member id is in the
					// selection, the same mapping Init uses.
					if(m_push_chara[cnt] == (int)Mathf.Log(buf_member.AvatarMemberId, 2.0f))
					{
						b_flg = true;
					}
				}
				
				if(b_flg)
				{
					chara_flag[i]	= 1;
					buf_member.Favorite	= true;
				}
				else
				{
					chara_flag[i]	= 0;
					buf_member.Favorite = false;
				}
				
				// データ入替.
				TortezaMenuData.SetAvatarMemberData(buf_member, i);
			}
			else
			{
				// チェック処理.
				for(cnt = 0; cnt < m_push_chara.Length; cnt++)
				{
					if(m_push_chara[cnt] == i)
					{
						b_flg = true;
						break;
					}
				}
				
				if(!b_flg)
				{
					chara_flag[i]	= 0;
				}
				else
				{
					chara_flag[i]	= 1;
				}
			}
		}
		
		
		// ボタンの当たり判定をOFFにする.
		BaseButtonEnable(false);
		
		if(!m_first_setting)
		{
			// Goes back to the previous flow, unless the detail previous mode is 1, in which case
			// it uses m_next_tbl[6]; Calc uses the same rule for the 9999 hit.
			if(TortezaMenuData.GetDetailPrevMode() != 1)
			{
				m_next_flow_no = m_prev_flow_no;
			}
			else
			{
				m_next_flow_no = m_next_tbl[6];
			}
			
			
			m_connect_oshi = true;			// 推し変更通信中フラグ.
			// Calc polls the reply each frame while m_connect_oshi is set. Buttons stay disabled
			// until a failure re-enables them.
			m_connect.FavoriteMemberListResponse();
		}
		else
		{
			// A first setup saves the flags locally and starts the exit at once, with no server
			// request.
			m_next_flow_no = m_next_tbl[0];
			m_out_wait_flg = true;
			m_out = true;
			for(int i = 0; i < m_push_chara.Length; i++)
			{
				TortezaMenuData.SetSelectParam(i, chara_flag[i]);
			}
			
			// 選択したからモーションを開始させる.
			EndModelFlowSetting();
		}
	}

	// インアニメ開始処理.
	override protected void InAnimeStartCalc()
	{
		// Plays the wipe out when the wipe is in its in_anim mode, so the screen is revealed as it
		// opens.
		if(m_wipe_manager.GetPlayMode() == TortezaWipeManager.eWipeMode.in_anim)
		{
			m_wipe_manager.WipeOutPlay();
		}

		if(m_btn_base_tbl != null)
		{
			for(int i = 0 ; i < m_btn_base_tbl.Length ; i++)
			{
				m_btn_base_tbl[i].Open();
			}
		}

		// サインインタイムロゴ表示.
		if(m_first_setting)
		{
			m_first_logo_gui.Open();
		}

		SetButtonUpdate();
		m_in_out.Open();
		m_mode	= eMenuMode.OutWait;
	}
	
	// 計算処理.
	override protected void Calc()
	{
		// キャラクター演算処理.
		ModelCalc();
		
		// Hit is read before the reply check, because a pending reply returns early and skips all
		// input for the frame.
		int hit_no = HitCheck();
		if(m_connect_oshi)
		{
			int res_no = m_connect.GetResponseResult();
			
			if(res_no >= 0)
			{
				// A negative result means no reply yet. Any nonzero result is treated as success
				// and starts the exit; 0 is failure.
				if(res_no != 0)
				{
					m_connect_oshi = false;		// 推し変更通信中フラグ.
					m_out_wait_flg = true;
					
					m_out = true;
					// キャラクター終了処理.
					EndModelFlowSetting();
					Debug.Log("oshi　Success");
				}
				else
				{
					Debug.Log("oshi　failed");
					m_connect_oshi = false;		// 推し変更通信中フラグ.
					
					AvatarResponse errorRes = TortezaMenuData.GetAvatarResponse();
					
					// データを戻す.
					if(m_buf_member != null)
					{
						
						// On failure the favorites from Init are written back into the menu data,
						// then the first matching error flag picks the message. If no flag is set,
						// no dialog opens.
						for(int i = 0; i < 6; i++)
						{
							m_buf_member[i].Favorite	= m_init_fav_tbl[i];
							TortezaMenuData.SetAvatarMemberData(m_buf_member[i], i);
						}
					}
					const int c_NO_DATA = 0;
					
					const int c_USE_LEADER = 1;
					
					const int c_NOT_MATCH_FAVORITE = 2;
					
					if(errorRes.noData)
					{
						ErrorWindou(c_NO_DATA);
					}
					else if(errorRes.useLeader)
					{
						ErrorWindou(c_USE_LEADER);
					}
					else if(errorRes.notMatchFavorite)
					{
						ErrorWindou(c_NOT_MATCH_FAVORITE);
					}
					
					BaseButtonEnable(true);
					
					m_connect_oshi = false;
				}
			}
			else
			{
				return;
			}
		}
		
		// ダイアログ操作.
		if(m_dialog)
		{
			// はいなら.
			if(m_dialog_win.GetTouchResult() == 0)
			{
				m_dialog_win.Close();
				SetData();
				m_dialog = false;
			}
			else if(m_dialog_win.GetTouchResult() == 1)
			{
				m_dialog = false;
			}
		}
		
		SetButtonUpdate();
		
		bool out_flg = false;
		
		// Menu hits are ignored while a dialog is open or the exit has started.
		if((hit_no >= 0)&&
		   (!m_dialog)&&
		   (!m_out_wait_flg))
		{
			// 戻る.
			if(hit_no >= 0 && hit_no < 6)
			{
				// 同一のものではないなら.
				if(m_next_tbl[hit_no] != m_this_flow_no)
				{
					m_next_flow_no = m_next_tbl[hit_no];
					out_flg = true;
				}
			}
			// 推しメン決定 or 何も中に場合に合わせて次を選択する.
			else if(hit_no == 9999)
			{
				// 今のものに合わせて戻るかどうかが決まる.
				if(TortezaMenuData.GetDetailPrevMode() != 1)
				{
					m_next_flow_no = m_prev_flow_no;
				}
				else
				{
					m_next_flow_no = m_next_tbl[6];
				}
				out_flg = true;
			}
			
			if(out_flg)
			{
				m_out_wait_flg = true;
			}
		}
	}
	
	// アウトアニメ開始処理.
	override protected void OutAnimeStartCalc()
	{
		// The exit waits until no button base reports IsFixAnim. After confirmation it also waits
		// until every model reaches End, which needs ModelCalc to keep running here.
		if(m_in_out != null)
		{
			// 子供がすべて閉じ切るのを待ちます.
			bool close_end = true;
			
			for(int i = 0; i < m_btn_base_tbl.Length; i++)
			{
				if(m_btn_base_tbl[i].IsFixAnim()) close_end = false;
			}
			
			if(m_out)
			{
				// キャラクターの演算処理.
				ModelCalc();
				
				// 動きが終わるまで待つ.
				for(int i = 0; i < m_model_flow.Length; i++)
				{
					if(m_model_flow[i] != eModelFlow.End)
					{
						close_end = false;
					}
				}
			}
			
			if(close_end)
			{
				// Starts the wipe once. When it ends, later loads are blocked and the screen
				// closes.
				if(!m_wipe_play)
				{
					m_wipe_manager.SetWipeInEnable(true);
					m_wipe_manager.WipeInPlay();
					m_wipe_play	= true;
				}


				if(!m_wipe_manager.IsWipeAnime())
				{
					m_load_stop	= true;
					
					// サインインタイムロゴ非表示.
					if(m_first_setting)
					{
						m_first_logo_gui.Close();
					}
					
					// ステート終了時用処理.
					TitleClose();

					m_in_out.Close();
					m_mode	= eMenuMode.End;
				}
			}
		}
	}
	
	// アウトアニメ待ち.
	override protected void OutAnimeWaitCalc()
	{
		ModelCalc();
		
		if(m_in_out != null)
		{
			// Models are deleted only after the GUI has closed and no load is running, so an
			// active load finishes first. Only loaded models are deleted.
			if(m_in_out.state == eGuiState.non&&!m_now_load)
			{
				// モデル削除.
				for(int i = 0; i < m_model_tbl.Length; i++)
				{
					if(m_model_tbl[i].GetModelLoadComp())
					{
						m_model_tbl[i].ModelDelete();
					}
				}
				
				// 背景表示.
				m_bg_obj.SetActive(false);
				m_main_menu.CommonBgEnable(true);
				
				m_mode = eMenuMode.Term;
			}
		}
		else
		{
			m_mode	= eMenuMode.Term;
		}
	}
	
	// ボタン押下チェック.
	int HitCheck()
	{
		int hit_no = -1;
		// Returns the first main button hit found, or -1 if none was hit.
		for(int scr_no = 0; scr_no < MAIN_BUTTON_NUM; scr_no++)
		{
			int no = m_main_btn_scr[scr_no].GetHitNo();
			if(no >= 0)
			{
				hit_no = no;
				break;
			}
		}
		
		return hit_no;
	}
	
	// ボタン有無チェック.
	// キャラクターをタッチするときに使います.
	int HitCheck2(Vector3 pos)
	{
		int hit_no = -1;
		TortezaTouchId touch_id	= null;
		
		// 画面の上でクリックすることによって
		Vector2 pos2D = m_tar_cam.ScreenToWorldPoint(pos);
		//Collider2Dを取得(1)
		Collider2D col2D = Physics2D.OverlapPoint(pos2D);
		if (col2D)
		{
			//ヒットしたかの確認(2)
			RaycastHit2D hit = Physics2D.Raycast(pos2D, -Vector2.up);
			
			if (hit)
			{
				//ヒットしたのは誰だろな
				touch_id	= hit.collider.gameObject.GetComponent<TortezaTouchId>();
				if(touch_id != null)
				{
					hit_no	= touch_id.No;
				}
			}
		}
		
		return hit_no;
	}
}
