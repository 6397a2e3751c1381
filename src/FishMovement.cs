/*
 * Simulates one fish each physics step as a state machine over Stage. While free it wanders toward
 * a separate waypoint object, looks for nearby bait through its fish system and swims in to take
 * it into its jaw. While hooked it fights the line and is dragged toward a control point that
 * creeps toward the rod. Waypoint choice raycasts for obstacles, then ProbeDeep fills deepProbe
 * with the depth below the waypoint and the distance and height of the surface above it. Jumps,
 * splash effects and fish-system registration all read deepProbe. Hunger in FishStats falls at
 * each waypoint and steers the fish to the nearest feeding zone.
 */
using UnityEngine;
using System;

public class FishMovement : MonoBehaviour
{
	/// <summary>
	/// Forward speed in units per second for Translate. It is eased toward randSpeed + angleSpeed
	/// each step and multiplied by 1.5 on every jump.
	/// </summary>
	public float currentSpeed = 1.0f;
	public bool isFeeding = false;
	/// <summary>
	/// Set once feed falls to 50 or below and cleared at 100, so the pull toward a feeding zone has
	/// hysteresis instead of toggling around one threshold.
	/// </summary>
	public bool mustFeeding = false;

	Vector3 dstPoint = Vector3.zero;
	/// <summary>
	/// Waypoint object created in Start and moved by DstPointProbe. Its forward axis carries the
	/// wander heading from one probe to the next.
	/// </summary>
	GameObject dstPointObject;
	[HideInInspector]
	public Vector3 deepProbe = Vector3.zero;
	[HideInInspector]
	public Vector3 startPosition = Vector3.zero;

	/// <summary>
	/// Cruise speed target, re-rolled at each waypoint. It is doubled when bait is taken and raised
	/// toward 1 by a predator closing in or by a recent jump.
	/// </summary>
	float randSpeed = 0.2f;
	float animationFishSpeed = 1.0f;

	FishFeedingZone[] fishFeedingZones;
	[HideInInspector]
	public int currentFeedingZoneIndex = 0;

	[HideInInspector]
	public FishStats fishStats;
	public Animator contentAnimator;
	private int jumpAnimCount = 2;

	/// <summary>
	/// Seconds since the last jump. Jump needs it above 10, SearchTargetBait needs at least 3, and
	/// Move boosts randSpeed while it is below 2.
	/// </summary>
	private float nextJumpDelay;

	/// <summary>
	/// Countdown to forcing a new waypoint. Setting it to 0 makes the next Move or MoveByCatch
	/// probe at once.
	/// </summary>
	float timeNextPoint = 3;

	/// <summary>
	/// Bait currently chased. While it is set, Move returns early and AttackBait does the steering.
	/// </summary>
	private BaitStats baitTarget = null;
	[HideInInspector]
	public BaitStats baitInJaw = null;

	public Stage stage = Stage.freeMove;
	/// <summary>
	/// Exists only while hooked. It faces the rod horizontally and slides forward by the amount
	/// line tension beats fish strength, dragging the fish behind it.
	/// </summary>
	GameObject controlCastFishPoint;
	/// <summary>
	/// Seconds spent hooked. Past 300, surfacing can cut the line.
	/// </summary>
	float timeIsCatch = 0;

	public Vector3 massCenter = Vector3.zero;
	public ParticleSystem smuuggeParticle;

	/// <summary>
	/// Feeding zones are gathered once here, so zones created later are never seen. The waypoint
	/// starts at the fish's own position, so the first Move is within 0.3 of it and probes
	/// immediately.
	/// </summary>
	void Start()
	{
		rigibody = GetComponent<Rigidbody>();
		fishStats = GetComponent<FishStats>();
		boxCollider = GetComponent<BoxCollider>();
		fishFeedingZones = GameObject.FindObjectsOfType<FishFeedingZone>();
		startPosition = transform.position;
		CreateDstPoint();
		if (smuuggeParticle != null)
		{
			if (smuuggeParticle.isPlaying)
			{
				smuuggeParticle.Stop();
			}
		}
		// The collider stays off until SetIsCatch enables it.
		GetComponent<BoxCollider>().enabled = false;
	}

	private void Update()
	{
		ShowWaterFX();
		// Reel input is sampled per frame and read by Move in the physics step.
		isReeling = InputManager.isReelReeling;
	}

