/*
 * Hangs a float on the end of a two-segment line and lets the player set fishing depth. Link
 * accepts only two-segment connectors whose line already holds this float. It moves the float onto
 * the connector, hinges it, sets the second segment to currentFloatDeepth and hides the connector
 * mesh. Each frame it applies depth input and toggles a surface particle effect.
 */
using UnityEngine;

public class Float : MonoBehaviour
{

    [HideInInspector]
    public Rigidbody linkConnectorUp;
    public HingeJoint hingeJointUp;

    [HideInInspector]
    public FishingLine currentFishingLine;
    [HideInInspector]
    public float currentFloatDeepth = 0.15f;
    [HideInInspector]
    public Rigidbody rigidbody;
    [HideInInspector]
    public WaterDisplacementObject waterDisplacementObject;

    public ParticleSystem smuuggeParticle;



    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        waterDisplacementObject = GetComponent<WaterDisplacementObject>();

        if(smuuggeParticle != null)
        {
            if(smuuggeParticle.isPlaying)
            smuuggeParticle.Stop();
        }
    }

    // Update is called once per frame
    void Update()
    {
        SetDeepth();
        ShowWaterFX();
    }



    public void Link(Rigidbody connector)
    {

        if (connector.transform.parent.GetComponent<LineHandler>().lineType != LineHandler.LineType.TwoSegment)
        {
            return;
        }

        currentFishingLine = connector.transform.parent.GetComponent<LineHandler>().currentRodFishingLineComponent;

        if (currentFishingLine.fishingFloat != this)
        {
            return;
        }
        currentFishingLine.fishingFloat = this;
        linkConnectorUp = connector;
        transform.position = linkConnectorUp.position;
        hingeJointUp.connectedBody = linkConnectorUp;

        currentFishingLine.currentLineHandler.SetSegmentTwoLenght(currentFloatDeepth);


        linkConnectorUp.GetComponent<MeshRenderer>().enabled = false;

    }


    /// <summary>
    /// Each up or down press moves depth by 0.1 m within 0.15 to 2 m, resizes segment two and shows
    /// the value to one decimal. For example, 1.95 up gives 2.0 and 0.2 down gives 0.15. Pressing
    /// both in one frame returns to the start value unless a clamp intervenes. Nothing changes
    /// while the hook's deepProbe.z is above 0.
    /// </summary>
    void SetDeepth()
    {
        if (currentFishingLine.hook.waterDisplacementObject.deepProbe.z > 0) return;
        if (InputManager.isDeepthFloatUp)
        {
            currentFloatDeepth += 0.1f;

            currentFloatDeepth = Mathf.Clamp(currentFloatDeepth, 0.15f, 2);

            currentFishingLine.currentLineHandler.SetSegmentTwoLenght(currentFloatDeepth);
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_FLOAT_DEEPTH_TO") + currentFloatDeepth.ToString("F1") + " m", ScriptsHandler.Instance.m_Canvas.transform, true, true);
        }
        if (InputManager.isDeepthFloatDown)
        {
            currentFloatDeepth -= 0.1f;

            currentFloatDeepth = Mathf.Clamp(currentFloatDeepth, 0.15f, 2);        

            currentFishingLine.currentLineHandler.SetSegmentTwoLenght(currentFloatDeepth);
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_FLOAT_DEEPTH_TO") + currentFloatDeepth.ToString("F1") + " m", ScriptsHandler.Instance.m_Canvas.transform, true, true);
        }
    }

    void ShowWaterFX()
    {
        if (smuuggeParticle == null) return;
        Vector3 pos = this.transform.position;

        // The effect plays only while the float is within 0.05 of waterHeightPosition,
        // hook.takeFish is null and the speed exceeds 0.1. In every other case it is stopped.
        if (pos.y >= waterDisplacementObject.waterHeightPosition - 0.05f && pos.y <= waterDisplacementObject.waterHeightPosition + 0.05f && currentFishingLine.hook.takeFish == null)
        {
            if (rigidbody.velocity.magnitude > 0.1f)
        {
           if(!smuuggeParticle.isEmitting)
                smuuggeParticle.Play();
        }
        else
        {
            if(smuuggeParticle.isPlaying)
            smuuggeParticle.Stop();
        }
        }
        else
        {
            if (smuuggeParticle.isPlaying)
                smuuggeParticle.Stop();
        }
           
    }




}
