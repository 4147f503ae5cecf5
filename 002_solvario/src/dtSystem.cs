using UnityEngine;

public class dtSystem : MonoBehaviour
{
	/// <summary>
	/// The chosen guide index is static, so it carries across scene loads. It is read for the
	/// select model and the penlight colour.
	/// </summary>
	public static int m_navi_no = 0;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
