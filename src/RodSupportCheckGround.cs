/*
 * Checks each physics step whether a rod support stands over ground it may be dropped on, and
 * colours its outlines to match. A 2-unit downward raycast sets isTerrain and dropPoint when it
 * hits an object tagged Bridge, Terrain or Stone. The outlines then turn green, or red otherwise,
 * and all are switched off while hideOutlines is set.
 */
using UnityEngine;

public class RodSupportCheckGround : MonoBehaviour
{
    public bool hideOutlines;
    public bool isTerrain;
    public Vector3 dropPoint;
    public Outline[] outlines;

    private void Start()
    {
        // Outlines assigned in the inspector take precedence; only an empty array is filled from
        // this object and its children.
        if (outlines.Length == 0)
        {
            outlines = GetComponentsInChildren<Outline>();
        }
    }

    private void FixedUpdate()
    {
        CheckGroundByRaycasting();
        
        if (hideOutlines)
        {
            for (int i = 0; i < outlines.Length; i++)
            {
                outlines[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < outlines.Length; i++)
            {
                if (!isTerrain)
                {
                    outlines[i].enabled = true;
                    outlines[i].OutlineColor = Color.red;
                }
                else
                {
                    outlines[i].enabled = true;
                    outlines[i].OutlineColor = Color.green;
                }
            }
        }
    }

    void CheckGroundByRaycasting()
    {
        // Reset first, so a miss or a hit on any other tag leaves isTerrain false and dropPoint at
        // zero. Callers should test isTerrain, because zero is also a valid world point.
        isTerrain = false;
        dropPoint = Vector3.zero;

        if(Physics.Raycast(transform.position, -Vector3.up, out RaycastHit hit, 2f))
        {
            switch (hit.transform.tag)
            {
                case "Bridge":
                    isTerrain = true;
                    dropPoint = hit.point;
                    break;
                case "Terrain":
                    isTerrain = true;
                    dropPoint = hit.point;
                    break;
                case "Stone":
                    isTerrain = true;
                    dropPoint = hit.point;
                    break;
            }
        }
    }
}
