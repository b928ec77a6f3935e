/*
 * Turns off this object's MeshRenderer at Start, and its other components keep working.
 */
using UnityEngine;

public class HideMeshRendererOnStart : MonoBehaviour
{
    void Start()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }
}
