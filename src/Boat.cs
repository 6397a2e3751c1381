/*
 * Drives a player-controlled boat: it reads movement input, passes it to an engine or a pair of
 * oars, and carries the rider along with the hull. It also runs hold-to-confirm prompts for
 * boarding, for leaving at a parking spot and for teleporting back to that spot. Update handles
 * input and prompts, while FixedUpdate moves the boat, keeps the rider on deck, plays hull sounds
 * and sets the leave prompt. currentPlayerCharacter is the shared state, and most steps do nothing
 * while it is empty. wasExitClicked links boarding and leaving so that one long press can't
 * trigger both.
 */
using UnityEngine;

public class Boat : Singleton<Boat>
{
	public enum SteringType
	{
		None,
		Rows,
		Engine
	}

	[SerializeField]
	private bool useEnterByKey = true;

	[HideInInspector]
	public Rigidbody rigidbody;

	public Transform engineContainer;

	/// <summary>
	/// Written by GetInput each frame and read by Move in FixedUpdate; x steers and y drives. It
	/// stays zero at sit point 0, so the boat responds only from the steering spot.
	/// </summary>
	public Vector2 controllInput;

	[HideInInspector]
	public Animator animator;

	public BoatSit[] boatSits;

	[HideInInspector]
	public int currentSitPointIndex;

	public SteringType steringType;

	[SerializeField]
	private Transform steringWheel;

	[SerializeField]
	private Transform analogSpeedArrow;

	[SerializeField]
	private Transform analogTorqueArrow;

	[SerializeField]
	private Transform analogTurningArrow;

	public BoatRow[] boatRows;

	public BoatEngine boatEngine;

	public FPlayer currentPlayerCharacter;

	public AudioClip[] audioClip;

	private AudioSource audioSource;

	private bool isHitTerrain;

	internal bool isPlayerMoveRange;

	[SerializeField]
	private Transform steringPositionTransform;

	[SerializeField]
	private Transform steringPlayerPositionTransform;

	[SerializeField]
	private Transform lastPlayerParent;

	[SerializeField]
	private BoatRodSupport[] rodSupports;

	[SerializeField]
	private Vector2 clampCameraSteringX;

	/// <summary>
	/// Camera pitch limits saved when the rider takes the steering spot and restored when they
	/// leave it.
	/// </summary>
	private Vector2 lastClampCameraSteringX;

	public BoatParking currentParking;

	/// <summary>
	/// Seconds before another terrain hit sound may play; the hit check needs it to land exactly on
	/// 0.
	/// </summary>
	private float hitSoundDelay = 0.5f;

	private FPlayer player;

	[SerializeField]
	private BoatPlayerDetectSit boatPlayerDetect;

	[SerializeField]
	private Renderer waterSubstractRenderer;

	/// <summary>
	/// Set by the trigger callbacks while a Player-layer collider overlaps the boat; it gates the
	/// enter prompt.
	/// </summary>
	private bool isPlayerRangeOnBoat;

	/// <summary>
	/// Latched when a hold completes boarding or leaving, and cleared on button release in Update,
	/// so one press can't board and then leave.
	/// </summary>
	private bool wasExitClicked;

	private BoatPanel boatPanel;

	private void Start()
	{
		rigidbody = GetComponent<Rigidbody>();
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
		// Replaces the serialized parent with a scene object found by name; riders who leave are
		// reparented to it.
		lastPlayerParent = GameObject.Find("_GAMEPLAY_V2").transform;
		// Half a second after start, the boat is snapped into its assigned parking place.
		Invoke("PositionInParkingOnStart", 0.5f);
	}

