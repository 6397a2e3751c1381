using UnityEngine;

/// <summary>
/// Lure that turns toward its swim direction and sorts its motion into a MoveType. percentEfficacy
/// builds while that motion matches LureMoveType.
/// </summary>
public class Lure : MonoBehaviour
{
    #region Unity API

    public MoveType LureMoveType = MoveType.Wleczony;

    //Przywołanie komponentów i wstępne zmienne
    private bool isRendererEnabled = true;

    //Uruchomienie Awake ustawiając wartości odpowiednich zmiennych
    void Start()
    {
        baitStats = GetComponent<BaitStats>();
        rigidbody = GetComponent<Rigidbody>();
        waterDisplacementObject = GetComponent<WaterDisplacementObject>();
        animator = GetComponent<Animator>();
        if (smuuggeParticle != null)
            if(smuuggeParticle.isPlaying)
                smuuggeParticle.Stop();
    }

    //W klasie Update sprawdzane są elementy by ustawić poprawne działania wędki pod wodę
    //Sprawdzane jest również kolizja ze skałami, by nie nakładało się ani nie podczepiało troków itd...
    void Update()
    {
        RotationToVelocity(); //Klasa odpowiedzialna za płynne poruszanie się przynęty w wodzie
        RotationHooks(); //Klasa odpowiedzialna za poruszanie hakami 
        CheckIsCorrectTerrainPosition();//Sprawdzanie czy przynęta nie wpadło w kolizję ze skałami
        ShowWaterFX(); //Dodanie efektu wizualnego
        MoveTypeController(); //Klasa sterująca sposobem poruszania się linii

        //Jeżeli na haku jest ryba
        //Zmienne są ujęte w if/else by komputer nie był obciążony zbytnio - metod wykonywana jest tylko raz
        if (takeFish)
        {
            if(isRendererEnabled)
                EnableDisableMeshRenderers(false);
        }
        else
        {
            if (!isRendererEnabled)
                EnableDisableMeshRenderers(true);
        }
    }

    //Ta metoda odpowiada za sluwięki oraz rodzaj poruszania się przynęty w wodzie
    //Aktualny sposób/potem jest dodawany w animacji
    private void MoveTypeController()
    {
        // deepProbe.z is 0 when the upward ray found no water surface. Out of water, all move and
        // efficacy state is cleared.
        if(waterDisplacementObject.deepProbe.z != 0)
        {
            // Horizontal speed is the mean of |x| and |z|. Velocity (0.2, y, 0.1) gives 0.15, and
            // the target becomes Clamp01(0.225) = 0.225.
            float velocity = (Mathf.Abs(rigidbody.velocity.x) + Mathf.Abs(rigidbody.velocity.z)) * 0.5f;
            // Both factors move at most 0.5 per second, so going from 0 to 0.225 takes about 0.45
            // s. Short jerks do not change the class.
            moveTowardsFactor = Mathf.MoveTowards(moveTowardsFactor, Mathf.Clamp01(velocity * 1.5f), Time.deltaTime * 0.5f);
            // Only sinking, meaning negative y velocity, raises this factor. Rising clamps its
            // target to 0.
            moveUpperFactor = Mathf.MoveTowards(moveUpperFactor, Mathf.Clamp01(-rigidbody.velocity.y * 1.3f), Time.deltaTime * 0.5f);

            // Retrieve bands are (0.1, 0.3) for slow and [0.3, 0.7) for normal, and 0.7 or more
            // gives None. At 0.1 or below, sinking decides: (0, 0.4) is slow, [0.4, 0.8) is
            // normal, anything else is None.
            if(moveTowardsFactor > 0.1f && moveTowardsFactor < 0.3f)
            {
                newMoveType = MoveType.PowolnyWleczony;
            }
            else if (moveTowardsFactor >= 0.3f && moveTowardsFactor < 0.7)
            {
                newMoveType = MoveType.Wleczony;
            }
            else
            {
                if (moveTowardsFactor <= 0.1f)
                {
                    if (moveUpperFactor > 0f && moveUpperFactor < 0.4f)
                    {
                        newMoveType = MoveType.PowolnyOpadający;
                    }
                    else if(moveUpperFactor >= 0.4f && moveUpperFactor < 0.8f)
                    {
                        newMoveType = MoveType.Opadający;
                    }
                    else
                    {
                        newMoveType = MoveType.None;
                    }
                }
                else
                {
                    newMoveType = MoveType.None;
                }
            }

            // Efficacy follows the debounced currentMoveType. It rises 0.1 per second, taking 10 s
            // from 0 to 1, and falls five times faster, taking 2 s from 1 to 0.
            if (currentMoveType == LureMoveType)
                percentEfficacy = Mathf.MoveTowards(percentEfficacy, 1f, Time.deltaTime *0.1f);
            else
                percentEfficacy = Mathf.MoveTowards(percentEfficacy, 0f, Time.deltaTime * 0.5f);

            // A differing class must build up more than 1 s on the timer before it replaces
            // currentMoveType.
            if (newMoveType != currentMoveType)
            {
                delayMoveTypeTimer += Time.deltaTime;
                if(delayMoveTypeTimer > 1)
                {
                    currentMoveType = newMoveType;
                    delayMoveTypeTimer = 00;
                }
            }
        }
        else
        {
            moveTowardsFactor = 0;
            moveUpperFactor = 0;
            percentEfficacy = 0;
            currentMoveType = MoveType.None;
            newMoveType = MoveType.None;
        }
    }

