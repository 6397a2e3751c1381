// The game's copy of the first-person controller: moves the player's CharacterController from the
// input that FPlayer hands it each frame, with walking, running, jumping and gravity.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [RequireComponent(typeof(CharacterController))]
    public class FirstPersonController : MonoBehaviour
    {
        public float m_WalkSpeed = 5f;
        public float m_RunSpeed = 10f;
        [SerializeField] private float m_JumpSpeed = 10f;
        [SerializeField] private float m_StickToGroundForce = 10f;
        [SerializeField] private float m_GravityMultiplier = 2f;
        public MouseLook m_MouseLook = new MouseLook();

        public static event Action<Transform> OnJumpGlobal;
        public static event Action<Transform> OnLandingGlobal;

        /// <summary>
        /// The camera pivot that MouseLook pitches.
        /// </summary>
        [HideInInspector] public Transform cameraTransform;

        // Input, set by FPlayer every frame.
        [HideInInspector] public float horizontal;
        [HideInInspector] public float vertical;
        [HideInInspector] public bool isJumping;
        [HideInInspector] public bool isRuning;

        /// <summary>
        /// frezzePosition stops walking and jumping, frezzeRotation stops looking. notMove keeps the
        /// walk direction in m_MoveDir without moving the controller (a boat moves its rider).
        /// </summary>
        [HideInInspector] public bool frezzePosition;
        [HideInInspector] public bool frezzeRotation;
        [HideInInspector] public bool notMove;

        /// <summary>
        /// True while the feet are under the water surface.
        /// </summary>
        [HideInInspector] public bool isWater;

        /// <summary>
        /// The last grounded position on dry land. Code that moves the player sets it too.
        /// </summary>
        [HideInInspector] public Vector3 lastValidPosition;

        [HideInInspector] public CharacterController m_CharacterController;
        [HideInInspector] public Vector2 m_Input;
        [HideInInspector] public Vector3 m_MoveDir;

        private bool m_Jump;
        private bool m_Jumping;
        private bool m_PreviouslyGrounded;

        private void Awake()
        {
            m_CharacterController = GetComponent<CharacterController>();
            lastValidPosition = transform.position;
        }

        private void Update()
        {
            if (!frezzeRotation && cameraTransform)
            {
                m_MouseLook.LookRotation(transform, cameraTransform);
            }

            if (!m_Jump)
            {
                m_Jump = isJumping;
            }

            bool grounded = m_CharacterController.isGrounded;
            if (!m_PreviouslyGrounded && grounded)
            {
                OnLandingGlobal?.Invoke(transform);
                m_MoveDir.y = 0f;
                m_Jumping = false;
            }
            if (!grounded && !m_Jumping && m_PreviouslyGrounded)
            {
                m_MoveDir.y = 0f;
            }
            m_PreviouslyGrounded = grounded;
        }

        private void FixedUpdate()
        {
            isWater = GameWaterSystem.FindWaterLevelAtLocation(transform.position, out float waterLevel)
                && waterLevel > transform.position.y - m_CharacterController.height * 0.5f;

            if (frezzePosition)
            {
                m_Input = Vector2.zero;
                m_MoveDir = Vector3.zero;
                m_Jump = false;
                return;
            }

            // Input above 1 (a diagonal, or InputManager's scaled axes) is cut back to length 1.
            m_Input = new Vector2(horizontal, vertical);
            if (m_Input.sqrMagnitude > 1f)
            {
                m_Input.Normalize();
            }

            float speed = isRuning ? m_RunSpeed : m_WalkSpeed;
            Vector3 desiredMove = transform.forward * m_Input.y + transform.right * m_Input.x;
            m_MoveDir.x = desiredMove.x * speed;
            m_MoveDir.z = desiredMove.z * speed;

            if (m_CharacterController.isGrounded)
            {
                m_MoveDir.y = -m_StickToGroundForce;
                if (m_Jump)
                {
                    m_MoveDir.y = m_JumpSpeed;
                    m_Jumping = true;
                    OnJumpGlobal?.Invoke(transform);
                }
                if (!isWater)
                {
                    lastValidPosition = transform.position;
                }
            }
            else
            {
                m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
            }
            m_Jump = false;

            if (notMove || !m_CharacterController.enabled)
            {
                return;
            }
            m_CharacterController.Move(m_MoveDir * Time.fixedDeltaTime);
        }

        /// <summary>
        /// Gives back walking and looking, and looking carries on from where the camera now points.
        /// </summary>
        public void UnFrezzeLook()
        {
            frezzePosition = false;
            frezzeRotation = false;
            if (cameraTransform)
            {
                m_MouseLook.Init(transform, cameraTransform);
            }
        }
    }
}
