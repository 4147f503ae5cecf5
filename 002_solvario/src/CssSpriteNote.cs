/*
 * Drives one note's visuals. SetProgress moves a progress animation, and Hit or Miss activates the
 * result sprite for a rating, passes it to the out effect and plays that effect. Non-miss ratings
 * also play a push effect. Awake runs Init, which a flag limits to one run.
 */
using UnityEngine;
using prironor.ae;

public class CssSpriteNote : MonoBehaviour
{
	[SerializeField]
	protected BelvevexAEController m_aeProgress = null;
	[SerializeField]
	protected BelvevexAEController m_aeFxOut = null;
	[SerializeField]
	protected BelvevexAEController m_aeFxPush = null;
	[SerializeField]
	protected GameObject[] m_spriteOut = null;

	protected eState m_state = eState.None;
	protected BelvevexAEState[] m_aeState;
	protected bool m_initialized = false;
	/// <summary>
	/// Used by the debug keys: A resets it to 0, and holding S adds each frame's delta time.
	/// </summary>
	public float prog = 0f;
	public bool debug = false;
	
	public enum eState
	{
		None,
		In,
		Wait,
		Countdown,
		Out,
		Done
	}
	
	public void Awake()
	{
		Init();
	}
	
	public void Update()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		
		if (debug)
		{
			if (Input.GetKeyDown(KeyCode.A))
			{
				Show();
				prog = 0f;
				SetProgress(prog);
			}
			
			if (Input.GetKey(KeyCode.S))
			{
				prog += Time.deltaTime;
				SetProgress(prog);
			}
			
			if (Input.GetKeyDown(KeyCode.D))
			{
				Hide();
			}
			
			if (Input.GetKeyDown(KeyCode.F))
			{
				Miss();
			}
			
			if (Input.GetKeyDown(KeyCode.G))
			{
				Hit(CssNoteRating.Perfect);
			}
		}
	}
	
	public void Init()
	{
		if (m_initialized)
		{
			return;
		}
		
		// Only the two effect controllers are prepared here, and m_aeProgress is driven directly
		// by SetProgress.
		m_aeFxOut.Init();
		m_aeFxPush.Init();
		
		m_initialized = true;
	}
	
	public void Show()
	{
		SwitchState(eState.In);
	}
	
	public void Hide()
	{
		SwitchState(eState.Out);
	}
	
	public void Stop()
	{
	}
	
	public void SetProgress(float progress)
	{
		m_aeProgress.SetTime(progress);
	}
	
	/// <summary>
	/// Every result sprite is hidden first, so only the one at the rating's ID stays active. For
	/// example, Great (ID 2) shows m_spriteOut[2] and hands it to the out effect as sprite 1.
	/// </summary>
	public void SetRating(CssNoteRating noteRating)
	{
		for (int i = 0; i < m_spriteOut.Length; i++)
		{
			m_spriteOut[i].SetActive(false);
		}
		
		int idx = 0;
		
		idx = noteRating.ID;
		
		m_spriteOut[idx].SetActive(true);
		m_aeFxOut.SetSprite(1, m_spriteOut[idx]);
	}
	
	public void Hit(CssNoteRating noteRating)
	{
		SetRating(noteRating);
		SwitchState(eState.Out);
		m_aeFxOut.Play();
		
		// Calling Hit with CssNoteRating.Miss therefore plays the same effects as Miss().
		if (noteRating.Type != CssNoteRating.eType.MISS)
		{
			m_aeFxPush.Play();
		}
	}
	
	public void Miss()
	{
		SetRating(CssNoteRating.Miss);
		SwitchState(eState.Out);
		m_aeFxOut.Play();
	}
	
	public void SwitchState(eState state)
	{
		m_state = state;
	}
	
	public bool IsDone()
	{
		return (true);
	}
}
