/*
 * Shows the outcome of a skill level-up for one card. A result animation plays first. Then the
 * card's number, name and skill level appear with a failure telop, or on success with telops, a
 * level-up effect and a flashing skill level, and the OK button sets the next flow. Init picks the
 * card from the previous mode stored in TortezaMenuData, and InAnimeStartCalc waits for the card
 * sprites to load before starting the result animation. Calc then steps through the sequence each
 * frame using m_result, m_end_movie, m_init_flag, m_telop_isplay and m_act_play, and the Out
 * methods close the UI and restart the BGM that Init stopped.
 */
using UnityEngine;
using uGUI;
using prironor.ui;
using prironor.ae;

public class LanrarelFlowSkillLvup : TortezaFlowBase
{
	//	ボタンタイプ
	private enum eBtnID
	{
		/// <summary>
		/// Values match the index each m_ui_btn_tbl entry passes to ButtonHit, so button 0 acts as
		/// OK and button 1 as skip; any further button falls to the default case.
		/// </summary>
		Ok = 0,
		Skip,
	}
	private enum eTextID
	{
		No = 0,
		Name,
		Skill,
	}
	/// <summary>
	/// Indices into m_ae_obj; the result animation is m_result + 3, so Fail (0) plays FailAnim (3)
	/// and Success (1) plays SuccessAnim (4).
	/// </summary>
	private enum eAeID
	{
		Fail = 0,
		Success,
		LevelUp,
		FailAnim,
		SuccessAnim,
		LevelUp2
	}
	private enum eResult
	{
		Fail = 0,
		Success,
	}
	
	/// <summary>
	/// Seconds Calc waits after the result animation stops before hiding it and opening the UI,
	/// unless the skip button ends the wait first.
	/// </summary>
	const float c_DELAY_CHANGE = 3.0f;	//	アニメ変更の時間

	/// <summary>
	/// Filled from the flow data in Init; ButtonHit reads entry 6, so the data must list at least
	/// seven flows.
	/// </summary>
	protected int[] m_next_tbl;			//	次のシーケンスの番号

	public prironor.ae.BelvevexAEController[] m_ae_obj;
	public CguiBase m_in_out;			//	イン、アウトアニメ切り替え
	public CguiBase m_main;				//	メインアニメ切り替え
	public CguiBtnBase[] m_btn_base_tbl;//	ボタン全般
	public TortezaSpriteChangeList[] m_sprite_change_tbl; //	スプライトの切り替え
	public BelvevexUIButtonAdvanced[] m_ui_btn_tbl;//UI系ボタンデーブル
	public GameObject m_fade_object;	//	フェード用オブジェクト
	public GameObject m_back_obj;		//	ガラス表面用
	public SpriteRenderer[] m_sprite_render;	//	カード本体
	public SpriteRenderer[] m_enable_sprite;	//	アクティブ時の表示
	public TortezaTextBase[] m_text_object;			//	テキスト表示集

	protected int m_base_id;	//	カードのテーブル内id
	protected bool favo;	//	最愛の人
	
	private TortezaCardList m_card_list;	//	全てのカードが入ったリスト

	/// <summary>
	/// Server result plus one, compared against eResult: 0 is treated as Fail and 1 as Success.
	/// </summary>
	private int m_result;				//	選択した結果
	/// <summary>
	/// False until the card texts and UI open animations have been started; until then Calc only
	/// waits on the result animation.
	/// </summary>
	private bool m_init_flag;			//	アニメ初期化フラグ
	
	protected int m_type;				//	カードの場所
		
	private float m_time;				//	画面が止まるまでの時間
	private bool m_end_movie;			//	進化の画面演出が終わったか
		
	public int test_result;			//	テスト用		０：失敗　＞１：成功
	protected TortezaCard m_card_temp;			//	カードの情報
	protected string[] m_text;				//	テキストの数値
	
	protected CguiBase m_fade;	//	フェードアウト用
	
