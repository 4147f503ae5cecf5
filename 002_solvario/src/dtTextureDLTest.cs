/*
 * Starts a coroutine that reads a local text file through WWW and logs any error; the loaded text
 * itself is not used.
 */
using UnityEngine;
using System.Collections;

public class dtTextureDLTest : MonoBehaviour {
    
	public SpriteRenderer m_sprite;
	public GameObject m_obj;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine("LocalTextLoad", "file://D:/project/unity/home_load_url.txt");
	}
	
	// Update is called once per frame
	void Update ()
	{
    }

	IEnumerator test()
	{
		Debug.Log ("1");
		yield return new WaitForSeconds(1.0f);
		Debug.Log ("2");
		yield return new WaitForSeconds(1.0f);
		Debug.Log ("3");
	}
	
	IEnumerator LocalTextLoad(string url)
	{
		WWW file = new WWW(url);
		
		// The loop ends once the request finishes, whether it succeeded or failed.
		while(!file.isDone)
		{
			yield return file;
		}

		if (!string.IsNullOrEmpty (file.error)) {
			Debug.Log("error:" + file.error);
		}
	}
}
