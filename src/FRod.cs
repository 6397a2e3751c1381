/*
 * Drives a fishing rod in Unity. Each frame it bends the rod's bone chain through a CCD IK solver
 * toward the line tip, or toward the fish in a fight, and attaches any newly assigned tackle to
 * the line. Tackle is handed over through pairs of fields: outside code sets an assign field, and
 * the matching CheckAndConnect method run from Update destroys the previous current object, wires
 * in the new one and clears the assign field. ForceThrow starts a cast by setting a near or far
 * flag. Update then moves the lure or hook kinematically to a landing point, raises cast events
 * and marks the rod cast. Damage and CutLine reset the line and update the player's saved slot
 * equipment through indexOfslot, and static events let other systems react to strikes, cuts,
 * whooshes, tension and breaks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RootMotion.FinalIK;
using UFS2.Gameplay;
using UnityEngine;
using UnityEngine.Events;

public class FRod : MonoBehaviour
{
	/// <summary>
	/// Decides which CheckAndConnect methods accept tackle and which line layout
	/// CheckAndConnectReel builds: Float passes 0, Spinning 1 and Feeder 2 to CreateObiFishingLine.
	/// </summary>
	public enum RodType
	{
		Float,
		Spinning,
		Feeder
	}

	public GameManager.GameRods.Action action;

	/// <summary>
	/// CalculateRodStrength copies the line's current tension into this field each frame;
	/// CurrentRodStrength01 divides it by maxRodStrength.
	/// </summary>
	public float currentRodStrength;
	/// <summary>
	/// Divisor for both 0..1 readouts below; CalculateRodStrength leaves currentRodStrength
	/// unchanged when this is zero.
	/// </summary>
	public float maxRodStrength = 10f;
	public RodType rodType = RodType.Spinning;

	public Transform armatureHandPoster;

	public Transform reelContainer;

	/// <summary>
	/// Fetched in SetupIK from Start; BendControll reads it every Update.
	/// </summary>
	private CCDIK _ccdik;

	[HideInInspector]
	public bool isDamaged;

	[HideInInspector]
	public FFishingLine fishingLine;

	[HideInInspector]
	public FPlayer currentPlayer;

	[HideInInspector]
	public float throwPower;

	[HideInInspector]
	public float throwPowerForSounds;

	[HideInInspector]
	public float throwForcePower;

	[HideInInspector]
	public float throwForceMaxPower;

	public float throwMinPower;
	public float throwMinNearPower;

	[HideInInspector]
	public float throwForceMaxNearPower = 300f;

	/// <summary>
	/// Landing point of the cast in progress. Vector3.zero means none is set, which lets the
	/// far-throw branch compute it only once per cast.
	/// </summary>
	private Vector3 newThrowPosition = Vector3.zero;
	public bool isThrowing;

	private bool isTargetNearThrow;

	[HideInInspector]
	public float throwNearPower;

	private bool isTargetFarThrow;
	/// <summary>
	/// Water-displacement component of the connected lure or hook; it is replaced whenever a lure
	/// or hook is connected. ForceThrow starts no cast without it.
	/// </summary>
	public FWaterDisplacement LureHookWaterDisplacement;
	public bool isRodCast;

	/// <summary>
	/// Latch so OnRodTensionGlobal fires once per high-bend episode; BendControll sets and clears
	/// it.
	/// </summary>
	private bool isRodTension;

	public FReel assignReel;

	[HideInInspector]
	public FReel currentReel;

	public FLure assignLure;

	private FLure _currentLure;

	public FFloat assignFloat;

	[HideInInspector]
	public FFloat currentFloat;

	public FHook assignHook;

	[HideInInspector]
	public FHook currentHook;

	public FFeeder assignFeeder;

	[HideInInspector]
	public FFeeder currentFeeder;

	public FBait assignBait;

	[HideInInspector]
	public FBait currentBait;

	public FLine assignLine;

	[HideInInspector]
	public FLine currentLine;

	public FWeight assignWeight;

	[HideInInspector]
	public FWeight currentWeight;

	public FFish assignFish;

	[HideInInspector]
	public FFish currentFish;

	[HideInInspector]
	public FFish takeFish;

	public UFS2.Gameplay.FishEntity currentFishEntity;

	/// <summary>
	/// Index into the current player's PlayerSlotsEquip, used by Damage, CutLine, bait and line
	/// consumption and OnDestroy. It starts at -1, so it must be assigned before any of those run.
	/// </summary>
	[HideInInspector]
	public int indexOfslot = -1;
	/// <summary>
	/// The sound methods index this array as 0 whoosh, 1 damage, 2 cut line and 3 strike; slot 3
	/// may be null.
	/// </summary>
	public AudioClip[] audioClips;
	private AudioSource audioSource;

	[HideInInspector]
	public RodSupport dropRodTargetSupport;

	/// <summary>
	/// Not clamped, so it exceeds 1 once line tension passes maxRodStrength.
	/// </summary>
	public float CurrentRodStrength01 => currentRodStrength / maxRodStrength;

	/// <summary>
	/// Takes the lower of line tension and the reel's pulling force, so the reading never exceeds
	/// what the reel pulls. Example: tension 8, pulling force 6 and max 10 give 0.6. Without a reel
	/// or a line it reads 0.
	/// </summary>
	public float CurrentTension01
	{
		get
		{
			float tension = 0f;
			if ((bool)currentReel && (bool)fishingLine)
			{
				float linePullingForce = currentReel.LinePullingForce;
				tension = Mathf.Min(fishingLine.CurrentLineTension, linePullingForce) / maxRodStrength;
			}
			tension = Mathf.Clamp01(tension);
			return tension;
		}
	}

	[HideInInspector]
	public FLure currentLure
	{
		get
		{
			return _currentLure;
		}
		// Also publishes the lure through the static FLure.CurrentLure, so assigning here changes
		// a value shared by all rods.
		set
		{
			FLure.CurrentLure = value;
			_currentLure = value;
		}
	}

	public static System.Action<FRod> OnEquipmentBreak;
	public static System.Action<FRod> OnFishStrike;

	public static System.Action<LureCastArgs> OnLureCast;
	public static System.Action<FRod> OnRodTakeOut;

	[Serializable]
	public class RodPlayTranform : UnityEvent<Transform>
	{
	}

	[Serializable]
	public class RodWhooshEvent : UnityEvent<float, Transform>
	{
	}

	public RodPlayTranform OnRodDamaged;
	public RodPlayTranform OnLineCuted;
	public RodPlayTranform OnFishStriked;
	public RodWhooshEvent OnRodWhooshStart;
	public RodWhooshEvent OnRodWhooshEnd;
	private float bendSmooth = 1f;
	/// <summary>
	/// Sliding window of the last 10 IK weights that BendControll averages to smooth the bend. It
	/// starts as ten zeros, so the rod eases into its first bend.
	/// </summary>
	private List<float> previousWeights = Enumerable.Repeat(0f, 10).ToList();
	private bool isTensionSound = true;
	/// <summary>
	/// Set when a cast's whoosh-start event fires so it is raised once per cast; cleared when the
	/// cast lands.
	/// </summary>
	private bool isCastSound;
	[HideInInspector]
	public bool isStriked;

	public static event System.Action<Transform> OnRodDamagedGlobal;

	public static event System.Action<Transform> OnLineCutedGlobal;

	public static event System.Action<Transform> OnFishStrikedGlobal;

	public static event System.Action<float, Transform> OnRodWhooshStartGlobal;

	public static event System.Action<Transform> OnRodWhooshEndGlobal;

	public static event System.Action<Transform> OnRodTensionGlobal;

	public static event System.Action<FRod> OnDamage;

	/// <summary>
	/// Payload of OnLureCast, built when a cast lands.
	/// </summary>
	public class LureCastArgs
	{
		public string mapName;

		public Vector3 playerPosition;

		public Vector3 LurePosition;
	}

	private void Start()
	{
		// SetupIK registers OnPostUpdate, which renders fishingLine, so the line component is
		// fetched first; the solver gets 10 iterations here.
		fishingLine = GetComponent<FFishingLine>();
		SetupAudio();
		SetupIK(10);
	}

	/// <summary>
	/// Hooked onto the IK solver's OnPostUpdate in SetupIK, so the line is drawn after the bones
	/// have been bent this frame.
	/// </summary>
	private void OnPostUpdate()
	{
		fishingLine.RenderLine();
	}

	private void Update()
	{
		// Bending runs first, then tackle connection, then the cast animation. A cast-reset input
		// cuts the line before any new tackle is attached.
		BendControll();
		CreateAndRenderWeight();
		if (InputManager.isCastReset)
		{
			CutLine();
		}
		CheckAndConnectReel();
		CheckAndConnectLure();
		CheckAndConnectFloat();
		CheckAndConnectHook();
		CheckAndConnectFeeder();
		CheckAndConnectFish();
		CheckAndConnectBait();
		CheckAndConnectLine();
		CheckAndConnectWeight();
		CalculateRodStrength();
		// Near cast: the lure or hook moves at a fixed 15 units per second toward a point near the
		// player's near target, 2 units above the rod.
		if (isTargetNearThrow)
		{
			if (!isCastSound)
			{
				OnRodWhooshStartGlobal?.Invoke(throwPower, base.transform);
				isCastSound = true;
			}
			// The target is shifted along the rod's forward by notValidTargetValue / 20, clamped
			// to ±5. For example, 60 shifts it 3 units and 200 is clamped to 5.
			float landingOffset = currentPlayer.notValidTargetValue / 20f;
			landingOffset = Mathf.Clamp(landingOffset, -5f, 5f);
			newThrowPosition = currentPlayer.currentNearThrowTarget.transform.position + base.transform.forward * landingOffset;
			newThrowPosition.y = base.transform.position.y + 2f;
			// Kinematic while moving so physics does not fight the scripted motion; the float and
			// feeder follow at 14 units per second.
			LureHookWaterDisplacement.rigidbody.isKinematic = true;
			LureHookWaterDisplacement.transform.position = Vector3.MoveTowards(LureHookWaterDisplacement.rigidbody.position, newThrowPosition, Time.deltaTime * 15f);
			if ((bool)currentFloat)
			{
				currentFloat.rigidbody.isKinematic = true;
				currentFloat.transform.position = Vector3.MoveTowards(currentFloat.rigidbody.position, newThrowPosition, Time.deltaTime * 14f);
			}
			if ((bool)currentFeeder)
			{
				currentFeeder.rigidbody.isKinematic = true;
				currentFeeder.transform.position = Vector3.MoveTowards(currentFeeder.rigidbody.position, newThrowPosition, Time.deltaTime * 14f);
			}
			// Exact equality is reached because MoveTowards returns the target once the remaining
			// distance fits in one step. Landing restores physics, clears the cast state and
			// raises OnLureCast with the map name looked up by scene ID.
			if (LureHookWaterDisplacement.transform.position == newThrowPosition)
			{
				LureHookWaterDisplacement.rigidbody.isKinematic = false;
				if ((bool)currentFloat)
				{
					currentFloat.rigidbody.isKinematic = false;
				}
				if ((bool)currentFeeder)
				{
					currentFeeder.rigidbody.isKinematic = false;
				}
				isTargetNearThrow = false;
				throwNearPower = 0f;
				currentPlayer.ShowHideNearThrowTarget(Vector3.zero, true);
				isThrowing = false;
				LureCastArgs lureCastArgs = new LureCastArgs();
				lureCastArgs.playerPosition = currentPlayer.transform.position;
				lureCastArgs.LurePosition = newThrowPosition;
				int sceneID = FScriptsHandler.Instance.m_SceneSettings.sceneID;
				lureCastArgs.mapName = GameManager.Instance.gameLocations[sceneID].name;
				OnLureCast?.Invoke(lureCastArgs);
				OnRodWhooshEndGlobal?.Invoke(base.transform);
				newThrowPosition = Vector3.zero;
				isRodCast = true;
				isCastSound = false;
			}
		}
		if (isTargetFarThrow)
		{
			if (!isCastSound)
			{
				OnRodWhooshStartGlobal?.Invoke(throwPower, base.transform);
				isCastSound = true;
			}
			// Computed once per cast from the player position plus throwForcePower along the rod's
			// forward. Landing zeroes newThrowPosition, so the next cast recomputes it.
			if (newThrowPosition == Vector3.zero)
			{
				newThrowPosition = currentPlayer.transform.position + base.transform.forward * throwForcePower;
			}
			float throwDistance = Vector3.Distance(base.transform.position, newThrowPosition);
			// Height and speed grow with the distance from the rod to the target, recomputed each
			// frame. At 40 units the target sits 6 above the rod, the bait moves at 19 units per
			// second, and the float and feeder at 18.
			newThrowPosition.y = base.transform.position.y + 2f + throwDistance * 0.1f;
			float throwSpeed = 5f + throwDistance * 0.35f;
			LureHookWaterDisplacement.rigidbody.isKinematic = true;
			LureHookWaterDisplacement.transform.position = Vector3.MoveTowards(LureHookWaterDisplacement.rigidbody.position, newThrowPosition, Time.deltaTime * throwSpeed);
			if ((bool)currentFloat)
			{
				currentFloat.rigidbody.isKinematic = true;
				currentFloat.transform.position = Vector3.MoveTowards(currentFloat.rigidbody.position, newThrowPosition, Time.deltaTime * (throwSpeed - 1f));
			}
			if ((bool)currentFeeder)
			{
				currentFeeder.rigidbody.isKinematic = true;
				currentFeeder.transform.position = Vector3.MoveTowards(currentFeeder.rigidbody.position, newThrowPosition, Time.deltaTime * (throwSpeed - 1f));
			}
			if (LureHookWaterDisplacement.transform.position == newThrowPosition)
			{
				LureHookWaterDisplacement.rigidbody.isKinematic = false;
				if ((bool)currentFloat)
				{
					currentFloat.rigidbody.isKinematic = false;
				}
				if ((bool)currentFeeder)
				{
					currentFeeder.rigidbody.isKinematic = false;
				}
				isTargetFarThrow = false;
				throwForcePower = 0f;
				isThrowing = false;
				LureCastArgs lureCastArgs2 = new LureCastArgs();
				lureCastArgs2.playerPosition = currentPlayer.transform.position;
				lureCastArgs2.LurePosition = newThrowPosition;
				int sceneID2 = FScriptsHandler.Instance.m_SceneSettings.sceneID;
				lureCastArgs2.mapName = GameManager.Instance.gameLocations[sceneID2].name;
				OnLureCast?.Invoke(lureCastArgs2);
				OnRodWhooshEndGlobal?.Invoke(base.transform);
				newThrowPosition = Vector3.zero;
				isRodCast = true;
				isCastSound = false;
			}
		}
	}

	/// <summary>
	/// Reports the rod as busy when it is throwing, charging a throw, has bait below y 0 with line
	/// out, or has a fish. With a hook or lure and no physics line out it returns false at once,
	/// before the fish check.
	/// </summary>
	public bool CheckIsInUse()
	{
		if (isThrowing)
		{
			return true;
		}
		if (throwPower > 0f)
		{
			return true;
		}
		if ((bool)currentHook)
		{
			if (fishingLine.currentLineHandler.PhisicsLineOut == 0f)
			{
				return false;
			}
			if (currentHook.transform.position.y < 0f)
			{
				return true;
			}
		}
		if ((bool)currentLure)
		{
			if (fishingLine.currentLineHandler.PhisicsLineOut == 0f)
			{
				return false;
			}
			if (currentLure.transform.position.y < 0f)
			{
				return true;
			}
		}
		if ((bool)currentFish)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Places each weight object on consecutive particles of the second rope segment, starting at
	/// its middle active particle. With 20 active particles and 3 weights they sit on particles 10,
	/// 11 and 12. Skipped for one-segment lines.
	/// </summary>
	private void CreateAndRenderWeight()
	{
		if (!currentWeight)
		{
			return;
		}
		if (!fishingLine)
		{
			return;
		}
		if (!fishingLine.currentLineHandler)
		{
			return;
		}
		if (fishingLine.currentLineHandler.lineType == FLineHandler.LineType.OneSegment)
		{
			return;
		}
		int firstParticle = fishingLine.currentLineHandler.obiRopeSegment_2.activeParticleCount / 2;
		for (int i = 0; i < currentWeight.weightObjects.Length; i++)
		{
			currentWeight.weightObjects[i].transform.position = fishingLine.currentLineHandler.obiRopeSegment_2.GetParticlePosition(fishingLine.currentLineHandler.obiRopeSegment_2.solverIndices[firstParticle + i]);
		}
	}

	private void CalculateRodStrength()
	{
		if (!fishingLine)
		{
			return;
		}
		if (!fishingLine.currentLineHandler)
		{
			return;
		}
		if (maxRodStrength == 0f)
		{
			return;
		}
		currentRodStrength = fishingLine.CurrentLineTension;
	}

	/// <summary>
	/// Breaks the rod tip and records the damage. The bone holding the middle rod line point gets a
	/// freely rotating joint to the next one, wear is zeroed in save data, events fire, the line is
	/// cut and a message shows two seconds later. Ignored during the tutorial, when already
	/// damaged, with fewer than 4 rod line points, or when the fish is already got.
	/// </summary>
	public void Damage()
	{
		if ((bool)TutorialManager.Instance || isDamaged || ((bool)fishingLine && fishingLine.rodLinePoints.Length < 4) || ((bool)currentFish && currentFish.isGetFish))
		{
			return;
		}
		// With 8 line points the break is at index 4: the parent of point 4 swings, and the parent
		// of point 5 gets a kinematic body that serves as the joint anchor.
		int breakPoint = fishingLine.rodLinePoints.Length / 2;
		Transform parent = fishingLine.rodLinePoints[breakPoint].parent;
		parent.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
		Rigidbody rigidbody = fishingLine.rodLinePoints[breakPoint + 1].parent.gameObject.AddComponent<Rigidbody>();
		rigidbody.isKinematic = true;
		Rigidbody rigidbody2 = parent.gameObject.AddComponent<Rigidbody>();
		rigidbody2.drag = 1f;
		rigidbody.isKinematic = true;
		// An existing joint ends the method here, before the save data, events and CutLine.
		if (parent.TryGetComponent<ConfigurableJoint>(out var component))
		{
			return;
		}
		component = parent.gameObject.AddComponent<ConfigurableJoint>();
		component.xMotion = ConfigurableJointMotion.Locked;
		component.yMotion = ConfigurableJointMotion.Locked;
		component.zMotion = ConfigurableJointMotion.Locked;
		component.angularXMotion = ConfigurableJointMotion.Free;
		component.angularYMotion = ConfigurableJointMotion.Free;
		component.angularZMotion = ConfigurableJointMotion.Free;
		component.connectedBody = rigidbody;
		BoxCollider boxCollider = parent.gameObject.AddComponent<BoxCollider>();
		boxCollider.size = Vector3.one * 0.01f;
		boxCollider.center = new Vector3(-0.1f, 0f, 0f);
		Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SetWearRodReel(GameManager.ItemType.Rod, 0);
		OnRodDamaged?.Invoke(base.transform);
		isDamaged = true;
		OnDamage?.Invoke(this);
		OnEquipmentBreak?.Invoke(this);
		CutLine();
		// The method is invoked by name, so renaming MsgDamaged silently stops the message.
		Invoke("MsgDamaged", 2f);
	}

	private void MsgDamaged()
	{
		GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("SET_DAMAGED"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
	}

	/// <summary>
	/// Does nothing without a player. With a fish in a fight (outside the tutorial) the catch is
	/// lost, line is consumed, and the lure or hook leader items are removed from save data.
	/// Otherwise all line is taken back and the tackle snaps to the first line end; baits are
	/// consumed only when destroyBaits is true.
	/// </summary>
	public void CutLine(bool destroyBaits = false)
	{
		if (currentPlayer == null)
		{
			return;
		}
		if ((bool)FishEntity.CurrentFishInFight)
		{
			if ((bool)TutorialManager.Instance)
			{
				return;
			}
			GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("CUT_FISH"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
			OnLineCuted?.Invoke(base.transform);
			OnLineCutedGlobal?.Invoke(base.transform);
			if ((bool)currentHook)
			{
				// Hook rigs are charged 1 unit of line here; the hook branch below does not charge
				// it again.
				SubLine(1f);
			}
			if (!TutorialManager.Instance)
			{
				if ((bool)currentLure)
				{
					fishingLine.currentLineHandler.PhisicsLineOut = 0f;
					fishingLine.currentLineHandler.EndLineRigidbody_1.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
					isRodCast = false;
					// Players with the iron_bait skill keep their bait items on a fight cut; the
					// line is still consumed.
					if (!Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Skills.iron_bait))
					{
						Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SubLastLeaderItemsByCut(GameManager.ItemType.Bait, this);
					}
					SubLine(1f);
				}
				else if ((bool)currentHook)
				{
					// Float rigs have their second segment and float depth reset to 0.2.
					if ((bool)currentFloat)
					{
						fishingLine.currentLineHandler.SetSegmentTwoLenght(0.2f);
					}
					if ((bool)currentFloat)
					{
						currentFloat.currentFloatDeepth = 0.2f;
					}
					// Moving every line end onto EndLineRigidbody_0 pulls the tackle back to the
					// first end. The ends are null-checked one by one because the connected line
					// may not have every end.
					fishingLine.currentLineHandler.PhisicsLineOut = 0f;
					if ((bool)fishingLine.currentLineHandler.EndLineRigidbody_1)
					{
						fishingLine.currentLineHandler.EndLineRigidbody_1.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
					}
					if ((bool)fishingLine.currentLineHandler.EndLineRigidbody_2)
					{
						fishingLine.currentLineHandler.EndLineRigidbody_2.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
					}
					if ((bool)fishingLine.currentLineHandler.EndLineRigidbody_3)
					{
						fishingLine.currentLineHandler.EndLineRigidbody_3.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
					}
					if ((bool)currentFloat)
					{
						currentFloat.transform.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
					}
					if ((bool)currentHook)
					{
						currentHook.transform.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
					}
					Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SubLastLeaderItemsByCut(GameManager.ItemType.Hook, this);
					isRodCast = false;
				}
			}
			// Raised here as well as at the start of this branch.
			OnLineCutedGlobal?.Invoke(base.transform);
		}
		else
		{
			// No fish in a fight: both line-out values are reset, so no line remains out.
			fishingLine.currentLineHandler.PhisicsLineOut = 0f;
			fishingLine.currentLineHandler.ObiLineOut = 0f;
			if ((bool)fishingLine.currentLineHandler.EndLineRigidbody_1)
			{
				fishingLine.currentLineHandler.EndLineRigidbody_1.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
			}
			if ((bool)fishingLine.currentLineHandler.EndLineRigidbody_2)
			{
				fishingLine.currentLineHandler.EndLineRigidbody_2.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
			}
			if ((bool)fishingLine.currentLineHandler.EndLineRigidbody_3)
			{
				fishingLine.currentLineHandler.EndLineRigidbody_3.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
			}
			if ((bool)currentFloat)
			{
				currentFloat.transform.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
			}
			if ((bool)currentHook)
			{
				currentHook.transform.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
			}
			if ((bool)currentLure)
			{
				currentLure.transform.position = fishingLine.currentLineHandler.EndLineRigidbody_0.position;
			}
			isRodCast = false;
			// destroyBaits consumes the lure or hook leader items plus 1 unit of line, with no
			// skill check here.
			if (destroyBaits)
			{
				if ((bool)currentLure)
				{
					Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SubLastLeaderItemsByCut(GameManager.ItemType.Bait, this);
					SubLine(1f);
				}
				if ((bool)currentHook)
				{
					if ((bool)currentFloat)
					{
						fishingLine.currentLineHandler.SetSegmentTwoLenght(0.2f);
					}
					if ((bool)currentFloat)
					{
						currentFloat.currentFloatDeepth = 0.2f;
					}
					Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SubLastLeaderItemsByCut(GameManager.ItemType.Hook, this);
					SubLine(1f);
				}
			}
		}
	}

	/// <summary>
	/// A fully 3D source is added at runtime. The sound methods share it and skip playing while it
	/// is busy, so one clip never interrupts another.
	/// </summary>
	private void SetupAudio()
	{
		audioSource = base.gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.spatialBlend = 1f;
	}

	/// <summary>
	/// Pitch and volume scale with throw power: at 400 pitch is 1.4 and volume 0.2. The terms stop
	/// growing at 1000 and 2000.
	/// </summary>
	private void WhooshSoundsFX(float throwPower)
	{
		if (!audioSource.isPlaying)
		{
			audioSource.pitch = 1f + Mathf.Clamp01(throwPower * 0.001f);
			audioSource.volume = 0f + Mathf.Clamp01(throwPower * 0.0005f);
			audioSource.loop = false;
			audioSource.clip = audioClips[0];
			audioSource.Play();
		}
	}

	private void WhooshSound()
	{
	}

	private void DamageSoundsFX()
	{
		if (!audioSource.isPlaying)
		{
			audioSource.pitch = 1.2f;
			audioSource.volume = 0.1f;
			audioSource.loop = false;
			audioSource.clip = audioClips[1];
			audioSource.Play();
		}
	}

	private void CutLineSoundsFX()
	{
		if (!audioSource.isPlaying)
		{
			audioSource.pitch = 1.2f;
			audioSource.volume = 0.1f;
			audioSource.loop = false;
			audioSource.clip = audioClips[2];
			audioSource.Play();
		}
	}

	/// <summary>
	/// The strike clip is optional; an empty slot 3 skips playback.
	/// </summary>
	private void StrikeSoundsFX()
	{
		if (!(audioClips[3] == null) && !audioSource.isPlaying)
		{
			audioSource.pitch = 1f;
			audioSource.volume = 0.02f;
			audioSource.loop = false;
			audioSource.clip = audioClips[3];
			audioSource.Play();
		}
	}

	/// <summary>
	/// Computes the IK weight that sets how far the tip bends toward the fish or line connector. In
	/// a fight it uses tension times the fish angle; otherwise a bend based on how close the tip is
	/// to its target. The result is scaled by rod state and smoothed by MoveTowards and a 10-frame
	/// average. Without a line handler, or when damaged, IK is switched off.
	/// </summary>
	private void BendControll()
	{
		if (fishingLine.currentLineHandler == null || isDamaged)
		{
			_ccdik.solver.target = null;
			_ccdik.solver.SetIKPositionWeight(0f);
			return;
		}
		Vector3 ikTarget = (FishEntity.CurrentFishInFight ? FishEntity.CurrentFishInFight.transform.position : fishingLine.currentLineHandler.LineConnector_1.transform.position);
		float tipDistance = Vector3.Distance(_ccdik.solver.bones.Last().transform.position, ikTarget);
		float bend = 0.05f;
		if ((bool)FishEntity.CurrentFishInFight)
		{
			// The angle between the rod's forward and the fish is mapped to 0..1, so 90° gives
			// 0.5. With tension 0.8 the bend is 0.4, and it never falls below 0.05.
			float fishAngle01 = Vector3.Angle(base.transform.forward, (FishEntity.CurrentFishInFight.transform.position - base.transform.position).normalized) / 180f;
			bend = Mathf.Clamp(CurrentTension01 * fishAngle01, 0.05f, 1f);
		}
		else if (!isThrowing)
		{
			// The idle bend is 0.3, times 0.6 with a lure and 0.8 with a float; a feeder leaves it
			// unchanged.
			float idleBend = 0.3f;
			if ((bool)currentLure)
			{
				idleBend *= 0.6f;
			}
			if ((bool)currentFloat)
			{
				idleBend *= 0.8f;
			}
			if ((bool)currentFeeder)
			{
				idleBend *= 1f;
			}
			float idleRange = 1.5f;
			// The bend rises from 0.05 toward the idle value as the tip comes within 1.5 units of
			// its target. With a lure and a distance of 0.75, the bend is halfway from 0.05 to
			// 0.18, which is 0.115.
			if (tipDistance < idleRange)
			{
				bend = Mathf.Lerp(bend, idleBend, 1f - tipDistance / idleRange);
			}
		}
		// The scale is 0.1 while throwing, 0.3 in a fight and 0.2 otherwise, so a fight bend of
		// 0.4 targets a weight of 0.12.
		float bendScale = 0.3f;
		if (isThrowing)
		{
			bendScale = 0.1f;
		}
		else if (!FishEntity.CurrentFishInFight)
		{
			bendScale = 0.2f;
		}
		float targetWeight = bend * bendScale;
		// MoveTowards limits the change to bendSmooth per second from the solver's current weight.
		// The 10-sample average then damps it further, so a sudden jump settles over several
		// frames.
		float target = Mathf.MoveTowards(_ccdik.solver.IKPositionWeight, targetWeight, Time.deltaTime * bendSmooth);
		previousWeights.RemoveAt(0);
		previousWeights.Add(target);
		float value = previousWeights.Average();
		// A caught fish caps the weight at 0.01, so IK barely bends the rod.
		if ((bool)FishEntity.CurrentFishInFight && FishEntity.CurrentFishInFight.IsCatched)
		{
			value = Math.Min(value, 0.01f);
		}
		_ccdik.solver.SetIKPosition(ikTarget);
		_ccdik.solver.SetIKPositionWeight(value);
		// Hysteresis: in a fight the event fires when the bend rises above 0.5163254, and it is
		// re-armed only after the bend drops below 0.363254.
		if ((bool)FishEntity.CurrentFishInFight && bend > 0.5163254f && !isRodTension)
		{
			isRodTension = true;
			OnRodTensionGlobal?.Invoke(base.transform);
		}
		else if (bend < 0.363254f && isRodTension)
		{
			isRodTension = false;
		}
	}

	/// <summary>
	/// Swaps in a newly assigned reel and builds the line for the rod type. The other connectors
	/// return early until fishingLine has a line handler, and Update runs this reel step before
	/// them.
	/// </summary>
	private void CheckAndConnectReel()
	{
		if (!assignReel || assignReel == currentReel)
		{
			return;
		}
		if ((bool)currentReel)
		{
			UnityEngine.Object.Destroy(currentReel.gameObject);
		}
		currentReel = assignReel;
		// Clearing the assign field makes the swap one-shot; the equality check above also ignores
		// re-assigning the current reel.
		assignReel = null;
		currentReel.transform.SetParent(reelContainer);
		currentReel.transform.localPosition = Vector3.zero;
		currentReel.transform.localEulerAngles = Vector3.zero;
		currentReel.currentRod = this;
		switch (rodType)
		{
		case RodType.Float:
			fishingLine.CreateObiFishingLine(0);
			break;
		case RodType.Spinning:
			fishingLine.CreateObiFishingLine(1);
			break;
		case RodType.Feeder:
			fishingLine.CreateObiFishingLine(2);
			break;
		}
	}

	/// <summary>
	/// Spinning rods only: the lure is placed on LineConnector_1 and joined to its rigidbody, and
	/// its water displacement becomes the one used for casts.
	/// </summary>
	private void CheckAndConnectLure()
	{
		if (rodType != RodType.Spinning || !fishingLine.currentLineHandler || !assignLure || assignLure == currentLure)
		{
			return;
		}
		if ((bool)currentLure)
		{
			UnityEngine.Object.Destroy(currentLure.gameObject);
			// The old displacement is cleared along with the lure and replaced from the new lure
			// below.
			LureHookWaterDisplacement = null;
		}
		currentLure = assignLure;
		assignLure = null;
		currentLure.currentRod = this;
		currentLure.transform.position = fishingLine.currentLineHandler.LineConnector_1.transform.position;
		currentLure.gameObject.GetComponent<ConfigurableJoint>().connectedBody = fishingLine.currentLineHandler.LineConnector_1.GetComponent<Rigidbody>();
		LureHookWaterDisplacement = currentLure.GetComponent<FWaterDisplacement>();
	}

	/// <summary>
	/// Float and feeder rods only: the hook is placed on LineConnector_2, and its water
	/// displacement becomes the one used for casts.
	/// </summary>
	private void CheckAndConnectHook()
	{
		if ((rodType != RodType.Feeder && rodType != RodType.Float) || !fishingLine.currentLineHandler || !assignHook || assignHook == currentHook)
		{
			return;
		}
		if ((bool)currentHook)
		{
			UnityEngine.Object.Destroy(currentHook.gameObject);
			LureHookWaterDisplacement = null;
		}
		currentHook = assignHook;
		assignHook = null;
		currentHook.currentRod = this;
		currentHook.transform.position = fishingLine.currentLineHandler.LineConnector_2.transform.position;
		currentHook.gameObject.GetComponent<ConfigurableJoint>().connectedBody = fishingLine.currentLineHandler.LineConnector_2.GetComponent<Rigidbody>();
		LureHookWaterDisplacement = currentHook.GetComponent<FWaterDisplacement>();
	}

	/// <summary>
	/// Float rods only: the float joins LineConnector_1.
	/// </summary>
	private void CheckAndConnectFloat()
	{
		if (rodType != RodType.Float || !fishingLine.currentLineHandler || !assignFloat || assignFloat == currentFloat)
		{
			return;
		}
		if ((bool)currentFloat)
		{
			UnityEngine.Object.Destroy(currentFloat.gameObject);
		}
		currentFloat = assignFloat;
		assignFloat = null;
		currentFloat.currentRod = this;
		currentFloat.transform.position = fishingLine.currentLineHandler.LineConnector_1.transform.position;
		currentFloat.gameObject.GetComponent<ConfigurableJoint>().connectedBody = fishingLine.currentLineHandler.LineConnector_1.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Feeder rods only: the feeder joins LineConnector_3.
	/// </summary>
	private void CheckAndConnectFeeder()
	{
		if (rodType != RodType.Feeder || !fishingLine.currentLineHandler || !assignFeeder || assignFeeder == currentFeeder)
		{
			return;
		}
		if ((bool)currentFeeder)
		{
			UnityEngine.Object.Destroy(currentFeeder.gameObject);
		}
		currentFeeder = assignFeeder;
		assignFeeder = null;
		currentFeeder.currentRod = this;
		currentFeeder.transform.position = fishingLine.currentLineHandler.LineConnector_3.transform.position;
		currentFeeder.gameObject.GetComponent<ConfigurableJoint>().connectedBody = fishingLine.currentLineHandler.LineConnector_3.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Moving a fish from assignFish to currentFish is what raises OnFishStrike. CastFish sets
	/// assignFish, and this step picks it up in Update.
	/// </summary>
	private void CheckAndConnectFish()
	{
		if (!fishingLine.currentLineHandler || !assignFish || assignFish == currentFish)
		{
			return;
		}
		if ((bool)currentFish)
		{
			UnityEngine.Object.Destroy(currentFish.gameObject);
		}
		currentFish = assignFish;
		assignFish = null;
		OnFishStrike?.Invoke(this);
	}

	public static event System.Action OnFishTake;

	/// <summary>
	/// Bait needs a hook: it is parented to the hook's baitContainer, so it follows the hook and is
	/// destroyed with it.
	/// </summary>
	private void CheckAndConnectBait()
	{
		if ((rodType != RodType.Feeder && rodType != RodType.Float) || !fishingLine.currentLineHandler || !assignBait || !currentHook || assignBait == currentBait)
		{
			return;
		}
		if ((bool)currentBait)
		{
			UnityEngine.Object.Destroy(currentBait.gameObject);
		}
		currentBait = assignBait;
		assignBait = null;
		currentBait.transform.position = currentHook.baitContainer.position;
		currentBait.transform.SetParent(currentHook.baitContainer);
	}

	/// <summary>
	/// Line items are not destroyed. Only the rope segment materials, the line renderer, the reel
	/// spool material and the line strength change, so a reel must already be connected.
	/// OnRodTakeOut is raised from here.
	/// </summary>
	private void CheckAndConnectLine()
	{
		if (!fishingLine.currentLineHandler || !assignLine || assignLine == currentLine)
		{
			return;
		}
		currentLine = assignLine;
		assignLine = null;
		if ((bool)fishingLine.currentLineHandler.obiRopeSegment_1)
		{
			fishingLine.currentLineHandler.obiRopeSegment_1.GetComponent<MeshRenderer>().material = currentLine.lineMat;
		}
		if ((bool)fishingLine.currentLineHandler.obiRopeSegment_2)
		{
			fishingLine.currentLineHandler.obiRopeSegment_2.GetComponent<MeshRenderer>().material = currentLine.lineMat;
		}
		if ((bool)fishingLine.currentLineHandler.obiRopeSegment_3)
		{
			fishingLine.currentLineHandler.obiRopeSegment_3.GetComponent<MeshRenderer>().material = currentLine.lineMat;
		}
		fishingLine.lineRenderer.material = currentLine.lineMat;
		currentReel.SpoolObject.GetComponent<MeshRenderer>().material = currentLine.szpulaMat;
		fishingLine.lineStrenght = currentLine.strength;
		OnRodTakeOut?.Invoke(this);
	}

	/// <summary>
	/// Only records the weight; CreateAndRenderWeight positions its objects each frame.
	/// </summary>
	private void CheckAndConnectWeight()
	{
		if ((rodType != RodType.Feeder && rodType != RodType.Float) || !fishingLine.currentLineHandler || !assignWeight || assignWeight == currentWeight)
		{
			return;
		}
		if ((bool)currentWeight)
		{
			UnityEngine.Object.Destroy(currentWeight.gameObject);
		}
		currentWeight = assignWeight;
		assignWeight = null;
	}

	/// <summary>
	/// Destroys the player's currentChwytak and the current fish, clearing both references.
	/// </summary>
	public void DestroyCurrentFish()
	{
		Debug.Log("Destroy fish frod");
		if ((bool)currentPlayer.currentChwytak)
		{
			UnityEngine.Object.Destroy(currentPlayer.currentChwytak.gameObject);
			currentPlayer.currentChwytak = null;
			Debug.Log("Destroy chwytak");
		}
		if ((bool)currentFish)
		{
			UnityEngine.Object.Destroy(currentFish.gameObject);
			currentFish = null;
		}
	}

	/// <summary>
	/// Extends the IK chain upward with parent transforms whose names contain bone, caps it at 14
	/// bones, then weights each bone from the rod action curve. Each call adds another OnPostUpdate
	/// subscription to the solver.
	/// </summary>
	public void SetupIK(int maxIterations = 3)
	{
		_ccdik = GetComponent<CCDIK>();
		IKSolverCCD solver = _ccdik.solver;
		solver.OnPostUpdate = (IKSolver.UpdateDelegate)Delegate.Combine(solver.OnPostUpdate, new IKSolver.UpdateDelegate(OnPostUpdate));
		Transform transform = _ccdik.solver.bones.FirstOrDefault()?.transform;
		List<Transform> list = new List<Transform>();
		// Walks up from the first bone. It stops at a name without bone, a transform already in
		// the chain, or the object holding FRod.
		while (transform != null && transform.parent != null)
		{
			transform = transform.parent;
			if (!transform.name.ToLower().Contains("bone") || _ccdik.solver.bones.Any((IKSolver.Bone b) => b.transform == transform) || (bool)transform.GetComponent<FRod>())
			{
				break;
			}
			list.Add(transform);
		}
		// Applied only when at least two extra bones were found. The list is reversed to
		// root-first order and its topmost entry dropped before the original bones are appended.
		if (list.Count >= 2)
		{
			list.Reverse();
			list.RemoveAt(0);
			list.AddRange(_ccdik.solver.bones.Select((IKSolver.Bone b) => b.transform));
			_ccdik.solver.SetChain(list.ToArray(), base.transform);
		}
		int maxBones = 14;
		int lastKeptIndex = 6;
		if (_ccdik.solver.bones.Length > maxBones)
		{
			List<Transform> chain = _ccdik.solver.bones.Select((IKSolver.Bone element) => element.transform).ToList();
			// Removes every second bone, from the second-to-last downward, leaving index 6 and
			// below intact, until 14 remain. Example: 18 bones give candidates 16, 14, 12, 10 and
			// 8; removing 16, 14, 12 and 10 reaches 14.
			while (chain.Count > maxBones)
			{
				List<Transform> dropped = new List<Transform>();
				for (int index = chain.Count - 2; index > lastKeptIndex; index -= 2)
				{
					dropped.Add(chain[index].transform);
				}
				for (int i = 0; i < dropped.Count && chain.Count > maxBones; i++)
				{
					chain.Remove(dropped[i]);
				}
			}
			_ccdik.solver.SetChain(chain.ToArray(), base.transform);
		}
		AnimationCurve rodActionCurve = FScriptsHandler.Instance.GetRodActionCurve(action);
		int boneCount = _ccdik.solver.bones.Length;
		for (int j = 0; j < boneCount; j++)
		{
			// Weights follow the action curve from base (time 0) to tip (time 1). With 11 bones,
			// bone 5 samples the curve at 0.5.
			float time = (float)j / (float)(boneCount - 1);
			float boneWeight = rodActionCurve.Evaluate(time);
			_ccdik.solver.bones[j].weight = boneWeight;
		}
		_ccdik.solver.maxIterations = maxIterations;
		_ccdik.solver.tolerance = 0.001f;
	}

	/// <summary>
	/// Hooks a fish that has taken the bait. takeFish moves to assignFish for CheckAndConnectFish,
	/// OnFishTake fires and natural bait is consumed. Nothing happens when a fish is already on or
	/// none is taking, and with linelenghtDiferent not positive takeFish is kept for a later call.
	/// </summary>
	public void CastFish()
	{
		if ((bool)currentFish)
		{
			return;
		}
		if (!takeFish)
		{
			return;
		}
		Debug.Log("Zaciecie");
		if (fishingLine.linelenghtDiferent > 0f)
		{
			assignFish = takeFish;
			takeFish = null;
			isStriked = false;
			FRod.OnFishTake?.Invoke();
			SubNaturalBait();
		}
	}

	public void SubNaturalBait()
	{
		if ((bool)currentBait)
		{
			Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SubNaturalBait(currentBait.gameObject);
		}
	}

	/// <summary>
	/// Save data is charged only when a line is fitted.
	/// </summary>
	public void SubLine(float value)
	{
		if ((bool)currentLine)
		{
			Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].SubLine(value);
		}
	}

	/// <summary>
	/// Starts a cast only when a lure or hook displacement is attached: near if the player has a
	/// near target, far otherwise, with Update animating it. A far cast uses throwForcePower, so
	/// that must be set first; throwPower is zeroed even when no cast starts.
	/// </summary>
	public void ForceThrow(bool isNear = false)
	{
		if ((bool)LureHookWaterDisplacement)
		{
			if ((bool)currentPlayer.currentNearThrowTarget)
			{
				isTargetNearThrow = true;
			}
			else
			{
				isTargetFarThrow = true;
				Debug.Log("Throw Force!!!");
				OnRodWhooshStart?.Invoke(throwPower, base.transform);
			}
		}
		throwPower = 0f;
	}

	/// <summary>
	/// Returns the rod to InEquip status in save data, then destroys the line and each tracked
	/// tackle object; bait goes with the hook it is parented to.
	/// </summary>
	private void OnDestroy()
	{
		Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerSlotsEquip[indexOfslot].rod.status = GameManager.PlayerData.CRods.Status.InEquip;
		if ((bool)fishingLine)
		{
			fishingLine.DestroyObiLine();
		}
		if ((bool)currentReel)
		{
			UnityEngine.Object.Destroy(currentReel.gameObject);
		}
		if ((bool)currentFloat)
		{
			UnityEngine.Object.Destroy(currentFloat.gameObject);
		}
		if ((bool)currentHook)
		{
			UnityEngine.Object.Destroy(currentHook.gameObject);
		}
		if ((bool)currentLure)
		{
			UnityEngine.Object.Destroy(currentLure.gameObject);
		}
		if ((bool)currentFeeder)
		{
			UnityEngine.Object.Destroy(currentFeeder.gameObject);
		}
		if ((bool)currentFish)
		{
			UnityEngine.Object.Destroy(currentFish.gameObject);
		}
		if ((bool)currentWeight)
		{
			UnityEngine.Object.Destroy(currentWeight.gameObject);
		}
	}
}
