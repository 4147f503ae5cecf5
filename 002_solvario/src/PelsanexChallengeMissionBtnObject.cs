/*
 * Sets up a challenge mission entry on top of PelsanexRewardObjct. Init declares three texts and
 * one sprite changer before the base initialisation, tints every text dark grey and zeroes the
 * stored numbers. SetMissionNo clamps the mission number into 0–99 and writes it both to the
 * button's id and to the number display. GetMissonNo reads it back from the button rather than
 * from the field. m_btn_guiBase is not assigned in this class, so it must be set before a mission
 * number is written or read.
 */
using UnityEngine;

//-----------------------------------------------------------
// チャレンジミッションオブジェクト
//-----------------------------------------------------------
public class PelsanexChallengeMissionBtnObject : PelsanexRewardObjct {

    //-----------------------------------------------------------
    // 公開定数定義
    //-----------------------------------------------------------
    // レベル表示のインデックス番号
    public enum eChaMisLevelId{
        eChaMisLevel01      = 0,
        eChaMisLevel02,
        eChaMisLevel03,
        eChaMisLevel04,
        eChaMisLevel05,

        eChaMisLevelIdNum
    }

    // スプライトチェンジのインデックス番号
    public enum eChaMisSpChangeId{
        eChaMisSpChangeId_level      = 0,

        eChaMisSpChangeIdNum
    }

    public enum eChaMisTextId{
        eChaMisTextId01_stamina      = 0,
        eChaMisTextId02_point,
        eChaMisTextId03_text,

        eChaMisTextIdNum
    }

    //-----------------------------------------------------------
    // 公開変数定義
    //-----------------------------------------------------------
    [System.NonSerialized]
    public CguiBtnBase          m_btn_guiBase;
    [System.NonSerialized]
    public prironor.ui.BelvevexUIButtonAdvanced   m_btn_advanced;

    public PelsanexNumTexChanger     m_number;

    private int                 m_misson_no;     // 引数のミッション番号

    private int                 m_idx_no;

    // Use this for initialization
    public override void Init ( GameObject canvas, bool canvasParent = false) {
        
        // テキストは三個
        InitSetTextNum( (int)eChaMisTextId.eChaMisTextIdNum);

        // スプライトは一個
        InitSetSpChangeNum( (int)eChaMisSpChangeId.eChaMisSpChangeIdNum);

        // ベースクラス初期化
        base.Init( canvas, canvasParent);

        // テキスト初期化
        m_number.Init();

        int i=0;
        // 黒い文字色
        
        for( i=0;i<m_text_num;i++){
            // Each channel is 68/255 ≈ 0.267, the same grey as m_col_cell[8] in the bingo sheet.
            Color col;
            col.a = 1;
            col.r = 68f/255;
            col.g = 68f/255;
            col.b = 68f/255;

            m_textlist_obj.m_text_tbl[i].color = col;
        }

        //----------------
        // 引数
        // 
        //----------------
        // チャレンジミッションNo
        m_misson_no = 0;

        // GUI配列内のインデックス番号
        m_idx_no    = 0;
    }

    //------------------
    // レベルのテクスチャ変更
    // 
    // 
    //------------------
    public void SetLevelTexChange( int texNo){

        // 計算不正範囲
        if(    texNo < 0
            || texNo >= (int)eChaMisLevelId.eChaMisLevelIdNum){
            // Valid indices are 0–4, since eChaMisLevelIdNum is 5; other values are ignored rather
            // than clamped.
            return;
        }

        m_spChange_obj.m_list.m_sprite_change_list[ 0].SetSprite( texNo);
    }

    // チャレンジミッションのセルID
    public void SetMissionNo( int no){

        // 計算不正範囲
        if( no < 0){
            // Clamps instead of rejecting, e.g. −5 → 0 and 150 → 99.
            no = 0;
        }
        if( no >= 100){
            no = 99;
        }

        m_misson_no = no;
        m_btn_guiBase.SetId( m_misson_no);
        m_number.SetNumber( m_misson_no);
    }

    // ミッション番号を返す
    public int GetMissonNo(){
        return m_btn_guiBase.GetId();
    }

    // リストのインデックス番号
    public void SetIdxNo( int idx){
        // This is the position in the GUI list, separate from the mission number, and Init resets
        // it to 0.
        m_idx_no    = idx;
    }

    // リストのインデックス番号を返す
    public int GetIdxNo(){
        return m_idx_no;
    }

}
