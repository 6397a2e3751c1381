/*
 * Plays the animator trigger named "Sock" plus sockID when the object starts, so sockID must be
 * set before Start. For example, 3 fires "Sock3". DestroyAnimateSock removes the object.
 */
using UnityEngine;

public class ChristmasSockAnimate : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    private int SockID;
    public int sockID {get{return SockID;} set{SockID = value;}}

    private void Start()
    {
        animator.SetTrigger($"Sock{SockID}");
    }

    public void DestroyAnimateSock()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        
    }
}
