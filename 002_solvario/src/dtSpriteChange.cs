using UnityEngine;

public class dtSpriteChange : MonoBehaviour
{
	/** 画像のテーブル */
	public Sprite[] m_sprite_tbl;
	/** スプライトレンダラー */
	public SpriteRenderer m_sprite_render;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/** スプライトの切り替え */
	public void SetSprite(int no)
	{
		// An index past the table end is logged and ignored, leaving the sprite and visibility
		// unchanged. A successful set also makes the sprite visible.
		if(m_sprite_tbl.Length > no){
			m_sprite_render.sprite = m_sprite_tbl[no];
			SetVisible(true);
		}else{
			Debug.Log("Error! SetSprite no over!!! len = " + m_sprite_tbl.Length + "  no = " + no);
		}
	}

	/** サブ画面を描画するか？ */
	public void SetVisible(bool flg)
	{
		m_sprite_render.enabled = flg;
	}
}
