/*
 * Plays a card's level-up result screen. An intro animation, normal or great, plays first, and the
 * result window then opens showing the card's stats from before the upgrade. An experience gauge
 * then fills once for each level gained, updating HP, power and appeal at each pass, and stops at
 * the card's current experience share. Init reads the before values and the server result from
 * TortezaMenuData. Calc, which accumulates Time.deltaTime each call, drives the sounds, the intro
 * timing, the window opening, GageCalc and the text flashing. ButtonHit only sets flags that Calc,
 * GageCalc and the out-animation methods read later.
 */
using UnityEngine;
using prironor.ae;
using prironor.ui;
using talvanex;

/// <summary>
/// 強化
/// </summary>
public class LanrarelFlowStrengtheningLvup : TortezaFlowBase
{
	/// <summary>
	/// Indices into m_ae_obj. m_result + 3 picks NormalAnim (3) or GreatAnim (4) as the intro, 0
	/// and 1 are the matching window animations, 2 is the per-level effect and 5 plays once after
	/// the gauge ends.
	/// </summary>
	private enum eAeID
	{
		Normal = 0,
		Gread = 1,
		LevelUp = 2,
		NormalAnim = 3,
		GreatAnim = 4,
		LevelUp2 = 5
	}

	/// <summary>
	/// Values match the ButtonHit cases, because Init registers each m_ui_btn_tbl entry with its
	/// own index, so the table order must follow this enum.
	/// </summary>
	private enum eBtnID
	{
		Ok = 0,
		AnimSkip = 1,
		GageSkip = 2
	}

	/// <summary>
	/// Matches the server result kept in m_result, which picks the sound delay, the sound effect
	/// and the intro and window animations.
	/// </summary>
	private enum eResult
	{
		Normal = 0,
		Great = 1
	}

	/// <summary>
	/// Index order shared by m_text and m_text_object. Hp, Sp and Ap show the level data's Hp,
	/// Power and Appeal, and Gage shows the experience still needed.
	/// </summary>
	private enum eTextID
	{
		No = 0,
		Name = 1,
		Level = 2,
		Hp = 3,
		Sp = 4,
		Ap = 5,
		Gage = 6
	}

	private const float c_DELAY_CHANGE = 3f;

	/// <summary>
	/// Filled from m_data_str_tbl, whose entry 2 holds the count and entries 3 onward the values.
	/// It stays null when the count is zero, and ButtonHit reads index 6.
	/// </summary>
	protected int[] m_next_tbl;

	public BelvevexAEController[] m_ae_obj;

	public CguiBase m_in_out;

	public CguiBase m_main;

	public CguiBtnBase[] m_btn_base_tbl;

	public TortezaSpriteChangeList[] m_sprite_change_tbl;

	public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;

	public GameObject m_fade_object;

	public GameObject m_back_obj;

	public SpriteRenderer[] m_sprite_render;

	public TortezaTextBase[] m_text_object;

	private TortezaCardList m_card_list;

	public Transform m_gage;

	protected int m_select_id;

	protected bool favo;

	private int m_result;

	private bool m_win_init;

	private float m_time;

	private bool m_end_movie;

	public int test_success;

	protected TortezaCard m_card_data;

	protected string[] m_text;

	protected LanrarelTextFlash m_text_flash;

	protected CguiBase m_fade;

	protected Color32 m_text_color_base;

	protected Color32 m_text_color_change;

	protected int m_before_hp;

	protected int m_before_sp;

	protected int m_before_ap;

	protected int m_before_Lv;

	protected float m_sound_timer;

	/// <summary>
	/// Seconds to wait before the success sound: this one for a normal result, m_sound_delay_r for
	/// a great one.
	/// </summary>
	public float m_sound_delay_n = 1f;

	public float m_sound_delay_r = 1f;

	protected bool m_sound_f;

	private float m_start_par;

	/// <summary>
	/// Levels gained by the upgrade, from the current level minus the level before it.
	/// </summary>
	private int m_up_level;

	/// <summary>
	/// Levels the gauge has animated through so far, from 0 up to m_up_level.
	/// </summary>
	private int m_up_cnt;

	/// <summary>
	/// Experience needed for the level the gauge currently shows.
	/// </summary>
	private int m_next_exp;

	/// <summary>
	/// Gauge fill from 0 to 1, applied as the x scale of m_gage.
	/// </summary>
	private float m_gage_par;

	public float m_gage_speed = 0.5f;

	private bool m_gage_skip;

	private TortezaCardLv m_card_lv_data;

	private int m_need_exp;

	private bool m_gage_end;

