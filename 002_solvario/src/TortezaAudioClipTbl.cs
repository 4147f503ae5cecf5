/*
 * Maps sound names to clips in an inspector-filled array. Each eAudioClipSE value is the array
 * index of its clip, and GetAudioClip reads that slot directly. eAudioClip continues the same
 * numbering for background music. ePlayer2D holds the 2D channel numbers that are passed to the
 * audio manager.
 */
using UnityEngine;

public class TortezaAudioClipTbl : MonoBehaviour {
	/// <summary>
	/// Values run from 0 in declaration order and index m_audio_clip_tbl directly, so the array
	/// must list clips in this order, and inserting a member shifts every later index.
	/// </summary>
	public enum eAudioClipSE {
		cmn_cancel = 0,
		cmn_error,
		cmn_ok_l,
		cmn_ok_s,
		cmn_select,
		gacha_arm01,
		gacha_arm02,
		gacha_out01,
		gacha_out02,
		gacha_result,
		gacha_rhythm,
		home_board,
		member_miss_skill,
		member_spirit,
		member_success_limit_up,
		member_success_lv_up,
		member_success_skill,
		member_super_success_lv_up,
		bgm_basic,
		bgm_event,
		cmn_slide_in,
		cmn_slide_out,
		cmn_jump,
		gacha_in,
		gacha_present_open,
		gacha_present_box,
		gacha_result_hyper,
		gacha_result_super,
		result_city,
		result_clear,
		result_countup,
		result_curd_open,
		result_failed,
		result_gageup,
		result_mission_clear,
		result_rank,
		result_rank_up,
		result_sister_city,
		result_sister_city_lock,
		op_music_01,
		op_voice_01,
		op_voice_02,
		op_voice_03,
		op_voice_04,
		op_voice_05,
		op_voice_06,
		gacha_member_pause,
		gacha_member_run,
		gacha_box,
		gacha_box_break,
	};

	// TortezaMenuData.BgmNo の値 (今流れている曲)
	public enum eAudioClip {
		/// <summary>
		/// Takes bgm_basic's value 18, so the next member, mus_live4us, becomes 19, the same number
		/// as bgm_event.
		/// </summary>
		mus_music = eAudioClipSE.bgm_basic,	// メニュー BGM
		mus_live4us,						// 楽曲の試聴 (チャンネル 7)
	};

	// BelvevexAudioManager の 2D チャンネル番号。IPlay2D / IStop2D / IIsPlaying へそのまま渡すので int の定数
	public static class ePlayer2D {
		public const int se_sub = 1;
		public const int se = 3;
		public const int bgm = prironor.audio.BelvevexAudioManager.C_BGM_CHANNEL_ID;
	}

	public AudioClip[] m_audio_clip_tbl;

	/// <summary>
	/// No bounds check: an index outside the array length throws IndexOutOfRangeException.
	/// </summary>
	public AudioClip GetAudioClip(int no) {
		return(m_audio_clip_tbl[no]);
	}

	public AudioClip GetAudioClip(eAudioClipSE no) {
		return(GetAudioClip((int)no));
	}
}
