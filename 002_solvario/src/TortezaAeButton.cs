/*
 * Shows one button effect at a time: PlayButton activates and plays the chosen entry, then hides
 * every other object among the first m_btn_num entries.
 */
using UnityEngine;
using prironor.ae;

public class TortezaAeButton : MonoBehaviour {
	public GameObject[] m_button_obj_tbl;
	public BelvevexAEController[] m_button_tbl;
	public TortezaObjList[] m_obj_list_tbl;
	public int m_btn_num;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void PlayButton(int no){
		// Indexes at or past the object table length are ignored.
		if(no < m_button_obj_tbl.Length){
			m_button_obj_tbl[no].SetActive(true);
			m_button_tbl[no].Play();
			for(int i =0; i < m_btn_num; i++){
				if(i != no){
					m_button_obj_tbl[i].SetActive(false);
					Debug.Log("set active = " +i);
				}
			}	
		}
	}
}
