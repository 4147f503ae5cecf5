/*
 * Shows and hides a UI element by playing animation controllers held in m_ae, using a small state
 * machine in Run. Open plays the open set and enters open; that becomes idle once every
 * non-looping open animation has stopped. Close plays the close set and enters close; once those
 * stop, Run deactivates the object and returns to non. Position and color changes are kept as
 * dirty bits and applied only when the owner calls UpdateTransform or UpdateColor. Pause, Open and
 * the master and disable color setters also reach the m_child elements.
 */
using UnityEngine;
using mt;
using prironor.ae;

public class CguiBase : MonoBehaviour
{
	//transform
	enum eTransform
	{
		pos = (1 << 0),
	}
	private Vector3 m_pos;
	/// <summary>
	/// Bit flags of pending transform changes: SetPosition raises eTransform.pos, and
	/// UpdateTransform clears it after writing localPosition.
	/// </summary>
	private int m_transform;
	
	//color
	enum eColor
	{
		color = (1 << 0),
	}
	/// <summary>
	/// Bit flag of a pending color refresh, raised by the color setters and by Begin, and cleared
	/// at the end of UpdateColor.
	/// </summary>
	private int m_color;
	private Color m_masterColor;
	private Color m_disableColor;
	/// <summary>
	/// When false, UpdateColor multiplies the master color by m_disableColor; Init starts it false,
	/// so renderers stay tinted until SetColorEnableFlg(true) is called.
	/// </summary>
	private bool m_colorEnableFlg;
	
	//ae
	[SerializeField]
	protected BelvevexAEController[] m_ae;
	/// <summary>
	/// Indices into m_ae; Init copies the controllers they point at into m_openAe, so every entry
	/// must be inside m_ae's bounds by Awake.
	/// </summary>
	[SerializeField]
	private int[] m_openIdx;
	[SerializeField]
	private int[] m_closeIdx;
	/// <summary>
	/// Used only when non-empty; Close then indexes it by each close position, so it needs at least
	/// as many entries as m_closeIdx.
	/// </summary>
	[SerializeField]
	private bool[] m_reverse;

    [SerializeField]
    private int[] m_openSndIdx;
    [SerializeField]
    private int[] m_closeSndIdx;

    [SerializeField]
    private CguiBase[] m_child;

    [SerializeField]
    private SpriteRenderer[] m_colorChangeRenderer;

	/// <summary>
	/// Resolved once in Init from the index arrays, so later calls to InitAeArray, SetAe, SetOpen
	/// or SetClose do not change them. Each stays null when its index array is empty.
	/// </summary>
	private BelvevexAEController[] m_openAe;
	private BelvevexAEController[] m_closeAe;

	//other
	private eGuiState m_state;
	public eGuiState state { get{ return m_state; } }

	/// <summary>
	/// While true, Update and LateUpdate skip Run and LateRun, so open and close transitions wait.
	/// </summary>
	private bool _pause;

	//--------------------------------------------------------------//
	//Unity Function

	//awake---------------------------//
	void Awake()
	{
		Init();
	}
	//start---------------------------//
	void Start()
	{
		Begin();
	}
	
	//update---------------------------//
	void Update()
	{
		if(!_pause)
			Run();
	}
	
	void LateUpdate()
	{
		if(!_pause)
			LateRun();
	}
	
	//--------------------------------------------------------------//
	//Public Function


	//play_ae---------------------------//
	public void PlayAe(int no, bool rev = false)
	{
		// Stops every controller so only the one at index no runs; m_state is left as it was, so
		// Run's transitions are not driven by this.
		gameObject.SetActive(true);
		
		for(int i=0; i<m_ae.Length; i++)
			m_ae[i].Stop();
		
		if(!rev) m_ae[no].Play();
		else	 m_ae[no].ReversePlay();
	}

    //playing_ae---------------------------//
    public bool IsPlayingAe(int no)
    {
        return m_ae[no].IsPlaying();
    }
	
	//update_transform---------------------------//
	public void UpdateTransform()
	{
		//position
		if((m_transform & (int)eTransform.pos) != 0)
		{
			// Subtracting the bit clears it here because the test above guarantees it is set.
			m_transform -= (int)eTransform.pos;
			this.gameObject.transform.localPosition = m_pos;
		}
	}
	
	//transform_set---------------------------//
	public void SetPosition(Vector3 pos)
	{
		// The equality check means passing the current position marks nothing; m_pos starts from
		// localPosition in Init, so an unchanged position never rewrites the transform.
		if(m_pos != pos)
		{
			m_pos = pos;
			m_transform |= (int)eTransform.pos;
		}
	}
	
