/*
 * Moves a floating object in water: each physics step it checks whether a point just below it is
 * under water, switches mass, gravity and drag on entering or leaving, and then pushes the
 * rigidbody vertically according to the selected movement type. Entering and leaving also make a
 * splash and register or unregister the object with the scene's fish system. The water level and
 * depth are sampled after the enter/exit check and before the movement step, which reads both.
 * Vertical motion goes through si, which cancels part of the current vertical velocity and adds an
 * impulse scaled by the fixed time step.
 */
using System;
using System.Collections.Generic;
using UFS2.Gameplay;
using UnityEngine;

public class FWaterDisplacement : MonoBehaviour
{
    /// <summary>
    /// Chooses the branch taken in AffectCharacteristicNew; with Custom, objectDisplacement is the
    /// upward acceleration applied while in water.
    /// </summary>
    public MoveCharacteristic moveCharacteristic = MoveCharacteristic.Custom;
    public float objectDisplacement = 1;
    public float waterDrag = 3;
    /// <summary>
    /// Mass set on entering water; outwaterMass is set on leaving. Both are applied only at the
    /// transition, not every step.
    /// </summary>
    public float waterMass = 3;
    public float outwaterMass = 6;
    public bool resetVelocityEnterToWater = true;
    public bool useSplashes = true;

    bool isEnabled = true;

    public Action<bool> OnIsInWaterChanged;
    /// <summary>
    /// Является ли объект в воде
    /// </summary>
    private bool _IsInWater;
    public bool IsInWater
    {
        get
        {
            return _IsInWater;
        }
        set
        {
            _IsInWater = value;
        }
    }

    public bool IsEnabled { get => isEnabled; set => isEnabled = value; }

    [HideInInspector] public Rigidbody rigidbody;
    [HideInInspector] public Collider collider;
    [HideInInspector] public float waterHeightPosition;
    [HideInInspector] public float depth;
    /// <summary>
    /// Drag restored on all child rigidbodies when leaving water; Start fixes it at 1.
    /// </summary>
    [HideInInspector] float normalDrag;
    /// <summary>
    /// When true, the in-water movement step is skipped, but enter/exit handling and water sampling
    /// still run.
    /// </summary>
    public bool isFreeze=false;

    FFishSystem fFishSystem;
    public bool useSplashesOnlyInThrow = false;

    public bool useWaterCurrent = false;

    public List<FFish> fishListCreated;

    void Start()
    {
        fFishSystem = FindObjectOfType<FFishSystem>();
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
        normalDrag = 1;
        fishListCreated = new List<FFish>();
    }

    /// <summary>
    /// The whole step is skipped while a fish fight is active or the component is disabled, so no
    /// enter/exit transitions are detected during that time either.
    /// </summary>
    void FixedUpdate()
    {
        if (FishEntity.CurrentFishInFight)
        {
            return;
        }

        if (!IsEnabled)
        {
            return;
        }

        // Must run before the movement step so that a fresh entry has already turned off gravity
        // and set the water drag before any force is added.
        InWaterUpdateHandler();

        GameWaterSystem.FindWaterLevelAtLocation(transform.position, out waterHeightPosition);
        depth = GameWaterSystem.GetDepth(transform.position);

        AffectCharacteristicNew();
    }

    void Update()
    {
    }

