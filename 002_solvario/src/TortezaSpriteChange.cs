using UnityEngine;

/// <summary>
/// Swaps the renderer's sprite by index into m_sprite_tbl.
/// </summary>
public class TortezaSpriteChange : MonoBehaviour {
	/// <summary>
	/// 画像番号 (eSPID_nn is entry nn-1 of m_sprite_tbl)
	/// </summary>
	public enum eSPID {
		eSPID_01 = 0,
		eSPID_14 = 13,
	}

	/// <summary>
	/// 差し替えようの画像
	/// </summary>
	public Sprite[]				m_sprite_tbl;
	public SpriteRenderer		m_sprite_render;
	
	/// <summary>
	/// 画像のセット
	/// </summary>
	/// <param name="no"></param>
	public void SetSprite(int no)
	{
		// Out-of-range indexes only log the table and the bad index, leaving the sprite and
		// visibility unchanged.
		if(m_sprite_tbl.Length > no && no >= 0)
		{
			m_sprite_render.sprite = m_sprite_tbl[no];
			SetVisible(true);
		}
		else
		{
			for(int i = 0;i < m_sprite_tbl.Length; ++i)
			{
				Debug.Log("sprite : " + i + " : " + m_sprite_tbl[i].name);
			}
			Debug.Log("Error! SetSprite no over!!! len = " + m_sprite_tbl.Length + "  no = " + no);
		}
	}
	
	/// <summary>
	/// 表示、非表示
	/// </summary>
	public void SetVisible(bool flg)
	{
		 m_sprite_render.enabled = flg;
	}
	
	/// <summary>
	/// スプライトデータのセット
	/// </summary>
	public void SetSpriteData(Sprite sp, int no)
	{
		// Replaces a table entry without bounds check and without changing what is shown.
		m_sprite_tbl[no] = sp;
	}

	/// <summary>
	/// 画像のセット
	/// </summary>
	/// <param name="sp"></param>
	public void SetSpriteDataDirect(Sprite sp)
	{
		m_sprite_render.sprite = sp;
		SetVisible(true);
	}
}
