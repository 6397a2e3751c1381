/*
 * Holds the parts of one Obi line prefab, with up to three rope segments and spring-joint ends,
 * and keeps the visible rope in step with the physics length. Start caches each present end
 * connector's rigidbody. Every frame, once a FishingLine has registered, the first rope's
 * stretching scale eases toward 120% of PhisicsLineOut at 2 units per second. The first spring's
 * maxDistance takes PhisicsLineOut directly.
 */
using Obi;
using UnityEngine;

public class LineHandler : MonoBehaviour
{
    public ObiRope obiRopeSegment_1;
    public ObiRope obiRopeSegment_2;
    public ObiRope obiRopeSegment_3;


    public Transform LineConnector_0;
    public SpringJoint LineConnector_1;
    public SpringJoint LineConnector_2;
    public SpringJoint LineConnector_3;
    [HideInInspector] public FishingLine currentRodFishingLineComponent;

    [HideInInspector]
    public ObiParticleAttachment toRodConnector;


    public float PhisicsLineOut;
    public float ObiLineOut;



    public Rigidbody EndLineRigidbody_1;
    public Rigidbody EndLineRigidbody_2;
    public Rigidbody EndLineRigidbody_3;

    public LineType lineType = LineType.TwoSegment;

    public Material pointConnectorColorValid;
    public Material pointConnectorColorInvalid;

    void Start()
    {


        ObiLineOut = obiRopeSegment_1.stretchingScale;
        PhisicsLineOut = LineConnector_1.maxDistance;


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


    }

    private void Update()
    {



        if (currentRodFishingLineComponent == null)
        {
            return;
        }


        // With no line out the visual length jumps to 0 instead of easing. For example,
        // PhisicsLineOut 10 gives a target of 12.
        if (PhisicsLineOut == 0)
        {
            ObiLineOut = 0;
        }
        ObiLineOut = Mathf.MoveTowards(ObiLineOut, PhisicsLineOut + (PhisicsLineOut * 0.2f), Time.deltaTime * 2);


        obiRopeSegment_1.stretchingScale = ObiLineOut;
        LineConnector_1.maxDistance = PhisicsLineOut;





    }




    /// <summary>
    /// Gives segment two's spring limit and rope stretch the same value. Lines without a second
    /// connector ignore the call.
    /// </summary>
    public void SetSegmentTwoLenght(float value)
    {
        if (!LineConnector_2)
        {
            return;
        }
        LineConnector_2.maxDistance = value;

        obiRopeSegment_2.stretchingScale = value;

    }



    public enum LineType
    {
        None,
        OneSegment,
        TwoSegment,
        ThereSegment

    }
}