	protected LanrarelTextFlash m_text_flash;	//	点滅用文字の制御クラス
	protected Color32 m_text_color_change; 	//	色の変更用

	//	BGM済み止め用	次のステートでBGM再生
	protected float m_sound_timer;			//	成否ジングルの後BGMスタートさせるためのタイマー
	public float m_sound_delay_s = 1.0f;		//	成功ジングル待ち時間
	public float m_sound_delay_m = 1.0f;		//	失敗ジングル待ち時間
	/// <summary>
	/// Set once the success or miss jingle has played, so it plays only once.
	/// </summary>
	protected bool m_sound_f;
	
	//telopにAEを合わせたかったので作成
	private bool m_telop_isplay = false;
	/// <summary>
	/// Guards the one-time hand-off on success from the level-up effect (m_ae_obj 2) to m_ae_obj 5.
	/// </summary>
	private bool m_act_play = false;

	
	/**
	 * 初期化
	 */
	public override void Init()
	{
		base.Init();
		
		m_card_list = TortezaCardListAsset.GetCardList();
		m_card_list.LoadListClear();
		
		//	テキスト点滅開始
		m_text_flash = base.gameObject.AddComponent<LanrarelTextFlash>();
		m_text_flash.Init();
		//	テキストの追加カラー
		m_text_color_change = new Color32( 35, 123, 255, 255);

		//	振り分けコマンドから持ってきたデータ
		m_fade_object = Object.Instantiate(m_fade_object);
		// The copied fade object sits in front at z -502; its CguiBase is opened with the result
		// UI and closed on exit.
		m_fade_object.transform.localPosition = new Vector3(0.0f, 0.0f, -502.0f);
		m_fade_object.transform.parent = transform;
		m_fade = m_fade_object.GetComponent<CguiBase>();
		
		//	本来は次のsequenceまでのジャンプフローテーブル
		int next_num = int.Parse(m_data_str_tbl[2]);
		favo = false;
		// Entry 2 of the flow data holds the count of flow numbers that follow from entry 3; with
		// a count of 7, entries 3 to 9 fill m_next_tbl[0] to [6].
		if(next_num > 0)
		{
			m_next_tbl = new int[ next_num];
			for(int i = 0; i < next_num; ++i)
			{
				m_next_tbl[i] = int.Parse(m_data_str_tbl[3 + i]);
			}
		}
		
		// Adding one lets the value index eResult directly and, with +3, the result animation in
		// m_ae_obj.
		m_result = TortezaMenuData.GetServerResult() + 1;
		
		//	個数調べる,作成	ボタンからスプライト変更
		if( m_sprite_change_tbl != null)
		{
			//	個数分
			m_sprite_change_tbl[ (int)eBtnID.Ok].m_sprite_change_list[ 0].SetSprite( 1);
			m_sprite_change_tbl[ (int)eBtnID.Ok].m_sprite_change_list[ 1].SetSprite( 0);
			m_sprite_change_tbl[ (int)eBtnID.Ok].m_sprite_change_list[ 2].SetSprite( 0);
			m_sprite_change_tbl[ (int)eBtnID.Ok].m_sprite_change_list[ 3].SetSprite( 0);
			m_sprite_change_tbl[ (int)eBtnID.Skip].m_sprite_change_list[ 0].SetSprite( 5);
			
			//	テキスト枠
			m_sprite_change_tbl[ 2].m_sprite_change_list[ 0].SetSprite( 1);
			// Tables 2 and 3 hold the text frame sprites, after the two button entries.
			m_sprite_change_tbl[ 2].m_sprite_change_list[ 1].SetSprite( 1);
			m_sprite_change_tbl[ 3].m_sprite_change_list[ 0].SetSprite( 1);
			m_sprite_change_tbl[ 3].m_sprite_change_list[ 1].SetSprite( 1);
		}
		
		//UI系のイベント登録
		if( m_ui_btn_tbl != null)
		{
			for( int i = 0; i < m_ui_btn_tbl.Length; i += 1)
			{
				// Each button passes its own array index to ButtonHit.
				m_ui_btn_tbl[ i].AddInputDelegate(prironor.ui.eEventType.CLICK, ButtonHit, i);
			}
		}
		
		//	前回までのフローを確認し、シーンの切り替えを行う
		m_type = TortezaMenuData.GetDetailPrevMode();
		// Mode 0 comes from the evolution screen, mode 1 from the detail screen;
		// LanrarelFlowSkillView stores 1 before starting a skill-up request or card selection.
		switch(m_type)
		{
			//	進化画面
			case 0:
				//	素材リスト
				for(int i = 2; i < m_enable_sprite.Length; i++)
				{
					m_enable_sprite[i].enabled = false;
				}
				m_enable_sprite[0].enabled = true;
				m_enable_sprite[1].enabled = true;

				//	進化スタートの場合
				//	進化対象フェードする
				if(TortezaMenuData.GetDestCardTbl() != null)
				{
					// Renderers 3 and 4 show the card from select parameter 0, only when a
					// destination card table exists.
					int tex_no = TortezaMenuData.GetSelectParam(0);
					m_sprite_render[3].sprite = m_card_list.GetCardSprite(tex_no);
					m_sprite_render[4].sprite = m_card_list.GetCardSprite(tex_no);
				}
				
				// The card instance may have been replaced, so SelectIdUpdate re-points the stored
				// detail card id at the table entry with the same ID.
				m_card_temp = TortezaMenuData.GetCardInId(TortezaMenuData.GetLongParam());
				//	カードのインスタンスが変更の可能性ある為
				//	もう一度参照し直す
				SelectIdUpdate(m_card_temp.ID);
				// GetCardSprite is given CardID minus one here, so CardID 12 uses index 11.
				m_base_id = m_card_temp.CardID - 1;
				break;
			
			//	詳細画面
			case 1:
				//	アクティブにする
				for(int i = 2; i < m_enable_sprite.Length; i++)
				{
					m_enable_sprite[i].enabled = true;
				}
				m_enable_sprite[0].enabled = false;
				m_enable_sprite[1].enabled = false;
			
				//	詳細
				int card_id = TortezaMenuData.GetDetailCardId();
				m_card_temp = TortezaMenuData.GetCard(card_id);
				m_base_id = m_card_temp.CardID - 1;

				break;
		}

		//	進化の場合、プレイアー画像を同じカードに置き換える
		m_sprite_render[0].sprite = m_card_list.GetCardSprite( m_base_id);
		// Renderers 0 to 2 all show the chosen card; InAnimeStartCalc repeats this once loading
		// has ended so the loaded sprites are used.
		m_sprite_render[1].sprite = m_card_list.GetCardSprite( m_base_id);
		m_sprite_render[2].sprite = m_card_list.GetCardSprite( m_base_id);
		
		//	下書きデータ
		m_text = new string[]{talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.no) + (m_card_temp.OrderNo.ToString("D4")),
								m_card_temp.Name, 
								m_card_temp.SkillLv.ToString() + talvanex.LanrarelTextTable.GetText(talvanex.eTextTblYt.slash) + "<size=17>" +m_card_temp.SkillMaxLv.ToString()+"</size>" } ;
		
