/*
 * Drives a test rod. Pressing and releasing the right mouse button fires the prepareCast and cast
 * animator triggers, and holding the left button reels line in. After LengthCast starts a cast,
 * each frame unwinds line in proportion to the attachment's measured speed. This continues until
 * the attachment's Rigidbody speed falls under a threshold or the attachment enters water.
 */
using UnityEngine;

public class TestRod : MonoBehaviour
{
    [SerializeField]
    private TestReel _Reel;
    [SerializeField]
    private TestAtachment _Attachment;
    [SerializeField]
    private float _ReelModifier;
    [SerializeField]
	private float _StopReelAttachmentVelocityThreshold = 0.025f;

	private bool _IsRodCasting;
    private Animator _Animator;
    private Vector3 _LastAttachmentPosition;

	void Start()
    {
        _Animator = GetComponent<Animator>();
    }
    private void OnEnable()
    {
		// Subscribed in OnEnable and removed in OnDisable, so repeated enabling never adds the
		// handler twice.
		_Attachment.OnEnterToWater += StopLengthCast;
    }
    private void OnDisable()
    {
		_Attachment.OnEnterToWater -= StopLengthCast;
    }
    private void Update()
    {
        if(Input.GetMouseButtonDown(1))
        {
            PrepareCasting();
        }
        if (Input.GetMouseButtonUp(1))
        {
            Cast();
        }

        if (Input.GetMouseButton(0))
        {
            _Reel.ReelLine();
        }

        CastingUpdateHandler();
    }
    private void Cast()
    {
        _Animator.SetTrigger("cast");
    }
    private void CastingUpdateHandler()
    {
        if (!_IsRodCasting)
        {
            return;
        }

        float speed = _Attachment.VelocityMagnitude;
        float distance = Vector3.Distance(_LastAttachmentPosition, _Attachment.transform.position);

		if (_IsRodCasting)
		{
            // With Speed at 10 and _ReelModifier at 0.02, UnwindLine gets 0.2 that frame.
            _Reel.UnwindLine(_Attachment.Speed * _ReelModifier);
		}

		// The stop test comes after unwinding, so the frame that drops below the threshold still
		// unwinds once.
		if (speed < _StopReelAttachmentVelocityThreshold)
		{
			StopLengthCast();
		}
	}
    private void PrepareCasting()
    {
        _Animator.SetTrigger("prepareCast");
    }
    public void LengthCast()
    {
        _LastAttachmentPosition = _Attachment.transform.position;
        _IsRodCasting = true;
    }
    public void StopLengthCast()
    {
        _IsRodCasting = false;
    }
}
