/*
 * Only holds an inspector-filled GameObject array for other components to read.
 */
using UnityEngine;

public class TortezaObjList : MonoBehaviour {

	public GameObject[] m_obj_list;
}
