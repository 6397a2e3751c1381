/*
 * Turns control input into throttle and steering and applies the resulting forces to the boat's
 * rigidbody. Boat.Move binds currentBoat and calls AddMove each physics step while a rider steers.
 * Update resets the engine whenever no one is aboard, and the percent fields feed the boat's
 * gauges and audio.
 */
using UnityEngine;

public class BoatEngine : MonoBehaviour
{
	public float maxTorque = 10f;

	public float acceleration = 2f;

	public Boat currentBoat;

	private float currentTorque;

	private float currentTurning;

	private float torqueAcceleration;

	public float currentTorquePercent;

	public float currentTurningTorquePercent;

	private AudioSource audioSource;

	public Transform particlesSplashWater;

	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
	}

	private void Update()
	{
		EngineAudioController();
		// currentBoat must be set before Update runs; the splash effect runs only while a player
		// is aboard.
		if ((bool)currentBoat.currentPlayerCharacter)
		{
			if (!particlesSplashWater.gameObject.activeSelf)
			{
				particlesSplashWater.gameObject.SetActive(value: true);
			}
			return;
		}
		if (particlesSplashWater.gameObject.activeSelf)
		{
			particlesSplashWater.gameObject.SetActive(value: false);
		}
		StopEngine();
	}

	public void StopEngine()
	{
		currentTorque = 0f;
		currentTurning = 0f;
		torqueAcceleration = 0f;
		currentTorquePercent = 0f;
		currentTurningTorquePercent = 0f;
	}

	/// <summary>
	/// Throttle is latched and keeps its value when there is no vertical input, while steering
	/// recenters at half rate. Both move one unit per second, so with a 0.02 s step full throttle
	/// takes 50 steps and a full turn recenters in 2 s.
	/// </summary>
	public void AddMove(Vector2 input)
	{
		float fixedDeltaTime = Time.fixedDeltaTime;
		if (input.y > 0f)
		{
			currentTorque = Mathf.MoveTowards(currentTorque, 1f, fixedDeltaTime);
		}
		else if (input.y < 0f)
		{
			currentTorque = Mathf.MoveTowards(currentTorque, -1f, fixedDeltaTime);
		}
		if (input.x > 0f)
		{
			currentTurning = Mathf.MoveTowards(currentTurning, 1f, fixedDeltaTime);
		}
		else if (input.x < 0f)
		{
			currentTurning = Mathf.MoveTowards(currentTurning, -1f, fixedDeltaTime);
		}
		else
		{
			currentTurning = Mathf.MoveTowards(currentTurning, 0f, fixedDeltaTime * 0.5f);
		}
		// Small leftovers below 0.05 for throttle and 0.1 for turning snap to zero once input
		// stops.
		if (input.y == 0f && ((currentTorque > 0f && currentTorque < 0.05f) || (currentTorque < 0f && currentTorque > -0.05f)))
		{
			currentTorque = 0f;
		}
		if (input.x == 0f && ((currentTurning > 0f && currentTurning < 0.1f) || (currentTurning < 0f && currentTurning > -0.1f)))
		{
			currentTurning = 0f;
		}
		currentTorquePercent = currentTorque;
		currentTurningTorquePercent = currentTurning;
		// speedFraction is speed as a fraction of 10 units/s. At rest, full turning halves thrust. At 10
		// units/s, thrust is unaffected and yaw drops to 60%.
		float speedFraction = Mathf.Clamp01(currentBoat.rigidbody.velocity.magnitude / 10f);
		// Actual torque trails the throttle at acceleration per second, so with the defaults the
		// 10-unit target takes 5 s.
		torqueAcceleration = Mathf.MoveTowards(torqueAcceleration, currentTorque * maxTorque, fixedDeltaTime * acceleration);
		// At zero thrust a small fixed turn torque still lets the boat spin in place.
		float turnTorque = ((torqueAcceleration == 0f) ? (currentTurning * 3f) : Mathf.Clamp(currentTurning * torqueAcceleration, -50f, 50f));
		float thrust = torqueAcceleration * Mathf.Lerp(1f - Mathf.Abs(currentTurning) * 0.5f, 1f, speedFraction);
		float yawTorque = turnTorque * Mathf.Lerp(1f, 0.6f, speedFraction);
		currentBoat.rigidbody.AddForce(base.transform.forward * thrust);
		currentBoat.rigidbody.AddTorque(currentBoat.transform.up * yawTorque);
		// Half the turn torque also rolls the hull, and squared speed capped at 50 pitches it; 5
		// units/s gives 25.
		currentBoat.rigidbody.AddTorque(currentBoat.transform.forward * turnTorque * 0.5f);
		currentBoat.rigidbody.AddTorque(-currentBoat.transform.right * Mathf.Clamp(currentBoat.rigidbody.velocity.sqrMagnitude, -10f, 50f));
		if ((bool)currentBoat.engineContainer)
		{
			// Full right turning swings the engine to -45 degrees.
			currentBoat.engineContainer.localEulerAngles = new Vector3(0f, 45f * (0f - currentTurning), 0f);
		}
	}

	/// <summary>
	/// At full throttle in either direction the sound plays at volume 0.4 and pitch 1.1.
	/// </summary>
	private void EngineAudioController()
	{
		if (currentTorquePercent != 0f)
		{
			audioSource.volume = Mathf.Abs(currentTorquePercent) * 0.4f;
			audioSource.pitch = 1f + Mathf.Abs(currentTorquePercent) * 0.1f;
			if (!audioSource.isPlaying)
			{
				audioSource.Play();
			}
		}
		else if (audioSource.isPlaying)
		{
			audioSource.Stop();
		}
	}
}
