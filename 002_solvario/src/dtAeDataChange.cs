using UnityEngine;

public class dtAeDataChange : MonoBehaviour {
	public TextAsset[] m_ae_data;
	public prironor.ae.BelvevexAEController m_ae_controller;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Out-of-range numbers are logged and ignored; a negative number is not caught here.
	/// </summary>
	public void SetAeData( int no )
	{
		// Loads the chosen data before playing, so Play always runs the newly set data.
		if( m_ae_data.Length > no ){
			m_ae_controller.Init( m_ae_data[no] );
			m_ae_controller.Play();
		}else{
			Debug.Log( "Error! SetAeData no over!!! len = " + m_ae_data.Length + "  no = " + no );
		}
	}
}
