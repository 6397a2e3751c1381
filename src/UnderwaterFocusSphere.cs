/*
 * Turns Beautify depth of field on, focused on this object, when the camera enters water, and off
 * when it leaves. This happens only when this sphere's line handler is the one on the player's
 * current rod, so spheres under other handlers ignore the events.
 */
using BeautifyEffect;
using UnityEngine;
using UFS2.Gameplay;

public class UnderwaterFocusSphere : MonoBehaviour
{
    FPlayer player;
    FLineHandler lineHandler;

    void Start()
    {
        player = FScriptsHandler.Instance.m_PlayerMain;
        // GetComponentInParent also checks this object before its parents.
        lineHandler = GetComponentInParent<FLineHandler>();
    }

    private void OnEnable()
    {
        GameCameraController.OnEnterInToWater += GameCameraControllerOnOnEnterInToWater;
        GameCameraController.OnExitFromWater += GameCameraControllerOnOnExitFromWater;
    }

    private void OnDisable()
    {
        GameCameraController.OnEnterInToWater -= GameCameraControllerOnOnEnterInToWater;
        GameCameraController.OnExitFromWater -= GameCameraControllerOnOnExitFromWater;
    }

    private void GameCameraControllerOnOnExitFromWater()
    {
        if (player?.currentRod?.fishingLine?.currentLineHandler == lineHandler)
        {
            var beautify = Beautify.instance;
            beautify.depthOfField = false;
            beautify.depthOfFieldTargetFocus = null;
        }
    }

    private void GameCameraControllerOnOnEnterInToWater()
    {
        if (player?.currentRod?.fishingLine?.currentLineHandler == lineHandler)
        {
            var beautify = Beautify.instance;
            beautify.depthOfField = true;
            beautify.depthOfFieldTargetFocus = transform;
        }
    }
}
