/*
 * Component whose Start and Update bodies are empty, so it adds no behavior of its own.
 */
using UnityEngine;

public class BelvevexUIScrollRect : MonoBehaviour {

  void Start () {
  
  }
  
  void Update () {
  
  }
}
