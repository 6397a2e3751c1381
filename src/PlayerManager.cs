/*
 * Sets up the player character and the GPU Instancer tree and detail managers, and lets dev mode
 * swap the player for a free-flying camera. Start caches whichever managers exist in the scene and
 * runs SetupCharacter, which activates the player, points the managers at Camera.main and then
 * raises OnAfterSettingCharacter. Turning the free camera off destroys it and reruns
 * SetupCharacter, which restores the player and the managers' camera.
 */
using System.Collections;
using System;
using GPUInstancer;
using UnityEngine;

public class PlayerManager : Singleton<PlayerManager>
{
    [HideInInspector] public bool isFreeCamera = false;

    public FreeCamera freeCamera;

    GPUInstancerTreeManager gpuiTreeManager;
    GPUInstancerDetailManager gpuiDetailManager;

    public static event Action OnAfterSettingCharacter;
    private void Start()
    {
        gpuiTreeManager = FindObjectOfType<GPUInstancerTreeManager>();
        gpuiDetailManager = FindObjectOfType<GPUInstancerDetailManager>();

        StartCoroutine(SetupCharacter());
    }
    void Update()
    {
        // Toggles once for every frame in which InputManager.isFreeCamera is true.
        if (InputManager.isFreeCamera)
        {
            ShowHideFreeCamera();
        }
    }
    /// <summary>
    /// The two yields put one frame before activation and another before OnAfterSettingCharacter
    /// fires, so subscribers run after the managers have their camera.
    /// </summary>
    IEnumerator SetupCharacter()
    {
        // wait till character is ready
        yield return null;

        // character is ready, proceed with gpu instancer camera setting
        FScriptsHandler.Instance.m_PlayerMain.gameObject.SetActive(true);

        if (gpuiDetailManager)
        {
            gpuiDetailManager.SetCamera(Camera.main);
            gpuiDetailManager.InitializeCameraData();
        }
        if (gpuiTreeManager)
        {
            gpuiTreeManager.SetCamera(Camera.main);
            gpuiTreeManager.InitializeCameraData();
        }


        yield return null;
        OnAfterSettingCharacter?.Invoke();
    }
    void ShowHideFreeCamera()
    {
        // The toggle is refused outside dev mode or while the player has a current rod.
        if (!GameManager.Instance.isDevModeAllowed)
        {
            return;
        }
        if (FScriptsHandler.Instance.m_PlayerMain.currentRod)
        {
            return;
        }

        isFreeCamera = !isFreeCamera;

        if (isFreeCamera)
        {
            FScriptsHandler.Instance.m_PlayerMain.gameObject.SetActive(false);

            // Spawned at PlayerTransformPoint so the view starts where the player stands; the
            // managers then render for its camera instead of Camera.main.
            freeCamera = Instantiate(FScriptsHandler.Instance.FreeCameraPrefab, FScriptsHandler.Instance.PlayerTransformPoint.position, FScriptsHandler.Instance.PlayerTransformPoint.rotation).GetComponent<FreeCamera>();
            if (gpuiDetailManager)
            {
                gpuiDetailManager.SetCamera(freeCamera.GetComponent<Camera>());
            }
            if (gpuiTreeManager)
            {
                gpuiTreeManager.SetCamera(freeCamera.GetComponent<Camera>());
            }
            
            isFreeCamera = true;
            Cursor.visible = false;
            FScriptsHandler.Instance.m_PlayerMain.currentCameraView = freeCamera.GetComponent<Camera>();
        }
        else
        {
            Destroy(freeCamera.gameObject);
            isFreeCamera = false;
            Cursor.visible = false;
            FScriptsHandler.Instance.m_PlayerMain.currentCameraView = FScriptsHandler.Instance.m_PlayerMain.m_Camera;

            StartCoroutine(SetupCharacter());
        }
    }
}
