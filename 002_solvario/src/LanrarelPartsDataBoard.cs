/*
 * Shows the skill name, summary, level and color of an avatar's head and body parts on a GUI
 * panel. Texts are written either piece by piece through the SetHead and SetBody methods or all at
 * once by SetUserData. The two SetUserData overloads read part IDs and levels from different user
 * objects but fill the board the same way from the avatar parts master data. Open and Close run
 * the panel's CguiBase only when it is not already in the requested state.
 */
using UnityEngine;
using talvanex;
using qualanex.entity;
using qualanex.type;
using qualanex;

/// <summary>
/// 装飾選択部のデータ表示用
/// </summary>
public class LanrarelPartsDataBoard : MonoBehaviour {
	//!<GUI
	public CguiBase m_gui_base;
	public TortezaTextBase[] m_text_tbl;
	public TortezaSpriteColorChange[] m_col_chg_tbl;

	//!< テキスト
	private enum eTextID {	
		/// <summary>
		/// Values index m_text_tbl, so the inspector order must follow this list.
		/// </summary>
		head_name,	
		head_date,
		head_lv,	
		body_name,
		body_date,
		body_lv,
		text_max,
	}

	//!< カラーチェンジ
	private enum eColChg {
		/// <summary>
		/// Indices into m_col_chg_tbl: 0 for head, 1 for body.
		/// </summary>
		head,
		body
	}

	public void Init () {
		for (int i = 0; i < m_text_tbl.Length; ++i) {
			m_text_tbl[i].SetCanvasParentFalse(true);
			// Each call adds another -10 on Z, so repeated Init calls push the texts further along
			// Z.
			m_text_tbl[i].m_ofs_pos += new Vector3( 0, 0, -10 );
		}
	}

	/// <summary>
	/// 頭スキルの名前
	/// </summary>
	/// <param name="str">String.</param>
	public void SetHeadSkillName( string str) {
		m_text_tbl [(int)eTextID.head_name].SetText (str);
	}
	/// <summary>
	/// 頭スキルの内容
	/// </summary>
	/// <param name="str">String.</param>
	public void SetHeadSkillData( string str) {
		m_text_tbl [(int)eTextID.head_date].SetText (str);
	}

	/// <summary>
	/// 頭スキルのレベル
	/// </summary>
	/// <param name="lv">Lv.</param>
	/// <param name="max_lv">Max lv.</param>
	public void SetHeadSkillLv( int lv, int max_lv) {
		string str;
		// A maximum of 0 or less blanks the level; otherwise, for example, lv 3 and max_lv 5 show
		// Lv 3/5.
		if (max_lv > 0) {
			str = "Lv " + lv + "/" + max_lv;
			m_text_tbl [(int)eTextID.head_lv].SetText (str);
		} else {
			str = string.Empty;
			m_text_tbl [(int)eTextID.head_lv].SetText (str);
		}
	}
	/// <summary>
	/// 体のスキル名
	/// </summary>
	/// <param name="str">String.</param>
	public void SetBodySkillName( string str) {
		m_text_tbl [(int)eTextID.body_name].SetText (str);
	}
	/// <summary>
	/// 体のスキル内容
	/// </summary>
	/// <param name="str">String.</param>
	public void SetBodySkillData( string str) {
		m_text_tbl [(int)eTextID.body_date].SetText (str);
	}
	/// <summary>
	/// 体のスキルレベル
	/// </summary>
	/// <param name="lv">Lv</param>
	/// <param name="max_lv">Max lv.</param>
	public void SetBodySkillLv( int lv, int max_lv) {
		string str;
		if (max_lv > 0) {
			str = "Lv " + lv + "/" + max_lv;
			m_text_tbl [(int)eTextID.body_lv].SetText (str);
		} else {
			str = string.Empty;
			m_text_tbl [(int)eTextID.body_lv].SetText (str);
		}
	}

	/// <summary>
	/// 頭の色変え
	/// 0 = 黄色 ,1 = 青色, 2 = 赤色, 3 = 緑, 4 = 紫色
	/// </summary>
	/// <param name="col">Col.</param>
	public void SetHeadColor( int col ) {
		m_col_chg_tbl [(int)eColChg.head].ColorChange (col);
	}

	/// <summary>
	/// 体の色変え
	/// 0 = 黄色 ,1 = 青色, 2 = 赤色, 3 = 緑, 4 = 紫色
	/// </summary>
	/// <param name="col">Col.</param>
	public void SetBodyColor( int col) {
		m_col_chg_tbl [(int)eColChg.body].ColorChange (col);
	}

