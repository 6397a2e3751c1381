using KWS;
using Obi;
using Photon.Pun;
using RootMotion.FinalIK;
using System.Collections.Generic;
using System.Linq;
using UFS2.Gameplay;
using UnityEngine;

/// <summary>
/// Network copy of one fishing rod. The owner copies pose and state from its FRod each frame. Other
/// clients build a stripped visual rod from the equipped item IDs and follow it. One entity exists
/// per rod in hand and one per rod on a support.
/// </summary>
public class MultiplayerRodEntity : MonoBehaviourPun, IPunObservable, IPunInstantiateMagicCallback
{
    /// <summary>
    /// The parent of the line that holds the float, lure, and Anchor objects.<br/><br/>
    /// <b>Position, rotation reference: </b>Rod line nr 0
    /// </summary>
    [SerializeField] private Transform lineConnector_1;

    /// <summary>
    /// The parent of the line that holds the weight, hook, and Anchor objects.<br/><br/>
    /// <b>Position, rotation reference: </b>Rod line nr 1
    /// </summary>
    [SerializeField] private Transform lineConnector_2;

    /// <summary>
    /// For owner, syncs <b>MultiplayerRodEntity's</b> transform([float, lure, weight] object synchronization).<br/>
    /// For remote, does not sync, since rod in hands has its position updated relative to remote player avatar's rod joint.
    /// </summary>
    [SerializeField] private Smooth.SmoothSyncPUN2 smoothSync;

    /// <summary>
    /// A reference to <see cref="FRod"/> monobehavior.
    /// </summary>
    private FRod fRod;

    /// <summary>
    /// For remote, a root game object of visual objects for rod.
    /// </summary>
    private Transform visualRoot;

    /// <summary>
    /// Renders the rod line.
    /// </summary>
    private LineRenderer rodLineRenderer;

    /// <summary>
    /// Transform reel(szpula center + line point rotter), rod guide points, float/lure line addon, weight/hook line addon.
    /// </summary>
    private List<Transform> rodLineRendererPoints;

    /// <summary>
    /// Recreate FReel animation state of reel.
    /// </summary>
    private Animator reelAnimator;

    /// <summary>
    /// Recreate FRod CCDIK animation state.
    /// </summary>
    private CCDIK rodCCDIK;

    /// <summary>
    /// Exist for remote only.<br/>
    /// A reference to hand rod joiner transform.
    /// </summary>
    private Transform remoteRodJoiner;

    /// <summary>
    /// Exist for remote only.<br/>
    /// A transform of fly node of bait.
    /// </summary>
    private Transform remoteBaitTransform;

    # pragma warning disable IDE0044 // dodaj modyfikator readonly
    /// <summary>
    /// A serialized field that represents the current state of reel.
    /// </summary>
    private float reeling;

    /// <summary>
    /// A serialized field represents the current bend state of a rod.
    /// </summary>
    private float rodBendIKWeight;

    /// <summary>
    /// Is player currently holding this rod.
    /// </summary>
    private bool isInHand;
    #pragma warning restore IDE0044 // dodaj modyfikator readonly

    /// <summary>
    /// Is <see cref="visualRoot"/>'s game object visible.
    /// </summary>
    private bool isVisible;

    /// <summary>
    /// How long was this entity assigned to remote player.<br/>
    /// Used inside <see cref="UpdateRemote"/> to delay destruction of <see cref="FRod"/>
    /// </summary>
    private int enableTimer = 2;

    /// <summary>
    /// Exist for remote only.<br/>
    /// A reel handle game object transform.
    /// </summary>
    public Transform ReelHandleRemote { get; private set; }

    /// <summary>
    /// A reference to <see cref="FRod"/> monobehavior.
    /// </summary>
    public FRod FRod => fRod;

    // Init FRod for owner
    public void Init(FRod fRod)
    {
        this.fRod = fRod;
        // The owner needs a CCDIK on the FRod, because UpdateLocal reads its IKPositionWeight
        // every frame.
        rodCCDIK = fRod.GetComponent<CCDIK>();
    }

    private void Start()
    {
        SetNameAndParent();
    }

    private void Update()
    {
        if (photonView.IsMine)
        {
            UpdateLocal();
            return;
        }

        UpdateRemote();
    }

