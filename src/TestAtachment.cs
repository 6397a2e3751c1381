/*
 * Checks each physics step whether a small sphere at the object's position is under water. It
 * raises OnEnterToWater or OnExitFromWater only when that state changes, and while submerged it
 * damps velocity and pushes upward. Update separately measures speed from the per-frame change in
 * position, exposed as Speed.
 */
using System;
using KWS;
using UnityEngine;

public class TestAtachment : MonoBehaviour
{
	#region Public Events

	public event Action OnEnterToWater;
	public event Action OnExitFromWater;

	#endregion

	#region Serialize Fields

	[SerializeField]
    private float _GravityPwr;
    [SerializeField]
    private bool _IsInWater;

	#endregion

	#region Private Fields

	private SpringJoint _Joint;
	private Rigidbody _RBody;
	private float _VelocityMagnitude;
	private float speed;
    private Vector3 lastPosition;

	#endregion

	#region Public Properties

	public float VelocityMagnitude => _RBody.velocity.magnitude;

	#endregion

	#region MonoBehaviour Methods

	void Start()
    {
        _RBody = GetComponent<Rigidbody>();
        _Joint = GetComponent<SpringJoint>();
    }

    private void FixedUpdate()
    {
        UpdateHandler();
        _VelocityMagnitude = _RBody.velocity.magnitude;
    }

    public float Speed
    {
        get { return speed; }
    }

    void Update()
    {
        speed = ((transform.position - lastPosition).magnitude) / Time.deltaTime; lastPosition = transform.position;
    }

    #endregion

    #region Public Methods

    public void SetVelocity(Vector3 velocity)
	{
		_RBody.velocity = velocity;
	}

    #endregion

    #region Private Methods

    private void UpdateHandler()
	{
		bool isInWaterNow =
			WaterSystem.IsSphereUnderWater(transform.position, 0.05f);

		if (isInWaterNow)
		{
			if (_IsInWater == false)
			{
				_IsInWater = true;
				OnEnterToWater?.Invoke();
			}
            // Velocity is scaled by 0.91 every physics step while submerged, so after 10 steps
            // about 0.39 of it remains.
            _RBody.velocity *= 0.91f;

            // Scaling by mass makes the upward acceleration equal _GravityPwr whatever the mass.
            _RBody.AddForce(Vector3.up * _GravityPwr * _RBody.mass);
           
		}
		else
		{
			if (_IsInWater == true)
			{
				_IsInWater = false;
				OnExitFromWater?.Invoke();
			}
		}
	}

    #endregion

    public void AddForce(Vector3 force)
	{
		_RBody.AddForce(force);
	}

	public void SetJointLength(float length)
	{
		// With minDistance at 0, the joint pulls back only once the distance exceeds length,
		// leaving the line slack inside it.
		_Joint.minDistance = 0;
		_Joint.maxDistance = length;
	}
}
