/*
 * Runs a fish's root Rigidbody each physics step: it tests whether the position is under water,
 * then applies air behaviour (gravity, low drag, free rotation) or water behaviour (no gravity,
 * rising drag, rotation frozen unless the line joint is tense), and caps speed when VelocityLimit
 * is positive. ImportData must run first to cache the body and set mass. Swimming code calls
 * MoveInDirection, and hooking code manages the joint.
 */
using Sirenix.Utilities;
using UnityEngine;
using UFS2.ScriptableObjects;
using System;

namespace UFS2.Gameplay
{
    public class FishPhysics : MonoBehaviour
    {
        public event Action OnEnterWater;
        public event Action OnExitWater;

        private Rigidbody rb;
        private Collider collider;

        private bool _IsInWater;

        private FishData fishData;
        private Transform _TailRag;
        private ConfigurableJoint _Joint;
        private Quaternion _LastRotation;
        private Vector3 _StartTailLocalPosition;
        private float jointTensionSmooth;

        public float VelocityLimit { get; set; } = -1;
        public Rigidbody Rbody => rb != null ? rb : GetComponent<Rigidbody>();
        public Collider Collider => collider != null ? collider : GetComponent<Collider>();
        /// <summary>
        /// Events fire only on a change, so the per-step assignment in FixedUpdate raises one event
        /// per crossing of the surface.
        /// </summary>
        public bool IsInWater { get => _IsInWater; set
            {
                if (_IsInWater == value)
                    return;

                _IsInWater = value;
                if (_IsInWater) { OnEnterWater?.Invoke(); }
                else { OnExitWater?.Invoke(); }
            } }

        /// <summary>
        /// Each read moves jointTensionSmooth at 4 per second toward +1 when joint force exceeds
        /// 20, and toward -1 otherwise. At a 0.02 s step that is 0.08 per read, so 13 reads of
        /// steady force are needed before it turns true.
        /// </summary>
        public bool IsJointTension
        {
            get
            {
                var t = -1f;

                if (_Joint)
                {
                    var tensionThreshold = 20f;
                    if (_Joint.currentForce.magnitude > tensionThreshold)
                    {
                        t = 1f;
                    }
                }

                jointTensionSmooth = Mathf.MoveTowards(jointTensionSmooth, t, Time.fixedDeltaTime * 4f);

                return jointTensionSmooth > 0;
            }
        }

        void Start()
        {
            collider = GetComponent<Collider>();
            rb = GetComponent<Rigidbody>();
            _TailRag = transform.GetChild(0).Find("TailRag");
            _LastRotation = transform.rotation;
            _StartTailLocalPosition = _TailRag.localPosition;
        }