    private void OnDestroy()
    {
        // Only remote clients register the bait transform for culling, so only they remove it.
        if (!photonView.IsMine && remoteBaitTransform) FishEntityManager.RemoveTransformCull(remoteBaitTransform);
    }

    private void SetNameAndParent()
    {
        // Rods in hand and on supports from the same actor get the same name.
        name = $"MultiplayerEquipment_Actor_{photonView.ControllerActorNr}";
    }

    /// <summary>
    /// Called only for game object owner(multiplayer)
    /// </summary>
    private void UpdateLocal()
    {
        // Does nothing until Init has been called. Until then the synced fields keep their default
        // values.
        if (fRod == null) return;

        // Update self transform
        transform.SetPositionAndRotation(fRod.transform.position, fRod.transform.rotation);

        // lineConnector_1 to float or lure
        if (fRod.currentFloat != null) lineConnector_1.SetPositionAndRotation(fRod.currentFloat.transform.position, fRod.currentFloat.transform.rotation);
        // If both a float and a lure exist, the lure's pose wins. If neither exists, the connector
        // keeps its last pose.
        if (fRod.currentLure != null) lineConnector_1.SetPositionAndRotation(fRod.currentLure.transform.position, fRod.currentLure.transform.rotation);

        // lineConnetor_2 to lineConnector_1
        lineConnector_2.SetPositionAndRotation(lineConnector_1.position, lineConnector_1.rotation);

        // lineConnector_2 to weight or hook
        if (fRod.currentFeeder != null) lineConnector_2.SetPositionAndRotation(fRod.currentFeeder.transform.position, fRod.currentFeeder.transform.rotation);
        if (fRod.currentHook != null) lineConnector_2.SetPositionAndRotation(fRod.currentHook.transform.position, fRod.currentHook.transform.rotation);

        // Set serialized fields
        reeling = fRod.currentReel.animator.GetFloat("Reeling");
        rodBendIKWeight = rodCCDIK.solver.IKPositionWeight;
        // The rod counts as in hand only while FRod has a current player. With no player, remote
        // clients move it through smoothSync instead of the hand joint.
        isInHand = fRod.currentPlayer != null;

        // Reset each frame. The rod is hidden only while the holder's third-person animation is
        // MiddleFishView or BigFishView.
        isVisible = true;

        // In casting state
        if (fRod.currentPlayer != null && fRod.currentPlayer.FullBodyAvatar != null)
        {
            if (fRod.currentPlayer.FullBodyAvatar.CurrentTPPAnimation == FullBodyAvatar.TPPAnimation.MiddleFishView || fRod.currentPlayer.FullBodyAvatar.CurrentTPPAnimation == FullBodyAvatar.TPPAnimation.BigFishView)
            {
                isVisible = false;
            }
        }
    }

    /// <summary>
    /// Called only for remote(multiplayer)
    /// </summary>
    private void UpdateRemote()
    {
        // Game object is not fully initialized yet, wait until it is.
        if (visualRoot == null) return;

        // After visualRoot exists, the first two UpdateRemote calls do nothing. The components
        // destroyed in OnPhotonInstantiate are gone before the visual copy is first shown.
        if (enableTimer > 0)
        {
            // FLine sometimes for some weird reason doesnt update rod line positions. As a fallback mechanism, destroying it before it's fully initialized fixes the issue.
            // An easy way to reproduce issue is to send rod into supporter(delete ffish fish entity) and immediatly catch it, then 50% chance it bugs out
            enableTimer--;
            return;
        }

        if (!visualRoot.gameObject.activeSelf)
        {
            visualRoot.gameObject.SetActive(true);
            lineConnector_1.gameObject.SetActive(true);
            lineConnector_2.gameObject.SetActive(true);
        }

        // Update line renderer
        rodLineRenderer.positionCount = rodLineRendererPoints.Count;
        rodLineRenderer.SetPositions(rodLineRendererPoints.Select(element => element.position).ToArray());

        // Set reel animator
        if (reelAnimator != null) reelAnimator.SetFloat("Reeling", reeling);

        // Set bend transform goal
        rodCCDIK.solver.target = lineConnector_1;

        // Enable/ disable bend ik
        rodCCDIK.solver.SetIKPositionWeight(rodBendIKWeight);

        // Fetch rod joiner
        if (!remoteRodJoiner)
        {
            // Find remote player avatar with same actor id
            FullBodyAvatar remoteFullBodyAvatar = FullBodyAvatar.ExistingRemotePlayerAvatars.FirstOrDefault(avatar => avatar.GetComponentInParent<PhotonView>()?.Owner?.ActorNumber == photonView.Owner.ActorNumber);

            // remoteFullBodyAvatar will be null if player is currently out of loading radius
            if (remoteFullBodyAvatar != null && remoteFullBodyAvatar.CurrentAvatarSetup.rHandRodJoiner != null)
            {
                remoteRodJoiner = remoteFullBodyAvatar.CurrentAvatarSetup.rHandRodJoiner;
            }
        }

        // Update rod position if in hand, or else disable Smooth.SmoothSyncPUN2 game object
        if (isInHand && remoteRodJoiner)
        {
            // Disabled so smoothSync does not fight the pose copied from the hand joint. When the
            // rod is not in hand, or the avatar has not been found, smoothSync positions the rod.
            smoothSync.enabled = false;

            transform.position = remoteRodJoiner.position;
            transform.rotation = remoteRodJoiner.rotation;
        }
        else
        {
            smoothSync.enabled = true;
        }

        // Set visibility
        visualRoot.gameObject.SetActive(isVisible);
    }

