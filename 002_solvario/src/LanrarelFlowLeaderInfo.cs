//---------------------------------------------------------------------------------
/*!
	@file	LanrarelFlowLeaderInfo.cs
	@brief	アバター情報で表示するフロー
*/
//---------------------------------------------------------------------------------
using UnityEngine;

//---------------------------------------------------------------------------------
/*!
	@brief	リーダー情報で表示するフロー
	@note	アバターの詳細画面を表示する（リーダーと友達）
*/
//---------------------------------------------------------------------------------
[AddComponentMenu("CUI/Flow/LanrarelFlowLeaderInfo")]
public class LanrarelFlowLeaderInfo : TortezaFlowBase {
	
	private enum eBg
	{
		live,
		sea,
	}
	
	// 表示文字(テキスト)
	private enum eTextTbl
	{
		/// <summary>
		/// Each value indexes m_text_tbl, so the array must list the twelve texts in this order:
		/// leader head, leader body, friend head, friend body, each as name, level and summary.
		/// </summary>
		leader_head_s_name,			//	リーダーアバター頭部情報名前
		leader_head_s_level,		//	リーダーアバター頭部情報レベル
		leader_head_s_data,			//	リーダーアバター頭部情報説明文
		leader_body_s_name,			//	リーダーアバター体部情報名前
		leader_body_s_level,		//	リーダーアバター体部情報レベル
		leader_body_s_data,			//	リーダーアバター体部情報説明文
		friend_head_s_name,			//	フレンドアバター頭部情報名前
		friend_head_s_level,		//	フレンドアバター頭部情報レベル
		friend_head_s_data,			//	フレンドアバター頭部情報説明文
		friend_body_s_name,			//	フレンドアバター体部情報名前
		friend_body_s_level,		//	フレンドアバター体部情報レベル
		friend_body_s_data,			//	フレンドアバター体部情報説明文
	}
	
	

	//-------------------------------------------------------------
	//bodyで参照しているので宣言
	public CguiBase				m_in_out;

	// アバター合成部分
	public LanrarelModelCapture m_model_cap;

	/// <summary>
	/// Entries 0-2 are tinted with the leader head's ColorNo; entries from 3 on use the friend's
	/// position in the member order.
	/// </summary>
	public TortezaSpriteColorChange[]		m_col_chg_tbl;				/**< スプライト色変え配列	*/
	public TortezaTextBase[]		m_text_tbl;				/**< テキスト配列	*/

	/// <summary>
	/// Filled by index from m_model_cap's sprite list once capture output is available.
	/// </summary>
	public SpriteRenderer[] m_avatar_spr_tbl;		// UI用(シーンではレンダラー)としてくぁuます
		
	public GameObject[]				m_bg_obj;				///<背景

	//選択したカードのナンバー
	protected int				m_select_op;

	/*!
		@brief	通信リトライ中
	*/
	protected bool				m_connect_retry;		

	/// <summary>
	/// Indices 0-5 map main button hits 0-5 to flow numbers.
	/// </summary>
	protected int[]				m_next_tbl;			// 次のシーンのフレンド



	//====================================================================================
	/*!
		@brief  初期化
		@param  none
		@return none
	 */
	public override void Init()
	{
		base.Init();

		// Uses the same data string layout as the other flows: a count at [2] and flow numbers
		// from [3].
		int next_max = int.Parse(m_data_str_tbl[2]);

		// とりあえずm_data_strは[2]を行く
		if(next_max > 0) {

			m_next_tbl  = new int[next_max];

			for(int loop = 0; loop < next_max; ++loop) {
				m_next_tbl[loop] = int.Parse(m_data_str_tbl[3 + loop]);
			}
		}
		//　文字をサブカメラの方にまで行かせる設定をfalseにしておく
		for (int loop = 0; loop<m_text_tbl.Length;loop ++)
		{
			m_text_tbl[loop].SetCanvasParentFalse(true);
		}

		// Holds head, body, goods and background part IDs, in the argument order of SetModelOrder.
		int[] setmodel = new int[4];
		// デッキに入っているカードIDから、カード情報を取得し、アバター画像を取得する

		// リーダーの情報突っ込んどいたらアバターがもらえるはず
		TortezaAvatarParts avatarParts;
		string text = string.Empty;

		// The deck number minus one is used as the dictionary key.
		TortezaDeck deck	= TortezaMenuData.GetDeckDic(TortezaMenuData.UseDeckNo-1);
		
		avatarParts = TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarHeadId);

