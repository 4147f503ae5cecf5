/*
 * Holds an inspector-assigned array of target GameObjects; it has no behaviour of its own.
 */
using UnityEngine;

public class TortezaTarget : MonoBehaviour
{
	public GameObject[] m_target;
}
