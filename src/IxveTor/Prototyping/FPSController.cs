/*
 * A first-person controller. Each frame it reads the movement and mouse axes and moves the
 * attached CharacterController, carrying vertical speed over between frames and adding gravity.
 * The mouse turns the body left and right and tilts the main camera up and down, then jump and
 * crouch input is handled. Update calls MovePlayer before Jump, so a jump sets a vertical speed
 * that the next frame's move applies.
 */
using UnityEngine;

namespace IxveTor.Prototyping
{
    [RequireComponent(typeof(CharacterController))]
    public class FPSController : MonoBehaviour
    {
        public float movementSpeed = 5f;
        public float mouseSensitivity = 2f;
        public float jumpForce = 7f;
        public float crouchHeight = 0.5f;
        public float standHeight = 2f;
        public float crouchSpeed = 2f;

        private CharacterController characterController;
        private Vector3 moveDirection;
        private bool isCrouching;
        private Camera playerCamera;
        private float originalCameraHeight;

        private void Start()
        {
            characterController = GetComponent<CharacterController>();
            // A camera tagged MainCamera must exist by Start, because its local height is stored
            // here as the standing eye height that Crouch restores.
            playerCamera = Camera.main;
            originalCameraHeight = playerCamera.transform.localPosition.y;

            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        private void Update()
        {
            MovePlayer();
            LookAround();
            Jump();
            Crouch();
        }

        private void MovePlayer()
        {
            float moveX = Input.GetAxis("Horizontal");
            float moveZ = Input.GetAxis("Vertical");

            Vector3 forwardMovement = transform.forward * moveZ;
            Vector3 sideMovement = transform.right * moveX;

            // Normalizing keeps diagonal input from being faster. With both axes at 1, speed is 5
            // rather than about 7.07. The vertical speed carries over from the last frame, so a fall speeds up
            // until the ground stops it.
            moveDirection = (forwardMovement + sideMovement).normalized * movementSpeed + Vector3.up * moveDirection.y;

            if (!characterController.isGrounded)
            {
                // Airborne frames add gravity scaled by frame time. With gravity at -9.81 and a
                // frame of 0.02 s, vertical speed drops by about 0.196 each frame.
                moveDirection.y += Physics.gravity.y * Time.deltaTime;
            }
            else if (moveDirection.y < 0f)
            {
                // Only a downward speed is zeroed on the ground. An upward jump speed set the
                // frame before is kept, so the jump can leave the ground.
                moveDirection.y = 0f;
            }

            characterController.Move(moveDirection * Time.deltaTime);
        }

        private void LookAround()
        {
            float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
            float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

            // Yaw turns the whole body, so movement follows it. Pitch turns only the camera, about
            // its local left axis, so positive mouse Y tilts the view up.
            transform.Rotate(Vector3.up * mouseX);
            playerCamera.transform.Rotate(Vector3.left * mouseY);
        }

        private void Jump()
        {
            if (characterController.isGrounded && Input.GetButtonDown("Jump"))
            {
                moveDirection.y = jumpForce;
            }
        }

        private void Crouch()
        {
            if (Input.GetButtonDown("Crouch"))
            {
                // Each press flips the state. Only the collider height changes, not its center.
                // The camera is placed crouchSpeed units below its stored height, so a stored
                // height of 1.6 with the default of 2 gives -0.4.
                isCrouching = !isCrouching;

                if (isCrouching)
                {
                    characterController.height = crouchHeight;
                    playerCamera.transform.localPosition = new Vector3(playerCamera.transform.localPosition.x, originalCameraHeight - crouchSpeed, playerCamera.transform.localPosition.z);
                }
                else
                {
                    characterController.height = standHeight;
                    playerCamera.transform.localPosition = new Vector3(playerCamera.transform.localPosition.x, originalCameraHeight, playerCamera.transform.localPosition.z);
                }
            }
        }
    }
}
