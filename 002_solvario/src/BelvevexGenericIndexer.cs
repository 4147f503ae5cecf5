/*
 * An empty Unity component: Start and Update do nothing.
 */
using UnityEngine;

public class BelvevexGenericIndexer : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
