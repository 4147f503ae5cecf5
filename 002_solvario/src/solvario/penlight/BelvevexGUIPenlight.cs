using UnityEngine;
using System.Collections.Generic;
using System;

using prironor.ae;
using solvario;

namespace solvario.penlight
{
	public class BelvevexGUIPenlight : MonoBehaviour 
    {
		#region define

		public const float ANIM_PUSH_BASE_DURATION	= 1000.0f;
		public const string RESOURCE_PENLIGHT_ANIM_ROOT = "PenlightAnim/";

		public enum eState
		{
	        NONE,
	        WAIT,				/// 待機
	        TAP,				/// タップ
	        TAP_AUTORETURN,		/// タップ後に戻る
			TAP_RETURN,			/// タップ戻る
			TAP_SHINE,			/// タップ＆光る
			JUMP_WAIT,			/// JUMPウェイト
	        JUMP,				/// JUMP
			JUMP_HOLD,			/// JUMP延長
	        RETURN,				/// タップから戻る
	        PUSH_IN,			/// 内側に押す
	        PUSH_OUT,			/// 外側に押す
	        GUN_RIGHT,			/// 右方向に光線
	        GUN_LEFT,			/// 左方向に光線
	        GUN_RIGHT_SHINE,	/// 右方向に光線＆光る
	        GUN_LEFT_SHINE,		/// 左方向に光線＆光る
	        SOLVARIO_SHINE,		/// シャチ(星)
			YES_SIR_IN,
			YES_SIR_OUT,
			SMALL_SHAKE,
			SMALL_SHAKE_1SEC,
			STRAIGHT_DOWN_UP,	/// ストレートダウンアップ
			ROTATE_RIGHT_IN,	/// 回転(右方向)
			ROTATE_RIGHT,		/// 回転(右方向)
			ROTATE_RIGHT_AUTO,	/// 回転(右方向)
			ROTATE_RIGHT_OUT,	/// 回転(停止)
			ROTATE_LEFT_IN,		/// 回転(左方向)
			ROTATE_LEFT,		/// 回転(左方向)
			ROTATE_LEFT_AUTO,	/// 回転(左方向)
			ROTATE_LEFT_OUT,	/// 回転(停止)
			SIDE_IN_L,			/// サイドウェーブ(イン:奇数行開始)
			SIDE_IN_R,			/// サイドウェーブ(イン:偶数行開始)
			SIDE_LR,			/// サイドウェーブ(側面L->R)
			SIDE_RL,			/// サイドウェーブ(側面R->L)
			SIDE_END_L,			/// サイドウェーブ(アウト:奇数行開始)
			SIDE_END_R,			/// サイドウェーブ(アウト:偶数行開始)
			MONKEY_IN_UP,		/// エレキのお猿さん(イン)
			MONKEY_IN_DOWN,		/// エレキのお猿さん(イン)
			MONKEY_UP,			/// エレキのお猿さん
			MONKEY_DOWN,		/// エレキのお猿さん
			MONKEY_OUT_UP,		/// エレキのお猿さん
			MONKEY_OUT_DOWN,	/// エレキのお猿さん
	        CHARGE,				/// チャージ
	        CHARGE_KIRA,		/// チャージ & キラ
		}

