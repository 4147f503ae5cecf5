/*
 * Button that plays either an idle animation (m_ae[0]) or a "new" animation (m_ae[3]), depending
 * on whether there are presents, and swaps its box sprite to match. ChangeWaitAnim restarts an
 * animation only when the state flips, so it can be called repeatedly.
 */
using UnityEngine;

public class PelsanexHomeNewBtn : CguiBtnBase {

	public	TortezaSpriteChangeList	m_sp_list;

	private bool m_newFlg;

	public 
	override void Open()
	{
		base.Open();
		if( m_newFlg == false )
		{
			PlayWaitAnim();
		}
		else
		{
			PlayNewAnim();
		}
	}

	public
	void setNewAnimFlg(bool newFlg)
	{	
		m_newFlg = newFlg;
	}
	
	
	// 見た目を変更する
	public 
	void BoxSpriteChange( int memberId, int presentNum )
	{
		// The animation is updated even when m_sp_list is not assigned.
		ChangeWaitAnim( presentNum );
		
		if( m_sp_list == null )
		{
			return;
		}
		if( presentNum <= 0 )
		{
			// プレゼントボックス	//emptyの部分
			m_sp_list.m_sprite_change_list[ 0 ].SetSprite( memberId ); 
			
		}else{
			// 有り			
			int spId = memberId + 6;	//spriteの登録順を考慮して、6足しておく
			
			// The offset index is accepted only for memberId 0 to 5, giving 6 to 11; for example
			// memberId 2 uses sprite 8. The empty-box branch above passes memberId unchecked.
			if( spId < 6 || spId >= 12 )
			{
				return;
			}
			
			m_sp_list.m_sprite_change_list[ 0 ].SetSprite( spId );

		}
	}
	
	// 数によってアニメを変更する
	public void ChangeWaitAnim( int num )
	{
		bool oldFlg = m_newFlg;
		
		if( num <= 0 )
		{
			m_newFlg = false;
			// The animation is restarted only when the state changes, so a running one is not
			// reset on every call.
			if( m_newFlg != oldFlg )
			{
				PlayWaitAnim();
			}
		}else{
			m_newFlg = true;								
			if( m_newFlg != oldFlg )
			{
				// ランダム移動なしのに変更
				PlayNewAnim();
			}
		}		
	}	

	void PlayNewAnim()
	{
		// ランダム移動なしのに変更
		for (int i=0;i<m_ae.Length;i++)
		{
			m_ae[i].Stop();
		}	
		m_ae[ 3 ].Play();	// New_Idle
	}
	
	void PlayWaitAnim()
	{
		// ランダム移動あり
		for (int i=0;i<m_ae.Length;i++)
		{
			m_ae[i].Stop();
		}	
		m_ae[ 0 ].Play();	// Free
	}
}
