/*
 * Drives the deck formation panel. Init gathers button components, appending the prefab-spawned
 * card buttons to the inspector buttons, registers click and long-press callbacks and caches six
 * card views. Open and Close run the GUI bases. SetDeck reads one deck from TortezaMenuData and
 * fills the card slots, the summed HP/SP/AP and the head and body skill texts. It also records the
 * deck number and part IDs that TexCalc, GetHeadId and GetBodyId later use. Input is only stored
 * as a code the caller polls with GetPushNo, and most methods depend on tables built in Init, so
 * Init must run first.
 */
using UnityEngine;
using prironor.ui;
using talvanex;

/// <summary>
/// アバター編成データ表示
/// </summary>
public class LanrarelFormationData : MonoBehaviour {

	//!< ボタンリスト
	public GameObject[] m_btn_tbl;
	//!< テキストリスト
	public TortezaTextBase[] m_text_tbl;
	//!< 色リスト
	public TortezaSpriteColorChange[] m_color_tbl;
	//!< 数字リスト
	public TortezaNumberManager[] m_number_tbl;
	//!< モデルの後ろのスプライト
	public SpriteRenderer m_model_back_sprite;
	//!< メインGUIベース
	public CguiBase m_base_main;
	//!< プレハブインスタンス化
	public LanrarelPrefabInstantiate m_btn_pre;
	/// <summary>
	/// One entry per merged button, null when that GameObject has no CguiBtnBase; Open,
	/// IsFixPlaying and SetAllBtnEnable skip null entries.
	/// </summary>
	private CguiBtnBase[] m_btn_base_tbl;
	private BelvevexUIButtonAdvanced[] m_btn_ui_tbl;
	/// <summary>
	/// Card views for the six deck slots, filled in Init from buttons at DeckOne0 and later; the
	/// index equals the deck slot, so SetDeck and TexCalc index it with the card-ID position.
	/// </summary>
	private LanrarelCard[] m_deck_card_tbl;
	private CguiBase m_base;
	/// <summary>
	/// Avatar part IDs from the last SetDeck, returned by GetHeadId and GetBodyId; they stay 0
	/// until SetDeck runs.
	/// </summary>
	private  int m_head_id;
	private  int m_body_id;
	private const int c_DECK_MEMBER_MAX = 6;
	/// <summary>
	/// Sizes the card view table and is shown as the deck total; SetDeck's range check of 0 to 5
	/// uses the same count.
	/// </summary>
	private const int c_DECK_MAX = 6;
	//!< ボタンの列挙型
	private enum eBtnID {
		/// <summary>
		/// Values are indices into the merged m_btn_tbl, so the inspector array must hold the first
		/// four buttons in this order, followed by the six card buttons from the prefab row.
		/// </summary>
		Avatar,			// 0 デッキ編集
		DeckMulti,		// デッキ複数表示
		SkillSet,		// スキル設定
		TeamName,		// デッキ名
		DeckOne0,		// デッキ一つを表示 0
		DeckOne1,		// デッキ一つを表示 1
		DeckOne2,		// デッキ一つを表示 2
		DeckOne3,		// デッキ一つを表示 3
		DeckOne4,		// デッキ一つを表示 4
		DeckOne5,		// デッキ一つを表示 5
		Max,			// 最大
	}
	//!< 数字
	private enum eNumberID {
		DeckNo,			// デッキ番号
		MaxDeck,		// 最大デッキ数
	}
	//!< テキスト
	private enum eTextID {	
		HSkillName,		// 頭スキル名
		HSkillData,		// 頭スキルデータ
		HSkillLevel,	// 頭レベル
		BSkillName,		// 体スキル名
		BSkillData,		// 体スキルデータ
		BSkillLevel,	// 体レベル
		TeamName,		// チーム名
		TotalHp,		// 総合HP
		TotalSp,		// 総合SP
		TotalAp,		// 総合AP
	}

