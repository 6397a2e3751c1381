/*
 * Simulates one fish's life cycle. Age grows only while the fish is unseen and moving freely, and
 * age drives its scale, weight and displayed sub-model. When age reaches maxTimeLife or the reset
 * point, or feed is at zero, the fish restarts at age zero with full feed. Each frame it also
 * hides free-moving fish farther than 20 units from the active camera. It cuts a hooked fish loose
 * when probes find a water surface above but no terrain below. Switching sub-models re-caches the
 * renderer, animator, config and IK references the rest of the class uses.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class FishStats : MonoBehaviour
{
    public GameManager.FishSpecies fishSpecies;
    public string fishNameKey = "";
    [Range(0, 100)]
    public float currentFeed = 100;
    public float hungryFactor = 0.1f;
    public float currentTimeLife;
    public float maxTimeLife = 1000;
    /// <summary>
    /// When above zero, this is an earlier age at which the fish restarts. At zero, only
    /// maxTimeLife or empty feed triggers a restart.
    /// </summary>
    [HideInInspector] public float resetTimeLife;
    public bool randomTimeLifeOnStart = true;

    public float current_weight = 0.1f, maxWeight = 12, minWeight = 0.1f;
    public AnimationCurve weightScaleCurve;

    [Range(0, 1)]
    public float current_strenght = 1;

    public FishType fishType;
    public enum FishType { Spokojnego_żeru, Drapieżnik }

    public FishDeepType fishDeepType;
    public enum FishDeepType { Ogólny, Denny, Powierzchowny }

    [HideInInspector] public FishSystem fishSystem;
    public bool isDebugText;
    public TextMesh debugText;

    public float minScale = 0.1f;
    public float maxScale = 2;

    public GameObject[] typeSubModel;

    [HideInInspector] public Animator fishAnimator;
    [HideInInspector] public FishObjectConfig fishObjectConfig;
    [HideInInspector] public Renderer m_Renderer;
    public bool isRenderRange = true;
    /// <summary>
    /// Starts at 0, so the first sub-model is both the one deactivated and the one activated on
    /// first setup.
    /// </summary>
    private int indexOfModel;

    FishMovement fishMovement;

    void Start()
    {
        fishSystem = FindObjectOfType<FishSystem>();
        fishMovement = GetComponent<FishMovement>();


        // firstSetup bypasses the same-index check so the components get cached. Update reads
        // m_Renderer and fishAnimator without first checking them for null.
        SwitchModels(indexOfModel, true);

        if (randomTimeLifeOnStart)
        {
            // Random starting age within the first 40% of life, e.g. 0 to 400 of 1000. Feed is an
            // integer from 40 to 99.
            currentTimeLife = Random.Range(0f, maxTimeLife * 0.4f);
            currentFeed = Random.Range(40, 100);
        }

    }

    void Update()
    {
        if (ScriptsHandler.Instance)
        {
            Camera cameraCheck;

            // While the free camera is active, distances are measured from it; otherwise from the
            // player's current view camera.
            if (ScriptsHandler.Instance.playerManager.freeCamera.gameObject.activeSelf)
            {
                cameraCheck = ScriptsHandler.Instance.playerManager.freeCamera.GetComponent<Camera>();
            }
            else
            {
                cameraCheck = ScriptsHandler.Instance.m_PlayerMain.currentCameraView;
            }
            

            if (cameraCheck && isRenderRange)
            {
                // Culling applies only in free movement, so a hooked or otherwise engaged fish
                // stays rendered at any distance.
                if (Vector3.Distance(transform.position, cameraCheck.transform.position) > 20 && fishMovement.stage == FishMovement.Stage.freeMove)
                {
                    if (m_Renderer.enabled)
                    {
                        m_Renderer.enabled = false;
                        fishAnimator.enabled = false;
                    }
                }
                else
                {
                    if (!m_Renderer.enabled)
                    {
                        m_Renderer.enabled = true;
                        fishAnimator.enabled = true;
                        // The animator is rebound when re-enabled after being switched off by
                        // distance culling.
                        fishAnimator.Rebind();
                    }
                }
            }

            // Calls the local function declared at the end of Update.
            CheckIsCorrectTerrainPosition();
        }


        if (m_Renderer != null)
        {


            // A renderer disabled by distance culling is also not visible, so far-away fish keep
            // ageing.
            if (!m_Renderer.isVisible && fishMovement.stage == FishMovement.Stage.freeMove)
            {
                // MoveTowards clamps at maxTimeLife, which makes the exact equality check below
                // reachable.
                currentTimeLife = Mathf.MoveTowards(currentTimeLife, maxTimeLife, Time.deltaTime);

                if (currentTimeLife == maxTimeLife || currentFeed <= 0 || (resetTimeLife > 0 && currentTimeLife >= resetTimeLife))
                {
                    currentTimeLife = 0;
                    currentFeed = 100;
                    // Restarting also returns the fish to the first sub-model.
                    SwitchModels(0);
                }
            }

        }

        // Example: age 250 of 1000 gives 0.25, so weight is 12 × 0.25 = 3 kg. If the curve returns
        // 0.5 there, scale is 0.1 + 1.9 × 0.5 = 1.05.
        float weightPropo = currentTimeLife / maxTimeLife;
        float currentWPoint = weightScaleCurve.Evaluate(weightPropo);
        float currentCurvedScale = minScale + (maxScale - minScale) * currentWPoint;
        transform.localScale = new Vector3(currentCurvedScale, currentCurvedScale, currentCurvedScale); //Prawidlowa skala obrazuje wage

        current_weight = maxWeight * weightPropo;

        //Model Switcher

        if (typeSubModel.Length != 0)
        {
            // Life is split evenly across the models. With 1000 life and 4 models, each covers
            // 250, so age 620 selects index 2.
            float sumaryPropor = maxTimeLife / typeSubModel.Length; //Jak czesto przelaczac modele aoby bylo idealnie
            int floatOfIndex = (int)(currentTimeLife / sumaryPropor);
            SwitchModels(floatOfIndex);
        }


        //Debugger

        if (isDebugText)
        {
            if (debugText != null)
                if (Camera.main != null)
                {
                    // The first frame with debugging on only activates the text; its content and
                    // facing update from the next frame.
                    if (!debugText.gameObject.activeSelf)
                    {
                        debugText.gameObject.SetActive(true);

                    }
                    else
                    {
                        debugText.text = current_weight.ToString("F2") + "kg weight\n";
                        debugText.text += currentFeed.ToString("F1") + "% full";
                        // Billboards the text so it faces the same way as the main camera.
                        debugText.transform.LookAt(debugText.transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
                    }
                }
        }
        else
        {
            if (debugText != null && debugText.gameObject.activeSelf)
                debugText.gameObject.SetActive(false);
        }


        void CheckIsCorrectTerrainPosition()
        {
            if (fishMovement.stage == FishMovement.Stage.hooked)
            {
                Vector3 deep = ProbeDeep();
                // z is the world height of the water surface above the fish, and x stays 0 when
                // the downward terrain ray misses. So a hooked fish with water overhead but no
                // terrain beneath is cut off.
                if (deep.z > 0 && deep.x == 0)
                    ScriptsHandler.Instance.m_PlayerMain.CutFish();
            }
        }
    }

    Vector3 ProbeDeep()
    {
        // Both rays are unlimited in length and layer-filtered. A missed ray leaves its components
        // at zero.
        int layerMaskTerrain = LayerMask.GetMask("Terrain");
        Vector3 distances = Vector3.zero;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMaskTerrain))
        {
            distances.x = hit.distance; //Miara do terrainu ryby

        }

        int layerMaskWater = LayerMask.GetMask("WaterObject");
        RaycastHit hitWater;
        if (Physics.Raycast(transform.position, Vector3.up, out hitWater, Mathf.Infinity, layerMaskWater))
        {
            distances.y = hitWater.distance; //Miara do powierchni wody
            distances.z = hitWater.point.y; //Wysokosc punktu na powierchnii wody
        }

        return distances;
    }

    void SwitchModels(int newIndex, bool firstSetup = false)
    {
        // An index past the end, as when age equals maxTimeLife, leaves the current model in
        // place.
        if (typeSubModel.Length <= newIndex)
            return;

        if (indexOfModel == newIndex && !firstSetup)
            return;
        // The old model is hidden before the new one is shown. On first setup both indices match,
        // so that model ends up active.
        typeSubModel[indexOfModel].SetActive(false);
        typeSubModel[newIndex].SetActive(true);

        //Setup Calibration for overriding commponents select
        m_Renderer = typeSubModel[newIndex].GetComponentInChildren<Renderer>();
        fishAnimator = typeSubModel[newIndex].GetComponent<Animator>();
        fishObjectConfig = typeSubModel[newIndex].GetComponent<FishObjectConfig>();
        // The config gets the root Rigidbody so its torque kicks move the whole fish.
        fishObjectConfig.rigibody = GetComponent<Rigidbody>();

        indexOfModel = newIndex;

        // If the new model has no CCDIK, the previous model's solver stays cached.
        if (typeSubModel[newIndex].GetComponent<CCDIK>())
        {
            currentCCDIK = typeSubModel[newIndex].GetComponent<CCDIK>();
        }

    }

    CCDIK currentCCDIK;

    /// <summary>
    /// Enabling detaches the IK target into world space with weight 0.3. Disabling reparents it to
    /// the fish with weight 0. The parent checks make repeated calls with the same argument do
    /// nothing.
    /// </summary>
    public void setCCDIKSystem(bool enabled = true)
    {
        if (!currentCCDIK)
            return;

        if (enabled)
        {
            if (currentCCDIK.solver.target.transform.parent == null)
                return;

            currentCCDIK.solver.target.transform.SetParent(null);
            currentCCDIK.solver.IKPositionWeight = 0.3f;
        }
        else
        {
            if (currentCCDIK.solver.target.transform.parent != null)
                return;

            currentCCDIK.solver.target.transform.SetParent(transform);
            currentCCDIK.solver.IKPositionWeight = 0;
        }

    }

    public void AddFishToFishSystem()
    {
        if (fishSystem == null)
            return;
        fishSystem.AddInwaterFishObject(this);
    }

    public void DeleteFishfromFishSystem()
    {
        if (fishSystem == null)
            return;
        fishSystem.DeleteInwaterFishObject(this);
    }

    void OnDestroy()
    {
        // Keeps the registry free of destroyed fish.
        DeleteFishfromFishSystem();
    }
}
