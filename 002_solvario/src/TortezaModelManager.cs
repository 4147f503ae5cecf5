/*
 * Loads and drives a layered 3D avatar. A single shared loader fetches asset bundles one at a
 * time, with each step run as a state of a machine advanced from Update, in a fixed order: motion
 * set, body material, body, accessory material, accessory, head material, head, then an optional
 * held-object material and object. Each part's file names come from comma-separated records in
 * TortezaMenuData.AvatarDataStrTbl, chosen by row indices set through SetModelNo or SetModelId.
 * LoadStart begins the sequence and LoadStop diverts it to a halt state. After loading, Update
 * blinks the eyes during the wait loop and swaps expressions at frame points of the playing
 * motion, while MotionPlay, SetFaceMat and the scale methods act on the finished model.
 */
using UnityEngine;

public class TortezaModelManager : MonoBehaviour
{
	/// <summary>
	/// Size of each of the five expression lookup tables; it equals eFaceType.face_num, so
	/// SetFaceMat accepts indices 0 to 9 and maps anything else to 0.
	/// </summary>
	private const int C_FACE_TYPE_MAX = 10;	// 顔種別数

	/// <summary>
	/// These numbers are row indices into TortezaMenuData.AvatarDataStrTbl, not IDs; SetModelId
	/// turns IDs into rows by scanning the table.
	/// </summary>
	private int m_head_no;		// 頭データ番号
	private int m_head_mat_no;	// 頭マテリアルデータ番号
	private int m_body_no;		// 本体データ番号
	private int m_body_mat_no;	// 本体マテリアルデータ番号

	/// <summary>
	/// A row of 0 here means no held object: InitHeadModel then ends loading at load_comp instead
	/// of going on to obj_mat_load.
	/// </summary>
	private int m_obj_no;		// 手持ち物データ番号
	private int m_obj_mat_no;	// 手持ち物マテリアルデータ番号

	// 顔の種類
	public enum eFaceType {
		nikkori_01,
		nikkori_02,
		egao_01,
		egao_02,
		gakkari_01,
		gakkari_02,
		wink_01,
		wink_02,
		wink_03,
		wink_04,
		/// <summary>
		/// Count entry, equal to C_FACE_TYPE_MAX; it is not a usable expression.
		/// </summary>
		face_num
	};

	/// <summary>
	/// States of the loading machine in Update. Each part runs X_mat_load, then X_mat_load_wait or
	/// X_mat_download_wait, then X_load, then X_load_wait or X_download_wait; the matching Init
	/// method then picks the next part. load_stop is a dead end that only LoadStart leaves.
	/// </summary>
	private enum eModeNo {
		none,
		load_wait,
		body_mat_load,
		body_mat_load_wait,
		body_mat_download_wait,
		body_load,
		body_load_wait,
		body_download_wait,
		head_mat_load,
		head_mat_load_wait,
		head_mat_download_wait,
		head_load,
		head_load_wait,
		head_download_wait,
		acc_mat_load,
		acc_mat_load_wait,
		acc_mat_download_wait,
		acc_load,
		acc_load_wait,
		acc_download_wait,
		obj_mat_load,
		obj_mat_load_wait,
		obj_mat_download_wait,
		obj_load,
		obj_load_wait,
		obj_download_wait,
		motion_load,
		motion_wait,
		load_comp,
		load_comp_hair_wait,
		load_stop
	};

	// モーションの種類
	public enum eMotion {
		wait_lp,
		run,
		walk,
		skip,
		handupr01_lp,
		banzai,
		gakkari,
		gakkari_lp,
		handupr02,
		handuprlr,
		hakusyu_lp,
		yubisasi,
		turn,
		shachi,
		gattu,
		gattu_lp,
		kime01,
		kime01_lp,
		pose01,
		yobikake,
		anthem01,
		anthem02,
		tripleseven,
		bowling,
		iikurashi,
		otomejuken_lp,
		oeoeo,
		shutoiten,
		nayami,
		nayami_lp,
		utouto,
		mesamasi,
		ikari,
		akubi,
		peace,
		peace_lp,
		unazuku,
		yareyare,
		wait_hasei01,
		wait_hasei02,
		wink,
		enter,
		obj,
		sasibou,
		penlight01,
		penlight02,
		penlight03,
		towel01,
		obj2,
		jitabata,
		rakka,
		tyakuti,
		avatar_gacha_gekiatu,
		avatar_gacha,
		/// <summary>
		/// Number of clips; it is the loop bound in InitBodyModel and the valid range in
		/// MotionPlay, and m_motion_time_tbl holds exactly one entry for each value below it.
		/// </summary>
		motion_num
	};

	/// <summary>
	/// Holds an eModeNo value as int, so every comparison and assignment casts.
	/// </summary>
	private int m_mode_no;

	/// <summary>
	/// Shared scratch vector that every scale method overwrites before applying; SetScale passes it
	/// by ref to both spring-bone managers.
	/// </summary>
	private Vector3		m_model_scale;
	/// <summary>
	/// Root that every loaded part is parented under; it must be assigned before Start runs,
	/// because Start calls SetScale2, which writes m_model.transform.
	/// </summary>
	public GameObject	m_model;
	GameObject	m_physics_model;
	GameObject	m_head_model;
	GameObject	m_head_mat;
	/// <summary>
	/// Attach points on the head; InitHeadModel parents the accessory to slot m_set_acc_pos.
	/// </summary>
	CHeadPreArray	m_head_array;
	CharMatChange	m_face_mat;
	PelsanexSpringBoneScaleManager	m_physics_scale_manager;

	GameObject	m_body_model;
	GameObject	m_body_mat;
	/// <summary>
	/// Attach points on the body; slot 0 receives the head and slot m_set_obj_pos receives the held
	/// object.
	/// </summary>
	dtObjArray	m_body_array;
	dtMotionChange	m_body_motion_data;
	PelsanexSpringBoneScaleManager	m_physics_scale_manager_body;

	GameObject	m_acc_model;
	GameObject	m_acc_mat;

	GameObject	m_obj_model;
	GameObject	m_obj_mat;

	/// <summary>
	/// Static, so all instances share it: the motion bundle is created once, later loads skip
	/// motion_load, and ModelDelete leaves it in place.
	/// </summary>
	static GameObject m_motion_data = null;

	/// <summary>
	/// Gate for MotionPlay, SetFaceMat and the per-frame eye and face work; it is set in
	/// load_comp_hair_wait and cleared by ModelDelete.
	/// </summary>
	bool	m_model_load_comp;