		public enum eCommand
		{
			NONE,
			TAP,				/// タップ
			TAP_SHINE,			/// タップ&光る
			JUMP_WAIT,			/// ジャンプウェイト
			JUMP,				/// ジャンプ
			JUMP_HOLD,			/// ジャンプ延長
			PUSH,				/// プッシュ
			PUSH_LONG,
			GUN_RIGHT,			/// 光線(右)
			GUN_LEFT,			/// 光線(左)
			GUN_RIGHT_SHINE,	/// 光線(右)(光る)
			GUN_LEFT_SHINE,		/// 光線(左)(光る)
			SOLVARIO_SHINE,		/// シャチ(星)
			YES_SIR_IN,			/// Yes  Sir!
			YES_SIR_OUT,		/// 解除
			SMALL_SHAKE,		/// 小刻みに振動
			STRAIGHT_DOWN_UP,	/// ストレートダウンアップ
			SMALL_SHAKE_1SEC,	/// 小刻みに振動 1sec
			ROTATE_RIGHT,		/// 右回転
			ROTATE_LEFT,		/// 左回転
			ROTATE_END,			/// 回転終了
			SIDE_WAVE,			/// サイド光線
			SIDE_END,			/// サイド光線終了
			MONKEY_START,		/// エレキのお猿さん
			MONKEY_END,			/// エレキのお猿さん終了
			CLAP,				/// 手拍子開始
			CLAP_END,			/// 手拍子終了
			CHARGE,				/// チャージ
			CHARGE_KIRA,		/// チャージ & キラ
			ACTION_ROTATE,				/// アクション 回転
			ACTION_LEFT_RIGHT,			/// アクション ペンライト左右
			ACTION_LEFT_RIGHT_FAST,		/// アクション ペンライト左右素早く
			ACTION_BOWLING,				/// アクション ボーリング
			ACTION_TRIPLE_SEVEN,		/// アクション ぞろ目
			ACTION_ROTATE_SLOW,			/// アクション 回転ゆっくり
			WAIT,				/// 待機
			RELEASE
		}

		#endregion

		#region 構造体

		#region BelvevexGUIPenlightState
		[System.Serializable]
		public class BelvevexGUIPenlightState
		{
            public bool NoCancel { get; set; }
            public bool Loaded { get; set; }
			public eState State;
			public eState NextState;
			public eState ReleaseState;

			[SerializeField]
            protected List<BelvevexAEController> m_aeList = new List<BelvevexAEController>();

			public List<BelvevexAEController> AEList{ get{ return m_aeList; } }

			public void Start()
			{
				for( int i = 0; i < m_aeList.Count; ++i ) {
					if( m_aeList[i] != null ) {
						m_aeList[i].Play();
					}
				}
			}

			public void Run()
			{
			}

			public void End()
			{
				for( int i = 0; i < m_aeList.Count; ++i ) {
					m_aeList[i].Stop();
					m_aeList[i].SetVisible( false );
				}
			}

			public bool IsEnd()
			{
				for( int i = 0; i < m_aeList.Count; ++i ) {
					if( m_aeList != null && m_aeList[i].IsPlaying() ) {
						return false;
					}
				}
				return true;
			}

			public void SetPause( bool pause )
			{
				for( int i = 0; i < m_aeList.Count; ++i ) {
					if( m_aeList[i] != null ) {
						m_aeList[i].Pause( pause );
					}
				}
			}

			public void AddAE( BelvevexAEController ae )
			{
				if( ae != null ) {
					m_aeList.Add( ae );
				}
			}

			public void SetTimeScale( float scale )
			{
				for( int i = 0; i < m_aeList.Count; ++i ) {
					m_aeList[i].SetTimeScale( scale );
				}
			}

			public void SetFrame( int frame )
			{
				for( int i = 0; i < m_aeList.Count; ++i ) {
					m_aeList[i].SetFrame( frame );
				}
			}
		}
		#endregion
		#endregion

		#region static variables
		protected static string[] s_state_asset_path	= new string[] {
														};
		#endregion

		#region CEgVariables

		[SerializeField]
		protected eState m_initState;

		/// <Summary>
        /// Pause状態.
        /// </Summary>
		[SerializeField]
        protected bool m_bPaused;

		/// <Summary>
        /// Visible状態.
        /// </Summary>
		[SerializeField]
		protected bool m_bVisible;

        [SerializeField]
        protected Shader m_defaultShader;

		[SerializeField]
        protected List<BelvevexGUIPenlightState> m_penlightState;

		/// <Summary>
		/// m_penlightStateのIndexで指定したIdを格納する
		/// </Summary>
		protected List<int> m_penlightStateId;

		protected eState m_state = eState.NONE;

		protected bool m_bInitialized = false;

        protected BelvevexGUIPenlightState m_penlightStateCurrent;

		protected bool m_bReleaseCommand = false;

