/*
 * Builds and drives one rod's fishing line. Start reads the equipped rod type from save data and
 * picks a line prefab index and the tackle to build: a lure for spinning, float plus hook plus
 * bait for float rods, feeder plus hook plus bait for feeder rods. It then spawns the Obi rope
 * line and the reel, and the reel setup applies the line material and strength. Tackle attaches in
 * coroutines at frame end, once currentLineHandler exists. Each physics step pushes ropeOut into
 * the LineHandler and recomputes tension from how far the line's first end sits beyond the allowed
 * length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class FishingLine : MonoBehaviour
{

    [Tooltip("wytrzymalóśc zylki w kg")]
    public float lineMaxStrength = 2f;


    [HideInInspector] public Rigidbody toRodConnector;
    Transform ObiLinesSolverContainer;
    public Transform[] rodLinePoints;

    public Reel reel;
    public Float fishingFloat;
    public Feeder feeder;
    public Hook hook;
    public Lure lure;
    public FishMovement fishObject;
    public WaterDisplacementObject lastPointDisplacement;
    [HideInInspector] public LineHandler currentLineHandler;
    [HideInInspector] public Transform handFishHandPoint;
    LineRenderer lineRenderer;
    [HideInInspector] public LineHookHandHelper lineHookHandHelper;





    /// <summary>
    /// Length of line let out. FixedUpdate copies it into LineHandler.PhisicsLineOut, which bounds
    /// the first segment's spring joint, and RollLine lowers it.
    /// </summary>
    public float ropeOut;
    [Tooltip("odleglosc w metrach pomiedzy przelotką a koncem żyłki do haczyka")]
    public float ropeToHookDistance;
    [Tooltip("Napiecie żyłki według jej wytrzymałości, 1 = zrywa")][Range(0, 1)]
    public float ropeTension;

    [Tooltip("Napiecie żyłki roznicy zyłki Out a dystansu")]
    public float ropeRoznicaTension;

    /// <summary>
    /// Index into ScriptsHandler.fishingObiLinesPrefab, set by rod type in Start.
    /// </summary>
    [HideInInspector] public int currentLineTypeIndex = 0;
    [HideInInspector] Rod currRod;





    void Start()
    {
        currRod = GetComponent<Rod>();
        lineRenderer = GetComponent<LineRenderer>();
        toRodConnector = rodLinePoints[0].GetComponent<Rigidbody>();
        ObiLinesSolverContainer = FindObjectOfType<Obi.ObiSolver>().transform;



        // The rod item is found by the ID in this rod's equipped slot. Its type alone picks the
        // prefab index (0, 1 or 2) and which tackle exists, so a new type needs a case here and a
        // prefab at the matching index.
        switch (GameManager.Instance.gameRods[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].rod.ID)].type)
        {
            case GameManager.GameRods.Type.Spinning:
                currentLineTypeIndex = 0;
                BuildLure();
                break;
            case GameManager.GameRods.Type.Float:
                currentLineTypeIndex = 1;
                BuildFloat();
                BuildHook();
                BuildBait();
                break;
            case GameManager.GameRods.Type.Feeder:
                currentLineTypeIndex = 2;
                BuildFeeder();
                BuildHook();
                BuildBait();
                break;

        }







        // Runs after the Build calls because their coroutines connect only at frame end, by which
        // time currentLineHandler is set. BuildReel must follow the line because SetLineMaterial
        // writes to currentLineHandler's rope segments.
        CreateObiFishingLine();
        BuildReel();

    }

    private void FixedUpdate()
    {
        if(currentLineHandler != null)
        {
            // Measures the straight distance from rod connector to the last tackle point, not the
            // rope length. lastPointDisplacement comes from BuildLure or BuildHook, whichever the
            // rod type built.
            ropeToHookDistance = Vector3.Distance(lastPointDisplacement.transform.position, toRodConnector.transform.position);

            currentLineHandler.PhisicsLineOut = ropeOut;


            CalculateTension();
        }
    }






    // Update is called once per frame
    void Update()
    {
        ropeRoznicaTension = getLineDiferent();




    }


    float lastDstLineOut;
    /// <summary>
    /// Returns how much ropeToHookDistance grew since the previous call, times 100 and capped.
    /// Growth of 0.3 gives 30, growth of 1.5 gives 100, and any shortening gives 0. Each call
    /// overwrites lastDstLineOut, so a second call in the same step returns 0.
    /// </summary>
    float GetVeloByLineOut()
    {
        float dist = ropeToHookDistance - lastDstLineOut;


        lastDstLineOut = ropeToHookDistance;
        return Mathf.Clamp01(dist) * 100f;
    }

    /// <summary>
    /// Positive when the first line end sits farther from the rod connector than PhisicsLineOut
    /// allows, negative while slack, and 0 with no handler. For example, 12.4 m apart with 12 m out
    /// gives 0.4.
    /// </summary>
    public float getLineDiferent()
    {
        if (currentLineHandler != null)
        {
            return Vector3.Distance(currentLineHandler.LineConnector_1.transform.position, toRodConnector.transform.position) - currentLineHandler.PhisicsLineOut;
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// Spawns the prefab chosen by currentLineTypeIndex under the Obi solver's transform and
    /// registers this FishingLine on it. The tackle Link methods later read that back-reference
    /// through the connector's parent.
    /// </summary>
    void CreateObiFishingLine()
    {
        GameObject obiLine = Instantiate(ScriptsHandler.Instance.fishingObiLinesPrefab[currentLineTypeIndex], toRodConnector.position, Quaternion.identity, ObiLinesSolverContainer);
        currentLineHandler = obiLine.GetComponent<LineHandler>();
        currentLineHandler.currentRodFishingLineComponent = this;


        currentLineHandler.transform.position = toRodConnector.position;
        currentLineHandler.LineConnector_0.transform.position = toRodConnector.position;
        // LineConnector_0 is welded to the rod body, and LineConnector_1's spring is tied to that
        // same body. As a result, maxDistance (PhisicsLineOut) limits how far the first line end
        // can move from the rod.
        currentLineHandler.LineConnector_0.gameObject.AddComponent<FixedJoint>().connectedBody = toRodConnector;
        currentLineHandler.LineConnector_1.connectedBody = toRodConnector;
    }

    /// <summary>
    /// Resolves the reel's catalogue index from the equipped unique ID, spawns its model at the
    /// reel container origin and copies its strength. SetLineMaterial is called here because it
    /// also paints reel.szpulaObject, so reel must already be set.
    /// </summary>
    void BuildReel()
    {

        int id = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Reel, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].reel.uniqueId);
        ;
        var szpulaOb = Instantiate(GameManager.Instance.gameReels[id].GetModelPrefab(), currRod.reelContainer);
        szpulaOb.transform.localPosition = Vector3.zero;
        reel = szpulaOb.GetComponent<Reel>();
        reel.currentRod = currRod;

        reel.maxReelStrength = GameManager.Instance.gameReels[id].strength;

        SetLineMaterial();
    }

    void BuildLure()
    {
        // Lures take the catalogue index straight from the slot's bait ID, with no unique-ID
        // lookup. The lure becomes the point that ropeToHookDistance measures to.
        int id = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].bait.ID;

        var prefab = GameManager.Instance.gameBaits[id].GetModelPrefab();
        lure = Instantiate(prefab, null).GetComponent<Lure>();
        lastPointDisplacement = lure.GetComponent<WaterDisplacementObject>();
        lure.GetComponent<BaitStats>().baitID = id;
        StartCoroutine(ConnectLure());
    }

    void BuildFloat()
    {
        int id = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Float, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].ffloat.uniqueId);
        ;
        var prefab = GameManager.Instance.gameFloats[id].GetModelPrefab();
        fishingFloat = Instantiate(prefab, null).GetComponent<Float>();
        StartCoroutine(ConnectFloat());
    }
    void BuildHook()
    {
        int id = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Hook, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].hook.uniqueId);
        var prefab = GameManager.Instance.gameHooks[id].GetModelPrefab();
        hook = Instantiate(prefab, null).GetComponent<Hook>();
        // The hook replaces lastPointDisplacement, so on float and feeder rods the distance is
        // measured to the hook.
        lastPointDisplacement = hook.GetComponent<WaterDisplacementObject>();
        hook.hookID = id;
        StartCoroutine(ConnectHook());
    }
    void BuildFeeder()
    {
        int id = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Feeder, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].feeder.uniqueId);
        var prefab = GameManager.Instance.gameFeeders[id].GetModelPrefab();
        feeder = Instantiate(prefab, null).GetComponent<Feeder>();
        StartCoroutine(ConnectFeeder());
    }

    /// <summary>
    /// Places the bait at the origin of the hook's bait container with zero rotation. It does
    /// nothing without a hook, as on spinning rods, so it must run after BuildHook.
    /// </summary>
    void BuildBait()
    {
        if (hook == null) return;

        int id = SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[currRod.indexOfslot].bait.ID;
        var prefab = GameManager.Instance.gameBaits[id].GetModelPrefab();
        hook.currentBait = Instantiate(prefab, hook.baitContainer);
        hook.currentBait.transform.localPosition = Vector3.zero;
        hook.currentBait.transform.localEulerAngles = Vector3.zero;

        hook.GetComponent<BaitStats>().baitID = id;
    }



    public IEnumerator ConnectLure()
    {
        // Waiting to frame end lets Start finish CreateObiFishingLine first, since Start calls the
        // Build methods before it.
        yield return new WaitForEndOfFrame();


        if (lure != null)
        {
            lure.linkConnectorUp = currentLineHandler.EndLineRigidbody_1;
            lure.currentFishingLine = this;
            handFishHandPoint = currentLineHandler.LineConnector_1.transform;
            lure.Link(currentLineHandler.EndLineRigidbody_1);
        }


    }





    IEnumerator ConnectFloat()
    {
        yield return new WaitForEndOfFrame();

        if (fishingFloat != null)
        {
            // The float sits on the first segment's end. Float.Link then sets the second segment's
            // length to the float depth.
            fishingFloat.linkConnectorUp = currentLineHandler.EndLineRigidbody_1;
            fishingFloat.currentFishingLine = this;
            fishingFloat.Link(currentLineHandler.EndLineRigidbody_1);
        }


    }

    IEnumerator ConnectHook()
    {
        yield return new WaitForEndOfFrame();


        if (hook != null)
        {
            // The hook hangs on the second segment's end, and the hand point becomes that
            // segment's connector.
            hook.linkConnectorUp = currentLineHandler.EndLineRigidbody_2;
            handFishHandPoint = currentLineHandler.LineConnector_2.transform;
            hook.currentFishingLine = this;
            hook.Link(currentLineHandler.EndLineRigidbody_2);
        }


    }

    IEnumerator ConnectFeeder()
    {
        yield return new WaitForEndOfFrame();


        if (feeder != null)
        {
            // Feeders go on the third segment's end, which Feeder.Link accepts only on a
            // three-segment line.
            feeder.linkConnectorUp = currentLineHandler.EndLineRigidbody_3;

            feeder.currentFishingLine = this;
            feeder.Link(currentLineHandler.EndLineRigidbody_3);
        }



    }




    /// <summary>
    /// Creates at most one helper, guarded by lineHookHandHelper. A lure is preferred over a hook,
    /// and with neither the helper is created without Setup.
    /// </summary>
    public void AddLineHelperHand()
    {
        if (lineHookHandHelper != null) return;
        lineHookHandHelper = Instantiate(ScriptsHandler.Instance.LineHandHelper).GetComponent<LineHookHandHelper>();
        if (lure != null)
        {
            lineHookHandHelper.Setup(handFishHandPoint, lure.transform, lineRenderer);
        }
        else if (hook != null)
        {
            lineHookHandHelper.Setup(handFishHandPoint, hook.transform, lineRenderer);
        }







    }


    /// <summary>
    /// Fills the LineRenderer from the spool to the rod tip. Slot 0 is the spool. Slot 1 is
    /// SzpulaLinepoint_1 when isKablagOpen is false, or SzpulaLinepoint_0 when it is true. After
    /// that come rodLinePoints in reverse order. With 4 rod points the count is 6: spool, spool
    /// point, then rod points 3, 2, 1, 0.
    /// </summary>
    public void RenderLine()
    {
        int index = 0, plusIndex = 2;
        lineRenderer.positionCount = rodLinePoints.Length + plusIndex;
        lineRenderer.SetPosition(index, reel.szpulaObject.transform.position); //szpula wyjściowa :) z reel
        index++;

        if (!reel.isKablagOpen)
        {
            lineRenderer.SetPosition(index, reel.SzpulaLinepoint_1.transform.position); //szpula wyjściowa :) z reel
            index++;
        }
        else
        {
            lineRenderer.SetPosition(index, reel.SzpulaLinepoint_0.transform.position); //szpula wyjściowa :) z reel
            index++;

        }



        for (int i = rodLinePoints.Length; i > 0; i--)
        {


            lineRenderer.SetPosition(index, rodLinePoints[i - 1].position); // linie ze szczytówki do reel
            index++;

        }




    }

    /// <summary>
    /// Lowers ropeOut toward 0 by speed per second and never goes below 0. For example, speed 2 at
    /// 50 fps removes 0.04 per frame. The result is passed to SetAnimationToIdleByLineOut.
    /// </summary>
    public void RollLine(float speed)
    {
        ropeOut = Mathf.MoveTowards(ropeOut, 0, Time.deltaTime * speed);
        ScriptsHandler.Instance.m_PlayerMain.SetAnimationToIdleByLineOut(ropeOut);

    }

    /// <summary>
    /// Applies the equipped line's material to each rope segment the prefab has and to the rod
    /// LineRenderer. It gives the reel spool a separate spool material and sets lineMaxStrength
    /// from the line's catalogue strength.
    /// </summary>
    public void SetLineMaterial()
    {

        int id = GameManager.Instance._playerData.GetItemIdByUniqueId(GameManager.ItemType.Line, SaveDataManager.Instance.GetCurrentPlayerData().PlayerSlotsEquip[GetComponent<Rod>().indexOfslot].line.uniqueId);
        ;
        var mat = GameManager.Instance.gameLines[id].GetMaterial();
        if (currentLineHandler.obiRopeSegment_1)
        {
            currentLineHandler.obiRopeSegment_1.GetComponent<MeshRenderer>().material = mat;
        }
        if (currentLineHandler.obiRopeSegment_2)
        {
            currentLineHandler.obiRopeSegment_2.GetComponent<MeshRenderer>().material = mat;
        }
        if (currentLineHandler.obiRopeSegment_3)
        {
            currentLineHandler.obiRopeSegment_3.GetComponent<MeshRenderer>().material = mat;
        }
        lineRenderer.material = mat;




        var szpulaMat = GameManager.Instance.gameLines[id].GetMaterialSzpula();
        reel.szpulaObject.GetComponent<MeshRenderer>().material = szpulaMat;

        lineMaxStrength = GameManager.Instance.gameLines[id].strength;

    }


    /// <summary>
    /// Clamps the excess length to -1..1, then multiplies and divides by lineMaxStrength, which for
    /// nonzero strength leaves the value unchanged. The final clamp then lifts negatives to 0. For
    /// example, 0.4 m over gives 0.4, 3 m over gives 1, and slack gives 0. Update rewrites
    /// ropeRoznicaTension unclamped between physics steps.
    /// </summary>
    void CalculateTension()
    {
        ropeRoznicaTension = getLineDiferent();




        ropeRoznicaTension = Mathf.Clamp(ropeRoznicaTension, -1, 1);

        ropeTension = (ropeRoznicaTension * lineMaxStrength) / lineMaxStrength;




        ropeTension = Mathf.Clamp(ropeTension, 0, 1.5f);



    }

    /// <summary>
    /// Tackle objects were instantiated with no parent, so they are destroyed here along with the
    /// rod line.
    /// </summary>
    private void OnDestroy()
    {
        if (fishingFloat) Destroy(fishingFloat.gameObject);
        if (feeder) Destroy(feeder.gameObject);
        if (hook) Destroy(hook.gameObject);
        if (lure) Destroy(lure.gameObject);
    }

}