	private Rigidbody rigibody;
	private BoxCollider boxCollider;
	private void FixedUpdate()
	{

		rigibody.centerOfMass = massCenter;
		// freeMove and attackBait run the same sequence. AttackBait sets attackBait and Move sets
		// freeMove, so whether baitTarget is set decides the state. Stage.onCut has no case, so a
		// fish in that stage only updates its fish-system registration.
		switch (stage)
		{
			case Stage.attackBait:
				SearchTargetBait();
				AttackBait();
				Move();
				Jump();
				FishAnimatorControler();
				break;
			case Stage.freeMove:
				SearchTargetBait();
				AttackBait();
				Move();
				Jump();
				FishAnimatorControler();
				break;
			case Stage.getFish:
				fishStats.fishAnimator.SetBool("fight", false);
				GetFish();
				break;
			case Stage.hooked:
				MoveByCatch();
				Jump();
				FishAnimatorControler();
				timeIsCatch += Time.deltaTime;
				break;
			case Stage.onPodbierak:
				// The landing branch acts only once a FixedJoint is attached to this object. It
				// then freezes swim animation and releases the bait.
				if (GetComponent<FixedJoint>() != null)
				{
					fishStats.fishAnimator.SetBool("fight", false);
					animationFishSpeed = 0f;
					fishStats.fishAnimator.SetBool("podbierak", true);
					baitInJaw.SetBaitOffFishJaw();
				}
				FishAnimatorControler();
				break;
			case Stage.onChwytak:
				fishStats.fishAnimator.SetBool("fight", false);
				fishStats.fishAnimator.SetBool("podbierak", false);
				fishStats.fishAnimator.SetBool("outhook", true);
				break;
		}

		// A zero y means no surface was found above the last waypoint, and the fish is taken out
		// of the fish system.
		if (deepProbe.y > 0)
		{
			fishStats.AddFishToFishSystem();
		}
		else
		{
			fishStats.DeleteFishfromFishSystem();
		}
	}

	void FishAnimatorControler()
	{
		fishStats.fishAnimator.SetFloat("speed", animationFishSpeed);
	}
	void Jump()
	{
		// A z of 0 means no surface has been probed yet, so there is no height to jump from.
		if (deepProbe.z == 0)
			return;
		nextJumpDelay += Time.deltaTime;

		// The fish jumps when it is within four minimum depths below the surface. Example: a y
		// scale of 1.5 gives a minimum depth of 0.1, so with the surface at 0 it jumps once y is
		// at least -0.4. The Jump-tag check keeps a running jump from restarting.
		if (deepProbe.z - GetMinDeepFish() * 4 <= transform.position.y && nextJumpDelay > 10)
		{
			if (!contentAnimator.GetCurrentAnimatorStateInfo(0).IsTag("Jump"))
			{
				contentAnimator.SetInteger("Jump", UnityEngine.Random.Range(0, jumpAnimCount));
				contentAnimator.SetTrigger("ForceJump");
				nextJumpDelay = 0f;
				currentSpeed *= 1.5f;
				// Each jump adds 0.05 strength, capped at 1, which feeds fishStreght in
				// MoveByCatch.
				fishStats.current_strenght += 0.05f;
				if (fishStats.current_strenght > 1)
				{
					fishStats.current_strenght = 1;
				}
			}
		}
	}

	void CreateDstPoint()
	{
		dstPointObject = new GameObject(transform.name + " - DstPoint");
		dstPointObject.transform.position = transform.position;
		dstPointObject.transform.localScale = Vector3.one * 0.05f;
	}


	/// <summary>
	/// Moves the fish onto the rod's hook or lure and puts it in the jaw, unless the line already
	/// holds a fish. When both exist the lure wins, because it is assigned second.
	/// </summary>
	void ManualFishTake()
	{
		if (ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.fishObject)
			return;
		if (ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.hook)
		{
			baitTarget = ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.hook.GetComponent<BaitStats>();
		}
		if (ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.lure)
		{
			baitTarget = ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.lure.GetComponent<BaitStats>();
		}
		transform.position = baitTarget.transform.position;
		baitTarget.SetBaitOnFishJaw(fishStats);
		baitInJaw = baitTarget;
		fishStats.fishAnimator.Play("JawOpen", 2, 0);
		fishStats.fishAnimator.SetBool("jaw", false);
		baitTarget = null;
	}