		protected bool m_bRotateHold = false;

		protected bool m_noCancel = false;

		protected int m_stackableCommandCount = 0;
		protected eCommand m_stackableCommand = eCommand.NONE;

		protected float m_timeScale = 1.0f;

		protected Color m_color;

		protected eState m_forcedNextState = eState.NONE;

		protected List<BelvevexAEController> m_listAE = null;
		protected Dictionary<string,BelvevexAEController> m_dictAE = null;

		#endregion

		#region CEgProperty
		public eState State { get{ return m_state; } }
		#endregion

		#region CEgMethods

		public void	Awake()
		{
			Init();
		}

		public void Init()
		{
			if (m_bInitialized) return;

			m_listAE = new List<BelvevexAEController>();

			m_penlightStateId = new List<int>();
			for( int i = 0; i < m_penlightState.Count; ++i ) {
				for( int j = 0; j < m_penlightState[i].AEList.Count; ++j ) {
					if( !m_listAE.Contains( m_penlightState[i].AEList[j] ) ) {
						m_listAE.Add( m_penlightState[i].AEList[j] );
						m_penlightState[i].AEList[j].Init();
					}
				}
				m_penlightStateId.Add( 0 );
			}

			m_dictAE = new Dictionary<string, BelvevexAEController>();

			HideAll();

			SetVisible( gameObject.activeSelf );

            m_bInitialized = true;
		}

		public void	Reset()
		{
			StopAll();

			HideAll();

			GetPenlightState( eState.WAIT ).SetFrame( 0 );

			m_state = eState.NONE;

			SwitchState( eState.WAIT );
		}

		public void	Update()
		{
			if( m_bPaused ) return;
			
			if (m_penlightStateCurrent != null) {
#if true
				switch( State ) {
				// ROTATEは入力中を省く
				case eState.ROTATE_RIGHT:
				case eState.ROTATE_LEFT:
					if( m_penlightStateCurrent.IsEnd() ) {
						m_penlightStateCurrent.SetFrame( 0 );
						if( m_stackableCommandCount > 0 ) {
							--m_stackableCommandCount;
							Command( m_stackableCommand );
						}
					}
					break;
				default:
					break;
				}
#endif
				if( m_penlightStateCurrent.IsEnd() ) {
					if( m_penlightStateCurrent.NextState != eState.NONE ) {
						SwitchState( m_penlightStateCurrent.NextState );
					}
					else if( m_forcedNextState != eState.NONE ) {
						SwitchState( m_forcedNextState );
					}
					else if( m_bReleaseCommand ) {
						Release();
					}
				}
			}
		}

		public void LoadCommandResource( eCommand command )
		{
			var penCmd = CsyPenlightCommand.GetPenlightCommand( command );
			if( penCmd == null ) {
				Debug.Log( "No command: " + command );
				return;
			}

			LoadCommandResource( penCmd );
		}

		public void LoadCommandResource( int commandId )
		{
			var penCmd = CsyPenlightCommand.GetPenlightCommand( commandId );
			if( penCmd == null ) {
				Debug.Log( "No commandId: " + commandId );
				return;
			}

			LoadCommandResource( penCmd );
		}

