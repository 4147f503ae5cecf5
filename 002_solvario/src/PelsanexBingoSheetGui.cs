/*
 * Drives a 5×5 bingo sheet whose 24 non-free positions each get a cloned cell button, and colours,
 * selects and animates those buttons for the caller. Init builds the buttons and the colour
 * tables, and Open starts their animations. Calc runs every frame: it steps each button and moves
 * a small state machine from opening, to waiting for a touch, to locking the other buttons until
 * the touched one's confirm animation ends, and then unlocks them. m_touch_btn_id is shared by
 * touch handling, selection, result animation and mission lookup, so whichever of these ran last
 * decides which button the others refer to. InitLine creates the reach and bingo line overlays,
 * and each open call reparents one onto an anchor cell. SetAudioManager has to run before any
 * touch, result animation or line open, because those play sounds through it.
 */
using UnityEngine;
using System.Xml.Serialization;

//-----------------------------------------------------------
// ビンゴシートGUI
//-----------------------------------------------------------
public class PelsanexBingoSheetGui : CguiBase {
    //-----------------------------------------------------------
    // 公開定数定義
    //-----------------------------------------------------------
    
    // ビンゴシート１列のセル数
    private const int C_BINGO_LINE_CELL_NUM     = 5;

    // ビンゴシートセル小計
    private const int C_BINGO_CELL_POS_NUM     = 25;

    // ビンゴシートセル小計
    private const int C_BINGO_CELL_OBJ_NUM      = 24;

    // ビンゴシートフリーのセル
    private const int C_BINGO_LINE_FREE_CELL    = 2;

    // フリーセル位置
    private const int C_BINGO_FREE_CELL_NO      = 12;

    // ビンゴシートセルの線
    private const int C_LINE_NUM                = 2;

    // ビンゴシート:斜め線:回転量
    private const float C_LINE_ROT_SLASH         = 45f;

    // ビンゴシート:縦横線:回転量
    private const float C_LINE_ROT_STRAIGHT      = -90f;

    // ビンゴシートセルの色
    public enum eBingoColorId{
        /// <summary>
        /// Ids 0–5 pick a preset sprite colour in SetColor, and the basic range 6–9 (eBingoColor07
        /// to eBingoColor10) picks a custom RGB sheet colour.
        /// </summary>
        eBingoColor06_Mem06    = 5,          // キャラ背景６と同じ

        eBingoColorBasicBegin,
        eBingoColor07   = eBingoColorBasicBegin,
        eBingoColor08,
        eBingoColor09,
        eBingoColor10,
        eBingoColorBasicEnd,

        /// <summary>
        /// Works out to 10 − 6 = 4, which sizes m_col_sheet; eBingoColorIdNum works out to 10 and
        /// sizes m_col_cell.
        /// </summary>
        eBingoColorBasicNum  = eBingoColorBasicEnd-eBingoColorBasicBegin,

        eBingoColorIdNum      = eBingoColorBasicEnd,
    };

    // ビンゴシートセルの線
    public enum eBingoLineId{ 

        eBingoLine01,
        eBingoLine02,
        eBingoLine03,
        eBingoLine04,
        eBingoLine05,
        eBingoLine06,
        eBingoLine07,
        eBingoLine08,
        eBingoLine09,
        eBingoLine10,
        eBingoLine11,
        eBingoLine12,

        /// <summary>
        /// This is the count, 12, and it is the one value OpenReachLine and OpenBingoLine reject.
        /// </summary>
        eBingoLineNum,
    };

    // ビンゴシートセルの線:第１添え字から第２添え字に変換
    private int[] m_line_pre_idx_arr = new int[] { 
            0,                              // eBingoLine01 //0,5,10,15,20,
            C_BINGO_LINE_CELL_NUM*1,        // eBingoLine02 
            C_BINGO_LINE_CELL_NUM*2,        // eBingoLine03
            C_BINGO_LINE_CELL_NUM*3,        // eBingoLine04
            C_BINGO_LINE_CELL_NUM*4,        // eBingoLine05

            0,                              // eBingoLine06 //0,1,2,3,4,
            1,                              // eBingoLine07 
            2,                              // eBingoLine08
            3,                              // eBingoLine09
            4,                              // eBingoLine10

            0,                              // eBingoLine11 //0,20,
            C_BINGO_LINE_CELL_NUM*4,        // eBingoLine12
    };                                      