    /// <summary>Suppose to strip fishing rod prefab game object from <b>FRod</b>, <b>FReel</b>, <b>FFloat</b>, <b>FTackle</b>, <b>game specific classes</b>, etc...</summary>
    private void StripForMultiplayer(GameObject gameObject, bool stripRigidbody = false, bool stripCollider = false, bool stripJoint = false)
    {
        if (gameObject == null) return;

        FRod[] fRods = gameObject.GetComponentsInChildren<FRod>(true);
        for (int i = 0; i < fRods.Length; i++) Destroy(fRods[i]);

        FFishingLine[] fFishingLines = gameObject.GetComponentsInChildren<FFishingLine>(true);
        for (int i = 0; i < fFishingLines.Length; i++) Destroy(fFishingLines[i]);

        FReel[] fReels = gameObject.GetComponentsInChildren<FReel>(true);
        for (int i = 0; i < fReels.Length; i++) Destroy(fReels[i]);

        FReelEvents[] fReelEvents = gameObject.GetComponentsInChildren<FReelEvents>(true);
        for (int i = 0; i < fReelEvents.Length; i++) Destroy(fReelEvents[i]);

        FFloat[] fFloats = gameObject.GetComponentsInChildren<FFloat>(true);
        for (int i = 0; i < fFloats.Length; i++) Destroy(fFloats[i]);

        FHook[] fHooks = gameObject.GetComponentsInChildren<FHook>(true);
        for (int i = 0; i < fHooks.Length; i++) Destroy(fHooks[i]);

        FBait[] fBaits = gameObject.GetComponentsInChildren<FBait>(true);
        for (int i = 0; i < fBaits.Length; i++) Destroy(fBaits[i]);

        FLure[] fLures = gameObject.GetComponentsInChildren<FLure>(true);
        for (int i = 0; i < fLures.Length; i++) Destroy(fLures[i]);

        FLine[] fLines = gameObject.GetComponentsInChildren<FLine>(true);
        for (int i = 0; i < fLines.Length; i++) Destroy(fLines[i]);

        FWeight[] fWeights = gameObject.GetComponentsInChildren<FWeight>(true);
        for (int i = 0; i < fWeights.Length; i++) Destroy(fWeights[i]);

        FWaterDisplacement[] fWaterDisplacements = gameObject.GetComponentsInChildren<FWaterDisplacement>(true);
        for (int i = 0; i < fWaterDisplacements.Length; i++) Destroy(fWaterDisplacements[i]);

        KWS_InteractWithWater[] kWS_InteractWithWaters = gameObject.GetComponentsInChildren<KWS_InteractWithWater>(true);
        for (int i = 0; i < kWS_InteractWithWaters.Length; i++) Destroy(kWS_InteractWithWaters[i]);

        ObiRigidbody[] obiRigidbodies = gameObject.GetComponentsInChildren<ObiRigidbody>(true);
        for (int i = 0; i < obiRigidbodies.Length; i++) Destroy(obiRigidbodies[i]);

        if (stripCollider)
        {
            Collider[] colliders = gameObject.GetComponentsInChildren<Collider>(true);
            for (int i = 0; i < colliders.Length; i++) Destroy(colliders[i]);
        }

        if (stripJoint)
        {
            // Joints are destroyed before rigidbodies because Unity refuses to remove a Rigidbody
            // that a joint still requires.
            ConfigurableJoint[] joints = gameObject.GetComponentsInChildren<ConfigurableJoint>(true);
            for (int i = 0; i < joints.Length; i++) Destroy(joints[i]);

            FixedJoint[] fixedJoints = gameObject.GetComponentsInChildren<FixedJoint>(true);
            for (int i = 0; i < fixedJoints.Length; i++) Destroy(fixedJoints[i]);
        }

        if (stripRigidbody)
        {
            Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>(true);
            for (int i = 0; i < rigidbodies.Length; i++) Destroy(rigidbodies[i]);
        }

        AudioSource[] audioSources = gameObject.GetComponentsInChildren<AudioSource>(true);
        for (int i = 0; i < audioSources.Length; i++) Destroy(audioSources[i]);
    }

