/*
 * Owns the rod's physical Obi line segment and the LineRenderer that draws the line from the reel
 * spool along the rod guides. A segment is spawned on demand, registered with the shared
 * late-fixed-update solver list and later removed from it. While a segment exists, each frame pins
 * its first connector to the rod's first guide point and derives strength and tension from how far
 * the line end sits beyond the paid-out length.
 */
using System.Collections.Generic;
using UnityEngine;
using Obi;
using UFS2.Helpers;
using UnityEngine.Events;
using UFS2.Gameplay;


public class FFishingLine : MonoBehaviour
{
    /// <summary>
    /// Rigidbody on the first rod line point; the spawned segment's first connector is jointed to
    /// it and pinned to its position.
    /// </summary>
    Rigidbody toRodConnector;
    [Tooltip("0-One segment, 1- Two segment, 2-There segment")]
    public GameObject[] ObiLinePrefab;
    public Transform[] rodLinePoints; 
    [HideInInspector] public FLineHandler currentLineHandler;               //Aktualny spawniony segment lini

    [HideInInspector] public LineRenderer lineRenderer;

    /// <summary>
    /// Recomputed each frame from stretch beyond the paid-out length, scaled by line and rod
    /// strength.
    /// </summary>
    public float currentLineStrenght;
    public float lineStrenght = 1f;
    float currentLineTension;

    /// <summary>
    /// Positive when the line end is farther from the rod connector than the paid-out length, so
    /// the line is stretched; negative when slack.
    /// </summary>
    public float linelenghtDiferent;
    public float ropeToHookDistance;
                                  
    [HideInInspector] public ObiLateFixedUpdater obiFixedUpdater;
    [HideInInspector] public ObiSolver obiSolver;

    int currentLineTypeIndex;

    [HideInInspector] public FRod rod;
    Transform waterPlane;

    public UnityEvent OnLineCut;

    public float CurrentLineTension
    {
        get
        {
            return currentLineTension;
        }

        set
        {
            currentLineTension = value;
        }
    }

    private void Start()
    {       
        obiFixedUpdater = FindObjectOfType<ObiLateFixedUpdater>();
        rod = GetComponent<FRod>();
        lineRenderer = GetComponent<LineRenderer>();
        // rodLinePoints needs at least one element carrying a Rigidbody; every distance in this
        // class is measured from it.
        toRodConnector = rodLinePoints[0].GetComponent<Rigidbody>();
    }
    
    private void OnGUI()
    {
        if (!GameManager.IsDevModeAllowed)
            return;

        if (!RefferenceHelper.GetCurrentLineHandler())
            return;

        string text = "Tension: " + CurrentLineTension + "\n";
        text += " RopeLength: " + currentLineHandler.GetRopeLenght() + "\n";
        text += " LineDiferent: " + GetLineDiferent();

        if (Camera.main == null) return;
        // The label is drawn 155 px from the left and 255 px above the bottom edge, sized to fit
        // the text.
        Vector3 offset = new Vector3(155, 255);
        Vector2 size = GUI.skin.label.CalcSize(new GUIContent(text));
        GUI.Label(new Rect(offset.x, Screen.height - offset.y, size.x, size.y), text);
    }

    private void Update()
    {
        if (!currentLineHandler)
            return;

        linelenghtDiferent = GetLineDiferent();
        ropeToHookDistance = Vector3.Distance(toRodConnector.transform.position, currentLineHandler.LineConnector_1.transform.position);

        // Moving the first connector every frame keeps the segment's rod end on the rod as the rod
        // moves.
        if(currentLineHandler)
            currentLineHandler.LineConnector_0.transform.position = toRodConnector.transform.position;

        // Example: stretch 0.5, lineStrenght 1 and maxRodStrength 50 give 0.5 × (1 + 0.5) = 0.75;
        // stretch of 1 or more caps the factor at 1, and slack gives 0.
        float maxRodStrenght = rod.maxRodStrength * 0.01f;
        currentLineStrenght = Mathf.Clamp01(linelenghtDiferent) * (lineStrenght + maxRodStrenght);
        

        // Outside a fish fight tension is the stretch limited to 0..0.05, so 0.2 becomes 0.05;
        // during a fight this class leaves CurrentLineTension to other writers.
        if (rod && !FishEntity.CurrentFishInFight)
            CurrentLineTension = Mathf.Clamp(linelenghtDiferent,0f,0.05f);
    }