	/// <summary>
	/// Last input code from ButtonHit: a button index for a click, 100 plus the slot for a long
	/// press, or -1 when nothing is pending.
	/// </summary>
	private  int m_push_no;
    private TortezaCardList m_card_list;
	/// <summary>
	/// Deck number stored by SetDeck after clamping and reused by TexCalc.
	/// </summary>
	private int m_deck_num;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init () {
			
		// デッキ総数表示
		m_number_tbl [(int)eNumberID.MaxDeck].SetNumber (c_DECK_MAX);

		// Must run before GetObjTbl so the prefab rows exist; row 0 holds one instance per parent,
		// and those are appended after the inspector buttons.
		m_btn_pre.Init ();
		// ボタン取得
		m_btn_tbl = ObejctMerge (m_btn_tbl, m_btn_pre.GetObjTbl () [0]);
		//GuiBaseコンポーネント取得
		m_btn_base_tbl = new CguiBtnBase[m_btn_tbl.Length];

		m_btn_ui_tbl = new BelvevexUIButtonAdvanced[m_btn_tbl.Length];

		m_deck_card_tbl = new LanrarelCard[c_DECK_MAX];

		// 入力デリゲートを追加
		for (int i = 0; i < m_btn_tbl.Length; ++i) {
			m_btn_base_tbl[i] = m_btn_tbl[i].GetComponent<CguiBtnBase>();
			m_btn_ui_tbl[i] = m_btn_tbl[i].GetComponent<BelvevexUIButtonAdvanced>();
			// Each click passes the button's own index as the callback argument; for example,
			// tapping index 2 (SkillSet) stores 2 in m_push_no.
			m_btn_ui_tbl[i].AddInputDelegate<int>(
				eEventType.CLICK,
				ButtonHit,
				i
			);
			// Buttons from DeckOne0 onward are deck slots, so merged index 4 maps to card slot 0
			// and index 9 to slot 5.
			if (i >= (int)eBtnID.DeckOne0) {
				m_deck_card_tbl [i - (int)eBtnID.DeckOne0] = m_btn_tbl [i].GetComponent<LanrarelCard> ();				
			}
		}
		// ロングプレス
		m_btn_ui_tbl[(int)eBtnID.DeckOne0].AddInputDelegate<int>(
			eEventType.LONGPRESS,
			ButtonHit,
			100
		);
		m_btn_ui_tbl[(int)eBtnID.DeckOne1].AddInputDelegate<int>(
			eEventType.LONGPRESS,
			ButtonHit,
			101
		);
		m_btn_ui_tbl[(int)eBtnID.DeckOne2].AddInputDelegate<int>(
			eEventType.LONGPRESS,
			ButtonHit,
			102
		);
		m_btn_ui_tbl[(int)eBtnID.DeckOne3].AddInputDelegate<int>(
			eEventType.LONGPRESS,
			ButtonHit,
			103
		);
		m_btn_ui_tbl[(int)eBtnID.DeckOne4].AddInputDelegate<int>(
			eEventType.LONGPRESS,
			ButtonHit,
			104
		);
		m_btn_ui_tbl[(int)eBtnID.DeckOne5].AddInputDelegate<int>(
			eEventType.LONGPRESS,
			ButtonHit,
			105
		);

		for (int i = 0; i < m_text_tbl.Length; ++i) {
			m_text_tbl[i].SetCanvasParentFalse(true);
		}
		// GUIベースコンポーネントを取得
		m_base = this.gameObject.GetComponent<CguiBase>();
		// No input is pending until a callback fires.
		m_push_no = -1;

		// The cached card list supplies card sprites and the update flag that TexCalc polls.
		m_card_list = TortezaCardListAsset.GetCardList ();
	}
	
	/// <summary>
	/// オープン
	/// </summary>
	public void Open()
	{
		// Only buttons that carry a CguiBtnBase are opened; the others have null entries.
		for (int i = 0; i < m_btn_tbl.Length; ++i) {
			if(m_btn_base_tbl[i] != null) {
				m_btn_base_tbl[i].Open();
			}
		}
		for (int i = 0; i < m_text_tbl.Length; ++i) {
			m_text_tbl[i].SetEnable(true);
		}
		// The skill-setting button is hidden on every Open; callers show it again with
		// SetSkillBtn(true).
		SetSkillBtn (false);

		m_base_main.Open ();
		m_base.Open();
	}
	
	/// <summary>
	/// Closes only this object's own base; m_base_main, which Open opens, is left as it is.
	/// </summary>
	public void Close()
	{
		m_base.Close();
	}
	
	/// <summary>
	/// 計算
	/// </summary>
	public void TexCalc()
	{
        // カードリストの更新チェック
        if (m_card_list.CheckUpdate())
        {
            // デッキ情報取得
            TortezaDeck dic = TortezaMenuData.GetDeckDic (m_deck_num);
            TortezaCard card;
            long[] card_id_tbl = dic.IdTbl;
            // Refreshes only the card sprites of occupied slots of the deck last passed to
            // SetDeck. Levels, event marks, totals and empty slots are not touched, and nothing
            // happens unless CheckUpdate reports an update.
            for (int i = 0; i < card_id_tbl.Length; ++i) {
				if (card_id_tbl [i] != 0) {
					card = TortezaMenuData.GetCardInId (card_id_tbl [i]);
					m_deck_card_tbl [i].SetCardSprite (m_card_list.GetCardIdSprite2 (card.CardID));	
				}
            }
        }		
	}

