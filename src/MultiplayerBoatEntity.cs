/*
 * Mirrors a boat across a Photon room. The owning client copies the local Boat's position and
 * rotation onto this object every frame. Remote copies wait 60 frames, then show the one visual
 * chosen by boatType and estimate a smoothed velocity from how far the object moves. boatType is
 * the only value this component streams, and static events announce each remote copy as it is
 * created and destroyed.
 */
using Photon.Pun;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerBoatEntity : MonoBehaviourPun, IPunObservable
{
    [SerializeField] private List<GameObject> boatVisuals;

    private Vector3 remoteVelocity;
    private Vector3 previousPosition;
    private float lastUpdateTime;

    private Boat boat;
    private byte boatType = 0;

    public Boat Boat => boat;
    public Vector3 RemoteVelocity => remoteVelocity;

    public static event Action<MultiplayerBoatEntity> OnRemoteBoatSpawn;
    public static event Action<MultiplayerBoatEntity> OnRemoteBoatDespawn;

    public void Init(Boat boat)
    {
        this.boat = boat;

        if (boat.name.Contains("Fishin Boat 4"))
        {
            boatType = 0;
        }
    }

    private void Start()
    {
        // Visuals start hidden on every client; only remote copies turn one back on later in
        // UpdateRemote.
        boatVisuals.ForEach(element =>
        {
            element.SetActive(false);
        });

        SetNameAndParent();

        if (!photonView.IsMine)
        {
            OnRemoteBoatSpawn?.Invoke(this);
        }
    }

    private void OnDestroy()
    {
        if (!photonView.IsMine)
        {
            OnRemoteBoatDespawn?.Invoke(this);
        }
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
    }

    private void SetNameAndParent()
    {
        // Only the name is set, e.g. controller actor 3 gives MultiplayerBoat_Actor_3.
        name = $"MultiplayerBoat_Actor_{photonView.ControllerActorNr}";
    }

    private void UpdateRemoteVelocity()
    {
        // Seconds since the last velocity sample; the check below skips a zero interval, which
        // would otherwise divide by zero.
        float t = Time.time - lastUpdateTime;

        if (t > 0f)
        {
            Vector3 pos = transform.position;

            Vector3 vel = (pos - previousPosition) / t;

            // Using Time.deltaTime as the blend factor smooths the estimate, e.g. 0.5 units moved
            // in 0.1 s gives a raw 5 units/s, of which about 1/60 is blended in per frame at 60
            // fps.
            remoteVelocity = Vector3.Lerp(remoteVelocity, vel, Time.deltaTime);

            previousPosition = pos;

            lastUpdateTime = Time.time;
        }
    }

    /// <summary>
    /// Counts Update calls, not seconds, on remote copies before visuals appear.
    /// </summary>
    private int enableTimer = 60;

    private void UpdateLocal()
    {
        if (boat == null) return;

        transform.SetPositionAndRotation(boat.transform.position, boat.transform.rotation);
    }

    private void UpdateRemote()
    {
        if (enableTimer > 0)
        {
            enableTimer--;
            return;
        }

        // boatType indexes boatVisuals, so the value read from the stream must be below the list's
        // count.
        if (!boatVisuals[boatType].activeSelf)
        {
            boatVisuals.ForEach(element =>
            {
                element.SetActive(false);
            });
            boatVisuals[boatType].SetActive(true);
        }

        UpdateRemoteVelocity();
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            // Write and read must stay in the same order and type: one byte.
            stream.SendNext(boatType);
        }
        else
        {
            boatType = (byte)stream.ReceiveNext();
        }
    }
}
