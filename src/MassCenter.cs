using UnityEngine;

public class MassCenter : MonoBehaviour
{
    [SerializeField] public Vector3 massCenter;

    private Rigidbody _rigidbody;
    // Start is called before the first frame update
    void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Reapplied on every physics step, so runtime edits take effect. The value is in the
        // body's local space.
        _rigidbody.centerOfMass = massCenter;
    }
}
