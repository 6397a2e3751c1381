/*
 * Keeps a physics object near the water surface and reports whether it is underwater to the fish
 * system. Start caches the rigidbody, its starting drag, the FishSystem and the height of the
 * object tagged Water. Each FixedUpdate then probes downward for terrain and upward for water,
 * pulls a submerged object up toward just below the water height with extra drag, and adds it to
 * or removes it from the fish system. Other components read the public deepProbe vector.
 */
using UnityEngine;

public class WaterDisplacementObject : MonoBehaviour
{
    #region Unity API

    //Zmienne na prędkość odpychania od wody
    //siłe ciągnięcia przedmiotów
    public float objectDisplacement = 1f;
    public float deepForVelocity = 0.1f;
    private float timeToDeepProbe = 0;
    private float timerDeepProbe = 0;
    public bool useWaterCurrent = true;
    private float deepVeloPower = 0;
    private float veloMag;
    private float startDrag;
    /// <summary>
    /// deepProbe packs three readings: x is the distance down to Terrain, y is the distance up to
    /// the WaterObject layer, and z is the world height of that water hit. Each component stays
    /// zero when its ray hits nothing.
    /// </summary>
    public Vector3 deepProbe;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        startDrag = rigidbody.drag;
        fishSystem = FindObjectOfType<FishSystem>();
        baitStats = GetComponent<BaitStats>();
        waterHeightPosition = GameObject.FindGameObjectWithTag("Water").transform.position.y;
    }



    //Metoda fizycznych działań utrąmwania się elementów w wodzie
    private void FixedUpdate()
    {  
        #region Odmierzanie głębokości zanurzenia

        timerDeepProbe -= Time.deltaTime;

        velo = rigidbody.velocity;
        velo.y = 0;

        veloMag = velo.magnitude;
        // Uses horizontal speed only. For example, speed 2 with deepForVelocity 0.1 gives
        // deepVeloPower 0.2, and the upward acceleration in the submerged branch becomes 0.1 * 0.2
        // = 0.02.
        deepVeloPower = veloMag * Mathf.Abs(deepForVelocity);

        deepProbe = ProbeDeep();

        if (timerDeepProbe <= 0)
            timerDeepProbe = timeToDeepProbe;

        #endregion

        #region Wynurzanie i zanurzanie obiektu w wodzie

        // Submerged means at least 0.02 below the cached water height. The object is moved toward
        // that level at objectDisplacement units per second, and its drag stays ten times higher
        // until it rises above it.
        if (waterHeightPosition - 0.02f >= transform.position.y)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, waterHeightPosition - 0.02f, transform.position.z), Time.deltaTime * objectDisplacement);
            rigidbody.AddForce(Vector3.up * deepForVelocity * deepVeloPower, ForceMode.Acceleration);
            rigidbody.drag = startDrag * 10f;
        }
        else
        {
            rigidbody.drag = startDrag;
        }

        #endregion

        #region Utrzymywanie obiektu (w tym wypadku hooka) w odpowiednim systemie fizyki ryb

        if(fishSystem != null)
        {
            // A positive y means the upward ray found water overhead, so the object counts as
            // underwater for the fish system.
            if (deepProbe.y > 0)
            {
                fishSystem.AddInwaterObject(this);
            }
            else
            {
                fishSystem.DeleteInwaterObject(this);
            }
        }

        #endregion
    }

    //Metoda pomiaru głębokości
    Vector3 ProbeDeep()
    {
        int layerMask = LayerMask.GetMask("Terrain");
        Vector3 deepProbeVector3 = Vector3.zero;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMask))
        {
            deepProbeVector3.x = hit.distance;
        }

        int layerMask2 = LayerMask.GetMask("WaterObject");

        if (Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, layerMask2))
        {
            deepProbeVector3.y = hit.distance;
            deepProbeVector3.z = hit.point.y;
        }


        return deepProbeVector3;
    }


    //Metoda do utrzymywania przedmiotu przy prądzie wody
    public void ForceByWaterCurrent(Vector3 direction, float powerForce)
    {
        if (!useWaterCurrent)
            return;

        // z is the height of the water hit above the object, so the current applies only at or
        // below that surface. When nothing was hit, z is zero and the current applies only at or
        // below world height 0.
        if (deepProbe.z >= transform.position.y)
        {
            rigidbody.AddForce(direction * powerForce, ForceMode.Acceleration);
        }
    }

    //Metoda ta będzie ukrywać jakiekolwiek ustawienie fizyki na obiekcie w return Method
    //Czyli usuwający z systemu world wody fizykę obiektu (optymalizacja)
    private void OnDisable()
    {
        if (fishSystem == null)
            return;

        // Removing the object here stops the fish system from keeping a disabled object in its
        // in-water list.
        fishSystem.DeleteInwaterObject(this);
    }

    //Przy kolizji z wodą tworzy fala/plusk
    private void BuildSplash(Vector3 contactPosition)
    {
        int id = Random.Range(0, 1);
        GameObject splash = Instantiate(ScriptsHandler.Instance.waterFishSplash[id]);
        splash.transform.position = contactPosition;
        Vector3 scale = Vector3.one * velo.magnitude * transform.localScale.x;
        // Splash size grows with the last horizontal speed times this object's x scale but is
        // capped at length 0.1. For example, speed 3 at scale 1 gives a length of about 5.2, which
        // is clamped to 0.1.
        scale = Vector3.ClampMagnitude(scale, .1f);
        splash.transform.localScale = scale;
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.transform.tag == "Water")
        {
            BuildSplash(transform.position);
        }
    }

    #endregion

    #region Referances

    [HideInInspector]
    public float waterHeightPosition;

    private Vector3 velo;

    [HideInInspector]
    public BaitStats baitStats;

    private Rigidbody rigidbody;

    private FishSystem fishSystem;
    #endregion
}