	private void Update()
	{
		// While the game blocks player actions, every boat prompt is withdrawn; status: true is
		// passed wherever a prompt should not be shown.
		if (GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything())
		{
			FScriptsHandler.Instance.m_HudManager.ShowTeleportToParkingBoatPanel(status: true);
			FScriptsHandler.Instance.m_HudManager.ShowEnterToBoatPanel(status: true);
			FScriptsHandler.Instance.m_HudManager.ShowGetDropPanel(status: true);
			FScriptsHandler.Instance.m_HudManager.ShowGetDropSupportPanel(status: true);
			FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(status: true);
			FScriptsHandler.Instance.m_HudManager.ShowSteerBoatPanel(status: true);
		}
		else
		{
			GetInput();
			// Boarding returns true on the frame it completes, which skips the leave check so that
			// the same frame can't undo it.
			if (!CheckEnterToBoatByKey() && (bool)currentParking)
			{
				LeavePlayerFromBoatByParking();
			}
			TeleportToParking();
			if (GameManager.Instance.player.GetButtonUp("isEnterLeaveBoat"))
			{
				wasExitClicked = false;
			}
			// Withdraws the leave prompt once the rider is outside the leave collider; FixedUpdate
			// shows it again when its conditions hold.
			if ((bool)FScriptsHandler.Instance.m_HudManager.currentLeaveBoatPanel && !FScriptsHandler.Instance.m_HudManager.isInLeaveBoatCollider)
			{
				FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(status: true);
			}
		}
	}

	private void FixedUpdate()
	{
		if (!GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything())
		{
			Move();
			AudioController();
			CheckSteringPointAndControllStart();
			if ((bool)currentPlayerCharacter)
			{
				// A landed fish is parented to the boat so it travels with the hull.
				if ((bool)currentPlayerCharacter.currentRod && (bool)currentPlayerCharacter.currentRod.currentFish && currentPlayerCharacter.currentRod.currentFish.isGetFish && currentPlayerCharacter.currentRod.currentFish.transform.parent != base.transform)
				{
					currentPlayerCharacter.currentRod.currentFish.transform.SetParent(base.transform);
				}
				// The leave prompt appears only when a parking spot is assigned, the rider is on
				// deck at index 0, no steer or drop prompt is open, the boat is in parking range
				// and the rider stands in the leave collider.
				if ((bool)currentParking && currentSitPointIndex == 0 && !FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel && !FScriptsHandler.Instance.m_HudManager.currentGetDropPanel && (bool)currentPlayerCharacter)
				{
					if (currentParking.isParkingRange && FScriptsHandler.Instance.m_HudManager.isInLeaveBoatCollider)
					{
						FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel();
					}
				}
				else
				{
					FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(status: true);
				}
			}
			else
			{
				FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(status: true);
			}
		}
	}

	/// <summary>
	/// Returning to the dock needs a rider, no rod in any support, no rod in hand, an assigned
	/// parking spot and the boat outside that spot's range. The circle fills with the seconds held,
	/// so 0.4 s shows 40%.
	/// </summary>
	private void TeleportToParking()
	{
		if (!currentPlayerCharacter)
		{
			FScriptsHandler.Instance.m_HudManager.ShowTeleportToParkingBoatPanel(status: true);
			return;
		}
		bool canReturnToDock = true;
		for (int i = 0; i < rodSupports.Length; i++)
		{
			if (rodSupports[i].currentRod_1 != null)
			{
				canReturnToDock = false;
			}
		}
		if ((bool)currentPlayerCharacter.currentRod)
		{
			canReturnToDock = false;
		}
		if (!currentParking || currentParking.isParkingRange)
		{
			canReturnToDock = false;
		}
		if (canReturnToDock)
		{
			if (!FScriptsHandler.Instance.m_HudManager.currentLeaveBoatPanel && !FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel)
			{
				FScriptsHandler.Instance.m_HudManager.ShowTeleportToParkingBoatPanel();
				if ((bool)FScriptsHandler.Instance.m_HudManager.currentTeleportBoatPanel)
				{
					FScriptsHandler.Instance.m_HudManager.currentTeleportBoatPanel.circleImage.fillAmount = (float)GameManager.Instance.player.GetButtonTimePressed("isRestartPositionBoat");
				}
				// After one second of holding, the boat is snapped back to its parking place.
				if (GameManager.Instance.player.GetButtonTimePressed("isRestartPositionBoat") >= 1.0)
				{
					PositionInParkingOnStart();
				}
			}
			else
			{
				FScriptsHandler.Instance.m_HudManager.ShowTeleportToParkingBoatPanel(status: true);
			}
		}
		else
		{
			FScriptsHandler.Instance.m_HudManager.ShowTeleportToParkingBoatPanel(status: true);
		}
	}

