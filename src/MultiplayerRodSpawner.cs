/*
 * Creates and removes networked rod entities for the local player, but only while in a room
 * location: one entity follows the rod held in hand, and one is made for each rod placed on a rod
 * support. A hand change replaces the held entity, putting a rod down adds a new entity to the
 * support list, and taking a rod back finds that entity by its FRod and destroys it. Equipment IDs
 * come from the current save slot and are packed into instantiation data, with -1 for an empty
 * part.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerRodSpawner : MonoBehaviour
{
    #region var
    /// <summary>
    /// Only the name is used: PhotonNetwork.Instantiate looks the prefab up by this string.
    /// </summary>
    [SerializeField]
    private MultiplayerRodEntity rod_prefab;

    // Rod in hands
    private MultiplayerRodEntity spawnedRodInHands;

    // List of rods on all support in the scene
    private List<MultiplayerRodEntity> spawnedRodInSupport;

    #endregion

    #region callbacks
    /// <summary>
    /// A new list replaces the old one, so RodSupport_OnRodTake only finds rods put down since this
    /// scene load began.
    /// </summary>
    private void SceneLoader_OnBeginSceneLoad(string sceneLoadName)
    {
        // Reset rods in support once new scene is loaded
        spawnedRodInSupport = new List<MultiplayerRodEntity>();
    }

    private void InventoryManager_OnRodInHandChange(FRod fRod)
    {
        if (!MultiplayerManager.InRoomLocationStatic)
        {
            return;
        }

        // Destory old rod in hands
        if (spawnedRodInHands)
        {
            // Destroying first keeps at most one in-hand entity; a null fRod means unequip, which
            // stops here.
            PhotonNetwork.Destroy(spawnedRodInHands.gameObject);
            spawnedRodInHands = null;
        }

        // If not unequip action, then spawn new rod in hands
        if (fRod != null)
        {
            GameManager.PlayerData.CSlots equipped = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[fRod.indexOfslot];
            // Argument order must match ToObjectArray and FromObjectArray; a -1 makes remote
            // clients skip spawning that part, while the rod ID is always sent.
            MultiplayerRodEntity.InstantiationData data = new(equipped.rod.ID, equipped.reel.isNull ? -1 : equipped.reel.ID, equipped.ffloat.isNull ? -1 : equipped.ffloat.ID, equipped.feeder.isNull ? -1 : equipped.feeder.ID, equipped.hook.isNull ? -1 : equipped.hook.ID, equipped.bait.isNull ? -1 : equipped.bait.ID, equipped.line.isNull ? -1 : equipped.line.ID, equipped.weight.isNull ? -1 : equipped.weight.ID);
            spawnedRodInHands = PhotonNetwork.Instantiate(rod_prefab.name, fRod.transform.position, fRod.transform.rotation, instantiationData: data.ToObjectArray()).GetComponent<MultiplayerRodEntity>();
            // Init gives the owner's entity the FRod to follow; without it UpdateLocal returns at
            // once.
            spawnedRodInHands.Init(fRod);
        }
    }

    private void RodSupport_OnRodPutDown(FRod fRod)
    {
        if (!MultiplayerManager.InRoomLocationStatic)
        {
            return;
        }

        GameManager.PlayerData.CSlots equipped = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[fRod.indexOfslot];
        MultiplayerRodEntity.InstantiationData data = new(equipped.rod.ID, equipped.reel.isNull ? -1 : equipped.reel.ID, equipped.ffloat.isNull ? -1 : equipped.ffloat.ID, equipped.feeder.isNull ? -1 : equipped.feeder.ID, equipped.hook.isNull ? -1 : equipped.hook.ID, equipped.bait.isNull ? -1 : equipped.bait.ID, equipped.line.isNull ? -1 : equipped.line.ID, equipped.weight.isNull ? -1 : equipped.weight.ID);
        MultiplayerRodEntity supportedRod = PhotonNetwork.Instantiate(rod_prefab.name, fRod.transform.position, fRod.transform.rotation, instantiationData: data.ToObjectArray()).GetComponent<MultiplayerRodEntity>();
        supportedRod.Init(fRod);
        spawnedRodInSupport.Add(supportedRod);
    }

    private void RodSupport_OnRodTake(FRod fRod)
    {
        if (!MultiplayerManager.InRoomLocationStatic)
        {
            return;
        }

        // Matching uses the FRod passed to Init; a rod with no tracked entity is ignored.
        MultiplayerRodEntity inSupport = spawnedRodInSupport.Find(element => element.FRod == fRod);
        if (inSupport != null)
        {
            spawnedRodInSupport.Remove(inSupport);
            PhotonNetwork.Destroy(inSupport.gameObject);
        }
    }
    #endregion

    #region generic_callback
    private void OnEnable()
    { 
        SceneLoader.OnBeginSceneLoad += SceneLoader_OnBeginSceneLoad;
        InventoryManager.OnRodInHandChange += InventoryManager_OnRodInHandChange;
        RodSupport.OnRodPutDown += RodSupport_OnRodPutDown;
        RodSupport.OnRodTake += RodSupport_OnRodTake;
        // Boat supports share the same handlers, so their rods go into the same list.
        BoatRodSupport.OnRodPutDown += RodSupport_OnRodPutDown;
        BoatRodSupport.OnRodTake += RodSupport_OnRodTake;
    }

    private void OnDisable()
    {
        // Each subscription from OnEnable is removed here, so the static events stop calling a
        // disabled spawner.
        SceneLoader.OnBeginSceneLoad -= SceneLoader_OnBeginSceneLoad;
        InventoryManager.OnRodInHandChange -= InventoryManager_OnRodInHandChange;
        RodSupport.OnRodPutDown -= RodSupport_OnRodPutDown;
        RodSupport.OnRodTake -= RodSupport_OnRodTake;
        BoatRodSupport.OnRodPutDown -= RodSupport_OnRodPutDown;
        BoatRodSupport.OnRodTake -= RodSupport_OnRodTake;
    }
    #endregion
}