		public void LoadCommandResource( CsyPenlightCommand penCmd )
		{
			for( int i = 0; i < penCmd.State.Length; ++i ) {
				if( penCmd.State[i] == eState.NONE && penCmd.StateId[i] <= 0 ) {
					continue;
				}

				BelvevexGUIPenlightState penState = GetPenlightState( penCmd.StateId[i] );
				if( penState == null ) {
					penState = new BelvevexGUIPenlightState();
				}
				else {
					// ロード済み
					continue;
				}

				var anim = CsyPenlightStateAnim.GetPenlightStateAnim( penCmd.StateId[i] );
				if( anim == null ) {
					Debug.Log( "State anim does not exist : " + penCmd.State[i] );
					continue;
				}

				penState.State = anim.State;
				penState.NextState = anim.NextState;
				penState.ReleaseState = anim.ReleaseState;

				m_penlightState.Add( penState );
				m_penlightStateId.Add( penCmd.StateId[i] );

				for( int j = 0; j < anim.Resource.Length; ++j ) {
					string resource = anim.Resource[j];
					if( resource == string.Empty || resource == null ) {
						continue;
					}
					BelvevexAEController ae = null;
					// AECテーブルからAECを取得する
					if( m_dictAE.ContainsKey( resource ) ) {
						ae = m_dictAE[ resource ];
					}
					else {
						GameObject aeParent = null;
						BelvevexAEController aePrefab = null;

						if( CsySolvario.AssetIndex != null ) {
							aeParent = CsySolvario.AssetIndex.GetObject<GameObject>( resource );
						}

						if( aeParent != null ) {
							aePrefab = aeParent.GetComponent<BelvevexAEController>();
						}

						if( aePrefab == null ) {
                            Debug.LogWarning("Resource not found : " + resource);
							continue; 
						}
						ae = GameObject.Instantiate( aePrefab );
						ae.Init();
						ae.transform.SetParent( transform, false );
						ae.transform.localPosition = Vector3.zero;


						// ペンライトアニメのdefaultShader対応
						if( m_defaultShader != null ) {
							var sprites = ae.GetSpriteArray(); 
							for( int j2 = 0; j2 < sprites.Length; ++j2 ) {
								if( sprites[j2] != null ) {
									SpriteRenderer sr = sprites[j2].GetComponent<SpriteRenderer>();
									sr.sharedMaterial.shader = m_defaultShader;
								}
							}
						}
						// AECテーブルに保持
						m_dictAE.Add( resource, ae );
						m_listAE.Add( ae );
					}

					// しぶきベースのパーティクルはタップの上もしくは、タップの上の光る部分の上に配置にするので回避
					if( resource == "penlight_charge_ef" ) {
						if( m_dictAE.ContainsKey( "penlight_charge" ) ) {
							var parent = m_dictAE[ "penlight_charge" ];
							if( parent.GetSpriteArray().Length > 1 ) {
								ae.transform.SetParent( parent.GetSprite( 1 ).transform, false );
							}
							else {
								ae.transform.SetParent( parent.GetSprite( 0 ).transform, false );
							}
							ae.transform.localPosition = Vector3.zero;
						}
					}
					else if( resource == "penlight_charge" ) {
						if( m_dictAE.ContainsKey( "penlight_charge_ef" ) ) {
							var effect = m_dictAE[ "penlight_charge_ef" ];
							if( ae.GetSpriteArray().Length > 1 ) {
								effect.transform.SetParent( ae.GetSprite( 1 ).transform, false );
							}
							else {
								effect.transform.SetParent( ae.GetSprite( 0 ).transform, false );
							}
							effect.transform.localPosition = Vector3.zero;
						}
					}

					penState.AddAE( ae );
				}
				penState.Loaded = true;
			}
		}

		public void Command( eCommand command, bool noCancel )
		{
			var flag = true;

			// リリースコマンドはキャンセルで来る
			if( command == eCommand.RELEASE ) {
				m_bReleaseCommand = true;
			}

			//キャンセル不可コマンド実行中の入力
			if( m_noCancel && !m_penlightStateCurrent.IsEnd() ) {
				// 回転コマンドだけ溜めておく
				if( command == m_stackableCommand ) {
					++m_stackableCommandCount;
					flag = false;
				}
				else if( command == eCommand.ROTATE_END ) {
					m_stackableCommandCount = 0;	// 回転終了指示を受けたので溜めた指示は取り消す
				}
				else {
					flag = false;	// 実行は抑止する
				}
			}

			if( flag ) {
				Command( command );
				m_noCancel = noCancel;
			}
		}

