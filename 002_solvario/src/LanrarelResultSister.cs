/*
 * Runs the mission result screen: it picks one of eight maps from a city id, shows that map's
 * pins, plays the clear and perfect animations and then shows reward items one at a time through
 * PelsanexCommonGetIn. The caller sets the map (SetMapId or SetMap), the clear flags, the opened
 * city, the rewards and audio, then calls Init and Open, and then AboutCalc every frame until
 * GetCalcEnd returns true. AboutCalc is a state machine over eCalcFlow that advances when
 * animations end and on mouse clicks. Each map's pin table has two rows: row 0 holds the resting
 * pins and row 1 the pins used for the clear effect.
 */
using UnityEngine;
using System.Collections.Generic;
using prironor.ae;
using prironor.audio;
using System.Linq;

/// <summary>
/// ミッション結果姉妹スクリプト
/// </summary>
public class LanrarelResultSister : MonoBehaviour {
	public CguiBase m_in_out_base;						//!< アイテムの受け取りボックス開閉
	/// <summary>
	/// Indexed by m_map_no, so entry i is the map of row i of m_area_tbl.
	/// </summary>
	public LanrarelPrefabInstantiate[] m_instantiate_tbl;	//!< 地図を出す制御
	/// <summary>
	/// Indexed by eAe: Success at 0, Perfect at 1.
	/// </summary>
	public BelvevexAEController[] m_ae_tbl;					//!< 文字&効果のアニメーション
	public TortezaSpriteChangeList m_city_name;				//!< 今回クリアした都市の名前用画像
	public PelsanexCommonGetIn m_get_in;						//!< アイテムを受け取る広告
	
	/// <summary>
	/// First index is the row (0 resting pins, 1 effect pins); second index is the pin position
	/// within the map, the same position as in the map's m_area_tbl row.
	/// </summary>
	private GameObject[][] m_pin_tbl;			//!< ピンオブジェクトのテーブル
	/// <summary>
	/// -1 means no map; SetMapId sets it, and until then it is 0.
	/// </summary>
	private int m_map_no;						//!< 今の表示マップ
	private int m_play_sound = -1;
	
	private BelvevexAudioManager m_audio_manager;		//!< サウンドエンジンの参照
	private TortezaAudioClipTbl m_audio_clip_tbl;		//!< サウンドテーブル
	
	/// <summary>
	/// Position of this mission's city within the current map's pin rows.
	/// </summary>
	private int m_open_city_num;	//!< ミッションをクリアしたピンの位置
	
	private bool m_calc_end;	//!< 演算終了
	
	private bool m_sister_clear;	//!< ミッションクリアかどうか
	private bool m_parfect_clear;	//!< パーフェクトかどうか
	
	/// <summary>
	/// Holds an eCalcFlow value as int; Init resets it to 0, which is Inwait.
	/// </summary>
	private int m_calc_flow;	//!< 演算処理フロー
	
	private enum eCalcFlow{
		Inwait,		//!< イン待ち
		Sister,		//!< シスタークリア
		SisterWait,	//!< シスターモード終了待ち
		Parfect,	//!< パーフェクトクリア
		ParfectWait,//!< パーフェクト終了待ち
		RewardOpen,	//!< 報酬アイテム開始
		RewardWait,	//!< 終了待ち
		RewardCloseWait,	//!< クローズ待ち
		End			//!< 演算終了
	}
	
	private int m_reward_cnt;							//!< 報酬アイテムのカウント
	private List<qualanex.entity.Reward> m_reward_list;		//!< 報酬アイテムリスト
	/// <summary>
	/// Set as a side effect of ConvertRewardChangeToGiftIn and passed as the count to
	/// m_get_in.Open.
	/// </summary>
	private int m_reward_num;							//!< 報酬アイテムの数
	
	/// <summary>
	/// Eight rows, one per eMap entry in the same order. Every id from 1 to 47 appears exactly
	/// once, so each id maps to a single row and any other id to none. A row's length is the number
	/// of pins on that map.
	/// </summary>
	private int[][] m_area_tbl = new int[ 8 ][]{
		new int[]{ 47 },
		new int[]{ 32, 16, 6, 38, 25, 43 },
		new int[]{ 4, 3, 12, 7, 33, 26, 17 },
		new int[]{ 44, 1, 15, 18, 34, 39, 8, 27, 21 },
		new int[]{ 45, 40, 13, 2, 9, 28, 35 },
		new int[]{ 29, 14, 10, 22, 19 },
		new int[]{ 23, 36, 30, 41 },
		new int[]{ 5, 20, 24, 11, 37, 31, 42, 46 }
	};

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	public enum eAe{
		Success,	//!< ミッションクリア
		Perfect		//!< パーフェクトクリア
	}
	
