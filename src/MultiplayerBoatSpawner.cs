/*
 * While the local client is in a room location, keeps one networked boat in step with
 * Boat.Instance. It spawns the boat when Boat.Instance has a player character and destroys it
 * across the network otherwise.
 */
using Photon.Pun;
using UnityEngine;

public class MultiplayerBoatSpawner : MonoBehaviour
{
    [SerializeField] private MultiplayerBoatEntity boat_prefab;

    private MultiplayerBoatEntity spawnedBoat;

    void Update()
    {
        if (!MultiplayerManager.InRoomLocationStatic) return;

        if (Boat.Instance && Boat.Instance.currentPlayerCharacter)
        {
            if(!spawnedBoat)
            {
                // PhotonNetwork.Instantiate looks up the prefab by name, so boat_prefab's name
                // must match a prefab Photon can load.
                spawnedBoat = PhotonNetwork.Instantiate(boat_prefab.name, Boat.Instance.transform.position, Boat.Instance.transform.rotation).GetComponent<MultiplayerBoatEntity>();
                spawnedBoat.Init(Boat.Instance);
            }
        }
        else
        {
            if (spawnedBoat)
            {
                PhotonNetwork.Destroy(spawnedBoat.gameObject);
                // Clearing the reference lets a later frame spawn a fresh boat.
                spawnedBoat = null;
            }
        }
    }
}
