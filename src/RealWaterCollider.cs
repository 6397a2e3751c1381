/*
 * Each object carrying this component casts a ray straight down from its position, offset by
 * RaycastOffset, looking for a collider named "RealWater Plane". It turns the hit's texture
 * coordinate into a grid row and column on that plane and disturbs the water there, either
 * directly or as a Bresenham line from the previous point held in an RWInput. Timers started with
 * InvokeRepeating drive all of this. PositionCheck1 and PositionCheck2 compare positions one
 * second apart and switch checkWaterCollision off while the object stands still. VisibilityCheck
 * stops and restarts the sampling and collision timers. CheckForCollisions does the raycasts and,
 * for the mainInput object, pauses and resumes planes as the object moves between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RealWaterCollider : MonoBehaviour
{
	/// <summary>
	/// Chooses where the velocity checks read from; Start turns it into isRigidbody or
	/// isCharController and, for a controller, caches the CharacterController.
	/// </summary>
	public enum Objecttype
	{
		RigidBody,
		CharacterController
	}

	[Tooltip("If true this input will be used for collision culling and as the center of normal map mode simulations. You should only have one per scene!")]
	public bool mainInput;

	[Tooltip("Is the collider a Rigidbody or a Character controller?")]
	public Objecttype ObjectType;

	[Tooltip("Force Multiplier")]
	[Range(0.01f, 1f)]
	public float InputForce = 1f;

	[Tooltip("Only check for collisions if the collider velocity exceeds this value")]
	public float VelocityLimit = 0.05f;

	[Tooltip("Raycast origin position offset.")]
	public Vector3 RaycastOffset;

	public float RaycastLength = 1f;

	[Tooltip("Extrapolates between input points, allows for smoother more consistent input.")]
	public bool ExtrapolateInput = true;

	[Tooltip("Disables the visibility check so water collider will always check for collisions even when not visible.")]
	public bool FirstPersonMode;

	[Tooltip("Enables collision logging and ray drawing in the inspector. Also removes the velocity limitation.Very useful for Setup.")]
	public bool DebugMode;

	[Tooltip("Ensures input position of RealWaterNormal map instances is updated frequently enough to prevent errors with fade algorithm at low speeds (<~10).")]
	public bool lowSpeedMode;

	/// <summary>
	/// Texture coordinate of the last hit, in the range 0..1, which is later scaled by the plane's
	/// rows and cols to pick a grid cell.
	/// </summary>
	private float xCoord;

	private float YCoord;

	/// <summary>
	/// Positions rounded to 0.1 units, so PositionCheck2 treats horizontal movement under about
	/// 0.05 units over a second as standing still.
	/// </summary>
	private float zPositionCurrent;

	private float xPositionCurrent;

	private float zPositionPrevious;

	private float xPositionPrevious;

	/// <summary>
	/// First-in, first-out link between each PositionCheck1 sample and the PositionCheck2 call one
	/// second later that compares it with the current position.
	/// </summary>
	private Queue<Vector2> positionSamples = new Queue<Vector2>();

	/// <summary>
	/// Read first in CheckForCollisions; cleared while stationary, and set again by movement unless
	/// crouching.
	/// </summary>
	private bool checkWaterCollision = true;

	private bool crouching;

	private bool isCharController;

	private bool isRigidbody;

	private CharacterController controller;

	private RaycastHit hit;

	/// <summary>
	/// Holds two endpoints and their collider IDs for line extrapolation; a true first-input flag
	/// means the next point starts a new stroke instead of joining the last one.
	/// </summary>
	private RWInput rwInput = new RWInput();

	private BresenhamLineDrawer lineDrawer = new BresenhamLineDrawer();

	private bool firstRun = true;

	private float collisionCheckFrequency = 60f;

	/// <summary>
	/// Scaled by InputForce for direct disturbances; for example, an InputForce of 0.5 gives
	/// 9000000.
	/// </summary>
	private int baseForce = 18000000;

	private bool visible = true;

	/// <summary>
	/// Last water plane found under the object, used by the mainInput object to schedule Pause on
	/// planes it has left.
	/// </summary>
	private RealWaterInterface previousPlane;

	/// <summary>
	/// While true, every instance resets its stroke in each Update.
	/// </summary>
	public static bool reseting;

	private void Start()
	{
		switch (ObjectType)
		{
		case Objecttype.RigidBody:
			isRigidbody = true;
			break;
		case Objecttype.CharacterController:
			isCharController = true;
			controller = GetComponent<CharacterController>();
			break;
		}
		if (DebugMode)
		{
			// With a limit of -1, any velocity magnitude passes the > test, and position sampling
			// is never started, so movement never changes checkWaterCollision.
			VelocityLimit = -1f;
		}
		else
		{
			InvokeRepeating("PositionCheck1", 0.001f, 1f / 30f);
		}
		if (!FirstPersonMode && !DebugMode)
		{
			InvokeRepeating("VisibilityCheck", 0.001f, 0.2f);
		}
		if (mainInput && lowSpeedMode)
		{
			InvokeRepeating("LowSpeedInputPositionSet", 0.001f, 1f / 30f);
		}
	}

	private void Update()
	{
		if (reseting)
		{
			Reset();
		}
	}

	public void Reset()
	{
		// Forces the next accepted point to begin a fresh stroke, so no line is drawn from a stale
		// point.
		rwInput.SetFirstInput(NewFirstInput: true);
	}

	private void LowSpeedInputPositionSet()
	{
		// Uses the same mapping as CheckForCollisions, but only updates the plane's input position
		// and only on planes that are not full-plane simulations.
		if (Physics.Raycast(base.transform.position + RaycastOffset, Vector3.down, out var hitInfo, RaycastLength) && hitInfo.collider.gameObject.name == "RealWater Plane")
		{
			xCoord = hitInfo.textureCoord.x;
			YCoord = hitInfo.textureCoord.y;
			int rows = hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
			int cols = hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
			// Truncating cast; for example, a y texture coordinate of 0.25 on 200 rows gives row
			// 50. Rows come from y and columns from x.
			int row = (int)(YCoord * (float)rows);
			int col = (int)(xCoord * (float)cols);
			if (!hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().IsFullPlaneSim())
			{
				hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().SetInputPos(new Vector2(row, col));
			}
		}
	}

	private void PositionCheck1()
	{
		positionSamples.Enqueue(new Vector2(Mathf.Round(base.transform.position.x * 10f) / 10f, Mathf.Round(base.transform.position.z * 10f) / 10f));
		// Because the comparison runs one second after the sample, each decision reflects movement
		// over about the last second.
		Invoke("PositionCheck2", 1f);
	}

	private void PositionCheck2()
	{
		if (positionSamples.Count == 0)
		{
			// With no queued sample there is nothing to compare against, so the flags keep their
			// values.
			return;
		}
		Vector2 sample = positionSamples.Dequeue();
		xPositionPrevious = sample.x;
		zPositionPrevious = sample.y;
		zPositionCurrent = Mathf.Round(base.transform.position.z * 10f) / 10f;
		xPositionCurrent = Mathf.Round(base.transform.position.x * 10f) / 10f;
		if (isRigidbody)
		{
			// Rounded vertical speed is zero only when it is below about 0.5, so slight bobbing
			// still lets the horizontal comparison decide.
			if (Mathf.Round(GetComponent<Rigidbody>().velocity.y) == 0f)
			{
				if (zPositionCurrent == zPositionPrevious && xPositionCurrent == xPositionPrevious)
				{
					checkWaterCollision = false;
				}
				else if (!crouching)
				{
					checkWaterCollision = true;
				}
			}
			else
			{
				// Any vertical motion re-enables checks, even while crouching.
				checkWaterCollision = true;
			}
		}
		else
		{
			if (!isCharController)
			{
				return;
			}
			if (Mathf.Round(controller.velocity.y) == 0f)
			{
				if (zPositionCurrent == zPositionPrevious && xPositionCurrent == xPositionPrevious)
				{
					checkWaterCollision = false;
				}
				else if (!crouching)
				{
					checkWaterCollision = true;
				}
			}
			else
			{
				checkWaterCollision = true;
			}
		}
	}

	private void VisibilityCheck()
	{
		// The visible flag makes the restart branch run only once, on the first check after the
		// renderer becomes visible again.
		if (!GetComponent<Renderer>().isVisible && !DebugMode)
		{
			CancelInvoke("CheckForCollisions");
			CancelInvoke("PositionCheck1");
			visible = false;
		}
		else if (!visible && GetComponent<Renderer>().isVisible)
		{
			// The current collisionCheckFrequency is read here, so at 60 this runs about every
			// 0.0167 s; the first-input reset keeps a line from being drawn across the hidden gap.
			InvokeRepeating("CheckForCollisions", 0.005f, 1f / collisionCheckFrequency);
			InvokeRepeating("PositionCheck1", 0.001f, 1f / 30f);
			rwInput.SetFirstInput(NewFirstInput: true);
			visible = true;
		}
	}

	private void OnDisable()
	{
		// Stops every pending invoke on this behaviour, including queued PositionCheck2 calls, and
		// clears the samples so old positions are not compared with later ones.
		CancelInvoke();
		positionSamples.Clear();
		if (FindObjectOfType(typeof(RealWaterSpeedManager)) is RealWaterSpeedManager realWaterSpeedManager)
		{
			realWaterSpeedManager.FindColliders();
		}
		rwInput.SetFirstInput(NewFirstInput: true);
	}

	private void OnEnable()
	{
		// The first OnEnable comes before Start, which sets up the timers itself; later re-enables
		// restore them here.
		if (!firstRun)
		{
			if (FindObjectOfType(typeof(RealWaterSpeedManager)) is RealWaterSpeedManager realWaterSpeedManager)
			{
				realWaterSpeedManager.FindColliders();
			}
			if (!FirstPersonMode && !DebugMode)
			{
				InvokeRepeating("VisibilityCheck", 0.001f, 0.2f);
			}
			if (!crouching)
			{
				checkWaterCollision = true;
			}
			InvokeRepeating("PositionCheck1", 0.001f, 1f / 30f);
		}
		else
		{
			firstRun = false;
		}
	}

	private void CheckForCollisions()
	{
		if (!checkWaterCollision)
		{
			return;
		}
		// This raycast has a fixed length of 100 and only moves the plane's input position; the
		// one below, limited to RaycastLength, decides disturbances.
		if (Physics.Raycast(base.transform.position + RaycastOffset, Vector3.down, out var hitInfo, 100f) && hitInfo.collider.gameObject.name == "RealWater Plane")
		{
			xCoord = hitInfo.textureCoord.x;
			YCoord = hitInfo.textureCoord.y;
			int rows = hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
			int cols = hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
			int row = (int)(YCoord * (float)rows);
			int col = (int)(xCoord * (float)cols);
			if (!hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().IsFullPlaneSim())
			{
				hitInfo.collider.gameObject.GetComponent<RealWaterInterface>().SetInputPos(new Vector2(row, col));
			}
		}
		if (DebugMode)
		{
			Debug.DrawRay(base.transform.position + RaycastOffset, Vector3.down.normalized * RaycastLength, Color.red, 0.01f);
		}
		if (Physics.Raycast(base.transform.position + RaycastOffset, Vector3.down, out hit, RaycastLength))
		{
			if (DebugMode)
			{
				print(hit.collider.gameObject.name);
			}
			if (hit.collider.gameObject.name == "RealWater Plane")
			{
				// Returning to water as mainInput cancels any pending Pause on the last plane and
				// resumes the hit plane if the last plane was paused and the hit plane uses
				// culling outside ambient mode.
				if (mainInput && previousPlane != null)
				{
					previousPlane.CancelInvoke("Pause");
					if (previousPlane.GetPaused() && hit.collider.gameObject.GetComponent<RealWaterInterface>().GetCollisionCulling() && !hit.collider.gameObject.GetComponent<RealWaterInterface>().GetAmbientMode())
					{
						hit.collider.gameObject.GetComponent<RealWaterInterface>().Play();
					}
				}
				// Below VelocityLimit the stroke is broken instead of extended, so a slow object
				// never joins distant points.
				if (isRigidbody)
				{
					if (GetComponent<Rigidbody>().velocity.magnitude > VelocityLimit)
					{
						ProcessCollision();
					}
					else
					{
						rwInput.SetFirstInput(NewFirstInput: true);
					}
				}
				else if (controller.velocity.magnitude > VelocityLimit)
				{
					ProcessCollision();
				}
				else
				{
					rwInput.SetFirstInput(NewFirstInput: true);
				}
				if (previousPlane == null)
				{
					previousPlane = hit.collider.gameObject.GetComponent<RealWaterInterface>();
				}
				else if (previousPlane != hit.collider.gameObject.GetComponent<RealWaterInterface>() && mainInput)
				{
					if (previousPlane.GetCollisionCulling() && !previousPlane.GetAmbientMode() && mainInput)
					{
						previousPlane.Invoke("Pause", previousPlane.GetInterPlanePauseDelay());
					}
					previousPlane = hit.collider.gameObject.GetComponent<RealWaterInterface>();
				}
				else
				{
					previousPlane = hit.collider.gameObject.GetComponent<RealWaterInterface>();
				}
			}
			else if (previousPlane != null)
			{
				rwInput.SetFirstInput(NewFirstInput: true);
				if (!previousPlane.GetPaused() && mainInput && !previousPlane.GetAmbientMode() && previousPlane.GetCollisionCulling() && mainInput)
				{
					previousPlane.Invoke("Pause", previousPlane.GetExitPauseDelay());
				}
			}
		}
		else
		{
			// Nothing lies within RaycastLength; this is handled the same way as a non-water hit.
			rwInput.SetFirstInput(NewFirstInput: true);
			if (previousPlane != null && !previousPlane.GetPaused() && mainInput && !previousPlane.GetAmbientMode() && previousPlane.GetCollisionCulling() && mainInput)
			{
				previousPlane.Invoke("Pause", previousPlane.GetExitPauseDelay());
			}
		}
	}

	/// <summary>
	/// Reads the hit field left by the second raycast in CheckForCollisions, so it relies on that
	/// call having just hit a water plane.
	/// </summary>
	private void ProcessCollision()
	{
		xCoord = hit.textureCoord.x;
		YCoord = hit.textureCoord.y;
		int rows = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
		int cols = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
		int bR = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetBR();
		int row = (int)(YCoord * (float)rows);
		int col = (int)(xCoord * (float)cols);
		bool visibility = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetVisibility();
		bool paused = hit.collider.gameObject.GetComponent<RealWaterInterface>().GetPaused();
		if (mainInput && !hit.collider.gameObject.GetComponent<RealWaterInterface>().IsFullPlaneSim())
		{
			hit.collider.gameObject.GetComponent<RealWaterInterface>().SetInputPos(new Vector2(row, col));
		}
		// Keeps inputs off the border band. For example, with bR 2 and 100 rows and cols, col must
		// be 4..98 and row must be 5..95; paused or invisible planes also end the stroke.
		if (!paused && visibility && col > bR + 1 && col < cols - bR + 1 && row < rows - (bR + 2) && row > bR + 2)
		{
			if (ExtrapolateInput)
			{
				// Points alternate between endpoint slots 1 and 2, so each new point connects to
				// the previous one; the line is drawn only when both came from the same collider.
				if (!rwInput.GetFirstInput())
				{
					if (rwInput.GetFirstPoint())
					{
						rwInput.SetX1(row);
						rwInput.SetY1(col);
						rwInput.SetPlane1(hit.collider.GetInstanceID());
					}
					else
					{
						rwInput.SetX2(row);
						rwInput.SetY2(col);
						rwInput.SetPlane2(hit.collider.GetInstanceID());
					}
					if (rwInput.GetPlane1() == rwInput.GetPlane2())
					{
						lineDrawer.DrawLine(rwInput.GetX1(), rwInput.GetX2(), rwInput.GetY1(), rwInput.GetY2(), hit, InputForce);
					}
					rwInput.SetFirstPoint(!rwInput.GetFirstPoint());
				}
				else
				{
					// The first point of a stroke fills both endpoints with the same cell, so the
					// next point draws from here.
					rwInput.SetX1(row);
					rwInput.SetY1(col);
					rwInput.SetX2(row);
					rwInput.SetY2(col);
					rwInput.SetFirstInput(NewFirstInput: false);
				}
			}
			else
			{
				hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt(row, col, (int)((float)baseForce * InputForce));
			}
		}
		else
		{
			rwInput.SetFirstInput(NewFirstInput: true);
		}
	}

	public bool GetCrouching()
	{
		return crouching;
	}

	/// <summary>
	/// Crouching only stops movement from re-enabling checks in PositionCheck2 and OnEnable;
	/// vertical motion still enables them.
	/// </summary>
	public void SetCrouching(bool val)
	{
		crouching = val;
	}

	public bool GetCheckCollisions()
	{
		return checkWaterCollision;
	}

	public void SetCheckCollisions(bool val)
	{
		checkWaterCollision = val;
	}

	public float GetCollisionFrequency()
	{
		return collisionCheckFrequency;
	}

	/// <summary>
	/// Takes effect the next time VisibilityCheck restarts CheckForCollisions.
	/// </summary>
	public void SetCollisionFrequency(float val)
	{
		collisionCheckFrequency = val;
	}

	public bool GetVisibility()
	{
		return visible;
	}
}