	/// <summary>
	/// Steers toward baitTarget and opens the jaw with distance. With no target it only resets the
	/// jaw layer each step. It drops the chase if bait is already held or the target's hook or lure
	/// has already taken a fish.
	/// </summary>
	void AttackBait()
	{
		if (baitTarget == null)
		{
			fishStats.fishAnimator.Play("JawOpen", 2, 0);
			fishStats.fishAnimator.SetBool("jaw", false);
			return;
		}

		if (baitInJaw != null)
			return;



		if (baitTarget.hook)
		{
			if (baitTarget.hook.takeFish)
			{
				baitTarget = null;
				return;
			}
		}
		else if (baitTarget.lure)
		{
			if (baitTarget.lure.takeFish)
			{
				baitTarget = null;
				return;
			}
		}




		dstPoint = baitTarget.transform.position;

		transform.Translate(Vector3.forward * Time.deltaTime * currentSpeed);
		Vector3 directionTarget = dstPoint - transform.position;
		// LookRotation uses only the direction, so the deltaTime factor does not change the
		// heading.
		Quaternion rotationTarget = Quaternion.LookRotation(directionTarget * Time.deltaTime);
		float angleTarget = Vector3.Angle(directionTarget, transform.forward);
		// Turn rate grows with the misalignment, capped at 10, plus speed, so a fish that is far
		// off course swings harder.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotationTarget, Time.deltaTime * (Mathf.Clamp(angleTarget, 0, 10) + currentSpeed));



		animationFishSpeed = currentSpeed;


		// The fish gives up when the bait falls behind it (more than 60 degrees) or has no surface
		// above. Zeroing timeNextPoint sends Move to a fresh waypoint on its next call.
		if (angleTarget > 60 || baitTarget.deepProbe.y == 0)
		{
			baitTarget = null;
			timeNextPoint = 0;
			return;
		}

		// Distance is measured from the jaw joint, not the body origin, so 0.06 means mouth
		// contact.
		float targetDst = Vector3.Distance(fishStats.fishObjectConfig.JawJointPoint.position, dstPoint);

		// jezeli jest wystarczająco blisko to otwiera pysk 
		if (targetDst <= 0.06f)
		{
			baitTarget.SetBaitOnFishJaw(fishStats);
			baitInJaw = baitTarget;
			fishStats.fishAnimator.Play("JawOpen", 2, 0);
			fishStats.fishAnimator.SetBool("jaw", false);
			baitTarget = null;
			randSpeed *= 2;
		}
		else if (targetDst <= 6)
		{
			if (angleTarget < 10 && fishStats.fishType == FishStats.FishType.Drapieżnik)
			{
				randSpeed += Time.deltaTime;
				if (randSpeed > 1)
				{
					randSpeed = 1;
				}
			}
			fishStats.fishAnimator.SetBool("jaw", true);
			// Jaw opening is 1 minus the distance, clamped. At 0.5 units it is half open, and
			// beyond 1 unit it stays closed.
			fishStats.fishAnimator.Play("JawOpen", 2, Mathf.Clamp01(1 - targetDst));

			if (fishStats.fishType == FishStats.FishType.Drapieżnik)
			{
				if (baitTarget.baitType == BaitStats.BaitType.Lure)
				{
					// The roll repeats every physics step inside 6 units. With percentEfficacy
					// 0.7, rolls 71 to 99 reject, 29 in 100 per step, so most approaches to a weak
					// lure end here.
					if (UnityEngine.Random.Range(0, 100) > baitTarget.lure.percentEfficacy * 100)
					{
						baitTarget = null;
						timeNextPoint = 0;
						DstPointProbe();
						return;
					}
				}
			}
		}
		currentSpeed = Mathf.MoveTowards(currentSpeed, randSpeed, Time.deltaTime * 0.5f);
		stage = Stage.attackBait;
	}

