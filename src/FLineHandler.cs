/*
 * Builds Obi rope segments between joint-connected rigidbodies at startup, then keeps the first
 * segment's stretch and the first spring connector's limit in step with a tracked line-out length.
 * Start caches each connector's rigidbody and calls Generate once per segment according to
 * lineType. Generate builds a straight blueprint and pins its two ends to connector transforms.
 * Update reads the rod's fishing line component every frame, so currentRodFishingLineComponent
 * must be set before the first Update. Within this class, only SetRopeLenght changes
 * PhisicsLineOut. FixedUpdate moves a water-contact marker and sets a shared flag saying whether
 * the fish in fight can be taken.
 */
using Obi;
using UFS2.Gameplay;
using UFS2.Helpers;
using UnityEngine;

public class FLineHandler : MonoBehaviour
{
    /// <summary>
    /// Selects how many rope segments Start builds; None builds none, and ThereSegment builds
    /// three.
    /// </summary>
    public enum LineType
    {
        None,
        OneSegment,
        TwoSegment,
        ThereSegment,
    }

    public LineType lineType = LineType.TwoSegment;

    public ObiRope obiRopeSegment_1;
    public ObiRope obiRopeSegment_2;
    public ObiRope obiRopeSegment_3;

    /// <summary>
    /// Connector 0 anchors the start of segment 1; the spring connectors' maxDistance values limit
    /// how far the later points can move.
    /// </summary>
    public FixedJoint LineConnector_0;
    public SpringJoint LineConnector_1;
    public SpringJoint LineConnector_2;
    public SpringJoint LineConnector_3;

    [HideInInspector]
    public FFishingLine currentRodFishingLineComponent;
    [SerializeField]
    private Obvious.Soap.BoolVariable isFishCanTaken;

    /// <summary>
    /// Line-out length that drives connector 1's maxDistance and segment 1's stretchingScale;
    /// SetRopeLenght keeps it within 0 and the equipped line length.
    /// </summary>
    public float PhisicsLineOut;
    /// <summary>
    /// Starts as segment 1's stretchingScale and is then overwritten every Update with 0.1 +
    /// PhisicsLineOut.
    /// </summary>
    public float ObiLineOut;

    /// <summary>
    /// These four are filled in Start from the matching connectors and stay null where a connector
    /// is unassigned.
    /// </summary>
    [HideInInspector]
    public Rigidbody EndLineRigidbody_0;
    [HideInInspector]
    public Rigidbody EndLineRigidbody_1;
    [HideInInspector]
    public Rigidbody EndLineRigidbody_2;
    [HideInInspector]
    public Rigidbody EndLineRigidbody_3;

    [SerializeField]
    private GameObject _LineRaycaster;

    /// <summary>
    /// Returns the tracked physics length, not a length measured from the Obi rope.
    /// </summary>
    public float GetRopeLenght()
    {
        return PhisicsLineOut;
    }

    /// <summary>
    /// OneSegment yields connector 1's body; every other type, None included, yields connector 2's
    /// body, which is null if LineConnector_2 is unassigned.
    /// </summary>
    public Rigidbody EndLineRigidbody
    {
        get
        {
            switch (lineType)
            {
                case LineType.OneSegment:
                    return EndLineRigidbody_1;
            }
            return EndLineRigidbody_2;
        }
    }