	/// <summary>
	/// 都市名インデックス
	/// </summary>
	public enum eCityTex{
		nagoya,
		osaka,
		shinjuku,
		yokohama,
		fukuoka,
		sendai,
		saitama,
		niigata,
		kyoto,
		okayama,
		kumamoto,
		chiba,
		kobe,
		hiroshima,
		shizuoka,
		yamagata,
		mito,
		fukui,
		tottori,
		saga,
		kofu,
		matsue,
		tokushima,
		nagasaki,
		morioka,
		utsunomiya,
		nagano,
		otsu,
		yamaguchi,
		matsuyama,
		miyazaki,
		fukushima,
		maebashi,
		kanazawa,
		tsu,
		takamatsu,
		oita,
		akita,
		toyama,
		nara,
		kochi,
		kagoshima,
		aomori,
		gifu,
		wakayama,
		naha,
		sapporo
	}

	public enum eMap{
		hokkaidou,
		tohoku,
		kantou,
		chubu,
		kinki,
		chugoku,
		shikoku,
		kyushu
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(){
		// Reset so that a screen reused after a previous run waits for AboutCalc again.
		m_calc_end = false;
		
		//--- 表示地図だけ残して非表示に
		for ( int i = 0; i < m_instantiate_tbl.Length; i++ ){
			// Only the selected map stays active; with m_map_no at -1 every map is deactivated.
			if ( m_map_no != i ){
				m_instantiate_tbl[ i ].SetActive( false );
			} else {
				m_instantiate_tbl[ i ].SetActive( true );
			}
		}
		
		//--- ミッション結果アニメーションを消して初期化
		for ( int i = 0; i < m_ae_tbl.Length; i++ ){
			m_ae_tbl[ i ].SetVisible( false );
		}
		
		//--- 表示する地図があるときだけピンのオブジェクトを抜く
		if ( GetMapCheck() ){
			m_instantiate_tbl[ m_map_no ].Init();
			m_pin_tbl = m_instantiate_tbl[ m_map_no ].GetObjTbl();
			// Every pin starts hidden; the Sister step of AboutCalc later shows the opened city.
			SetAllPin( false );
		}

		//--- 演算初期化
		m_calc_flow = 0;
		// Reward counting restarts for each run.
		m_reward_cnt = 0;
	}
	/// <summary>
	/// オブジェクトを開く
	/// </summary>
	public void Open(){
		m_in_out_base.Open();
	}
	/// <summary>
	/// オブジェクトを閉じる
	/// </summary>
	public void Close(){
		m_in_out_base.Close();
	}
	/// <summary>
	/// オブジェクトを開く
	/// のアニメーション中ならtrueを返す
	/// </summary>
	public bool IsOpenPlaying(){
		return m_in_out_base.IsOpenPlaying();
	}
	/// <summary>
	/// オブジェクトを閉じる
	/// のアニメーション中ならtrueを返す
	/// </summary>
	public bool IsClosePlaying(){
		return m_in_out_base.IsClosePlaying();
	}
	
	/// <summary>
	/// 使用する地図を指定
	/// </summary>
	public void SetMap( int no ){
		// Sets the map directly without the id lookup; -1 disables the map.
		m_map_no = no;
	}
	/// <summary>
	/// 使用する地図があるかないか
	/// </summary>
	public bool GetMapCheck(){
		if ( m_map_no != -1 ) return true;
		return false;
	}

	/// <summary>
	/// 都市idから地図を引く
	/// </summary>
	public void SetMapId( int id ){
		// Starts from -1 and scans every row, keeping the row that contains the id. Example: id 15
		// is in row 3, so the map becomes eMap.chubu; id 0 matches nothing and leaves -1.
		m_map_no = -1;
		
		for ( int i = 0; i < m_area_tbl.Length; i++ ){
			for ( int j = 0; j < m_area_tbl[ i ].Length; j++ ){
				if ( id == m_area_tbl[ i ][ j ] ){
					m_map_no = i;
				}
			}
		}
	}
	
