using UnityEngine;

/// <summary>
/// Screen for nationwide-tour difficulty selection; Start and Update are empty, so it does nothing.
/// </summary>
public class TortezaFlowCountryLiveDifficultySel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