        private void FixedUpdate()
        {
            IsInWater = GameWaterSystem.IsPositionUnderWater(transform.position);

            GravityUpdate();
            RotationUpdate();
            ClampSpeed();
        }
        private void GravityUpdate()
        {
            if (!IsInWater)
            {
                // Built-in gravity is also switched on below, so out of water the fish falls at
                // about twice normal gravity, e.g. 9.81 + 9.81 = 19.62 m/s².
                var gravityScale = Mathf.Abs(Physics.gravity.y);

                rb.AddForce(Vector3.down * gravityScale, ForceMode.Acceleration);
                rb.useGravity = true;
                rb.drag = Mathf.MoveTowards(rb.drag, 0.5f, Time.fixedDeltaTime * 10f);
            }
            else
            {
                rb.useGravity = false;
                // Drag rises by 1 per second, so starting from ImportData's 0.25 it takes 2.75 s
                // in water to reach 3.0.
                rb.drag = Mathf.MoveTowards(rb.drag, 3.0f, Time.fixedDeltaTime);
            }
        }
        private void RotationUpdate()
        {
            if (!IsInWater)
            {
                rb.freezeRotation = false;
                rb.angularDrag = 1.0f;
            }
            else
            {
                // In water, physics may rotate the fish only while the smoothed tension is
                // positive; MoveRotation still steers it either way.
                rb.freezeRotation = !IsJointTension;
                rb.angularDrag = 1.0f;
            }
        }
        private void ClampSpeed()
        {
            if (VelocityLimit > 0)
                rb.velocity = Vector3.ClampMagnitude(rb.velocity, VelocityLimit);
        }
        public void ImportData(FishData data, float weight)
        {
            fishData = data;
            rb = GetComponent<Rigidbody>();
            GetComponentsInChildren<Rigidbody>().ForEach(x => { x.isKinematic = false; x.useGravity = false; });
            rb.drag = 0.25f;
            rb.mass = weight;
        }
        public void AttachFishToBody(Rigidbody rbAttachment, Vector3 jointAnchor)
        {
            // Each call adds another joint, and only the newest one is tracked in _Joint.
            _Joint = gameObject.AddComponent<ConfigurableJoint>();
            _Joint.connectedBody = rbAttachment;
            _Joint.autoConfigureConnectedAnchor = false;
            _Joint.connectedAnchor = Vector3.zero;
            _Joint.anchor = jointAnchor;
            _Joint.axis = Vector3.zero;
            _Joint.swapBodies = false;
            _Joint.xMotion = ConfigurableJointMotion.Limited;
            _Joint.yMotion = ConfigurableJointMotion.Limited;
            _Joint.zMotion = ConfigurableJointMotion.Limited;
            _Joint.enableCollision = true;
        }
        public void RemoveJoint()
        {
            if (_Joint == null)
                return;

            // Destruction happens at the end of the frame; after that _Joint compares equal to
            // null, so tension reads as absent.
            Destroy(_Joint);
        }
        public void SetJointDistance(float distance)
        {
            var softJointLimit = new SoftJointLimit();
            softJointLimit.contactDistance = distance;
            _Joint.linearLimit = softJointLimit;
        }
        public void GravityScaleDown(float scale = 0.9f)
        {
            rb.velocity = rb.velocity * scale;
        }
        private void MoveTail(Vector3 direction, Quaternion targetRotation, float delta, float force = 15f)
        {
            var angle = Quaternion.Angle(_LastRotation, targetRotation);
            Vector3 cross = Vector3.Cross(transform.forward, direction);

            // Sway grows with the gap between the target and the lagging _LastRotation: 15 degrees
            // gives 0.5, placed on the side picked by the sign of cross.y.
            var localForceMultiplier = angle / 30f;
            Vector3 tailLocalPosition = _TailRag.localPosition;
            {
                tailLocalPosition.x = cross.y < 0 ? -localForceMultiplier : localForceMultiplier;
            }
            _TailRag.localPosition = tailLocalPosition;
            // The lagging rotation catches up by delta*force per call, e.g. 0.02 * 30 = 0.6.
            _LastRotation = Quaternion.Lerp(_LastRotation, targetRotation, delta * force);
        }
        public void ResetTail()
        {
            if (_TailRag == null)
            {
                Debug.LogError("Fish don't have tail rag please add component " + gameObject.name);
                return;
            }
            _TailRag.localPosition = _StartTailLocalPosition;
        }

        public void MoveInDirection(Vector3 direction, float moveSpeed, float rotationSpeed, float delta, ForceMode forceMode = ForceMode.Acceleration)
        {
            // Forward bends at most 15 degrees toward direction and keeps unit length, so the push
            // magnitude is moveSpeed.
            var directionWithSpeed = Vector3.RotateTowards(transform.forward, direction, 15 * Mathf.Deg2Rad, 0) * moveSpeed;
            rb.AddForce(directionWithSpeed, forceMode);

            var targetRotation = Quaternion.LookRotation(direction, Vector3.up);
            rb.MoveRotation(Quaternion.Lerp(rb.rotation, targetRotation, Time.deltaTime * rotationSpeed));

            MoveTail(direction, targetRotation, delta, 30);
        }
    }
}
