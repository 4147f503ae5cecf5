/*
 * Renders 3D avatar models one at a time into sprites through an offscreen camera. Callers queue
 * orders of head, body, object and background IDs with SetModelOrder. Each frame, Update walks a
 * state machine for the current order: start the load, wait for it, place and scale the model,
 * wait for the background sprite, then capture. m_shot_cnt counts finished shots and the loop
 * repeats until it equals m_order_cnt, after which GetOrderComp turns true and GetSprite or
 * GetSpriteList return the results. LoadStop pauses the queue at the next LoadSet step and
 * LoadRestart resumes it.
 */
using UnityEngine;

/// <summary>
/// モデルキャプチャー
/// </summary>
public class LanrarelModelCapture : MonoBehaviour {

	//!< カメラ
	public Camera m_cap_cam;
	//!< レンダーテクスチャー
	public RenderTexture m_render_tex;
	//!< 背景
	public SpriteRenderer m_back_sprite;
	//!< モデルマネージャー
	public TortezaModelManager m_model_manager;

	public int m_back_width = 184;
	public int m_back_height = 248;
	//!< モデルの拡大率
	public float m_model_scale = 80.0f;
	//!< モデルの高さ
	public float m_model_offset_y = -110.0f;
	//!< モデルのZ軸アドバンス
	public float m_model_offset_z = -130.0f;
	//!< モデルのX軸アドバンス
	public float m_model_offset_x = 0.0f;

	private Texture2D m_texture;
	//!< スプライトリスト
	private Sprite[] m_sprite_list;
	private int[] m_order_head_tbl;
	private int[] m_order_body_tbl;
	private int[] m_order_obj_tbl;
	private int[] m_order_bg_tbl;

	private enum eCalc {
		LoadSet = 0,
		Load,
		ModelInit,
		ModelScale,
		BgLoadWait,
		ModelCapture,
		SpriteSet,
		End
	}

	/// <summary>
	/// 計算状態
	/// </summary>
	private int m_calc_state = (int)eCalc.End;

	private bool m_order_comp = true;
	private int m_order_cnt;
	private int m_shot_cnt;
	private TortezaCardList m_card_list;
	/// <summary>
	/// The m_first load.
	/// </summary>
	private bool m_first_load;
	//!< 1秒待ち
	private const float c_WAIT_TIMER = 1;
	private Texture2D[] m_tex_list;

	/// <summary>
	/// ロードフラグ
	/// </summary>
	private bool m_stop;

	private int m_load_bg_id;

