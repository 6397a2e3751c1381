/*
 * Holds the jaw point where a hook or bait sits. It also gives two random torque kicks that jolt a
 * hooked fish right or left so the hook sets better. Both kicks do nothing without a rigidbody, or
 * while the fish is in the onChwytak stage.
 */
using UnityEngine;

public class FishObjectConfig : MonoBehaviour
{
    [Tooltip("Punkt w paszczy w ktorym trzymamy haczyk/przynete")]
    public Transform JawJointPoint;
    /// <summary>
    /// Assigned by FishStats when this sub-model becomes active; it is the fish root's Rigidbody.
    /// </summary>
    [HideInInspector] public Rigidbody rigibody;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //Podrzucaj rybe aby haczyk sie ubil lepiej, gdy pociagniemy boczny zylke
    void ForceTorgeFishOnHookInRight()
    {
        if (rigibody == null)
            return;
        // FishMovement is looked up two levels up, so this component must sit exactly at that
        // depth under it.
        FishMovement fishMovement = transform.parent.parent.GetComponent<FishMovement>();
        if (fishMovement.stage == FishMovement.Stage.onChwytak)
            return;

        // Integer torques of 150 to 299 around X and 50 to 199 around Y. The left variant applies
        // the same ranges negated.
        rigibody.AddTorque(Vector3.right * Random.Range(150, 300));
        rigibody.AddTorque(Vector3.up * Random.Range(50, 200));
    }

    void ForceTorgeFishOnHookInLeft()
    {
        if (rigibody == null)
            return;
        FishMovement fishMovement = transform.parent.parent.GetComponent<FishMovement>();
        if (fishMovement.stage == FishMovement.Stage.onChwytak)
            return;

        rigibody.AddTorque(-Vector3.right * Random.Range(150, 300));
        rigibody.AddTorque(-Vector3.up * Random.Range(50, 200));
    }
}
