using UnityEngine;

using prironor.ui;

/// <summary>
/// ExecuteInEditMode makes Awake and Update run in the editor as well, so Init opens the buttons
/// there too.
/// </summary>
[ExecuteInEditMode]
/// <summary>
/// Demo Singleton class for controlling GUI
/// </summary>
public class BelvevexDemoGUI : MonoBehaviour
{
	// Button root which will be activated / deactivated
	[SerializeField]
	protected GameObject m_buttonRoot = null;

	// Material test
	[SerializeField]
	protected Material m_material = null;

	protected bool				m_initialized = false; // initialized flag

	// singleton instance of this class
	protected static BelvevexDemoGUI	m_instance;

	
	/// <summary>
	/// Singleton instance
	/// </summary>
	/// <value>The instance.</value>
	public static BelvevexDemoGUI Instance
	{
		get
		{
			if( m_instance == null )
			{
				Debug.LogWarning( "No Instance found" );
				// The created object has no button root or material assigned, so its Init fails
				// when it reads m_buttonRoot.
				m_instance = new GameObject( "BelvevexDemoGUI" ).AddComponent<BelvevexDemoGUI>();
			}
			return m_instance;
		}
	}


//////////////////////////////////////////////////
// BASE
//////////////////////////////////////////////////
	/// <summary>
	/// Inherited from MonoBehaviour.
	/// </summary>
	public void Awake()
	{
		Init();
	}


	/// <summary>
	/// Inherited from MonoBehaviour.
	/// </summary>
	public void OnDestroy()
	{
		Term();
	}


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Init()
	{
		if( m_initialized )
			return;

		// The first instance to initialize becomes the singleton; later ones still initialize but
		// do not replace it.
		if( m_instance == null )
		{
			m_instance = this;
		}
		

		m_initialized = true;

		// m_buttonRoot must be assigned before Awake, or this throws.
		CguiBtnBase[] buttons = m_buttonRoot.GetComponentsInChildren<CguiBtnBase>();
		for( int i = 0; i < buttons.Length; ++i )
		{
			buttons[i].Open();
		}

		// replace materials for touch testing
		ReplaceMaterials();
	}


	/// <summary>
	/// Called by Destroy.
	/// </summary>
	public void Term()
	{
		if( !m_initialized )
			return;

		m_initialized = false;
		// Only the registered instance clears the static reference.
		if( m_instance == this )
			m_instance = null;
	}


	/// <summary>
	/// Inherited from MonoBehaviour.
	/// </summary>
	public void Update()
	{
		if( Input.GetKeyDown( KeyCode.A ) )
		{
			ReplaceMaterials();
		}
	}


    /// <summary>
    /// This function is called when button event occurs.
    /// </summary>
    /// <param name="button">BelvevexUIButtonAdvanced.</param>
    public void OnButtonInput( BelvevexUIButtonAdvanced button )
	{
		Debug.Log( "Button State : " + button.State );
	}


	/// <summary>
	/// Replaces the materials.
	/// </summary>
	protected void ReplaceMaterials()
	{
		SpriteRenderer[] sprites = m_buttonRoot.GetComponentsInChildren<SpriteRenderer>();
		for( int i = 0; i < sprites.Length; ++i )
		{
			// sharedMaterial changes the asset used by every renderer that shares it, not a
			// per-object copy.
			sprites[i].sharedMaterial = m_material;
		}
		Debug.Log("Materials replaced");
	}
}
