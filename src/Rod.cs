/*
 * Drives a rod's cast and bend. SetThrowTarget places a marker on water found by a downward
 * raycast, and Throw starts moving the line end rigidbody toward it. In FixedUpdate, Throwing
 * moves that body kinematically until it lands, then hands it back to physics, removes the marker
 * and marks the rod as cast. Update converts line tension into a 0–1 rod strength. BendControll
 * blends the CCDIK weight toward a tension-based value aimed at line connector 1. The line is
 * redrawn after each IK solve, and isDamage halts both per-frame paths.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class Rod : MonoBehaviour
{
    public Transform rHandPoser, reelContainer;

    [HideInInspector]
    public float targetThrowPower;

    private CCDIK _ccdik;

    [HideInInspector]
    public FishingLine fishingLine;

    public Vector2 cw;
    /// <summary>
    /// Set every Update to a value in [0,1] by CalculateRodTension.
    /// </summary>
    public float currentRodStrength;

    public bool isDamage;

    /// <summary>
    /// Slot index into PlayerSlotsEquip, used by Damage; -1 until assigned.
    /// </summary>
    [HideInInspector]
    public int indexOfslot = -1;

    public float throwRange = 60;

    public AudioClip woohhSound;

    /// <summary>
    /// True from Throw until the line end lands exactly on the marker.
    /// </summary>
    [HideInInspector]
    public bool isTrowing;

    public float maxBendWeight = .5f;
    public float maxRodStrength = 10;

    [HideInInspector]
    public GameObject throwTarget;
    [HideInInspector] public bool isTargetValid = true;

    private Rigidbody _rigibody;
    private AudioSource _audioSource;

    /// <summary>
    /// Set when a throw lands; cleared in FixedUpdate whenever ropeOut is 0.
    /// </summary>
    [HideInInspector]
    public bool isCast;

    /// <summary>
    /// Index into PlayerRods that OnDestroy writes to.
    /// </summary>
    [HideInInspector]
    public int rodIndex = -1;

    /// <summary>
    /// Distance at throw start; it sets the arc height and the point where the flight changes
    /// phase.
    /// </summary>
    private float StartThrowDst;

    void Start()
    {
        _rigibody = GetComponent<Rigidbody>();
        _ccdik = GetComponent<CCDIK>();
        _audioSource = GetComponent<AudioSource>();
        fishingLine = GetComponent<FishingLine>();

        // RenderLine runs after every IK solve, so the line is drawn from the bent rod.
        _ccdik.solver.OnPostUpdate += OnPostUpdate;
    }

    private void Update()
    {
        if (isDamage)
            return;

        CalculateRodTension();
    }

    private void FixedUpdate()
    {
        if (isDamage)
            return;

        Throwing();
        BendControll();

        if (fishingLine.ropeOut == 0)
            isCast = false;
    }
    /// <summary>
    /// Ukrywa jeden z Transform'ów, który domyślnie zmienia pozycjię miejsca rzutu, tak by ukryć marker szukający wody spod ziemi podczas czerpania wędki
    /// </summary>
    public void HideThrowTarget()
    {
        // GetComponentInChildren checks the object itself first, so this returns throwTarget's own
        // Transform and deactivates the whole marker object.
        throwTarget.GetComponentInChildren<Transform>().gameObject.SetActive(false);
    }
    /// <summary>
    /// Ustawia Transform (pozycję) miejsca przyszłego rzutu, jeżeli raycast puszczony w dół trafi w obiekt o nazwie "WaterObject".
    /// Raycast startuje 50m nad punktem i pomija warstwy "RiverCurrent", "Water" i "Bridges"
    /// </summary>
    /// <param name="range">zasięg z przodu gracza</param>
    /// <param name="camRotationX">mnożnik zasięgu z przodu gracza</param>
    /// <param name="visable">czy marker ma być widoczny</param>
    /// <returns>true, jeżeli znaleziono wodę</returns>
    public bool SetThrowTarget(float range, float camRotationX, bool visable = true)
    {
        if (throwTarget == null)
        {
            // The marker is created lazily and reused until DestroyThrowtarget removes it.
            throwTarget = Instantiate(ScriptsHandler.Instance.fishingThrowTargetPrefab, ScriptsHandler.Instance.transform);
        }

        //Ustawia czy będzie widać marker
        throwTarget.GetComponentInChildren<Transform>(true).gameObject.SetActive(visable);

        //Ustawia pozycjię rzutu do przodu
        Vector3 throwTargetPos = transform.position + ScriptsHandler.Instance.m_PlayerMain.transform.forward * range * camRotationX;

        //Znajduje wodę
        Vector3 throwTargetPosToWorldPoint = throwTargetPos;

        //maska dla Raycasta
        int mask = LayerMask.GetMask("RiverCurrent");
        // The mask is inverted in the raycast, so these three layers are ignored and the hit is
        // the first other surface below.
        mask |= LayerMask.GetMask("Water");
        mask |= LayerMask.GetMask("Bridges");

        RaycastHit hit;

        //ten raycast sprawdza wodę
        if (Physics.Raycast(throwTargetPos + Vector3.up * 50, -Vector3.up, out hit, Mathf.Infinity, ~mask))
        {
            // Only an object named exactly "WaterObject" counts. If the ray hits nothing, the
            // marker keeps its position and visibility and the method returns false.
            if (hit.transform.name == "WaterObject")
            {
                //Ustawianie pozycji dla wody
                throwTargetPosToWorldPoint = hit.point;
                throwTarget.transform.position = new Vector3(throwTargetPosToWorldPoint.x, throwTargetPosToWorldPoint.y, throwTargetPosToWorldPoint.z);
                return true;
            }
            else
            {
                //Jezeli nie traiflismy na wode, na przyklad poza mapa to chowamy "markker"
                throwTarget.GetComponentInChildren<Transform>().gameObject.SetActive(false);
            }
        }
        return false;
    }

    /// <summary>
    /// Rozpoczyna rzut "linki" w stronę markera miejsca rzutu
    /// </summary>
    public void Throw()
    {
        if (!fishingLine)
        {
            return;
        }

        if (fishingLine.currentLineHandler.EndLineRigidbody_1 == null)
        {
            return;
        }


        if (!_audioSource)
            return;


        if (!throwTarget)
            return;

        isTrowing = true;

        fishingLine.currentLineHandler.EndLineRigidbody_1.isKinematic = true;

        if (!isTargetValid)
        {
            // The two insideUnitCircle calls give independent x and z, so each axis shifts by up
            // to 2 units.
            throwTarget.transform.position += new Vector3(Random.insideUnitCircle.x, 0, Random.insideUnitCircle.y) * 2;
            Debug.Log("Zle wycelowane");
        }

        StartThrowDst = Vector3.Distance(fishingLine.currentLineHandler.EndLineRigidbody_1.position, throwTarget.transform.position);

        // Clamps start from the source's current values: at distance 40, pitch ends in [2,4] and
        // volume is capped at 2.
        _audioSource.pitch = Mathf.Clamp(_audioSource.pitch, 2, StartThrowDst * .1f);
        _audioSource.volume = Mathf.Clamp(_audioSource.volume, 0, StartThrowDst * .05f);
        _audioSource.PlayOneShot(woohhSound);
    }

    /// <summary>
    /// Logika rzutu
    /// </summary>
    private void Throwing()
    {
        if (!fishingLine)
            return;

        if (fishingLine.currentLineHandler.EndLineRigidbody_1 == null)
            return;


        if (fishingLine.fishObject)
            return;


        if (!throwTarget)
            return;


        if (isTrowing)
        {
            float dst = Vector3.Distance(fishingLine.currentLineHandler.EndLineRigidbody_1.position, throwTarget.transform.position);

            Vector3 higherPos = throwTarget.transform.position + new Vector3(0, StartThrowDst / 2, 0);

            if (dst >= (StartThrowDst / 2) && StartThrowDst >= 3)
                fishingLine.currentLineHandler.EndLineRigidbody_1.position = Vector3.MoveTowards(fishingLine.currentLineHandler.EndLineRigidbody_1.position, higherPos, Time.deltaTime * (5 + dst));
            else
                fishingLine.currentLineHandler.EndLineRigidbody_1.position = Vector3.MoveTowards(fishingLine.currentLineHandler.EndLineRigidbody_1.position, throwTarget.transform.position, Time.deltaTime * (2 + dst));

            // Line out is pinned to the rope-to-hook distance throughout the flight.
            fishingLine.ropeOut = fishingLine.ropeToHookDistance;

            // MoveTowards lands exactly on the target once the step covers the remaining distance,
            // so exact equality is reached.
            if (fishingLine.currentLineHandler.EndLineRigidbody_1.position == throwTarget.transform.position)
            {
                isTrowing = false;
                ScriptsHandler.Instance.m_PlayerMain.isThrowStartTargeting = false;
                ScriptsHandler.Instance.m_PlayerMain.isThrowStartFar = false;
                ScriptsHandler.Instance.m_PlayerMain.isThrowStarted = false;

            }
        }
        else
        {
            // A still-kinematic body after the flight marks the landing frame. Clearing
            // isKinematic makes this block run once per throw; ReelHandStart is then invoked by
            // name 0.4 s later.
            if (fishingLine.currentLineHandler.EndLineRigidbody_1.isKinematic == true)
            {
                ScriptsHandler.Instance.m_PlayerMain.isThrowStartTargeting = false;
                ScriptsHandler.Instance.m_PlayerMain.isThrowStartFar = false;
                ScriptsHandler.Instance.m_PlayerMain.isThrowStarted = false;

                fishingLine.currentLineHandler.EndLineRigidbody_1.isKinematic = false;

                DestroyThrowtarget();
                ScriptsHandler.Instance.m_PlayerMain.interactiveObjectsAnimator.SetTrigger("StopThrowing");
                Invoke("ReelHandStart", .4f);
                isCast = true;
            }
        }
    }

    /// <summary>
    /// Wtyka rękę w kołowrotek po rzucie
    /// </summary>
    void ReelHandStart()
    {
        if (!ScriptsHandler.Instance.m_InteractionControl.LeftHandInteractionWithReel)
        {
            ScriptsHandler.Instance.m_InteractionControl.StartReelInteractionWithLeftHand();
        }
    }

    /// <summary>
    /// Usuwa marker miejsca rzutu
    /// </summary>
    public void DestroyThrowtarget()
    {
        // A destroyed object compares equal to null afterwards, so SetThrowTarget will create a
        // new marker.
        if (throwTarget != null)
        {
            Destroy(throwTarget);
        }
    }

    private void OnPostUpdate()
    {
        fishingLine.RenderLine();
    }

    public InteractionObject GetReelInteraction()
    {
        if (fishingLine.reel == null)
            return null;

        return fishingLine.reel.interactionObject;
    }

    public InteractionObject GetReelUnlockInteraction()
    {
        if (fishingLine.reel == null)
            return null;

        return fishingLine.reel.interactionUnlockObject;
    }

    void CalculateRodTension()
    {
        // Example: tension 0.5 and line strength 8 against rod strength 10 give 0.4; the result is
        // then kept in [0,1].
        currentRodStrength = ((fishingLine.ropeTension * fishingLine.lineMaxStrength) / (maxRodStrength));

        currentRodStrength = Mathf.Clamp(currentRodStrength, 0, 1);
    }

    void BendControll()
    {
        // Without a line handler, the IK target is cleared and the weight eases toward 0.0003 at
        // 0.5 per second.
        if (fishingLine.currentLineHandler == null)
        {
            _ccdik.solver.target = null;
            _ccdik.solver.SetIKPositionWeight(Mathf.MoveTowards(_ccdik.solver.IKPositionWeight, .0003f, Time.deltaTime * .5f));

            return;
        }

        // The first frame with a handler only assigns the target and skips blending.
        if (!_ccdik.solver.target)
        {
            _ccdik.solver.target = fishingLine.currentLineHandler.LineConnector_1.transform;
            return;
        }

        // Tension 0.6 gives 0.03; the weight is then kept in [0.0001, maxBendWeight] and lerped by
        // deltaTime.
        float tensionForce = Mathf.Clamp01(fishingLine.ropeRoznicaTension) * .05f;

        tensionForce = Mathf.Clamp(tensionForce, .0001f, maxBendWeight);

        _ccdik.solver.SetIKPositionWeight(Mathf.Lerp(_ccdik.solver.IKPositionWeight, tensionForce, Time.deltaTime));
    }

    public void Damage()
    {
        // Sets the Rod wear of slot indexOfslot to 0 and then notifies the player.
        Singleton<SaveDataManager>.Instance.
                GetCurrentPlayerData().
                PlayerSlotsEquip[indexOfslot].SetWearRodReel(GameManager.ItemType.Rod, 0);

        ScriptsHandler.Instance.m_PlayerMain.RodDamage();
    }

    void OnDestroy()
    {
        Debug.Log("Rod destroy");

        // rodIndex must index PlayerRods, and the line handler must exist, because its GameObject
        // is destroyed with the rod.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerRods[rodIndex].status = GameManager.PlayerData.CRods.Status.InEquip;
        Destroy(fishingLine.currentLineHandler.gameObject);

    }
}
