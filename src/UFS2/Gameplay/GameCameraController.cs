/*
 * Drives the player's Cinemachine camera. It sets the field of view from saved settings and
 * retargets the follow point when the character or angler view changes. It also toggles a zoom
 * with an overlay animator. FixedUpdate checks the camera position against the water each physics
 * step and raises static enter and exit events on a crossing. This component subscribes to those
 * same events to cancel zoom and swap culling masks. Update polls input to toggle zoom, and every
 * zoom change runs through a coroutine that tweens the player camera's field of view.
 */
using System;
using System.Collections;
using Cinemachine;
using UnityEngine;

namespace UFS2.Gameplay
{
    public class GameCameraController : Singleton<GameCameraController>
    {
        [SerializeField] private CinemachineVirtualCamera _CurrentVirtualCamera;
        [SerializeField] private CinemachineVirtualCamera _PlayerCamera;
        [SerializeField] private float _ZoomFov = 10f;
        [SerializeField] private float _ZoomTweenTime = .15f;
        
        private CinemachineBrain _CMBrain;
        
        [SerializeField] private LayerMask underwaterLayersMask;
        [SerializeField] private LayerMask topwaterLayerMask;

        private Animator rolnetkaAnimator;
        private Camera cameraCmp;

        public static event Action OnEnterInToWater;
        public static event Action OnExitFromWater;
        
        public static event Action OnPhotoModeEnable;
        public static event Action OnPhotoModeDisable;
        
        public static event Action OnZoomTweenEnd;
        
        private bool _IsInWater;
        private bool _IsPhotoMode;
        private bool _IsZoomPlaying;
        private bool _IsCameraZoomIn;


        public bool IsInWater => _IsInWater;
        public bool IsZoomPlaying => _IsZoomPlaying;
        public bool IsCameraZoomIn => _IsCameraZoomIn;

        /// <summary>
        /// Read from saved settings on every access, so later settings changes are picked up
        /// without caching.
        /// </summary>
        private float defaultFov => Singleton<SaveDataManager>.Instance.SettingsData.FOVValue;

        private void Start()
        {
            _CMBrain = GetComponent<CinemachineBrain>();
            // Overrides the serialized current camera so setup starts on the player camera; the
            // brain listener replaces it when another camera becomes active.
            _CurrentVirtualCamera = _PlayerCamera;
            _CMBrain.m_CameraActivatedEvent.AddListener(_Listener);

            InitializeSettings();
            SetCameraPivot();

            cameraCmp = GetComponent<Camera>();
        }


        /// <summary>
        /// OnEnable runs before Start, so these handlers are in place before the first FixedUpdate
        /// can raise a water event; OnDisable removes them again.
        /// </summary>
        private void OnEnable()
        {
            SettingsManager.OnSettingApply += InitializeSettings;
            PlayerManager.OnAfterSettingCharacter += SetCameraPivot;

            // Entering water cancels zoom at once and switches to the underwater mask; leaving
            // only restores the top-water mask, and zoom stays off until toggled again.
            OnEnterInToWater += ZoomCameraDisableInstant;
            OnEnterInToWater += ChangeUnderwaterCullingMask;
            OnExitFromWater += ChangeTopWaterCullingMask;

            AnglerViewFish.OnAnglerViewStart += SetCameraPivotToAnglerView;
            AnglerViewFish.OnAnglerViewEnd += SetCameraPivot;
        }

        private void OnDisable()
        {
            SettingsManager.OnSettingApply -= InitializeSettings;
            PlayerManager.OnAfterSettingCharacter -= SetCameraPivot;

            OnEnterInToWater -= ZoomCameraDisableInstant;
            OnEnterInToWater -= ChangeUnderwaterCullingMask;
            OnExitFromWater -= ChangeTopWaterCullingMask;

            AnglerViewFish.OnAnglerViewStart -= SetCameraPivotToAnglerView;
            AnglerViewFish.OnAnglerViewEnd -= SetCameraPivot;
        }


        private void ChangeUnderwaterCullingMask()
        {
            // Fetches the camera component if it is not yet cached.
            cameraCmp = cameraCmp == null ? GetComponent<Camera>() : cameraCmp;

            cameraCmp.cullingMask = underwaterLayersMask;
        }

        private void ChangeTopWaterCullingMask()
        {
            cameraCmp = cameraCmp == null ? GetComponent<Camera>() : cameraCmp;

            cameraCmp.cullingMask = topwaterLayerMask;
        }

        private void FixedUpdate()
        {
            var isUnderWater = GameWaterSystem.IsPositionUnderWater(transform.position);

            // Events fire only when the state changes, not on every physics step while submerged.
            if (!_IsInWater && isUnderWater)
            {
                _IsInWater = true;
                OnEnterInToWater?.Invoke();
            }

            if (_IsInWater && !isUnderWater)
            {
                _IsInWater = false;
                OnExitFromWater?.Invoke();
            }
        }

        private void Update()
        {
            ZoomCameraHandler();

            //camera photo handler
            PhotoCameraHandler();
        }