    /// <summary>
    /// Set game object layer to default recursively.
    /// </summary>
    public void SetDefaultLayer(GameObject gameObject)
    {
        void SetLayerRecursively(GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }

        if (gameObject == null) return;

        SetLayerRecursively(gameObject, 0); // 0 is the default layer
    }

    /// <summary>
    /// Instantiate/spawn and setup object.
    /// </summary>
    private GameObject Spawn(GameObject prefab)
    {
        // The parent is visualRoot, and the local pose is zeroed so the part sits exactly at the
        // rod origin.
        GameObject gameObject = Instantiate(prefab, transform.position, transform.rotation, visualRoot.transform);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.identity;
        return gameObject;
    }

    /// <summary>
    /// Whether index points at an element of items.
    /// </summary>
    private static bool IsValidIndex<T>(IEnumerable<T> items, int index)
    {
        // A null collection or the -1 "no item" index gives false. Count() walks the whole
        // sequence.
        return items != null && index >= 0 && index < items.Count();
    }

    // Called only for remote(multiplayer)
    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Multiplayer
        if (!photonView.IsMine)
        {
            InstantiationData data = new();
            data.FromObjectArray((object[])info.photonView.InstantiationData);

            int rodIndex = GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Rod, data.rodID);
            // Returning here leaves visualRoot null, so UpdateRemote returns early every frame and
            // this client never shows the rod.
            if (!IsValidIndex(GameManager.Instance.gameRods, rodIndex)) return;

            // Game object is create for remote player, visualRoot will be hidden until UpdateRemote enables it
            visualRoot = new GameObject("VisualRoot").transform;
            visualRoot.SetParent(transform);
            visualRoot.localPosition = Vector3.zero;
            visualRoot.localRotation = Quaternion.identity;
            visualRoot.gameObject.SetActive(false);
            lineConnector_1.gameObject.SetActive(false);
            lineConnector_2.gameObject.SetActive(false);

            // Load and spawn rod
            GameObject sourcePrefab = GameManager.Instance.gameRods[rodIndex].GetModelPrefab();
            GameObject gameRod = Spawn(sourcePrefab);

            rodLineRenderer = gameRod.GetComponent<LineRenderer>();
          
            // FRod is used here, and reelContainer and FFishingLine are read below, all before
            // StripForMultiplayer queues those components for destruction.
            gameRod.GetComponent<FRod>().SetupIK(3);
            rodCCDIK = gameRod.GetComponent<CCDIK>();
            // Drops any post-update handler that came with the prefab's solver, because FRod and
            // the other gameplay components are destroyed further down.
            rodCCDIK.solver.OnPostUpdate = null;