	/// <summary>
	/// These five tables are indexed by eFaceType and give the pattern numbers that SetFaceMat
	/// passes to CharMatChange for brows, eyes and mouth.
	/// </summary>
	int[]	m_face_eye_brow_r_tbl = null;	// 右眉メッシュ番号
	int[]	m_face_eye_brow_l_tbl = null;	// 左眉メッシュ番号
	int[]	m_face_eye_r_tbl = null;		// 右眼メッシュ番号
	int[]	m_face_eye_l_tbl = null;		// 左眼メッシュ番号
	int[]	m_face_mouth_tbl = null;		// 口メッシュ番号

	/// <summary>
	/// Blinking runs only while wait_lp is playing; MotionPlay turns it on or off.
	/// </summary>
	bool	m_eye_anim_flg;				// 目のアニメーションフラグ
	int		m_eye_anim_no;				// 目のアニメーション番号
	float	m_eye_anim_timer;			// 目を閉じる(半目)タイマー

	/// <summary>
	/// Slot in the head attach array, read from field [5] of the head record; acc_mat_load resets
	/// it to 0 on every load.
	/// </summary>
	int		m_set_acc_pos;				// アクセサリセット場所
	/// <summary>
	/// Slot in the body attach array, read from field [3] of the held-object record, with 1 as the
	/// default.
	/// </summary>
	int		m_set_obj_pos;				// 手持ち物セット場所

	PelsanexMotionFaceTbl m_face_tbl;		// 顔データテーブル
	elreria.sFaceData	m_face_data;		// 顔データ
	bool	m_face_type_tbl_init_flg;	// 顔タイプテーブル初期化フラグ
	/// <summary>
	/// Number of expression entries the face table lists for the current motion; Update switches
	/// expressions only when there is more than one.
	/// </summary>
	int m_face_play_arr_num;			// 顔パラメータ数
	int m_face_play_arr_no;				// 顔パラメータ配列番号
	/// <summary>
	/// Frame number, taken from the current sFaceData, at which the next expression switch fires;
	/// Update divides it by m_play_mot_fream_max.
	/// </summary>
	float m_face_play_arr_time;			// 顔変更時間の配列
	float m_play_mot_fream_max;			// 顔切り替え時間の配列
	
	// 途中でキャラの読み込みを止める
	bool m_load_stop_flg;
	
	// モーションの最大フレーム数
	private int[] m_motion_time_tbl = new int[]{
						74, 21, 41, 37, 13, 61, 61, 41, 44, 13,
						13, 91, 101, 151, 56, 41, 53, 41, 97, 57,
						208, 281, 156, 86, 116, 12, 146, 346, 31, 241,
						101, 49, 159, 136, 41, 41, 43, 66, 121, 176,
						56, 126, 56, 151, 29, 45, 29, 141, 56, 25,
						1, 29, 60, 161,
		};

	/// <summary>
	/// A single loader is shared by every state: FileName is set, a load is started, and
	/// GetLoadComp is polled, so only one bundle is in flight at a time and the parts load strictly
	/// in sequence.
	/// </summary>
	public TortezaAssetLoader	m_asset_loader;

	/// <summary>
	/// Must be called before LoadStart, since every loading state uses m_asset_loader.
	/// </summary>
	public void SetAssetLoader( TortezaAssetLoader asset_loader ){
		m_asset_loader = asset_loader;
	}