	/// <summary>
	/// ユーザーデータをセット
	/// </summary>
	/// <param name="user">User.</param>
	public void SetUserData( UserMeta user ) {
		AvatarParts ap;
		int ap_id, ap_lv, total_lv;
		string str = string.Empty;

		// 頭の加工データ
		ap_id = user.selectUserDeck.headUserAvatarParts.avatarPartsId;
		ap = TortezaMenuData.GetAvatarPartsMasterList (ap_id);
		ap_lv = user.selectUserDeck.headUserAvatarParts.skillLv;
		// The maximum level is the number of entries in the skill effect's level list. A part with
		// an effect ID of 0 or less has no levels, and its summary and level texts are blanked
		// below.
		if (ap.avatarPartsSkillEffectId > 0) {
			total_lv = ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
		}else{
			total_lv = 0;
		}

		// The color index is the base-2 logarithm of the member ID, truncated: 1 gives 0 and 2
		// gives 1.
		int no=(int)Mathf.Log( (float)ap.avatarMemberId, 2 );
		m_col_chg_tbl [(int)eColChg.head].ColorChange ( no );

		str = string.Empty;
		str = ap.avatarPartsSkillName;
		m_text_tbl [(int)eTextID.head_name].SetText (str);

		// The summary is fetched for this part at the user's current skill level, so it changes
		// with the level.
		if (total_lv > 0) {			
			str = string.Empty;
			str = TortezaMenuData.GetAvatarPartsSkillSummary( ap_id, ap_lv);
			m_text_tbl [(int)eTextID.head_date].SetText (str);

			str = string.Empty;
			str = "Lv " + ap_lv + "/" + total_lv;
			m_text_tbl [(int)eTextID.head_lv].SetText (str);
		} else {
			str = string.Empty;
			m_text_tbl [(int)eTextID.head_date].SetText (str);
			m_text_tbl [(int)eTextID.head_lv].SetText (str);
		}

		// 体の加工データ
		ap_id = user.selectUserDeck.bodyUserAvatarParts.avatarPartsId;
		ap = TortezaMenuData.GetAvatarPartsMasterList (ap_id);
		ap_lv = user.selectUserDeck.bodyUserAvatarParts.skillLv;
		if (ap.avatarPartsSkillEffectId > 0) {
			total_lv = ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
		}else{
			total_lv = 0;
		}

		no=(int)Mathf.Log( (float)ap.avatarMemberId, 2 );
		m_col_chg_tbl [(int)eColChg.body].ColorChange ( no );
		

		str = string.Empty;
		str = ap.avatarPartsSkillName;
		m_text_tbl [(int)eTextID.body_name].SetText (str);

		if (total_lv > 0) {			
			str = string.Empty;
			str = TortezaMenuData.GetAvatarPartsSkillSummary( ap_id, ap_lv);
			m_text_tbl [(int)eTextID.body_date].SetText (str);

			str = string.Empty;

			str = "Lv " + ap_lv + "/" + total_lv;
			m_text_tbl [(int)eTextID.body_lv].SetText (str);
		} else {
			str = string.Empty;
			m_text_tbl [(int)eTextID.body_date].SetText (str);
			m_text_tbl [(int)eTextID.body_lv].SetText (str);
		}
	}

	/// <summary>
	/// ユーザーデータをセット(アバター編集で使用)
	/// </summary>
	/// <param name="user">User.</param>
	public void SetUserData( TortezaUserMeta user ) {
		AvatarParts ap;
		int ap_id, ap_lv, total_lv;
		string str = string.Empty;

		// 頭の加工データ
		ap_id = (int)user.Deck.AvatarHeadId;
		ap = TortezaMenuData.GetAvatarPartsMasterList (ap_id);
		ap_lv = user.Deck.HeadLv;
		if (ap.avatarPartsSkillEffectId > 0) {
			total_lv = ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
		}else{
			total_lv = 0;
		}
		
		int no=(int)Mathf.Log( (float)ap.avatarMemberId, 2 );
		m_col_chg_tbl [(int)eColChg.head].ColorChange ( no );
		
		str = string.Empty;
		str = ap.avatarPartsSkillName;
		m_text_tbl [(int)eTextID.head_name].SetText (str);
		
		if (total_lv > 0) {			
			str = string.Empty;
			str = TortezaMenuData.GetAvatarPartsSkillSummary( ap_id, ap_lv);
			m_text_tbl [(int)eTextID.head_date].SetText (str);
			
			str = string.Empty;
			str = "Lv " + ap_lv + "/" + total_lv;
			m_text_tbl [(int)eTextID.head_lv].SetText (str);
		} else {
			str = string.Empty;
			m_text_tbl [(int)eTextID.head_date].SetText (str);
			m_text_tbl [(int)eTextID.head_lv].SetText (str);
		}
		
		// 体の加工データ
		ap_id = (int)user.Deck.AvatarBodyId;
		ap = TortezaMenuData.GetAvatarPartsMasterList (ap_id);
		ap_lv = user.Deck.BodyLv;
		if (ap.avatarPartsSkillEffectId > 0) {
			total_lv = ap.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
		}else{
			total_lv = 0;
		}
		
		no=(int)Mathf.Log( (float)ap.avatarMemberId, 2 );
		m_col_chg_tbl [(int)eColChg.body].ColorChange ( no );
		
		
		str = string.Empty;
		str = ap.avatarPartsSkillName;
		m_text_tbl [(int)eTextID.body_name].SetText (str);
		
		if (total_lv > 0) {			
			str = string.Empty;
			str = TortezaMenuData.GetAvatarPartsSkillSummary( ap_id, ap_lv);
			m_text_tbl [(int)eTextID.body_date].SetText (str);
			
			str = string.Empty;
			
			str = "Lv " + ap_lv + "/" + total_lv;
			m_text_tbl [(int)eTextID.body_lv].SetText (str);
		} else {
			str = string.Empty;
			m_text_tbl [(int)eTextID.body_date].SetText (str);
			m_text_tbl [(int)eTextID.body_lv].SetText (str);
		}
	}

	/// <summary>
	/// オープンさせる
	/// </summary>
	public void Open() {
		// Skipped while the state is already idle or open, so a repeated Open does not restart the
		// panel.
		if (!IsOpen ()) {
			m_gui_base.Open ();
		}
	}

	/// <summary>
	/// クローズさせる
	/// </summary>
	public void Close() {
		// Skipped while the state is non or close.
		if (!IsClose ()) {
			m_gui_base.Close ();
		}
	}

	/// <summary>
	/// オープン中かどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is open; otherwise, <c>false</c>.</returns>
	public bool IsOpen() {
		if (m_gui_base.state == eGuiState.idle || m_gui_base.state == eGuiState.open) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// クローズ中かどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is close; otherwise, <c>false</c>.</returns>
	public bool IsClose() {
		if (m_gui_base.state == eGuiState.non || m_gui_base.state == eGuiState.close) {
			return true;
		}
		return false;
	}
}
