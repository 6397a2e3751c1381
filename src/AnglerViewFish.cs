/*
 * Sets up a close-up view of a caught fish and drives its camera. On start it drops itself onto
 * the ground below, settles the fish's ground slot onto the surface, moves onto a boat if the
 * player is aboard, then places the fish by weight and fires the start event. The boat check must
 * run before placement, because a found boat transform changes which placement branch is taken.
 * Each frame it mirrors the head flashlight input and zooms the camera between a start point and
 * an end point chosen by weight. On destroy it resets the avatar for the heavier cases and fires
 * the end event.
 */
using RootMotion.FinalIK;
using System;
using UFS2.Gameplay;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AnglerViewFish : Singleton<AnglerViewFish>
{
    public Transform content;
    public Vector3 waterPosition;
    public FishEntity currentFish;
    public CCDIK leftHandIK, rightHandIK;
    public Transform fishContainer, cameraPoint;
    public GameObject flashlight;

    [Header("Positioning")]
    [SerializeField] float targetDistanceFromPlayer = 3f;
    [SerializeField] float smoothTime = 3f;
    [SerializeField] float cameraSensitivity = 3f;
    [SerializeField] float scrollSensitivity = 9f;

    /* Positioning */
    [SerializeField] float rotationX, rotationY;
    /// <summary>
    /// Zoom fraction used as the Lerp weight between cameraPosEnd (0) and cameraPosStart (1);
    /// starting at 1 keeps the camera at its start point until input zooms in.
    /// </summary>
    float currentDistanceFromPlayer = 1f;
    [SerializeField] Transform
    FishOnLinePosition,
    FishInArmsPosition,
    FishOnGroundPosition;
    [SerializeField] GameObject fishSheet;
    /// <summary>
    /// cameraPosStart and cameraPosEnd are local positions under this transform, both set once in
    /// PlaceFish; smoothDampVelocity is the running state SmoothDamp carries from frame to frame.
    /// </summary>
    Vector3 cameraPosStart, cameraPosEnd, smoothDampVelocity;
    Transform boatAnglerTransform;
    FullBodyAvatar fba;

    public static event Action OnAnglerViewStart;
    public static event Action OnAnglerViewEnd;


    void Start()
    {
        fba = FullBodyAvatar.GetAvatar();

        SetInitialPosition();
        SetFishOnGroundPosition();

        CheckAndHandleBoatPresence();

        PlaceFish();

        OnAnglerViewStart?.Invoke();

    }

    private void SetInitialPosition()
    {
        // The downward ray has no length limit. When it hits, only Y changes, by the hit distance,
        // so the view rests on the first collider below; with no hit the position stays as it is.
        if (Physics.Raycast(new Ray(transform.position, Vector3.down), out RaycastHit hit))
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - hit.distance, transform.position.z);
        }
    }

    private void SetFishOnGroundPosition()
    {
        Vector3 sphereCenter = FishOnGroundPosition.position + Vector3.up; // Поднимаем немного, чтобы луч был над FishOnGroundPosition
        // The cast starts 1 unit above the slot and travels 1 unit, so it only finds surfaces near
        // the slot's own height; if nothing is hit, the slot keeps its authored position.
        float sphereRadius = 0.25f;

        // Выполняем SphereCast для поиска поверхности ниже текущей точки
        if (Physics.SphereCast(sphereCenter, sphereRadius, Vector3.down, out RaycastHit hit, 1f))
        {
            FishOnGroundPosition.position = hit.point + Vector3.up * 0.1f; // Устанавливаем позицию на точку пересечения, немного сместив вверх
        }
    }

    private void CheckAndHandleBoatPresence()
    {
        var boat = FindObjectOfType<Boat>();
        // Only a boat with a player character aboard counts; the null-conditional covers a scene
        // with no Boat at all.
        if (boat?.currentPlayerCharacter != null)
        {

            try
            {
                // GameObject.Find returns null when no object has this name, so .transform then
                // throws; the catch logs it and leaves the view unattached.
                boatAnglerTransform = GameObject.Find("AnglerViewTransform").transform;
                AttachToBoat(boatAnglerTransform);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to find the boat's angler view transform: " + e.Message);
                boatAnglerTransform = null; // Убедитесь, что transform установлен в null при неудаче
            }
        }
    }

    private void AttachToBoat(Transform boatTransform)
    {
        if (boatTransform)
        {
            // The view is parented first so it follows the boat; its world position is then set
            // half a unit below the boat's view transform.
            transform.parent = boatTransform;
            transform.position = new Vector3(
                boatTransform.position.x,
                boatTransform.position.y - 0.5f,
                boatTransform.position.z
            );
        }
    }

    void Update()
    {
        HandleFlashlight();
        HandleCameraRotationAndZoom();
    }

    void HandleFlashlight()
    {
        flashlight.SetActive(InputManager.isHeadFlashLight);
    }


    void HandleCameraRotationAndZoom()
    {
        // While time is frozen, for example when paused, the camera neither zooms nor drifts.
        if (Time.timeScale == 0)
            return;

        // Получаем основную и альтернативную дельту масштабирования
        float scrollDelta = Input.GetAxis("Mouse ScrollWheel") * 10;

        // The cross-platform Mouse Y axis is used only when the wheel gave exactly zero this
        // frame. Example: a wheel step of 0.1 becomes 1, is inverted to -1, and times
        // scrollSensitivity 9 gives -9; the clamp pins the distance at 0.2, so the camera heads
        // 80% of the way to cameraPosEnd.
        if (scrollDelta == 0)
            scrollDelta = CrossPlatformInputManager.GetAxis("Mouse Y");

        // Инвертируем направление масштабирования
        scrollDelta *= -1;

        // Обновляем расстояние от игрока, применяя скорость масштабирования
        currentDistanceFromPlayer += scrollDelta * scrollSensitivity;

        // Ограничиваем расстояние от игрока в диапазоне [0.2, 1]
        currentDistanceFromPlayer = Mathf.Clamp(currentDistanceFromPlayer, 0.2f, 1f);

        // Интерполяция между начальной и конечной позициями камеры
        Vector3 targetPosition = Vector3.Lerp(cameraPosEnd, cameraPosStart, currentDistanceFromPlayer);

        // Плавно перемещаем камеру в новое положение
        cameraPoint.localPosition = Vector3.SmoothDamp(cameraPoint.localPosition, targetPosition, ref smoothDampVelocity, smoothTime);

        // Рассчитываем направление камеры, чтобы смотреть в центр игрока
        Vector3 directionToLook = transform.TransformPoint(cameraPosEnd) - cameraPoint.position;

        // Применяем вращение к камере, чтобы смотреть в центр игрока
        cameraPoint.rotation = Quaternion.LookRotation(directionToLook, Vector3.up);
    }


    void PlaceFish()
    {
        // Captured before anything moves, this is the resting point that zooming out returns the
        // camera to.
        cameraPosStart = cameraPoint.transform.localPosition;
        fishSheet.SetActive(false);

        // Under 6 weight the fish stays on the line. Only the camera end point changes; the fish
        // and the avatar are left untouched.
        if (currentFish.Weight < 6f)
        {
            cameraPosEnd = FishOnLinePosition.localPosition;
        }
        else if (currentFish.Weight >= 6f && currentFish.Weight < 35f || boatAnglerTransform)
        {
            // Because && binds tighter than ||, this branch takes weights from 6 up to 35. It also
            // takes any weight of 6 or more when a boat transform was found, so on a boat no fish
            // goes to the ground slot.
            cameraPosEnd = FishInArmsPosition.localPosition;

            // Устанавливаем позиции и направления для рыбы
            currentFish.Physics.Rbody.isKinematic = true;
            // Kinematic with its collider off, the fish moves only when its position is set and is
            // not pushed by the avatar's hands.
            if (currentFish.Physics.Collider)
                currentFish.Physics.Collider.enabled = false;
            currentFish.Physics.Rbody.position = fba.FishInArms.position;
            currentFish.Physics.Rbody.rotation = fba.FishInArms.rotation;

            // Устанавливаем анимацию и позиционируем руки
            fba.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.MiddleFishView);
            // The hand IK targets are looked up by name under the fish's first child, so the fish
            // hierarchy must keep these handlers under that child.
            fba.LeftArmIK(currentFish.transform.GetChild(0).Find("LeftHandHandler"), false, false);
            fba.RightArmIK(currentFish.transform.GetChild(0).Find("RightHandHandler"), false, false);
        }
        else
        {
            // At 35 and over without a boat, the fish is laid at the ground slot that
            // SetFishOnGroundPosition settled onto the surface.
            cameraPosEnd = FishOnGroundPosition.localPosition;

            // Устанавливаем позиции и направления для рыбы
            currentFish.Physics.Rbody.isKinematic = true;
            if (currentFish.Physics.Collider)
                currentFish.Physics.Collider.enabled = false;
            currentFish.Physics.Rbody.position = FishOnGroundPosition.position;
            currentFish.Physics.Rbody.rotation = FishOnGroundPosition.rotation;

            // Анимация для большой рыбы
            fba.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.BigFishView);
        }

    }

    void OnDestroy()
    {
        // This mirrors PlaceFish: only weights of 6 or more changed the animation and hand IK, so
        // only those are reset to Idle with the hand targets cleared. The end event fires in every
        // case.
        if (currentFish.Weight >= 6f)
        {
            fba.PlayTPPAnimation(FullBodyAvatar.TPPAnimation.Idle);
            fba.LeftArmIK(null, false, false);
            fba.RightArmIK(null, false, false);
        }
        OnAnglerViewEnd?.Invoke();
    }
}
