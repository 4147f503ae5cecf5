/*
 * Drives a bar from a value and a maximum. Update divides the value by the maximum and moves a
 * displayed fraction toward the result, at m_smoothSpeed per second when smoothing is on in play
 * mode and at once otherwise. When the two differed, it applies the displayed fraction by scaling
 * the target's transform or by setting a quad repeater's tiling along the chosen axis. It can also
 * tint the sprite and text between two colors, blending either RGB or hue, and it writes the text
 * as the rounded value over the rounded maximum. ExecuteInEditMode runs the same update in the
 * editor, where smoothing is skipped.
 */
using UnityEngine;

// Component used to easily control a horizontal or vertical gauge
// 

namespace prironor.ui {
	[ExecuteInEditMode]
	public class BelvevexUIGauge : MonoBehaviour {
		public enum eOrientation {
			HORIZONTAL,
			VERTICAL
		}
		public enum eResizeMode {
			SCALE,
			UV
		}

		public enum eColorLerp {
			NONE,
			SIMPLE,
			HUE,
		}
		
		public enum eAnchor {
			LEFT,
			RIGHT,
			BOTTOM,
			TOP
		}

		// -- Serialized data
		[SerializeField]
		protected GameObject		m_scaleTarget;
		[SerializeField]
		protected BelvevexUIElementBase	m_uiSprite;
		[SerializeField]
		protected BelvevexUIText			m_uiText;
		
		[SerializeField]
		protected float				m_smoothSpeed		= 0.1f;
		[SerializeField]
		protected float				m_maxValue			= 0;
		[SerializeField]
		protected bool				m_smoothing			= false;
		
		[SerializeField]
		protected Color				m_colorMin			= Color.white;
		[SerializeField]
		protected Color				m_colorMax			= Color.white;
		
		[SerializeField]
		protected eOrientation		m_orientation		= eOrientation.HORIZONTAL;
		[SerializeField]
		protected eResizeMode		m_resizeMode		= eResizeMode.SCALE;
		
		[SerializeField]
		protected eAnchor			m_anchor			= eAnchor.LEFT;
		
		[SerializeField]
		protected eColorLerp		m_colorInterpolation= eColorLerp.NONE;
		

		[SerializeField]
		protected float				m_value				= 0;
		[SerializeField]
		protected float				m_normalizedValue	= 0;
		[SerializeField]
		protected float				m_scaleFactor		= 1;

		// -
		// -- Private/protected members
#region
		protected BelvevexQuadRepeater	m_repeater;
		
		protected float				m_dispValue;
		protected float				m_saturation;
		protected float				m_hue;
		protected float				m_hueMin;
		protected float				m_hueMax;
		protected float				m_sat;
		protected float				m_cVal;
		
		protected Color				m_currentColor;
		
		#endregion		
		// -
		public eColorLerp ColorLerp {
			get { return m_colorInterpolation; }
			set { m_colorInterpolation = value; }
		}

		//------------------------------------------------------------------------------
		//- Private Methods
		#region
		public void Awake() {
			Init();
		}
		
		/// <summary>
		/// Caches the repeater and the hues of both end colors. Saturation and value are kept from
		/// the max color, because the second conversion overwrites them, and hue blending uses them
		/// across the whole range. It then shows the current fraction with no animation.
		/// </summary>
		public void Init() {
			if( m_scaleTarget != null ) {
				m_repeater		= m_scaleTarget.GetComponent<BelvevexQuadRepeater>();
			}
			
			BelvevexMath.RGBToHSV(m_colorMin,ref m_hueMin,ref m_sat,ref m_cVal);
			BelvevexMath.RGBToHSV(m_colorMax,ref m_hueMax,ref m_sat,ref m_cVal);
			
			
			
			m_dispValue			= m_normalizedValue;
			SetDispVal(m_normalizedValue);
		}
		
		public void CalcBaseUVs() {
			
		}
		#endregion

		//------------------------------------------------------------------------------
		//- Public Methods

		public void Reset() {
			SetDisplayValue(0);
		}
		
		public void Update() {
			// Normalize value
			m_normalizedValue			= m_value/m_maxValue;
			
			float valDelta				= m_normalizedValue-m_dispValue;
			if( m_smoothing && Application.isPlaying ) {
				// With m_smoothSpeed at 0.1 and a 0.02 s frame the step is 0.002, so a gap of 0.5
				// takes 250 frames, or five seconds, while any gap smaller than one step snaps
				// straight to the target.
				float change			= Time.deltaTime*m_smoothSpeed;
				if( change >= Mathf.Abs(valDelta) ) {
					m_dispValue			= m_normalizedValue;
				} else {
					
					m_dispValue			+= change*Mathf.Sign(valDelta);
				}
			} else {
				m_dispValue				= m_normalizedValue;
			}
			
			// Uses the gap measured before this frame's step, so a settled gauge skips the display
			// work.
			if( valDelta != 0 ) {
				SetDispVal(m_dispValue);
			}
		}
		
		
		// Control display
		public void SetValue(float val) {
			m_value						= val;
			m_normalizedValue			= val/m_maxValue;
		}
		
