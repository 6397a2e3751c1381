using UnityEngine;

/// <summary>
/// The reel of the TestRod rig. It keeps the line length and sets it as the joint length of the
/// attachment: UnwindLine pays line out at the given speed, ReelLine winds it in at _ReelSpeed.
/// </summary>
public class TestReel : MonoBehaviour
{
    [SerializeField]
    private TestAtachment _Attachment;
    [SerializeField]
    private float _ReelSpeed = 1f;

    private float _LineLength;

    public void ReelLine()
    {
        _LineLength = Mathf.Max(0f, _LineLength - _ReelSpeed * Time.deltaTime);
        _Attachment.SetJointLength(_LineLength);
    }

    public void UnwindLine(float speed)
    {
        _LineLength += speed * Time.deltaTime;
        _Attachment.SetJointLength(_LineLength);
    }
}
