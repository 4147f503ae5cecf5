/*
 * Places a masked background quad either at the top (y 512, top anchors) or at the bottom (y -512,
 * bottom anchors). SetTiling sets how much of it shows. SetMode and SetTiling call Init when
 * needed, so they work even before Start.
 */
using UnityEngine;

public class TortezaMaskCommonBG : MonoBehaviour
{
	public GameObject m_obj;
	public Vector2 m_base_size;

	prironor.ui.BelvevexQuadRepeater m_quad;
	/// <summary>
	/// The clamped value from SetTiling. SetMode reuses it.
	/// </summary>
	float m_tiling;
	RectTransform m_obj_rect;

	// Use this for initialization
	void Start ()
	{
		Init();
	}

	void Init()
	{
		m_quad = m_obj.GetComponent< prironor.ui.BelvevexQuadRepeater >();
		m_obj_rect = m_obj.GetComponent< RectTransform >();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetMode( bool up )
	{
		if( m_quad == null )
		{
			Init();
		}

		if( up == false )
		{
			m_quad.AnchorMesh = prironor.ui.BelvevexQuadRepeater.eAnchor.BOTTOM;
			m_quad.AnchorTexture = prironor.ui.BelvevexQuadRepeater.eAnchor.BOTTOM;

			Vector3 pos = m_obj.transform.localPosition;
			pos.y = -512.0f;
			m_obj.transform.localPosition = pos;
		}
		else
		{
			m_quad.AnchorMesh = prironor.ui.BelvevexQuadRepeater.eAnchor.TOP;
			m_quad.AnchorTexture = prironor.ui.BelvevexQuadRepeater.eAnchor.TOP;

			Vector3 pos = m_obj.transform.localPosition;
			pos.y = 512.0f;
			m_obj.transform.localPosition = pos;
		}

		// Reapplies the tiling after the anchors change.
		SetTiling( m_tiling );
	}

	public void SetTiling( float y )
	{
		if( y > 1.0f )
		{
			m_tiling = 1.0f;
		}
		else if( y < 0.0f )
		{
			m_tiling = 0.0f;
		}
		else
		{
			m_tiling = y;
		}

		if( m_quad == null )
		{
			Init();
		}

		m_quad.SetTilingY( m_tiling );

		if( m_obj_rect != null )
		{
			Vector2 size = m_obj_rect.sizeDelta;
			// Height is twice the base height times the tiling. Base 512 at tiling 0.5 gives 512.
			size.y = (float)( m_base_size.y * m_tiling * 2.0f );
			m_obj_rect.sizeDelta = size;
		}
	}
}