    void Start()
    {
        // Segment 1 is read here even for LineType.None, so it must always be assigned.
        ObiLineOut = obiRopeSegment_1.stretchingScale;

        if (LineConnector_0)
        {
            EndLineRigidbody_0 = LineConnector_0.GetComponent<Rigidbody>();
        }
        if (LineConnector_1)
        {
            EndLineRigidbody_1 = LineConnector_1.GetComponent<Rigidbody>();
        }
        if (LineConnector_2)
        {
            EndLineRigidbody_2 = LineConnector_2.GetComponent<Rigidbody>();
        }
        if (LineConnector_3)
        {
            EndLineRigidbody_3 = LineConnector_3.GetComponent<Rigidbody>();
        }

        // Segment 2 spans connectors 1 to 2, and in ThereSegment segment 3 also starts at
        // connector 1 and runs to connector 3. Every connector that the chosen case uses must be
        // assigned.
        switch (lineType)
        {
            case LineType.OneSegment:
                Generate(obiRopeSegment_1, new[] { LineConnector_0.transform, LineConnector_1.transform });
                break;
            case LineType.TwoSegment:
                Generate(obiRopeSegment_1, new[] { LineConnector_0.transform, LineConnector_1.transform });
                Generate(obiRopeSegment_2, new[] { LineConnector_1.transform, LineConnector_2.transform });
                break;
            case LineType.ThereSegment:
                Generate(obiRopeSegment_1, new[] { LineConnector_0.transform, LineConnector_1.transform });
                Generate(obiRopeSegment_2, new[] { LineConnector_1.transform, LineConnector_2.transform });
                Generate(obiRopeSegment_3, new[] { LineConnector_1.transform, LineConnector_3.transform });
                break;
            case LineType.None:
                break;
            default:
                Debug.LogError($"{nameof(FLineHandler)} don't have implementation");
                break;
        }
    }
    /// <summary>
    /// Only the first and last entries of points are used. Each call creates a new blueprint with
    /// 27 evenly spaced control points along the straight line between them. It adds two new
    /// ObiParticleAttachment components, so calling it again on the same rope stacks attachments.
    /// </summary>
    public void Generate(ObiRope obiRope, Transform[] points)
    {
        // Fewer than two points only logs, and the rope is left untouched.
        if (points.Length < 2)
        {
            Debug.LogError($"Rope line Must have more than two points");
            return;
        }

        var points1 = points[0];
        var last = points[points.Length - 1];

        ObiRopeBlueprint blueprint = ScriptableObject.CreateInstance<ObiRopeBlueprint>();
        var filter = ObiUtils.MakeFilter(ObiUtils.CollideWithEverything, 0);

        // 25 middle points plus the two ends gives 27 control points.
        const int MIDDLE_POINT_COUNT = 25;

        Transform first = points[0];

        void AddPath(Transform startTransform, Transform endTransform, string name, float t)
        {
            // Positions go into this handler's local space, not the rope's, so the blueprint is
            // laid out relative to the FLineHandler transform.
            Vector3 start = transform.InverseTransformPoint(startTransform.position);
            Vector3 pos1 = transform.InverseTransformPoint(endTransform.position);
            Vector3 pos0 = Vector3.Lerp(start, pos1, t);

            Vector3 dir = (pos1 - start).normalized;

            // Both tangents lie along the line, so the path stays straight. The thickness
            // expression evaluates to 0.058.
            blueprint.path.AddControlPoint(pos0, -dir, dir, Vector3.up, .01f, 0.1f, 0.058f * (1 + 0) * 1, filter, Color.white, name);
        }

        AddPath(first, last, first.name, 0f);
        for (int i = 0; i < MIDDLE_POINT_COUNT; i++)
        {
            // t is (i+1)/26: i=0 gives about 0.038 and i=24 gives about 0.962, so neighbouring
            // points are 1/26 of the span apart.
            AddPath(first, last, $"middle-point{i}", (i + 1f) / (MIDDLE_POINT_COUNT + 1));
        }
        AddPath(first, last, last.name, 1f);

        // Applies the queued control-point edits, so GenerateImmediate builds from the full path.
        blueprint.path.FlushEvents();
        blueprint.GenerateImmediate();

        //point attachment
        void AddAttachment(Transform target, ObiParticleGroup obiGroup)
        {
            var attach = obiRope.gameObject.AddComponent<ObiParticleAttachment>();
            attach.target = target;
            attach.particleGroup = obiGroup;

        }
    
        // Pins the blueprint's first and last particle groups to the two end transforms.
        AddAttachment(points[0], blueprint.groups[0]);
        AddAttachment(points[points.Length - 1], blueprint.groups[blueprint.groups.Count - 1]);
        
        obiRope.ropeBlueprint = blueprint;
    }
    /// <summary>
    /// Casts from connector 0 toward connector 1, limited to their distance and to the Water layer
    /// only. The marker goes to the first water hit, or to connector 1 when the segment does not
    /// cross water.
    /// </summary>
    void WaterCutEffectHandler()
    {
        if (_LineRaycaster == null)
        {
            return;
        }
        Ray ray = new Ray(LineConnector_0.transform.position, LineConnector_1.transform.position - LineConnector_0.transform.position);
        float dist = Vector3.Distance(LineConnector_0.transform.position, LineConnector_1.transform.position);

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, dist, LayerMask.GetMask("Water")))
        {
            _LineRaycaster.transform.position = hit.point;
        }
        else
        {
            _LineRaycaster.transform.position = LineConnector_1.transform.position;
        }
    }
    /// <summary>
    /// With no fish in fight this returns early, so the flag keeps its last value.
    /// </summary>
    void CanTakeFishHandler()
    {
        if (FishEntity.CurrentFishInFight == null)
            return;

        Vector3 fishPosition = FishEntity.CurrentFishInFight.transform.position;
        fishPosition.y = 0.0f;
        Vector3 connectorPosition = this.LineConnector_0.transform.position;
        connectorPosition.y = 0.0f;
        // The distance is horizontal only: fish at (2,-0.3,1) and connector at (0,1.5,0) give √5 ≈
        // 2.24, which is under 3; if the depth is then 0.4, the flag becomes true.
        float distance = Vector3.Distance(fishPosition, connectorPosition);
        float depth = GameWaterSystem.GetDepth(FishEntity.CurrentFishInFight.transform.position);
        isFishCanTaken.Value = distance < 3f && depth < 0.5f;
    }
    private void FixedUpdate()
    {
        WaterCutEffectHandler();
        CanTakeFishHandler();
    }

    void OnEnable()
    {
        FishCatchState.OnEnter += FishCatchState_OnEnter;
    }

    /// <summary>
    /// Entering the catch state lets out 5 more units, capped by the line length of the rod.
    /// </summary>
    private void FishCatchState_OnEnter()
    {
        SetRopeLenght(+5, currentRodFishingLineComponent.rod);
    }

    void OnDisable()
    {
        FishCatchState.OnEnter -= FishCatchState_OnEnter;
    }

    void Update()
    {
        ObiLineOut = 0.1f + PhisicsLineOut;

        // Clamping to [-1,0] and negating gives a target in [0,0.1]; a difference of -0.4 gives
        // 0.04, and any difference ≥ 0 gives 0.
        float tensionLoss = -Mathf.Clamp(currentRodFishingLineComponent.linelenghtDiferent, -1, 0) * .1f;

        // For a difference ≥ 0, the step grows with the difference: 2 moves up to
        // 2·smoothDeltaTime per frame, while 0 leaves compliance unchanged. Negative differences
        // use a fixed 0.1·smoothDeltaTime step.
        if (currentRodFishingLineComponent.linelenghtDiferent >= 0)
            obiRopeSegment_1.stretchCompliance = Mathf.MoveTowards(obiRopeSegment_1.stretchCompliance, tensionLoss, Time.smoothDeltaTime * (1f * currentRodFishingLineComponent.linelenghtDiferent));
        else
            obiRopeSegment_1.stretchCompliance = Mathf.MoveTowards(obiRopeSegment_1.stretchCompliance, tensionLoss, Time.smoothDeltaTime * .1f);

        // With no line out, compliance is forced to 0 whatever the tension.
        if (PhisicsLineOut == 0)
            obiRopeSegment_1.stretchCompliance = 0;

        if (obiRopeSegment_2)
        {
            // With no fish on the rod, compliance scales with stretch (scale 10 → 0.04); with a
            // fish it is 0.
            if (!currentRodFishingLineComponent.rod.currentFish)
            {
                obiRopeSegment_2.stretchCompliance = obiRopeSegment_2.stretchingScale * .004f;
            }
            else
            {
                obiRopeSegment_2.stretchCompliance = 0;
            }
        }

        // Stretching scale follows the line out, e.g. PhisicsLineOut 12 → 12.1.
        obiRopeSegment_1.stretchingScale = ObiLineOut;

        HandleMaxDistanceLineConnector();

    }

    /// <summary>
    /// Slack above line out is 0.1 without a fish in fight and 0.6 with one, e.g. 12 out gives 12.1
    /// or 12.6.
    /// </summary>
    void HandleMaxDistanceLineConnector()
    {
        if (UFS2.Gameplay.FishEntity.CurrentFishInFight == null)
            LineConnector_1.maxDistance = 0.1f + PhisicsLineOut;
        else
            LineConnector_1.maxDistance = 0.6f + PhisicsLineOut;
    }

    /// <summary>
    /// Writes connector 2's limit directly, so LineConnector_2 must be assigned.
    /// </summary>
    public void SetSegmentTwoLenght(float lenght)
    {
        LineConnector_2.maxDistance = lenght;
    }
    public void TryStretchLine(float force)
    {
    }

    /// <summary>
    /// A null rod falls back to the current rod. The cap is the saved line length of that rod's
    /// slot, so indexOfslot must be a valid slot index. Example: 40 out plus 5 gives 45 with a 100
    /// line, 42 with a 42 line, and negative totals stop at 0.
    /// </summary>
    public void SetRopeLenght(float amount, FRod rod = null)
    {
        rod = rod ?? RefferenceHelper.GetCurrentRod();
        float reelMinRopeOut = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[rod.indexOfslot].line.lenght;

        PhisicsLineOut += amount;
        PhisicsLineOut = Mathf.Clamp(PhisicsLineOut, 0, reelMinRopeOut);

    }

    /// <summary>
    /// Segments that are unassigned or have no Renderer are skipped; only Renderer.enabled changes.
    /// </summary>
    public void ToggleLineVisibility(bool setEnable)
    {
        Renderer renderer1;
        Renderer renderer2;
        Renderer renderer3;

        if (obiRopeSegment_1 && obiRopeSegment_1.TryGetComponent(out renderer1))
        {
            renderer1.enabled = setEnable;
        }
        if (obiRopeSegment_2 && obiRopeSegment_2.TryGetComponent(out renderer2))
        {
            renderer2.enabled = setEnable;
        }
        if (obiRopeSegment_3 && obiRopeSegment_3.TryGetComponent(out renderer3))
        {
            renderer3.enabled = setEnable;
        }
    }
}