	//open---------------------------//
	public virtual void Open()
	{
		// Every controller is stopped before the open set plays, so a close animation still in
		// progress is cut off.
		gameObject.SetActive(true);
		
		int i;
		//ae停止
		for(i=0; i<m_ae.Length; i++)
			m_ae[i].Stop();

		//ae再生
		if(m_openAe != null)
		{
			for(i=0; i<m_openAe.Length; i++)
				m_openAe[i].Play();
		}	

        if (m_child != null)
        {
            for (i = 0; i < m_child.Length; i++)
            {
                // Children open recursively, but this element's state depends only on its own
                // m_openAe.
                m_child[i].Open();
            }
        }
		
		// Run moves open to idle once no non-looping open animation is playing; with m_openAe
		// null, that happens on the next Run.
		m_state = eGuiState.open;
	}

    public bool IsOpenPlaying()
    {
        return m_openAe[0].IsPlaying();
    }
	
	//close---------------------------//
	public virtual void Close()
	{
		int i;
		//ae再生されている
		if(m_openAe != null)
		{
			for(i=0; i<m_openAe.Length; i++)
				m_openAe[i].Stop();
		}

		//ae再生
		if(m_closeAe != null)
		{
			// An empty m_reverse plays every close animation forward; otherwise each entry picks
			// reverse or forward play for the close controller at the same position.
			if(m_reverse.Length == 0)
			{
				for(i=0; i<m_closeAe.Length; i++)
					m_closeAe[i].Play();
			}
			else
			{
				for(i=0; i<m_closeAe.Length; i++)
				{
					if(m_reverse[i])	m_closeAe[i].ReversePlay();
					else				m_closeAe[i].Play();
				}
			}
		}
		
		// The object stays active here; Run hides it and sets non after the close set finishes, or
		// at once if m_closeAe is null.
		m_state = eGuiState.close;
	}
	
	//playing---------------------------//
	public bool IsClosePlaying()
	{
		return m_closeAe[0].IsPlaying();
	}
	
	//set_pause---------------------------//
	public void SetPause(bool pause)
	{
		_pause = pause; 
		
		for(int i=0; i<m_ae.Length; i++)
			m_ae[i].Pause(_pause);
		
        if(m_child != null)
        {
		    for(int i=0; i<m_child.Length; i++)
			    m_child[i].SetPause(_pause);
        }
	}

	//ae_set---------------------------//
	public void InitAeArray(int aeNum)
	{
		// Replaces the array with empty slots for SetAe to fill; m_openAe and m_closeAe keep the
		// controllers resolved in Init.
		m_ae = new BelvevexAEController[aeNum];
	}
	
	public void SetAe(int aeNo, BelvevexAEController ae)
	{
		// Out-of-range numbers are ignored without error, as in the other index setters below.
		if((aeNo < 0) || (aeNo >= m_ae.Length))return;
		
		m_ae[aeNo] = ae;
	}
	
	//open_set---------------------------//
	public void InitOpenArray(int openNum)
	{
		m_openIdx = new int[openNum];
	}
	
	public void SetOpen(int openNo, int open)
	{
		if((openNo < 0) || (openNo >= m_openIdx.Length))return;
		
		m_openIdx[openNo] = open;
	}
	
	//close_set---------------------------//
	public void InitCloseArray(int closeNum)
	{
		m_closeIdx = new int[closeNum];
	}
	
	public void SetClose(int closeNo, int close)
	{
		if((closeNo < 0) || (closeNo >= m_closeIdx.Length))return;
		
		m_closeIdx[closeNo] = close;
	}
	
	//reverse_set---------------------------//
	public void InitReverseArray(int reverseNum)
	{
		m_reverse = new bool[reverseNum];
	}
	
	public void SetReverse(int reverseNo, bool reverse)
	{
		if((reverseNo < 0) || (reverseNo >= m_reverse.Length))return;
		
		m_reverse[reverseNo] = reverse;
	}