		/// <summary>
		/// Sets the target and jumps the display straight to it, so there is no smoothing.
		/// </summary>
		public void SetDisplayValue(float val) {
			SetValue(val);
			
			m_dispValue					= m_normalizedValue;
			SetDispVal(m_dispValue);
		}
		
		/// <summary>
		/// Takes a fraction of the maximum, for example 0.5 with maximum 40 stores a value of 20.
		/// </summary>
		public void SetNormalizedValue(float val) {
			m_normalizedValue			= val;
			m_value						= val*m_maxValue;
		}
		
		public void SetNormalizedDisplayValue(float val) {
			SetNormalizedValue(val);
			
			m_dispValue					= m_normalizedValue;
			SetDispVal(m_dispValue);
		}


		
		// -
		public void SetMaxValue(float val) {
			m_maxValue 					= val;
		}
		
		
		
		// -
		public float GetValue() {
			return m_normalizedValue*m_maxValue;
		}
		
		public float GetNormalizedValue() {
			return m_normalizedValue;
		}
		
		public float GetDisplayValue() {
			return m_dispValue;
		}
		
		/// <summary>
		/// Positive while the bar is still rising toward its target and negative while it is
		/// falling.
		/// </summary>
		public float GetDisplayValueDelta() {
			return m_normalizedValue-m_dispValue;
		}
		
		
		public void SetColor(Color color) {
			if( m_uiSprite ) {
				m_uiSprite.SetColor(color);
			}
		}
		
		public void SetSmoothing(bool smoothing) {
			m_smoothing				= smoothing;
		}
		
		/// <summary>
		/// The val argument sizes the bar, while color and text read m_dispValue. Every caller
		/// passes m_dispValue or the value just stored in it.
		/// </summary>
		protected void SetDispVal(float val) {
			if(m_scaleTarget != null ) {
				if( m_resizeMode == eResizeMode.SCALE ) {
					Vector3 scale		= m_scaleTarget.transform.localScale;
					if( m_orientation == eOrientation.HORIZONTAL ) {
						// For example, m_scaleFactor 2 and a fraction of 0.25 give an x scale of
						// 0.5, and the other axes keep their current scale.
						scale.x				= val*m_scaleFactor;
					} else if(m_orientation == eOrientation.VERTICAL ) {
						scale.y				= val*m_scaleFactor;
					}
					
					m_scaleTarget.transform.localScale	= scale;
				} else if( m_resizeMode == eResizeMode.UV && m_repeater != null ) {
					if( m_orientation ==eOrientation.HORIZONTAL) {
						m_repeater.SetTilingX(val*m_scaleFactor);
					} else if( m_orientation == eOrientation.VERTICAL ) {
						m_repeater.SetTilingY(val*m_scaleFactor);
					}
				} else {
					// Reached in UV mode when there is no repeater; it looks one up, so tiling
					// starts on a later call once the component exists.
					m_repeater		= m_scaleTarget.GetComponent<BelvevexQuadRepeater>();
				}
			}

			if( m_colorInterpolation == eColorLerp.HUE ) {
				// Hue and alpha are blended separately by the displayed fraction, and the color is
				// rebuilt with the cached saturation and value.
				float hue				= Mathf.Lerp(m_hueMin,m_hueMax,m_dispValue);
				m_hue					= hue;
				Color col				= Color.white;
				float alpha				= Mathf.Lerp(m_colorMin.a,m_colorMax.a,m_dispValue);
				
				col						= BelvevexMath.HSVToRGB(ref hue,ref m_sat,ref m_cVal);
				col.a					= alpha;
				if(m_uiSprite != null ) {
					m_uiSprite.SetColor(col);
				}
				m_currentColor = col;

				if(m_uiText != null ) {
					m_uiText.Color = m_currentColor;
				}
			}
			else if( m_colorInterpolation == eColorLerp.SIMPLE ) {
				Color idCol				= Color.Lerp(m_colorMin,m_colorMax,m_dispValue);
				if( m_uiSprite ) {
					m_uiSprite.SetColor(idCol);
				}
				m_currentColor	= idCol;

				if(m_uiText != null ) {
					m_uiText.Color = m_currentColor;
				}
			}

			if(m_uiText != null) {
				// For example, a fraction of 0.5 with maximum 30 shows "15/30".
				m_uiText.Text = Mathf.RoundToInt(m_dispValue*m_maxValue).ToString()+"/"+Mathf.RoundToInt(m_maxValue).ToString();
			}
		}
	}
}