	/// <summary>
	/// Returns true only on the frame the rider boards. The player reference is fetched lazily: the
	/// first call only caches it, and an inactive player is dropped so it is fetched again later.
	/// </summary>
	private bool CheckEnterToBoatByKey()
	{
		if (GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything())
		{
			return false;
		}
		if (!useEnterByKey)
		{
			return false;
		}
		if ((bool)currentPlayerCharacter)
		{
			FScriptsHandler.Instance.m_HudManager.ShowEnterToBoatPanel(status: true);
			return false;
		}
		if (!player)
		{
			player = FScriptsHandler.Instance.m_PlayerMain;
			return false;
		}
		if (!player.gameObject.activeSelf)
		{
			player = null;
			return false;
		}
		if (isPlayerRangeOnBoat)
		{
			FScriptsHandler.Instance.m_HudManager.ShowEnterToBoatPanel();
			if (GameManager.Instance.player.GetButtonTimePressed("isEnterLeaveBoat") >= 1.0 && !wasExitClicked)
			{
				// Boarding also needs the enter prompt to exist, so a hold that finishes while the
				// prompt is suppressed does nothing.
				if (!FScriptsHandler.Instance.m_HudManager.currentEnterBoatPanel)
				{
					return false;
				}
				TeleportPlayerToBoat(player);
				wasExitClicked = true;
				FScriptsHandler.Instance.m_HudManager.ShowLeaveBoatPanel(status: true);
				return true;
			}
		}
		else
		{
			FScriptsHandler.Instance.m_HudManager.ShowEnterToBoatPanel(status: true);
		}
		if ((bool)FScriptsHandler.Instance.m_HudManager.currentEnterBoatPanel && !wasExitClicked)
		{
			FScriptsHandler.Instance.m_HudManager.currentEnterBoatPanel.circleImage.fillAmount = (float)GameManager.Instance.player.GetButtonTimePressed("isEnterLeaveBoat");
		}
		return false;
	}

	/// <summary>
	/// Does nothing without a parking spot. Zeroing velocity and stopping the engine keep the boat
	/// from drifting off the spot, and the rider is moved to the same point so they stay aboard.
	/// </summary>
	private void PositionInParkingOnStart()
	{
		if ((bool)currentParking)
		{
			if (currentParking.boatPlaceTransform.position != base.transform.position)
			{
				base.transform.position = currentParking.boatPlaceTransform.position;
				base.transform.rotation = currentParking.boatPlaceTransform.rotation;
				rigidbody.velocity = Vector3.zero;
				if ((bool)boatEngine)
				{
					boatEngine.StopEngine();
				}
			}
			if ((bool)currentPlayerCharacter)
			{
				currentPlayerCharacter.transform.position = currentParking.boatPlaceTransform.position;
			}
		}
	}

	private void GetInput()
	{
		if ((bool)currentPlayerCharacter)
		{
			if (currentSitPointIndex == 0)
			{
				controllInput = Vector2.zero;
				return;
			}
			float axis = GameManager.Instance.player.GetAxis("moveHorizontal");
			float axis2 = GameManager.Instance.player.GetAxis("moveVertical");
			controllInput = new Vector2(axis, axis2);
		}
	}