		public void Command( eCommand command )
		{
            switch( command ) {
            case eCommand.WAIT:
                Wait();
                break;

            case eCommand.ROTATE_LEFT:
                RotateLeft();
                break;
            case eCommand.ROTATE_RIGHT:
                RotateRight();
                break;
            case eCommand.ROTATE_END:
                RotateEnd();
                break;

            case eCommand.MONKEY_START:
                Monkey();
                break;
            case eCommand.MONKEY_END:
                MonkeyEnd();
                break;

            case eCommand.SIDE_WAVE:
                Side();
                break;
            case eCommand.SIDE_END:
                SideEnd();
                break;

            case eCommand.RELEASE:
                Release();
                break;

            case eCommand.NONE:
                break;

            default:
                CsyPenlightCommand penatiCmd = CsyPenlightCommand.GetPenlightCommand( command );

                eState nextState = eState.NONE;
                if( penatiCmd != null && penatiCmd.State.Length > 0 ) {
                    nextState = penatiCmd.State[0];
                }
                if( nextState != eState.NONE ) {

                    SwitchState( nextState );
                }

                break; 
            }
		}

		public void Command( int commandId, bool noCancel )
		{
			var flag = true;

			// キャンセル不可
			if( m_noCancel && !m_penlightStateCurrent.IsEnd() ) {
				flag = false;
			}

			if( flag ) {
				var penCmd = CsyPenlightCommand.GetPenlightCommand( commandId );

				eState state = eState.NONE;
				int stateId = 0;
				if( penCmd != null && penCmd.State.Length > 0 ) {
					state = penCmd.State[0];
				}
				if( penCmd != null && penCmd.StateId.Length > 0 ) {
					stateId = penCmd.StateId[0];
				}

				if( state != eState.NONE ) {
					SwitchState( state );
				}
				else if( stateId > 0 ) {
					SwitchState( stateId );
				}

				m_noCancel = noCancel;
			}
		}

		/// <summary>
		/// ポーズ.
		/// </summary>
		/// <param name="pause">ポーズ状態.</param>
		public void SetPause( bool pause )
		{
			if( !m_bInitialized ) {
				Init();
			}

			if( pause == m_bPaused ) return;

			for( int i = 0, imax = m_listAE.Count; i < imax; ++i ) {
				BelvevexAEController ae = m_listAE[i];
				if( ae != null ) {
					ae.Pause( pause );
				}
			}

            m_bPaused = pause;

            if (m_penlightStateCurrent != null)
            {
                m_penlightStateCurrent.SetPause(pause);
            }
		}

		/// <summary>
		/// アニメ再生停止.
		/// </summary>
		public void StopAll()
		{
			for( int i = 0, imax = m_listAE.Count; i < imax; ++i ) {
				BelvevexAEController ae = m_listAE[i];
				if( ae != null && ae.IsPlaying() ) {
					ae.Stop();
				}
			}
		}

		/// <summary>
		/// 表示切替.
		/// </summary>
		/// <param name="visible">表示する.</param>
		public void SetVisible( bool visible )
		{
			m_bVisible = visible;

			gameObject.SetActive( visible );
		}

		/// <summary>
		/// 色変更.
		/// </summary>
		/// <param name="color">色.</param>
		public void SetColor( Color color )
		{
			for (int i = 0;i < m_listAE.Count; ++i) {
				if (m_listAE[i] != null) {
					m_listAE[i].SetSpriteColor(color);
				}
			}

			m_color = color;
		}

		/// <Summary>
		/// 透明度設定.
		/// </Summary>
		/// <param name="alpha">アルファ値.</param>
		public void SetAlpha( float alpha )
		{
			m_color.a = alpha;
			SetColor( m_color );
		}

		/// <summary>
		/// タイムスケール設定
		/// 指定ステートにて.
		/// </summary>
		/// <param name="state">ペンライトステート.</param>
		/// <param name="scale">The scale.</param>
		public void SetTimeScale( eState state, float scale )
		{
			var penState = GetPenlightState( state );
			if( penState != null ) {
				penState.SetTimeScale( scale );
			}
		}

		public void SetTimeScale( float scale )
		{
			if( m_timeScale == scale )	return;

			m_timeScale = scale;
			for( int i = 0; i < m_listAE.Count; ++i ) {
				if( m_listAE[i] != null ) {
					m_listAE[i].SetTimeScale( m_timeScale );
				}
			}
		}

