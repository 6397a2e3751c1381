/*
 * Spawns a footprint when this foot's trigger leaves a collider tagged Terrain. A downward ray
 * within groundDistance must also hit terrain. The print sits at the hit point plus offset and
 * faces the player's heading turned 180 degrees. It takes the wet colour while the player's
 * underwater level is above zero, otherwise the dirty colour. For half a second afterwards, this
 * foot places no further prints.
 */
using UnityEngine;
using System.Collections;


public class FootPrint:MonoBehaviour {
    public enum FootSide {Left, Right}
    public FootSide footSide;
    public bool footPrintsEnabled;

    public GameObject footPrintPrefab;
    public GameObject dustStep;

    public bool groundContact;
    public float groundDistance;

    public int decayRate;

    public Vector3 offset;
    Quaternion reflected;

    Transform mytransform;
    float ry;

    public Transform playerTransform;

    public Color stepFootWedColor;
    public Color stepFootDirtyColor;
    
    bool isFootPrint;

    void Awake() {
        mytransform = transform;
        reflected = new Quaternion();

    }

    void Start() {
        footPrintsEnabled = true;
        
    }

    void OnTriggerEnter(Collider grounder) {
        if (grounder.tag == "Terrain") {
            // Entering terrain only records contact; prints are placed on lifting the foot.
            groundContact = true;
        }
    }

    void OnTriggerExit(Collider grounder) {
        if (grounder.tag == "Terrain") {
            groundContact = false;
            RaycastHit hit;
            // A foot that has already risen higher than groundDistance gets no print.
            if (Physics.Raycast(mytransform.position, -Vector3.up, out hit, groundDistance)) {
                if (hit.collider.CompareTag("Terrain")) {
                    if (!isFootPrint) {
                        // Adding 180 turns the print relative to the player's yaw, e.g. a player
                        // facing 30 degrees yields 210.
                        ry = playerTransform.eulerAngles.y + 180;
                        StartCoroutine(startFootPrint(hit.point + offset, ry, reflected)); 
                    }

                }
            }
        }
    }

    IEnumerator startFootPrint(Vector3 position, float ry, Quaternion rotation) {
        GameObject clone = (GameObject) Instantiate(footPrintPrefab);
        if (clone) {
            if (ScriptsHandler.Instance.m_PlayerMain.m_underWaterlevel>0) {
               clone.GetComponent<Renderer>().material.SetColor("_Color", stepFootWedColor);
            } else {
                clone.GetComponent<Renderer>().material.SetColor("_Color", stepFootDirtyColor);
            }

            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // The yaw is applied in world space on top of the base rotation.
            clone.transform.Rotate(0, ry, 0, Space.World);
            isFootPrint = true;
            yield return new WaitForSeconds(0.5f);
            // Clearing the flag after the wait allows this foot's next print.
            isFootPrint = false;
        }

    }

    /// <summary>
    /// Plays the dust effect where spawned, stops it after 5 seconds, then destroys the clone.
    /// </summary>
    IEnumerator startFootParticles(Vector3 position, float ry, Quaternion rotation) {
        GameObject clone = (GameObject) Instantiate(dustStep);
        if (clone) {
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.GetComponent<ParticleSystem>().Play();
            yield return new WaitForSeconds(5);
            clone.GetComponent<ParticleSystem>().Stop();

            Destroy(clone as GameObject);

        }

    }

}