	private bool isReeling;
	float angleSpeed = 0;
	/// <summary>
	/// Wander steering, run only when no bait is targeted. It advances the fish and turns it toward
	/// the waypoint, and at each waypoint it updates hunger, speed and the feeding target.
	/// </summary>
	void Move()
	{
		if (baitTarget != null)
			return;

		// Reeling while only a plain hook is held makes the fish spit it out.
		if (baitInJaw && isReeling && baitInJaw.baitType == BaitStats.BaitType.Hook)
		{
			baitInJaw.SetBaitOffFishJaw();
			baitInJaw = null;
			return;
		}

		transform.Translate(Vector3.forward * Time.deltaTime * currentSpeed);

		// Near the surface the fish is pushed down 1 unit per second, with a 1-in-10 chance per
		// step to trigger a turn.
		if ((transform.position.y + GetMinDeepFish() * 2f) >= deepProbe.z)
		{
			transform.Translate(-Vector3.up * Time.deltaTime);
			if (UnityEngine.Random.Range(0, 10) == 0)
			{
				contentAnimator.SetTrigger("RotateRight");
			}
		}

		dstPoint = dstPointObject.transform.position;
		Vector3 directionTarget = dstPoint - transform.position;
		float angleTarget = Vector3.Angle(directionTarget, transform.forward);

		Quaternion rotationTarget = Quaternion.LookRotation(directionTarget * Time.deltaTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotationTarget, Time.deltaTime * (2 + currentSpeed));
		// A sharp turn adds speed. The target is randSpeed × clamp(angle, 1, 50) × 0.05; for
		// example, randSpeed 0.4 at 30 degrees gives 0.6. Small misalignments let angleSpeed decay
		// slowly.
		if (angleTarget > 10f && currentSpeed > 0.2f)
		{
			float _tarSpeed = randSpeed * (Mathf.Clamp(angleTarget, 1, 50) * 0.05f);
			if (angleTarget > 60)
			{
				fishStats.fishAnimator.SetBool("fight", true);
			}
			else
			{
				fishStats.fishAnimator.SetBool("fight", false);
			}
			angleSpeed = Mathf.MoveTowards(angleSpeed, _tarSpeed, Time.deltaTime);
		}
		else
		{
			angleSpeed = Mathf.MoveTowards(angleSpeed, 0, Time.deltaTime * 0.03f);
		}

		animationFishSpeed = (currentSpeed + angleSpeed) * 1.0f;

		// A new waypoint is chosen when the current one is within 0.3 or the timer has run out.
		if (Vector3.Distance(transform.position, dstPoint) <= 0.3f || timeNextPoint == 0)
		{
			DstPointProbe();
			if (!isFeeding)
			{
				fishStats.currentFeed -= fishStats.hungryFactor;
			}
			else
			{
				if (fishStats.currentFeed < 100)
				{
					fishStats.currentFeed += 1f;
				}
			}
			fishStats.currentFeed = Mathf.Clamp(fishStats.currentFeed, 0, 100);
			if (fishStats.currentFeed <= 50)
			{
				if (mustFeeding == false)
				{
					// The nearest zone is picked only on the step hunger crosses 50, not on every
					// waypoint afterward.
					GetNearFeedingZone();
				}
				mustFeeding = true;
			}
			if (fishStats.currentFeed >= 100)
			{
				mustFeeding = false;
			}

			if (fishStats.fishDeepType == FishStats.FishDeepType.Denny)
			{
				// Bottom fish (Denny) scale speed by the depth below the waypoint, clamped 0.1 to
				// 1, and by weight, clamped 0.2 to 0.6, so they never exceed 0.6.
				float safeDeep = Mathf.Clamp(deepProbe.x, 0.1f, 1f);
				randSpeed = UnityEngine.Random.Range(0f, safeDeep) * Mathf.Clamp(fishStats.current_weight, 0.2f, 0.6f);
			}
			else
			{
				// Other fish roll 0.1 to 0.5 times weight clamped 0.5 to 1, giving a range of 0.05
				// to 0.5.
				randSpeed = UnityEngine.Random.Range(0.1f, 0.5f) * Mathf.Clamp(fishStats.current_weight, 0.5f, 1f);
			}




		}

		if (timeNextPoint == 0)
		{
			// Only when the timer expires does held bait get eaten or dropped. The timer then
			// resets to 15 s for Denny fish and 5 s for the rest.
			CheckEatDropBait();
			if (fishStats.fishDeepType == FishStats.FishDeepType.Denny)
			{
				timeNextPoint = 15;
			}
			else
			{

				timeNextPoint = 5;
			}
		}
		else
		{
			timeNextPoint = Mathf.MoveTowards(timeNextPoint, 0, Time.deltaTime);
		}

		if (nextJumpDelay < 2)
		{
			randSpeed = Mathf.MoveTowards(randSpeed, 1, Time.deltaTime * 0.5f);
		}


		currentSpeed = Mathf.MoveTowards(currentSpeed, randSpeed + angleSpeed, Time.deltaTime * 0.5f);
		contentAnimator.SetFloat("SwimSpeed", (currentSpeed + angleSpeed) * 3);


		if (fishFeedingZones.Length != 0)
		{
			// isFeeding depends only on distance to the zone at currentFeedingZoneIndex versus its
			// rangeZone. It drives the +1 feed per waypoint above.
			if (Vector3.Distance(transform.position, fishFeedingZones[currentFeedingZoneIndex].transform.position) < fishFeedingZones[currentFeedingZoneIndex].rangeZone)
			{
				isFeeding = true;
			}
			else
			{
				isFeeding = false;
			}
		}
		stage = Stage.freeMove;
	}