	//color_update---------------------------//
	public void UpdateColor()
	{
		int i=0;
		
		// Component-wise multiply: a white master with the default disable color gives about
		// (0.706, 0.706, 0.706, 1), with alpha kept from the master.
		Color color = m_masterColor;
		if(!m_colorEnableFlg)
		{
			color *= m_disableColor;
		}
		
		if((m_color & (int)eColor.color) != 0)
		{
			for (i=0; i<m_colorChangeRenderer.Length; i++)
			{
				m_colorChangeRenderer[i].color = color;
			}

            // The color path calls UpdateColor on the children.
            for (i=0; i<m_child.Length; i++)
            {
                m_child[i].UpdateColor();
            }
		}
		// Children get UpdateColor only while this element is dirty, and each child clears its own
		// flag in that call.
		m_color &= ~(int)eColor.color;
	}
	
	//color_set---------------------------//
	public void SetMasterColor(Color color)
	{
		int i=0;
		m_masterColor = color;
		// Children take the same color and mark themselves dirty, so one UpdateColor on the root
		// repaints the whole tree.
		for (i=0; i<m_child.Length; i++)
		{
			m_child[i].SetMasterColor(color);
		}
		m_color |= (int)eColor.color;
	}
	
	//disable_color_set---------------------------//
	public void SetDisableColor(Color disableColor)
	{
		int i=0;
		m_disableColor = disableColor;
		for (i=0; i<m_child.Length; i++)
		{
			m_child[i].SetDisableColor(disableColor);
		}
		m_color |= (int)eColor.color;
	}
	
	//color_enable_flg_set---------------------------//
	public void SetColorEnableFlg(bool enableFlg)
	{
		// Unlike the master and disable color setters, this one does not reach children.
		if(m_colorEnableFlg != enableFlg)
		{
			m_colorEnableFlg = enableFlg;
			m_color |= (int)eColor.color;
		}
	}
	
	//--------------------------------------------------------------//
	//Private Function

	//init---------------------------//
	protected virtual void Init()
	{
		// dis scales only RGB in the disable color; alpha stays 1.
		float dis = 180.0f / 255.0f;
		m_masterColor	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		m_disableColor	= new Color(dis, dis, dis, 1.0f);
		m_color = 0;
		m_colorEnableFlg = false;
		m_transform = 0;
		m_state = eGuiState.non;
		
		m_pos = this.gameObject.transform.localPosition;

		int i;
		
		// Each index must be valid for the serialized m_ae, or Awake throws here.
		if(m_openIdx.Length > 0)
		{
			m_openAe = new BelvevexAEController[m_openIdx.Length];
			for(i=0; i<m_openIdx.Length; i++)
				m_openAe[i] = m_ae[m_openIdx[i]];
		}

		if(m_closeIdx.Length > 0)
		{
			m_closeAe = new BelvevexAEController[m_closeIdx.Length];
			for(i=0; i<m_closeIdx.Length; i++)
				m_closeAe[i] = m_ae[m_closeIdx[i]];
		}
	}
	
	//begin---------------------------//
	protected virtual void Begin()
	{
		//非表示
		if(m_state == eGuiState.non)
			gameObject.SetActive(false);
		// Begin runs after Awake, so if Open was not called in between, the state is still non and
		// the object is hidden above. Marking color dirty makes the first UpdateColor apply the
		// colors set in Init.
		m_color |= (int)eColor.color;
	}

	//run---------------------------//
	protected virtual void Run()
	{
		//非表示------
		if(m_state == eGuiState.non)
		{
			
		}			
		//開始------
		else if(m_state == eGuiState.open)
		{
			//ムービー再生中⇒表示開始
			bool isClear = true;
			if(m_openAe != null)
			{
				for(int i=0; i<m_openAe.Length; i++)
				{
					// Looping controllers are skipped; otherwise a looping open animation would
					// keep the element from ever reaching idle.
					if(!m_openAe[i].Loop && m_openAe[i].IsPlaying())
					{
						isClear = false;
						break;
					}
				}
			}
			
			if(isClear){
				m_state = eGuiState.idle;
			}
		}			
		//表示------
		else if(m_state == eGuiState.idle)
		{
			
		}			
		//終了------
		else if(m_state == eGuiState.close)
		{
			//ムービー再生中⇒非表示
			bool isClear = true;
			if(m_closeAe != null)
			{
				for(int i=0; i<m_closeAe.Length; i++)
				{
					if(!m_closeAe[i].Loop && m_closeAe[i].IsPlaying())
					{
						isClear = false;
						break;
					}
				}
			}
			
			if(isClear){
				// Deactivation happens here rather than in Close, so the close animations can
				// finish before the object disappears.
				gameObject.SetActive(false);
				m_state = eGuiState.non;
			}
		}
	}

	protected virtual void LateRun()
	{
		
	}

}
