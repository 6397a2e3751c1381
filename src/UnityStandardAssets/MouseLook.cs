// The game's copy of the first-person mouse look: turns the body by yaw and the camera by pitch from
// the player's camera axes, within the pitch limits, and locks the cursor.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        public bool invertMouseX;
        public bool invertMouseY;
        public float MinimumX = -90f;
        public float MaximumX = 90f;
        public bool lockCursor = true;

        /// <summary>
        /// The player's hand setup (0 left, 1 right), set every frame from the profile.
        /// </summary>
        [HideInInspector] public int ControllerHandMode = 1;

        /// <summary>
        /// The yaw turned in the last LookRotation, in degrees.
        /// </summary>
        [HideInInspector] public float RotYvalue;

        private float pitch;

        /// <summary>
        /// Takes the camera's current pitch as the starting point, so looking carries on from it.
        /// </summary>
        public void Init(Transform character, Transform camera)
        {
            pitch = Mathf.DeltaAngle(0f, camera.localEulerAngles.x);
        }

        public void LookRotation(Transform character, Transform camera)
        {
            Rewired.Player input = GameManager.Instance.player;
            float yRot = (input.GetAxis("cameraHorizontal") + input.GetAxis("cameraHorizontalGamepad")) * XSensitivity;
            float xRot = (input.GetAxis("cameraVertical") + input.GetAxis("cameraVerticalGamepad")) * YSensitivity;
            if (invertMouseX) yRot = -yRot;
            if (invertMouseY) xRot = -xRot;

            RotYvalue = yRot;
            character.localRotation *= Quaternion.Euler(0f, yRot, 0f);
            // Positive pitch looks down, so looking up lowers it.
            pitch = Mathf.Clamp(pitch - xRot, MinimumX, MaximumX);
            camera.localRotation = Quaternion.Euler(pitch, 0f, 0f);

            UpdateCursorLock();
        }

        public void SetCursorLock(bool value)
        {
            lockCursor = value;
            if (!lockCursor)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }

        public void UpdateCursorLock()
        {
            if (lockCursor)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }
}