		public void Wait()
		{
			// 通常状態
			m_bReleaseCommand = false;
			m_noCancel	= false;

			SwitchState( eState.WAIT );
		}

		protected void RotateRight()
		{
			m_stackableCommand = eCommand.ROTATE_RIGHT;	// 現在の指示コマンドを保存していおく

			if( m_state == eState.ROTATE_RIGHT_IN || m_state == eState.ROTATE_RIGHT_OUT ) {
				// 回転開始or回転終了中は自動回転出力確定により
				// ROTATE_RIGHT_AUTOへの遷移を保留する
				return;
			}
			else if( m_state == eState.ROTATE_RIGHT || m_state == eState.ROTATE_RIGHT_AUTO ) {
				// 同系統の回転状態なのでそのまま状態を維持する
				SwitchState( eState.ROTATE_RIGHT );
			}
			else {
				// 回転開始状態に移行し、いずれはROTATE_RIGHTに遷移する
				SwitchState( eState.ROTATE_RIGHT_IN );
			}
		}


		protected void RotateLeft()
		{
			m_stackableCommand = eCommand.ROTATE_LEFT;	// 現在の指示コマンドを保存していおく

			if( m_state == eState.ROTATE_LEFT_IN || m_state == eState.ROTATE_LEFT_OUT ) {
				// 回転開始or回転終了中は自動回転出力確定により
				// ROTATE_LEFT_AUTOへの遷移を保留する
				return;
			}
			else if( m_state == eState.ROTATE_LEFT || m_state == eState.ROTATE_LEFT_AUTO ) {
				// 同系統の回転状態なのでそのまま状態を維持する
				SwitchState( eState.ROTATE_LEFT );
			}
			else {
				// 回転開始状態に移行し、いずれはROTATE_LEFTに遷移する
				SwitchState( eState.ROTATE_LEFT_IN );
			}
		}

        protected void RotateEnd()
		{
			if( m_state == eState.ROTATE_RIGHT_AUTO || m_state == eState.ROTATE_LEFT_AUTO ){
				// 自動回転状態なら反応しない
				return;
			}

			// 回転中、かつ自動回転への遷移が決定している場合はROTATE_RIGHT_IN/ROTATE_LEFT_INでは自動回転状態にSWITCHできない

			if( m_state == eState.ROTATE_RIGHT ) {
				// 回転中なので即自動回転状態へSET
				SetState( eState.ROTATE_RIGHT_AUTO );
				return;
			}
			if( m_state == eState.ROTATE_RIGHT_IN ) {
				// 回転開始中なので自動回転状態へSWITCH
				SwitchState( eState.ROTATE_RIGHT_AUTO );
				return;
			}
			if( m_state == eState.ROTATE_LEFT || m_state == eState.ROTATE_LEFT_IN ) {
				SetState( eState.ROTATE_LEFT_AUTO );
				return;
			}
        }

		protected void Monkey()
		{
			switch( m_state ) {
			case eState.MONKEY_IN_UP:
			case eState.MONKEY_UP:
				SwitchState( eState.MONKEY_DOWN );
				break;

			case eState.MONKEY_IN_DOWN:
			case eState.MONKEY_DOWN:
				SwitchState( eState.MONKEY_UP );
				break;

			case eState.MONKEY_OUT_UP:
			case eState.MONKEY_OUT_DOWN:
				// nop
				return;

			default:
				SwitchState( eState.MONKEY_IN_DOWN );
				break;
			}

			// やめ指示を受けた後、ステート遷移するための指示を確実に実行する
			m_penlightStateCurrent.NextState = eState.NONE;
		}

		protected void MonkeyEnd()
		{
			switch( m_state ) {
			case eState.MONKEY_IN_UP:
			case eState.MONKEY_UP:
				m_penlightStateCurrent.NextState = eState.MONKEY_OUT_UP;
				break;

			case eState.MONKEY_IN_DOWN:
			case eState.MONKEY_DOWN:
				m_penlightStateCurrent.NextState = eState.MONKEY_OUT_DOWN;
				break;

			default:
				break;
			}
		}