	/// <summary>
	/// Switches to the fight state and creates the control point at the fish. unHook and OnDestroy
	/// destroy that object.
	/// </summary>
	public void SetIsCatch()
	{
		stage = Stage.hooked;
		controlCastFishPoint = new GameObject(transform.name + " - DstPoint");
		controlCastFishPoint.transform.position = transform.position;
		controlCastFishPoint.transform.localScale = Vector3.one * 0.05f;
		timeIsCatch = 0;
		GetComponent<BoxCollider>().enabled = true;
	}
	public void unHook()
	{
		stage = Stage.freeMove;
		GetComponent<BoxCollider>().enabled = false;
		if (baitInJaw != null)
		{
			baitInJaw.SetBaitOffFishJaw();
		}
		Destroy(controlCastFishPoint);
	}
	public void onCut()
	{
		ScriptsHandler.Instance.m_PlayerMain.CutFish();
	}
	/// <summary>
	/// Fight steering. ropeTension is the line's tension times lineMaxStrength, fishStreght is
	/// weight times strength, and skalar is their positive difference. Example: tension 5 against
	/// weight 2 × strength 0.8 = 1.6 gives skalar 3.4. The fish turns rodward at deltaTime × 68 and
	/// is dragged at 13.6 units per second toward the control point.
	/// </summary>
	void MoveByCatch()
	{
		if (controlCastFishPoint == null)
			return;
		float ropeTension = ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.ropeTension * ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.lineMaxStrength;
		float fishStreght = fishStats.current_weight * fishStats.current_strenght;
		float ropeOut = ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.ropeOut;
		Vector3 rodPoint = ScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.toRodConnector.position;
		Vector3 rodDirection = rodPoint - controlCastFishPoint.transform.position;
		// Zeroing y keeps the control point's heading horizontal, so pulling never lifts it.
		rodDirection.y = 0;
		Quaternion rodRotation = Quaternion.LookRotation(rodDirection);
		controlCastFishPoint.transform.rotation = rodRotation;
		transform.Translate(Vector3.forward * Time.deltaTime * currentSpeed);

		if ((transform.position.y + GetMinDeepFish() * 2f) >= deepProbe.z)
		{
			transform.Translate(-Vector3.up * Time.deltaTime);
			if (UnityEngine.Random.Range(0, 5) == 0)
			{
				contentAnimator.SetTrigger("RotateRight");
			}
			fishStats.fishAnimator.SetBool("fight", true);

			// After 300 s hooked, each surfaced step has a 1-in-3 chance (roll of 2 out of 0 to 2)
			// to cut the line.
			if (timeIsCatch > 300)
			{
				if (UnityEngine.Random.Range(0, 3) == 2)
				{
					onCut();
					return;
				}
			}
		}

		dstPoint = dstPointObject.transform.position;
		Vector3 directionTarget = rodPoint - transform.position;
		Vector3 directionTarget2 = dstPoint - transform.position;
		Quaternion rotationTarget = Quaternion.LookRotation(directionTarget2);
		float angleTarget = Vector3.Angle(directionTarget2, transform.forward);

		transform.rotation = Quaternion.Slerp(transform.rotation, rotationTarget, Time.deltaTime * (currentSpeed));
		if (angleTarget > 10f)
		{
			float _tarSpeed = randSpeed * (Mathf.Clamp(angleTarget, 1, 50) * 0.05f);
			if (angleTarget > 60)
			{
				fishStats.fishAnimator.SetBool("fight", true);
			}
			else
			{
				fishStats.fishAnimator.SetBool("fight", false);
			}
			angleSpeed = Mathf.MoveTowards(angleSpeed, _tarSpeed, Time.deltaTime);
		}
		else
		{
			angleSpeed = Mathf.MoveTowards(angleSpeed, 0, Time.deltaTime * 0.01f);
		}


		animationFishSpeed = (currentSpeed + angleSpeed) * 0.5f;



		// Strength drains toward 0.3 faster under higher tension, so a long fight weakens the
		// fish.
		fishStats.current_strenght = Mathf.MoveTowards(fishStats.current_strenght, 0.3f, Time.deltaTime * ropeTension * 0.003f);

		float fishAngleByRod = Vector3.Angle(directionTarget, transform.forward);
		float skalar = ropeTension - fishStreght;
		if (skalar < 0)
		{
			skalar = 0;
		}
		// The rod's pull overrides the fish's own heading only when tension beats strength by more
		// than 0.2.
		if (skalar > 0.2f)
		{
			Quaternion rotationTargetByCatch = Quaternion.LookRotation(directionTarget);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotationTargetByCatch, Time.deltaTime * (skalar * 20));
		}
		if (Vector3.Distance(transform.position, dstPoint) <= 0.3f || timeNextPoint == 0)
		{
			DstPointProbeByCatch(controlCastFishPoint.transform);
			// Fight speed scales with current strength, so a tired fish runs slower. Example: roll
			// 0.5 × weight clamped to 0.6 × strength 0.5 gives 0.15.
			randSpeed = UnityEngine.Random.Range(0.4f, 0.6f) * Mathf.Clamp(fishStats.current_weight, 0.2f, 0.6f) * (fishStats.current_strenght);
			timeNextPoint = 3;
		}
		else
		{
			timeNextPoint = Mathf.MoveTowards(timeNextPoint, 0, Time.deltaTime);
		}

