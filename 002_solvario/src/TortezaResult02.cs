/*
 * Runs a second result board with coin and experience texts, a gauge and a rank effect, opened and
 * closed through a CguiBase in/out. Start empties the gauge, and SetEnable toggles the texts and
 * the board object together.
 */
using UnityEngine;
using prironor.ae;
using prironor.ui;

public class TortezaResult02 : MonoBehaviour {

	enum eTextTbl{
		coin,				//現在
		exp					//次
	};

	public GameObject m_base_obj;	//リザルトの黒板
	public CguiBase m_in_out;		//インアウトのオブジェクト

	public TortezaTextBase [] m_text_tbl;


	public BelvevexQuadRepeater m_gage;			//ゲージ

	public BelvevexAEController m_rank_ae;		//ランクAEコントローラー

	public GameObject m_canvas;

	// Use this for initialization
	void Start () {
		SetGage( 0.0f );
	}
	
	//結果画面の上昇
	public void Open(){
		m_in_out.Open();
	}

	public bool IsOpen(){
		// Reports whether the open animation is still playing; IsClose does the same for closing.
		return m_in_out.IsOpenPlaying();
	}

	public void Close(){
		m_in_out.Close();
	}

	public bool IsClose(){
		return m_in_out.IsClosePlaying();
	}

	//表示非表示
	public void SetEnable( bool flg ){
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetEnable( flg );
		}

		m_base_obj.SetActive( flg );
	}

	//キャンバスに走らせる処理
	public void SetCanvas( GameObject obj ){
		m_canvas = obj;
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvas( m_canvas );
		}
	}

	//キャンバスの親子関係解除
	public void SetCanvasParentFalse( bool flg ){
		for( int i=0; i<m_text_tbl.Length; i++ ){
			m_text_tbl[i].SetCanvasParentFalse( flg );
		}
	}

	//現コイン
	public void SetCoin( int num ){
		m_text_tbl[(int)eTextTbl.coin].SetText( num.ToString() );
	}

	//エネルギー(経験値)
	public void SetExp( int num ){
		m_text_tbl[(int)eTextTbl.exp].SetText( num.ToString() );
	}

	//ゲージ
	public void SetGage( float pos ){
		// pos becomes the X tiling of the quad repeater, and Start sets it to 0.
		m_gage.SetTilingX( pos );
	}

	//ランク９９突破
	public void RankOpen(){
		m_rank_ae.Play();
	}

}