	/// <summary>
	/// デッキ編成情報を取得する
	/// </summary>
	/// <param name="deck_no">Deck no.</param>
	public void SetDeck( int deck_no )
	{
		// Any number outside 0 to 5 falls back to deck 0; for example, both 7 and -1 load deck 0.
		if (deck_no < 0 || deck_no > 5) {
			deck_no = 0;
		}
		m_deck_num = deck_no;
		// デッキ情報取得
		int totalHp = 0;
		int totalSp = 0;
		int totalAp = 0;
		int i;
		TortezaDeck dic = TortezaMenuData.GetDeckDic (deck_no);
		long[] card_id_tbl = dic.IdTbl;
       	// Filled only for non-zero IDs; empty slots stay null and are skipped by the second check
       	// below.
       	TortezaCard[] cardTbl = new TortezaCard[card_id_tbl.Length];
		for (i = 0; i < card_id_tbl.Length; ++i) {
			// Totals add the HP, Power and Appeal of occupied slots; for example, cards with HP
			// 120 and 80 give 200 in TotalHp. Slot i of the ID table drives card view i, so the
			// table must not exceed the six card views.
			if(card_id_tbl[i] != 0L ) {
            	cardTbl[i] = TortezaMenuData.GetCardInId(card_id_tbl[i]);
                totalHp += cardTbl[i].Hp;
                totalSp += cardTbl[i].Power;
				totalAp += cardTbl[i].Appeal; 
			}
			if (card_id_tbl [i] != 0) {
				m_deck_card_tbl [i].SetCard (m_card_list.GetCardIdSprite2 (cardTbl[i].CardID));
				m_deck_card_tbl [i].SetLevelNumber (cardTbl [i].Lv, cardTbl [i].MaxLv);
				m_deck_card_tbl [i].SetEventCard (SerTokkouVisible (cardTbl [i].CardID));
			} else {
				// An ID of 0 marks an empty slot, whose card view is reset.
				m_deck_card_tbl [i].InitCard ();
			}
		}

		// ステータス
		m_text_tbl [(int)eTextID.TotalHp].SetText (totalHp.ToString ());
		m_text_tbl [(int)eTextID.TotalSp].SetText (totalSp.ToString ());
		m_text_tbl [(int)eTextID.TotalAp].SetText (totalAp.ToString ());

		TortezaAvatarParts ap;
		// 頭のスキル
		ap = TortezaMenuData.GetAvatarPartsDataInId (dic.AvatarHeadId);
		m_head_id = ap.AvatarPartsId;
		if (m_color_tbl != null) {
			for (i = 0; i < m_color_tbl.Length; ++i) {
				m_color_tbl [i].ColorChange (ap.ColorNo);
			}
		}
		m_text_tbl [(int)eTextID.HSkillName].SetText (ap.SkillName);
		m_text_tbl [(int)eTextID.HSkillData].SetText (ap.SkillSummary);
		// A maximum level of 0 means no levelled skill and blanks the level text. Otherwise the
		// text reads the level label, the current level, a slash and the maximum in size 15; for
		// example, level 3 of 5 shows 3 followed by a smaller 5.
		if (ap.SkillMaxLv != 0) {
			m_text_tbl [(int)eTextID.HSkillLevel].SetText( LanrarelTextTable.GetText(eTextTblYt.lv_harf_space) + 
			                                              ap.SkillLv + 
			                                              LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=15>"  +
			                                              ap.SkillMaxLv + "</size> " );	
		} else {
			m_text_tbl [(int)eTextID.HSkillLevel].SetText( string.Empty );	
		}

		// 体のスキル
		ap = TortezaMenuData.GetAvatarPartsDataInId (dic.AvatarBodyId);
		m_body_id = ap.AvatarPartsId;
		m_text_tbl [(int)eTextID.BSkillName].SetText (ap.SkillName);
		m_text_tbl [(int)eTextID.BSkillData].SetText (ap.SkillSummary);
		if (ap.SkillMaxLv != 0) {
			m_text_tbl [(int)eTextID.BSkillLevel].SetText( LanrarelTextTable.GetText(eTextTblYt.lv_harf_space) + 
			                                              ap.SkillLv + 
			                                              LanrarelTextTable.GetText(eTextTblYt.slash) + "<size=15>"  +
			                                              ap.SkillMaxLv + "</size>" );	
		} else {
			m_text_tbl [(int)eTextID.BSkillLevel].SetText( string.Empty);
		}

		// デッキ名
		m_text_tbl [(int)eTextID.TeamName].SetText (dic.Name);

	}
	
	/// <summary>
	/// Callback for every click and long press; a later input overwrites an earlier one that the
	/// caller has not yet read.
	/// </summary>
	private void ButtonHit( int no ) {
		m_push_no = no;
	}
	