    void AffectCharacteristic()
    {
        if (IsInWater && objectDisplacement > 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, waterHeightPosition, transform.position.z), Time.deltaTime * objectDisplacement);
        }
        if (rigidbody.velocity.magnitude > 0.01f)
        {
            Quaternion rotation = Quaternion.LookRotation(rigidbody.velocity, Vector3.up);
            rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, rotation, Time.deltaTime);
            rigidbody.freezeRotation = false;
        }
    }

    void AffectCharacteristicNew()
    {
        if (isFreeze)
        {
            return;
        }
        if (!IsInWater)
        {
            return;
        }

        // forwardDir is the velocity along the object's facing, so it is negative when moving
        // backwards; speed ignores the vertical component.
        float forwardDir = Vector3.Dot(rigidbody.velocity, transform.forward);
        float speed = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z).magnitude;

        switch (moveCharacteristic)
        {
            case MoveCharacteristic.MoveDown:
                // Time.deltaTime inside FixedUpdate returns the fixed step. For example,
                // forwardDir 0.5 with a 0.02 step removes 0.02 from the upward velocity each step;
                // at or below 0.2 the object rises by 0.02 per step instead.
                if (forwardDir > 0.2f)
                {
                    rigidbody.AddForce(-Vector3.up * Time.deltaTime * Mathf.Clamp01(forwardDir) * 2, ForceMode.VelocityChange);
                }
                else
                {
                    rigidbody.AddForce(Vector3.up * Time.deltaTime * 1, ForceMode.VelocityChange);
                }
                Rotation();
                break;
            case MoveCharacteristic.MoveUp_StopDown:
            case MoveCharacteristic.MoveUp_StopDown_Twisters:
                // Horizontal speed between 0.2 and 1.0 maps linearly to a lift of 0 to 5, and
                // InverseLerp clamps above 1.0. For example, speed 0.6 gives val 0.5 and si(2.5);
                // at or below 0.2 the object sinks with si(-3).
                float maxSpeed = 0.2f;
                float farSpeed = 1.0f;
                if (speed > maxSpeed)
                {
                    float val = Mathf.InverseLerp(maxSpeed, farSpeed, speed);
                    si(Mathf.Lerp(0, 5, val));
                }
                else
                {
                    si(-3);
                }

                Rotation();
                break;
            case MoveCharacteristic.TopWater:
                // The target height is 0.05 below the surface while moving forward faster than
                // 0.2, and 0.05 above it otherwise. The gap is multiplied by 100 and clamped to
                // ±10, so being 0.02 under the target gives si(2).
                float x = ((forwardDir > 0.2f) ? -0.05f : 0.05f) + waterHeightPosition - transform.position.y;
                float amount = Mathf.Clamp(x * 100, -10, 10);
                si(amount);

                // Physics rotation is frozen and StabilizeRotation keeps only the yaw, so the
                // object stays level on the surface while Rotation still turns it toward its
                // travel direction.
                rigidbody.freezeRotation = true;
                Rotation();
                StabilizeRotation();
                break;
            case MoveCharacteristic.MoveDown_150cm:
                // Only while moving faster than 0.2 over depth greater than 1.5 is the object
                // lifted, with speed times 5 clamped to 5..10 (speed 1.4 gives 7, speed 0.5 gives
                // 5). Otherwise it sinks with si(-2.5).
                if (speed > 0.2f && depth > 1.5f)
                {
                    si(Mathf.Clamp(speed * 5, 5, 10));
                }
                else
                {
                    si(-2.5f);
                }
                Rotation();
                break;
            case MoveCharacteristic.MoveDown_100cm:

                // Same as the previous case, but with a depth threshold of 1.
                if (speed > 0.2f && depth > 1f)
                {
                    si(Mathf.Clamp(speed * 5, 5, 10));
                }
                else
                {
                    si(-2.5f);
                }
                Rotation();
                break;
            case MoveCharacteristic.Custom:
                // Gravity is off in water, so this constant upward acceleration is opposed only by
                // drag and other forces.
                rigidbody.AddForce(Vector3.up * objectDisplacement, ForceMode.Acceleration);
                Rotation();
                break;
        }
        // The 0.1 threshold avoids turning toward an almost-zero velocity, whose direction is
        // unstable. The turn eases in by fixedDeltaTime per step instead of snapping.
        void Rotation()
        {
            if (rigidbody.velocity.magnitude > 0.1f)
            {
                Quaternion rotation = Quaternion.LookRotation(rigidbody.velocity, Vector3.up);
                rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, rotation, Time.fixedDeltaTime);
            }
        }
        void StabilizeRotation()
        {
            Quaternion newRot = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
            transform.SetPositionAndRotation(transform.position, newRot);
        }
    }

    /// <summary>
    /// Positive amounts cancel any downward velocity and add an upward impulse of amount times the
    /// fixed step. Negative amounts cancel any upward velocity and add a downward one. For example,
    /// vy -0.4, amount 5 and step 0.02 give a new vy of 0.1, while vy +0.3 with the same amount is
    /// kept and grows to 0.4.
    /// </summary>
    void si(float verticalAmount)
    {
        Vector3 upForce = Vector3.zero;
        Vector3 downForce = Vector3.zero;
        if (rigidbody.velocity.y > 0)
        {
            upForce = new Vector3(0, -rigidbody.velocity.y, 0);
        }
        else
        {
            downForce = new Vector3(0, -rigidbody.velocity.y, 0);
        }
        if (verticalAmount > 0)
        {
            rigidbody.AddForce(downForce + (Vector3.up * Time.fixedDeltaTime * verticalAmount), ForceMode.VelocityChange);
        }
        else
        {
            rigidbody.AddForce(upForce + (Vector3.up * Time.fixedDeltaTime * verticalAmount), ForceMode.VelocityChange);
        }
    }
    /// <summary>
    /// The probe sits 0.15 below the pivot, so the object counts as in water only once that point
    /// is submerged. The two checks react only to a change of state, so the setup runs once per
    /// transition.
    /// </summary>
    void InWaterUpdateHandler()
    {
        //логика нахождение в воде
        bool isInWa = GameWaterSystem.IsPositionUnderWater(transform.position + Vector3.down * 0.15f);
        if (!IsInWater && isInWa)
        {
            IsInWater = true;

            GameWaterSystem.FindWaterLevelAtLocation(transform.position, out float waterLevel);
            // The splash is built before gravity is changed because EnableDisableGravity may zero
            // the velocity, and BuildSplash makes nothing below speed 1.
            BuildSplash(new Vector3(transform.position.x, waterLevel, transform.position.z));

            rigidbody.mass = waterMass;
            if (rigidbody.useGravity)
            {
                EnableDisableGravity(false);
            }
            if (rigidbody.drag != waterDrag)
            {
                SetDragRigidbody(waterDrag);
            }
            if (fFishSystem)
            {
                fFishSystem.AddInwaterObject(this);
            }
        }

        //логика выхода из воды
        if (IsInWater && !isInWa)
        {
            IsInWater = false;

            GameWaterSystem.FindWaterLevelAtLocation(transform.position, out float waterLevel);
            BuildSplash(new Vector3(transform.position.x, waterLevel, transform.position.z));

            rigidbody.mass = outwaterMass;
            // Unlike entry, gravity and drag are reset here unconditionally, and the velocity is
            // zeroed again if resetVelocityEnterToWater is set.
            EnableDisableGravity(true);
            SetDragRigidbody(normalDrag);
            if (fFishSystem)
            {
                fFishSystem.DeleteInwaterObject(this);
            }
        }
    }

    /// <summary>
    /// The velocity reset affects only this object's own rigidbody, while gravity is switched on
    /// every rigidbody found by GetComponentsInChildren, which includes this object's own.
    /// </summary>
    void EnableDisableGravity(bool value)
    {
        if (resetVelocityEnterToWater)
        {
            rigidbody.velocity = Vector3.zero;
        }

        Rigidbody[] rigidbodyList = gameObject.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rigidbodyList.Length; i++)
        {
            rigidbodyList[i].useGravity = value;
        }
    }

    void SetDragRigidbody(float value)
    {
        Rigidbody[] rigidbodyList = gameObject.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rigidbodyList.Length; i++)
        {
            rigidbodyList[i].drag = value;
        }
    }

    /// <summary>
    /// Acceleration mode ignores mass, so the current moves light and heavy objects alike. The
    /// force is applied only when currents are enabled and the object is in water.
    /// </summary>
    public void ForceByWaterCurrent(Vector3 direction, float powerForce)
    {
        if (!useWaterCurrent)
        {
            return;
        }

        if (IsInWater)
        {
            rigidbody.AddForce(direction * powerForce, ForceMode.Acceleration);
        }
    }

    void BuildSplash(Vector3 contactPosition)
    {
        if (!useSplashes)
        {
            return;
        }

        // No splash is made when splashes are off, when speed is below 1, or when the object is
        // rising. When the player holds a rod and splashes are limited to throws, a splash is made
        // only while that rod's bail is open.
        if (rigidbody.velocity.magnitude < 1)
        {
            return;
        }

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod && useSplashesOnlyInThrow && !FScriptsHandler.Instance.m_PlayerMain.currentRod.currentReel.isBailOpen)
        {
            return;
        }

        if (rigidbody.velocity.y > 0)
        {
            return;
        }
        // The splash size grows with vertical speed and object scale. For example, vy -10 at scale
        // 1 gives 0.2 per axis. Volume is taken before the clamp, giving 0.1 here. The clamp
        // limits the vector length to 1, then the size is scaled by 1.5 to 0.3.
        Vector3 splashScale = Vector3.one * (0.02f * Mathf.Abs(rigidbody.velocity.y)) * transform.localScale.x;

        int indexSplashRandom = 0;
        GameObject fx = Instantiate(FScriptsHandler.Instance.waterFishSplash[indexSplashRandom]);
        fx.transform.position = new Vector3(contactPosition.x, contactPosition.y + 0.05f, contactPosition.z);
        fx.GetComponent<AudioSource>().volume = 0.5f * splashScale.x;
        splashScale = Vector3.ClampMagnitude(splashScale, 1);
        fx.transform.localScale = splashScale * 1.5f;
    }
    /// <summary>
    /// Removes the object from the fish system's list so that a destroyed object does not stay
    /// registered there.
    /// </summary>
    void OnDestroy()
    {
        if (fFishSystem)
        {
            fFishSystem.DeleteInwaterObject(this);
        }
    }

    /// <summary>
    /// Unity stores enum fields as integers, so reordering these members changes the behaviour of
    /// objects already configured in the Inspector.
    /// </summary>
    public enum MoveCharacteristic
    {
        Custom,
        MoveUp_StopDown,
        MoveDown_100cm,
        MoveDown_150cm,
        TopWater,
        MoveDown,
        MoveUp_StopDown_Twisters
    }
}