	private bool m_first_skill_up;

	private bool m_act_play;

	public override void Init()
	{
		base.Init();
		m_card_list = TortezaCardListAsset.GetCardList();
		m_card_list.LoadListClear();
		m_text_flash = base.gameObject.AddComponent<LanrarelTextFlash>();
		m_text_flash.Init();
		m_text_color_base = new Color32(68, 68, 68, byte.MaxValue);
		m_text_color_change = new Color32(35, 123, byte.MaxValue, byte.MaxValue);
		// Select params 0 to 4 hold the stats from before strengthening. Param 3 is the gauge fill
		// as a percentage, divided by 100 further down.
		m_before_hp = TortezaMenuData.GetSelectParam(0);
		m_before_sp = TortezaMenuData.GetSelectParam(1);
		m_before_ap = TortezaMenuData.GetSelectParam(2);
		m_start_par = TortezaMenuData.GetSelectParam(3);
		m_before_Lv = TortezaMenuData.GetSelectParam(4);
		// Replaces the prefab reference with a live instance parented under this flow.
		m_fade_object = Object.Instantiate(m_fade_object);
		m_fade_object.transform.localPosition = new Vector3(0f, 0f, -502f);
		m_fade_object.transform.parent = base.transform;
		m_fade = m_fade_object.GetComponent<CguiBase>();
		// With a count of 0 no next table is built, so the OK button would have no flow to read.
		int num = int.Parse(m_data_str_tbl[2]);
		favo = false;
		if (num > 0)
		{
			m_next_tbl = new int[num];
			for (int i = 0; i < num; i++)
			{
				m_next_tbl[i] = int.Parse(m_data_str_tbl[3 + i]);
			}
		}
		m_result = TortezaMenuData.GetServerResult();
		if (m_sprite_change_tbl != null)
		{
			m_sprite_change_tbl[0].m_sprite_change_list[0].SetSprite(1);
			m_sprite_change_tbl[0].m_sprite_change_list[1].SetSprite(0);
			m_sprite_change_tbl[0].m_sprite_change_list[2].SetSprite(0);
			m_sprite_change_tbl[0].m_sprite_change_list[3].SetSprite(0);
			m_sprite_change_tbl[1].m_sprite_change_list[0].SetSprite(6);
			m_sprite_change_tbl[2].m_sprite_change_list[0].SetSprite(2);
			m_sprite_change_tbl[3].m_sprite_change_list[0].SetSprite(3);
			m_sprite_change_tbl[4].m_sprite_change_list[0].SetSprite(4);
			m_sprite_change_tbl[5].m_sprite_change_list[0].SetSprite(0);
			m_sprite_change_tbl[5].m_sprite_change_list[1].SetSprite(0);
			m_sprite_change_tbl[6].m_sprite_change_list[0].SetSprite(0);
			m_sprite_change_tbl[6].m_sprite_change_list[1].SetSprite(0);
		}
		if (m_ui_btn_tbl != null)
		{
			for (int j = 0; j < m_ui_btn_tbl.Length; j++)
			{
				m_ui_btn_tbl[j].AddInputDelegate(eEventType.CLICK, ButtonHit, j);
			}
		}
		m_select_id = TortezaMenuData.GetDetailCardId();
		if (m_sprite_render != null)
		{
			int cardTexNo = TortezaMenuData.GetCardTexNo(m_select_id);
			for (int k = 0; k < m_sprite_render.Length; k++)
			{
				if (m_sprite_render[k] != null)
				{
					m_sprite_render[k].sprite = m_card_list.GetCardSprite(cardTexNo);
				}
			}
		}
		m_card_data = TortezaMenuData.GetCard(m_select_id);
		TortezaMenuData.GetCardTexNo(m_select_id);
		// For example, level 5 before and 8 now gives m_up_level 3. Level 5 data is then loaded,
		// so the gauge can count the stats upward from there.
		m_up_level = m_card_data.Lv - m_before_Lv;
		m_card_lv_data = TortezaMenuData.GetLvData(m_select_id, m_card_data.Lv - m_up_level);
		// Built in eTextID order. The level text reads like "5/<size=17>MaxLv</size>", and the
		// gauge text is filled at the end of Init.
		m_text = new string[7]
		{
			LanrarelTextTable.GetText(eTextTblYt.no) + m_card_data.OrderNo.ToString("D4"),
			m_card_data.Name,
			(m_card_data.Lv - m_up_level) + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_data.MaxLv + "</size>",
			m_card_lv_data.Hp.ToString(),
			m_card_lv_data.Power.ToString(),
			m_card_lv_data.Appeal.ToString(),
			string.Empty
		};
		m_next_exp = TortezaMenuData.GetNextExpCardId(m_card_data.CardID, m_card_data.Lv - m_up_level);
		for (int l = 0; l < m_text_object.Length; l++)
		{
			m_text_object[l].SetCanvasParentFalse(true);
			m_text_object[l].CreateText();
			m_text_object[l].m_ofs_pos += new Vector3(0f, 0f, -10f);
		}
		m_win_init = false;
		m_end_movie = false;
		m_time = 0f;
		m_audio_manager.IStop2D(4);
		m_gage_par = m_start_par / 100f;
		m_gage.transform.localScale = new Vector3(m_gage_par, 1f, 1f);
		// For example, m_next_exp 200 with a start of 40 percent gives a 0.4 scale and shows 200 -
		// 80 = 120.
		m_text[6] = (m_next_exp - (int)((float)m_next_exp * m_gage_par)).ToString();
	}

