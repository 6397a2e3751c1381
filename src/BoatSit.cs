/*
 * A boat seat that turns its own collider off while occupied. Start enables the collider, Update
 * disables it whenever isOccupy is set, and Leave clears the flag and enables the collider again.
 * SitDown has an empty body, and this class only ever clears isOccupy.
 */
using UnityEngine;

public class BoatSit : MonoBehaviour
{
    public bool isSitPose = true;
    public bool isOccupy;
    public Vector2 clampHorizontalPlayer = Vector2.zero;
    public Boat.SteringType steringType = Boat.SteringType.Engine;
    public Boat currentBoat;
    private Collider collider;

    private void Start()
    {
        collider = GetComponent<Collider>();

        if (collider)
        {
            collider.enabled = true;
        }
    }

    void Update()
    {
        if (collider && isOccupy)
        {
            if (collider.enabled == true) collider.enabled = false;
        }
    }

    public void SitDown(FPlayer playerCharacter)
    {

    }

    public void Leave()
    {
        isOccupy = false;

        if (collider)
        {
            collider.enabled = true;
        }
    }
}
