/*
 * Creates and removes networked rod-support mirrors while the player is in a multiplayer location.
 * When a support is dropped, a Photon instance of the prefab is created at its pose, initialized
 * with that support and recorded. When a support is taken, the matching record is found, removed
 * and its network object destroyed. The list starts empty again whenever a scene load begins.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerRodSupportSpawner : MonoBehaviour 
{
    [SerializeField] private MultiplayerRodSupportEntity rodSupport_prefab;

    
    /// <summary>
    /// Created anew at the start of each scene load, which drops the references from the previous
    /// scene.
    /// </summary>
    private List<MultiplayerRodSupportEntity> spawnedRodSupports;
    


    private void SceneLoader_OnBeginSceneLoad(string sceneLoadName)
    {
        spawnedRodSupports = new List<MultiplayerRodSupportEntity>();
    }


    private void RodSupport_OnSupportDrop(RodSupport rodSupport)
    {
        if (MultiplayerManager.InRoomLocationStatic == false) {
            return;
        }
        
        
        if (rodSupport != null) {
            // Photon instantiates by resource name, so the prefab's object name is passed, along
            // with group 0.
            var multiComponent = PhotonNetwork.Instantiate(((Object)rodSupport_prefab).name, rodSupport.transform.position, rodSupport.transform.rotation, 0).GetComponent<MultiplayerRodSupportEntity>();
            // Runs straight after instantiation, so the entity has its support before its Start
            // reads it.
            multiComponent.Init(rodSupport);

            spawnedRodSupports.Add(multiComponent);
        }
    }
    private void RodSupport_OnSupportTake(RodSupport rodSupport)
    {
        if (MultiplayerManager.InRoomLocationStatic == false) {
            return;
        }
        
        
        // Matched by reference to the taken support. If nothing matches, nothing is destroyed.
        var multiComponent = spawnedRodSupports.Find(element => element.RodSupport == rodSupport);
        if (multiComponent != null) {
            spawnedRodSupports.Remove(multiComponent);
            PhotonNetwork.Destroy(multiComponent.gameObject);
        }
    }



    /// <summary>
    /// The handlers are static events, so every subscription here is paired with an unsubscription
    /// in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        SceneLoader.OnBeginSceneLoad += SceneLoader_OnBeginSceneLoad;
        RodSupport.OnSupportTake += RodSupport_OnSupportTake;
        RodSupport.OnSupportDrop += RodSupport_OnSupportDrop;
    }
    private void OnDisable()
    {
        SceneLoader.OnBeginSceneLoad -= SceneLoader_OnBeginSceneLoad;
        RodSupport.OnSupportTake -= RodSupport_OnSupportTake;
        RodSupport.OnSupportDrop -= RodSupport_OnSupportDrop;
    }
}
