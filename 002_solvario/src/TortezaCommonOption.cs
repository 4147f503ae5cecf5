using UnityEngine;

/// <summary>
/// 共通オプション (volumes 0..1 and the push settings). TortezaMenuData.GetCommonOption returns
/// it and SetCommonOption fills and saves it.
/// </summary>
[System.Serializable]
public class TortezaCommonOption {
	[SerializeField]
	protected float		m_bgm_vol;				// BGM音量
	[SerializeField]
	protected float		m_music_vol;			// 楽曲音量
	[SerializeField]
	protected float		m_se_vol;				// SE音量
	[SerializeField]
	protected float		m_voice_vol;			// ボイス音量
	[SerializeField]
	protected bool		m_notice_flg;			// お知らせ通知
	[SerializeField]
	protected bool		m_stamina_flg;			// スタミナ回復通知
	[SerializeField]
	protected int		m_blog_val;				// メンバーブログ通知

	public float BgmVol {
		get { return m_bgm_vol; }
		set { m_bgm_vol = value; }
	}
	public float MusicVol {
		get { return m_music_vol; }
		set { m_music_vol = value; }
	}
	public float SeVol {
		get { return m_se_vol; }
		set { m_se_vol = value; }
	}
	public float VoiceCol {
		get { return m_voice_vol; }
		set { m_voice_vol = value; }
	}
	public bool NoticeFlg {
		get { return m_notice_flg; }
		set { m_notice_flg = value; }
	}
	public bool StaminaFlg {
		get { return m_stamina_flg; }
		set { m_stamina_flg = value; }
	}
	public int BlogVal {
		get { return m_blog_val; }
		set { m_blog_val = value; }
	}
}
