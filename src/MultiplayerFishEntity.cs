/*
 * Stands in for one fish on the network. The owner's copy is bound through Init to a
 * NetworkedFish, follows that fish, and streams its GUID bytes and caught flag. Remote copies turn
 * the received GUID back into a NetworkedFish through MultiplayerFishSpawner.GetNetworkedFish,
 * then attach a dummy visual from FishSpawner. Static gameplay events drive the owner's teardown:
 * a spit-out bait or multiplayer idle state destroys the object over the network. A catch or
 * despawn only sets a flag, and OnDestroy then sends event code 4 with the GUID to the master
 * client.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UFS2.Gameplay;

public class MultiplayerFishEntity : MonoBehaviourPun, IPunObservable
{
    private MultiplayerFishSpawner.NetworkedFish networkedFish;

    private Transform rotationRoot;
    private Transform fishVisual;
    private Animator animator;

    private byte[] guidSerial;
    private string guidString;

    /// <summary>
    /// Set by the owner on a catch and streamed to remote copies, where it freezes the fish's
    /// animation.
    /// </summary>
    private bool fishCathedByPlayer = false;
    private bool fishDespawnedByPlayer = false;
    /// <summary>
    /// Stops PhotonNetwork.Destroy from being called twice when several events fire for the same
    /// fish.
    /// </summary>
    private bool destroyCalled = false;

    public void Init(MultiplayerFishSpawner.NetworkedFish networkedFish)
    {
        this.networkedFish = networkedFish;
        networkedFish.multiplayerFishEntity = this;
        // The Animator's transform supplies the rotation copied in UpdateLocal, in place of the
        // fish root's rotation.
        rotationRoot = networkedFish.fishEntity.GetComponentInChildren<Animator>().transform;

        // Byte form of the GUID, the form sent through OnPhotonSerializeView.
        guidSerial = networkedFish.Guid.ToByteArray();
        guidString = networkedFish.guid;

        SetNameAndParent();
    }

    private void FishEntity_OnPostSpitOutBait(FishEntity fish)
    {
        // These events are static, so every entity gets them for every fish. Only the owner
        // of the fish that spat the bait reacts.
        if (!photonView.IsMine || networkedFish.fishEntity != fish) return;

        TryNetworkDestroy();
    }

    private void FishSpawner_OnDespawnFish(FishEntity fishEntity)
    {
        if (!photonView.IsMine || networkedFish.fishEntity != fishEntity) return;

        fishDespawnedByPlayer = true;
    }

    /// <summary>
    /// This handler gets no fish argument, so the owner sets the flag whenever any catch state is
    /// entered.
    /// </summary>
    private void FishCatchState_OnEnter()
    {
        if (!photonView.IsMine) return;

        fishCathedByPlayer = true;
    }

    private void FishMultiplayerIdleState_OnEnter(FishEntity fishEntity)
    {
        if (!photonView.IsMine || networkedFish.fishEntity != fishEntity) return;

        TryNetworkDestroy();
    }

    private void Start()
    {
        FishEntity.OnPostSpitOutBait += FishEntity_OnPostSpitOutBait;
        FishSpawner.OnDespawnFish += FishSpawner_OnDespawnFish;
        FishCatchState.OnEnter += FishCatchState_OnEnter;
        FishMultiplayerIdleState.OnEnter += FishMultiplayerIdleState_OnEnter;
    }

    private void OnDestroy()
    {
        if (networkedFish != null)
        {
            // Releases the shared NetworkedFish so no actor is recorded as controlling it and it
            // no longer points at this object.
            networkedFish.actorInControl = -1;
            networkedFish.multiplayerFishEntity = null;

            if (photonView.IsMine)
            {
                // A fish removed through spit-out or the idle state, with neither flag set, sends
                // no message.
                if (fishCathedByPlayer || fishDespawnedByPlayer)
                {
                    SendFishDeleteAfterInteraction();
                }
            }
        }   

        FishEntity.OnPostSpitOutBait -= FishEntity_OnPostSpitOutBait;
        FishSpawner.OnDespawnFish -= FishSpawner_OnDespawnFish;
        FishCatchState.OnEnter -= FishCatchState_OnEnter;
        FishMultiplayerIdleState.OnEnter -= FishMultiplayerIdleState_OnEnter;
    }

    private void Update()
    {
        if (photonView.IsMine)
        {
            UpdateLocal();
        }
        else
        {
            UpdateRemote();
        }

        if(networkedFish != null)
        {
            // Both owner and remote copies keep the shared record's position current.
            networkedFish.position = transform.position;
        }
    }

    private void UpdateLocal()
    {
        if (networkedFish == null) return;

        transform.SetPositionAndRotation(networkedFish.fishEntity.transform.position, rotationRoot.rotation);
    }

    private void UpdateRemote()
    {
        // Resolution is retried every frame until the GUID has arrived from the stream and the
        // spawner knows that fish; after that networkedFish is set and this block is skipped.
        if (networkedFish == null && guidSerial != null)
        {
            guidString = new System.Guid(guidSerial).ToString();
            networkedFish = MultiplayerFishSpawner.GetNetworkedFish(guidString);

            if (networkedFish != null)
            {
                networkedFish.multiplayerFishEntity = this;
                SetNameAndParent();
                SpawnFish();
            }
        }

        if (fishVisual != null && fishCathedByPlayer)
        {
            animator.SetFloat("speed", 0f);
            // Only weights from 6 up to but not including 35 set fishView, e.g. 10 does and 40
            // does not.
            if (networkedFish.fishWeight >= 6f && networkedFish.fishWeight < 35f)
            {
                animator.SetBool("fishView", true);
            }
        }
    }

    private void SetNameAndParent()
    {
        // Sits under the same parent as the local fish entity.
        transform.SetParent(networkedFish.fishEntity.transform.parent);
        name = networkedFish.fishEntity.name + "_Networked";
    }

    private void SpawnFish()
    {
        FishSpawner fishSpawner = FindObjectOfType<FishSpawner>();

        if (fishSpawner == null) return;

        // The dummy is built from the fish's ID and weight, then zeroed under this transform so it
        // follows the networked position.
        fishVisual = fishSpawner.InstantiateFishDummy(networkedFish.fishID, networkedFish.fishWeight, transform.position).transform;
        animator = fishVisual.GetComponentInChildren<Animator>();
        fishVisual.SetParent(transform);
        fishVisual.transform.localPosition = Vector3.zero;
        fishVisual.transform.localRotation = Quaternion.identity;
    }

    private void TryNetworkDestroy()
    {
        if (photonView.IsMine && !destroyCalled)
        {
            destroyCalled = true;
            PhotonNetwork.Destroy(gameObject);
        }
    }

    private void SendFishDeleteAfterInteraction()
    {
        if (!photonView.IsMine) return;

        // The payload is the GUID bytes in an object array; the event goes only to the master
        // client and is sent reliably.
        object[] data = new object[] { networkedFish.Guid.ToByteArray() };

        RaiseEventOptions raiseEventOptions = new RaiseEventOptions()
        {
            Receivers = ReceiverGroup.MasterClient
        };

        PhotonNetwork.RaiseEvent(4, data, raiseEventOptions, SendOptions.SendReliable);
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            // Reads must follow this order exactly: GUID bytes first, then the caught flag.
            stream.SendNext(guidSerial);
            stream.SendNext(fishCathedByPlayer);
        }
        else
        {
            guidSerial = (byte[])stream.ReceiveNext();
            fishCathedByPlayer = (bool)stream.ReceiveNext();
        }
    }
}