		protected void Side()
		{
			switch( m_state ) {
			case eState.SIDE_IN_L:
			case eState.SIDE_RL:
				SwitchState( eState.SIDE_LR );
				break;

			case eState.SIDE_IN_R:
			case eState.SIDE_LR:
				SwitchState( eState.SIDE_RL );
				break;

			case eState.SIDE_END_L:
			case eState.SIDE_END_R:
				// nop
				return;

			default:
				SwitchState( eState.SIDE_IN_L );
				break;
			}

			// やめ指示を受けた後、ステート遷移するための指示を確実に実行する
			m_penlightStateCurrent.NextState = eState.NONE;
		}

		protected void SideEnd()
		{
			switch( m_state ) {
			case eState.SIDE_IN_L:
			case eState.SIDE_RL:
				m_penlightStateCurrent.NextState = eState.SIDE_END_L;
				break;

			case eState.SIDE_IN_R:
			case eState.SIDE_LR:
				m_penlightStateCurrent.NextState = eState.SIDE_END_R;
				break;

			default:
				break;
			}
		}

		protected void Release()
		{
			m_bReleaseCommand	= false;

			switch( m_state ) {
			// 止めたらリリース状態にする
			case eState.TAP:
				SetState( eState.TAP_AUTORETURN );
				break;
			default:
				// 止めたとき開放状態があれば移行する
				var stateData = CsyPenlightStateAnim.GetPenlightStateAnim( m_state );
				if( stateData.ReleaseState != eState.NONE ) {
					SwitchState( stateData.ReleaseState );
				}
				break;
			}
		}
			
		protected void SwitchState(eState state)
		{
			if (m_penlightStateCurrent != null) m_penlightStateCurrent.End();

            BelvevexGUIPenlightState penState = GetPenlightState(state);
            if (penState == null)
            {
                Debug.Log("Attempt to switch to uninitialized state : " + state);
                penState = GetPenlightState(eState.WAIT);
                if (penState == null) return;
            }
			SwitchState(penState);
		}

		protected void	SwitchState( int stateId )
		{
			if( m_penlightStateCurrent != null ) m_penlightStateCurrent.End();

			BelvevexGUIPenlightState penState = GetPenlightState( stateId );
			if( penState == null ) {
				Debug.Log( "Attempt to switch to uninitialized state : " + stateId );
				penState = GetPenlightState( eState.WAIT );
				if( penState == null ) return;
			}
			SwitchState( penState );
		}

		protected void SwitchState(BelvevexGUIPenlightState penState)
		{
			m_penlightStateCurrent = penState;
			if (penState != null) m_penlightStateCurrent.Start();
			
			m_state	= penState.State;
			
            switch(m_state)
            {
            case eState.WAIT:
                // 同じステートに戻る場合もあるので Start,SetStateより先に初期化
                m_noCancel		= false;
                SetTimeScale(1.0f);
                break; 
            }
		}

		protected void SetState(eState state)
		{
			BelvevexGUIPenlightState penState = GetPenlightState(state);
			
			m_state	= state;
			m_penlightStateCurrent = penState;
		}

		/// <Summary>
		/// 一括非表示.
		/// </Summary>
		protected void HideAll()
		{
			for( int i = 0, imax = m_listAE.Count; i < imax; ++i ) {
				if( m_listAE[i] != null ) {
					m_listAE[i].SetVisible( false );
				}
			}
		}

        protected BelvevexGUIPenlightState GetPenlightState(eState state)
		{
			for( int i = 0; i < m_penlightState.Count; ++i ) {
                if (m_penlightState[i].State == state) {
					return m_penlightState[ i ];
				}
			}
			return null;
		}

		protected BelvevexGUIPenlightState GetPenlightState( int stateId )
		{
			for( int i = 0; i < m_penlightState.Count; ++i ) {
				if( m_penlightStateId[i] == stateId ) {
					return m_penlightState[i];
				}
			}
			return null;
		}
		#endregion
	}
}