	/// <summary>
	/// 表示地図番号から都市の数を渡す
	/// </summary>
	public int GetCityCnt(){
		// Requires m_map_no of at least 0, since -1 would index outside the table.
		return m_area_tbl[ m_map_no ].Length;
	}
	public int[] GetCityIdList(){
		
		return m_area_tbl[ m_map_no ];
	}
	/// <summary>
	/// わざわざサーバーから渡された都市クリアフラグを擬似変換する
	/// 例１　全クリ　{ 1, 1, 1, 1, 1, 1, 1, 1, 1 }
	/// 例２　たまに　{ 0, 0, 1, 0, 1, 1, 0, 1, 0 }
	/// ↑を適応した地図状況にセットする
	/// </summary>
	public void SetPin( bool[] b_ary ){
		// Effect pins are always hidden; resting pins follow the flags. Example {false, true}: pin
		// 0 hidden, pin 1 shown. The flag array must not be longer than the pin rows.
		for ( int i = 0; i < b_ary.Length; i++ ){
			m_pin_tbl[ 1 ][ i ].SetActive( false );
			if ( b_ary[ i ] == false ){
				m_pin_tbl[ 0 ][ i ].SetActive( false );
			} else {
				m_pin_tbl[ 0 ][ i ].SetActive( true );
			}
		}
	}
	/// <summary>
	/// 指定した都市のピンを表示
	/// </summary>
	public void SetPinActive( int no, bool flg ){
		//--- 今回クリア演出用ピンの非表示は消しておく
		m_pin_tbl[ 1 ][ no ].SetActive( false );
		//--- 背景に埋まっているピンを表示
		m_pin_tbl[ 0 ][ no ].SetActive( true );
	}
	/// <summary>
	/// 地図にあるピン全てを表示、非表示
	/// </summary>
	public void SetAllPin( bool flg ){
		// Loops over row 0's length, so row 1 must have at least as many pins.
		for ( int i = 0; i < m_pin_tbl[ 0 ].Length; i++ ){
			m_pin_tbl[ 0 ][ i ].SetActive( flg );
			m_pin_tbl[ 1 ][ i ].SetActive( flg );
		}
	}
	/// <summary>
	/// メッセージ表示
	/// 指定番号のアニメーションを再生
	/// </summary>
	public void PlayAe( int no ){
		m_ae_tbl[ no ].Play();
	}
	/// <summary>
	/// いずれかのアニメーションを再生していたらtrueを返す
	/// </summary>
	public bool IsPlayingAe(){
		// True while any result animation is playing; the End step waits on this.
		for ( int i = 0; i < m_ae_tbl.Length; i++ ){
			if ( m_ae_tbl[ i ].IsPlaying() ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// オブジェクトのアクティブ設定
	/// </summary>
	public void SetActive( bool flg ){
		// Switches the whole screen object.
		gameObject.SetActive( flg );
	}
	
	/// <summary>
	/// 指定番号のピンを色変えepで再生
	/// タイプ 0:ミッションクリア
	/// 1:パーフェクト
	/// </summary>
	public void PlayPin( int no, int type = 0 ){
		//--- ピンに埋まっているCdtSpriteChangeにスプライトセットして
		m_pin_tbl[ 1 ][ no ].GetComponent< TortezaSpriteChangeList >().m_sprite_change_list[ 0 ].SetSprite( type );
		//--- ピンに埋まっているCmtAEControllerを使ってアニメーション
		m_pin_tbl[ 1 ][ no ].GetComponent< BelvevexAEController >().Play();
	}
	/// <summary>
	/// 指定番号のピンがアニメーション中ならtrueを返す
	/// </summary>
	public bool IsPlayPin( int no ){
		// Checks the effect pin (row 1), the one that PlayPin animates.
		return m_pin_tbl[ 1 ][ no ].GetComponent< BelvevexAEController >().IsPlaying();
	}

	/// <summary>
	/// 指定番号の都市名を表示
	/// </summary>
	public void SetCityName( int id ){
		// The city id is used directly as the sprite index.
		m_city_name.m_sprite_change_list[ 0 ].SetSprite( id );
	}
	/// <summary>
	/// 都市名を背景が表示されたままになるので画像を空にする
	/// </summary>
	public void SetCityNameEmpty(){
		// Clears the sprite directly on the renderer instead of selecting an index.
		m_city_name.m_sprite_change_list[ 0 ].m_sprite_render.sprite = null;
	}

	/// <summary>
	/// 報酬リストを登録する
	/// </summary>
	public void SetRewardList( List<qualanex.entity.Reward> reward_list ){
		// Must be set before the ParfectWait step, which decides from it whether rewards are
		// shown.
		m_reward_list = reward_list;
	}

	/// <summary>
	/// シスターの演算
	/// </summary>
	public void AboutCalc(){
		// Called once per frame; each case does one step and may move m_calc_flow on, so steps
		// such as Sister and RewardOpen run for a single frame.
		switch( m_calc_flow ){
		
		case ( int ) eCalcFlow.Inwait:	//--- イン演出終了待ち
			if ( !m_in_out_base.IsOpenPlaying() ){
				m_calc_flow = ( int ) eCalcFlow.Sister;
			}
			break;
		case ( int ) eCalcFlow.Sister:	//--- シスタークリア時の処理
			// Without a sister clear, the success animation and its wait are skipped and the flow
			// goes straight to the perfect check.
			if ( m_sister_clear ){
				
				PlayAe( ( int ) eAe.Success );
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.result_mission_clear ), false );
				m_calc_flow = ( int ) eCalcFlow.SisterWait;
			} else {
				m_calc_flow = ( int ) eCalcFlow.Parfect;
			}
			// Runs once whichever branch was taken: the opened city's resting pin is shown and its
			// effect pin animates with sprite 1 for perfect and 0 otherwise.
			if ( GetMapCheck() ){
				SetPinActive( m_open_city_num, false );
				//--- 表示ピンがクリア状況に応じて変わる
				if ( m_parfect_clear ){
					PlayPin( m_open_city_num, 1 );
				
				} else {
					PlayPin( m_open_city_num, 0 );
				}
			}
			break;
		case ( int ) eCalcFlow.SisterWait:
			if ( !m_ae_tbl[ ( int ) eAe.Success ].IsPlaying() ){
				m_calc_flow = ( int ) eCalcFlow.Parfect;
			}
			break;
		case ( int ) eCalcFlow.Parfect:	//--- パーフェクトクリア演出
			// Without a perfect clear the flow ends here, so rewards are only reachable after the
			// perfect animation.
			if ( m_parfect_clear ){
				if ( m_sister_clear ){
					// After a success animation the perfect animation waits for a click; without
					// one it starts at once.
					if ( Input.GetMouseButtonDown( 0 ) ){
						m_ae_tbl[ ( int ) eAe.Success ].SetVisible( false );
						PlayAe( ( int ) eAe.Perfect );
						m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.result_mission_clear ), false );
						
						m_calc_flow = ( int ) eCalcFlow.ParfectWait;
					}
				} else {
					m_ae_tbl[ ( int ) eAe.Perfect ].SetVisible( false );
					PlayAe( ( int ) eAe.Perfect );
					m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.result_mission_clear ), false );
					m_calc_flow = ( int ) eCalcFlow.ParfectWait;
				}
			} else {
				m_calc_flow = ( int ) eCalcFlow.End;
			}
			break;
		case ( int ) eCalcFlow.ParfectWait:	//--- パーフェクトクリア待ち
			if ( !m_ae_tbl[ ( int ) eAe.Perfect ].IsPlaying() ){
				// A null or empty reward list goes straight to End.
				if ( m_reward_list != null && m_reward_list.Count > 0 ){
					if ( Input.GetMouseButtonDown( 0 ) ){
						m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
					
						m_reward_cnt = 0;
						m_calc_flow = ( int ) eCalcFlow.RewardOpen;
					}
				} else {
					m_calc_flow = ( int ) eCalcFlow.End;
				}
			}
			break;
		case ( int ) eCalcFlow.RewardOpen:	//--- 報酬アイテム開始
			// Shows reward m_reward_cnt and then counts it. Example with 3 rewards: rewards 0, 1
			// and 2 are shown after successive clicks, and the fourth click finds m_reward_cnt 3,
			// not below 3, and closes the panel.
			int gitf_type = ConvertRewardChangeToGiftIn( m_reward_list[ m_reward_cnt ] );
			
