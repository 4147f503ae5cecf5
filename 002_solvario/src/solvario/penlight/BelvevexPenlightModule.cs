using UnityEngine;
using System.Collections.Generic;

using solvario.penlight;

namespace solvario.penlight
{
/// <summary>
/// ライブのペンライト一式.
/// The player's two glow-sticks (LEFT holds the leader colour, RIGHT the second stick) and the
/// crowd behind them (LEFT_GROUP, RIGHT_GROUP), each a BelvevexGUIPenlightGroup, driven
/// together or by group.
/// </summary>
public class BelvevexPenlightModule : MonoBehaviour
{
	#region define

	public enum ePenlightGroup
	{
		ALL,
		LEFT,			/// 手前左（リーダー色）
		RIGHT,			/// 手前右
		LEFT_GROUP,		/// 後方左
		RIGHT_GROUP,	/// 後方右
	}

	/// <summary>
	/// Commands the live player always loads, whatever the song uses.
	/// </summary>
	protected static readonly BelvevexGUIPenlight.eCommand[] s_defaultCommands = new BelvevexGUIPenlight.eCommand[] {
		BelvevexGUIPenlight.eCommand.WAIT,
		BelvevexGUIPenlight.eCommand.TAP,
		BelvevexGUIPenlight.eCommand.JUMP,
	};

	#endregion

	#region variables

	/// <summary>
	/// ペンライトGroup. Index is the ePenlightGroup value - 1: LEFT, RIGHT, LEFT_GROUP,
	/// RIGHT_GROUP.
	/// </summary>
	[SerializeField]
	protected BelvevexGUIPenlightGroup[] m_group;

	#endregion

	#region static Methods

	/// <summary>
	/// Asset bundle names the glow-sticks need for this song: the Resource_* names of every
	/// state of the default commands and of the commands on the song's notes. Action notes are
	/// left out, they come from GetActionAssetList. Null when there is no song.
	/// </summary>
	public static List<string> GetAssetList( CsySongData songData )
	{
		if( songData == null ) {
			return null;
		}

		List<int> commandIds = new List<int>();
		for( int i = 0; i < s_defaultCommands.Length; ++i ) {
			CsyPenlightCommand penCmd = CsyPenlightCommand.GetPenlightCommand( s_defaultCommands[ i ] );
			if( penCmd != null && !commandIds.Contains( penCmd.ID ) ) {
				commandIds.Add( penCmd.ID );
			}
		}
		for( int i = 0; i < songData.NoteData.Count; ++i ) {
			CsyNoteData noteData = songData.NoteData[ i ];
			if( noteData.Penlight <= 0 || commandIds.Contains( noteData.Penlight ) ) {
				continue;
			}
			if( CsyNoteType.GetType( noteData.Type ).SuperType == CsyNoteType.eSuperType.ACTION ) {
				continue;
			}
			commandIds.Add( noteData.Penlight );
		}

		List<string> listAsset = new List<string>();
		for( int i = 0; i < commandIds.Count; ++i ) {
			CsyPenlightCommand penCmd = CsyPenlightCommand.GetPenlightCommand( commandIds[ i ] );
			if( penCmd == null ) {
				continue;
			}
			List<string> resources = GetCommandResources( penCmd );
			for( int j = 0; j < resources.Count; ++j ) {
				if( !listAsset.Contains( resources[ j ] ) ) {
					listAsset.Add( resources[ j ] );
				}
			}
		}
		return listAsset;
	}

	/// <summary>
	/// Asset bundles of the action notes' poses, each paired with the command id it is shown
	/// under (CsyGUIAction state id). The two lists have the same length.
	/// </summary>
	public static void GetActionAssetList( CsySongData songData, out List<string> listAssetName, out List<int> listActionId )
	{
		listAssetName = new List<string>();
		listActionId = new List<int>();
		if( songData == null ) {
			return;
		}

		for( int i = 0; i < songData.NoteData.Count; ++i ) {
			CsyNoteData noteData = songData.NoteData[ i ];
			if( noteData.Penlight <= 0 || listActionId.Contains( noteData.Penlight ) ) {
				continue;
			}
			if( CsyNoteType.GetType( noteData.Type ).SuperType != CsyNoteType.eSuperType.ACTION ) {
				continue;
			}
			CsyPenlightCommand penCmd = CsyPenlightCommand.GetPenlightCommand( noteData.Penlight );
			if( penCmd == null ) {
				continue;
			}
			List<string> resources = GetCommandResources( penCmd );
			for( int j = 0; j < resources.Count; ++j ) {
				listAssetName.Add( resources[ j ] );
				listActionId.Add( penCmd.ID );
			}
		}
	}

