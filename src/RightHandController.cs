/*
 * Resets the ThrowRod integer on the Animator of rightHandPoint to 0 whenever the right mouse
 * button is pressed.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class RightHandController : MonoBehaviour
{
    [SerializeField] private Transform rightHandPoint;
    private Animator _animator;

    private void Start()
    {
        _animator = rightHandPoint.GetComponent<Animator>();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            _animator.SetInteger("ThrowRod", 0);
        }
    }
}