			m_get_in.Open( 0, gitf_type, m_reward_num, null );
			m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.gacha_result ), false );
			
			m_reward_cnt++;
			m_calc_flow = ( int ) eCalcFlow.RewardWait;
			break;
		case ( int ) eCalcFlow.RewardWait:	//--- 報酬アイテム受け取りボタン待ち
			if ( Input.GetMouseButtonDown( 0 ) ){
				if ( m_reward_cnt < m_reward_list.Count ){
					m_calc_flow = ( int ) eCalcFlow.RewardOpen;
				} else {
					m_get_in.Close();
					m_calc_flow = ( int ) eCalcFlow.RewardCloseWait;
				}
				m_audio_manager.IPlay2D( m_audio_clip_tbl.GetAudioClip( TortezaAudioClipTbl.eAudioClipSE.cmn_ok_s ), false );
			}
			break;
		case ( int ) eCalcFlow.RewardCloseWait:	//--- 報酬アイテムクローズ待ち
			if ( !m_get_in.IsClose() ){
				m_calc_flow = ( int ) eCalcFlow.End;
			}
			break;
		case ( int ) eCalcFlow.End:	// 演算終了待ち
			// Finishes only after every result animation has stopped.
			if ( !IsPlayingAe() ){
				m_calc_end = true;
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// These three setters must be called before the Sister step of AboutCalc reads them.
	/// </summary>
	public void SetCalcOpenCityNo( int no ){ m_open_city_num = no; }
	
	public void SetSisterClear( bool flg ){ m_sister_clear = flg; }
	
	public void SetParfectClear( bool flg ){ m_parfect_clear = flg; }
	
	/// <summary>
	/// 演算終了フラグ
	/// </summary>
	public bool GetCalcEnd(){ return m_calc_end; }
	
	/// <summary>
	/// サウンドId
	/// </summary>
	public int GetSoundId(){
		
		// Returns the value and resets it to -1, so each value is read only once.
		int no = m_play_sound;
		m_play_sound = -1;
		
		return no;
	}

	/// <summary>
	/// 報酬から報酬アイテムオブジェクトのモードに合わせて数値を返す
	/// </summary>
	private int ConvertRewardChangeToGiftIn( qualanex.entity.Reward rew ){
		//--- 報酬クラスに手持ってき
		PelsanexRewardListChanger.SetReward( rew );
		
		//--- 報酬クラスからタイプをまず調べる
		int rew_type = ( int ) PelsanexRewardListChanger.GetRewardType();
		//--- クラスから持ってきたモードを再変換して報酬アイテムで使っているモード
		//--- に合わせる
		switch( rew_type ){
		// The reward is handed to PelsanexRewardListChanger before its type is read, so the type
		// always belongs to rew. Each case copies the matching quantity field into m_reward_num
		// and returns the mode number used by the gift panel; example: a coin reward sets
		// m_reward_num to rew.coin and returns 1.
		case ( int ) PelsanexRewardListChangerRewardType.e01_Coin:			//--- コイン
			m_reward_num = rew.coin;
			return 1;
		case ( int ) PelsanexRewardListChangerRewardType.e01_Koban:		//--- 基本コイン
			m_reward_num = rew.gold;
			return 0;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Tiket_card:		//--- コインチケット
			m_reward_num = rew.itemQuantity;
			return 3;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Tiket_avter:	//--- ヒトツチケット
			m_reward_num = rew.itemQuantity;
			return 4;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Tiket_event_card:			//--- しゃちパワー
			m_reward_num = rew.itemQuantity;
			return 5;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Tiket_event_avatar:	//--- タケコ
			m_reward_num = rew.itemQuantity;
			return 6;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Tiket_card_half:		//--- 石１
			m_reward_num = rew.itemQuantity;
			return 5;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Tiket_avatar_half:		//--- 石２
			m_reward_num = rew.itemQuantity;
			return 6;
		case ( int ) PelsanexRewardListChangerRewardType.e02_EventItem:		//--- ミッション
			m_reward_num = rew.itemQuantity;
			return 1;
		case ( int ) PelsanexRewardListChangerRewardType.e02_Syougou:		//--- ミッション
			m_reward_num = rew.itemQuantity;
			return 1;
		case  ( int ) PelsanexRewardListChangerRewardType.e03_Card:			//--- カード
			m_reward_num = rew.cardQuantity;
			return 1;
		case  ( int ) PelsanexRewardListChangerRewardType.e03_avatarCard:	//--- カードと同じ
			// This case does not assign m_reward_num, so the count left by the previous reward, or
			// 0, is shown; the default case returns -1 and also leaves it unchanged.
			return 1;
		default:
			return -1;
		}
	}
	/// <summary>
	/// 共通サウンドの取得
	/// </summary>
	public void SetAudio( BelvevexAudioManager audio_manager, TortezaAudioClipTbl audio_clip_tbl ){
		// Must be set before AboutCalc, which plays every result sound through these.
		m_audio_manager = audio_manager;
		m_audio_clip_tbl = audio_clip_tbl;
	}
}
