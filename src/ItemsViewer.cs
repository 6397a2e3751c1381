/*
 * Shows a rotatable preview of one item. Other code puts a prefab in assignItemView, and the next
 * Update replaces the shown copy with it under itemContainer. AutoRotateEnv then spins the
 * environment box, or applies the user's drag or stick input, and moves the box along local Z for
 * zoom. Pressing B destroys the viewer directly. The gamepad jump button goes through Exit, which
 * also clears GameManager's viewer reference but does nothing while the FishPedia scene is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsViewer : MonoBehaviour
{
    public GameObject viewItemCamera;
    public Camera viewCamera;
    public Transform envBoxContainer;
    public Transform itemContainer;
    public GameObject assignItemView;
    private GameObject currentItemView;
    public Text nameText;
    public Image logoBrand;
    private float currentFieldOfView;
    public float rotationSensitivity = 1f;

    void Start()
    {

    }

    /// <summary>
    /// Works as a rotation speed, not a position. Input adds to it, it is applied every frame and
    /// it decays toward zero at 5 units per second once input stops.
    /// </summary>
    private Vector2 cursorPositionToRotate = Vector2.zero;
    /// <summary>
    /// Stays true after the first input until the reset button, so the idle spin does not come back
    /// on its own.
    /// </summary>
    private bool isUserRotation;

    void Update()
    {
        // A new assignment destroys the previous copy first, so only one preview exists. Clearing
        // the field makes each assignment take effect once.
        if (assignItemView)
        {
            if (currentItemView)
            {
                Destroy(currentItemView);
                currentItemView = null;
            }

            currentItemView = Instantiate(assignItemView, itemContainer);
            currentItemView.transform.localPosition = Vector3.zero;
            currentItemView.transform.localEulerAngles = Vector3.zero;

            assignItemView = null;
        }

        if (GameManager.Instance.player.GetButtonDown("B"))
        {
            // B destroys the object without going through Exit, so the FishPedia check and the
            // viewer reference reset are skipped.
            Destroy(gameObject);
        }

        AutoRotateEnv();
    }

    void AutoRotateEnv()
    {
        if (!currentItemView) return;

        // The y part turns the environment around Y and the x part tilts the item around X. Both
        // are applied again each frame.
        if (isUserRotation)
        {
            envBoxContainer.Rotate(new Vector3(0, -cursorPositionToRotate.y, 0));
            itemContainer.Rotate(new Vector3(-cursorPositionToRotate.x, 0, 0));
        }
        else
        {
            // Idle spin of 0.5 degrees per frame, so it depends on frame rate.
            envBoxContainer.Rotate(new Vector3(0, 0.5f, 0));
        }

        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            if (GameManager.Instance.player.GetAxis("cameraVerticalGamepad") != 0 || GameManager.Instance.player.GetAxis("cameraHorizontalGamepad") != 0)
            {
                isUserRotation = true;
                // Stick input is scaled by unscaled delta time, so it still works when
                // Time.timeScale is zero. Mouse input below is scaled by rotationSensitivity
                // instead.
                cursorPositionToRotate += new Vector2(GameManager.Instance.player.GetAxis("cameraVerticalGamepad") * Time.unscaledDeltaTime, GameManager.Instance.player.GetAxis("cameraHorizontalGamepad") * Time.unscaledDeltaTime);
            }
            else
            {
                cursorPositionToRotate = Vector2.MoveTowards(cursorPositionToRotate, Vector2.zero, Time.unscaledDeltaTime * 5f);
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                isUserRotation = true;
                cursorPositionToRotate += new Vector2(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y"), UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X")) * rotationSensitivity;
            }
            else
            {
                cursorPositionToRotate = Vector2.MoveTowards(cursorPositionToRotate, Vector2.zero, Time.unscaledDeltaTime * 5f);
            }
        }

        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            if (GameManager.Instance.player.GetButtonDown("MouseClick"))
            {
                // Reset puts the zoom back to 0 and stops user rotation, so the idle spin resumes.
                envBoxContainer.localPosition = new Vector3(0, .22f, 0);
                currentFieldOfView = 0;
                cursorPositionToRotate = Vector2.zero;

                isUserRotation = false;
            }

            if (GameManager.Instance.player.GetButtonDown("jumping"))
            {
                Exit();
            }
        }
        else
        {
            if (Input.GetMouseButton(1))
            {
                envBoxContainer.localPosition = new Vector3(0, .22f, 0);
                currentFieldOfView = 0;
                cursorPositionToRotate = Vector2.zero;

                isUserRotation = false;
            }
        }

        if (GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            // currentFieldOfView is really the box's local Z offset, kept within -1 to 5. A scroll
            // of 1 at 0.02 s per frame moves it by -0.1.
            currentFieldOfView -= GameManager.Instance.player.GetAxis("CameraVerticalGamepadUI") * Time.unscaledDeltaTime;
            currentFieldOfView = Mathf.Clamp(currentFieldOfView, -1, 5);
        }
        else
        {
            if (Input.mouseScrollDelta.y != 0)
            {
                currentFieldOfView -= Input.mouseScrollDelta.y * (Time.unscaledDeltaTime * 5f);
                currentFieldOfView = Mathf.Clamp(currentFieldOfView, -1, 5);
            }
        }

        // Written every frame, so this line fixes the final box position, including after a reset.
        envBoxContainer.localPosition = new Vector3(0, .22f, currentFieldOfView);
    }

    public void Exit()
    {
        // While FishPedia is the loaded additive scene, Exit ignores the request and the viewer
        // stays open.
        if (GameManager.Instance.addectiveSceneLoaded == "FishPedia") return;
        GameManager.Instance.PlayOnClickSound();
        Debug.Log("Viewer exit");

        GameManager.Instance.currentItemsViewer = null;
        Destroy(this.gameObject);
    }
}
