/*
 * Spawns this client's networked avatar when MultiplayerManager reports that a room location has
 * loaded, at the local player's position and rotation.
 */
using Photon.Pun;
using UnityEngine;

public class MultiplayerPlayerAvatar : MonoBehaviour
{
    [SerializeField] private MultiplayerAvatarControler playerAvatar_prefab;

    private void MultiplayerManager_On_EnterRoomLocation()
    {
        FPlayer player = FScriptsHandler.Instance.m_PlayerMain;
        // PhotonNetwork.Instantiate looks the prefab up by name; Init links the new avatar to the
        // local player.
        PhotonNetwork.Instantiate(playerAvatar_prefab.name, player.transform.position, player.transform.rotation, 0).GetComponent<MultiplayerAvatarControler>().Init(player);
    }

    private void OnEnable()
    {
        MultiplayerManager.On_EnterRoomLocation += MultiplayerManager_On_EnterRoomLocation;
    }
    private void OnDisable()
    {
        MultiplayerManager.On_EnterRoomLocation -= MultiplayerManager_On_EnterRoomLocation;
    }
}
