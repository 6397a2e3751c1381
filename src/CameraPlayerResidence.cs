/*
 * Finds the PlayerResidence among its parents at Start and keeps it; Update and the trigger
 * callbacks do no work.
 */
using UnityEngine;

public class CameraPlayerResidence : MonoBehaviour
{
    private PlayerResidence playerResidence;

    void Start()
    {
        playerResidence = GetComponentInParent<PlayerResidence>();
    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
    }

    private void OnTriggerExit(Collider other)
    {
    }
}