    // シート内容
    public PelsanexNumTexChanger m_sheet_no_obj;         // シート内容番号
    /// <summary>
    /// Init clones this once per non-free position, and the clone must carry a PelsanexBingoCellBtn
    /// component.
    /// </summary>
    public GameObject       m_cell_base;            // ビンゴセルベースオブジェ
    /// <summary>
    /// Indexed by sheet position 0–24, not by button id. A null entry marks the free cell, and the
    /// line overlays are parented to these transforms.
    /// </summary>
    public GameObject[]     m_cell_pre;             // ビンゴシートセルプレハブ配置

    // シート背景
    public TortezaSpriteColorChange     m_back;

    // ビンゴ線
    public GameObject[]  m_bingo_line_base;    // ビンゴ線

    // リーチ線
    public GameObject[]  m_reach_line_base;    // リーチ線

    // シートからリザルトに遷移中判定
    public bool m_result_flg;

    // シートフリー用スプライトカラー変更
    public TortezaSpriteColorChange     m_free_sp;

    //-----------------------------------------------------------
    // 内部変数
    //-----------------------------------------------------------
    private GameObject[]    m_btn;                  // ビンゴセルボタンGUIオブジェ
    /// <summary>
    /// Indexed by the compact button id 0–23, which skips the free position, so every id after the
    /// free cell is one lower than its position.
    /// </summary>
    private PelsanexBingoCellBtn[] m_btn_gui;            // ビンゴセルボタンGUI

    /// <summary>
    /// Starts at 0 and is overwritten by touches, SheetReset, SetSelectIdx, SetSelectFream and
    /// PlayResultAnim. IsPlayResultAnim and GetSelectBtnMissonNo read whatever was stored last.
    /// </summary>
    private int             m_touch_btn_id;         // タッチしたボタンID

    //リーチ表示ライン
    private GameObject[]    m_bingo_line_obj;       // ビンゴ線の物体
    private CguiBase[]      m_bingo_line_gui;       // ビンゴ線のGUI

    private GameObject[]    m_reach_line_obj;       // リーチ線の物体
    private CguiBase[]      m_reach_line_gui;       // リーチ線のGUI

    private int             m_line_id;              // 使う線
    /// <summary>
    /// Holds the raw eBingoLineId of the last opened line as an int; it indexes m_line_pre_idx_arr,
    /// not m_cell_pre.
    /// </summary>
    private int             m_line_pre_idx;         // 第２添え字に変換後

    /// <summary>
    /// Slot 0 serves the ten straight lines and slot 1 the two diagonals. Reach and bingo lines
    /// share this slot, so the Is and Close methods act on the slot chosen by whichever open method
    /// ran last.
    /// </summary>
    private int             m_line_arr;             // 配列指定番号

    private prironor.audio.BelvevexAudioManager m_audio_manager;
    private TortezaAudioClipTbl m_audio_clip_tbl;

    // シート背景色
    private Color[]         m_col_sheet;

    // シートセル色
    private Color[]         m_col_cell;

    //-----------------------------------------------------------
    // 内部enum定義
    //-----------------------------------------------------------
    private enum eSheetStat{
        /// <summary>
        /// Set by Init. Calc does nothing in this state until Open moves the sheet to eOpen.
        /// </summary>
        eInit,                  // 初期化
        eOpen,                  // オープン
        eWait,                  // 選択待ち
        eTouchBtn,              // ボタン押してから保障演出ONまで
        eBtnFixEnd,             // ボタン保障演出終了後、同じシートのボタンタッチを可能に

        /// <summary>
        /// Entered from eOpen only when m_result_flg is set, and Calc never leaves it; only Open or
        /// Init set the state again.
        /// </summary>
        eResultWait,            // リザルトへ遷移中
    }
    private eSheetStat      m_sheet_mode_stat;      // 状態

