/*
 * Keeps the central registry of objects in the water and of live fish, and stops either list from
 * holding duplicates. It also answers fish queries for bait lying in front of them within a given
 * distance. Hook and lure state decides whether a bait may be found at all.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishSystem : MonoBehaviour
{
    //DB Systemu
    public List<WaterDisplacementObject> inwaterObjects;
    public List<FishStats> inwaterFishObjects;

    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {

    }

    public void AddInwaterObject(WaterDisplacementObject wIobj)
    {
        // Adding an entry that is already listed is ignored, so repeated registration leaves one
        // entry.
        if (inwaterObjects.Contains(wIobj))
            return;
        inwaterObjects.Add(wIobj);
    }

    public void DeleteInwaterObject(WaterDisplacementObject wIobj)
    {
        if (!inwaterObjects.Contains(wIobj))
            return;
        inwaterObjects.Remove(wIobj);

    }

    public void AddInwaterFishObject(FishStats wIobj)
    {
        if (inwaterFishObjects.Contains(wIobj))
            return;
        inwaterFishObjects.Add(wIobj);
    }

    public void DeleteInwaterFishObject(FishStats wIobj)
    {
        if (!inwaterFishObjects.Contains(wIobj))
            return;
        inwaterFishObjects.Remove(wIobj);
    }


    /// <summary>
    /// Scans every in-water object in list order. The last bait that qualifies is returned, not the
    /// nearest.
    /// </summary>
    public BaitStats DetectNearBaitByDistance(Transform transformObject, float dst)
    {
        BaitStats detectBaitStats = null;

        for (int i = 0; i < inwaterObjects.Count; i++)
        {
            if (inwaterObjects[i].baitStats != null)
                if (!inwaterObjects[i].baitStats.isDisabled)
                {
                    //Nie szukaj przynet, z ktorymi ryba uciekla
                    Hook hook = inwaterObjects[i].baitStats.GetComponent<Hook>();
                    Lure lure = inwaterObjects[i].baitStats.GetComponent<Lure>();
                    // One scanned bait whose hook or lure has taken a fish ends the whole search
                    // with null, even if other baits would qualify. The hook is checked first, and
                    // a lure is consulted only when no Hook component exists.
                    if (hook != null)
                    {
                        if (hook.takeFish)
                            return null;
                    }
                    else if (lure != null && lure.takeFish)
                        return null;

                    //Wykrywaj obiekty tylko przed nami
                    float anglebetween = Vector3.Angle(inwaterObjects[i].transform.position - transformObject.position, transformObject.forward);
                    if (Vector3.Distance(transformObject.position, inwaterObjects[i].transform.position) < dst && anglebetween < 90)
                    {
                        detectBaitStats = inwaterObjects[i].baitStats;
                    }
                }
        }

        return detectBaitStats;
    }
}
