/*
 * Destroys the GameObject carrying this component, with all its children, whenever DestroyObject
 * is invoked.
 */
using UnityEngine;

public class LornetkaAnimEvents : MonoBehaviour
{
    public void DestroyObject()
    {
        Destroy(this.gameObject);
    }
}
