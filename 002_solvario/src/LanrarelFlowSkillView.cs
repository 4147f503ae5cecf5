/*
 * Shows one card's details and offers two ways to raise its skill. One is picking material cards
 * in another flow; the other is spending 5000 soul after a confirmation dialog and a server
 * request. Init fills the texts, tints the card by its avatar member, and enables each of the two
 * buttons only when its cost can be met and the skill is below its maximum. Calc first waits on
 * any pending skill request, then steps the dialog through open, input and close, and otherwise
 * turns hit numbers into a flow change. ButtonHit and DialogCheckManager set the next flow and the
 * detail prev mode that the next flow reads.
 */
using UnityEngine;
using prironor.ui;

public class LanrarelFlowSkillView : TortezaFlowBase
{
	//	テキスト
	private const int c_DIALOG_CHECK = 0;

    
    private const int c_CHECK_SELECT    = 0;
    private const int c_CHECK_RETURN    = 1;
    
    /// <summary>
    /// Order of the buttons in m_ui_btn_tbl; Card and Soul react to clicks, Data to a long press.
    /// </summary>
    private enum eBtnID
    {
        Card = 0,
        Soul,
        Data,
    }
    private enum eSpriteID
    {
        Btn0 = 0,
        Btn1,
        State0,
        State1,
        State2,
        State3,
    }
    /// <summary>
    /// Order of text_temp in Init and of m_text_object; Campaign starts empty and only
    /// CampaignCheck(true) fills it.
    /// </summary>
    private enum eTextID
    {
        Number = 0,
        Name,
        Level,
        Hp,
        Sp,
        Ap,
        Skill0,
        Skill1,
        Skill2,
        Campaign,
    }

	/// <summary>
	/// Filled in Init from the flow data; entries 6, 7 and 8 are jump targets of the buttons and
	/// dialog, and Calc indexes 0 to 5 by hit number.
	/// </summary>
	protected int[] m_next_tbl;				//	次のシーケンスの番号
	
	public CguiBase m_in_out;				//	イン、アウトアニメ切り替え
	public CguiBase m_main;					//	メインアニメ切り替え
	public CguiBtnBase[] m_btn_base_tbl;    //	ボタン全般
	public TortezaSpriteChangeList[] m_sprite_change_tbl;//スプライトの切り替え
	public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;	//UI系ボタンデーブル

	private TortezaCardList m_card_list;		//	全てのカードが入ったリスト

	public SpriteRenderer m_card;			//	カード画像
	public TortezaTextBase[] m_text_object; 	//	テキスト表示集
	
	public LanrarelDialog[] m_dialog_tbl;	//	使用しているダイアログ

	public TortezaSpriteColorChange[] m_color_change;	//	カードの色
	
	public GameObject[] m_campaign;	//	キャンペーン
	
	protected int m_dialog_state;			//	使用中ダイアログ確認用
	/// <summary>
	/// True from the soul button press until the dialog close step ends; while set, Calc handles
	/// only the dialog.
	/// </summary>
	protected bool m_dialog;				//	ダイアログ状態

	protected string m_campaign_text;		//	キャンペーンの文章
	
	protected int m_select_id;				//	カード情報
	
	/// <summary>
	/// BaseButtonEnable keeps the soul and card buttons off whenever these flags are false.
	/// </summary>
	protected bool m_soul_check;			//	魂試行できるかチェック用
	protected bool m_card_check;			//	カード選択フラグ
	
	/// <summary>
	/// Soul amount read in Init; 5000 is needed for the soul button and is subtracted in the dialog
	/// preview.
	/// </summary>
	protected int m_now_soul;				//	不安定な心
	/// <summary>
	/// Card table scanned in Init to count usable material cards.
	/// </summary>
	protected int[] m_list_buf;				//	確認用リスト

	protected TortezaCard m_card_temp;			//	カードデータ保存用
	
	//	dl　独自DLの為追加
	protected bool m_connect_skill;			//	通信処理	
	public TortezaDialogManager m_dialog_win;	//	ダイアログ制御		省略用
	protected bool m_connect_retry;			//	通信処理	

