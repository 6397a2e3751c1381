/*
 * Disables the CCDIK solver and treats its target as a separate tail body, joined to this object's
 * rigidbody by a spring whose slack grows with the object's z scale. If the target is missing it
 * logs an error and skips setup; otherwise the tail object is destroyed together with this one.
 */
using UnityEngine;
using RootMotion.FinalIK;
using UFS2.Gameplay;

public class FFishRagDoll : MonoBehaviour
{
    Transform TailRag;

    [HideInInspector] public CCDIK _ccidk;
    
    void Start()
    {
        _ccidk = GetComponent<CCDIK>();
        TailRag = _ccidk.solver.target;
        _ccidk.enabled = false;

        if (TailRag == null)
        {
            Debug.LogError("Ryba nie ma podczepionego TailRag: " + transform.name);
            return;
        }

        SetupTailRag();
    }

    private void SetupTailRag()
    {
        SpringJoint springJoint = TailRag.GetComponent<SpringJoint>();
        // Slack is a fifth of the z scale: a scale of 1.5 allows 0.3 units of stretch.
        springJoint.maxDistance = transform.localScale.z * 0.2f;
        springJoint.connectedBody = GetComponent<Rigidbody>();

        TailRag.GetComponent<Rigidbody>().drag = 0.2f;
        _ccidk.enabled = false;

    }

    private void Update()
    {
        
    }

    private void OnDestroy()
    {
        if (TailRag == null)
            return;

        Destroy(TailRag.gameObject);
    }
}
