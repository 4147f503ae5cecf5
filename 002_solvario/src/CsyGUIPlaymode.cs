/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class CsyGUIPlaymode : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	}
}