	/// <summary>
	/// Pending dialog open and close steps, which Calc runs once the relevant button animations
	/// allow.
	/// </summary>
	protected bool m_dialog_open;
	protected bool m_dialog_close;
	/**
	 * 初期化
	 */
	public override void Init()
	{
		base.Init();
		
		m_card_list = TortezaCardListAsset.GetCardList();
		m_card_list.LoadListClear();
		
		//	リストはクリックしていないカードが入る
		m_list_buf = TortezaMenuData.GetCardTbl();
		

		// 0 is the default; ButtonHit and DialogCheckManager overwrite it to tell the next flow
		// where it came from.
		TortezaMenuData.SetDetailPrevMode(0);
		
		m_connect_skill = false;
		m_connect_retry = false;
		
		//	本来は次のsequenceまでのジャンプフローテーブル
		int next_num = int.Parse(m_data_str_tbl[2]);
		// Entry 2 gives the count of flow numbers that follow from entry 3.
		if(next_num > 0)
		{
			m_next_tbl = new int[ next_num];
			for(int i = 0; i < next_num; ++i)
			{
				m_next_tbl[i] = int.Parse(m_data_str_tbl[3 + i]);
			}
		}
		
		//	個数調べる,作成	ボタンからスプライト変更
		if( m_sprite_change_tbl != null)
		{
			//	個数分
			m_sprite_change_tbl[ (int)eBtnID.Card].m_sprite_change_list[ 0].SetSprite( 0);
			m_sprite_change_tbl[ (int)eBtnID.Card].m_sprite_change_list[ 1].SetSprite( 0);
			
			m_sprite_change_tbl[ (int)eBtnID.Soul].m_sprite_change_list[ 0].SetSprite( 1);
			m_sprite_change_tbl[ (int)eBtnID.Soul].m_sprite_change_list[ 1].SetSprite( 1);
			
			//	詳細
			m_sprite_change_tbl[ 2].m_sprite_change_list[ 0].SetSprite( 6);
			m_sprite_change_tbl[ 3].m_sprite_change_list[ 0].SetSprite( 2);
			m_sprite_change_tbl[ 4].m_sprite_change_list[ 0].SetSprite( 3);
			m_sprite_change_tbl[ 5].m_sprite_change_list[ 0].SetSprite( 4);
		}

		//UI系のイベント登録
		if( m_ui_btn_tbl != null)
		{
			m_ui_btn_tbl[ (int)eBtnID.Card].AddInputDelegate( prironor.ui.eEventType.CLICK, ButtonHit, ( int)eBtnID.Card);
			m_ui_btn_tbl[ (int)eBtnID.Soul].AddInputDelegate( prironor.ui.eEventType.CLICK, ButtonHit, ( int)eBtnID.Soul);
			m_ui_btn_tbl[ (int)eBtnID.Data].AddInputDelegate( prironor.ui.eEventType.LONGPRESS, ButtonHit, ( int)eBtnID.Data);
		}
		
		//	前回のフローで保持したカードのインスタンス
		m_select_id = TortezaMenuData.GetDetailCardId();
		// The detail card id stored by the previous flow selects both the card data and its
		// texture.
		int tex_no = TortezaMenuData.GetCardTexNo(m_select_id);
		m_card.sprite = m_card_list.GetCardSprite( tex_no); 
		
		//	下書き
		m_card_temp = TortezaMenuData.GetCard(m_select_id);
		string[] text_temp = new string[]{	talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.no) + (m_card_temp.OrderNo.ToString("D4")),
											m_card_temp.Name,
											m_card_temp.Lv.ToString() + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash)+ "<size=15>" + m_card_temp.MaxLv.ToString()+"</size>",
											m_card_temp.Hp.ToString(),
											m_card_temp.Power.ToString(),
											m_card_temp.Appeal.ToString(),
											m_card_temp.SkillName,
											talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.lv_harf_space)+ m_card_temp.SkillLv.ToString() + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash)+ "<size=15>" + m_card_temp.SkillMaxLv.ToString() +"</size>",
											m_card_temp.Profile,
											string.Empty,
										};
		// A card with no skill levels gets an empty skill level line.
		if(m_card_temp.SkillMaxLv == 0)
		{
			text_temp[(int)eTextID.Skill1] = string.Empty;
		}
		
		//	カードの色
		if(m_color_change != null)
		{
			qualanex.entity.Card card = TortezaMenuData.GetCardListData2(m_card_temp.CardID);
			// More than one avatar member gives dark gray; otherwise the tint index is log2 of the
			// single member id, truncated: id 8 gives 3, id 12 gives 3, and id 128 gives 7, above
			// 6, so silver is used.
			if(card.cardAvatarMemberList.Count > 1)
			{
				m_color_change[0].SetColor(new Color32((byte)60, (byte)60, (byte)60, (byte)255));
			}
			else
			{
				//	2のべき乗のLogを取り、シンプルに色判定
				int color = (int)Mathf.Log((float)card.cardAvatarMemberList[0].avatarMemberId, 2.0f);
				if(color > 6)
				{
					m_color_change[0].SetColor(new Color32((byte)192, (byte)192, (byte)192, (byte)255));
				}
				else
				{
					m_color_change[0].ColorChange(color);
				}
			}
		}
		
		
		//	テキスト使用位置更新
		for( int i = 0; i < m_text_object.Length; i += 1)
		{
			//	設定
			m_text_object[ i].SetCanvasParentFalse( true); //canvasをカメラにセットするのを補完
			m_text_object[ i].CreateText();
			m_text_object[ i].m_ofs_pos += new Vector3( 0.0f, 0.0f, -10.0f);
			// text_temp has ten entries, matched to m_text_object by index.
			m_text_object[ i].SetText( text_temp[ i]);
		}

		//	ボタンのアクティブ判定
		m_now_soul = TortezaMenuData.GetSyachihokon();
		// Counts possible skill material: selected or favorite cards are skipped, as are cards
		// whose compensation parameter for the chosen card is 0, and the chosen card itself.
		int same_card_num = 0;	//	除外カードのチェック
		for(int i = 0; i < m_list_buf.Length; i++)
		{
			m_card_temp = TortezaMenuData.GetCard(m_list_buf[i]);
			//	お気に入りと選択済みは計算から除外
			if(m_card_temp.Select || m_card_temp.Favorite)
			{
				continue;
			}
			//	対象となるカード Comp_num = 0
			int skill_temp = TortezaMenuData.GetSkillCompPar(m_select_id, m_list_buf[i]);

			//	コンペンセーションのパラメータを確認
			if(skill_temp != 0)
			{
				//	スキル上げに使う予定のカードは除外
				if(m_select_id == m_list_buf[i])
				{
					continue;
				}
			}
			else
			{
				//	進化素材を除外
				continue;
			}
			same_card_num++;
		}

		Color32 disable = new Color32(128, 128, 128, 255);
		// m_card_temp was reused in the loop, so it is reset to the chosen card; the card button
		// then works only when material exists and the skill is below a nonzero maximum.
		m_card_temp = TortezaMenuData.GetCard(m_select_id);
		
		//	カード状態得る
		if(same_card_num > 0 && (m_card_temp.SkillLv != m_card_temp.SkillMaxLv) &&
			m_card_temp.SkillMaxLv != 0)
		{
			//	ボタン画像変更
			m_sprite_change_tbl[0].m_sprite_change_list[1].SetVisible(false);
			m_card_check = true;
		}
		else
		{
			//	アクティブ状態の変更　枠画像の削除
			m_ui_btn_tbl[0].Enabled = false;
			m_card_check = false;
			
			//	フォント色変更
			m_color_change[1].SetColor(disable);
			m_color_change[2].SetColor(disable);
			
			//	ボタン・枠画像
			if(same_card_num > 0 || m_card_temp.SkillMaxLv == 0 || (m_card_temp.SkillLv == m_card_temp.SkillMaxLv))
			{
				// Sprite 1 of button 0 stays visible only when the skill could still rise but no
				// material card exists; every other disabled case hides it.
				m_sprite_change_tbl[0].m_sprite_change_list[1].SetVisible(false);
			}
		}
		
		
		//	魂の状態を得る
		if(m_now_soul >= 5000 && (m_card_temp.SkillLv != m_card_temp.SkillMaxLv) && 
			m_card_temp.SkillMaxLv != 0)
		{
			//	ボタン画像変更
			m_sprite_change_tbl[1].m_sprite_change_list[1].SetVisible(false);
			m_soul_check = true;
		}
		else
		{
			// Reached when soul is below 5000 (e.g. 4999) or the skill is at or has no maximum.
			m_ui_btn_tbl[1].Enabled = false;
			m_soul_check = false;
			
			m_color_change[3].SetColor(disable);
			m_color_change[4].SetColor(disable);
			// As with the card button, sprite 1 stays visible only when the skill can rise and
			// soul is below 5000.
			if(m_now_soul >= 5000 || m_card_temp.SkillMaxLv == 0 || 
					(m_card_temp.SkillLv == m_card_temp.SkillMaxLv))
			{
				m_sprite_change_tbl[1].m_sprite_change_list[1].SetVisible(false);
			}
		}

		//	キャンペーン処理
		m_campaign_text = "スキルアップ成功率\u3000○.○倍";
		// Campaign objects start hidden; m_campaign_text is shown only when CampaignCheck gets
		// true.
		CampaignCheck(false);
	}
	
	/**
	 * in開始計算
	 */
	protected override void InAnimeStartCalc()
	{
		// Waits for the card list to load, then reloads the card sprite, opens buttons and
		// animations, and goes to mode 2; mode 2 is set even when m_in_out or m_main is missing.
		if( m_card_list.GetEndLoad())
		{
			//	前回のフローで保持したカードのインスタンス
			int tex_no = TortezaMenuData.GetCardTexNo(m_select_id);
			m_card.sprite = m_card_list.GetCardSprite( tex_no); 
		
				//	アニメーション登録
				if( m_in_out != null && m_main != null)
				{
					//	アニメーション登録
					if( m_btn_base_tbl != null)
					{
						for( int i = 0; i < m_btn_base_tbl.Length; i += 1)
						{
							m_btn_base_tbl[ i].Open();
						}
					}
				
					//	アニメーション再生
						m_in_out.Open();
				
					m_main.Open();
				}
			
				m_mode = 2;
		}
	}
	
	/**
	 * メイン計算
	 */
	protected override void Calc()
	{
		int hit_state;
		bool transition_request = false;
		
		//	全ての選択が終わった状態
		hit_state = HitCheck();
		// A negative result means the request is pending, so the frame ends before dialog or hit
		// handling; a nonzero result sets m_out_wait_flg to leave for m_next_tbl[8], chosen when
		// the request was sent, and 0 is only logged.
		if(m_connect_skill)
		{
			int result = m_connect.GetResponseResult();
			if(result >= 0)
			{
				if(result != 0)
				{
					m_connect_skill = false;
					m_out_wait_flg = true;
					Debug.Log("skill　Success");
				}
				else
				{
					Debug.Log("skill　failed");
				}
			}
			else
			{
				//	通信が終わるまで処理を通さない
				return;
			}
		}
		if(m_dialog)
		{
			// Opening waits until no button reports IsFixAnim, then opens the dialog and disables
			// the base buttons.
			if(m_dialog_open)
			{
				bool anim_wait_flg = true;
				for(int i = 0; i < m_btn_base_tbl.Length; i++)
				{
					if(m_btn_base_tbl[i].IsFixAnim())
					{
						anim_wait_flg = false;
					}
				}
				if(anim_wait_flg)
				{
					//	ダイアログ開ける
					m_dialog_tbl[ m_dialog_state].Open();
					
					BaseButtonEnable(false);
					
					m_dialog_open = false;
				}
			}
			else if(m_dialog_close)
			{
				//	終了判定
				if( !m_dialog_tbl[ m_dialog_state].BtnFixIsPlay())
				{
					// Closing waits for the dialog's button animation, then restores the base
					// buttons and leaves dialog mode.
					m_dialog_tbl[ m_dialog_state].Close();
					BaseButtonEnable(true);
					
					m_dialog_close = false;
					m_dialog = false;
				}
				
			}
			else
			{
				//	チェック
				int push_num = m_dialog_tbl[m_dialog_state].PushNum();
				DialogCheckManager(push_num);
				m_dialog_tbl[m_dialog_state].PushInit();
				return;
			}
			
		}
		
		//	遷移持機可と選択中でない
		if(hit_state >= 0 && !m_out_wait_flg)
		{
			//	次のシーケンスへ
			if( hit_state >= 0 && hit_state < 6)
			{
				//	今のフローと上記の変数が違う場合
				if(m_next_tbl[hit_state] != m_this_flow_no)
				{
					// Hits 0 to 5 jump to the matching m_next_tbl entry unless it is this flow;
					// 9999 returns to the previous flow; other values leave transition_request
					// false.
					m_next_flow_no = m_next_tbl[hit_state];
					transition_request = true;
				}
			}
			else if(hit_state == 9999)	//	戻る
			{
				m_next_flow_no = m_prev_flow_no;
				transition_request = true;
			}
			
			//	フローの移動が決定
			if(transition_request)
			{
				//	遷移を行い可リクエストを開始
				m_out_wait_flg = true;
			}
		
		}
	}
	
	/**
	 * out開始計算
	 */
	protected override void OutAnimeStartCalc()
	{
		if( m_in_out != null && m_main != null)
		{
				int i;
				bool anim_wait_flg = true;
				for( i = 0; i < m_btn_base_tbl.Length; i++)
				{
					if( m_btn_base_tbl[ i].IsFixAnim())
					{
						anim_wait_flg = false;
					}
				}
				
				// Unlike the in phase, out also waits for any dialog button animation, and closes
				// the dialog if one is open.
				for(i = 0; i < m_dialog_tbl.Length; i++)
				{
					if(m_dialog_tbl[i].BtnFixIsPlay())
					{
						anim_wait_flg = false;
					}
				}
				
				if( anim_wait_flg)
				{
					//  ボタンのリセット
					TitleClose();
				
					for(i = 0; i < m_text_object.Length; i++)
					{
						m_text_object[i].SetEnable(false);
					}
					
					if(m_dialog)
					{
						m_dialog_tbl[m_dialog_state].Close();
					}

					//	アウトアニメ用ファイルを再生
					m_in_out.Close();
					m_mode = 6;
				}
		}
	}
	
	/**
	 * out待計算
	 */
	protected override void OutAnimeWaitCalc()
	{
		if( m_in_out != null && m_main != null)
		{
			if( m_in_out.state == eGuiState.non)
			{
				m_mode = 7;
			}
		}
		else
		{
			m_mode = 7;
		}
	}
	
	/**
	 * 当たり判定処理
	 * Return値：当たっている配列の番号
	 * 複数配列のオブジェクトを監視で来るように更新
	 */
	private int HitCheck()
	{
		// Returns the first non-negative hit number among the first seven m_main_btn_scr entries,
		// or -1.
		int hit_no = -1;
		for(int i = 0; i < 7; ++i)
		{
			int buf_no = this.m_main_btn_scr[i].GetHitNo();
			if(buf_no >= 0)
			{
				hit_no = buf_no;
				break;
			}
		}
		return hit_no;
	}
	
	/**
	 * ダイアログ処理
	 * @param i0 選択した番号
	 */
	private void DialogCheckManager(int i0)
	{
		// 0 confirms: next flow, prev mode 1 and the skill request are set, and Calc starts the
		// exit when the response succeeds; 1 closes the dialog; other values do nothing.
		switch(i0)
		{
			//	スキル上昇
			case 0:
				m_next_flow_no = m_next_tbl[8];
				TortezaMenuData.SetDetailPrevMode(1);
				m_connect_skill = true;
				m_connect.CompSkillResponse(-1);
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				break;
			//	閉じる
			case 1:
				m_dialog_close = true;
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				break;
		}
	}
	
	/**
	 * ボタン処理
	 * @param no 選択先の番号
	 */
	public void ButtonHit(int no)
	{
		switch(no)
		{
			//	カードの選択
			case (int)eBtnID.Card:
					//	次のフローへ移動
					if(!m_out_wait_flg)
					{
						// Leaves for material selection with prev mode 1 and select param 5 set to
						// 0; the buttons are disabled so no second press is taken.
						m_next_flow_no = m_next_tbl[7];
						m_out_wait_flg = true;
						BaseButtonEnable(false);
						
						//	飛び先のフローを判定する用
						TortezaMenuData.SetDetailPrevMode(1);
						TortezaMenuData.SetSelectParam(5, 0);
					}
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
					break;
			
			//	スキルレベルアップ
			case (int)eBtnID.Soul:
					// Ignored while a dialog is open or the screen is already leaving.
					if(!m_dialog && !m_out_wait_flg)
					{
						m_dialog = true;
						m_dialog_open = true;
						
						m_dialog_state = (int)c_DIALOG_CHECK;
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetCanvas(m_canvas);
						
						// The second line previews the soul change, e.g. 7200 becomes 2200.
						string[] check_text_temp = new string[] {talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.skill_up_soul_use), 
							talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.soul) + m_now_soul + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.rigth_arrow) + (m_now_soul - 5000),
							talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.check_ok) };
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetTextTable(check_text_temp);

						//	スプライトの変更
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(0,0,1);
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(0,1,0);
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(0,2,0);
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(0,3,0);
						
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(1,0,2);
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(1,1,1);
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(1,2,1);
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(1,3,1);
						
						// The compensation value picks the rate sprite: below 21 sprite 4, 21 to
						// 50 sprite 3, 51 to 80 sprite 2, 81 to 99 sprite 1, 100 and above sprite
						// 0; e.g. 60 gives 2.
						int present_num = TortezaMenuData.GetSkillCompPar(m_select_id, -1);
						if(present_num < 21)
						{
							m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(2,0,4);
						}
						else if(present_num < 51)
						{
							m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(2,0,3);
						}
						else if(present_num < 81)
						{
							m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(2,0,2);
						}
						else if(present_num < 100)
						{
							m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(2,0,1);
						}
						else
						{
							m_dialog_tbl[(int)c_DIALOG_CHECK].SetSprite(2,0,0);
						}
						
						m_dialog_tbl[(int)c_DIALOG_CHECK].SetTextTable(check_text_temp);
						m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
					}
					break;
			
			//	詳細参照
			case (int)eBtnID.Data:
					// A long press leaves for m_next_tbl[6] with prev mode 5, without a sound.
					if(!m_out_wait_flg)
					{
						m_next_flow_no = m_next_tbl[6];
						m_out_wait_flg = true;
						TortezaMenuData.SetDetailPrevMode(5);
					}
					break;
			
			default:
				break;			
		}
	}
	
	/**
	 *	ボタンの活性化フラグ
	 */
	private void BaseButtonEnable(bool state)
	{
		//全部をステートで切り替え
		for( int i = 0; i < m_ui_btn_tbl.Length; i += 1)
		{
			// Sets every UI button to state, then forces the card and soul buttons off if Init
			// found them unusable, so closing a dialog cannot re-enable them.
			m_ui_btn_tbl[i].Enabled = state;
		}
		
		//state関係なくスキルと魂のuiだったら切る
		if(!m_card_check)
		{
			m_ui_btn_tbl[0].Enabled = false;
		}
		if(!m_soul_check)
		{
			m_ui_btn_tbl[1].Enabled = false;
		}
	}
	
	/**
	 * キャンペーン処理
	 * @param flag アクティブ状態
	 */
	private void CampaignCheck(bool flag)
	{
		// true shows both campaign objects and writes m_campaign_text; false only hides the
		// objects.
		if(flag)
		{
			m_campaign[0].SetActive(true);
			m_campaign[1].SetActive(true);
			m_text_object[(int)eTextID.Campaign].SetText(m_campaign_text);
		}
		else
		{
			m_campaign[0].SetActive(false);
			m_campaign[1].SetActive(false);
		}
	}
	    	
}