	/// <summary>
	/// Waits until the card list has loaded, sets the sprites again, and starts the intro chosen by
	/// the result before moving to mode 2.
	/// </summary>
	protected override void InAnimeStartCalc()
	{
		if (m_card_list.GetEndLoad())
		{
			int cardTexNo = TortezaMenuData.GetCardTexNo(m_select_id);
			for (int i = 0; i < m_sprite_render.Length; i++)
			{
				if (m_sprite_render[i] != null)
				{
					m_sprite_render[i].sprite = m_card_list.GetCardSprite(cardTexNo);
				}
			}
			m_ae_obj[m_result + 3].Play();
			m_back_obj.SetActive(true);
			m_mode = 2;
		}
	}

	protected override void Calc()
	{
		// The success sound waits for its delay, then stops anything still on channel 1 and plays
		// once on that channel. m_sound_f keeps it from repeating.
		if (!m_sound_f)
		{
			if (m_result == 1)
			{
				if (m_sound_timer < m_sound_delay_r)
				{
					m_sound_timer += Time.deltaTime;
				}
				else
				{
					if (m_audio_manager.IIsPlaying(1))
					{
						m_audio_manager.IStop2D(1);
					}
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_super_success_lv_up), 1, false);
					m_sound_f = true;
				}
			}
			else if (m_sound_timer < m_sound_delay_n)
			{
				m_sound_timer += Time.deltaTime;
			}
			else
			{
				if (m_audio_manager.IIsPlaying(1))
				{
					m_audio_manager.IStop2D(1);
				}
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_success_lv_up), 1, false);
				m_sound_f = true;
			}
		}
		if (!m_win_init)
		{
			// Once the intro stops playing, a further 3 seconds must pass before the window opens.
			// ButtonHit case 1 sets m_end_movie directly and skips this wait.
			if (!m_end_movie)
			{
				if (m_ae_obj[m_result + 3].IsPlaying())
				{
					return;
				}
				m_time += Time.deltaTime;
				if (3f < m_time)
				{
					m_end_movie = true;
					m_ae_obj[m_result + 3].SetVisible(false);
					if (m_audio_manager.IIsPlaying(3))
					{
						m_audio_manager.IStop2D(3);
					}
				}
			}
			else
			{
				// The two cases differ only in the window animation, 0 or 1. Both write the
				// initial texts and start the looping gauge sound on channel 3, which GageCalc
				// stops.
				switch (m_result)
				{
				case 0:
				{
					m_back_obj.SetActive(false);
					if (m_btn_base_tbl != null)
					{
						for (int j = 0; j < m_btn_base_tbl.Length; j++)
						{
							m_btn_base_tbl[j].Open();
						}
					}
					m_fade.Open();
					m_in_out.Open();
					m_main.Open();
					m_ae_obj[0].Play();
					for (int k = 0; k < m_text_object.Length; k++)
					{
						m_text_object[k].SetText(m_text[k]);
					}
					m_win_init = true;
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_gageup), 3, true);
					break;
				}
				case 1:
				{
					m_back_obj.SetActive(false);
					if (m_btn_base_tbl != null)
					{
						for (int i = 0; i < m_btn_base_tbl.Length; i++)
						{
							m_btn_base_tbl[i].Open();
						}
					}
					m_fade.Open();
					m_in_out.Open();
					m_main.Open();
					m_ae_obj[1].Play();
					for (int l = 0; l < m_text_object.Length; l++)
					{
						m_text_object[l].SetText(m_text[l]);
					}
					m_win_init = true;
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_gageup), 3, true);
					break;
				}
				}
			}
		}
		else if (!m_gage_end)
		{
			GageCalc();
		}
		m_text_flash.run();
		// After the first gained level, the level text is rebuilt every frame in the change color.
		// ColorToString gives 237bff, followed by the flash alpha text.
		if (0 < m_up_cnt)
		{
			m_text_object[2].SetText("<color=#" + ColorToString(m_text_color_change) + m_text_flash.GetRichAlpha() + ">" + (m_card_data.Lv - m_up_level + m_up_cnt) + "</color>" + LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=17>" + m_card_data.MaxLv + "</size>");
		}
		m_text_color_change.a = m_text_flash.GetColor32Alpha();
		// Compared against m_card_lv_data, which GageCalc advances, so a stat turns to the
		// flashing color once the shown level exceeds the old value.
		if (m_before_hp < m_card_lv_data.Hp)
		{
			m_text_object[3].SetColor(m_text_color_change);
		}
		if (m_before_sp < m_card_lv_data.Power)
		{
			m_text_object[4].SetColor(m_text_color_change);
		}
		if (m_before_ap < m_card_lv_data.Appeal)
		{
			m_text_object[5].SetColor(m_text_color_change);
		}
		// After the gauge ends and the level-up effect has finished, that effect is hidden and
		// animation 5 plays. m_act_play makes this happen only once.
		if (m_gage_end && !m_act_play && !m_ae_obj[2].IsPlaying())
		{
			m_act_play = true;
			m_ae_obj[2].SetVisible(false);
			m_ae_obj[5].Play();
		}
		HitCheck();
	}

	/// <summary>
	/// Waits until no button reports IsFixAnim, then closes the title, texts, fade and window, and
	/// moves to mode 6.
	/// </summary>
	protected override void OutAnimeStartCalc()
	{
		if (!(m_in_out != null) || !(m_main != null))
		{
			return;
		}
		bool flag = true;
		for (int i = 0; i < m_btn_base_tbl.Length; i++)
		{
			if (m_btn_base_tbl[i].IsFixAnim())
			{
				flag = false;
			}
		}
		if (flag)
		{
			TitleClose();
			for (int j = 0; j < m_text_object.Length; j++)
			{
				m_text_object[j].SetEnable(false);
			}
			m_fade.Close();
			m_in_out.Close();
			m_mode = 6;
		}
	}

	/// <summary>
	/// When the window reaches the non state, moves to mode 7 and restarts the BGM on channel 4,
	/// which Init stopped. The downloaded clip is used when the flag is set.
	/// </summary>
	protected override void OutAnimeWaitCalc()
	{
		if (m_in_out != null && m_main != null)
		{
			if (m_in_out.state == eGuiState.non)
			{
				m_mode = 7;
				if (!TortezaMenuData.BgmDlUseFlg)
				{
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), 4, true);
				}
				else
				{
					m_audio_manager.IPlay2D(TortezaMenuData.BgmDlClip.m_audio_clip, 4, true);
				}
				TortezaMenuData.BgmNo = 18;
			}
		}
		else
		{
			m_mode = 7;
		}
	}

	/// <summary>
	/// Returns the hit number from the first of the seven main button scripts that reports one of 0
	/// or more, or -1 when none does.
	/// </summary>
	private int HitCheck()
	{
		int result = -1;
		for (int i = 0; i < 7; i++)
		{
			int hitNo = m_main_btn_scr[i].GetHitNo();
			if (0 <= hitNo)
			{
				result = hitNo;
				break;
			}
		}
		return result;
	}

	private int HitCheck2(Vector3 pos)
	{
		int result = -1;
		TortezaTouchId tortezaTouchId = null;
		// Returns the TortezaTouchId number of the 2D collider under a screen point, or -1 when none
		// is hit.
		Vector2 origin = m_tar_cam.ScreenToWorldPoint(pos);
		if ((bool)Physics2D.OverlapPoint(origin))
		{
			// OverlapPoint has already confirmed a collider under the point. The raycast from that
			// point supplies a hit whose collider may carry the id.
			RaycastHit2D raycastHit2D = Physics2D.Raycast(origin, -Vector2.up);
			if ((bool)raycastHit2D)
			{
				tortezaTouchId = raycastHit2D.collider.gameObject.GetComponent<TortezaTouchId>();
				if (tortezaTouchId != null)
				{
					result = tortezaTouchId.No;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Case 0 sets the next flow only once, guarded by m_out_wait_flg, but plays the OK sound on
	/// every press. Case 2 makes GageCalc jump to the end and shows the level effect only if none
	/// has played.
	/// </summary>
	public void ButtonHit(int no)
	{
		switch (no)
		{
		case 0:
			if (!m_out_wait_flg)
			{
				m_next_flow_no = m_next_tbl[6];
				m_out_wait_flg = true;
			}
			m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
			break;
		case 1:
			m_ae_obj[m_result + 3].SetVisible(false);
			m_end_movie = true;
			break;
		case 2:
			m_gage_skip = true;
			if (m_audio_manager.IIsPlaying(1))
			{
				m_audio_manager.IStop2D(1);
			}
			if (!m_first_skill_up)
			{
				m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank_up), false);
				m_ae_obj[2].Play();
				m_first_skill_up = true;
			}
			m_ui_btn_tbl[2].SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Two lowercase hex digits per channel without alpha. For example, (68, 68, 68) gives 444444.
	/// </summary>
	private string ColorToString(Color32 src)
	{
		string text = string.Empty;
		text += src.r.ToString("x2");
		text += src.g.ToString("x2");
		text += src.b.ToString("x2");
		return text;
	}

	/// <summary>
	/// Called each frame until m_gage_end is set. The normal path animates the gauge, and the skip
	/// path sets the final state in one call.
	/// </summary>
	private void GageCalc()
	{
		string text = string.Empty;
		Vector3 localScale;
		if (!m_gage_skip)
		{
			// With the default speed of 0.5, one full pass of the gauge takes 2 seconds.
			m_gage_par += m_gage_speed * Time.deltaTime;
			text = (m_next_exp - (int)((float)m_next_exp * m_gage_par)).ToString();
			// While levels remain, reaching 1 wraps the gauge to 0, counts the level and loads
			// that level's experience and stats. For example, m_up_level 2 gives two wraps.
			if (m_up_level != m_up_cnt)
			{
				if (1f <= m_gage_par)
				{
					m_gage_par = 0f;
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank_up), false);
					m_ae_obj[2].Play();
					m_first_skill_up = true;
					m_up_cnt++;
					m_next_exp = TortezaMenuData.GetNextExpCardId(m_card_data.CardID, m_card_data.Lv - m_up_level + m_up_cnt);
					m_card_lv_data = TortezaMenuData.GetLvData(m_select_id, m_card_data.Lv - m_up_level + m_up_cnt);
					m_text_object[3].SetText(m_card_lv_data.Hp.ToString());
					m_text_object[4].SetText(m_card_lv_data.Power.ToString());
					m_text_object[5].SetText(m_card_lv_data.Appeal.ToString());
					text = m_next_exp.ToString();
				}
			}
			else if (m_card_data.MaxLv == m_card_data.Lv)
			{
				m_gage_par = 1f;
				text = LanrarelTextTable.GetText(eTextTblYt.not_up_short);
				m_ui_btn_tbl[2].SetActive(false);
				m_gage_end = true;
				m_audio_manager.IStop2D(3);
			}
			else if (m_gage_par >= (float)m_card_data.Exp / (float)m_next_exp)
			{
				m_gage_par = (float)m_card_data.Exp / (float)m_next_exp;
				text = (m_next_exp - m_card_data.Exp).ToString();
				m_ui_btn_tbl[2].SetActive(false);
				m_gage_end = true;
				m_audio_manager.IStop2D(3);
			}
		}
		else
		{
			// The skip jumps straight to the current level's data and final fill, using the same
			// max-level and experience rules as the animated path.
			m_up_cnt = m_up_level;
			m_next_exp = TortezaMenuData.GetNextExpCardId(m_card_data.CardID, m_card_data.Lv);
			m_card_lv_data = TortezaMenuData.GetLvData(m_select_id, m_card_data.Lv);
			m_text_object[3].SetText(m_card_lv_data.Hp.ToString());
			m_text_object[4].SetText(m_card_lv_data.Power.ToString());
			m_text_object[5].SetText(m_card_lv_data.Appeal.ToString());
			if (m_card_data.MaxLv == m_card_data.Lv)
			{
				m_gage_par = 1f;
				text = LanrarelTextTable.GetText(eTextTblYt.not_up_short);
				m_gage_end = true;
				m_audio_manager.IStop2D(3);
			}
			else
			{
				m_gage_par = (float)m_card_data.Exp / (float)m_next_exp;
				text = (m_next_exp - m_card_data.Exp).ToString();
				m_gage_end = true;
				m_audio_manager.IStop2D(3);
			}
		}
		// The text and the scale are applied on every call, including the call that ends the
		// gauge.
		m_text_object[6].SetText(text);
		localScale = new Vector3(m_gage_par, 1f, 1f);
		m_gage.transform.localScale = localScale;
	}
}