	/// <summary>
	/// 開始
	/// </summary>
	void Start () {
		// The camera stays off and renders only on demand in ShotSprite.
		m_cap_cam.enabled = false;

		// An orthographic size is half the visible height, so 248 gives 124 and the view spans
		// exactly the background height in world units; integer division drops any odd half.
		m_cap_cam.orthographicSize = m_back_height / 2;
		
		m_card_list = TortezaCardListAsset.GetAvatarCardList ();
        m_shot_cnt = 0;
		m_load_bg_id = -1;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		// m_order_comp gates the whole machine: Update does nothing until an order is queued or a
		// restart leaves shots pending.
		if (!m_order_comp) {
			switch (m_calc_state) {
				case (int)eCalc.LoadSet:
					// When stopped, any loaded model is removed and the machine idles at LoadSet,
					// so LoadRestart resumes with this same order.
					if(!m_stop) {
						// A model left from the previous order is deleted before the next one is
						// requested.
						if( m_model_manager.GetModelLoadComp () ){
							m_model_manager.ModelDelete();
						}
						OrderModel (m_shot_cnt);
						m_calc_state = (int)eCalc.Load;	
					}else{
						if (m_model_manager.GetModelLoadComp ()) {
							m_model_manager.ModelDelete ();
						}
						m_order_comp = true;
					}
					break;
				case (int)eCalc.Load:
					// Polls every frame until the model manager finishes loading, then starts
					// motion 0.
					if (m_model_manager.GetModelLoadComp ()) {
						m_calc_state = (int)eCalc.ModelInit;
						m_model_manager.MotionPlay(0,0);
					}
					break;
				case (int)eCalc.ModelInit:
					// Places the model at the configured offsets and turns it 180 degrees about Y.
					m_model_manager.m_model.transform.localPosition = new Vector3( m_model_offset_x, m_model_offset_y, m_model_offset_z );
					m_model_manager.m_model.transform.localRotation = Quaternion.Euler(new Vector3( 0, 180 , 0));
					m_model_manager.m_model.SetActive( true );
					m_calc_state = (int)eCalc.ModelScale;
					break;
				case (int)eCalc.ModelScale:
					// Scaling happens one frame after positioning, and physics is initialised
					// after the scale is applied.
					m_model_manager.SetScale( new	Vector3( m_model_scale, m_model_scale, m_model_scale ), false );
					m_model_manager.PhysicsInit ();
					m_calc_state = (int)eCalc.BgLoadWait;
					break;
				case (int)eCalc.BgLoadWait:
					// -1 means no background was requested. Otherwise the sprite lookup is retried
					// each frame until it returns non-null, and then the pending ID is cleared.
					if(m_load_bg_id != -1) {
						m_back_sprite.sprite=m_card_list.GetIdToSprite(m_load_bg_id);
						if( m_back_sprite.sprite != null ) {
							m_calc_state = (int)eCalc.ModelCapture;
							m_load_bg_id = -1;
						}
					} else {
						m_calc_state = (int)eCalc.ModelCapture;
					}
					break;
				case (int)eCalc.ModelCapture:
					ShotSprite (m_shot_cnt);
					m_shot_cnt++;

					// For example, with three orders, shots 0, 1 and 2 are taken and the model is
					// hidden when m_shot_cnt reaches 3. Lower counts loop back to LoadSet for the
					// next order.
					if (m_order_cnt == m_shot_cnt) {
						m_calc_state = (int)eCalc.End;
						m_model_manager.m_model.SetActive(false);
					}else{
						m_calc_state = (int)eCalc.LoadSet;
					}
					break;
				case (int)eCalc.End:
					m_order_comp = true;
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// 撮影するモデルの順番を設定する
	/// </summary>
	/// <param name="head_id_list">Head identifier list.</param>
	/// <param name="body_id_list">Body identifier list.</param>
	/// <param name="obj_id_list">Object identifier list.</param>
	public void SetModelOrder( int[] head_id_list, int[] body_id_list, int[] obj_id_list, int[] bg_id_list ) {
		m_order_head_tbl = head_id_list;
		m_order_body_tbl = body_id_list;
		m_order_obj_tbl = obj_id_list;
		m_order_bg_tbl = bg_id_list;
		// The head list sets the count, so the body, object and background lists must be at least
		// as long. Previous sprites are discarded and shooting restarts at order 0.
		m_order_cnt = m_order_head_tbl.Length;
		m_sprite_list = new Sprite[m_order_cnt];
		m_tex_list = new Texture2D[m_order_cnt];
		m_order_comp = false;
		m_shot_cnt = 0;
		m_calc_state = (int)eCalc.LoadSet;
	}

	public void SetModelOrder( int head_id, int body_id, int obj_id, int bg_id) {
		// Appends one order to every list and grows the sprite and texture arrays by one, keeping
		// earlier results. m_shot_cnt is not reset, so only the new order is shot next.
		m_order_head_tbl = AddAOrder (m_order_head_tbl, head_id);
		m_order_body_tbl = AddAOrder (m_order_body_tbl, body_id);
		m_order_obj_tbl = AddAOrder (m_order_obj_tbl, obj_id);
		m_order_bg_tbl = AddAOrder (m_order_bg_tbl, bg_id);
		m_order_cnt++;
		m_sprite_list = AddSprite(m_sprite_list);
		m_tex_list = AddSprite (m_tex_list);
		m_calc_state = (int)eCalc.LoadSet;
		m_order_comp = false;
	}
	

	/// <summary>
	/// モデル撮影の順番を決めて撮影する
	/// </summary>
	/// <param name="order_no">Order no.</param>
	private void OrderModel (int order_no) {
		// An object ID of 0 is passed to the model manager as -1.
		int elder_id=m_order_obj_tbl[order_no];
		if (elder_id == 0) {
			elder_id = -1;
		}
		m_model_manager.SetModelId (m_order_head_tbl[ order_no ], m_order_body_tbl[ order_no ], elder_id);

		// モデルをその場に一旦置いて読み込む
		if (!m_first_load) {
			m_model_manager.ModelDelete ();
		} else {
			m_first_load = true;
		}
		m_model_manager.LoadStart ();

		// 背景を変更する。
		if (m_order_bg_tbl [order_no] != 0) {
			if( m_card_list == null ) {
				m_card_list = TortezaCardListAsset.GetAvatarCardList ();
			}
			m_load_bg_id = m_order_bg_tbl[ order_no ];
			m_back_sprite.sprite = m_card_list.GetIdToSprite (m_load_bg_id);
		} else {
			m_back_sprite.sprite = null;
		}
	}

	private void ShotSprite (int set_no) {
		// Renders one frame into m_render_tex and makes it active so that ReadPixels copies from
		// it.
		m_cap_cam.targetTexture = m_render_tex;
		m_cap_cam.enabled = true;
		m_cap_cam.Render ();
		m_cap_cam.enabled = false;
		RenderTexture.active = m_render_tex;

		if (m_render_tex.IsCreated ()) {
			// A new texture is made per shot, sized m_back_width by m_back_height without alpha or
			// mipmaps; the read rectangle uses the render texture's own size. If the render
			// texture is not created, the slot keeps null.
			m_texture = new Texture2D (m_back_width, m_back_height, TextureFormat.RGB24, false);
			m_texture.ReadPixels (new Rect (0, 0, m_render_tex.width, m_render_tex.height), 0, 0);
			m_texture.Apply ();
			m_tex_list[set_no] = m_texture;
			// The pivot is at the centre with 1 pixel per unit, so a 184x248 capture spans 184 by
			// 248 world units.
			m_sprite_list [set_no] = Sprite.Create (m_texture, new Rect (0, 0,m_texture.width, m_texture.height), new Vector2 (0.5f, 0.5f), 1);
		}
	}

	/// <summary>
	/// スプライトを返す
	/// </summary>
	/// <returns>The sprite.</returns>
	/// <param name="no">No.</param>
	public Sprite GetSprite( int no ) {
		// Indices past the end give null; the list must already have been allocated by a
		// SetModelOrder call.
		if (no < m_sprite_list.Length) {
			return m_sprite_list [no];
		}
		return null;
	}

	public Sprite[] GetSpriteList( ) {
		return m_sprite_list;
	}

	/// <summary>
	/// 撮影順を返す
	/// </summary>
	/// <returns><c>true</c> if this instance get order comp ; otherwise, <c>false</c>.</returns>
	public bool GetOrderComp() {
		return m_order_comp;
	}
	
	/// <summary>
	/// 表示フラグをセットする
	/// </summary>
	/// <param name="f">If set to <c>true</c> f.</param>
	public void SetActive(bool f) {
		this.gameObject.SetActive (f);
	}

	private int[] AddAOrder( int[] src, int id) {
		int[] tmp=null;
		if (src != null) {
			tmp = new int[src.Length + 1];
			for (int i = 0; i < src.Length; ++i) {
				tmp [i] = src [i];
			}
			tmp[tmp.Length - 1] = id;
		} else {
			tmp = new int[ 1 ];
			tmp[0] = id;
		}
		return tmp;
	}

	/// <summary>
	/// Returns a copy one slot longer with the new slot left null for ShotSprite to fill; a null
	/// source gives a single null slot.
	/// </summary>
	private Sprite[] AddSprite(Sprite[] src) {
		Sprite[] retSprite_list = null;
		if (src != null) {
			retSprite_list = new Sprite[src.Length+1];
			for(int i=0;i<src.Length;++i) {
				retSprite_list[i]=src[i];
			}
		} else {
			retSprite_list=new Sprite[1];
		}
		return retSprite_list;
	}

	/// <summary>
	/// Does the same for the texture list kept for OutputPNG.
	/// </summary>
	private Texture2D[] AddSprite (Texture2D[] src) {
		Texture2D[] retSprite_list = null;
		if (src != null) {
			retSprite_list = new Texture2D[src.Length + 1];
			for (int i = 0; i < src.Length; ++i) {
				retSprite_list [i] = src [i];
			}
		} else {
			retSprite_list = new Texture2D[1];
		}
		return retSprite_list;
	}

	/// <summary>
	/// Clears the queue and results. m_order_comp is true, so Update idles even though the state is
	/// LoadSet.
	/// </summary>
	public void Init() {
		m_order_head_tbl = null;
		m_order_body_tbl = null;
		m_order_obj_tbl = null;
		m_order_bg_tbl = null;
		m_order_comp = true;
		m_shot_cnt = 0;
		m_calc_state = (int)eCalc.LoadSet;
		m_order_cnt = 0;
		m_sprite_list = null;
		m_tex_list = null;
		m_stop = false;
	}

	public void OutputPNG( string file_name ) {
		if (m_tex_list != null) {
			for (int i = 0; i < m_tex_list.Length; ++i) {
				byte[] bytes = m_tex_list [i].EncodeToPNG ();
				// 生成ファイルパス
				System.IO.File.WriteAllBytes (file_name + i, bytes);
			}
		} else {
			Debug.Log (" Not Texture ");
		}
	}

	/// <summary>
	/// ロードストップ
	/// </summary>
	public void LoadStop() {
		// Takes effect only when Update next reaches LoadSet; a load or capture already in
		// progress runs to the end of its order first.
		m_stop = true;
	}
	/// <summary>
	/// ロードストップしてるか
	/// </summary>
	public bool GetLoadStopFlg () {
		return m_stop;
	}

	/// <summary>
	/// ロードスタート
	/// </summary>
	public void LoadRestart() {
		m_stop = false;
		// Capture resumes at the current state only while queued orders remain unshot.
		if (m_order_cnt != m_shot_cnt) {
			m_order_comp = false;
		} else {
			m_order_comp = true;
		}
	}
}