		currentSpeed = Mathf.MoveTowards(currentSpeed, randSpeed + angleSpeed, Time.deltaTime * (0.5f));
		contentAnimator.SetFloat("SwimSpeed", (currentSpeed + angleSpeed) * 2);

		transform.position = Vector3.MoveTowards(transform.position, controlCastFishPoint.transform.position, Time.deltaTime * (skalar * 4));
		//---dociagnietcie do wędiska
		Vector3 pointYend = transform.position;
		pointYend.y = controlCastFishPoint.transform.position.y;
		// The control point follows the fish horizontally, keeping its own height, at up to 1 unit
		// per second scaled by their distance clamped to 1.
		controlCastFishPoint.transform.position = Vector3.MoveTowards(controlCastFishPoint.transform.position, pointYend, Time.deltaTime * (Mathf.Clamp01(Vector3.Distance(transform.position, controlCastFishPoint.transform.position))));
		controlCastFishPoint.transform.Translate(Vector3.forward * Time.deltaTime * skalar * 4);
	}


	/// <summary>
	/// Hands the fish to physics: dynamic, gravity on and swim speed zeroed.
	/// </summary>
	void GetFish()
	{
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;
		animationFishSpeed = 1f;
		contentAnimator.SetFloat("SwimSpeed", 0);
	}

	/// <summary>
	/// Picks a fight waypoint up to 6 units to either side of the origin and up to 3 behind it,
	/// which is away from the rod since the origin faces the rod. A terrain hit within 6.2 units
	/// collapses it onto the origin.
	/// </summary>
	void DstPointProbeByCatch(Transform orginPoint)
	{
		float plus = 3f;
		Vector3 foundPoint = orginPoint.position;
		foundPoint = foundPoint + (orginPoint.right * UnityEngine.Random.Range(-plus * 2, plus * 2) + orginPoint.forward * UnityEngine.Random.Range(-plus, 0));
		foundPoint.y = orginPoint.position.y;
		dstPointObject.transform.position = foundPoint;

		RaycastHit hit;

		Vector3 targetFired = dstPointObject.transform.position - orginPoint.position;

		if (Physics.Raycast(transform.position, targetFired, out hit, 6.2f, 1 << LayerMask.NameToLayer("Terrain")))
		{
			dstPointObject.transform.position = orginPoint.position;
		}
		deepProbe = ProbeDeep();
		switch (fishStats.fishDeepType)
		{
			case FishStats.FishDeepType.Ogólny:
				// Depth is set below the surface height z. Ogólny ranges over the whole water
				// column, Denny over its lower half and Powierzchowny over its top 30 percent.
				dstPointObject.transform.position = new Vector3(dstPointObject.transform.position.x, deepProbe.z - UnityEngine.Random.Range(GetMinDeepFish(), deepProbe.x + deepProbe.y), dstPointObject.transform.position.z);
				break;
			case FishStats.FishDeepType.Denny:
				dstPointObject.transform.position = new Vector3(dstPointObject.transform.position.x, deepProbe.z - UnityEngine.Random.Range((deepProbe.x + deepProbe.y) * 0.5f, deepProbe.x + deepProbe.y), dstPointObject.transform.position.z);
				break;
			case FishStats.FishDeepType.Powierzchowny:
				dstPointObject.transform.position = new Vector3(dstPointObject.transform.position.x, deepProbe.z - UnityEngine.Random.Range(GetMinDeepFish(), (deepProbe.x + deepProbe.y) * 0.3f), dstPointObject.transform.position.z);
				break;
		}
	}

	/// <summary>
	/// Moves the waypoint 1 to 5 units along its own forward axis and raycasts from the fish toward
	/// it. On a hit it backs off 0.5 past where it started and turns 160 degrees. Otherwise it only
	/// re-aims the waypoint, either at the feeding zone or by a random yaw, which the next call's
	/// step uses.
	/// </summary>
	void DstPointProbe()
	{
		float distancePr = UnityEngine.Random.Range(1f, 5f);
		dstPointObject.transform.position = dstPointObject.transform.position + (dstPointObject.transform.forward * (float)distancePr);
		RaycastHit hit;
		Vector3 direction = dstPointObject.transform.position - transform.position;
		if (Physics.Raycast(transform.position, direction, out hit, distancePr, (1 << LayerMask.NameToLayer("Water")) | (1 << LayerMask.NameToLayer("Terrain")) | (1 << LayerMask.NameToLayer("UnderwaterObject")) | (1 << LayerMask.NameToLayer("Default"))))
		{
			dstPointObject.transform.position = dstPointObject.transform.position - (dstPointObject.transform.forward * ((float)distancePr + 0.5f));
			dstPointObject.transform.Rotate(Vector3.up, 160);
			Debug.DrawRay(transform.position, direction * hit.distance, Color.yellow);
		}
		else
		{
			if (mustFeeding && fishFeedingZones.Length != 0)
			{
				// The waypoint turns toward the zone only over water at least 1 unit deep,
				// measured terrain plus surface distance.
				if (deepProbe.x + deepProbe.y >= 1)
				{
					Quaternion rotation = Quaternion.LookRotation(fishFeedingZones[currentFeedingZoneIndex].transform.position - dstPointObject.transform.position, Vector3.up);
					float Y = rotation.eulerAngles.y;
					Quaternion rotation2 = Quaternion.Euler(0f, Y, 0f);
					dstPointObject.transform.rotation = rotation2;
				}
			}
			else
			{
				// Integer Range excludes the maximum, so the turn is -50 to 49 degrees.
				int randAngle = UnityEngine.Random.Range(-50, 50);

				float yAngle = dstPointObject.transform.eulerAngles.y + randAngle;
				Quaternion rotation = Quaternion.Euler(0f, yAngle, 0f);
				dstPointObject.transform.rotation = rotation;
			}
			Debug.DrawRay(transform.position, direction * 1.2f, Color.white);
		}
		deepProbe = ProbeDeep();
		// A surface with no terrain below is treated as off the map, and the waypoint returns to
		// the start.
		if (deepProbe.x == 0 && deepProbe.z > 0)
		{
			dstPointObject.transform.position = startPosition;
		}
		else
		{
			switch (fishStats.fishDeepType)
			{
				case FishStats.FishDeepType.Ogólny:
					dstPointObject.transform.position = new Vector3(dstPointObject.transform.position.x, deepProbe.z - UnityEngine.Random.Range(GetMinDeepFish(), deepProbe.x + deepProbe.y), dstPointObject.transform.position.z);
					break;
				case FishStats.FishDeepType.Denny:
					// Denny waypoints sit 80 to 95 percent of the column below the surface. For
					// example, a 10-unit column puts them 8 to 9.5 units down.
					dstPointObject.transform.position = new Vector3(dstPointObject.transform.position.x, deepProbe.z - UnityEngine.Random.Range((deepProbe.x + deepProbe.y) * 0.95f, (deepProbe.x + deepProbe.y) * 0.8f), dstPointObject.transform.position.z);
					break;
				case FishStats.FishDeepType.Powierzchowny:
					dstPointObject.transform.position = new Vector3(dstPointObject.transform.position.x, deepProbe.z - UnityEngine.Random.Range(GetMinDeepFish(), (deepProbe.x + deepProbe.y) * 0.5f), dstPointObject.transform.position.z);
					break;
			}
		}
	}

	float GetMinDeepFish()
	{
		// The minimum depth scales with the fish's height. A y scale of 3 gives 0.2.
		return transform.localScale.y / 15f;
	}

	/// <summary>
	/// Chooses the nearest zone other than the current one. With a single zone, or none within 1000
	/// units, index 0 is kept.
	/// </summary>
	void GetNearFeedingZone()
	{
		float minDistance = 1000;
		int newIndex = 0;

		for (int i = 0; i < fishFeedingZones.Length; i++)
		{
			float currDistance = Vector3.Distance(transform.position, fishFeedingZones[i].transform.position);
			if (currDistance < minDistance && currentFeedingZoneIndex != i)
			{
				minDistance = currDistance;
				newIndex = i;
			}
		}
		currentFeedingZoneIndex = newIndex;
	}

	/// <summary>
	/// Raycasts down to Terrain and up to WaterObject from the waypoint. Each ray fills its
	/// components only on a hit.
	/// </summary>
	Vector3 ProbeDeep()
	{
		int layerMaskTerrain = LayerMask.GetMask(new string[] { "Terrain" });
		Vector3 _deepProbe = Vector3.zero;
		RaycastHit hit;

		if (Physics.Raycast(dstPointObject.transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMaskTerrain))
		{
			_deepProbe.x = hit.distance;
		}

		int layerMaskWater = LayerMask.GetMask(new string[] { "WaterObject" });
		RaycastHit hit2;

		if (Physics.Raycast(dstPointObject.transform.position, Vector3.up, out hit2, Mathf.Infinity, layerMaskWater))
		{
			_deepProbe.y = hit2.distance;
			_deepProbe.z = hit2.point.y;
		}

		return _deepProbe;
	}

	/// <summary>
	/// The same probe measured from the fish instead of the waypoint.
	/// </summary>
	Vector3 ProbeDeepFish()
	{
		int layerMaskTerrain = LayerMask.GetMask(new string[] { "Terrain" });
		Vector3 _deepProbe = Vector3.zero;
		RaycastHit hit;

		if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMaskTerrain))
		{
			_deepProbe.x = hit.distance;
		}

		int layerMaskWater = LayerMask.GetMask(new string[] { "WaterObject" });
		RaycastHit hit2;

		if (Physics.Raycast(transform.position, Vector3.up, out hit2, Mathf.Infinity, layerMaskWater))
		{
			_deepProbe.y = hit2.distance;
			_deepProbe.z = hit2.point.y;
		}

		return _deepProbe;
	}

	/// <summary>
	/// Looks for bait only when the fish is registered, fed to 80 or less, holding nothing, chasing
	/// nothing, and at least 3 s past a jump. Bait within 5 units is then kept only if its item
	/// entry accepts this species and weight.
	/// </summary>
	void SearchTargetBait()
	{
		if (fishStats.fishSystem == null)
		{
			return;
		}
		if (fishStats.currentFeed > 80)
		{
			return;
		}
		if (baitTarget != null)
		{
			return;
		}
		if (baitInJaw != null)
		{
			return;
		}
		if (nextJumpDelay < 3)
		{
			return;
		}
		baitTarget = fishStats.fishSystem.DetectNearBaitByDistance(transform, 5);
		if (baitTarget)
		{
			if ((GameManager.Instance.gameBaits[GameManager.Instance.GetIndexByItemId(GameManager.ItemType.Bait, baitTarget.baitID)].CheckIsFishAccept(fishStats.fishSpecies, fishStats.current_weight)) == false)
			{
				baitTarget = null;
			}
		}
	}

	void ShowWaterFX()
	{
		if (smuuggeParticle == null)
			return;
		// The splash plays while the fish is within four minimum depths above or below the surface
		// height and stops outside that band.
		if (transform.position.y >= deepProbe.z - GetMinDeepFish() * 4f && deepProbe.z + GetMinDeepFish() * 4f >= transform.position.y)
		{
			smuuggeParticle.gameObject.transform.localScale = Vector3.one * (0.1f + (transform.localScale.y * 0.05f));
			if (!smuuggeParticle.isEmitting)
			{
				smuuggeParticle.Play();
			}
		}
		else
		{
			if (smuuggeParticle.isPlaying)
			{
				smuuggeParticle.Stop();
			}
		}

	}

	/// <summary>
	/// Runs when the waypoint timer expires and decides what happens to held bait.
	/// </summary>
	void CheckEatDropBait()
	{
		if (baitInJaw == null)
			return;
		switch (baitInJaw.baitType)
		{
			case BaitStats.BaitType.None:
				// Untyped bait is always released, because the roll is never 100.
				if (UnityEngine.Random.Range(0, 100) < 100)
				{
					baitInJaw.SetBaitOffFishJaw();
					baitInJaw = null;
				}
				break;
			case BaitStats.BaitType.Feed:
				// Feed is dropped 20 percent of the time and eaten otherwise. Eating destroys it
				// and adds 2 feed, which Move clamps at the next waypoint.
				if (UnityEngine.Random.Range(0, 100) < 20)
				{
					baitInJaw.SetBaitOffFishJaw();
					baitInJaw = null;
				}
				else
				{
					Destroy(baitInJaw.gameObject);
					baitInJaw = null;
					fishStats.currentFeed += 2;
				}
				break;
			case BaitStats.BaitType.Hook:
				int randSwitch = 40;
				// Hooks and lures are each spat out 40 percent of the time, but never while the
				// fish is hooked. Live fish are kept.
				if (UnityEngine.Random.Range(0, 100) < randSwitch && stage != Stage.hooked)
				{
					baitInJaw.SetBaitOffFishJaw();
					baitInJaw = null;
				}
				break;
			case BaitStats.BaitType.Lure:
				if (UnityEngine.Random.Range(0, 100) < 40 && stage != Stage.hooked)
				{
					baitInJaw.SetBaitOffFishJaw();
					baitInJaw = null;
				}
				break;
			case BaitStats.BaitType.LiveFish:
				break;
		}

	}

	/// <summary>
	/// Releases held bait and removes both helper objects along with the fish.
	/// </summary>
	void OnDestroy()
	{
		if (baitInJaw != null)
		{
			baitInJaw.SetBaitOffFishJaw();
		}
		Destroy(dstPointObject);
		Destroy(controlCastFishPoint);
	}
	private void OnTriggerStay(Collider other)
	{
		// Contact with Terrain-tagged colliders lifts the fish 1 unit per second and triggers a
		// turn away.
		if (other.tag == "Terrain")
		{
			contentAnimator.SetTrigger("RotateRight");
			transform.Translate(Vector3.up * Time.deltaTime);
		}
	}
	public float RollStrenght = 2f;
	public enum Stage
	{
		freeMove, attackBait, hooked, onCut, getFish, onPodbierak, onChwytak
	}


}
