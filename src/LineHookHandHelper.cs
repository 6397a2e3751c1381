/*
 * Moves a hook or lure onto jointHookPoint and draws a straight line to it from a hand point.
 * Setup saves the tackle's old hinge body, rewires the hinge, and copies the rod line's material
 * and width. LateUpdate follows the hand point and redraws the two-point line. OnDestroy restores
 * the old hinge body, so Setup must have run first.
 */
using UnityEngine;

public class LineHookHandHelper : MonoBehaviour
{
    public LineRenderer lineRenderer;

    public Transform jointHookPoint;

    Transform startPointHandle;
    Transform endPointHandle;


    Rigidbody firstHookLureConnectBody;

    // Start is called before the first frame update
    void Start()
    {
        if (lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }
    }

    private void LateUpdate()
    {
        if (startPointHandle != null)
        {

            transform.position = startPointHandle.position;

            RenderLine();


        }
    }


    public void Setup(Transform startPoint, Transform HookLure, LineRenderer currentLinerenderer)
    {
        startPointHandle = startPoint;

        HookLure.position = HookLure.transform.position;
        firstHookLureConnectBody = HookLure.GetComponent<HingeJoint>().connectedBody;
        HookLure.GetComponent<HingeJoint>().connectedBody = jointHookPoint.GetComponent<Rigidbody>();
        endPointHandle = HookLure;


        lineRenderer.material = currentLinerenderer.material;
        lineRenderer.widthCurve = currentLinerenderer.widthCurve;

    }



    void RenderLine()
    {

        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, startPointHandle.transform.position);
        lineRenderer.SetPosition(1, endPointHandle.position);

    }


    private void OnDestroy()
    {
        endPointHandle.GetComponent<HingeJoint>().connectedBody = firstHookLureConnectBody;
    }
}
