using UnityEngine;

/// <summary>
/// Legacy bait data on a hook, lure or feed object, read by the old FishMovement and FishSystem.
/// SetBaitOnFishJaw pins the bait in a fish's jaw and marks its hook or lure as holding that fish;
/// SetBaitOffFishJaw lets it go again.
/// </summary>
public class BaitStats : MonoBehaviour
{
    public enum BaitType { None, Feed, Hook, Lure, LiveFish }

    public BaitType baitType;
    [HideInInspector] public int baitID;
    /// <summary>
    /// A disabled bait is skipped by FishSystem.DetectNearBaitByDistance.
    /// </summary>
    public bool isDisabled;
    [HideInInspector] public Hook hook;
    [HideInInspector] public Lure lure;

    private WaterDisplacementObject waterDisplacementObject;
    private Rigidbody baitRigidbody;
    private Transform parentBeforeJaw;

    /// <summary>
    /// The depth probe of the bait's WaterDisplacementObject: y is the distance up to the surface,
    /// 0 when there is no water above the bait.
    /// </summary>
    public Vector3 deepProbe => waterDisplacementObject.deepProbe;

    void Awake()
    {
        hook = GetComponent<Hook>();
        lure = GetComponent<Lure>();
        waterDisplacementObject = GetComponent<WaterDisplacementObject>();
        baitRigidbody = GetComponent<Rigidbody>();
    }

    public void SetBaitOnFishJaw(FishStats fish)
    {
        if (hook) hook.takeFish = fish;
        if (lure) lure.takeFish = fish;

        parentBeforeJaw = transform.parent;
        Transform jaw = fish.fishObjectConfig.JawJointPoint;
        transform.SetParent(jaw);
        transform.position = jaw.position;
        if (baitRigidbody) baitRigidbody.isKinematic = true;
    }

    public void SetBaitOffFishJaw()
    {
        if (hook) hook.takeFish = null;
        if (lure) lure.takeFish = null;

        transform.SetParent(parentBeforeJaw);
        if (baitRigidbody) baitRigidbody.isKinematic = false;
    }
}