    void LineWaterDisplacement()
    {
        if (!currentLineHandler)
            return;

        if (!waterPlane)
            return;

        for (int i = 0; i < currentLineHandler.obiRopeSegment_1.activeParticleCount; i++)
        {
            float particlePosY = currentLineHandler.obiRopeSegment_1.GetParticlePosition(i).y;
            float waterPlaneY = waterPlane.position.y;
        }

    }

    public void RenderLine()
    {
        if (!currentLineHandler)
            return;

        int i = 0;
        bool blockLineByFinger = rod.currentReel.isBlockLineByFinger;

        // One extra point is reserved for the finger point when an open-bail Normal reel has the
        // line held by a finger; the branches below fill exactly that many positions.
        if (rod.currentReel.isBailOpen & blockLineByFinger & rod.currentReel.type == FReel.Type.Normal)
        {
            lineRenderer.positionCount = rodLinePoints.Length + 3;
        }
        else
        {
            lineRenderer.positionCount = rodLinePoints.Length + 2;
        }

        lineRenderer.SetPosition(i, rod.currentReel.szpulaCenterPoint.position);
        i++;

        // An open bail on a Normal reel routes the line from the spool lip (and then the finger);
        // otherwise it runs over the roller.
        if (rod.currentReel.isBailOpen && rod.currentReel.type == FReel.Type.Normal) 
        {
            lineRenderer.SetPosition(i, rod.currentReel.linePointSzpula.position);
            i++;

            if (blockLineByFinger)
            {
                lineRenderer.SetPosition(i, rod.currentReel.lineFingerPoint.position);
                i++;
            }
        } 
        else
        {
            lineRenderer.SetPosition(i, rod.currentReel.linePointRoter.position);
            i++;
        }

        // Guide points are written from the last array entry down to the first, so the rendered
        // line ends at rodLinePoints[0], where the Obi segment begins.
        for (int j = rodLinePoints.Length;j>0;j--)
        {
            lineRenderer.SetPosition(i, rodLinePoints[j-1].position);
            i++;
        }
    }
    

    public void CreateObiFishingLine(int currentLineTypeIndex)
    {
        if (!rod.currentReel)
            return;

        // At most one segment exists; DestroyObiLine must run before a different line type can be
        // spawned.
        if (currentLineHandler)
            return;

        // The index selects a prefab by segment count as the array's tooltip describes; the
        // instance is parented under the updater's transform.
        GameObject newObiLine = Instantiate(ObiLinePrefab[currentLineTypeIndex], toRodConnector.transform.position, Quaternion.identity, obiFixedUpdater.transform);
        currentLineHandler = newObiLine.GetComponent<FLineHandler>();
        currentLineHandler.currentRodFishingLineComponent = this;

        currentLineHandler.transform.position = toRodConnector.transform.position;
        currentLineHandler.LineConnector_0.connectedBody = toRodConnector;

        obiSolver = currentLineHandler.GetComponent<ObiSolver>();
        // The updater steps only solvers in its list, so the new segment simulates only after this
        // registration.
        this.obiFixedUpdater.solvers.Add(obiSolver);
    }

    public void DestroyObiLine()
    {
        if (currentLineHandler)
        {
            ObiSolver obiSolver = currentLineHandler.GetComponent<ObiSolver>();
            // Unregistering before Destroy keeps the updater from stepping a destroyed solver;
            // clearing the field lets CreateObiFishingLine spawn again.
            this.obiFixedUpdater.solvers.Remove(obiSolver);
            Destroy(currentLineHandler.gameObject);
            currentLineHandler = null;
        }
    }

    private float GetLineDiferent()
    {
        if (!currentLineHandler)
            return 0f;

        return Vector3.Distance(currentLineHandler.LineConnector_1.transform.position, toRodConnector.transform.position) - currentLineHandler.ObiLineOut;
    }

    /// <summary>
    /// Scales current stretch by a weight, e.g. weight 2 with stretch 0.3 gives 0.6; slack yields a
    /// negative value and no segment yields 0.
    /// </summary>
    public float GetTension(float weight)
    {
        return weight * GetLineDiferent();
    }
}