    // Use this for initialization
    protected override void Init () {
        base.Init();

        // 各セルの初期化
        m_btn = new GameObject[ C_BINGO_CELL_OBJ_NUM];
        m_btn_gui = new PelsanexBingoCellBtn[ C_BINGO_CELL_OBJ_NUM];

        int i = 0;
        int bingoId = 0;
        // Walks all 25 positions but writes only to bingoId slots, so m_cell_pre may hold at most
        // 24 non-null entries among its first 25. With the free cell null at position 12,
        // positions 13–24 become ids 12–23.
        for( i=0;i<C_BINGO_CELL_POS_NUM;i++){

            // フリー項目以外作成
            if( m_cell_pre[i] == null){
                continue;
            }
            
            m_btn[bingoId] = GameObject.Instantiate( m_cell_base) as GameObject;     // ビンゴセルボタンGUIオブジェ

            m_btn_gui[bingoId] = m_btn[bingoId].GetComponent<PelsanexBingoCellBtn>();    // ビンゴセルボタンGUI

            // ID設定
            m_btn_gui[bingoId].SetId( bingoId);

            // Local position and scale are set after reparenting, so the button sits at the
            // placeholder's origin with the placeholder's own scale.
            m_btn[bingoId].transform.parent = m_cell_pre[i].transform;
            m_btn[bingoId].transform.localPosition = new Vector3(0,0,0);          
            m_btn[bingoId].transform.localScale     = m_cell_pre[i].transform.localScale;  
            
            bingoId++;
        }


        // シート背景色
        int col_num;

        // m_col_sheet gets eBingoColorBasicNum = 4 entries, indexed by colorNo − 6 in SetColor,
        // and every entry starts as opaque white.
        col_num = (int)eBingoColorId.eBingoColorBasicNum;
        m_col_sheet = new Color[col_num];
        for( i=0;i<col_num;i++){
            m_col_sheet[i]     = Color.white;
            m_col_sheet[i].a   = 1;
        }
        // Entries 0, 1 and 3 get custom values, each channel converted from 0–255 to Unity's 0–1
        // range (e.g. 183/255 ≈ 0.718). Entry 2, reached by colorNo 8, stays white.
        m_col_sheet[ 0].r    = (float)183/255;
        m_col_sheet[ 0].g    = (float)117/255;
        m_col_sheet[ 0].b    = (float)72/255;

        m_col_sheet[ 1].r    = (float)103/255;
        m_col_sheet[ 1].g    = (float)117/255;
        m_col_sheet[ 1].b    = (float)145/255;

        m_col_sheet[ 3].r    = (float)50/255;
        m_col_sheet[ 3].g    = (float)208/255;
        m_col_sheet[ 3].b    = (float)214/255;

        // シートセルの文字色
        col_num = (int)eBingoColorId.eBingoColorIdNum;
        // m_col_cell gets eBingoColorIdNum = 10 entries, one per colorNo 0–9. It supplies every
        // cell's number colour and the free-cell tint.
        m_col_cell = new Color[col_num];
        for( i=0;i<col_num;i++){
            m_col_cell[i]     = Color.white;
            m_col_cell[i].a   = 1;
        }

        m_col_cell[ 0].r  = (float)140/255;
        m_col_cell[ 0].g  = (float) 25/255;
        m_col_cell[ 0].b  = (float) 25/255;
        
        m_col_cell[ 1].r  = (float) 14/255;
        m_col_cell[ 1].g  = (float) 49/255;
        m_col_cell[ 1].b  = (float)140/255;
        
        m_col_cell[ 2].r  = (float)140/255;
        m_col_cell[ 2].g  = (float) 38/255;
        m_col_cell[ 2].b  = (float) 88/255;
        
        m_col_cell[ 3].r  = (float) 72/255;
        m_col_cell[ 3].g  = (float) 14/255;
        m_col_cell[ 3].b  = (float)140/255;
        
        m_col_cell[ 4].r  = (float)  0/255;
        m_col_cell[ 4].g  = (float)115/255;
        m_col_cell[ 4].b  = (float)  5/255;

        m_col_cell[ 5].r  = (float)140/255;
        m_col_cell[ 5].g  = (float)110/255;
        m_col_cell[ 5].b  = (float)  0/255;

        m_col_cell[ 6].r  = (float)100/255;
        m_col_cell[ 6].g  = (float) 64/255;
        m_col_cell[ 6].b  = (float) 40/255;

        m_col_cell[ 7].r  = (float) 57/255;
        m_col_cell[ 7].g  = (float) 64/255;
        m_col_cell[ 7].b  = (float) 80/255;

        m_col_cell[ 8].r  = (float) 68/255;
        m_col_cell[ 8].g  = (float) 68/255;
        m_col_cell[ 8].b  = (float) 68/255;

        m_col_cell[ 9].r  = (float) 27/255;
        m_col_cell[ 9].g  = (float)114/255;
        m_col_cell[ 9].b  = (float)117/255;

        // 内部初期化
        m_sheet_mode_stat   = eSheetStat.eInit;

        // Because this starts at 0, button 0 already counts as the previous button when Calc first
        // compares selections.
        m_touch_btn_id      = 0;

        // シートNo
        m_sheet_no_obj.Init();
    }