	/// <summary>
	/// Non-empty Resource_* names of the command's states, in column order, each once.
	/// </summary>
	protected static List<string> GetCommandResources( CsyPenlightCommand penCmd )
	{
		List<string> resources = new List<string>();
		for( int i = 0; i < penCmd.StateId.Length; ++i ) {
			if( penCmd.StateId[ i ] <= 0 ) {
				continue;
			}
			CsyPenlightStateAnim anim = CsyPenlightStateAnim.GetPenlightStateAnim( penCmd.StateId[ i ] );
			if( anim == null ) {
				continue;
			}
			for( int j = 0; j < anim.Resource.Length; ++j ) {
				string resource = anim.Resource[ j ];
				if( resource == null || resource == string.Empty || resources.Contains( resource ) ) {
					continue;
				}
				resources.Add( resource );
			}
		}
		return resources;
	}

	#endregion

	#region Methods

	/// <summary>
	/// 入力コマンド受付.
	/// </summary>
	public void Command( BelvevexGUIPenlight.eCommand command, ePenlightGroup group, bool noCancel )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			if( IsInGroup( i, group ) ) {
				m_group[ i ].Command( command, noCancel );
			}
		}
	}

	/// <summary>
	/// A table row with a named command goes through that command; a row without one is sent
	/// by its id.
	/// </summary>
	public void Command( CsyPenlightCommand command, ePenlightGroup group, bool noCancel )
	{
		if( command.Command != BelvevexGUIPenlight.eCommand.NONE ) {
			Command( command.Command, group, noCancel );
			return;
		}
		for( int i = 0; i < m_group.Length; ++i ) {
			if( IsInGroup( i, group ) ) {
				m_group[ i ].Command( command.ID, noCancel );
			}
		}
	}

	/// <summary>
	/// コマンドのアニメを全ペンライトに読み込む.
	/// </summary>
	public void LoadCommandResource( BelvevexGUIPenlight.eCommand command )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].LoadCommandResource( command );
		}
	}

	public void LoadCommandResource( int commandId )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].LoadCommandResource( commandId );
		}
	}

	public void Reset()
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].Reset();
		}
	}

	public void SetPause( bool pause )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].SetPause( pause );
		}
	}

	/// <summary>
	/// 色変更.
	/// </summary>
	public void SetColor( ePenlightGroup group, Color color )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			if( IsInGroup( i, group ) ) {
				m_group[ i ].SetColor( color );
			}
		}
	}

	/// <summary>
	/// Colours every glow-stick but the leader's (LEFT) from the list, a random pick each. A
	/// null or empty list leaves the colours as they are.
	/// </summary>
	public void SetColorList( List<Color> colorList )
	{
		if( colorList == null || colorList.Count == 0 ) {
			return;
		}
		for( int i = 0; i < m_group.Length; ++i ) {
			if( !IsInGroup( i, ePenlightGroup.LEFT ) ) {
				m_group[ i ].SetColorRandom( colorList );
			}
		}
	}

	/// <summary>
	/// Gives every glow-stick but the leader's (LEFT) a random default penlight colour.
	/// </summary>
	public void RandomizeColors()
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			if( !IsInGroup( i, ePenlightGroup.LEFT ) ) {
				m_group[ i ].SetColorRandom( CsySolvario.sPenlightDefaultColor );
			}
		}
	}

	/// <summary>
	/// 透明度設定.
	/// </summary>
	public void SetAlpha( float alpha )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].SetAlpha( alpha );
		}
	}

	/// <summary>
	/// 表示切替.
	/// </summary>
	public void SetVisible( bool visible )
	{
		SetVisible( ePenlightGroup.ALL, visible );
	}

	public void SetVisible( ePenlightGroup group, bool visible )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			if( IsInGroup( i, group ) ) {
				m_group[ i ].SetVisible( visible );
			}
		}
	}

	/// <summary>
	/// タイムスケール設定（指定ステート）.
	/// </summary>
	public void SetTimeScale( BelvevexGUIPenlight.eState state, float scale )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].SetTimeScale( state, scale );
		}
	}

	/// <summary>
	/// コマンドの再生速度.
	/// </summary>
	public void SetCommandSpeed( float speed )
	{
		for( int i = 0; i < m_group.Length; ++i ) {
			m_group[ i ].SetTimeScale( speed );
		}
	}

	/// <summary>
	/// ALL takes every group; any other value takes the one group at index value - 1.
	/// </summary>
	protected bool IsInGroup( int idx, ePenlightGroup group )
	{
		return ( group == ePenlightGroup.ALL || (int)group - 1 == idx );
	}

	#endregion
}
}
