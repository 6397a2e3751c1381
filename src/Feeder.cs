/*
 * Attaches a feeder to the end of a three-segment line. Link finds the LineHandler through the
 * connector's parent, takes its FishingLine, and proceeds only when that line already holds this
 * feeder. It then moves the feeder onto the connector, hinges it there and hides the connector
 * mesh.
 */
using UnityEngine;

public class Feeder : MonoBehaviour
{

    [HideInInspector]
    public Rigidbody linkConnectorUp;
    public HingeJoint hingeJointUp;

    [HideInInspector]
    public FishingLine currentFishingLine;

    [HideInInspector]
    public Rigidbody rigidbody;
    [HideInInspector]
    public WaterDisplacementObject waterDisplacementObject;



    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }



    public void Link(Rigidbody connector)
    {

        if (connector.transform.parent.GetComponent<LineHandler>().lineType != LineHandler.LineType.ThereSegment)
        {
            return;
        }

        currentFishingLine = connector.transform.parent.GetComponent<LineHandler>().currentRodFishingLineComponent;

        // ConnectFeeder assigns the line's feeder before calling Link, so only the tackle
        // registered on that line gets attached.
        if (currentFishingLine.feeder != this)
        {
            return;
        }
        currentFishingLine.feeder = this;
        linkConnectorUp = connector;
        transform.position = linkConnectorUp.position;
        hingeJointUp.connectedBody = linkConnectorUp;


        linkConnectorUp.GetComponent<MeshRenderer>().enabled = false;

    }









}
