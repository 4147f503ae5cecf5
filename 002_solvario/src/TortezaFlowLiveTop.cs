using UnityEngine;

/// <summary>
/// Has no behaviour of its own beyond what it inherits.
/// </summary>
public class TortezaFlowLiveTop : TortezaFlowBaseAndButton {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
