using UnityEngine;

using prironor.utility;

public class BelvevexUtilityDemoController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


//////////////////////////////////////////////////
// CALLBACKS
//////////////////////////////////////////////////
	public void OnButtonOpenMailClick()
	{
		// The call carries a fixed recipient, subject and body.
		BelvevexMail.OpenMail( "test@domain.com", "Test Subject", "Test Body" ); // Notice: This will work only both on Android and iOS devices.
	}
}