    //Metoda sprawdzania, czy nie doszło do kolizji z wodą
    //Powoduje to zresetowanie zarzutu
    private void CheckIsCorrectTerrainPosition()
    {
        if (waterDisplacementObject.deepProbe.z > 0 && waterDisplacementObject.deepProbe.x == 0)
            ScriptsHandler.Instance.m_PlayerMain.ResetCast();
    }

    #endregion

    #region Łączenie przynęty z wędziskiem

    //Metoda jest pobierana z klasy LineHandler, by efektem średniego segmentu móc 
    //zlączyć przynętę na wodzie
    public void Link(Rigidbody connector)
    {
        // Only single-segment lines link a lure, which is the reverse of Hook.Link.
        if (connector.transform.parent.GetComponent<LineHandler>().lineType != LineHandler.LineType.OneSegment)
            return;

        currentFishingLine = connector.transform.parent.GetComponent<LineHandler>().currentRodFishingLineComponent;
        if (currentFishingLine.lure != this)
            return;
        currentFishingLine.lure = this;
        linkConnectorUp = connector;
        transform.position = linkConnectorUp.position;
        hingeJointUp.connectedBody = linkConnectorUp;
        linkConnectorUp.GetComponent<MeshRenderer>().enabled = false;
    }

    #endregion

    #region Rotating LEGACY

    //Metoda jest odpowiedzialna za płynne poruszanie się przynęty w wodzie
    //Komponent jest wykorzystywany do animacji (1D z dwoma modyfikatorami przejścia w animacji)
    private void RotationToVelocity()
    {
        // Out of water or holding a fish, physics may tumble the lure freely and the swim
        // animation speed is zeroed.
        if (waterDisplacementObject.deepProbe.z == 0 || takeFish)
        {
            animator.SetFloat("Speed", 0);
            rigidbody.freezeRotation = false;
            return; 
        }

        rigidbody.freezeRotation = true;
        // The animator receives squared speed, so 2 units per second gives 4.
        animator.SetFloat("Speed", rigidbody.velocity.sqrMagnitude);
        Vector3 vel = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
        // LookRotation needs a non-zero vector. Purely vertical motion keeps the current heading.
        if (vel != Vector3.zero)
        {
            Quaternion rot = Quaternion.LookRotation(vel, Vector3.up);
            // The turn rate grows with speed. At 2 units per second and a 0.02 s frame, it covers
            // 0.2 of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, rigidbody.velocity.magnitude * 5 * Time.deltaTime);
            float clampPower = Mathf.Clamp(rigidbody.velocity.magnitude, 0, 5);
            // The side push scales with the child's local y angle and with speed capped at 5.
            // Unity reports that angle in 0–360, so a tilt of -1 reads as 359.
            rigidbody.AddForce(transform.right * Mathf.DeltaAngle(0f, childTransform.localEulerAngles.y) * clampPower * Time.deltaTime * 10);
        }
    }

