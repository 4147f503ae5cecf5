/*
 * Shows speech balloons through a small state machine. Init clones the prefab once under each root
 * transform. Play looks up a CsyCall by id, gives its text and color to every clone and starts the
 * in-animation, and Update then moves through IN, WAIT and OUT by polling the two AE controllers.
 * m_timeElapsed is shared by Update and SwitchState, and only WAIT reads it. SetUIFont does
 * nothing until Init has run, and Update stays in NONE until Play is called.
 */
using System;
using UnityEngine;

public class BelvevexGUIFukidashiModule : MonoBehaviour
{
	/// <summary>
	/// Upper bound on the extra wait passed to Play; larger values are clamped to it.
	/// </summary>
	protected const float MAX_WAIT_TIME = 10.0f;

	[SerializeField]
	protected prironor.ae.BelvevexAEController m_aeIn;

	[SerializeField]
	protected prironor.ae.BelvevexAEController m_aeOut;

	[SerializeField]
	protected Transform[] m_fukidashiRoot;

	[SerializeField]
	protected bool m_enabled;

	[SerializeField]
	protected BelvevexGUIFukidashi m_fukidashiPrefab;

	[SerializeField]
	protected float m_defaultWaitTime;

	[SerializeField]
	protected float m_defaultCustomWaitTime;

	protected int m_fukidashiCount;

	protected BelvevexGUIFukidashi[] m_fukidashi;

	protected int m_idxCurrent;

	protected bool m_initialized;

	protected float m_waitTime;

	protected eState m_state;

	protected float m_timeElapsed;

	public void Awake()
	{
		this.Init();
	}

	public void Init()
	{
		if (this.m_initialized)
		{
			return;
		}
		// One balloon per root; an empty root array gives an empty balloon array and no clones.
		this.m_fukidashiCount = this.m_fukidashiRoot.Length;
		this.m_fukidashi = new BelvevexGUIFukidashi[this.m_fukidashiCount];
		this.m_aeIn.Init();
		this.m_aeOut.Init();
		for (int i = 0; i < this.m_fukidashiCount; i++)
		{
			BelvevexGUIFukidashi belvevexGUIFukidashi = UnityEngine.Object.Instantiate<BelvevexGUIFukidashi>(this.m_fukidashiPrefab);
			belvevexGUIFukidashi.transform.SetParent(this.m_fukidashiRoot[i], false);
			belvevexGUIFukidashi.transform.localPosition = Vector3.zero;
			belvevexGUIFukidashi.Init();
			// Clones start fully transparent, so nothing shows until Play sets a call's color.
			belvevexGUIFukidashi.SetColor(Color.clear);
			this.m_fukidashi[i] = belvevexGUIFukidashi;
			prironor.ui.BelvevexUIContainer component = this.m_fukidashiRoot[i].GetComponent<prironor.ui.BelvevexUIContainer>();
			if (component != null)
			{
				component.AddElement(belvevexGUIFukidashi.GetContainer());
			}
		}
		this.m_aeOut.SetTime(1f);
		this.m_initialized = true;
	}

	public void OnDestroy()
	{
		this.Term();
	}

	public void Term()
	{
	}

	public void Begin()
	{
		this.m_aeIn.SetVisible(false);
	}

	public void Update()
	{
		// The timer runs in every state, NONE and DONE included, but SwitchState zeroes it, so
		// WAIT measures from its own entry.
		this.m_timeElapsed += Time.deltaTime;
		if (this.m_state == eState.IN)
		{
			if (!this.m_aeIn.IsPlaying())
			{
				this.SwitchState(eState.WAIT);
			}
		}
		else if (this.m_state == eState.WAIT)
		{
			if (this.m_timeElapsed >= this.m_waitTime)
			{
				this.m_aeOut.Play();
				this.SwitchState(eState.OUT);
			}
		}
		else if (this.m_state == eState.OUT && !this.m_aeOut.IsPlaying())
		{
			this.SwitchState(eState.DONE);
		}
	}

	public void SetUIFont(UIFont font)
	{
		if (this.m_initialized)
		{
			for (int i = 0; i < this.m_fukidashi.Length; i++)
			{
				this.m_fukidashi[i].SetUIFont(font);
			}
		}
	}

	public void Play(int id, float waitTime)
	{
		solvario.CsyCall call = solvario.CsyCall.GetCall(id);
		if (call == null)
		{
			return;
		}
		// Negative values clamp to 0 and take the default wait. Otherwise the custom base is
		// added: a waitTime of 15 clamps to 10 and gives m_defaultCustomWaitTime + 10.
		waitTime = Mathf.Clamp(waitTime, 0f, MAX_WAIT_TIME);
		for (int i = 0; i < this.m_fukidashi.Length; i++)
		{
			this.m_fukidashi[i].SetText(call.Text);
			this.m_fukidashi[i].SetColor(call.Color);
			this.m_fukidashi[i].Show();
		}
		if (waitTime == 0f)
		{
			this.m_waitTime = this.m_defaultWaitTime;
		}
		else
		{
			this.m_waitTime = this.m_defaultCustomWaitTime + waitTime;
		}
		// Stopping the out-animation lets a call that arrives during OUT restart cleanly from IN.
		this.m_aeOut.Stop();
		this.m_aeIn.Play();
		this.m_aeIn.SetSpriteColor(call.Color);
		this.m_state = eState.IN;
	}

	public void SetPause(bool pause)
	{
		this.m_aeIn.Pause(pause);
		this.m_aeOut.Pause(pause);
	}

	protected void SwitchState(eState state)
	{
		this.m_state = state;
		this.m_timeElapsed = 0f;
	}

	protected enum eState
	{
		NONE,
		IN,
		WAIT,
		OUT,
		DONE
	}
}