        private void PhotoCameraHandler()
        {
        }

        private void ZoomCameraDisableInstant()
        {
            // Stopping a running tween mid-way would leave _IsZoomPlaying true, so both flags are
            // reset here by hand and the FOV snaps to the default.
            StopAllCoroutines();

            _IsZoomPlaying = false;
            _IsCameraZoomIn = false;

            if (rolnetkaAnimator != null)
            {
                rolnetkaAnimator.SetBool("Hide", true);
            }


            _PlayerCamera.m_Lens.FieldOfView = defaultFov;
        }

        private void ZoomCameraDisable()
        {
            // Cancels any running tween before starting the one back to default, so two tweens
            // never fight over the FOV.
            StopAllCoroutines();

            rolnetkaAnimator?.SetBool("Hide", true);

            StartCoroutine(FieldViewTween(defaultFov));
        }

        private void ZoomCameraEnable()
        {
            if (rolnetkaAnimator == null)
            {
                // The overlay is created once under the canvas and then reused; as the first
                // sibling it draws behind the canvas's other children.
                rolnetkaAnimator = Instantiate(FScriptsHandler.Instance.lornetkaMaskPrefab,
                        FScriptsHandler.Instance.m_Canvas.transform)
                    .GetComponent<Animator>();
                
                rolnetkaAnimator.transform.SetAsFirstSibling();
            }


            rolnetkaAnimator.SetBool("Hide", false);

            StopAllCoroutines();
            StartCoroutine(FieldViewTween(_ZoomFov));
        }
        
        /// <summary>
        /// Both static accessors act on the player camera through the singleton instance, not on
        /// whichever virtual camera is active.
        /// </summary>
        public static void SetCameraFov(float value)
        {
            Instance._PlayerCamera.m_Lens.FieldOfView = value;
        }

        public static float GetCurrentFov()
        {
            return Instance._PlayerCamera.m_Lens.FieldOfView;
        }
        
        private IEnumerator FieldViewTween(float fovTarget)
        {
            // Example: a 0.15 s tween from FOV 60 to 10 gives FOV 35 after 0.075 s. The clamp
            // keeps the last frame from overshooting, and progress uses scaled frame time.
            float time = _ZoomTweenTime;
            float timeElapsed = 0f;

            // Starts from the current FOV, so a tween that is interrupted and restarted continues
            // from where it stopped.
            float fovTargetDefault = _PlayerCamera.m_Lens.FieldOfView;

            _IsZoomPlaying = true;

            while (timeElapsed < time)
            {
                timeElapsed += Time.deltaTime;

                float fov = Mathf.Lerp(fovTargetDefault, fovTarget,
                    Mathf.Clamp01(timeElapsed / time));

                _PlayerCamera.m_Lens.FieldOfView = fov;

                yield return null;
            }

            _IsZoomPlaying = false;
            
            // Raised only when the tween runs to the end; a coroutine stopped by StopAllCoroutines
            // never gets here.
            OnZoomTweenEnd?.Invoke();
        }

        private void _Listener(ICinemachineCamera cinemachineCamera, ICinemachineCamera previousCamera)
        {
            // Reads the active virtual camera from the brain rather than from the event arguments,
            // then reapplies the settings FOV to it.
            _CurrentVirtualCamera = _CMBrain.ActiveVirtualCamera.VirtualCameraGameObject
                .GetComponent<CinemachineVirtualCamera>();
            InitializeSettings();
        }

        private void ZoomCameraHandler()
        {
            // Toggling is ignored while chat is open, while eagle-eye or the underwater camera is
            // active, during a tween, or under water.
            if (Singleton<ChatManager>.Instance != null &&
                Singleton<ChatManager>.Instance.IsChatOpen)
                return;

            if (InputManager.isEagleEye) return;

            if (FScriptsHandler.Instance
                && FScriptsHandler.Instance.m_PlayerMain?.underWaterCamera) return;

            if (_IsZoomPlaying) return;
            if (_IsInWater) return;

            if (InputManager.isUnderwaterCameraFloatZoom)
            {
                // Each frame the input flag is set flips the zoom state once.
                _IsCameraZoomIn = !_IsCameraZoomIn;

                if (_IsCameraZoomIn)
                    ZoomCameraEnable();
                else
                    ZoomCameraDisable();
            }
        }


        private void InitializeSettings()
        {
            // Applies the settings FOV to the current virtual camera, which may differ from the
            // player camera that zoom acts on.
            _CurrentVirtualCamera.m_Lens.FieldOfView = defaultFov;
        }

        private void SetCameraPivot()
        {
            // Follow is left unchanged when there is no player.
            if (FScriptsHandler.Instance.m_PlayerMain)
            {
                _PlayerCamera.Follow = FScriptsHandler.Instance.m_PlayerMain.CameraPivot;
            }
        }

        private void SetCameraPivotToAnglerView()
        {
            if (Singleton<AnglerViewFish>.Instance)
            {
                _PlayerCamera.Follow = Singleton<AnglerViewFish>.Instance.cameraPoint;
            }
        }
    }
}