	// Use this for initialization
	void Start () {
		// Start leaves the machine idle, so nothing loads until LoadStart. If LoadStart ran before
		// Start, this line would reset the state to none and cancel that load.
		m_mode_no = (int)eModeNo.none;

		m_model_scale = new Vector3(1.0f, 1.0f, 1.0f);
		// モデルにセットされたスケール情報を反映
		SetScale2(new Vector3(1.0f, 1.0f, 1.0f));
		
		// 顔用テーブル
		m_face_eye_brow_r_tbl = new int[C_FACE_TYPE_MAX];
		m_face_eye_brow_l_tbl = new int[C_FACE_TYPE_MAX];
		m_face_eye_r_tbl = new int[C_FACE_TYPE_MAX];
		m_face_eye_l_tbl = new int[C_FACE_TYPE_MAX];
		m_face_mouth_tbl = new int[C_FACE_TYPE_MAX];
		
		// 眉毛
		m_face_eye_brow_r_tbl[(int)eFaceType.nikkori_01]	= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.nikkori_01]	= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.nikkori_02]	= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.nikkori_02]	= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.egao_01]		= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.egao_01]		= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.egao_02]		= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.egao_02]		= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.gakkari_01]	= 1;
		m_face_eye_brow_l_tbl[(int)eFaceType.gakkari_01]	= 1;
		m_face_eye_brow_r_tbl[(int)eFaceType.gakkari_02]	= 1;
		m_face_eye_brow_l_tbl[(int)eFaceType.gakkari_02]	= 1;
		m_face_eye_brow_r_tbl[(int)eFaceType.wink_01]		= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.wink_01]		= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.wink_02]		= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.wink_02]		= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.wink_03]		= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.wink_03]		= 0;
		m_face_eye_brow_r_tbl[(int)eFaceType.wink_04]		= 0;
		m_face_eye_brow_l_tbl[(int)eFaceType.wink_04]		= 0;

		// 眼
		m_face_eye_r_tbl[(int)eFaceType.nikkori_01]	= 0;
		m_face_eye_l_tbl[(int)eFaceType.nikkori_01]	= 0;
		m_face_eye_r_tbl[(int)eFaceType.nikkori_02]	= 0;
		m_face_eye_l_tbl[(int)eFaceType.nikkori_02]	= 0;
		m_face_eye_r_tbl[(int)eFaceType.egao_01]	= 3;
		m_face_eye_l_tbl[(int)eFaceType.egao_01]	= 3;
		m_face_eye_r_tbl[(int)eFaceType.egao_02]	= 3;
		m_face_eye_l_tbl[(int)eFaceType.egao_02]	= 3;
		m_face_eye_r_tbl[(int)eFaceType.gakkari_01]	= 0;
		m_face_eye_l_tbl[(int)eFaceType.gakkari_01]	= 0;
		m_face_eye_r_tbl[(int)eFaceType.gakkari_02]	= 2;
		m_face_eye_l_tbl[(int)eFaceType.gakkari_02]	= 2;
		// The wink faces use different patterns per eye: wink_01 gives the right eye 0 and the
		// left eye 3, and wink_02 mirrors that.
		m_face_eye_r_tbl[(int)eFaceType.wink_01]	= 0;
		m_face_eye_l_tbl[(int)eFaceType.wink_01]	= 3;
		m_face_eye_r_tbl[(int)eFaceType.wink_02]	= 3;
		m_face_eye_l_tbl[(int)eFaceType.wink_02]	= 0;
		m_face_eye_r_tbl[(int)eFaceType.wink_03]	= 0;
		m_face_eye_l_tbl[(int)eFaceType.wink_03]	= 3;
		m_face_eye_r_tbl[(int)eFaceType.wink_04]	= 3;
		m_face_eye_l_tbl[(int)eFaceType.wink_04]	= 0;


		// 口
		m_face_mouth_tbl[(int)eFaceType.nikkori_01]	= 1;
		m_face_mouth_tbl[(int)eFaceType.nikkori_02]	= 0;
		m_face_mouth_tbl[(int)eFaceType.egao_01]	= 1;
		m_face_mouth_tbl[(int)eFaceType.egao_02]	= 0;
		m_face_mouth_tbl[(int)eFaceType.gakkari_01]	= 2;
		m_face_mouth_tbl[(int)eFaceType.gakkari_02]	= 2;
		m_face_mouth_tbl[(int)eFaceType.wink_01]	= 1;
		m_face_mouth_tbl[(int)eFaceType.wink_02]	= 1;
		m_face_mouth_tbl[(int)eFaceType.wink_03]	= 0;
		m_face_mouth_tbl[(int)eFaceType.wink_04]	= 0;

		// 顔データテーブル初期化
		m_face_tbl = new PelsanexMotionFaceTbl();
		// m_face_type_tbl_init_flg stays false so that the first SetFaceTable call applies its
		// type argument exactly once.
		m_face_tbl.InitFaceTable();
		
		m_face_type_tbl_init_flg = false;
		
		m_load_stop_flg = false;
		
		// 顔の設定
		m_face_play_arr_num = 0;
		m_face_play_arr_no = 0;
		m_face_play_arr_time = 0.0f;
		m_play_mot_fream_max = 0.0f;
	}

	// Update is called once per frame
	void Update ()
	{
		// Holds one split record; each loading state splits its row again rather than keeping
		// fields between frames.
		string[] str_data;
		switch( m_mode_no )
		{
			// 待機
			case (int)eModeNo.none:
			// The idle state also does the per-frame work on the finished model, and only once
			// loading has completed.
			if( m_model_load_comp )
			{
				// 目のアニメーション
				if( m_eye_anim_flg != false ){
					// タイマー処理
					m_eye_anim_timer -= Time.deltaTime;
					if( m_eye_anim_timer <= 0.0f ){
						// 眼のパターンを数える
						m_eye_anim_no = (m_eye_anim_no + 1) % 3;
						
						if( m_eye_anim_no == 0 )
						{	// 何もしないパターン
							// Random.Range(0.1f, 2.0f) plus 0.1 keeps the eyes open for roughly
							// 0.2 to 2.1 seconds before the next blink.
							m_eye_anim_timer = 0.1f + Random.Range( 0.1f, 2.0f );
						}else{	// 目を閉じるパターン
							m_eye_anim_timer = 0.05f;
						}
						// 目のマテリアル変更
						if( m_face_mat != null )
						{
							// Both eyes get the blink counter, not the expression tables, so a
							// blink overwrites the eye patterns that SetFaceMat set until the next
							// expression change.
							m_face_mat.SetEyeMat( m_eye_anim_no, m_eye_anim_no );	// 目パターンを変更
							// マテリアルを変更
							m_face_mat.ChangeFaceMat();
						}
					}
				}
				
				// 顔切り替えがあれば切り替える
				if( m_face_play_arr_num > 1 && m_face_play_arr_no < m_face_play_arr_num ){
					// モーション番号取得
					int motion_no = m_body_motion_data.GetMotionNo();
					// モーション再生時間を取得 1(100%時)
					float	mot_per =  m_body_motion_data.m_anime_body[PelsanexSolvarioModelMotionTbl.GetName(motion_no)].normalizedTime;
					// 時間で切り替え
					float fream_per = m_face_play_arr_time / m_play_mot_fream_max;
					// A switch frame of 0 never passes this test, so it stops any further
					// switching for the current motion.
					if( mot_per >= fream_per && m_face_play_arr_time > 0.0f ){		// 切り替え時間以上 ただし再生時間が0.0fでない時
						m_face_play_arr_no++;	// +1
						// モーションの配列から取得
						m_face_data = m_face_tbl.GetFaceData( motion_no, m_face_play_arr_no );
						// 顔切り替え時間を変更
						m_face_play_arr_time = m_face_data.fream;
						
						// 顔を変更
						SetFaceMat( (int)m_face_data.faceType );
					}
				}
			}
			break;

			// モデルファイルの読み込み開始
			case (int)eModeNo.load_wait:
			// モーションを拾うためのアセットバンドルがあるかどうかを確認
			if( m_motion_data != null ){
				// The static motion bundle is already loaded, so this skips straight to the body
				// material.
				m_mode_no = (int)eModeNo.body_mat_load;
			}else{
				m_mode_no = (int)eModeNo.motion_load;
			}
			
			// Without the record table there is nothing to look up, so the machine returns to idle
			// and m_model_load_comp stays false.
			if( TortezaMenuData.AvatarDataStrTbl == null ){
				// カスタマイズシーンから飛んでいなければ戻る
				m_mode_no = (int)eModeNo.none;
			}
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				// A stop request overrides both branches above.
				m_mode_no = (int)eModeNo.load_stop;
			}
			break;

			// モーションアセットバンドルを読み込む
			case (int)eModeNo.motion_load:
			// The motion bundle has a fixed name and is always loaded locally, without an
			// existence check or a download.
			m_asset_loader.FileName = "ModelMotionSetPrefab.unity3d";
			m_asset_loader.LocalLoadBundle();
			m_mode_no = (int)eModeNo.motion_wait;
			break;

			// モーションアセットバンドルの読みこみ待ち
			case (int)eModeNo.motion_wait:
			// Each wait state calls its Init method on every frame; that method changes state only
			// once GetLoadComp reports completion.
			InitMotionModel();
			break;

			// 本体材料データを読み込む
			case (int)eModeNo.body_mat_load:
			// Record layout for body and head rows: [0] ID, [1] model file, [2] material file.
			str_data = TortezaMenuData.AvatarDataStrTbl[m_body_no].Split(',');
			m_asset_loader.FileName = str_data[2];		// 本体マテリアルファイル名は、[2]
			// An empty material name skips the material step and goes straight to loading the
			// model.
			if( m_asset_loader.FileName != string.Empty){
				// ファイルが手元にあるかどうか
				if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false){
					// ネット接続
					m_asset_loader.DownloadBundle();
					// Downloaded files also end up read through LocalLoadBundle once
					// DownloadCompFlg is set, so every Init method receives its data the same way.
					m_mode_no = (int)eModeNo.body_mat_download_wait;
				}else{
					m_asset_loader.LocalLoadBundle();
					m_mode_no = (int)eModeNo.body_mat_load_wait;
				}
			}else{
				m_mode_no = (int)eModeNo.body_load;
			}
			break;

			// ネット接続 本体マテリアル
			case (int)eModeNo.body_mat_download_wait:
			if( m_asset_loader.DownloadCompFlg != false ){
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.body_mat_load_wait;
			}
			break;

			// 本体材料データ読み込み待ち
			case (int)eModeNo.body_mat_load_wait:
			InitBodyMaterial();
			break;

			// 本体データを読み込む
			case (int)eModeNo.body_load:
			str_data = TortezaMenuData.AvatarDataStrTbl[m_body_no].Split(',');
			m_asset_loader.FileName = str_data[1];		// 本体ファイル名は[1]
			// Unlike the material, the body model file is not checked for an empty name; every
			// body record needs one.
			if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false){
				// ネット接続に変更
				m_asset_loader.DownloadBundle();
				m_mode_no = (int)eModeNo.body_download_wait;
			}else{
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.body_load_wait;
			}
			break;

			// ネット接続
			case (int)eModeNo.body_download_wait:
			if( m_asset_loader.DownloadCompFlg != false ){
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.body_load_wait;
			}
			break;

			// 本体データ読み込み待ち
			case (int)eModeNo.body_load_wait:
			InitBodyModel();
			break;
			
			// アクセサリマテリアルを読み込みから
			case (int)eModeNo.acc_mat_load:
			// Reset so that a head without accessory data does not keep the slot from an earlier
			// load.
			m_set_acc_pos = 0;
			// Accessory fields come from the head record: [3] accessory file, [4] accessory
			// material, [5] attach slot.
			str_data = TortezaMenuData.AvatarDataStrTbl[m_head_no].Split(',');
			
			// アクセサリがあるか
			if( str_data != null && str_data.Length > 4 ){
				m_asset_loader.FileName = str_data[4];		// [4]はアクセサリマテリアルファイル名
				if( m_asset_loader.FileName != string.Empty ){
					if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false)
					{
						// ネットに接続
						m_asset_loader.DownloadBundle();
						m_mode_no = (int)eModeNo.acc_mat_download_wait;
					}else{
						m_asset_loader.LocalLoadBundle();
						m_mode_no = (int)eModeNo.acc_mat_load_wait;
					}
				}else{
					m_mode_no = (int)eModeNo.acc_load;
				}
				
				// アクセサリの位置
				int.TryParse( str_data[5], out m_set_acc_pos );
				
			}else{
				// A head record without accessory fields still goes through acc_load, which checks
				// its own length and then moves on to the head material.
				m_mode_no = (int)eModeNo.acc_load;
			}
			break;

			// ネット接続 アクセサリマテリアル
			case (int)eModeNo.acc_mat_download_wait:
			if( m_asset_loader.DownloadCompFlg != false ){
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.acc_mat_load_wait;
			}
			break;

			// アクセサリ材料データ読み込み待ち
			case (int)eModeNo.acc_mat_load_wait:
			InitAccMaterial();
			break;
			
			// アクセサリモデルを読み込み
			case (int)eModeNo.acc_load:
			str_data = TortezaMenuData.AvatarDataStrTbl[m_head_no].Split(',');
			
			// アクセサリがあるか
			if( str_data != null && str_data.Length > 3 ){
				m_asset_loader.FileName = str_data[3];		// [3]はアクセサリファイル名
				if( m_asset_loader.FileName != string.Empty ){
					if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false)
					{
						// ネットに接続
						m_asset_loader.DownloadBundle();
						m_mode_no = (int)eModeNo.acc_download_wait;
					}else{
						m_asset_loader.LocalLoadBundle();
						m_mode_no = (int)eModeNo.acc_load_wait;
					}
				}else{
					// With no accessory, loading moves on to the head; m_acc_model stays null and
					// InitHeadModel skips attaching it.
					m_mode_no = (int)eModeNo.head_mat_load;
				}
			}else{
				m_mode_no = (int)eModeNo.head_mat_load;
			}
			break;

			// ネット接続 アクセサリ
			case (int)eModeNo.acc_download_wait:
			if( m_asset_loader.DownloadCompFlg != false ){
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.acc_load_wait;
			}
			break;

			// アクセサリデータ読み込み待ち
			case (int)eModeNo.acc_load_wait:
			InitAccModel();
			break;

			// 頭材料データを読み込む
			case (int)eModeNo.head_mat_load:
			str_data = TortezaMenuData.AvatarDataStrTbl[m_head_no].Split(',');
			m_asset_loader.FileName = str_data[2];		// 頭マテリアルファイル名は、[2]
			if( m_asset_loader.FileName != string.Empty){
				// ファイルが手元にあるかどうか
				if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false){
					// ネット接続
					m_asset_loader.DownloadBundle();
					m_mode_no = (int)eModeNo.head_mat_download_wait;
				}else{
					m_asset_loader.LocalLoadBundle();
					m_mode_no = (int)eModeNo.head_mat_load_wait;
				}
			}else{
				m_mode_no = (int)eModeNo.head_load;
			}
			break;

			// ネット接続 頭マテリアル
			case (int)eModeNo.head_mat_download_wait:
			if( m_asset_loader.DownloadCompFlg != false ){
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.head_mat_load_wait;
			}
			break;

			// 頭材料データ読み込み待ち
			case (int)eModeNo.head_mat_load_wait:
			InitHeadMat();
			break;
			
			// 頭データを読み込む
			case (int)eModeNo.head_load:
			str_data = TortezaMenuData.AvatarDataStrTbl[m_head_no].Split(',');
			m_asset_loader.FileName = str_data[1];		// 頭ファイル名は[1]
			// The head model file, like the body file, is loaded without a check for an empty
			// name.
			if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false){
				// ネット接続に変更
				m_asset_loader.DownloadBundle();
				m_mode_no = (int)eModeNo.head_download_wait;
			}else{
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.head_load_wait;
			}
			break;

			// ネット接続
			case (int)eModeNo.head_download_wait:
			if( m_asset_loader.DownloadCompFlg != false ){
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.head_load_wait;
			}
			break;

			// 頭データ読み込み待ち
			case (int)eModeNo.head_load_wait:
			InitHeadModel();
			break;

			// 手持ちをつける
			case (int)eModeNo.obj_mat_load:
			// Default slot 1 applies only when the record has no field [3]; if that field cannot
			// be parsed, int.TryParse sets the slot to 0.
			m_set_obj_pos = 1;
			str_data = TortezaMenuData.AvatarDataStrTbl[m_obj_no].Split(',');
			m_asset_loader.FileName = str_data[2];		// 手持ち材料ファイルは[2]
			if( m_asset_loader.FileName != string.Empty)
			{
				// ファイルがあるか確認
				if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false)
				{
					// 網に接続
					m_asset_loader.DownloadBundle();
					m_mode_no = (int)eModeNo.obj_mat_download_wait;
				}else{
					m_asset_loader.LocalLoadBundle();
					m_mode_no = (int)eModeNo.obj_mat_load_wait;
				}
				
				// Held-object records use [3] for the attach slot instead of an accessory file
				// name.
				if( str_data.Length >= 4 ){
					int.TryParse( str_data[3], out m_set_obj_pos );
				}
			}else{
				// 材料ファイルがなければ手持ちモデルを読み込む
				m_mode_no = (int)eModeNo.obj_load;
				if( str_data.Length >= 4 ){
					int.TryParse( str_data[3], out m_set_obj_pos );
				}
			}
			break;

			// ネット接続 手持ち材料
			case (int)eModeNo.obj_mat_download_wait:
			if( m_asset_loader.DownloadCompFlg != false )
			{
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.obj_mat_load_wait;
			}
			break;
			
			// 手持ち材料データ読み込み待ち
			case (int)eModeNo.obj_mat_load_wait:
			InitObjMaterial();
			break;
			
			// 手持ちデータを読み込む
			case (int)eModeNo.obj_load:
			str_data = TortezaMenuData.AvatarDataStrTbl[m_obj_no].Split(',');
			m_asset_loader.FileName = str_data[1];		// 所持品ファイル名は[1]
			if( m_asset_loader.ExistsCheck(m_asset_loader.FileName) == false)
			{
				// ネット接続に変更
				m_asset_loader.DownloadBundle();
				m_mode_no = (int)eModeNo.obj_download_wait;
			}else{
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.obj_load_wait;
			}
			break;
			
			// ネット接続 所持品
			case (int)eModeNo.obj_download_wait:
			if( m_asset_loader.DownloadCompFlg != false )
			{
				m_asset_loader.LocalLoadBundle();
				m_mode_no = (int)eModeNo.obj_load_wait;
			}
			break;
			
			// 手持ちデータ読み込み待ち
			case (int)eModeNo.obj_load_wait:
			InitObjModel();
			break;

			// Rotated 180 degrees about Y so the model faces the other way from the one it was
			// authored in.
			case (int)eModeNo.load_comp:
			// 表示位置を調整
			m_model.transform.localRotation = Quaternion.Euler( 0, 180, 0 );
			// 材料データはもういらないので破棄
			Destroy(m_head_mat);
			// The material carriers were only used as sources for ChangeMaterial, so they are
			// destroyed once the parts have been loaded.
			Destroy(m_body_mat);
			Destroy(m_acc_mat);
			// 未使用マテリアルの削除
			Resources.UnloadUnusedAssets();
			// Hair setup is put off to the next Update, one frame after these steps, so that a
			// scale set in between is in effect when the springs initialise.
			m_mode_no = (int)eModeNo.load_comp_hair_wait;
			break;
			
			// スケール設定後に髪揺れを初期化
			case (int)eModeNo.load_comp_hair_wait:
			// 髪揺れの宣言
			HairInit();
			
			// 読み込み完了
			m_model_load_comp = true;
			m_mode_no = (int)eModeNo.none;
			break;
			
			// 読み込みを止める
			case  (int)eModeNo.load_stop:
			// Terminal state: nothing advances until LoadStart sets load_wait again.
			break;

			default:
			break;
		}

	}

	// モデル番号を指定
	public void SetModelNo
	(
		int		head_no,
		int		body_no
	)
	{
		// Leaves m_obj_no unchanged, so a held object chosen by an earlier SetModelId is loaded
		// again.
		m_head_no = head_no;		// 頭データ番号
		m_body_no = body_no;		// 本体データ番号
	}
	
	// モデルidを指定 動的に載せ替える時用
	public void SetModelId
	(
		int		head_id,	// 頭ID
		int		body_id,	// 本体ID	
		int		obj_id = -1	// 手持ち物ID(-1は所持しない)
	)
	{
		// Scans every record, matches field [0] against the three IDs and keeps the row numbers.
		// Row 0 serves as "not found", and the else-if chain lets one row fill at most one role.
		int		i,length;
		int		data_id;
		string[] str_data;
		string[] str_tbl;
		bool	search_end_flg = false;

		str_tbl = (string[])TortezaMenuData.AvatarDataStrTbl;
		length = str_tbl.Length;
		
		// 番号を初期化
		m_head_no	= 0;
		m_body_no	= 0;
		m_obj_no	= 0;
		
		// 頭の番号を検索
		for( i = 0; i < length; i++ )
		{
			// An ID that cannot be parsed becomes 0 through int.TryParse, so it can match only an
			// ID argument of 0.
			str_data = str_tbl[i].Split(',');
			// データがあるかチェック
			if( str_data != null && str_data.Length > 0 ){

				// ID取得
				int.TryParse( str_data[0], out data_id );
				
				// 頭のIDを発見
				if( data_id == head_id )
				{
					m_head_no = i;
				}
				// 本体のIDを発見
				else if( data_id == body_id )
				{
					m_body_no = i;
				}
				else if( data_id == obj_id )
				{
					m_obj_no = i;
				}
				
				// すべて見つけたら検索を終了
				if( m_head_no != 0 && m_body_no != 0 )
				{
					// Example: head_id at row 5, body_id at row 2 and obj_id -1 ends the scan at
					// row 5. With obj_id 7 the scan continues until that row is found or the table
					// ends.
					search_end_flg = true;
					if( obj_id >= 0 && m_obj_no == 0 )
					{
						search_end_flg = false;
					}
					if( search_end_flg )
					{	break;	}
				}

			}
			
		}
		
	}

	// モデルが読み込み終わったかどうか
	public bool GetModelLoadComp()
	{
		return m_model_load_comp;
	}

	// モデルを削除
	public void ModelDelete()
	{
		// Scale is reset while the spring-bone managers are still referenced, so their physics
		// scale returns to 1 before the references are dropped.
		SetScale(new Vector3(1.0f, 1.0f, 1.0f));	// スケールを一旦初期化
		
		m_model_load_comp = false;

		// 各々の破棄
		Destroy(m_head_model);
		Destroy(m_body_model);
		Destroy(m_acc_model);
		Destroy(m_obj_model);
		Destroy(m_head_mat);
		Destroy(m_body_mat);
		Destroy(m_acc_mat);
		Destroy(m_obj_mat);
		
		m_head_model = null;
		m_head_mat = null;
		m_body_model = null;
		m_body_mat = null;
		m_acc_model = null;
		m_acc_mat = null;
		m_obj_model = null;
		m_obj_mat = null;
		
		m_physics_scale_manager = null;
		m_physics_scale_manager_body = null;
		m_body_array = null;
		m_body_motion_data = null;
		m_head_array = null;
		m_face_mat = null;
		m_physics_scale_manager = null;
		m_physics_scale_manager_body = null;
		
		// After the managers are cleared, only the root transform needs resetting, which is what
		// SetScale2 does.
		SetScale2(new Vector3(1.0f, 1.0f, 1.0f));		// スケールを設定
		
		// 座標と回転を初期化
		m_model.transform.localPosition		= Vector3.zero;
		m_model.transform.localRotation		= Quaternion.Euler( 0, 0, 0 );

		// 未使用マテリアルの削除
		Resources.UnloadUnusedAssets();
	}

	// モデルの読みこみを開始させる
	public void LoadStart()
	{
		// LoadStart neither destroys previously loaded parts nor clears m_model_load_comp;
		// ModelDelete does both.
		m_load_stop_flg = false;
		m_mode_no = (int)eModeNo.load_wait;
	}

	// モーション再生
	public void MotionPlay( int no, int type = 0 )
	{
		// Does nothing until loading has completed, because the motion data and face material
		// exist only then.
		int				motion_no = no;
		if( m_model_load_comp != false )
		{
			// レンジチェック
			if( motion_no < 0 || motion_no >= (int)eMotion.motion_num )
			{
				// Any out-of-range number falls back to wait_lp, which also turns on blinking.
				motion_no = 0;
				Debug.Log( "MotionPlay no over!!! no = " + no );
			}
			
			// 待機モーションならば「目パチ」する
			if( motion_no == (int)eMotion.wait_lp )
			{					
				m_eye_anim_flg	= true;					// 顔切り替えフラグ
				m_eye_anim_no	= 0;					// 目の状態
				// The first blink waits 2 seconds; later ones follow the random timing in Update.
				m_eye_anim_timer= 2.0f;					// ウインク時間は、最初は長めに
			}else{
				m_eye_anim_flg	= false;				// 顔切り替えフラグ
			}
			// モーション再生
			m_body_motion_data.MotionPlay( motion_no );
			
			// 顔切り替えがあれば切り替える
			SetFaceTable( no, type );
			
			// 顔を変更
			SetFaceMat( (int)m_face_data.faceType );
			
			// フレーム再生時間を取得
			m_play_mot_fream_max = (float)m_motion_time_tbl[ motion_no ];
		}
	}

	// 現在のモーション番号取得
	public int GetMotionNo()
	{
		// Calls into the body's motion component, so the body must already be loaded.
		return m_body_motion_data.GetMotionNo();
	}

	// 顔材料セット
	public void SetFaceMat(
		int	no	// eFaceType により指定
	)
	{
		// Example: a value of 12 is out of range and becomes nikkori_01, which gives brows 0, eyes
		// 0 and mouth 1.
		int face_no = no;
		
		if( m_model_load_comp != false )
		{
			// 範囲チェック
			if( face_no < 0 || face_no >= C_FACE_TYPE_MAX )
			{
				face_no = 0;
				// ニッコリに設定
			}

			if( m_face_mat != null )
			{
				// 顔をセット
				m_face_mat.SetEyeBrowMat( m_face_eye_brow_r_tbl[face_no], m_face_eye_brow_l_tbl[face_no] );
				m_face_mat.SetEyeMat( m_face_eye_r_tbl[face_no], m_face_eye_l_tbl[face_no] );
				m_face_mat.SetMouthMat( m_face_mouth_tbl[face_no] );

				// マテリアルを変更
				m_face_mat.ChangeFaceMat();
			}
		}
	}

	// モーションアセットバンドルの初期化
	void InitMotionModel()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			// Stored in the static field, so later instances and later loads reuse this object.
			m_motion_data = m_asset_loader.CreateAssetBundleData();

			// 本体用マテリアル読み込みに移行
			m_mode_no = (int)eModeNo.body_mat_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}

	// 本体材料の初期化
	void InitBodyMaterial()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			// The carrier is placed under m_model until load_comp destroys it.
			m_body_mat = m_asset_loader.CreateAssetBundleData();
			m_body_mat.transform.parent = m_model.transform;
			m_body_mat.transform.localPosition = Vector3.zero;

			// 本体モデル読み込みに移行
			m_mode_no = (int)eModeNo.body_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}

	// 本体の初期化
	void InitBodyModel()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			// Every component the later steps need (attach array, motion controller, spring-bone
			// manager) is read from the body prefab here.
			m_body_model = m_asset_loader.CreateAssetBundleData();
			m_body_array = m_body_model.GetComponent<dtObjArray>();
			m_body_motion_data = m_body_model.GetComponent<dtMotionChange>();
			m_body_model.transform.parent = m_model.transform;
			m_body_model.transform.localPosition = Vector3.zero;
			m_physics_scale_manager_body = m_body_model.GetComponent<PelsanexSpringBoneScaleManager>();
			
			// テクスチャを入れ替え
			if( m_body_mat != null ){
				ChangeMaterial( m_body_model, m_body_mat );
			}

			// モーションをセット
			if( m_body_motion_data.m_anime_body != null ){
				// モーション取得
				Animation anime_body = m_motion_data.GetComponent<Animation>();
				// Every clip from the shared motion bundle is copied onto the body's own Animation
				// under the name that PelsanexSolvarioModelMotionTbl gives, so MotionPlay can play
				// it by number.
				if( anime_body != null ){
					// モーション数分ループ
					for( int i = 0, num = (int)eMotion.motion_num; i < num; i++ ){
						// obj2 has no clip of its own; the obj clip is registered a second time
						// under obj2's name.
						if( i != (int)eMotion.obj2 ){
							// モーション名取得
							string name = PelsanexSolvarioModelMotionTbl.GetName(i);
							
							// モーションクリップ取得
							AnimationClip clip = anime_body.GetClip( name );

							if( clip != null ){
								// モーションを追加
								m_body_motion_data.m_anime_body.AddClip( clip, name );
							}else
							{
								Debug.Log( "#################################### motion error!! " + name );
							}
						}else{
							// 参照番号系
							const int ref_motion_no = (int)eMotion.obj;
							// モーション名取得
							string name = PelsanexSolvarioModelMotionTbl.GetName(ref_motion_no);
							
							// モーションクリップ取得
							AnimationClip clip = anime_body.GetClip( name );
							if( clip != null ){
								m_body_motion_data.m_anime_body.AddClip( clip, PelsanexSolvarioModelMotionTbl.GetName((int)eMotion.obj2) );
							}else
							{
								Debug.Log( "#################################### motion error!! " + name );
							}
						}
					}
				}
			}
			
			// アクセサリ材料読み込みに移行
			m_mode_no = (int)eModeNo.acc_mat_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}

		}
	}
	
	// 頭材料データの初期化
	void InitHeadMat()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			m_head_mat = m_asset_loader.CreateAssetBundleData();
			m_head_mat.transform.parent = m_model.transform;
			m_head_mat.transform.localPosition = Vector3.zero;

			// 頭モデル作成に移行
			m_mode_no = (int)eModeNo.head_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}

	// 頭データの初期化
	void InitHeadModel()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			m_head_model = m_asset_loader.CreateAssetBundleData();
			// The head must come after the accessory and the body: it parents the accessory to its
			// own slot and is itself parented to body slot 0.
			m_head_array = m_head_model.GetComponent<CHeadPreArray>();
			m_face_mat = m_head_model.GetComponent<CharMatChange>();
			m_physics_scale_manager = m_head_model.GetComponent<PelsanexSpringBoneScaleManager>();
			
			// アクセサリがあれば処理
			if( m_acc_model != null ){
				m_acc_model.transform.parent = m_head_array.GetObject( m_set_acc_pos ).transform;
				m_acc_model.transform.localPosition	= Vector3.zero;
				m_acc_model.transform.localRotation = Quaternion.identity;
			}
			
			// モデルの親を本体にする。
			m_head_model.transform.parent = m_body_array.GetObject( 0 ).transform;
			m_head_model.transform.localPosition = Vector3.zero;

			// テクスチャを入れ替え
			if( m_head_mat != null ){
				ChangeMaterial( m_head_model, m_head_mat );
			}
			
			// Row 0 marks no held object, as SetModelId leaves it when obj_id is -1.
			if( m_obj_no == 0 ){
				// 手持ちが無ければ終了
				m_mode_no = (int)eModeNo.load_comp;
			}else{
				// 手持ち材料モデル作成に移行
				m_mode_no = (int)eModeNo.obj_mat_load;
			}
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}
	
	// アクセサリ材料の初期化
	void InitAccMaterial()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			// アクセサリ材料 作成
			m_acc_mat = m_asset_loader.CreateAssetBundleData();
			m_acc_mat.transform.parent = m_model.transform;
			m_acc_mat.transform.localPosition = Vector3.zero;

			// アクセサリモデル作成に移行
			m_mode_no = (int)eModeNo.acc_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}

	// アクセサリの初期化
	void InitAccModel()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			// アクセサリ作成
			m_acc_model = m_asset_loader.CreateAssetBundleData();
			m_acc_model.transform.parent = m_model.transform;
			m_acc_model.transform.localPosition = Vector3.zero;

			// テクスチャを入れ替え
			if( m_acc_mat != null ){
				ChangeMaterial( m_acc_model, m_acc_mat );
			}
			
			// 頭材料読み込みに移行
			m_mode_no = (int)eModeNo.head_mat_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
			
		}
	}
	
	// 手持ちマテリアルの初期化
	void InitObjMaterial()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			m_obj_mat = m_asset_loader.CreateAssetBundleData();
			m_obj_mat.transform.parent = m_model.transform;
			m_obj_mat.transform.localPosition = Vector3.zero;

			// 手持ちモデル作成に移行
			m_mode_no = (int)eModeNo.obj_load;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}

	// 手持ちの初期化
	void InitObjModel()
	{
		if( m_asset_loader.GetLoadComp() != false ){
			m_obj_model = m_asset_loader.CreateAssetBundleData();
			m_obj_model.transform.parent = m_model.transform;
			m_obj_model.transform.localPosition = Vector3.zero;

			// 手持ち物がある場合
			if( m_obj_model != null ){
				// 場所を指定
				m_obj_model.transform.parent = m_body_array.GetObject(m_set_obj_pos).transform;
				m_obj_model.transform.localPosition	= Vector3.zero;
				m_obj_model.transform.localRotation = Quaternion.identity;
			}

			// テクスチャを入れ替え
			if( m_obj_mat != null ){
				ChangeMaterial( m_obj_model, m_obj_mat );
			}
			
			// 読み込み終了
			m_mode_no = (int)eModeNo.load_comp;
			
			// 読み込みを止めるかどうか
			if( m_load_stop_flg != false ){
				m_mode_no = (int)eModeNo.load_stop;
			}
		}
	}

	// テクスチャを入れ替える
	void ChangeMaterial(
		GameObject	obj_data,	// 変更対象のモデル
		GameObject	mat_data	// 使用するマテリアル
	)
	{
		// Copies materials and textures from a carrier object onto a model: part i of the model's
		// CBodyMeshArray takes entry i of the carrier's CBodyMatArray, and both object types must
		// carry those components.
		int						i,mat_count;
		bool					is_skin;
		SkinnedMeshRenderer		smr = null;		// SkinnedMeshRendererを取り出す
		MeshRenderer			mr = null;		// MeshRendererを取り出す

		CBodyMatArray			mat_array = null;
		CBodyMeshArray			body_array = null;
		Material[]				mat = null;
		
		// マテリアルのデータを詰める
		mat_array = mat_data.GetComponent<CBodyMatArray>();
		
		// モデル
		body_array = obj_data.GetComponent<CBodyMeshArray>();
		
		// チェック
		if( body_array != null ){
			// パーツ数を取得
			int	parts_num = body_array.GetLength();
			
			// スキンメッシュか
			is_skin = obj_data.GetComponent<CRenderCheck>().m_IsSkinMeshRender;

			// CRenderCheck chooses whether each part's renderer is skinned or static; every part
			// is read the same way.
			for( i = 0; i < parts_num; i++ ){
				if( is_skin != false ){
					// 単体のパーツをチェック
					smr = body_array.GetObject( i ).GetComponent<SkinnedMeshRenderer>();
					mat = smr.materials;
				}else{
					mr = body_array.GetObject( i ).GetComponent<MeshRenderer>();
					mat = mr.materials;
				}
				materialList ms_mat = mat_array.GetObject( i ).GetComponent<materialList>();
				CTextureArray ct_tex = mat_array.GetObject( i ).GetComponent<CTextureArray>();
				// ロード前にメシュのパーツ数と材料の数を数えておく
				if( is_skin != false ){
					mat_count = smr.materials.Length;
				}else{
					mat_count = mr.materials.Length;
				}
				
				// 材料数をチェック
				if( mat_count != ms_mat.GetLength() ){
				}
				// The loop runs over the renderer's material count, so the carrier's materialList
				// and CTextureArray for this part must provide at least that many entries.
				for( int j = 0; j < mat_count; j++ )
				{
					// 材料を挿入
					mat[j] = ms_mat.GetMaterial(j);
					// テクスチャを作って挿入
					Texture	tex = ct_tex.GetTexture(j);
					mat[j].mainTexture = tex;
				}
				// Renderer.materials returns a copy of the array, so the filled array is assigned
				// back once the loop is done.
				if( is_skin != false ){
					smr.materials = mat;
				}else{
					mr.materials = mat;
				}
			}
		}
	}

	// 顔のテーブルのセット
	void SetFaceTable( int motionNo, int	type )
	{
		// The type argument takes effect only on the first call; to change it later, call
		// SetFaceTableType directly.
		if( !m_face_type_tbl_init_flg ){
			SetFaceTableType( type );	// 初回に一回だけ
			m_face_type_tbl_init_flg = true;
		}
		
		// モーション番号から切り替え配列数を取得
		m_face_play_arr_num = m_face_tbl.GetFaceNum( motionNo );
		m_face_play_arr_no = 0;
		// モーションの配列から取得
		m_face_data = m_face_tbl.GetFaceData( motionNo, m_face_play_arr_no );
		// 最初の顔切り替え時間を取得
		m_face_play_arr_time = m_face_data.fream;
	}

	// **************************
	// スケール変更
	// **************************
	public void SetScale(
		Vector3		scale,
		bool		hairInit = false	// 髪の毛の初期化をするかどうか
	)
	{
		// Unlike SetScale2, this also passes the scale to the head and body spring-bone managers
		// when they are present.
		m_model_scale.Set( scale.x, scale.y, scale.z );
		m_model.transform.localScale = m_model_scale;
		
		// PhysicsModelを取得し、登録してあるコンポーネントのスケールを変更する
		if( m_physics_scale_manager != null ){
			m_physics_scale_manager.SetScale( ref m_model_scale );
			// AwakeInit runs only on request, after the new scale has been set, so the hair
			// springs restart at that scale.
			if( hairInit != false ){
				m_physics_scale_manager.AwakeInit();
			}
		}
		// PhysicsModelを取得し、登録してあるコンポーネントのスケールを変更する
		if( m_physics_scale_manager_body != null ){
			m_physics_scale_manager_body.SetScale( ref m_model_scale );
			if( hairInit != false ){
				m_physics_scale_manager_body.AwakeInit();
			}
		}
	}
	
	// 拡大縮小をそのまま値で指定(髪系は変更しない)
	public void SetScale2(
		Vector3		scale
	)
	{
		// Affects only the root transform; the spring-bone managers keep their last scale.
		m_model_scale.Set( scale.x, scale.y, scale.z );
		m_model.transform.localScale = m_model_scale;
	}

	// **************************
	// デフォルトスケール設定
	// **************************
	public void SetDefaultScale( bool hairInit = false )
	{
		// Applies 160 on every axis, and through SetScale the spring-bone managers receive the
		// same value.
		m_model_scale.Set( 160.0f, 160.0f, 160.0f );
		SetScale( m_model_scale, hairInit );
	}

	public void SetDefaultScale2()
	{
		// Same value as SetDefaultScale, but applied to the root transform only.
		m_model_scale.Set( 160.0f, 160.0f, 160.0f );
		m_model.transform.localScale = m_model_scale;
	}

	// モーション終了の手前か
	public bool IsMotionEnd()
	{
		// Calls into the body's motion component, so it must not be used before the body is
		// loaded.
		return m_body_motion_data.IsMotionEnd();
	}

	// 物理演算を初期化
	public void PhysicsInit()
	{
		// Calls Init on each manager, unlike HairInit and BodyPhysicsInit, which call AwakeInit.
		if( m_physics_scale_manager != null ){
			m_physics_scale_manager.Init();
		}
		if( m_physics_scale_manager_body != null ){
			m_physics_scale_manager_body.Init();
		}
	}

	// 読み込みを止める
	public void LoadStop()
	{
		// 読み込み終わっていなければ
		if( m_model_load_comp == false ){
			// The flag is checked at load_wait and after each Init method finishes, so a load
			// already in progress completes first and the machine then stops at load_stop.
			m_load_stop_flg = true;	// 途中でとめる
		}
	}

	// 顔のパターンを設定
	public void SetFaceTableType( int type )
	{
		// Sets the table's type directly; unlike SetFaceTable, it runs on every call.
		m_face_tbl.SetType( type );
	}

	// 髪の毛を初期化
	public void HairInit()
	{
		// Only the head manager is reset here; BodyPhysicsInit handles the body's.
		if( m_physics_scale_manager != null ){
			m_physics_scale_manager.AwakeInit();
		}

	}

	// 体の髪の毛を初期化
	public void BodyPhysicsInit()
	{
		// This is the body counterpart of HairInit; load_comp_hair_wait calls only HairInit, so
		// callers run this when the body's springs need restarting.
		if( m_physics_scale_manager_body != null ){
			m_physics_scale_manager_body.AwakeInit();
		}
	}
}
