using UnityEngine;

/// <summary>
/// Empty behaviour with no state; Unity still calls Start and Update on it when attached.
/// </summary>
public class TortezaFlowCardCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
