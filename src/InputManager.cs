/*
 * Turns Rewired player 0's actions into public static flags and a movement vector that other
 * gameplay code reads each frame, and lets a gamepad drive the Windows system cursor through
 * user32 calls. Start merges newer mouse and keyboard map entries into the saved maps, saves and
 * reloads user data, then hooks controller events so a popup shows on gamepad connect or
 * disconnect. Update is a chain of gates (disabled input, debug panel or additive scene, message
 * view, blocked player, chat, tutorial, missing FScriptsHandler, level popup); each early return
 * leaves every static flag it has not yet reached at its previous value. Held flags go through
 * UpdateButtonState, and one-frame flags come straight from GetButtonDown. When a tutorial is
 * running without dev mode, TutorialKeys replaces the normal fishing block with a per-lesson
 * subset of actions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UFS2.Gameplay;
using UnityEngine.SceneManagement;
using Rewired;

public class InputManager : Singleton<InputManager>
{
    /// <summary>
    /// Prefab instantiated by ShowGamePadPopUp; it needs a GamepadPopup component, because the
    /// GetComponent result is used without a null check.
    /// </summary>
    [SerializeField]
    private GameObject gamepadPopup = null;
    float MouseX = Screen.width / 2;
    float MouseY = Screen.height / 2;

    /// <summary>
    /// Takes absolute desktop coordinates, which is why callers add the window offset held in
    /// deltaMouseX and deltaMouseY.
    /// </summary>
    [DllImport("user32.dll")]
    static extern bool SetCursorPos(int X, int Y);

    /// <summary>
    /// Called with zero dx and dy, so the synthesized event acts at wherever the system cursor
    /// currently is.
    /// </summary>
    [DllImport("user32.dll")]
    static extern void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

    /// <summary>
    /// Writes desktop coordinates into POINT; recheckMouseDeltaPosition compares them with Unity's
    /// window-relative mouse position.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool GetCursorPos(out POINT lpPoint);

    public List<Keys> keysbind;
    /// <summary>
    /// Serializable so Unity can store the keysbind entries; each one pairs a description key with
    /// a current and a default KeyCode.
    /// </summary>
    [System.Serializable]
    public class Keys
    {
        public string DesciptionLangKey;
        public KeyCode key;
        public KeyCode defaultkey;
    }
    /// <summary>
    /// Default keys named like the Rewired actions polled in Update. Several keys are shared: V is
    /// used by side switch and eagle eye, and Mouse1 by targeting, near cast, catch, pull-up and
    /// cancel support.
    /// </summary>
    KeyCode moveForward = KeyCode.W;
    KeyCode moveBackward = KeyCode.S;
    KeyCode moveLeft = KeyCode.A;
    KeyCode moveRight = KeyCode.D;
    KeyCode jumping = KeyCode.Space;
    KeyCode exitKey = KeyCode.Escape;
    KeyCode equipmentScene = KeyCode.I;
    KeyCode shopScene = KeyCode.F3;
    KeyCode mapScene = KeyCode.M;
    KeyCode settingsScene = KeyCode.F2;
    KeyCode helpPanel = KeyCode.F1;
    KeyCode quickHelpKey = KeyCode.Tab;
    KeyCode runKey = KeyCode.LeftShift;
    KeyCode cameraTypeViewKey = KeyCode.C;
    KeyCode cameraThirdPersonChangeSide = KeyCode.V;
    KeyCode cameraThirdPersonChangeZoomUp = KeyCode.KeypadPlus;
    KeyCode cameraThirdPersonChangeZoomDown = KeyCode.KeypadMinus;
    KeyCode showGUIKey = KeyCode.G;
    KeyCode freeCameraKey = KeyCode.F6;
    KeyCode eagleEye = KeyCode.V;
    KeyCode underwaterCameraKey = KeyCode.U;
    KeyCode underwaterMiniCameraKey = KeyCode.Y;
    KeyCode underwaterZoomUpCameraKey = KeyCode.UpArrow;
    KeyCode underwaterZoomDownCameraKey = KeyCode.DownArrow;
    KeyCode underwaterZoomFloat = KeyCode.Z;
    KeyCode showSlot0 = KeyCode.Alpha1;
    KeyCode showSlot1 = KeyCode.Alpha2;
    KeyCode showSlot2 = KeyCode.Alpha3;
    KeyCode showSlot3 = KeyCode.Alpha4;
    KeyCode showSlot4 = KeyCode.Alpha5;
    KeyCode TargetingCastButton = KeyCode.Mouse1;
    KeyCode NearCastButton = KeyCode.Mouse1;
    KeyCode FarCastButton = KeyCode.Mouse0;
    KeyCode catchButton = KeyCode.Mouse1;
    KeyCode rodPullUpButton = KeyCode.Mouse1;
    KeyCode resetCast = KeyCode.Q;
    KeyCode fingerBlockLineButton = KeyCode.Mouse0;
    KeyCode UnlockLockReelButton = KeyCode.Mouse2;
    KeyCode reelSpeedUp = KeyCode.PageUp;
    KeyCode reelSpeedDown = KeyCode.PageDown;
    KeyCode reelDragUp = KeyCode.Equals;
    KeyCode reelDragDown = KeyCode.Minus;
    KeyCode reelDragUpKeyPad = KeyCode.KeypadPlus;
    KeyCode reelDragDownKeyPad = KeyCode.KeypadMinus;
    KeyCode reelSpeedMax = KeyCode.LeftControl;
    KeyCode getUpRod = KeyCode.E;
    KeyCode headFlashLight = KeyCode.F;
    KeyCode dropGetSupportButton = KeyCode.Mouse0;
    KeyCode cancelSupportButton = KeyCode.Mouse1;
    KeyCode floatDeepthUp = KeyCode.RightBracket;
    KeyCode floatDeepthDown = KeyCode.LeftBracket;

    [Tooltip("Rewired Input Manager's player used for handling player's input")]
    private Player player;
    /// <summary>
    /// Set by the focus and pause callbacks. It gates only the gamepad cursor block in Update.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Desktop position of the window's top-left corner, computed by recheckMouseDeltaPosition. It
    /// is added to MouseX and MouseY before every SetCursorPos.
    /// </summary>
    private float deltaMouseX, deltaMouseY;
    /// <summary>
    /// slowDownReeling grows by Time.deltaTime * 100 per frame. At 60 fps that is about 1.67 per
    /// frame, so a held reel button fires a speed pulse every other frame.
    /// </summary>
    private const float GamepadReelingSensitivity = 100;
    /// <summary>
    /// slowDownFloat grows by about 0.167 per frame at 60 fps, so it reaches minReelingSpeed after
    /// six frames and fires on the seventh.
    /// </summary>
    private const float GamepadDepthFloatSensitivity = 10;
    /// <summary>
    /// Both reel directions share this counter. When both are held, the up check fires and resets
    /// it first, so the down check can fire in the same frame only after it has refilled.
    /// </summary>
    private float slowDownReeling = 0f;
    private float slowDownFloat = 0f;
    private const float minReelingSpeed = 1f;

    /// <summary>
    /// Latches that stay true from the press frame to the release frame. They drive the reel-speed
    /// pulses, the LT float-depth pulses and, while RB is held, isReelSpeedMax.
    /// </summary>
    private bool reelUpClicked = false;
    private bool reelDownClicked = false;
    /// <summary>
    /// Same action as isReelSpeedMax, tracked separately so the RB override on isReelSpeedMax
    /// cannot hide whether the button is physically held.
    /// </summary>
    private bool isreelSpeedMaxHold = false;
    /// <summary>
    /// When false, Update returns at once, so every static flag and movementAxis keep their last
    /// values.
    /// </summary>
    public bool IsInputEnabled = true;
    #region Key Mapping Fields

    /// <summary>
    /// Static so other scripts can read them without the instance. Values taken from GetButtonDown
    /// are true only on the press frame, while those fed through UpdateButtonState stay true while
    /// the button is held.
    /// </summary>
    public static bool isQClicked = false;
    // Camera Keys
    public static bool isCameraChange = false; // camera first person or thrid person
    public static bool isCameraChangeViewSide = false; // change side in thrid person camera
    public static bool isCameraChangeZoomUp = false; // third camera zoom up
    public static bool isCameraChangeZoomDown = false; // third camera zoom down
    public static bool isFreeCamera = false;
    public static bool isUnderwaterCamera = false;
    public static bool isUnderwaterCameraZoomUp = false; // underwater camera zoom up
    public static bool isUnderwaterCameraZoomDown = false; // underwater camera zoom down
    public static bool isUnderwaterCameraFloatZoom = false; // underwater camera auto floating zoom

    // Movement Keys
    public static Vector2 movementAxis = new Vector2();
    public static bool isJumping = false;

    /// <summary>
    /// Held state of the gamepad left trigger. With a Float rod it switches the reel buttons to
    /// float depth.
    /// </summary>
    public static bool LT = false; // left trigger for gamepad
    /// <summary>
    /// Held state of the right button. While set, the reel-up latch feeds isReelSpeedMax and the
    /// reel-speed pulses are skipped.
    /// </summary>
    public static bool RB = false; // right button for gamepad

    // UI
    public static bool showUI = true;
    // Equpment Scene
    public static int floatDistanceScale = 5;

    // fishing scene (camera)
    public static bool underwaterCameraMini = false;
    public static bool isHeadFlashLight = false;

    // fishing scene (GUI)
    public static bool quickHelp = false;

    // fishing scene (camera)
    public static bool isEagleEye = false;

    // first person and third person
    public static bool isRunning = false; // run (hold button)

    // fishing scene
    public static bool isReelReeling = false; // reel reeling (hold button
    public static bool isReelSpeedUp = false;
    public static bool isReelSpeedDown = false;
    public static bool isReelSpeedMax = false;
    public static bool isReelDragUp = false;
    public static bool isReelDragDown = false;
    public static bool isCatch = false;
    public static bool isCastTargeting = false;
    public static bool isCastNear = false;
    public static bool isCastFar = false;
    public static bool isPullUpRod = false;
    public static bool isGetUpRod = false;
    public static bool isCastReset = false;
    public static bool isDeepthFloatUp = false;
    public static bool isDeepthFloatDown = false;
    public static bool isBlockLineFinger = false;
    public static bool isReelUnlockLock = false;

    // earth
    public static bool isShowSlot0 = false;
    public static bool isShowSlot1 = false;
    public static bool isShowSlot2 = false;
    public static bool isShowSlot3 = false;
    public static bool isShowSlot4 = false;

    // support
    public static bool dropGetSupport = false;
    public static bool cancelSupport = false;
    #region boatKeys
    /// <summary>
    /// One-frame boat flags. They are the last values Update writes, so any earlier return leaves
    /// them unchanged.
    /// </summary>
    public static bool isEnterLeaveBoat = false;
    public static bool isStartStopSteringBoat = false;
    public static bool isRestartPositionBoat = false;
    #endregion
    // scenes loading
    public static bool isOpenEquipmentScene = false;
    public static bool isOpenShopScene = false;
    public static bool isOpenLocationMapScene = false;
    public static bool isOpenSettingsScene = false;
    public static bool isOpenHelpPanel = false;
    // Scenes loading by menu
    public static bool isOpenEquipmentSceneByMenu = false;
    public static bool isOpenShopSceneByMenu = false;
    public static bool isOpenLocationMapSceneByMenu = false;
    public static bool isOpenSettingsSceneByMenu = false;
    public static bool isOpenHelpPanelByMenu = false;
    // Special keys
    public static bool isExit = false;
    public static bool isExitByMenu = false;
    public static bool isBPressed = false;
    #endregion

    /// <summary>
    /// The single popup instance. ShowGamePadPopUp destroys it before creating the next one, so
    /// popups never stack.
    /// </summary>
    private GameObject currentGamepadPopup = null;

    /// <summary>
    /// Each call adds another handler pair to the Rewired events; Start calls it once. A joystick
    /// that is already assigned raises no connect event, so the popup for it is shown here
    /// directly.
    /// </summary>
    public void StartControllerPopUpWork()
    {
        // Subscribes to controller connection and disconnection
        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
        if (player.controllers.Joysticks.Count > 0)
        {
            Joystick mainJoystick = player.controllers.Joysticks[0];
            string message = "Gamepad connected!";
            ShowGamePadPopUp(message);
        }
    }
    /// <summary>
    /// Only joystick changes produce a popup; keyboard and mouse status changes return early.
    /// </summary>
    private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        if (args.controllerType != ControllerType.Joystick)
        {
            return;
        }

        string message = "Gamepad disconnected!";
        ShowGamePadPopUp(message);
    }

    private void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        if (args.controllerType != ControllerType.Joystick)
        {
            return;
        }
        string message = "Gamepad connected!";
        ShowGamePadPopUp(message);
    }
    /// <summary>
    /// Parents the popup to the MainGameScene object when one exists, otherwise to the
    /// FScriptsHandler canvas. If neither is found, the parent is null and Instantiate places the
    /// popup at the scene root.
    /// </summary>
    private void ShowGamePadPopUp(string message)
    {
        DestroyImmediate(currentGamepadPopup);
        Transform canvasParent = FindObjectOfType<MainGameScene>() == null ? FScriptsHandler.Instance?.m_Canvas?.transform : FindObjectOfType<MainGameScene>()?.transform;
        currentGamepadPopup = Instantiate(gamepadPopup, canvasParent);
        currentGamepadPopup.GetComponent<GamepadPopup>().ShowGamepadPopup(message);
    }
    /// <summary>
    /// Order matters: the maps are merged, then given to the player, saved, and only then reloaded.
    /// The popup hooks are attached last, once player is set.
    /// </summary>
    void Start()
    {
        player = ReInput.players.GetPlayer(0);
        MouseMap savedMouseMap = ReInput.mapping.GetMouseMapInstance(0, 0);
        MouseMap savedMouseMapUI = ReInput.mapping.GetMouseMapInstanceSavedOrDefault(0, 0, 0);
        KeyboardMap savedKeyboardMap = ReInput.mapping.GetKeyboardMapInstance(0, 0);
        KeyboardMap savedKeyboardMapUI = ReInput.mapping.GetKeyboardMapInstanceSavedOrDefault(0, 0, 0);

        // MOUSEMAP
        int count = savedMouseMap.ButtonMaps.Count - savedMouseMapUI.ButtonMaps.Count;
        for (int i = 0; i < count; i++)
        {
            Debug.Log("Added new map: " + savedMouseMap.ButtonMaps[(savedMouseMap.ButtonMaps.Count - 1) - i].actionDescriptiveName);
            savedMouseMapUI.ButtonMaps.Add(savedMouseMap.ButtonMaps[(savedMouseMap.ButtonMaps.Count - 1) - i]);
        }

        // KEYBOARDMAP
        count = savedKeyboardMap.ButtonMaps.Count - savedKeyboardMapUI.ButtonMaps.Count;
        for (int i = 0; i < count; i++)
        {
            Debug.Log("Added new map: " + savedKeyboardMap.ButtonMaps[(savedKeyboardMap.ButtonMaps.Count - 1) - i].actionDescriptiveName);
            savedKeyboardMapUI.ButtonMaps.Add(savedKeyboardMap.ButtonMaps[(savedKeyboardMap.ButtonMaps.Count - 1) - i]);
        }

        // AXIS
        count = savedMouseMap.AxisMaps.Count - savedMouseMapUI.AxisMaps.Count;
        for (int i = 0; i < count; i++)
        {
            Debug.Log("New action added: " + savedMouseMap.AxisMaps[(savedMouseMap.AxisMaps.Count - 1) - i].actionDescriptiveName);
            savedMouseMapUI.AxisMaps.Add(savedMouseMap.AxisMaps[(savedMouseMap.AxisMaps.Count - 1) - i]);
        }
        // Gives the player the merged maps. The Save calls that follow persist them together with
        // the player data before Load reads them back.
        player.controllers.maps.AddMap(ControllerType.Mouse, 0, savedMouseMapUI);
        player.controllers.maps.AddMap(ControllerType.Keyboard, 0, savedKeyboardMapUI);
        ReInput.userDataStore.Save(); // save the default maps and any changes
        ReInput.userDataStore.SavePlayerData(0); // save the player data
        ReInput.userDataStore.Load();
        StartControllerPopUpWork();
    }

    /// <summary>
    /// Derives the window's desktop origin. Desktop Y runs down, and Unity's y runs up from the
    /// window bottom, so top = cursor.Y + mouse.y - height. Example: with a 1920x1080 window at
    /// (100, 50) and the cursor at desktop (600, 350), Unity reports (500, 780), giving deltaX 100
    /// and deltaY 350 + 780 - 1080 = 50.
    /// </summary>
    void recheckMouseDeltaPosition()
    {
        POINT cursor;
        GetCursorPos(out cursor);
        deltaMouseX = Mathf.Abs(cursor.X - Input.mousePosition.x);
        deltaMouseY = Mathf.Abs((cursor.Y + Input.mousePosition.y) - Screen.height);
    }

    /// <summary>
    /// Recomputes the window offset first, so the warp lands at the window centre even if the
    /// window has moved. Integer division makes an odd width such as 1921 give 960.
    /// </summary>
    public void SetCursorPositionToScreenCenter()
    {
        recheckMouseDeltaPosition();
        MouseX = Screen.width / 2;
        MouseY = Screen.height / 2;
        SetCursorPos((int)(deltaMouseX + Screen.width / 2), (int)(deltaMouseY + Screen.height / 2));
    }

    /// <summary>
    /// The blocks run in a fixed order: scrolling, controller-type detection and the gamepad cursor
    /// run even while the gameplay gates below return early.
    /// </summary>
    void Update()
    {
        if (IsInputEnabled == false)
            return;

        // The scrollable moves on unscaled time, so it still works when timeScale is 0. The button
        // actions jump it by 100 units, and the stick moves it by axis * -200 per second. For
        // example, full deflection at 60 fps moves it about 3.33 per frame.
        if (GameManager.Instance.CurrentlyScrollable != null)
        {
            if (player.GetButtonDown("ToDeleteUp"))
                GameManager.Instance.CurrentlyScrollable.gameObject.transform.position = new Vector3(GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.x, GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.y -100f, GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.z);

            if (player.GetButtonDown("ToDeleteDown"))
                GameManager.Instance.CurrentlyScrollable.gameObject.transform.position = new Vector3(GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.x, GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.y + 100f, GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.z);

            GameManager.Instance.CurrentlyScrollable.gameObject.transform.position = new Vector3(GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.x, GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.y + player.GetAxis("CameraVerticalGamepad") * -200f * Time.unscaledDeltaTime, GameManager.Instance.CurrentlyScrollable.gameObject.transform.position.z);
        }

        #region gamepadCondition
        // Any gamepad camera or UI axis switches the controller type to gamepad. The window offset
        // is also recomputed so the following SetCursorPos lands inside the window.
        if (player.GetAxis("cameraVerticalGamepad") != 0 || player.GetAxis("cameraHorizontalGamepad") != 0 || player.GetAxis("CameraHorizontalGamepadUI") != 0 || player.GetAxis("CameraVerticalGamepadUI") != 0)
        {
            GameManager.Instance.controllerType = GameManager.ControllerType.GamePad;
            recheckMouseDeltaPosition();
        }
        #endregion gamepadCondition

        #region keyboardCondition
        // Mouse movement switches back to keyboard/mouse and copies the real pointer into MouseX
        // and MouseY. A later switch to gamepad then continues from where the mouse left off.
        if ((player.GetAxis("cameraVertical") != 0 || player.GetAxis("cameraHorizontal") != 0))
        {
            GameManager.Instance.controllerType = GameManager.ControllerType.KeyboardMouse;
            MouseX = Input.mousePosition.x;
            MouseY = Mathf.Abs(Input.mousePosition.y - Screen.height);
        }
        #endregion keyboardCondition

        float sensitivity = Singleton<SaveDataManager>.Instance.SettingsData.GamepadCursorSensitivityValue;
        //Gamepad cursor
        if (isPaused == false && GameManager.Instance.controllerType == GameManager.ControllerType.GamePad)
        {
            // Speed is axis * 500 pixels per second * sensitivity. Full deflection at sensitivity
            // 1 and 60 fps moves about 8.33 px per frame. Y is subtracted because MouseY counts
            // downward from the top.
            MouseX += (player.GetAxis("CameraHorizontalGamepadUI") * Time.unscaledDeltaTime * 500f) * sensitivity;
            MouseY -= (player.GetAxis("CameraVerticalGamepadUI") * Time.unscaledDeltaTime * 500f) * sensitivity;

            // clamp cursor position within the screen
            MouseX = (Mathf.Clamp(MouseX, 0, Screen.width - 1));
            // Keeps the cursor on valid pixels; for a 1920x1080 window that is 0 to 1919 and 0 to
            // 1079.
            MouseY = (Mathf.Clamp(MouseY, 0, Screen.height - 1));

            // move the cursor to the new position
            SetCursorPos((int)(MouseX + deltaMouseX), (int)(MouseY + deltaMouseY));

            // Synthesizes a system click at the warped cursor position: one flag value is sent on
            // the press frame of MouseClick and another on its release frame.
            if (player.GetButtonDown("MouseClick"))
            {
                mouse_event(0x00000002, 0, 0, 0, 0);
            }
            if (player.GetButtonUp("MouseClick"))
            {
                mouse_event(0x00000004, 0, 0, 0, 0);
            }
        }

        // for earth...
        if (SRDebug.Instance.IsDebugPanelVisible || GameManager.Instance.addectiveSceneLoaded != "none")
        {
            // While the SRDebugger panel is visible or an additive scene is loaded, only movement
            // is cleared. Every other flag keeps its last value until this branch is no longer
            // taken.
            movementAxis.x = 0;
            movementAxis.y = 0;
            return;
        }

        else // get keys
        {
            // Read before the message-view check, so exit and back still register while a message
            // is open.
            isExit = player.GetButtonDown("exitKey");

            isBPressed = player.GetButtonDown("B");

            // With a message open, everything below is frozen, including movementAxis, which is
            // not zeroed on this path.
            if (GameManager.Instance.currentMessageView != null)
                return;

            #region gamePadAxisButtonChecking
            // These run before the blocking check, so triggers and reel-max track the buttons even
            // while the player is stopped.
            UpdateButtonState(ref isPullUpRod, "rodPullUpButton");
            UpdateButtonState(ref LT, "LT");
            UpdateButtonState(ref RB, "RB");
            UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");
            UpdateButtonState(ref isreelSpeedMaxHold, "reelSpeedMax");
            // reelUpClicked is still last frame's latch here, because it is updated further down.
            // With RB held, max reeling needs the reel-up button as well.
            if (RB)
            {
                isReelSpeedMax = reelUpClicked;
            }
            // Final rule: isReelSpeedMax is true only while reelSpeedMax is held and, if RB is
            // held, reel-up is also latched.
            if (!isreelSpeedMaxHold)
            {
                isReelSpeedMax = false;
            }
            #endregion gamePadAxisButtonChecking

            // Toggles even while the player is blocked, because it sits above that check.
            if (player.GetButtonDown("quickHelpKey"))
                quickHelp = !quickHelp;

            // While the player is blocked, only the camera view, GUI and flashlight toggles
            // respond, and movementAxis keeps its previous value because the zeroing comes after
            // this return.
            if (GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything())
            {
                if (player.GetButtonDown("cameraTypeViewKey"))
                    isCameraChange = !isCameraChange;

                if (player.GetButtonDown("showGUIKey"))
                    showUI = !showUI;

                if (player.GetButtonDown("headFlashLight"))
                    isHeadFlashLight = !isHeadFlashLight;

                return;
            }

            // Zeroed before the chat check, so an open chat leaves the player standing still.
            movementAxis = Vector2.zero;

            if (!SRDebug.Instance.IsDebugPanelVisible)
            {
                // When timeScale is 0, an open chat does not block the remaining input.
                if (ChatManager.Instance != null && ChatManager.Instance.IsChatOpen && Time.timeScale > 0)
                {
                    return;
                }
                // Scaling by frame time makes movementAxis a per-frame step. For example, half
                // stick at 30 fps gives 0.5 * 0.033 * 500, about 8.3.
                movementAxis.x = player.GetAxis("moveHorizontal") * Time.deltaTime * 500;
                movementAxis.y = player.GetAxis("moveVertical") * Time.deltaTime * 500;
            }
            #region Gamepad
            // The latches hold from press to release; on release the pulse flags are also cleared,
            // so no pulse stays stuck on.
            if (player.GetButtonDown("reelSpeedUp"))
            {
                reelUpClicked = true;
            }
            if (player.GetButtonUp("reelSpeedUp"))
            {
                isReelSpeedUp = false;
                reelUpClicked = false;
            }

            if (player.GetButtonDown("reelSpeedDown"))
            {
                reelDownClicked = true;
            }
            if (player.GetButtonUp("reelSpeedDown"))
            {
                isReelSpeedDown = false;
                reelDownClicked = false;
            }
            // Unity's object-to-bool conversion also treats destroyed handler, player or rod
            // objects as missing.
            if (FScriptsHandler.Instance != null
                && FScriptsHandler.Instance
                && FScriptsHandler.Instance.m_PlayerMain
                && FScriptsHandler.Instance.m_PlayerMain.currentRod)
            {
                // With a Float rod, holding LT hands the reel buttons over to float depth
                // instead of reel speed.
                if (!LT || FScriptsHandler.Instance.m_PlayerMain.currentRod.rodType != FRod.RodType.Float)
                {
                    // With RB held the reel-up button feeds isReelSpeedMax instead, so speed
                    // pulses are skipped.
                    if (!RB)
                    {
                        if (reelUpClicked)
                        {
                            // The counter turns a held button into pulses. At 60 fps, frame 1 adds
                            // 1.67 without firing, frame 2 fires and resets, and the pattern
                            // repeats.
                            if (slowDownReeling >= minReelingSpeed)
                            {
                                isReelSpeedUp = true;
                                slowDownReeling = 0;
                            }
                            else
                            {
                                isReelSpeedUp = false;
                                slowDownReeling += Time.deltaTime * GamepadReelingSensitivity;
                            }
                        }

                        if (reelDownClicked)
                        {
                            if (slowDownReeling >= minReelingSpeed)
                            {
                                isReelSpeedDown = true;
                                slowDownReeling = 0;
                            }
                            else
                            {
                                isReelSpeedDown = false;
                                slowDownReeling += Time.deltaTime * GamepadReelingSensitivity;
                            }
                        }
                    }
                }
            }
            #endregion Gamepad
            // A true result skips the rest of Update. A lesson index outside 1 to 12 also returns
            // true, so none of the actions below are read.
            if (TutorialKeys())
                return;

            // Without the fishing handler no gameplay flags are read; the ones below keep their
            // last values.
            if (!FScriptsHandler.Instance)
                return;

            // movement
            isJumping = player.GetButtonDown("jumping");
            // scene change
            isOpenEquipmentScene = player.GetButtonDown("equipmentScene");
            // The map cannot be opened from the Residence scene; the flag is true only on the
            // press frame.
            if (player.GetButtonDown("mapScene"))
            {
                if (SceneManager.GetActiveScene().name != "Residence")
                    isOpenLocationMapScene = true;
            }
            else
            {
                isOpenLocationMapScene = false;
            }
            isOpenShopScene = player.GetButtonDown("shopScene");
            UpdateButtonState(ref isRunning, "runKey");
            if (player.GetButtonDown("cameraTypeViewKey"))
                isCameraChange = !isCameraChange;

            if (player.GetButtonDown("showGUIKey"))
                showUI = !showUI;

            isFreeCamera = player.GetButtonDown("freeCameraKey");

            // Held flag; its default key V is the same as the third-person side switch.
            UpdateButtonState(ref isEagleEye, "eagleEye");
            // debug
            if (player.GetButtonDown("underwaterCameraKey"))
                isUnderwaterCamera = !isUnderwaterCamera;

            if (player.GetButtonDown("underwaterMiniCameraKey"))
                underwaterCameraMini = !underwaterCameraMini;

            UpdateButtonState(ref isUnderwaterCameraZoomUp, "underwaterZoomUpCameraKey");

            UpdateButtonState(ref isUnderwaterCameraZoomDown, "underwaterZoomDownCameraKey");

            isUnderwaterCameraFloatZoom = player.GetButtonDown("underwaterZoomFloat");

            // Earth
            isShowSlot0 = player.GetButtonDown("showSlot0");

            isShowSlot1 = player.GetButtonDown("showSlot1");

            isShowSlot2 = player.GetButtonDown("showSlot2");

            isShowSlot3 = player.GetButtonDown("showSlot3");

            isShowSlot4 = player.GetButtonDown("showSlot4");

            // Fishing   

            UpdateButtonState(ref isCastTargeting, "TargetingCastButton");


            // Near and far cast lock each other out: one can only start while the other is not
            // held. If both are pressed in the same frame, near is set first and far is then
            // skipped. An open level popup returns here, leaving catch, reset, reeling and the
            // later flags unchanged.
            if (!isCastFar)
            {
                if (GameManager.Instance.currentLevelPopUp != null)
                    return;

                UpdateButtonState(ref isCastNear, "NearCastButton");
            }

            if (!isCastNear)
            {
                if (GameManager.Instance.currentLevelPopUp != null)
                    return;

                UpdateButtonState(ref isCastFar, "FarCastButton");
            }

            UpdateButtonState(ref isCatch, "catchButton");

            // isQClicked follows the raw hold, while a reset needs the button held for at least
            // one second and CanResetCast to pass. The tutorial lessons use a single press
            // instead.
            UpdateButtonState(ref isQClicked, "resetCast");
            isCastReset = player.GetButtonTimePressed("resetCast") >= 1 && CanResetCast();

            UpdateButtonState(ref isBlockLineFinger, "fingerBlockLineButton");

            UpdateButtonState(ref isReelUnlockLock, "UnlockLockReelButton");

            isReelDragUp = player.GetButtonDown("reelDragUp");
            isReelDragDown = player.GetButtonDown("reelDragDown");

            isGetUpRod = player.GetButtonDown("getUpRod");

            if (player.GetButtonDown("headFlashLight"))
                isHeadFlashLight = !isHeadFlashLight;

            dropGetSupport = player.GetButtonDown("dropGetSupportButton");
            cancelSupport = player.GetButtonDown("cancelSupportButton");


            UpdateButtonState(ref isReelReeling, "Reeling");
            isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
            isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");
            #region Gamepad
            // Float-depth pulses use their own slower counter, about every seventh frame at 60
            // fps, and override the button reads just above. Unlike the reel-speed block, there is
            // no rod-type check here.
            if (LT && !RB)
            {
                if (reelUpClicked)
                {
                    if (slowDownFloat >= minReelingSpeed)
                    {
                        isDeepthFloatUp = true;
                        slowDownFloat = 0;
                    }
                    else
                    {
                        isDeepthFloatUp = false;
                        slowDownFloat += Time.deltaTime * GamepadDepthFloatSensitivity;
                    }
                }

                if (reelDownClicked)
                {
                    if (slowDownFloat >= minReelingSpeed)
                    {
                        isDeepthFloatDown = true;
                        slowDownFloat = 0;
                    }
                    else
                    {
                        isDeepthFloatDown = false;
                        slowDownFloat += Time.deltaTime * GamepadDepthFloatSensitivity;
                    }
                }
            }
            #endregion
            // Boat
            isEnterLeaveBoat = player.GetButtonDown("isEnterLeaveBoat");
            isStartStopSteringBoat = player.GetButtonDown("isStartStopSteringBoat");
            isRestartPositionBoat = player.GetButtonDown("isRestartPositionBoat");
        }
    }
    /// <summary>
    /// Returns false, so normal input runs, when there is no TutorialManager or dev mode is
    /// allowed. Otherwise only the current lesson's actions are read and every other flag keeps its
    /// previous value. Unlike the main path, there is no level-popup check, and cast reset fires on
    /// a single press.
    /// </summary>
    bool TutorialKeys()
    {
        #region Local Utilities
        // Shared by lessons 5, 6, 7, 9 and 10; it mirrors the underwater camera reads in the main
        // path.
        void UnderwaterCameraButtons()
        {
            if (player.GetButtonDown("underwaterCameraKey"))
                isUnderwaterCamera = !isUnderwaterCamera;

            if (player.GetButtonDown("underwaterMiniCameraKey"))
                underwaterCameraMini = !underwaterCameraMini;

            UpdateButtonState(ref isUnderwaterCameraZoomUp, "underwaterZoomUpCameraKey");

            UpdateButtonState(ref isUnderwaterCameraZoomDown, "underwaterZoomDownCameraKey");

            isUnderwaterCameraFloatZoom = player.GetButtonDown("underwaterZoomFloat");
        }
        #endregion

        if (!TutorialManager.Instance)
            return false;

        if (GameManager.Instance.isDevModeAllowed)
            return false;

        // Each lesson enables its own subset of actions; lessons 1 and 12 enable a single action.
        switch (TutorialManager.Instance.acctualLessonIndex)
        {
            case 1:
                isShowSlot1 = player.GetButtonDown("showSlot1");
                break;
            case 2:

                isShowSlot1 = player.GetButtonDown("showSlot1");

                // Same lock-out as the main path: near only starts while far is not held.
                if (!isCastFar)
                {
                    UpdateButtonState(ref isCastNear, "NearCastButton");
                }
                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isCastReset = player.GetButtonDown("resetCast") && CanResetCast();

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");
                break;
            case 3:
                isCastReset = player.GetButtonDown("resetCast") && CanResetCast();

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");
                break;
            case 4:
                if (!isCastNear)
                {
                    UpdateButtonState(ref isCastFar, "FarCastButton");
                }
                isCastReset = player.GetButtonDown("resetCast") && CanResetCast();

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");
                break;
            case 5:
                if (!isCastNear)
                {
                    UpdateButtonState(ref isCastFar, "FarCastButton");
                }

                isCastReset = player.GetButtonDown("resetCast") && CanResetCast();

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");

                UnderwaterCameraButtons();
                break;
            case 6:
                if (!isCastNear)
                {
                    UpdateButtonState(ref isCastFar, "FarCastButton");
                }

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                isCastReset = player.GetButtonDown("resetCast") && CanResetCast();

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");

                UnderwaterCameraButtons();

                UpdateButtonState(ref isCatch, "catchButton");

                UpdateButtonState(ref isPullUpRod, "rodPullUpButton");
                break;
            case 7:

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");

                UnderwaterCameraButtons();

                UpdateButtonState(ref isCatch, "catchButton");

                UpdateButtonState(ref isPullUpRod, "rodPullUpButton");
                break;
            case 8:
                isCastReset = player.GetButtonDown("resetCast") && CanResetCast();

                isShowSlot0 = player.GetButtonDown("showSlot0");
                break;
            case 9:
                if (!isCastFar)
                {
                    UpdateButtonState(ref isCastNear, "NearCastButton");
                }
                if (!isCastNear)
                {
                    UpdateButtonState(ref isCastFar, "FarCastButton");
                }

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");

                UnderwaterCameraButtons();

                UpdateButtonState(ref isCatch, "catchButton");

                UpdateButtonState(ref isPullUpRod, "rodPullUpButton");
                break;
            case 10:
                if (!isCastFar)
                {
                    UpdateButtonState(ref isCastNear, "NearCastButton");
                }

                if (!isCastNear)
                {
                    UpdateButtonState(ref isCastFar, "FarCastButton");
                }

                UpdateButtonState(ref isReelReeling, "Reeling");
                isDeepthFloatUp = player.GetButtonDown("floatDeepthUp");
                isDeepthFloatDown = player.GetButtonDown("floatDeepthDown");

                UpdateButtonState(ref isReelSpeedMax, "reelSpeedMax");

                isReelDragUp = player.GetButtonDown("reelDragUp");
                isReelDragDown = player.GetButtonDown("reelDragDown");

                UnderwaterCameraButtons();

                UpdateButtonState(ref isCatch, "catchButton");

                UpdateButtonState(ref isPullUpRod, "rodPullUpButton");

                break;
            case 11:

                isOpenLocationMapScene = player.GetButtonDown("mapScene");

                if (!isCastFar)
                {
                    UpdateButtonState(ref isCastNear, "NearCastButton");
                }

                if (!isCastNear)
                {
                    UpdateButtonState(ref isCastFar, "FarCastButton");
                }

                break;
            case 12:
                isOpenLocationMapScene = player.GetButtonDown("mapScene");
                break;
        }
        return true;
    }
    /// <summary>
    /// Needs the handler, player, rod and line. When the line is 1 or less from the hook, a fish
    /// must be hooked or taken. For example, a distance of 0.5 with no fish returns false, while a
    /// distance of 3 returns true.
    /// </summary>
    bool CanPullUpRod()
    {
        if (FScriptsHandler.Instance == null || FScriptsHandler.Instance.m_PlayerMain == null)
            return false;

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod == null)
            return false;

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine == null)
            return false;

        if (FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.ropeToHookDistance <= 1)
        {
            return FScriptsHandler.Instance.m_PlayerMain.currentRod.currentFish != null || FScriptsHandler.Instance.m_PlayerMain.currentRod.takeFish != null;
        }
        return true;
    }
    /// <summary>
    /// Requires a rod that is not mid-throw and has line out, and either no fish in a fight or a
    /// fighting fish not yet caught. A rod reaching this check must have a fishingLine with a
    /// currentLineHandler, because both are read without a check.
    /// </summary>
    public bool CanResetCast()
    {
        bool canResetCast = false;

        if (FScriptsHandler.Instance && FScriptsHandler.Instance.m_PlayerMain && FScriptsHandler.Instance.m_PlayerMain.currentRod && !FScriptsHandler.Instance.m_PlayerMain.currentRod.isThrowing && FScriptsHandler.Instance.m_PlayerMain.currentRod.fishingLine.currentLineHandler.PhisicsLineOut > 0)
        {
            if (!FishEntity.CurrentFishInFight || !FishEntity.CurrentFishInFight.IsCatched)
            {
                canResetCast = true;
            }
        }
        return canResetCast;
    }
    /// <summary>
    /// Once cleared, UpdateButtonState sets these flags again only on a new press frame, so a
    /// button that is still held does not re-trigger.
    /// </summary>
    public static void ResetMouseButtonsTriggers()
    {
        isCastNear = false;
        isCastFar = false;
        isReelReeling = false;
    }
    /// <summary>
    /// A held flag that can only turn on on a press frame. A release clears it, and the final check
    /// also clears it if a release was missed while this call was skipped by an early return. A
    /// flag cleared from outside stays false until the next press. Calling it twice for one action
    /// in a frame gives both flags the same result.
    /// </summary>
    void UpdateButtonState(ref bool buttonState, string actionName)
    {
        if (player.GetButtonDown(actionName))
        {
            buttonState = true;
        }
        else if (player.GetButtonUp(actionName))
        {
            buttonState = false;
        }

        if (buttonState && !player.GetButton(actionName))
        {
            buttonState = false;
        }
    }

    /// <summary>
    /// Losing focus stops the gamepad block from moving the system cursor or sending clicks while
    /// another window is active.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
    }

    /// <summary>
    /// Two ints in X, Y order, matching the layout GetCursorPos writes.
    /// </summary>
    public struct POINT
    {
        public int X;
        public int Y;
    }
}