            // Load and spawn reel, strip and set reel attachment in the scene
            GameObject gameReel = null;
            int reelIndex = data.reelID != -1 ? GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Reel, data.reelID) : -1;
            if (IsValidIndex(GameManager.Instance.gameReels, reelIndex))
            {
                sourcePrefab = GameManager.Instance.gameReels[reelIndex].GetModelPrefab();
                gameReel = Spawn(sourcePrefab);
                // SetParent keeps the world pose, so the local pose is zeroed again afterwards.
                gameReel.transform.SetParent(gameRod.GetComponent<FRod>().reelContainer);

                gameReel.transform.localPosition = Vector3.zero;
                gameReel.transform.localEulerAngles = Vector3.zero;

                reelAnimator = gameReel.GetComponent<FReel>().animator;
                ReelHandleRemote = gameReel.GetComponent<FReel>().handle;
            }

            // Load and spawn float, strip and set float attachment in the scene
            GameObject gameFloat = null;
            int floatIndex = data.floatID != -1 ? GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Float, data.floatID) : -1;
            if (IsValidIndex(GameManager.Instance.gameFloats, floatIndex))
            {
                sourcePrefab = GameManager.Instance.gameFloats[floatIndex].GetModelPrefab();
                gameFloat = Spawn(sourcePrefab);
                gameFloat.transform.SetParent(lineConnector_1);
                
                gameFloat.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
                // Moves the line end to the joint anchor of the float. The Joint is read before
                // StripForMultiplayer removes joints.
                lineConnector_1.Find("Anchor").localPosition = gameFloat.GetComponent<Joint>().anchor;
            }

            // Load and spawn feeder, strip and set feeder attachment in the scene
            GameObject gameFeeder = null;
            int feederIndex = data.feederID != -1 ? GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Feeder, data.feederID) : -1;
            if (IsValidIndex(GameManager.Instance.gameFeeders, feederIndex))
            {
                sourcePrefab = GameManager.Instance.gameFeeders[feederIndex].GetModelPrefab();
                gameFeeder = Spawn(sourcePrefab);
                gameFeeder.transform.SetParent(lineConnector_2);

                gameFeeder.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
                lineConnector_2.Find("Anchor").localPosition = gameFeeder.GetComponent<Joint>().anchor;
            }

            // Load and spawn hook, strip and set hook attachment in the scene
            GameObject gameHook = null;
            int hookIndex = data.hookID != -1 ? GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Hook, data.hookID) : -1;
            if (IsValidIndex(GameManager.Instance.gameHooks, hookIndex))
            {
                sourcePrefab = GameManager.Instance.gameHooks[hookIndex].GetModelPrefab();
                gameHook = Spawn(sourcePrefab);
                gameHook.transform.SetParent(lineConnector_2);

                gameHook.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
                // If both a feeder and a hook are equipped, the hook's anchor overwrites the
                // feeder's, since both sit under lineConnector_2.
                lineConnector_2.Find("Anchor").localPosition = gameHook.GetComponent<Joint>().anchor;
            }

            // Load and spawn bait, strip and set bait attachment in the scene and set fly node tracking cull
            GameObject gameBait = null;
            int baitIndex = data.baitID != -1 ? GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, data.baitID) : -1;
            if (IsValidIndex(GameManager.Instance.gameBaits, baitIndex))
            {
                sourcePrefab = GameManager.Instance.gameBaits[baitIndex].GetModelPrefab();
                gameBait = Spawn(sourcePrefab);
                if (gameBait.TryGetComponent(out FLure fLure)) // Is lure
                {
                    gameBait.transform.SetParent(lineConnector_1);

                    gameBait.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
                    // A lure overwrites the float's anchor on lineConnector_1.
                    lineConnector_1.Find("Anchor").localPosition = gameBait.GetComponent<Joint>().anchor;

                }
                else if (gameBait.TryGetComponent(out FBait fBait) && gameHook != null) // Is dead / alive baits
                {
                    gameBait.transform.SetParent(gameHook.GetComponent<FHook>().baitContainer);
                    gameBait.transform.localPosition = Vector3.zero;
                }
            }

            // Load line, strip and set line attachment in the scene
            GameObject gameLine = null;
            int lineIndex = data.lineID != -1 ? GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Line, data.lineID) : -1;
            if (IsValidIndex(GameManager.Instance.gameLines, lineIndex))
            {
                sourcePrefab = GameManager.Instance.gameLines[lineIndex].GetModelPrefab();
                gameLine = Spawn(sourcePrefab);

                // Only the line's materials are used. The spawned line object itself stays under
                // visualRoot.
                rodLineRenderer.material = gameLine.GetComponent<FLine>().lineMat;
                if (gameReel != null) gameReel.GetComponent<FReel>().SpoolObject.GetComponent<MeshRenderer>().material = gameLine.GetComponent<FLine>().szpulaMat;
            }

            // Create rod line renderer points

            // Line on reel points
            rodLineRendererPoints = new List<Transform>();
            if (gameReel != null)
            {
                FReel gameReelFReel = gameReel.GetComponent<FReel>();
                rodLineRendererPoints.Add(gameReelFReel.szpulaCenterPoint);
                rodLineRendererPoints.Add(gameReelFReel.linePointRoter);
            }

            // Line on rod points
            Transform[] rodLinePoints = gameRod.GetComponent<FFishingLine>().rodLinePoints;
            // The renderer draws points in list order: spool centre, line rotor, rod guides from
            // last to first, then the connector_1 Anchor and the connector_2 Anchor. With no reel,
            // the list starts at the rod guides.
            for (int i = rodLinePoints.Length - 1; i >= 0; i--)
            {
                rodLineRendererPoints.Add(rodLinePoints[i]);
            }

            // Line on baits points
            rodLineRendererPoints.Add(lineConnector_1.Find("Anchor"));
            rodLineRendererPoints.Add(lineConnector_2.Find("Anchor"));

            // Fly node tracking cull for remote clients
            remoteBaitTransform = rodLineRendererPoints.Last();
            FishEntityManager.AddTransformCull(remoteBaitTransform);

            // Remove components and set layer
            StripForMultiplayer(gameRod, true, true, true);
            StripForMultiplayer(gameReel, true, true, true);
            StripForMultiplayer(gameFloat, true, true, true);
            StripForMultiplayer(gameFeeder, true, true, true);
            StripForMultiplayer(gameHook, true, true, true);
            StripForMultiplayer(gameBait, true, true, true);
            StripForMultiplayer(gameLine, true, true, true);

            // Every child of each part is moved to layer 0, whatever layers the prefab used.
            SetDefaultLayer(gameRod);
            SetDefaultLayer(gameReel);
            SetDefaultLayer(gameFloat);
            SetDefaultLayer(gameFeeder);
            SetDefaultLayer(gameHook);
            SetDefaultLayer(gameBait);
            SetDefaultLayer(gameLine);
        }
    }

    /// <summary>
    /// Sync rod state(reel, bend, in hand, visible)
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Read order must match write order exactly: float, float, bool, bool. Adding, removing or
        // reordering a value on one side makes the casts on the other side throw or read the wrong
        // field.
        if (stream.IsWriting)
        {
            stream.SendNext(reeling);
            stream.SendNext(rodBendIKWeight);
            stream.SendNext(isInHand);
            stream.SendNext(isVisible);
        }
        else
        {
            reeling = (float)stream.ReceiveNext();
            rodBendIKWeight = (float)stream.ReceiveNext();
            isInHand = (bool)stream.ReceiveNext();
            isVisible = (bool)stream.ReceiveNext();
        }
    }

    /// <summary>
    /// Item IDs of the equipped gear. -1 means the slot is empty and is never looked up.
    /// </summary>
    public struct InstantiationData
    {
        public int rodID;
        public int reelID;
        public int floatID;
        public int feederID;
        public int hookID;
        public int baitID;
        public int lineID;
        public int weightID;

        public InstantiationData(int rodID, int reelID, int floatID, int feederID, int hookID, int baitID, int lineID, int weightID)
        {
            this.rodID = rodID;
            this.reelID = reelID;
            this.floatID = floatID;
            this.feederID = feederID;
            this.hookID = hookID;
            this.baitID = baitID;
            this.lineID = lineID;
            this.weightID = weightID;
        }

        public object[] ToObjectArray()
        {
            return new object[] { rodID, reelID, floatID, feederID, hookID, baitID, lineID, weightID };
        }

        public void FromObjectArray(object[] arr)
        {
            // The array must mirror ToObjectArray, in the same order. Convert.ToInt32 is used
            // rather than a cast so any numeric type that comes back from serialization is still
            // accepted.
            if (arr == null || arr.Length != 8)
                throw new System.ArgumentException("Array must be exactly 8 elements long");

            rodID = System.Convert.ToInt32(arr[0]);
            reelID = System.Convert.ToInt32(arr[1]);
            floatID = System.Convert.ToInt32(arr[2]);
            feederID = System.Convert.ToInt32(arr[3]);
            hookID = System.Convert.ToInt32(arr[4]);
            baitID = System.Convert.ToInt32(arr[5]);
            lineID = System.Convert.ToInt32(arr[6]);
            weightID = System.Convert.ToInt32(arr[7]);
        }
    }
}