		for (int loop = 0; loop < 3; ++loop) {
			m_col_chg_tbl[loop].ColorChange(avatarParts.ColorNo);
		}

		m_text_tbl[(int)eTextTbl.leader_head_s_name].SetText(avatarParts.SkillName);

		// A max level of 0 blanks both the level and the summary. Otherwise, for example, SkillLv
		// 3 of 10 shows "Lv 3/10" with the summary below it.
		if (avatarParts.SkillMaxLv == 0) {
			text    = string.Empty;
			m_text_tbl[(int)eTextTbl.leader_head_s_level].SetText(text);
			m_text_tbl[(int)eTextTbl.leader_head_s_data].SetText(text);
		}
		else {
			text    = "Lv " + avatarParts.SkillLv + "/" + avatarParts.SkillMaxLv;
			m_text_tbl[(int)eTextTbl.leader_head_s_level].SetText(text);
			m_text_tbl[(int)eTextTbl.leader_head_s_data].SetText(avatarParts.SkillSummary);
		}

		setmodel[0] = avatarParts.AvatarPartsId;

		avatarParts = TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarBodyId);

		m_text_tbl[(int)eTextTbl.leader_body_s_name].SetText(avatarParts.SkillName);

		if (avatarParts.SkillMaxLv == 0) {
			text    = string.Empty;
			m_text_tbl[(int)eTextTbl.leader_body_s_level].SetText(text);
			m_text_tbl[(int)eTextTbl.leader_body_s_data].SetText(text);
		}
		else {
			text    = "Lv " + avatarParts.SkillLv + "/" + avatarParts.SkillMaxLv;
			m_text_tbl[(int)eTextTbl.leader_body_s_level].SetText(text);
			m_text_tbl[(int)eTextTbl.leader_body_s_data].SetText(avatarParts.SkillSummary);
		}

		setmodel[1] = avatarParts.AvatarPartsId;


		// Goods and background are optional; an ID of 0 skips the lookup and passes 0.
		if (deck.AvatarGoodsId != 0)
		{
			setmodel[2] = TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarGoodsId).AvatarPartsId;
		}
		else
		{
			setmodel[2] = 0;
		}

		if (deck.AvatarBgId != 0)
		{
			setmodel[3] = TortezaMenuData.GetAvatarPartsDataInId(deck.AvatarBgId).AvatarPartsId;
		}
		else
		{
			setmodel[3] = 0;
		}

		// The leader model is requested first and the friend model at the second call below.
		m_model_cap.SetModelOrder(setmodel[0], setmodel[1], setmodel[2], setmodel[3]);

		// フレンド情報
		//=================================================================================
		// フレンドを取ってくる
		// AvatarMember
		System.Collections.Generic.List<qualanex.entity.AvatarMember> friendList = TortezaMenuData.GetAvatarMemberList();

		// 並び順からAvatarMemberのIDだけ引っこ抜く
		long[] memberList = new long[6];
		// List.Find returns null when no member has that orderNo, so members with orderNo 1-6 must
		// all be present or .id throws.
		memberList [0]	= friendList.Find(i => i.orderNo == 1).id;
		memberList [1]	= friendList.Find(i => i.orderNo == 2).id;
		memberList [2]	= friendList.Find(i => i.orderNo == 3).id;
		memberList [3]	= friendList.Find(i => i.orderNo == 4).id;
		memberList [4]	= friendList.Find(i => i.orderNo == 5).id;
		memberList [5]	= friendList.Find(i => i.orderNo == 6).id;


		setmodel = new int[4];

		TortezaUserMeta userDt = TortezaMenuData.GetUserMeta();
		qualanex.entity.AvatarParts	avatarInfo;

		int friendPos = 0;
		int skillLvMax = 0;
		long friendid = userDt.Deck.AvatarMemberId;

		// Finds the slot of the deck's member in the 1-6 order. For example, the member with
		// orderNo 4 gives 3. If no slot matches, friendPos stays 0.
		for (int loop = 0; loop < 6; loop++)
		{
			if(memberList[loop] ==	friendid)
			{
				friendPos	= loop;
				break;
			}
		}

		// The friend colour changers receive the position itself as the colour number.
		for (int loop = 3; loop < m_col_chg_tbl.Length; loop++)
		{
			m_col_chg_tbl[loop].ColorChange(friendPos);
		}

		avatarInfo	= TortezaMenuData.GetAvatarPartsMasterList((int)userDt.Deck.AvatarHeadId);
		m_text_tbl[(int)eTextTbl.friend_head_s_name].SetText(avatarInfo.avatarPartsSkillName);

		skillLvMax = 0;
		// The friend's max level is the number of level entries in the skill effect, and is 0 when
		// the effect ID is not positive.
		if (avatarInfo.avatarPartsSkillEffectId > 0)
		{
			skillLvMax = avatarInfo.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
		}

		if (skillLvMax == 0) {
			text    = string.Empty;
			m_text_tbl[(int)eTextTbl.friend_head_s_level].SetText(text);
			m_text_tbl[(int)eTextTbl.friend_head_s_data].SetText(text);
		}
		else
		{
			// The level comes from the friend deck's HeadLv, and the summary is looked up for that
			// part and level.
			text = "Lv " + userDt.Deck.HeadLv + "/" + skillLvMax;
			m_text_tbl[(int)eTextTbl.friend_head_s_level].SetText(text);

			text = TortezaMenuData.GetAvatarPartsSkillSummary((int)userDt.Deck.AvatarHeadId, (int)userDt.Deck.HeadLv);

			m_text_tbl[(int)eTextTbl.friend_head_s_data].SetText(text);
		}
		
		setmodel[0]	= avatarInfo.id;

		avatarInfo	= TortezaMenuData.GetAvatarPartsMasterList((int)userDt.Deck.AvatarBodyId);

		skillLvMax = 0;
		m_text_tbl[(int)eTextTbl.friend_body_s_name].SetText(avatarInfo.avatarPartsSkillName);

		if (avatarInfo.avatarPartsSkillEffectId > 0)
		{
			skillLvMax = avatarInfo.avatarPartsSkillEffect.avatarPartsSkillEffectLvList.Count;
		}

		if (skillLvMax == 0) {
			text    = string.Empty;
			m_text_tbl[(int)eTextTbl.friend_body_s_level].SetText(text);
			m_text_tbl[(int)eTextTbl.friend_body_s_data].SetText(text);
		}
		else
		{
			text = "Lv " + userDt.Deck.BodyLv + "/" + skillLvMax;
			m_text_tbl[(int)eTextTbl.friend_body_s_level].SetText(text);

			text = TortezaMenuData.GetAvatarPartsSkillSummary((int)userDt.Deck.AvatarBodyId, (int)userDt.Deck.BodyLv);

			m_text_tbl[(int)eTextTbl.friend_body_s_data].SetText(text);
		}
		
		setmodel[1]	= avatarInfo.id;

		// Unlike the leader's, the friend goods and background IDs are passed on without a parts
		// lookup.
		setmodel[2] = (int)userDt.Deck.AvatarGoodsId;
		setmodel[3] = (int)userDt.Deck.AvatarBgId;


		m_model_cap.SetModelOrder(setmodel[0], setmodel[1], setmodel[2], setmodel[3]);


		// とりあえずBGのオンオフ、サイズの設定をしてやるぜ
		int setBg = TortezaMenuData.GetSelectParam(9);

		// Select param 9 picks background 0 or 1; any other value leaves every background object
		// as it was.
		if (setBg == 0)
		{
			SetBg(0);
		}
		else if(setBg == 1)
		{
			SetBg(1);
		}

	}


	//====================================================================================
	/*!
		@brief  画面インアニメ開始
		@param  none
		@return none
	 */
	protected override void InAnimeStartCalc()
	{
		// インアニメを開始する
		m_in_out.Open();

		// インアニメ待ち
		m_mode = 2;
	}

	//====================================================================================
	/*!
		@brief  更新計算
		@param  none
		@return none
	 */
	protected override void Calc()
	{
		int hit;
		bool next_set = false;

		// Until GetOrderComp reports true, each frame copies every non-null captured sprite into
		// the matching renderer.
		if (!m_model_cap.GetOrderComp())
		{
			// アバター画像が出来たら、上書きしてやる処理
			for (int loop = 0; loop < m_avatar_spr_tbl.Length; ++loop)
			{
				if (m_model_cap.GetSpriteList()[loop] != null)
				{
					m_avatar_spr_tbl[loop].sprite = m_model_cap.GetSpriteList()[loop];
				}
			}
		}

		//HitCheck
		hit = HitCheck();

		// カードボタンだけ別処理無理やりこちらの処理で行う感じです
		//-----------------------------------------------------
		// 各ボタンが押されたのかチェック
		//-----------------------------------------------------

		if (hit >= 0 && !m_out_wait_flg)
		{
			// 通常サイズ
			if(hit >= 0 && hit < 6)
			{
				// 別のフロー遷移
				if(m_next_tbl[hit] != m_this_flow_no)
				{
					// Hits 0-5 use m_next_tbl, and an entry equal to the current flow is ignored.
					m_next_flow_no    = m_next_tbl[hit];
					next_set        = true;
				}
			}
			// 戻るボタンが押されました
			else if(hit == 9999) {
				// Hit 9999 returns to the previous flow; other hits are ignored on this screen.
				m_next_flow_no  = m_prev_flow_no;
				next_set        = true;
			}

			//------------------------------------------------
			// 遷移先があるか
			// 別フローだったら 0 出ない場合
			if (next_set)
			{
				m_out_wait_flg = true;
			}
		}
	}

	//====================================================================================
	/*!
		@brief  画面アウトアニメ開始
		@param  none
		@return none
	 */
	protected override void OutAnimeStartCalc()
	{
		if (m_in_out != null)
		{
			// checkIdle is never cleared, so the out animation starts on the first call whenever
			// m_in_out is set.
			bool checkIdle	= true;
			if (checkIdle)
			{
				TitleClose();

				m_in_out.Close();
				m_mode = 6;
			}
		}
	}

	//====================================================================================
	/*!
		@brief  画面アウトアニメ終了待ち
		@param  none
		@return none
	 */
	protected override void OutAnimeWaitCalc()
	{
		// Without m_in_out there is no animation to wait for, so the mode moves to 7 at once.
		if (m_in_out != null)
		{
			if (m_in_out.state == eGuiState.non)
			{
				m_mode = 7;
			}
		}
		else
		{
			m_mode	= 7;
		}
	}
	
	//-------------------------------------------------------------
	// メニュー画面にいるときのみボタンがに代
	// ダイアログ開いてる時は動かさない
	private int	HitCheck()
	{
		
		int res = -1;
		
		// The first of the seven main buttons to report a non-negative hit wins; -1 means no hit.
		for (int loop = 0; loop < 7; loop++)
		{
			int	hit	= m_main_btn_scr[loop].GetHitNo();
			if (hit >= 0)
			{
				res = hit;
				break;
			}
		}
		return res;
	}

	// 背景のオンオフ
	private	void	SetBg(int num)
	{
		// Activates only the background at index num and deactivates all others.
		for (int loop = 0; loop < m_bg_obj.Length; loop++)
		{
			if (loop != num)
			{
				m_bg_obj[loop].SetActive(false);
			}
			else
			{
				m_bg_obj[loop].SetActive(true);
			}
		}
	}

}
