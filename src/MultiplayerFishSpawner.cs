/*
 * Keeps a list of networked fish in step across a Photon room. The master client creates a record
 * with a fresh guid for each fish its FishSpawner spawns. It broadcasts FISH_UPDATE events, and
 * slave clients mirror those records and raise static events so listeners can build or remove
 * local fish. Players ask the master for control of a fish; the master grants it, cancels it or
 * deletes the fish after interaction, then rebroadcasts the record. After a scene loads in a room
 * location, a coroutine walks the list round-robin and sends batches of fishSyncCount fish every
 * fishSyncDelay seconds, then prunes stale records.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using IxveTor.UFS2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UFS2.Gameplay;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerFishSpawner : MonoBehaviour, IOnEventCallback
{
    /// <summary>
    /// Singleton set in Awake; the static helpers below return false or null while it is unset.
    /// </summary>
    public static MultiplayerFishSpawner Instance;
    [SerializeField] private MultiplayerFishEntity multiplayerFishEntity_prefab = default;
    /// <summary>
    /// Seconds the sync coroutine waits between batches, whether or not a batch was sent.
    /// </summary>
    [SerializeField, Tooltip("Delay in seconds between sending fish synchronization packets to slave clients"), Range(0f, 1f)] private float fishSyncDelay = 0.2f;
    /// <summary>
    /// Every batch carries exactly this many slots; slots not filled with a fish keep an all-zero
    /// guid and receivers skip them.
    /// </summary>
    [SerializeField, Tooltip("Number of fishes contained in one synchronization packet"), Range(1, 30)] private int fishSyncCount = 3;
    /// <summary>
    /// One fish shared across clients and keyed by the guid string; actorInControl is -1 when no
    /// actor holds control.
    /// </summary>
    public class NetworkedFish
    {
        public string guid;
        public int fishID;
        public float fishWeight;
        public FishEntity fishEntity;
        public Vector3 position;
        public int targetAreaID;
        public int actorInControl;
        public MultiplayerFishEntity multiplayerFishEntity;

        /// <summary>
        /// Parses the stored string on every access; its 16-byte form is what travels in event
        /// payloads.
        /// </summary>
        public Guid Guid { get => new(guid); }

        public NetworkedFish(string guid, int fishID, float fishWeight)
        {
            this.guid = guid;
            this.fishID = fishID;
            this.fishWeight = fishWeight;
            fishEntity = null;
            position = Vector3.zero;
            targetAreaID = 0;
            actorInControl = -1;
            multiplayerFishEntity = null;
        }
    }
    /// <summary>
    /// Replaced with an empty list at the start of every scene load, so records from the previous
    /// scene are dropped.
    /// </summary>
    private List<NetworkedFish> networkedFishList;
    private Coroutine fishSyncCoroutine;
    public static event Action<NetworkedFish> OnNetworkedFishSpawn;
    public static event Action<NetworkedFish> OnNetworkedFishDelete;
    public static event Action OnFishDeleteAfterInteraction;

    /// <summary>
    /// These are recomputed on each access; offline, IsMaster and IsSlave are both false.
    /// </summary>
    public static bool IsOnline => GetIsOnline();
    public static bool IsMaster => GetIsMaster();
    public static bool IsSlave => GetIsSlave();


    //------------------ Public Methods ------------------

    public static bool GetIsOnline()
    {
        return Instance != null && MultiplayerManager.InRoomLocationStatic;
    }

    public static bool GetIsMaster()
    {
        bool result = false;

        if (GetIsOnline())
        {
            result = PhotonNetwork.IsMasterClient;
        }

        return result;
    }

    public static bool GetIsSlave()
    {
        bool result = false;

        if (GetIsOnline())
        {
            result = !PhotonNetwork.IsMasterClient;
        }

        return result;
    }

    /// <summary>
    /// Both outputs stay false unless the fish has a MultiplayerFishEntity; when one exists,
    /// exactly one is true, chosen by whether this client owns its PhotonView.
    /// </summary>
    public static void CheckFishInteractionWithPlayer(FishEntity fishEntity, out bool withLocalPlayer, out bool withRemotePlayer)
    {
        withLocalPlayer = false;
        withRemotePlayer = false;

        NetworkedFish networkedFish = GetNetworkedFish(fishEntity);
        if (networkedFish?.multiplayerFishEntity != null)
        {
            PhotonView networkedFishPhotonView = networkedFish.multiplayerFishEntity.photonView;

            withLocalPlayer = networkedFishPhotonView.IsMine;
            withRemotePlayer = !networkedFishPhotonView.IsMine;
        }
    }

    /// <summary>
    /// True while a MultiplayerFishEntity exists for the fish; sync batches and control changes
    /// skip such fish.
    /// </summary>
    public static bool CheckFishInteractionWithPlayer(FishEntity fishEntity)
    {
        return GetNetworkedFish(fishEntity)?.multiplayerFishEntity != null;
    }

    /// <summary>
    /// Linear search; returns null when the singleton or list is unset or no record matches.
    /// </summary>
    public static NetworkedFish GetNetworkedFish(FishEntity fishEntity)
    {
        NetworkedFish result = null;

        if (Instance != null && Instance.networkedFishList != null)
        {
            result = Instance.networkedFishList.FirstOrDefault(fish => fish.fishEntity == fishEntity);
        }

        return result;
    }

    public static NetworkedFish GetNetworkedFish(string guid)
    {
        NetworkedFish result = null;

        if (Instance != null && Instance.networkedFishList != null)
        {
            result = Instance.networkedFishList.FirstOrDefault(fish => fish.guid == guid);
        }

        return result;
    }

    /// <summary>
    /// Asks the master for control of the fish. The fish must be registered, because the lookup
    /// result is used directly.
    /// </summary>
    public static void FishControlRequest(FishEntity fishEntity)
    {
        NetworkedFish networkedFish = GetNetworkedFish(fishEntity);

        PhotonNetwork.RaiseEvent((byte)NetworkEvent.FIISH_CONTOL_REQUEST, new object[] { networkedFish.Guid.ToByteArray() },
            new RaiseEventOptions() { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);
    }

    /// <summary>
    /// Sends the matching release request to the master; the same registration precondition
    /// applies.
    /// </summary>
    public static void FishControlRequestCancel(FishEntity fishEntity)
    {
        NetworkedFish networkedFish = GetNetworkedFish(fishEntity);

        PhotonNetwork.RaiseEvent((byte)NetworkEvent.FIISH_CONTOL_REQUEST_CANCEL, new object[] { networkedFish.Guid.ToByteArray() },
            new RaiseEventOptions() { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendReliable);
    }

    /// <summary>
    /// Instantiates the networked interaction object only when none exists yet and the master has
    /// granted control to the local actor; otherwise returns null. The prefab is resolved by name
    /// through PhotonNetwork.Instantiate.
    /// </summary>
    public static MultiplayerFishEntity SpawnMultiplayerFishEntity(FishEntity fishEntity)
    {
        MultiplayerFishEntity result = null;
        NetworkedFish networkedFish = GetNetworkedFish(fishEntity);

        if (CheckFishInteractionWithPlayer(fishEntity) == false && networkedFish.actorInControl == PhotonNetwork.LocalPlayer.ActorNumber)
        {
            var netFish = PhotonNetwork.Instantiate(Instance.multiplayerFishEntity_prefab.name, fishEntity.transform.position, fishEntity.transform.rotation);
            result = netFish.GetComponent<MultiplayerFishEntity>();
            result.Init(networkedFish);
        }

        return result;
    }


    //------------------ Private Methods ------------------

    private void FishSpawner_OnDespawnFish(FishEntity fishEntity)
    {
        if (IsMaster == false)
        {
            return;
        }

        NetworkedFish networkedFish = GetNetworkedFish(fishEntity);
        if (networkedFish != null)
        {
            networkedFishList.Remove(networkedFish);
            PhotonNetwork.RaiseEvent((byte)NetworkEvent.FISH_DELETE, new object[] { networkedFish.Guid.ToByteArray() }, RaiseEventOptions.Default, SendOptions.SendReliable);
        }
    }

    /// <summary>
    /// Master only: registers a new fish with a new guid, using the level fish data index as
    /// fishID, and sends an update at once so slaves need not wait for the sync coroutine.
    /// </summary>
    private void FishSpawner_OnSpawnFish(FishEntity fishEntity, int levelFishDataIndex)
    {
        if (IsMaster == false)
        {
            return;
        }

        NetworkedFish networkedFish = new NetworkedFish(Guid.NewGuid().ToString(), levelFishDataIndex, fishEntity.Weight);
        networkedFish.fishEntity = fishEntity;
        networkedFish.position = fishEntity.transform.position;
        networkedFish.targetAreaID = FishTargetBaker.Instance.Areas.IndexOf(fishEntity.CurrentArea);
        networkedFish.actorInControl = -1;
        networkedFishList.Add(networkedFish);

        SendFishUpdateEvent(networkedFish);
    }

    private void SceneLoader_OnBeginSceneLoad(string sceneLoadName)
    {
        // Clears the list at the start of a load, before the new scene's fish spawn.
        networkedFishList = new List<NetworkedFish>();
    }

    private void SceneLoader_OnSceneLoaded(string sceneLoadName)
    {
        // Restarts the sync coroutine when the new scene is entered in a room location; otherwise
        // it only stops the coroutine.
        ToggleFishSyncCoroutine(MultiplayerManager.InRoomLocationStatic);
    }

    private void Awake()
    {
        // A second instance destroys its own GameObject and leaves the existing singleton in
        // place.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Every subscription made here is undone in OnDisable, so a disabled spawner receives no
    /// Photon or spawner events.
    /// </summary>
    private void OnEnable()
    {
        PhotonNetwork.AddCallbackTarget(this);
        FishSpawner.OnSpawnFish += FishSpawner_OnSpawnFish;
        FishSpawner.OnDespawnFish += FishSpawner_OnDespawnFish;
        SceneLoader.OnBeginSceneLoad += SceneLoader_OnBeginSceneLoad;
        SceneLoader.OnSceneLoaded += SceneLoader_OnSceneLoaded;
    }

    private void OnDisable()
    {
        PhotonNetwork.RemoveCallbackTarget(this);
        FishSpawner.OnSpawnFish -= FishSpawner_OnSpawnFish;
        FishSpawner.OnDespawnFish -= FishSpawner_OnDespawnFish;
        SceneLoader.OnBeginSceneLoad -= SceneLoader_OnBeginSceneLoad;
        SceneLoader.OnSceneLoaded -= SceneLoader_OnSceneLoaded;
    }

    /// <summary>
    /// Slave only. A known guid overwrites area and control, and grows the local fish only when the
    /// weight changed (for example 1.2 to 1.5). The stored position is not applied to the entity
    /// here. An unknown guid creates a record without a FishEntity and raises OnNetworkedFishSpawn
    /// for listeners.
    /// </summary>
    private void Event_FishUpdate(string guid, int fishID, float fishWeight, Vector3 position, int targetAreaID, int actorInControl)
    {
        if (IsSlave == false)
        {
            return;
        }

        NetworkedFish networkedFish = GetNetworkedFish(guid);

        if (networkedFish != null)
        {
            networkedFish.position = position;
            networkedFish.targetAreaID = targetAreaID;
            // The area ID indexes Areas directly and is pushed onto the local fish; the record is
            // expected to have a FishEntity by now.
            networkedFish.fishEntity.CurrentArea = FishTargetBaker.Instance.Areas[targetAreaID];
            networkedFish.actorInControl = actorInControl;

            if (fishWeight != networkedFish.fishWeight)
            {
                networkedFish.fishWeight = fishWeight;
                networkedFish.fishEntity.TryGrowFish(fishWeight);
            }
        }
        else
        {
            NetworkedFish newNetworkedFish = new NetworkedFish(guid, fishID, fishWeight);
            newNetworkedFish.position = position;
            newNetworkedFish.targetAreaID = targetAreaID;
            newNetworkedFish.actorInControl = actorInControl;
            networkedFishList.Add(newNetworkedFish);
            OnNetworkedFishSpawn?.Invoke(newNetworkedFish);
        }
    }

    /// <summary>
    /// Slave only: removes the record and raises OnNetworkedFishDelete so listeners can remove the
    /// local fish.
    /// </summary>
    private void Event_FishDelete(string guid)
    {
        if (IsSlave == false)
        {
            return;
        }

        NetworkedFish networkedFish = GetNetworkedFish(guid);

        if (networkedFish != null)
        {
            networkedFishList.Remove(networkedFish);
            OnNetworkedFishDelete?.Invoke(networkedFish);
        }
    }

    /// <summary>
    /// The master grants control only if the fish is known, the sender is in the room, the sender
    /// controls no other fish, no interaction object exists and the fish is free. For example,
    /// actor 3 already holding another fish is ignored. A grant is broadcast as an update.
    /// </summary>
    private void Event_FishControlRequest(string guid, int sender)
    {
        if (IsMaster == false)
        {
            return;
        }

        NetworkedFish networkedFish = GetNetworkedFish(guid);

        if (networkedFish != null && PhotonNetwork.CurrentRoom.Players.TryGetValue(sender, out Player requestingPlayer) &&
            networkedFishList.Exists(element => element.actorInControl == requestingPlayer.ActorNumber) == false && CheckFishInteractionWithPlayer(networkedFish.fishEntity) == false &&
            networkedFish.actorInControl == -1)
        {
            networkedFish.actorInControl = requestingPlayer.ActorNumber; ;
            SendFishUpdateEvent(networkedFish);
        }
    }

    /// <summary>
    /// Only the current controller can release a fish, and only while no interaction object exists.
    /// </summary>
    private void Event_FishControlRequestCancel(string guid, int sender)
    {
        if (!IsMaster)
        {
            return;
        }

        NetworkedFish networkedFish = GetNetworkedFish(guid);

        if (networkedFish != null && PhotonNetwork.CurrentRoom.Players.TryGetValue(sender, out Player requestingPlayer) &&
            CheckFishInteractionWithPlayer(networkedFish.fishEntity) == false && networkedFish.actorInControl == requestingPlayer.ActorNumber)
        {
            networkedFish.actorInControl = -1;
            SendFishUpdateEvent(networkedFish);
        }
    }

    /// <summary>
    /// Master only: despawns and destroys the local fish, then raises OnFishDeleteAfterInteraction.
    /// </summary>
    private void Event_FishDeleteAfterInteraction(string guid)
    {
        if (!IsMaster)
        {
            return;
        }

        NetworkedFish networkedFish = GetNetworkedFish(guid);

        if (networkedFish != null && networkedFish.fishEntity != null)
        {
            FishSpawner.Despawn(networkedFish.fishEntity);
            Destroy(networkedFish.fishEntity.gameObject);
            OnFishDeleteAfterInteraction?.Invoke();
        }
    }

    /// <summary>
    /// Dispatches Photon events by code; each payload is an object array whose first element is
    /// guid bytes.
    /// </summary>
    public void OnEvent(EventData photonEvent)
    {
        byte eventCode = photonEvent.Code;

        switch (eventCode)
        {
            case (byte)NetworkEvent.FISH_UPDATE:
                {
                    // The six arrays are parallel, so index i describes one fish in every array.
                    object[] data = (object[])photonEvent.CustomData;
                    byte[][] guids = (byte[][])data[0];
                    byte[] fishIDs = (byte[])data[1];
                    float[] fishWeights = (float[])data[2];
                    Vector3[] positions = (Vector3[])data[3];
                    byte[] targetAreaIDs = (byte[])data[4];
                    byte[] actorInControls = (byte[])data[5];

                    for (int i = 0; i < guids.Length; i++)
                    {
                        // All-zero slots are the unfilled entries from the coroutine and are
                        // skipped.
                        if (guids[i].All(b => b == 0) == false)
                        {
                            // Converts the bytes back to the string form used as the list key.
                            string guid = new Guid(guids[i]).ToString();
                            Event_FishUpdate(guid, fishIDs[i], fishWeights[i], positions[i], targetAreaIDs[i], actorInControls[i]);
                        }
                    }

                    break;
                }

            case (byte)NetworkEvent.FISH_DELETE:
                {
                    object[] data = (object[])photonEvent.CustomData;
                    string guid = new Guid((byte[])data[0]).ToString();
                    Event_FishDelete(guid);
                    break;
                }

            case (byte)NetworkEvent.FIISH_CONTOL_REQUEST:
                {
                    object[] data = (object[])photonEvent.CustomData;
                    string guid = new Guid((byte[])data[0]).ToString();
                    Event_FishControlRequest(guid, photonEvent.Sender);
                    break;
                }

            case (byte)NetworkEvent.FIISH_CONTOL_REQUEST_CANCEL:
                {
                    object[] data = (object[])photonEvent.CustomData;
                    string guid = new Guid((byte[])data[0]).ToString();
                    Event_FishControlRequestCancel(guid, photonEvent.Sender);
                    break;
                }

            case (byte)NetworkEvent.FIISH_DELETE_AFTER_INTERACTION:
                {
                    object[] data = (object[])photonEvent.CustomData;
                    string guid = new Guid((byte[])data[0]).ToString();
                    NetworkedFish networkedFish = GetNetworkedFish(guid);
                    // Runs on every client, but only a request from the fish's current controller
                    // passes, and the handler itself acts only on the master.
                    if (networkedFish != null && networkedFish.actorInControl == photonEvent.Sender)
                    {
                        Event_FishDeleteAfterInteraction(guid);
                    }
                    break;
                }

            default: break;
        }
    }

    /// <summary>
    /// Master only: refreshes position and area from the entity, keeps the stored weight, and sends
    /// a one-entry batch.
    /// </summary>
    private void SendFishUpdateEvent(NetworkedFish networkedFish)
    {
        if (IsMaster == false)
        {
            return;
        }

        networkedFish.position = networkedFish.fishEntity.transform.position;
        networkedFish.targetAreaID = FishTargetBaker.Instance.Areas.IndexOf(networkedFish.fishEntity.CurrentArea);

        byte[][] guids = { networkedFish.Guid.ToByteArray() };
        // IDs, area indices and actor numbers are packed as bytes, so the int values keep only
        // their low 8 bits.
        byte[] fishIDs = { (byte)networkedFish.fishID };
        float[] fishWeights = { networkedFish.fishWeight };
        Vector3[] positions = { networkedFish.position };
        byte[] targetAreaIDs = { (byte)networkedFish.targetAreaID };
        byte[] actorInControls = { (byte)networkedFish.actorInControl };

        PhotonNetwork.RaiseEvent((byte)NetworkEvent.FISH_UPDATE,
            new object[] { guids, fishIDs, fishWeights, positions, targetAreaIDs, actorInControls },
            RaiseEventOptions.Default, SendOptions.SendReliable);
    }

    /// <summary>
    /// Always stops a running coroutine first, so at most one runs; passing false just stops it.
    /// </summary>
    private void ToggleFishSyncCoroutine(bool toggle = false)
    {
        if (fishSyncCoroutine != null)
        {
            StopCoroutine(fishSyncCoroutine);
            fishSyncCoroutine = null;
        }

        if (toggle)
        {
            fishSyncCoroutine = StartCoroutine(FishSyncCoroutine());
        }
    }

    /// <summary>
    /// Clears control held by actors no longer in the room and collects records whose FishEntity
    /// was destroyed. They are removed after the loop because removing during foreach would throw.
    /// </summary>
    private void ValidateFishes()
    {
        var tempNetworkedFishList = new List<NetworkedFish>();

        // Udpate actorInControl and add invalid fishes to temp list
        foreach (var networkedFish in networkedFishList)
        {
            if (networkedFish.actorInControl != -1 && PhotonNetwork.CurrentRoom.Players.ContainsKey(networkedFish.actorInControl) == false)
            {
                networkedFish.actorInControl = -1;
            }

            if (networkedFish.fishEntity == null)
            {
                tempNetworkedFishList.Add(networkedFish);
            }
        }

        // Remove invalid fishes
        tempNetworkedFishList.ForEach(fish => networkedFishList.Remove(fish));
    }

    /// <summary>
    /// tempIndex persists across batches to give round-robin coverage. With 5 fish and a count of
    /// 3, batches cover 0,1,2 and then 3,4,0. With 2 fish and a count of 3, one batch covers 0,1,0,
    /// so a fish can appear twice.
    /// </summary>
    private IEnumerator FishSyncCoroutine()
    {
        int tempIndex = 0;

        while (true)
        {
            if (IsMaster && MultiplayerManager.Instance.CurrentState == MultiplayerManager.State.InRoomLocation && networkedFishList.Count > 0)
            {
                // All slots share one zero array. Filled slots get a new array rather than being
                // written into, so the shared array stays all zero.
                byte[][] guids = Enumerable.Repeat(Enumerable.Repeat((byte)0, 16).ToArray(), fishSyncCount).ToArray();
                byte[] fishIDs = new byte[fishSyncCount];
                float[] fishWeights = new float[fishSyncCount];
                Vector3[] positions = new Vector3[fishSyncCount];
                byte[] targetAreaIDs = new byte[fishSyncCount];
                byte[] actorInControls = new byte[fishSyncCount];

                for (int i = 0; i < fishSyncCount; i++)
                {
                    if (tempIndex >= networkedFishList.Count)
                    {
                        tempIndex = 0;
                    }

                    NetworkedFish networkedFish = networkedFishList[tempIndex];

                    // Fish in interaction are left out; the slot keeps its zero guid and receivers
                    // skip it.
                    if (networkedFish.fishEntity != null && CheckFishInteractionWithPlayer(networkedFish.fishEntity) == false)
                    {
                        // Weight is sampled from the entity here, so slaves see growth through
                        // these batches.
                        networkedFish.fishWeight = networkedFish.fishEntity.Weight;
                        networkedFish.position = networkedFish.fishEntity.transform.position;
                        networkedFish.targetAreaID = FishTargetBaker.Instance.Areas.IndexOf(networkedFish.fishEntity.CurrentArea);

                        guids[i] = networkedFish.Guid.ToByteArray();
                        fishIDs[i] = (byte)networkedFish.fishID;
                        fishWeights[i] = networkedFish.fishWeight;
                        positions[i] = networkedFish.position;
                        targetAreaIDs[i] = (byte)networkedFish.targetAreaID;
                        actorInControls[i] = (byte)networkedFish.actorInControl;
                    }

                    tempIndex++;
                }

                PhotonNetwork.RaiseEvent((byte)NetworkEvent.FISH_UPDATE,
                    new object[] { guids, fishIDs, fishWeights, positions, targetAreaIDs, actorInControls },
                    RaiseEventOptions.Default, SendOptions.SendReliable);

                // Pruning happens after the send, so a fish destroyed since the last batch only
                // leaves its slot empty.
                ValidateFishes();
            }
            else
            {
                // Resets the walk so the next active period starts from the first fish.
                tempIndex = 0;
            }

            yield return new WaitForSeconds(fishSyncDelay);
        }
    }
}
