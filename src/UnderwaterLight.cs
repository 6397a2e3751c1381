/*
 * Keeps the attached Light off until the camera enters water and turns it off again on exit. The
 * events are subscribed only while the component is enabled.
 */
using UnityEngine;
using UFS2.Gameplay;

public class UnderwaterLight : MonoBehaviour
{
    Light _UnderwaterLight;

    void Awake()
    {
        _UnderwaterLight = GetComponent<Light>();
        // Turning it off in Awake means it starts dark before any event can arrive.
        _UnderwaterLight.enabled = false;
    }

    void OnEnable()
    {
        GameCameraController.OnEnterInToWater += GameCameraControllerOnOnEnterInToWater;
        GameCameraController.OnExitFromWater += GameCameraControllerOnOnExitFromWater;
    }

    void OnDisable()
    {
        GameCameraController.OnEnterInToWater -= GameCameraControllerOnOnEnterInToWater;
        GameCameraController.OnExitFromWater -= GameCameraControllerOnOnExitFromWater;
    }

    private void GameCameraControllerOnOnExitFromWater()
    {
        _UnderwaterLight.enabled = false;
    }

    private void GameCameraControllerOnOnEnterInToWater()
    {
        _UnderwaterLight.enabled = true;
    }
}