		//	テキスト使用位置更新
		for( int i = 0; i < m_text_object.Length; i += 1)
		{
			//	設定
			m_text_object[ i].SetCanvasParentFalse( true); //canvasをカメラにセットするのを補完
			// m_text lines up with eTextID: OrderNo padded to four digits (7 becomes 0007), name,
			// and skill level over max in a smaller size; Calc only shows these once the result
			// animation is over.
			m_text_object[ i].CreateText();
			// Moves each text 10 units toward the camera on z.
			m_text_object[ i].m_ofs_pos += new Vector3( 0.0f, 0.0f, -10.0f);
		}
		
		m_init_flag = false;
		m_end_movie = false;
		m_time = 0.0f;
		
		//	念のためBGM停止
		m_audio_manager.IStop2D((int)TortezaAudioManager.eAudio2DCh.BGM);	//	音止め
		
		//	つかっていないobjectを非表示
		m_ae_obj[ 0].SetVisible( false);
		// Telop and level-up effects 0, 1, 2 and 5 stay hidden until Calc plays them; 3 and 4 are
		// the result animations.
		m_ae_obj[ 1].SetVisible( false);
		m_ae_obj[ 2].SetVisible( false);
		m_ae_obj[ 5].SetVisible( false);
	}

	/**
	 * in開始計算
	 */
	protected override void InAnimeStartCalc()
	{
		// Runs each frame until the card list reports loading ended, then reassigns the sprites,
		// switches to mode 2 and starts the result animation.
		if( m_card_list.GetEndLoad())
		{
			//	進化の場合、プレイアー画像を同じカードに置き換える
			m_sprite_render[0].sprite = m_card_list.GetCardSprite( m_base_id);
			m_sprite_render[1].sprite = m_card_list.GetCardSprite( m_base_id);
			m_sprite_render[2].sprite = m_card_list.GetCardSprite( m_base_id);
			
			//	進化スタートの場合
			//	進化対象フェードする
			if(TortezaMenuData.GetDestCardTbl() != null)
			{
				int tex_no = TortezaMenuData.GetSelectParam(0);
				m_sprite_render[3].sprite = m_card_list.GetCardSprite(tex_no);
				m_sprite_render[4].sprite = m_card_list.GetCardSprite(tex_no);
			}

			m_mode = 2;
			
			m_back_obj.SetActive(true);
			//	演出開始
			m_ae_obj[ m_result + 3].Play();
		}
	}
	
	/**
	 * メイン計算
	 */
	protected override void Calc()
	{
		
		//	演出中にBGM停止忘れ
		if(!m_sound_f)
		{
			// The jingle waits m_sound_delay_m (miss) or m_sound_delay_s (success) seconds; any SE
			// still playing is cut before it starts.
			if(m_result != (int)eResult.Success)	//	Fail
			{
				if(m_sound_timer < m_sound_delay_m)
				{
					m_sound_timer += Time.deltaTime;
				}
				else
				{
					if(m_audio_manager.IIsPlaying((int)TortezaAudioManager.eAudio2DCh.SE))
					{
						m_audio_manager.IStop2D((int)TortezaAudioManager.eAudio2DCh.SE);
					}
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_miss_skill), (int)TortezaAudioManager.eAudio2DCh.SE, false);
					m_sound_f = true;
				}
			}
			else	//	Success
			{
				if(m_sound_timer < m_sound_delay_s)
				{
					m_sound_timer += Time.deltaTime;
				}
				else
				{
					if(m_audio_manager.IIsPlaying((int)TortezaAudioManager.eAudio2DCh.SE))
					{
						m_audio_manager.IStop2D((int)TortezaAudioManager.eAudio2DCh.SE);
					}
					m_audio_manager.IPlay2D(m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.member_success_skill), (int)TortezaAudioManager.eAudio2DCh.SE, false);
					m_sound_f = true;
				}
			}
			
		}
		
	
		//	アニメーション再生とテキスト切り替えタイミングの指示
		if(!m_init_flag)
		{
			//	アクティブにする
			m_ui_btn_tbl[ 0].Enabled = true;
			
			// While the result animation plays, Calc returns here and skips the text flash and hit
			// check; after it stops, 3 s more must pass.
			if(!m_end_movie)
			{
				//	アニメーション待ち
				if(m_ae_obj[ m_result + 3].IsPlaying())
				{
					return;
				}
				
				m_time += Time.deltaTime;
				if(m_time > c_DELAY_CHANGE)
				{
					m_end_movie = true;
					m_ae_obj[ m_result + 3].SetVisible( false);
				}
			}
			else
			{
				// Both results open the same UI and texts; they differ only in the telops Calc
				// plays afterwards.
				switch(m_result)
				{
					//	失敗
					case (int)eResult.Fail:
						m_back_obj.SetActive(false);
						
						//	アニメーション登録
						if( m_btn_base_tbl != null)
						{
							for( int i = 0; i < m_btn_base_tbl.Length; i += 1)
							{
								m_btn_base_tbl[ i].Open();
							}
						}
						
						m_fade.Open();
						m_in_out.Open();
						m_main.Open();
					
						for(int i = 0; i < m_text_object.Length; i++)
						{
							m_text_object[i].SetText(m_text[i]);
						}
						
						m_init_flag = true;
						
						break;
					//	成功
					case (int)eResult.Success:
						m_back_obj.SetActive(false);
						
						//	BGMは次のステートで再生

						
						//	アニメーション登録
						if( m_btn_base_tbl != null)
						{
							for( int i = 0; i < m_btn_base_tbl.Length; i += 1)
							{
								m_btn_base_tbl[ i].Open();
							}
						}
						
						m_fade.Open();
						m_in_out.Open();
						m_main.Open();
					
						for(int i = 0; i < m_text_object.Length; i++)
						{
							m_text_object[i].SetText(m_text[i]);
						}
						
						m_init_flag = true;
						
						break;
					
				}
			}
		}
		else	//	アニメーションの初期化が終わった状態
		{
		    // Runs once, after the in/out open animation finishes: failure plays telop 0, success
		    // plays 1 and 2 plus the rank-up SE.
		    if(!m_telop_isplay&&!m_in_out.IsOpenPlaying())
		    {
				switch(m_result)
				{
					case (int)eResult.Fail:
						m_ae_obj[0].Play();
						break;
					case (int)eResult.Success:
						m_ae_obj[1].Play();
						m_ae_obj[2].Play();
						m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.result_rank_up), false);
						break;
				}
				m_telop_isplay = true;
			}
			
			if(m_result != (int)eResult.Fail)
			{
				// Once effect 2 has finished it is hidden and effect 5 plays, only once.
				if(!m_act_play && m_telop_isplay && !m_ae_obj[ 2].IsPlaying())
				{
					m_act_play = true;
					m_ae_obj[ 2].SetVisible( false);
					m_ae_obj[ 5].Play();
				}
			}
		}
		
		// On success the skill text is rebuilt every frame: ColorToString gives 237bff for (35,
		// 123, 255), and the alpha from m_text_flash follows it in the color tag, so only the
		// current level blinks.
		if(m_result != (int)eResult.Fail)
		{
			m_text_flash.run();
			m_text_object[(int)eTextID.Skill].SetText("<color=#" + ColorToString(m_text_color_change) + m_text_flash.GetRichAlpha() +">" +
				m_card_temp.SkillLv.ToString() + "</color>/<size=17>" + m_card_temp.SkillMaxLv.ToString()+"</size>") ;

		}
		//タッチ開始
		HitCheck();

	}
	
	/**
	 * out開始計算
	 */
	protected override void OutAnimeStartCalc()
	{
		// Out begins only when no button reports IsFixAnim, so a pressed button's animation
		// finishes first; then texts hide, in/out and fade close, and the mode becomes 6.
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
				
				if( anim_wait_flg)
				{
					//  ボタンのリセット
					TitleClose();
				
					for(i = 0; i < m_text_object.Length; i++)
					{
						m_text_object[i].SetEnable(false);
					}

					//	アウトアニメ用ファイルを再生
					m_in_out.Close();
					m_fade.Close();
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
			// When the close animation has ended (state non), mode 7 is set and BGM restarts, from
			// the downloaded clip when BgmDlUseFlg is set; BgmNo records bgm_basic either way.
			if( m_in_out.state == eGuiState.non)
			{
				m_mode = 7;
				
				//	BGM再生
				if(!TortezaMenuData.BgmDlUseFlg)
				{
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.bgm_basic), (int)TortezaAudioManager.eAudio2DCh.BGM, true);
				}
				else
				{
					m_audio_manager.IPlay2D( TortezaMenuData.BgmDlClip.m_audio_clip, (int)TortezaAudioManager.eAudio2DCh.BGM, true);
				}
				
				TortezaMenuData.BgmNo = (int)TortezaAudioClipTbl.eAudioClipSE.bgm_basic;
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
		// Polls the first seven m_main_btn_scr entries in order and returns the first non-negative
		// hit number, or -1 when none is hit.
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
	
	/// <summary>
	/// Converts a screen position through m_tar_cam; if a 2D collider covers that point, casts
	/// downward from it and returns the No of the TortezaTouchId on the hit collider, else -1.
	/// </summary>
	private int HitCheck2(Vector3 pos)
	{
		int hit_num= -1;
		TortezaTouchId result_cmp = null;
		
		//	カメラが2dの為
		Vector2 tapPoint = m_tar_cam.ScreenToWorldPoint(pos);
		//	クリックしたらtrue
		Collider2D checkOverLap = Physics2D.OverlapPoint (tapPoint);
		if(checkOverLap)
		{
			RaycastHit2D hit = Physics2D.Raycast (tapPoint, -Vector2.up);
			if( hit == true)
			{
				//	TortezaTouchIdから取得
				result_cmp = hit.collider.gameObject.GetComponent<TortezaTouchId>();
			}
			
			if(result_cmp != null)
				hit_num = result_cmp.No;
		}
		return hit_num;
	}
	
	/**
	 * ボタン処理
	 * @param no 選択先の番号
	 */
	public void ButtonHit(int no)
	{
		switch(no)
		{
			//	OKボタン
			case (int)eBtnID.Ok:
				//	次のフローへ移動
				if(!m_out_wait_flg)
				{
					// m_out_wait_flg keeps later presses from changing the next flow, though the
					// OK sound still plays each time.
					m_next_flow_no = m_next_tbl[6];
					m_out_wait_flg = true;
				}
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip(TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);
				break;
					
			//	演出スキップボタン
			case (int)eBtnID.Skip:
				//	SEの余韻を消す
				if(m_audio_manager.IIsPlaying((int)TortezaAudioManager.eAudio2DCh.SE))
				{
					m_audio_manager.IStop2D((int)TortezaAudioManager.eAudio2DCh.SE);
				}
				// Hides the result animation and sets m_end_movie, so the next Calc opens the UI
				// without the 3 s wait.
				m_ae_obj[m_result + 3].SetVisible( false);
				m_end_movie = true;
				break;	
			
			default:
				break;			
		}
		
		
		
	}
	
	/// <summary>
	/// Stores as detail card id the table entry whose card ID equals Id; with several matches the
	/// last wins, with none the stored id is left unchanged.
	/// </summary>
	private void SelectIdUpdate(long Id)
	{
		int[] list = TortezaMenuData.GetCardTbl();
		for (int i = 0; i < list.Length; i++)
		{
			TortezaCard card = TortezaMenuData.GetCard(list[i]);
			if( Id == card.ID)
			{
				TortezaMenuData.SetDetailCardId( list[i]);
			}
		}
	}
	
	/**
	 * color出力用
	 * 色の指定に使えるのは32bit
	 * Alphaはvalueに反映されないので注意
	 */
	private string ColorToString(Color32 src)
	{
		// Builds a six-digit lowercase hex string rrggbb for a rich-text color tag; alpha is
		// dropped.
		string val = string.Empty;
		val += src.r.ToString("x2");
		
		val += src.g.ToString("x2");
		
		val += src.b.ToString("x2");
		
		return val;
	}
}