	/// <summary>
	/// アバター絵を設定する
	/// </summary>
	/// <param name="spr">Spr.</param>
	public void SetAvaPicture( Sprite spr ) {
		m_model_back_sprite.sprite=spr;
	}

	/// <summary>
	/// デッキナンバーを設定する
	/// </summary>
	/// <param name="no">No.</param>
	public void SetDeckNo( int no ) {
		// Negative numbers leave the shown deck number unchanged.
		if (no > -1) {
			m_number_tbl[(int)eNumberID.DeckNo].SetNumber (no);			
		}
	}

	/// <summary>
	/// ボタンのアニメーション中を返す
	/// </summary>
	/// <returns><c>true</c> if this instance is fix playing the specified flg; otherwise, <c>false</c>.</returns>
	public bool IsFixPlaying () {
		// Returns true as soon as any button with a CguiBtnBase reports a fixed animation; buttons
		// without one are ignored.
		for (int i = 0; i < m_btn_base_tbl.Length; ++i) {
			if(m_btn_base_tbl[i] != null) {
				if(m_btn_base_tbl[i].IsFixAnim ()) {
					return true;
				}
			}
		}
		return false;
	}

	public void SetAllBtnEnable( bool flg ) {
		for (int i = 0; i < m_btn_ui_tbl.Length; ++i) {
			// The null test checks the CguiBtnBase entry of the same index, so a button lacking
			// that component keeps its Enabled state.
			if(m_btn_base_tbl[i] != null) {
				m_btn_ui_tbl [i].Enabled = flg;
			}
		}
	}
	
	/// <summary>
	/// オープンアニメーション中を返す
	/// </summary>
	/// <returns><c>true</c> if this instance is open playing the specified flg; otherwise, <c>false</c>.</returns>
	public bool IsOpenPlaying () {
		return m_base.IsOpenPlaying( );
	}

	/// <summary>
	/// チーム名表示
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetTeamName( string name ) {
		m_text_tbl [(int)eTextID.TeamName].SetText (name);
	}
	
	/// <summary>
	/// クローズアニメーション中を返す
	/// </summary>
	/// <returns><c>true</c> if this instance is close playing the specified flg; otherwise, <c>false</c>.</returns>
	public bool IsClosePlaying () {
		return m_base.IsClosePlaying( );
	}

	/// <summary>
	/// スキルボタンを表示するかどうか
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void SetSkillBtn( bool flg ) {
		m_btn_tbl [(int)eBtnID.SkillSet].SetActive (flg);
	}

	/// <summary>
	/// 頭のIDを返す
	/// </summary>
	/// <returns>The head identifier.</returns>
	public int GetHeadId() {
		return m_head_id;
	}

	/// <summary>
	/// 体のIDを返す
	/// </summary>
	/// <returns>The body identifier.</returns>
	public int GetBodyId() {
		return m_body_id;
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void SetActive(bool flg) {
		this.gameObject.SetActive (flg);
	}
	
	/// <summary>
	/// ID返し
	/// </summary>
	/// <returns>The push no.</returns>
	public int GetPushNo() {
		// Read-once: the pending code is returned and cleared to -1, so a second call before new
		// input gets -1.
		int retPushNo = m_push_no;
		m_push_no = -1;
		return retPushNo;
	}

	/// <summary>
	/// プッシュナンバー初期化
	/// </summary>
	public void InitPushNo() {
		m_push_no = -1;
	}

	/// <summary>
	/// プレハブが生成したオブジェクトをマージする
	/// </summary>
	/// <returns>The merge.</returns>
	/// <param name="obj_array0">Object array0.</param>
	/// <param name="obj_array1">Object array1.</param>
	public GameObject[] ObejctMerge( GameObject[] obj_array0, GameObject[] obj_array1) {
		// The result holds obj_array0 first and obj_array1 after it. For example, lengths 4 and 6
		// give 10 entries, and index 5 takes obj_array1[1]. Neither argument may be null.
		GameObject[] obj_array2 = new GameObject[ obj_array0.Length + obj_array1.Length];
		for( int i = 0; i < obj_array2.Length; ++i ) {
			if( i < obj_array0.Length ) {
				obj_array2[i] = obj_array0[i];
			}else {
				obj_array2[i] = obj_array1 [i - obj_array0.Length];
			}
		}
		return obj_array2;
	}

	/// <summary>
	/// Linear search of the event card ID table; a null table means no card is marked.
	/// </summary>
	private bool SerTokkouVisible( int cardId ) {
		int[] list = LanrarelCommonFunction.GetEventCardIdTbl ();
		if (list != null) {
			for (int i = 0; i < list.Length; ++i) {
				if (list [i] == cardId) {
					return true;
				}
			}
		}
		return false;
	}
}