	/// <summary>
	/// Runs only with a rider. steringType works as a small state machine: None and Rows switch to
	/// Engine once the engine reports nonzero throttle, and Engine falls back to Rows when no
	/// engine is assigned. Rows needs at least two oars and gives both the same input.
	/// </summary>
	private void Move()
	{
		if (!currentPlayerCharacter)
		{
			return;
		}
		switch (steringType)
		{
		case SteringType.None:
			if ((bool)boatEngine && boatEngine.currentTorquePercent != 0f)
			{
				steringType = SteringType.Engine;
			}
			break;
		case SteringType.Engine:
			if (!boatEngine)
			{
				steringType = SteringType.Rows;
				break;
			}
			if (!boatEngine.currentBoat)
			{
				// The engine and the oars apply their forces through currentBoat, so they are
				// bound to this boat before AddMove runs.
				boatEngine.currentBoat = this;
			}
			boatEngine.AddMove(controllInput);
			// The wheel turns only while turning is below ±1. Time.deltaTime inside FixedUpdate is
			// the fixed step, so full right input with a 0.02 s step turns the wheel 20 degrees
			// per step.
			if ((bool)steringWheel && boatEngine.currentTurningTorquePercent > -1f && boatEngine.currentTurningTorquePercent < 1f)
			{
				steringWheel.Rotate(Vector3.up * controllInput.x * Time.deltaTime * 1000f);
			}
			if ((bool)analogSpeedArrow)
			{
				// The gauge reads absolute forward speed at 45 degrees per unit/s, so 2 units/s
				// reads 90 degrees whether going forward or in reverse.
				float forwardSpeed = Mathf.Abs(Vector3.Dot(rigidbody.velocity, rigidbody.transform.forward));
				analogSpeedArrow.localRotation = Quaternion.AngleAxis(forwardSpeed * 45f, Vector3.right);
			}
			if ((bool)analogTorqueArrow)
			{
				analogTorqueArrow.localRotation = Quaternion.AngleAxis(Mathf.Abs(boatEngine.currentTorquePercent) * 300f, Vector3.right);
			}
			if ((bool)analogTurningArrow)
			{
				// Turning from -1 to 1 maps to 0 to 360 degrees, with straight ahead at 180.
				analogTurningArrow.localRotation = Quaternion.AngleAxis(180f + boatEngine.currentTurningTorquePercent * 180f, Vector3.right);
			}
			break;
		case SteringType.Rows:
			if (boatRows.Length >= 2)
			{
				if ((bool)boatEngine && boatEngine.currentTorquePercent != 0f)
				{
					steringType = SteringType.Engine;
					break;
				}
				if (!boatRows[0].currentBoat)
				{
					boatRows[0].currentBoat = this;
				}
				if (!boatRows[1].currentBoat)
				{
					boatRows[1].currentBoat = this;
				}
				boatRows[0].AddMove(controllInput);
				boatRows[1].AddMove(controllInput);
			}
			break;
		}
	}

	/// <summary>
	/// frezzePosition doubles as the marker that steering mode is applied, so setup and teardown
	/// each run once per change. Setup saves the pitch limits, pins the player, applies
	/// clampCameraSteringX and disables the CharacterController; returning to index 0 reverses
	/// this.
	/// </summary>
	private void CheckSteringPointAndControllStart()
	{
		if (!currentPlayerCharacter)
		{
			return;
		}
		if (currentSitPointIndex == 1 && !currentPlayerCharacter.firstPersonController.frezzePosition)
		{
			lastClampCameraSteringX = new Vector2(currentPlayerCharacter.firstPersonController.m_MouseLook.MinimumX, currentPlayerCharacter.firstPersonController.m_MouseLook.MaximumX);
			currentPlayerCharacter.transform.position = steringPlayerPositionTransform.position;
			currentPlayerCharacter.transform.rotation = steringPlayerPositionTransform.rotation;
			currentPlayerCharacter.firstPersonController.frezzePosition = true;
			currentPlayerCharacter.firstPersonController.m_MouseLook.MinimumX = clampCameraSteringX.x;
			currentPlayerCharacter.firstPersonController.m_MouseLook.MaximumX = clampCameraSteringX.y;
			currentPlayerCharacter.firstPersonController.m_CharacterController.enabled = false;
		}
		else if (currentSitPointIndex == 0 && currentPlayerCharacter.firstPersonController.frezzePosition)
		{
			currentPlayerCharacter.firstPersonController.m_CharacterController.enabled = true;
			currentPlayerCharacter.firstPersonController.UnFrezzeLook();
			currentPlayerCharacter.firstPersonController.m_MouseLook.MinimumX = lastClampCameraSteringX.x;
			currentPlayerCharacter.firstPersonController.m_MouseLook.MaximumX = lastClampCameraSteringX.y;
		}
		// The boat keeps moving under the rider, so they are re-pinned to the steering spot every
		// physics step.
		if (currentSitPointIndex == 1)
		{
			currentPlayerCharacter.transform.position = steringPlayerPositionTransform.position;
			return;
		}
		// On deck the rider moves by their own step plus the boat's displacement, so they ride
		// along with the hull.
		Vector3 riderStep = currentPlayerCharacter.firstPersonController.m_MoveDir * Time.fixedDeltaTime;
		Vector3 boatStep = rigidbody.velocity * Time.fixedDeltaTime;
		if (boatPlayerDetect.CheckPosition(currentPlayerCharacter.transform.position, 0f))
		{
			currentPlayerCharacter.firstPersonController.m_CharacterController.Move(riderStep + boatStep);
			return;
		}
		// Outside the deck area the rider's input is ignored. They are nudged toward the point
		// GetCorrection returns at 0.25 units/s, which is 0.005 units per 0.02 s step, while the
		// boat still carries them.
		Vector3 correction = (boatPlayerDetect.GetCorrection(currentPlayerCharacter.transform.position, 0.2f) - currentPlayerCharacter.transform.position).normalized;
		correction *= Time.fixedDeltaTime * 0.25f;
		currentPlayerCharacter.firstPersonController.m_CharacterController.Move(correction + boatStep);
	}

