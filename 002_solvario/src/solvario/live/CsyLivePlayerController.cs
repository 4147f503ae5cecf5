/*
 * Drives the penlight visuals for live play on top of the base game controller. In the INIT state
 * a coroutine loads penlight command assets, action prefabs and a speech-bubble font from asset
 * bundles, configures the penlight module, and then switches to START. Note events pass through
 * NotePreprocess on start, NoteExecute with CalcCommand choosing the command, and NotePostprocess
 * after a single-segment hit, a release or a miss. Together these keep m_defaultCommand current;
 * it is the command used for presses that hit no note. Clap sections hide the penlights, and
 * m_evtWaitClap, once queued, shows them again when the clap animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using prironor.act;
using prironor.st;
using solvario;
using solvario.penlight;

namespace solvario.live
{
	public class CsyLivePlayerController : CsyGameControllerBase 
	{
		/// <summary>
		/// Length of the penlight fade-in during START, in the units of the state's TimeElapsed.
		/// </summary>
		const float PENLIGHT_FADE_IN_TIME = 1.5f;
		
		#region SERIALIZABLE
		[SerializeField] protected BelvevexPenlightModule m_penlightModule;
		#endregion
		
		/// <summary>
		/// Set by SetPenlightBackMode: mode 0 clears it, mode 1 sets it, and other modes leave it
		/// unchanged.
		/// </summary>
		protected bool m_bPenlightUserInput;
		/// <summary>
		/// Created in Init around WaitClapEnd; it is queued when a clap section ends, from CLAP_END
		/// or the debug key.
		/// </summary>
		protected BelvevexActionEvent m_evtWaitClap;

		/// <summary>
		/// LoadPenlightAssets sets both of these to 1 through their setters.
		/// </summary>
		protected int m_penlightCount = 2;
		protected int m_penlightBackMode = 1;

		/// <summary>
		/// Set by section-start commands in NotePreprocess and reset to TAP by section-end commands
		/// in NotePostprocess; OnPressNoHit and ROTATE_END notes use it.
		/// </summary>
		protected BelvevexGUIPenlight.eCommand m_defaultCommand = BelvevexGUIPenlight.eCommand.TAP;
		
		/// <summary>
		/// Distinct Penlight IDs found in the song's note data, so each command resource is loaded
		/// once.
		/// </summary>
		protected List<int> m_commandIdList = new List<int>( 32 );
		#region IMPLEMENTATION
		public override void Init()
		{
			// The second check returns when base.Init did not complete initialization, so the clap
			// event is only created after a successful base init.
			if ( m_initialized )
			{
				return;
			}

			base.Init();
			
			if ( !m_initialized )
			{
				return;
			}

			m_evtWaitClap = new BelvevexActionEvent( WaitClapEnd );
			LoadPenlightAssets();
		}

		/* Controller */
		public override void SetPause( bool pause )
		{
			base.SetPause( pause );
			m_penlightModule.SetPause( pause );
		}
		
		/* Note Events */
		public override void OnNoteHit( CsyNote note, int pad )
		{
			base.OnNoteHit( note, pad );

			// A single-segment note is finished by the hit itself. Longer notes are postprocessed
			// in OnNoteRelease or OnNoteMiss instead.
			if ( note.NoteType.SegmentCount == 1 )
			{
				NotePostprocess( note );
			}
		}
		
		public override void OnNoteRelease( CsyNote note )
		{
			base.OnNoteRelease( note );

			// In auto play the penlights get RELEASE here, the same command StatePlayPadRelease
			// sends for a real pad release.
			if ( m_gameSettings.AutoPlay )
			{
				m_penlightModule.Command( BelvevexGUIPenlight.eCommand.RELEASE, BelvevexPenlightModule.ePenlightGroup.ALL, false );
			}

			NotePostprocess( note );
		}

		public override void OnNoteMiss( CsyNote note )
		{
			base.OnNoteMiss( note );
			NotePostprocess( note );
		}
		
		public override void OnNoteStart( CsyNote note )
		{
			// Preprocessing runs before the base handler, so speed, default command and action
			// display are already set for the note.
			NotePreprocess( note );
			base.OnNoteStart( note );
		}
		
		/* Other */
		public override void OnPressNoHit()
		{
			base.OnPressNoHit();

			// Inside a clap section a stray press plays a clap; otherwise the current section's
			// default motion plays on all penlights.
			if ( m_defaultCommand == BelvevexGUIPenlight.eCommand.CLAP )
			{
				m_gui.GetGUIClap().Clap();
			}
			else
			{
				m_penlightModule.Command( m_defaultCommand, BelvevexPenlightModule.ePenlightGroup.ALL, false );
			}
		}
		#endregion 
		
		#region STATE MACHINE
		/* INIT */
		protected override void StateInitStart()
		{
			// The state only advances when the coroutine reaches SwitchState(START) at its end.
			StartCoroutine( LoadPenlightAssets() );
		}

		protected IEnumerator LoadPenlightAssets()
		{
			if ( m_songData == null )
			{
				Debug.LogWarning( "No song data, unable to load penlight assets" );
			}
			
			List<string> listAssetName = BelvevexPenlightModule.GetAssetList( m_songData );
			
			//penlight命令を保存するリスト
			List<UnityEngine.Object> listAsset = new List<UnityEngine.Object>();
			string filepath = string.Empty;
			
			// For each asset, a local StreamingAssets bundle is preferred and turned into a URL
			// for WWW; otherwise the bundle path falls back to the asset loader's load path.
			for ( int i = 0; i < listAssetName.Count; i++ )
			{
				filepath = BelvevexDataUtils.StreamingAssetsPath() + listAssetName[ i ] + ".unity3d";
				Debug.Log( "Checking streaming assets : " + filepath );

				if ( System.IO.File.Exists( filepath ) )
				{
					filepath = BelvevexDataUtils.GetURLPath( filepath );	
					Debug.Log( "Using streaming assets : " + filepath );
				}
				else
				{
					filepath = TortezaAssetLoader.GetLoadPath() + listAssetName[ i ] + ".unity3d";
					Debug.Log( "Using persistent data : " + filepath );
				}

				WWW www = new WWW ( filepath );
				yield return www;
				
				// Failed downloads are logged and skipped, so listAsset can hold fewer entries
				// than listAssetName.
				if ( www.error != null )
				{
					Debug.Log( www.error + " : " + www.url );
				}
				else
				{
					//1つ目のアセットを保存する
					listAsset.Add( www.assetBundle.mainAsset ); 
					// Unload(false) frees the bundle but keeps objects already loaded from it,
					// including the main asset kept in listAsset.
					www.assetBundle.Unload( false );
				}
				
				www.Dispose();
			}
			
			// The assets are registered before the command resources below are loaded.
			CsySolvario.SetGameAssets( listAsset );

			// Collects distinct IDs; for example, notes with Penlight 3, 3 and 5 give [3, 5].
			for ( int i = 0; i < m_songData.NoteData.Count; i++ )
			{
				if ( m_commandIdList.Contains( m_songData.NoteData[ i ].Penlight ) ) continue;
				
				m_commandIdList.Add( m_songData.NoteData[ i ].Penlight );
			}
			
			// WAIT, TAP and JUMP are loaded for every song, whatever commands its notes use.
			m_penlightModule.LoadCommandResource( BelvevexGUIPenlight.eCommand.WAIT );
			m_penlightModule.LoadCommandResource( BelvevexGUIPenlight.eCommand.TAP );
			m_penlightModule.LoadCommandResource( BelvevexGUIPenlight.eCommand.JUMP );
			
			for ( int i = 0; i < m_commandIdList.Count; i++ )
			{
				m_penlightModule.LoadCommandResource( m_commandIdList[ i ] );
			}
			
			// Unload asset index cache
			if ( CsySolvario.AssetIndex != null ) 
			{
				CsySolvario.AssetIndex.Clear();
			}
			
			// Starts with one penlight, so the RIGHT group is hidden, and back mode 1, which
			// enables user input and leaves group visibility as it is.
			m_penlightModule.Reset();
			SetPenlightCount( 1 );
			SetPenlightBackMode( 1 );
			
			// The order matters: all white, then random colors, then the LEFT group overridden
			// with the leader color.
			m_penlightModule.SetColor( BelvevexPenlightModule.ePenlightGroup.ALL, Color.white );
			m_penlightModule.RandomizeColors();
			m_penlightModule.SetColor( BelvevexPenlightModule.ePenlightGroup.LEFT, m_liveData.PenlightColorLeader );
			
			m_penlightModule.SetColorList( m_liveData.PenlightColorList );
			
			// Fully transparent until StateStartRun fades the penlights in.
			m_penlightModule.SetAlpha( 0.0f );
			
			List<string> listActionAssetName = null;
			List<int> listActionId = null;
			// The two lists are parallel: listActionId[i] is the action ID for
			// listActionAssetName[i].
			BelvevexPenlightModule.GetActionAssetList( m_songData, out listActionAssetName, out listActionId );
				
			for ( int i = 0; i < listActionAssetName.Count; i++ )
			{
				filepath = BelvevexDataUtils.StreamingAssetsPath() + listActionAssetName[ i ] + ".unity3d";

				if ( System.IO.File.Exists( filepath ) )
				{
					filepath = BelvevexDataUtils.GetURLPath( filepath );	
					Debug.Log( "Using streaming assets : " + filepath );
				}
				else
				{
					filepath = TortezaAssetLoader.GetLoadPath() + listActionAssetName[ i ] + ".unity3d";
					Debug.Log( "Using persistent data : " + filepath );
				}
				
				WWW www = new WWW ( filepath );
				yield return www;
				
				if ( www.error != null )
				{
					Debug.Log( www.error + " : " + www.url );
				}
				else
				{
					// Each action prefab is instantiated and registered with the action GUI under
					// its ID; the later Unload(false) keeps the instance.
					GameObject gameObj = Instantiate( www.assetBundle.mainAsset ) as GameObject;
					m_gui.GetGUIAction().AddAction( gameObj, listActionId[ i ] );
									
					www.assetBundle.Unload( false );
				}
				
				www.Dispose();
			}

			/* PRELOAD FONTS */
			//フキダシフォント
			string filename = "FOT-SEURATPRON-EB_solvario";

			// The font bundle goes through the same StreamingAssets-then-load-path lookup.
			filepath = BelvevexDataUtils.StreamingAssetsPath() + filename + ".unity3d";
			Debug.Log( "Checking streaming assets : " + filepath );
			
			if ( System.IO.File.Exists( filepath ) )
			{
				filepath = BelvevexDataUtils.GetURLPath( filepath );	
				Debug.Log( "Using streaming assets : " + filepath );
			}
			else
			{
				filepath = TortezaAssetLoader.GetLoadPath() + filename + ".unity3d";
				Debug.Log( "Using persistent data : " + filepath );
			}

			WWW www2 = new WWW ( filepath );
			yield return www2;
			
			if ( www2.error != null )
			{
				Debug.Log( www2.error + " : " + www2.url );
			}
			else
			{
				GameObject gameObj = Instantiate( www2.assetBundle.mainAsset ) as GameObject;			
				UIFont font = gameObj.GetComponent<UIFont>();
				
				// The speech-bubble module only gets the font when the instantiated object carries
				// a UIFont.
				if ( font != null )
				{
					m_fukidashiModule.SetUIFont( font );
				}
				
				www2.assetBundle.Unload( false );
			}
			
			www2.Dispose();
			
			// Reached even when some downloads failed, so START still follows.
			SwitchState( eState.START );
		}

		protected CsyPenlightCommand CalcCommand( CsyNote note )
		{
			// Precedence: the explicit PenlightCommand first, then a positive numeric Penlight ID,
			// otherwise null, meaning no penlight action.
			BelvevexGUIPenlight.eCommand penlightCommand = BelvevexGUIPenlight.eCommand.NONE;
			CsyPenlightCommand command = null;
			
			penlightCommand = note.NoteDataStart.PenlightCommand;
			
			if ( penlightCommand != BelvevexGUIPenlight.eCommand.NONE )
			{
				command = CsyPenlightCommand.GetPenlightCommand( penlightCommand );
			}
			else if ( note.NoteDataStart.Penlight > 0 )
			{
				command = CsyPenlightCommand.GetPenlightCommand( note.NoteDataStart.Penlight );
			}

			// A JUMP on a HOLD note becomes JUMP_HOLD.
			if ( note.NoteType.SuperType == CsyNoteType.eSuperType.HOLD )
			{
				if( penlightCommand == BelvevexGUIPenlight.eCommand.JUMP )
				{
					command = CsyPenlightCommand.GetPenlightCommand( BelvevexGUIPenlight.eCommand.JUMP_HOLD );
				}
			}
			
			// A ROTATE_END note performs the current default command. For example, in a
			// ROTATE_RIGHT section it performs ROTATE_RIGHT, and NotePostprocess then sends
			// ROTATE_END and resets the default to TAP.
			if ( penlightCommand == BelvevexGUIPenlight.eCommand.ROTATE_END )
			{
				command = CsyPenlightCommand.GetPenlightCommand( m_defaultCommand );
			}
			
			return command;
		}

		protected override void NoteExecute( CsyNote note )
		{
			base.NoteExecute( note );

			CsyPenlightCommand command = CalcCommand( note );
			
			// no valid penlight for this note
			if ( command == null ) return;

			// Clap commands play the clap GUI animation instead of a penlight motion; every other
			// command goes to all penlights with the note's NoCancel flag.
			switch( command.Command )
			{
				case BelvevexGUIPenlight.eCommand.CLAP:
				case BelvevexGUIPenlight.eCommand.CLAP_END:
				{
					m_gui.GetGUIClap().Clap();
					break;
				}
				default:
				{
					m_penlightModule.Command( command, BelvevexPenlightModule.ePenlightGroup.ALL, note.NoteData.NoCancel );
					break;
				}
			}
			
			// In auto play a SIMPLE note is released at once.
			if ( m_gameSettings.AutoPlay && note.NoteType.SuperType == CsyNoteType.eSuperType.SIMPLE )
			{
				m_penlightModule.Command( BelvevexGUIPenlight.eCommand.RELEASE, BelvevexPenlightModule.ePenlightGroup.ALL, false );
			}
			
		}

		protected void NotePreprocess( CsyNote note )
		{
			switch( note.NoteDataStart.PenlightCommand )
			{
				// A one-segment push keeps scale 1. Longer pushes scale the PUSH_IN animation by
				// 1000 / TimeDelta, so TimeDelta 500 gives 2 and 2000 gives 0.5.
				case BelvevexGUIPenlight.eCommand.PUSH_LONG:
				{
					float scale = 1.0f;
					
					if ( note.NoteType.SegmentCount == 1 )
					{
						scale = 1.0f;
					}
					else
					{
						scale = 1000.0f / note.TimeDelta;
					}
					
					m_penlightModule.SetTimeScale( BelvevexGUIPenlight.eState.PUSH_IN, scale );
					
					break;
				}
				// Section-start commands switch the default command, so presses that hit no note
				// repeat the section's motion until the matching end note.
				case BelvevexGUIPenlight.eCommand.ROTATE_RIGHT:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.ROTATE_RIGHT;
					break;
				}
				case BelvevexGUIPenlight.eCommand.ROTATE_LEFT:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.ROTATE_LEFT;
					break;
				}
				case BelvevexGUIPenlight.eCommand.MONKEY_START:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.MONKEY_START;
					break;
				}
				case BelvevexGUIPenlight.eCommand.SIDE_WAVE:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.SIDE_WAVE;
					break;
				}
				// A clap section swaps the penlights for the clap GUI until WaitClapEnd restores
				// them.
				case BelvevexGUIPenlight.eCommand.CLAP:
				{
					m_gui.GetGUIClap().Show();
					m_penlightModule.SetVisible( false );
					m_defaultCommand = BelvevexGUIPenlight.eCommand.CLAP;
					break;
				}
				default:
				{
					break;
				}
			}

			// A positive per-note speed applies; otherwise the speed returns to 1.
			if ( note.NoteDataStart.Speed > 0.0f )
			{
				m_penlightModule.SetCommandSpeed( note.NoteDataStart.Speed );
			}
			else
			{
				m_penlightModule.SetCommandSpeed( 1.0f );
			}

			// This is an ACTION note
			if ( note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION )
			{
				m_penlightModule.SetVisible( false );
				m_gui.GetGUIAction().SetAction( note.Penlight );
				m_gui.GetGUIAction().Show( );
			}
		}

		protected void NotePostprocess( CsyNote note )
		{
			// The speed is reset only when this note set one.
			if ( note.NoteDataStart.Speed > 0.0f )
			{
				m_penlightModule.SetCommandSpeed( 1.0f );
			}
			switch( note.NoteDataStart.PenlightCommand )
			{
				case BelvevexGUIPenlight.eCommand.ROTATE_END:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.TAP;
					m_penlightModule.Command( BelvevexGUIPenlight.eCommand.ROTATE_END, BelvevexPenlightModule.ePenlightGroup.ALL, false );
					break;
				}
				case BelvevexGUIPenlight.eCommand.MONKEY_END:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.TAP;
					m_penlightModule.Command( BelvevexGUIPenlight.eCommand.MONKEY_END, BelvevexPenlightModule.ePenlightGroup.ALL, false );
					break;
				}
				case BelvevexGUIPenlight.eCommand.SIDE_END:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.TAP;
					m_penlightModule.Command( BelvevexGUIPenlight.eCommand.SIDE_END, BelvevexPenlightModule.ePenlightGroup.ALL, false );
					break;
				}
				// The penlights are not shown here. The queued event waits for the clap animation
				// to finish first.
				case BelvevexGUIPenlight.eCommand.CLAP_END:
				{
					m_defaultCommand = BelvevexGUIPenlight.eCommand.TAP;
					m_actionQueue.EnqueueEvent( m_evtWaitClap );
					break;
				}
				default:
				{
					break;
				}
			}

			// Hide if last note is action
			if ( note.NoteType.SuperType == CsyNoteType.eSuperType.ACTION )
			{
				m_gui.GetGUIAction().Hide();
				m_penlightModule.SetVisible( true );
				m_penlightModule.Reset();
			}
		}

		protected void SetPenlightCount( int count )
		{
			m_penlightCount = count;
			
			// A count of 1 hides the RIGHT group. Any other count shows it and puts it into WAIT.
			if ( count == 1 )
			{
				m_penlightModule.SetVisible( BelvevexPenlightModule.ePenlightGroup.RIGHT, false );
			}
			else
			{
				m_penlightModule.SetVisible( BelvevexPenlightModule.ePenlightGroup.RIGHT, true );
				m_penlightModule.Command( 
					BelvevexGUIPenlight.eCommand.WAIT, 
					BelvevexPenlightModule.ePenlightGroup.RIGHT, 
					false 
				);
			}
		}

		protected void SetPenlightBackMode( int mode )
		{
			m_penlightBackMode = mode;
			
			// Mode 0 shows both back groups and turns user input off. Mode 1 only turns user input
			// on. Any other mode hides both back groups.
			switch ( mode )
			{
				case 0:
					m_penlightModule.SetVisible( BelvevexPenlightModule.ePenlightGroup.LEFT_GROUP, true );
					m_penlightModule.SetVisible( BelvevexPenlightModule.ePenlightGroup.RIGHT_GROUP, true );
					m_bPenlightUserInput = false;
					
					break;
				case 1:
					m_bPenlightUserInput = true;
					break;
				default:
					m_penlightModule.SetVisible( BelvevexPenlightModule.ePenlightGroup.LEFT_GROUP, false );
					m_penlightModule.SetVisible( BelvevexPenlightModule.ePenlightGroup.RIGHT_GROUP, false );
					break;
			}
		}
		
		/* START */
		protected override void StateStartRun()
		{
			base.StateStartRun();
			
			// Linear fade: 0.75 elapsed gives alpha 0.5. The value is not clamped here, and
			// StatePlayStart sets it to exactly 1.
			float value = m_currentState.TimeElapsed / PENLIGHT_FADE_IN_TIME ;
			m_penlightModule.SetAlpha( value );
		}
		
		/* PLAY */
		protected override void StatePlayStart()
		{
			base.StatePlayStart();
			m_penlightModule.SetAlpha( 1.0f );
		}
		
		protected override void StatePlayPadPress()
		{
			base.StatePlayPadPress();
		}

		protected override void StatePlayPadRelease()
		{
			base.StatePlayPadRelease();

			// Releases are ignored while paused.
			if ( !m_pause )
			{
				m_penlightModule.Command( BelvevexGUIPenlight.eCommand.RELEASE, BelvevexPenlightModule.ePenlightGroup.ALL, false );
			}
		}
		#endregion
		#region DEBUG
		protected override void DebugInput()
		{
			base.DebugInput();
			DebugInputPenlight();
		}
		
		/// <summary>
		/// Debug keys: 6 shakes, 7 and 8 show rotate actions, 9 enters a clap section, 0 claps and
		/// queues the clap-end wait, keypad 9 reapplies the color list, and keypad 8 randomizes
		/// colors.
		/// </summary>
		protected void DebugInputPenlight()
		{
			if ( Input.GetKeyDown( KeyCode.Alpha6 ) )
			{
				m_penlightModule.Command( BelvevexGUIPenlight.eCommand.SMALL_SHAKE_1SEC, BelvevexPenlightModule.ePenlightGroup.ALL, false );
			}
			if ( Input.GetKeyDown( KeyCode.Alpha7 ) )
			{
				m_gui.GetGUIAction().Show( BelvevexGUIPenlight.eCommand.ACTION_ROTATE_SLOW );
			}
			if ( Input.GetKeyDown( KeyCode.Alpha8 ) )
			{
				m_gui.GetGUIAction().Show( BelvevexGUIPenlight.eCommand.ACTION_ROTATE );
			}
			if ( Input.GetKeyDown( KeyCode.Alpha9 ) )
			{
				m_penlightModule.Command( BelvevexGUIPenlight.eCommand.YES_SIR_OUT, BelvevexPenlightModule.ePenlightGroup.ALL, false );
				m_gui.GetGUIClap().Show();
				m_penlightModule.SetVisible( false );
			}
	
			if ( Input.GetKeyDown( KeyCode.Alpha0 ) )
			{
				m_gui.GetGUIClap().Clap();
				m_actionQueue.EnqueueEvent( m_evtWaitClap );
			}	
			
			if ( Input.GetKeyDown( KeyCode.Keypad9 ) )
			{
				m_penlightModule.SetColorList( m_liveData.PenlightColorList );
			}

			if ( Input.GetKeyDown( KeyCode.Keypad8 ) )
			{
				m_penlightModule.RandomizeColors();
			}
		}
		#endregion

		/// <summary>
		/// Callback for m_evtWaitClap. It returns false while the clap animation is playing; after
		/// that it hides the clap GUI, shows the penlights and returns true.
		/// </summary>
		protected bool WaitClapEnd()
		{
			if ( m_gui.GetGUIClap().IsPlaying ) return false;
			m_gui.GetGUIClap().Hide();
			m_penlightModule.SetVisible( true );
			return true;
		}
	}
}
