using UnityEngine;
using System.Collections.Generic;


using solvario.penlight;

namespace solvario.penlight
{
/// <summary>
/// ペンライトGroup.
/// </summary>
public class BelvevexGUIPenlightGroup : MonoBehaviour
{
	#region variables

	[SerializeField]
	protected List<BelvevexGUIPenlight> m_penlight;

	/// <summary>
	/// ポーズ状態.
	/// </summary>
	protected bool m_bPaused;

	#endregion
	
	#region Methods

	public void Init()
	{

	}

	public void Reset()
	{
		// Each penlight stops its animations, hides them and restarts from frame 0 of WAIT.
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].Reset();
		}
	}

	public void Add( BelvevexGUIPenlight penlight )
	{
		m_penlight.Add( penlight );
	}

	/// <summary>
	/// ペンライトをポーズする
	/// </summary>
	/// <param name="pause">ポーズ状態.</param>
	public void SetPause( bool pause )
	{
		// Skips repeat calls with the same value, so each penlight only sees a real change; this
		// flag is separate from each penlight's own pause flag.
		if( pause == m_bPaused )	return;
		m_bPaused = pause;
		
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetPause( pause );
		}
	}

	/// <summary>
	/// アニメ再生停止.
	/// </summary>
	public void StopAll()
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].StopAll();
		}
	}

	/// <summary>
	/// 入力コマンド受付.
	/// </summary>
	/// <param name="command">供給コマンド.</param>
	/// <param name="noCancel">コマンド受付中のみreleaseで解除するか.</param>
	public void Command( BelvevexGUIPenlight.eCommand command, bool noCancel )
	{
		// The same command goes to every penlight in list order, and each applies its own
		// no-cancel rule, so members may react differently.
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].Command( command, noCancel );
		}
	}

	public void Command( int commandId, bool noCancel )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].Command( commandId, noCancel );
		}
	}

	/// <summary>
	/// コマンドのアニメを読み込む.
	/// </summary>
	/// <param name="command">コマンド.</param>
	public void LoadCommandResource( BelvevexGUIPenlight.eCommand command )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].LoadCommandResource( command );
		}
	}

	public void LoadCommandResource( int commandId )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].LoadCommandResource( commandId );
		}
	}

	/// <summary>
	/// 表示切替.
	/// </summary>
	/// <param name="visible">表示する.</param>
	public void SetVisible( bool visible )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetVisible( visible );
		}
	}

	/// <summary>
	/// 色変更.
	/// </summary>
	/// <param name="color">色.</param>
	public void SetColor( Color color )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetColor( color );
		}
	}

	/// <summary>
	/// 色をリストからランダムに選んで変更.
	/// </summary>
	/// <param name="colors">色のリスト.</param>
	public void SetColorRandom( IList<Color> colors )
	{
		// Each penlight draws its own colour, so members of one group may differ.
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetColor( colors[ BelvevexRandom.Int( 0, colors.Count - 1 ) ] );
		}
	}

	/// <summary>
	/// 透明度設定.
	/// </summary>
	/// <param name="alpha">アルファ値.</param>
	public void SetAlpha( float alpha )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetAlpha( alpha );
		}
	}

	/// <summary>
	/// タイムスケール設定
	/// 指定ステートにて.
	/// </summary>
	/// <param name="state">ペンライトステート.</param>
	/// <param name="scale">The scale.</param>
	public void SetTimeScale( BelvevexGUIPenlight.eState state, float scale )
	{
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetTimeScale( state, scale );
		}
	}

	/// <summary>
	/// タイムスケールの設定.
	/// </summary>
	/// <param name="scale">The scale.</param>
	public void SetTimeScale( float scale )
	{
		// Each penlight ignores a scale equal to its current one.
		for( int i = 0; i < m_penlight.Count; ++i ) {
			m_penlight[ i ].SetTimeScale( scale );
		}
	}

	#endregion
}
}