	/// <summary>
	/// Releases every sit and clears the rider; it doesn't change the player's movement lock or
	/// parent.
	/// </summary>
	public void Leave()
	{
		Debug.Log("Leave Boat");
		for (int i = 0; i < boatSits.Length; i++)
		{
			boatSits[i].Leave();
		}
		currentPlayerCharacter = null;
	}

	/// <summary>
	/// Keeps at most one panel. It creates one under the canvas when showing and none exists,
	/// destroys it when hiding, and does nothing if no prefab is configured.
	/// </summary>
	public void ShowHideUIPanel(bool isHide = false)
	{
		if (!FScriptsHandler.Instance.boatUIPanelPrefab)
		{
			return;
		}
		if ((bool)boatPanel)
		{
			if (isHide)
			{
				UnityEngine.Object.Destroy(boatPanel.gameObject);
			}
		}
		else if (!isHide)
		{
			boatPanel = UnityEngine.Object.Instantiate(FScriptsHandler.Instance.boatUIPanelPrefab, FScriptsHandler.Instance.m_Canvas.transform).GetComponent<BoatPanel>();
			boatPanel.currntBoat = this;
		}
	}

	/// <summary>
	/// The hull sound plays above 1 unit/s or with any spin. For example, 5 units/s with no spin
	/// gives volume 25*0.01*0.5 = 0.125 and pitch 0.7+0.5 = 1.2, because the speed term saturates.
	/// </summary>
	private void AudioController()
	{
		if (rigidbody.velocity.sqrMagnitude > 1f || rigidbody.angularVelocity.sqrMagnitude > 0f)
		{
			audioSource.volume = Mathf.Clamp01(rigidbody.velocity.sqrMagnitude * 0.01f) * 0.5f + Mathf.Clamp01(rigidbody.angularVelocity.sqrMagnitude * 0.2f) * 0.5f;
			audioSource.pitch = 0.7f + Mathf.Clamp01(rigidbody.velocity.sqrMagnitude * 0.1f) * 0.5f + Mathf.Clamp01(rigidbody.angularVelocity.sqrMagnitude * 0.1f) * 0.5f;
			if (!audioSource.isPlaying)
			{
				audioSource.Play();
			}
		}
		else if (audioSource.isPlaying)
		{
			audioSource.Stop();
		}
		// While the boat touches terrain, audioClip[1] plays, so at least two clips are needed.
		// The next hit then waits a random 0.2 to 0.6 s.
		if (isHitTerrain && hitSoundDelay == 0f)
		{
			audioSource.volume = Mathf.Clamp01(rigidbody.velocity.sqrMagnitude * 0.2f) + Mathf.Clamp01(rigidbody.angularVelocity.sqrMagnitude * 0.2f);
			audioSource.PlayOneShot(audioClip[1]);
			hitSoundDelay = UnityEngine.Random.Range(0.2f, 0.6f);
		}
		else
		{
			hitSoundDelay = Mathf.MoveTowards(hitSoundDelay, 0f, Time.deltaTime);
		}
	}

	/// <summary>
	/// Like boarding, but it leaves the player where they are and skips the rod check.
	/// </summary>
	public void SitPlayerInBoat(FPlayer player)
	{
		Debug.Log("Gracz wszedl do lodki");
		currentPlayerCharacter = player;
		currentPlayerCharacter.firstPersonController.notMove = true;
	}