    //Metoda jest odpowiedzialna za efekt fizyczny haków przy nywjazdzie na przeszkody np. nimfa
    //odpowiednie ułożenie
    private void RotationHooks()
    {
        // While a fish is held, the hooks return to their rest local rotation.
        if (takeFish)
        {
            for (int i = 0; i < hooks.Length; i++)
            {
                hooks[i].localEulerAngles = Vector3.zero;
            }
            return;
        }

        // Hooks point along the full 3D velocity, including vertical motion.
        Vector3 dir = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z);
        for (int i = 0; i < hooks.Length; i++)
        {
            hooks[i].rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }

    #endregion

    #region Helping Methods

    //Metoda odpowiedzialna za włączenie lub wyłączenie meshu hooków
    private void EnableDisableMeshRenderers(bool value)
    {
        MeshRenderer[] children = gameObject.GetComponentsInChildren<MeshRenderer>();
        SkinnedMeshRenderer[] skinnedMeshRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (MeshRenderer children_ in children)
        {
            children_.enabled = value;
        }
        foreach (SkinnedMeshRenderer children_ in skinnedMeshRenderer)
        {
            children_.enabled = value;
        }
        isRendererEnabled = value;
    }

    //Metoda odpowiedzialna za efekty wizualne symulujące smuggę pod wodą
    private void ShowWaterFX()
    {
        // The wake particle is optional, and lures without one skip this.
        if (smuuggeParticle == null)
            return;

        // The wake shows only within 0.05 of the water height. The lure must also move faster than
        // 0.1 and hold no fish.
        if(transform.position.y >= waterDisplacementObject.waterHeightPosition - 0.05f && transform.position.y <= waterDisplacementObject.waterHeightPosition + 0.05f)
        {
            if(!takeFish)
            {
                if(rigidbody.velocity.magnitude > 0.1f)
                {
                    // This checks isEmitting so that Play is not restarted on every frame.
                    if (!smuuggeParticle.isEmitting)
                        smuuggeParticle.Play();
                }
                else
                {
                    if (smuuggeParticle.isPlaying)
                        smuuggeParticle.Stop();
                }
            }
            else
            {
                if (smuuggeParticle.isPlaying)
                    smuuggeParticle.Stop();
            }
        }
        else
        {
            if (smuuggeParticle.isPlaying)
                smuuggeParticle.Stop();
        }

    }

    #endregion

    #region References


    [HideInInspector]
    public enum MoveType
    {
        None,
        PowolnyWleczony,
        Wleczony,
        Opadający,
        PowolnyOpadający
    }

    private MoveType newMoveType;

    public Transform childTransform;

    public Transform[] hooks;

    public Transform fishPoint;

    [HideInInspector]
    public Rigidbody linkConnectorUp;

    public HingeJoint hingeJointUp;

    [HideInInspector]
    public FishingLine currentFishingLine;

    [HideInInspector]
    public FishStats takeFish;

    [HideInInspector]
    public new Rigidbody rigidbody;

    [HideInInspector]
    public WaterDisplacementObject waterDisplacementObject;

    /// <summary>
    /// Ranges 0 to 1. It is written only by MoveTypeController and reset to 0 out of water.
    /// </summary>
    [HideInInspector]
    public float percentEfficacy = 0;

    private BaitStats baitStats;

    private Animator animator;

    public ParticleSystem smuuggeParticle;

    float delayMoveTypeTimer = 0;

    float moveTowardsFactor = 0;
    float moveUpperFactor = 0;

    [HideInInspector]
    public MoveType currentMoveType;

    #endregion
}
