/*
 * Keeps a six-entry colour table that is built in Start, or on demand if a ColorChange call comes
 * first. Each colour is written to the sprite renderer when one is assigned, otherwise to the mesh
 * material. SetColor and SetColorNotAlpha take a caller's colour and skip the table, and
 * SetColorNotAlpha keeps the target's current alpha.
 */
using UnityEngine;

/// <summary>
/// Tints a SpriteRenderer, or the mesh material when no sprite is set, with six fixed colours
/// indexed by eTortezaColorChange.
/// </summary>
public class TortezaSpriteColorChange : MonoBehaviour {

	/// <summary>
	/// Table size matching the six colours filled in Init.
	/// </summary>
	private const int		C_COLOR_NUM = 6;
	public SpriteRenderer		m_sprite;
	public MeshRenderer			m_tex;
	/// <summary>
	/// Null until Init runs; the ColorChange overloads test for null to build it on demand.
	/// </summary>
	private Color[]				m_col;
	// Use this for initialization
	void Start () {
		Init();
	}
	
	private void Init()
	{
		// eTortezaColorChange values used below must lie in 0 to C_COLOR_NUM - 1.
		m_col   = new Color[C_COLOR_NUM];
		
		for(int i = 0; i < C_COLOR_NUM; ++i)
		{
			// Each entry starts as default Color (all channels 0) before the six named entries are
			// filled.
			m_col[i] = new Color();
		}
		
		// Channels are written as byte/255 to land in Unity's 0 to 1 range, e.g. 45/255 is about
		// 0.176.
		m_col[(int)(eTortezaColorChange.red)      ].r = 255.0f/255.0f;
		m_col[(int)(eTortezaColorChange.red)      ].g =  45.0f/255.0f;
		m_col[(int)(eTortezaColorChange.red)      ].b =  45.0f/255.0f;
		m_col[(int)(eTortezaColorChange.red)      ].a 		= 1;
		
		m_col[(int)(eTortezaColorChange.blue)     ].r =  25.0f/255.0f;
		m_col[(int)(eTortezaColorChange.blue)     ].g =  90.0f/255.0f;
		m_col[(int)(eTortezaColorChange.blue)     ].b = 255.0f/255.0f;
		m_col[(int)(eTortezaColorChange.blue)     ].a 		= 1;
		
		m_col[(int)(eTortezaColorChange.pink)     ].r = 255.0f/255.0f;
		m_col[(int)(eTortezaColorChange.pink)     ].g =  70.0f/255.0f;
		m_col[(int)(eTortezaColorChange.pink)     ].b = 160.0f/255.0f;
		m_col[(int)(eTortezaColorChange.pink)     ].a 		= 1;
		
		m_col[(int)(eTortezaColorChange.purple)   ].r = 135.0f/255.0f;
		m_col[(int)(eTortezaColorChange.purple)   ].g =  25.0f/255.0f;
		m_col[(int)(eTortezaColorChange.purple)   ].b = 255.0f/255.0f;
		m_col[(int)(eTortezaColorChange.purple)   ].a 		= 1;
		
		m_col[(int)(eTortezaColorChange.green)    ].r =   0.0f/255.0f;
		m_col[(int)(eTortezaColorChange.green)    ].g = 210.0f/255.0f;
		m_col[(int)(eTortezaColorChange.green)    ].b =  10.0f/255.0f;
		m_col[(int)(eTortezaColorChange.green)    ].a 		= 1;
		
		m_col[(int)(eTortezaColorChange.yellow)   ].r = 255.0f/255.0f;
		m_col[(int)(eTortezaColorChange.yellow)   ].g = 200.0f/255.0f;
		m_col[(int)(eTortezaColorChange.yellow)   ].b =   0.0f/255.0f;
		m_col[(int)(eTortezaColorChange.yellow)   ].a 		= 1;
	}
	
	/// <summary>
	/// 決まった色に変える
	/// </summary>
	/// <param name="no"></param>
	public void ColorChange(eTortezaColorChange no)
	{
		// Covers calls made before Start has run, such as in the same frame the object is created.
		if(m_col == null)
		{
			Init();
		}
		
		if(m_sprite != null)
		{
			// The sprite renderer takes precedence; m_tex is used only when m_sprite is null, so
			// it must be assigned in that case.
			m_sprite.color = m_col[(int)no];
		}
		else
		{
			// Reading Renderer.material gives this renderer its own material instance, so other
			// objects sharing the material keep their colour.
			m_tex.material.color = m_col[(int)no];
		}
	}
	
	/// <summary>
	/// 決まった色に変える
	/// </summary>
	/// <param name="no"></param>
	public void ColorChange(int no)
	{
		// Integer overload for callers holding a raw index, which must lie from 0 to 5.
		if(m_col == null)
		{
			Init();
		}
		
		if(m_sprite != null)
		{
			m_sprite.color = m_col[no];
		}
		else
		{
			m_tex.material.color = m_col[no];
		}
	}
	
	/// <summary>
	/// セットします。
	/// </summary>
	/// <param name="col"></param>
	public void SetColor(Color col)
	{
		// No table lookup, so this works before Init.
		if(m_sprite != null)
		{
			m_sprite.color = col;
		}
		else
		{
			m_tex.material.color = col;
		}
	}

	/// <summary>
	/// アルファ以外をセットします。
	/// </summary>
	/// <param name="col"></param>
	public void SetColorNotAlpha(Color col)
	{
		if(m_sprite != null)
		{
			// The target's alpha is copied into col first, e.g. a current alpha of 0.5 stays 0.5
			// whatever col.a was, so fades are not undone.
			col.a = m_sprite.color.a;
			m_sprite.color = col;
		}
		else
		{
			col.a = m_tex.material.color.a;
			m_tex.material.color = col;
		}
	}
}