    // オープンモード
    public override void Open(){
        base.Open();

        int i;
        // Opens each of the 24 buttons. The state becomes eOpen, so Calc then waits for this GUI's
        // own open animation.
        for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){
                                                    
            // ビンゴセルボタンオープン
            m_btn_gui[i].Open();                    

            // シート演出:中断後再開演出時は考慮していない
            m_sheet_mode_stat = eSheetStat.eOpen;
        }
    }

    // ビンゴシートGUI 
    public void Calc(){

        int i;
        // Every button is stepped each frame whatever the state, so Init must have built m_btn_gui
        // before the first call.
        for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){

            // 各ボタン処理
            m_btn_gui[i].BtnCalc();
        }

        // eOpen moves to eWait, or to eResultWait when m_result_flg is set, once the open
        // animation ends. eWait moves to eTouchBtn on a new touch, and eTouchBtn moves to
        // eBtnFixEnd when the touched button's confirm animation ends. eBtnFixEnd re-enables all
        // buttons and returns to eWait.
        switch( m_sheet_mode_stat){
            // オープン実行中
            case eSheetStat.eOpen:
                // オープン完了は全コマ見て初めてだと遅いので、
                // PelsanexBingoSheetGui自体作成時に、外からオープンのみ実行
                if( !IsOpenPlaying()){
                    m_sheet_mode_stat = eSheetStat.eWait;

                    // 結果表示へ移動中の時は
                    if( m_result_flg){
                        m_sheet_mode_stat = eSheetStat.eResultWait;
                    }
                }
                break;
                
            // 選択待ち
            case eSheetStat.eWait:

                // タッチしたボタン検出
                int selHitId = -1;
                // Scans ids in order and takes the first selected button whose id differs from
                // m_touch_btn_id. A selected button equal to the current one is passed over, and
                // the scan goes on.
                for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){
                    if( m_btn_gui[i].IsSelect()){
                        selHitId = m_btn_gui[i].GetId();

                        // 前回と違うボダンを選んだ時
                        if( selHitId != m_touch_btn_id){

                            // 演出中は動かさない
                            // 選んだボタンだけを保障演出→
                            // SE再生だと演出中にボタンタッチできるようになるので
                            // 表示位置変更前に演出有無を判断する必要有。
                            
                            // 前回触ったボタンは選択解除
                            if( m_touch_btn_id >= 0 
                                && m_touch_btn_id < C_BINGO_CELL_OBJ_NUM){
                                // The previous button is stepped immediately, so its deselection
                                // is applied this frame rather than on the next Calc.
                                m_btn_gui[m_touch_btn_id].SetSelct ( false);
                                m_btn_gui[m_touch_btn_id].BtnCalc();    // 動作反映履歴
                            }

                            m_touch_btn_id = selHitId;

                            // ビンゴシートで一つのボタン触ったら
                            // 他のボタンはボタンタッチ不能にする    
                            SetTouchBtnNonEnable( m_touch_btn_id);
                            
                            m_sheet_mode_stat   = eSheetStat.eTouchBtn;

                            // タッチした時のSE
                            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s), false);

                            // This break leaves only the for loop; the case still ends at the
                            // break below it.
                            break;
                        }
                    }
                }

                break;

            // ボタン触れた時
            case eSheetStat.eTouchBtn:
                // Only the touched button is watched here, and the others stay disabled by
                // SetTouchBtnNonEnable meanwhile.
                if( m_btn_gui[ m_touch_btn_id].IsBtnFixAnimEnd()){
                    m_sheet_mode_stat   = eSheetStat.eBtnFixEnd;
                }

                break;

            // 演出終了
            case eSheetStat.eBtnFixEnd:
                for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){
                    // Every button, including the touched one, is re-enabled, which undoes
                    // SetTouchBtnNonEnable.
                    m_btn_gui[i].SetBtnAdvancedEnabled( true);
                }

                // 終了したらセレクト検出に戻る
                m_sheet_mode_stat = eSheetStat.eWait;

                break;

            // リザルトに移動中
            case eSheetStat.eResultWait:
                break;

            default :
                break;
        }

    }

    public void SetSheetNo( int no){
        m_sheet_no_obj.SetNumber( no);
    }

    // 
    public void SetColor( int colorNo){

        // スプライトカラーの変更 
        // 色　カラーバックアップ　形状
        //       017   0 0hc_sys_panel01 ビンゴ
        //       018   1 0hc_sys_panel02 スロットⅢ赤
        //       019   2 0hc_sys_panel04 スロットⅡ青
        //       020   3 0hc_sys_panel05 スロットⅠ白
        // 赤A 205 24   4 0hc_sys_panel07 写真新規用
        // 青A 207 26   5 0hc_sys_panel08 写真取得済み用
        if( colorNo >= 0
            && colorNo < 6){
            // colorNo 0–5 selects one of the background's preset sprite colours by index.
            m_back.ColorChange( colorNo);
        }

        // RGBカラーの変更：シンプルな形状
        if(    colorNo >= (int)eBingoColorId.eBingoColorBasicBegin
            && colorNo < (int)eBingoColorId.eBingoColorBasicEnd){

            // For example, colorNo 7 (eBingoColor08) gives colId 1, the second sheet colour.
            // colorNo 5 falls outside 6–9 and keeps only its preset.
            int colId = colorNo - (int)eBingoColorId.eBingoColorBasicBegin;
            m_back.SetColor( m_col_sheet[ colId]);
        }

        // シートセルのテキストの色変更
        if( colorNo >= 0
            && colorNo < (int)eBingoColorId.eBingoColorIdNum){

            int i;
            for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){
                // Applies to every value in 0–9 and is indexed directly by colorNo; a value
                // outside that range leaves the number colour unchanged.
                m_btn_gui[i].SetNumberColor( m_col_cell[ colorNo]);
            }

        }

        // 特殊セルだけ色を変える
        if( colorNo == (int)eBingoColorId.eBingoColor09){
            // Only colorNo 8 tints the free cell. Every other value, including out-of-range ones,
            // resets it to white.
            m_free_sp.SetColor ( m_col_cell[ (int)eBingoColorId.eBingoColor09]);
        }else{
            m_free_sp.SetColor ( Color.white);
        }

    }

    // ミッションNo設定
    public void SetMissonNo( int id, int misson){
        // id is the compact button id 0–23, not the sheet position, and no range check is made.
        m_btn_gui[ id].SetMissonNumber( misson);
    }

    // クリア表示
    public void SetClear( int id, bool clear){
        // Uses the same id rules as SetMissonNo.
        m_btn_gui[ id].SetClear( clear);
    }

    // 結果発表
    public void PlayResultAnim( int id, bool get ){
        // id is clamped into 0–23 (e.g. −2 → 0 and 30 → 23) and then stored, so IsPlayResultAnim
        // queries the same button.
        if( id < 0){
            id = 0;
        }
        if( id >= C_BINGO_CELL_OBJ_NUM){
            id = C_BINGO_CELL_OBJ_NUM - 1;
        }

        m_touch_btn_id = id;

        m_btn_gui[ m_touch_btn_id].PlayResultAnim( get);

        // Both outcomes play the same gacha_box sound.
        if( !get){
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_box), false);
        }else{
            m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_box), false);
        }
    }

    public bool IsPlayResultAnim(){
        // Reads the button in m_touch_btn_id, so a touch, reset or selection call made after
        // PlayResultAnim changes which button this checks.
        return m_btn_gui[ m_touch_btn_id].IsResultAnim();
    }

    //------------------
    // ボタンタッチ有無
    //
    // - in -
    // enable:可能か？
    //------------------
    public void SetTouchEnable( bool enable){
        int i;
        for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){
            // Sets the same enable flag on all 24 buttons; Calc's eBtnFixEnd step later sets them
            // all back to true.
            m_btn_gui[i].SetBtnAdvancedEnabled( enable);
        }
    }

    //------------------
    // イベント告知用フレーム表示 
    //
    // - in -
    // id     :指定配列番号
    // enabled:可能か？
    //------------------
    public void SetSelectFream( int id, bool enabled){
        // No range check is made, and the id also becomes m_touch_btn_id.
        m_btn_gui[ id].SetSelectFream( enabled);
        m_touch_btn_id = id;
    }

    //------------------
    // タッチしたボタン返す
    //------------------
    public int GetSelectBtnId(){
        // Returns the compact button id, which is 0 both after a reset without a selection and
        // when button 0 was chosen.
        return m_touch_btn_id;
    }

    // 選んだボタンのミッション(セル)番号を返す
    public int GetSelectBtnMissonNo(){

        int misson_no = 0;

        // タッチしたボタン
        if(    m_touch_btn_id >= 0 
            && m_touch_btn_id < C_BINGO_CELL_OBJ_NUM){
            // An out-of-range id yields 0 instead of reading a button.
            misson_no = m_btn_gui[ m_touch_btn_id].GetMissonNumber();
        }

        return misson_no;
    }

    //------------------
    // ビンゴシートリセット
    //
    // - in -
    // selectIdx:チャレンジミッションインデックス
    //------------------
    public void SheetReset( bool btnEnabled, bool select, int selectIdx = 0){
        int i;
        for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){
            // Every button is enabled or disabled, deselected, unframed and returned to its normal
            // animation. It is then stepped once so the reset takes effect before the next Calc.
            m_btn_gui[i].SetBtnAdvancedEnabled( btnEnabled);
            m_btn_gui[i].SetSelct( false);
            m_btn_gui[i].SetSelectFream( false);
            m_btn_gui[i].PlayNomalAnim();       // 決定以外はノーマルに戻す
            m_btn_gui[i].BtnCalc(); 
        }

        // The index is clamped into 0–23 even when select is false, in which case it is then
        // ignored.
        if( selectIdx < 0){
            selectIdx = 0;
        }
        if( selectIdx >= C_BINGO_CELL_OBJ_NUM){
            selectIdx = C_BINGO_CELL_OBJ_NUM - 1;
        }

        if( select){
            // チャレンジミッションのボタンIDをセット
            m_touch_btn_id = selectIdx;

            m_btn_gui[ m_touch_btn_id].SetSelct( true);
            // The select flag, the select mode and the frame are applied together to mark the
            // challenge mission's button.
            m_btn_gui[ m_touch_btn_id].CallSelectMode();
            m_btn_gui[ m_touch_btn_id].SetSelectFream( true);
        }else{
            // Without a selection, the shared id falls back to 0.
            m_touch_btn_id = 0;
        }
    }

    // 外からフレーム状態
    public void SetSelectIdx( int selectIdx, bool clear){

        // Uses the same clamp as SheetReset. Unlike SheetReset, the other buttons are not cleared
        // first, so a previously framed button keeps its frame.
        if( selectIdx < 0){
            selectIdx = 0;
        }
        if( selectIdx >= C_BINGO_CELL_OBJ_NUM){
            selectIdx = C_BINGO_CELL_OBJ_NUM - 1;
        }

        m_touch_btn_id = selectIdx;
        m_btn_gui[ m_touch_btn_id].SetSelct( true);
        if( !clear){
            m_btn_gui[ m_touch_btn_id].CallSelectMode();
        }else{
            // clear picks the cleared variant of the select mode; the frame is shown either way.
            m_btn_gui[ m_touch_btn_id].CallClearSelectMode();
        }
            m_btn_gui[ m_touch_btn_id].SetSelectFream( true);
    }

    //------------------
    // ビンゴシート線初期化
    // 
    //------------------
    public void InitLine(){

        // ビンゴ 
        m_bingo_line_obj = new GameObject[ C_LINE_NUM];
        m_bingo_line_gui = new CguiBase[ C_LINE_NUM];

        int i;
        for( i=0;i<C_LINE_NUM;i++){

            // 表示オブジェ作成
            m_bingo_line_obj[i] = GameObject.Instantiate( m_bingo_line_base[i]) as GameObject;

            // ビンゴオブジェGUI
            m_bingo_line_gui[i] = m_bingo_line_obj[i].GetComponent<CguiBase>();

            // 親の子供に指定
            m_bingo_line_obj[i].transform.parent = m_cell_pre[0].transform;
            
            // 表示位置原点
            m_bingo_line_obj[i].transform.localPosition = Vector3.zero;
        }

        // リーチ線
        m_reach_line_obj = new GameObject[ C_LINE_NUM];
        m_reach_line_gui = new CguiBase[ C_LINE_NUM];
        // Builds the reach lines the same way, from m_reach_line_base.
        for( i=0;i<C_LINE_NUM;i++){

            // 表示オブジェ作成
            m_reach_line_obj[i] = GameObject.Instantiate( m_reach_line_base[i]) as GameObject;

            // ビンゴオブジェGUI
            m_reach_line_gui[i] = m_reach_line_obj[i].GetComponent<CguiBase>();

            // 親の子供に指定
            m_reach_line_obj[i].transform.parent = m_cell_pre[0].transform;
            
            // 表示位置原点
            m_reach_line_obj[i].transform.localPosition = Vector3.zero;
        }

    }

    //------------------
    // リーチ線を開く
    // 
    // - in -
    // id: 引き数
    //------------------
    public void OpenReachLine( eBingoLineId id){

        // Only the count value is rejected: it is logged and nothing opens.
        if( id == eBingoLineId.eBingoLineNum){
            Debug.Log( "PelsanexBingoSheetGui : OpenReachLine : id over ");
            return;
        }

        // Both m_line_pre_idx and m_line_arr stay set after return, and the Is and Close methods
        // rely on m_line_arr.
        m_line_pre_idx  = (int)id;

        m_line_arr  = 0;
        if( id == eBingoLineId.eBingoLine11
            || id == eBingoLineId.eBingoLine12){
            // Diagonals use slot 1 and every straight line uses slot 0, so a straight and a
            // diagonal line can show together, but two straight lines share one object.
            m_line_arr  = 1;
        }

        // ライン番号を添え字に変える
        int idx     = m_line_pre_idx_arr[ m_line_pre_idx];

        // The anchor is a sheet position. For example, eBingoLine08 maps to 2 and eBingoLine12 to
        // 20, so the overlay is reparented onto m_cell_pre[2] or m_cell_pre[20].
        m_reach_line_obj[ m_line_arr].transform.parent = m_cell_pre[ idx].transform;

            // 表示位置原点
        m_reach_line_obj[ m_line_arr].transform.localPosition = new Vector3( 0f,0,-50);

        // 回転量ゼロ
        m_reach_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,0f);

        // 横回転
        if( id >= eBingoLineId.eBingoLine06
            && id <= eBingoLineId.eBingoLine10){

            m_reach_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,C_LINE_ROT_STRAIGHT);
        }

        // 斜め線１
        if( id == eBingoLineId.eBingoLine11){

            m_reach_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,-C_LINE_ROT_SLASH);
        }

        // 斜め線２
        if( id == eBingoLineId.eBingoLine12){

            m_reach_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,C_LINE_ROT_SLASH);
        }

        // オブジェクトの親のスケール0になっているのでそれを複製しておく
        m_reach_line_obj[ m_line_arr].transform.localScale    = m_cell_pre[ idx].transform.localScale;

        // リーチ線を少し伸ばす
        Vector3 s  = m_reach_line_obj[ m_line_arr].transform.localScale;
        s.x     = 1.3f;
        // x is overwritten rather than multiplied, so the stretch ignores the anchor cell's own x
        // scale while y and z keep it.
        m_reach_line_obj[ m_line_arr].transform.localScale    = s;

        // オープンモード開始
        m_reach_line_gui[ m_line_arr].Open();

        // SE「member_spirit」再生
        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.member_spirit), false);
    }

    //------------------
    // ビンゴ線を開く
    // 
    // - in -
    // id: 引き数
    //------------------
    public void OpenBingoLine( eBingoLineId id){

        if( id == eBingoLineId.eBingoLineNum){
            Debug.Log( "PelsanexBingoSheetGui : OpenBingoLine : id over ");
            return;
        }

        // Places the line the same way as OpenReachLine, but on the bingo overlays, without the x
        // stretch and with a different sound. It also overwrites m_line_arr, which the reach Is
        // and Close methods then use too.
        m_line_pre_idx  = (int)id;

        // 配列ビンゴ線とリーチ線それぞれ用意しているので
        // この配列計算以下を共通化できない
        m_line_arr  = 0;
        if( id == eBingoLineId.eBingoLine11
            || id == eBingoLineId.eBingoLine12){
            m_line_arr  = 1;
        }

        // ライン番号を添え字に変える
        int idx     = m_line_pre_idx_arr[ m_line_pre_idx];

        // For example, eBingoLine11 uses slot 1, anchored at position 0 and rotated −45°.
        m_bingo_line_obj[ m_line_arr].transform.parent = m_cell_pre[ idx].transform;

            // 表示位置原点
        m_bingo_line_obj[ m_line_arr].transform.localPosition = new Vector3( 0f,0,-50);

        // 回転量ゼロ
        m_bingo_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,0f);

        // 横回転
        if( id >= eBingoLineId.eBingoLine06
            && id <= eBingoLineId.eBingoLine10){

            m_bingo_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,C_LINE_ROT_STRAIGHT);
        }

        // 斜め線１
        if( id == eBingoLineId.eBingoLine11){

            m_bingo_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,-C_LINE_ROT_SLASH);
        }

        // 斜め線２
        if( id == eBingoLineId.eBingoLine12){

            m_bingo_line_obj[ m_line_arr].transform.localRotation = Quaternion.Euler( 0,0,C_LINE_ROT_SLASH);
        }

        // オブジェクトの親のスケール0になっているのでそれを複製しておく
        m_bingo_line_obj[ m_line_arr].transform.localScale    = m_cell_pre[ idx].transform.localScale;

        // オープンモード開始
        m_bingo_line_gui[ m_line_arr].Open();

        // SE「member_success_lv_up」再生
        m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.member_success_lv_up), false);
    }

    //------------------
    // リーチ線が開演できているか？
    // 
    //------------------
     public bool IsOpenReachLine(){
        // Checks the slot last chosen by either open method, so calling OpenBingoLine between a
        // reach open and this check changes which reach slot is read.
        return m_reach_line_gui[ m_line_arr].IsOpenPlaying();
    }

    //------------------
    // ビンゴ線が開演できているか？
    // 
    //------------------
     public bool IsOpenBingoLine(){
        return m_bingo_line_gui[ m_line_arr].IsOpenPlaying();
    }

    //------------------
    // リーチ線を閉じる
    // 
    //------------------
    public void CloseReachLine(){
        // クローズモード開始
        m_reach_line_gui[ m_line_arr].Close();
    }

    //------------------
    // ビンゴ線を閉じる
    // 
    //------------------
    public void CloseBingoLine(){
        // クローズモード開始
        m_bingo_line_gui[ m_line_arr].Close();
    }

    //------------------
    // リーチ線が閉演できているか？
    // 
    //------------------
     public bool IsCloseReachLine(){
        // Like the other line queries, reads the slot set by the most recent open-line call.
        return m_reach_line_gui[ m_line_arr].IsClosePlaying();
    }

    //------------------
    // ビンゴ線が閉演できているか？
    // 
    //------------------
     public bool IsCloseBingoLine(){
        return m_bingo_line_gui[ m_line_arr].IsClosePlaying();
    }

    //------------------
    // 
    // オーディオマネージャー : use : BelvevexAudioManager
    // オーディオクリップテーブル: use : TortezaAudioClipTbl
    //------------------
    public void SetAudioManager( prironor.audio.BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl){
        // Must be set before Calc handles a touch or before any result or line method plays a
        // sound.
        m_audio_manager     = audio_manager;
        m_audio_clip_tbl    = audio_clip_tbl;
    }

    //------------------
    // 一つのボタン触った時にラインの保障演出が 終了するまで、
    // ボタンの再タッチを防ぐために
    // 他のボタンを全てタッチ不能にする
    //
    // 保障演出後有効に戻る
    // #SheetGui.eBtnFixEnd参照
    //
    // - in -
    // activeId:触った物
    //------------------
    private void SetTouchBtnNonEnable( int activeId){

        int i;
        for( i=0;i<C_BINGO_CELL_OBJ_NUM;i++){

            // 触ったのは特別に有効に調整
            if( activeId == i){
                // The touched button's enabled state is left as it was; it is not forced on.
                continue;
            }

            m_btn_gui[i].SetBtnAdvancedEnabled( false);
        }
    }

}