	/// <summary>
	/// Boarding with a rod in hand is refused with a popup. Otherwise the player is locked out of
	/// normal movement and placed at the boat's origin.
	/// </summary>
	public void TeleportPlayerToBoat(FPlayer player)
	{
		if ((bool)player.currentRod)
		{
			GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("ENTER_TO_BOAT_WITH_ROD"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
			return;
		}
		Debug.Log("Gracz wszedl do lodki");
		currentPlayerCharacter = player;
		currentPlayerCharacter.firstPersonController.notMove = true;
		currentPlayerCharacter.transform.position = base.transform.position;
	}

	/// <summary>
	/// Undoes boarding without moving the rider: they are reparented and unlocked where they stand.
	/// </summary>
	public void LeavePlayerFromBoat(FPlayer player)
	{
		if ((bool)currentPlayerCharacter)
		{
			Debug.Log("Gracz wyszedl z lodki");
			currentPlayerCharacter.transform.SetParent(lastPlayerParent);
			currentPlayerCharacter.firstPersonController.notMove = false;
			currentPlayerCharacter = null;
		}
	}

	/// <summary>
	/// Uses the same one-second hold and latch as boarding, under the same conditions as the leave
	/// prompt. Leaving is refused while a rod support holds a rod or the rider holds one.
	/// </summary>
	public void LeavePlayerFromBoatByParking()
	{
		if (!GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything() && (bool)currentPlayerCharacter && (bool)currentParking && currentSitPointIndex == 0 && !FScriptsHandler.Instance.m_HudManager.currentSteerBoatPanel && !(bool)FScriptsHandler.Instance.m_HudManager.currentGetDropPanel)
		{
			if ((bool)FScriptsHandler.Instance.m_HudManager.currentLeaveBoatPanel)
			{
				FScriptsHandler.Instance.m_HudManager.currentLeaveBoatPanel.circleImage.fillAmount = (float)GameManager.Instance.player.GetButtonTimePressed("isEnterLeaveBoat");
			}
			if (GameManager.Instance.player.GetButtonTimePressed("isEnterLeaveBoat") >= 1.0 && !wasExitClicked)
			{
				if (!FScriptsHandler.Instance.m_HudManager.currentLeaveBoatPanel)
				{
					return;
				}
				for (int i = 0; i < rodSupports.Length; i++)
				{
					if (rodSupports[i].currentRod_1 != null)
					{
						GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("BOAT_LEFT_ROD"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
						return;
					}
				}
				// Latched before the rod-in-hand check, so that popup shows once per press.
				wasExitClicked = true;
				if ((bool)currentPlayerCharacter.currentRod)
				{
					GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("LEAVE_FROM_BOAT_WITH_ROD"), FScriptsHandler.Instance.m_Canvas.transform, false, true);
					return;
				}
				Debug.Log("Gracz wyszedl z lodki");
				currentPlayerCharacter.transform.SetParent(lastPlayerParent);
				currentPlayerCharacter.firstPersonController.notMove = false;
				// The rider lands on the parking object's position, and the boat is snapped to its
				// place with zero velocity.
				currentPlayerCharacter.transform.position = currentParking.transform.position;
				currentPlayerCharacter = null;
				base.transform.position = currentParking.boatPlaceTransform.position;
				base.transform.rotation = currentParking.boatPlaceTransform.rotation;
				rigidbody.velocity = Vector3.zero;
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Terrain"))
		{
			isHitTerrain = true;
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Terrain"))
		{
			isHitTerrain = false;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (LayerMask.NameToLayer("Player") == other.gameObject.layer)
		{
			isPlayerRangeOnBoat = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (LayerMask.NameToLayer("Player") == other.gameObject.layer)
		{
			isPlayerRangeOnBoat = false;
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling into a
	/// disabled boat.
	/// </summary>
	private void OnEnable()
	{
		FPlayer.OnChangeCameraToUnderwater += FPlayer_OnChangeCameraToUnderwater;
		FPlayer.OnChangeCameraOutUnderwater += FPlayer_OnChangeCameraOutUnderwater;
	}

	private void OnDisable()
	{
		FPlayer.OnChangeCameraToUnderwater -= FPlayer_OnChangeCameraToUnderwater;
		FPlayer.OnChangeCameraOutUnderwater -= FPlayer_OnChangeCameraOutUnderwater;
	}

	/// <summary>
	/// The water-cutout renderer is shown while the camera is above water and hidden while it is
	/// underwater.
	/// </summary>
	private void FPlayer_OnChangeCameraOutUnderwater()
	{
		if ((bool)waterSubstractRenderer)
		{
			waterSubstractRenderer.enabled = true;
		}
	}

	private void FPlayer_OnChangeCameraToUnderwater()
	{
		if ((bool)waterSubstractRenderer)
		{
			waterSubstractRenderer.enabled = false;
		}
	}
}
