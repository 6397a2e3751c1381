/*
 * Hides the MeshRenderer once at start, while the object itself stays active.
 */
using UnityEngine;

public class DisableMeshRenderer : MonoBehaviour
{
    void Start()
    {
        GetComponent<MeshRenderer>().enabled = false;    
    }

    void Update()
    {
    }
}
