/*
 * Points every GPU Instancer detail and tree manager present at startup at whichever camera is
 * currently showing the world. While the game manager reports no additive scene ("none"), the
 * gameplay camera is used; once an additive scene is named, the first enabled camera found in that
 * scene is used instead. The isEnabled flag records which of the two cameras the managers were
 * last given, so they are switched only on a change.
 */
using System.Collections.Generic;
using System.Linq;
using GPUInstancer;
using UnityEngine;
using UnityEngine.SceneManagement;





public class GPUInstancerToggle : MonoBehaviour
{
    private bool isEnabled = true;

    private List<GPUInstancerDetailManager> details;
    private List<GPUInstancerTreeManager> trees;

    private Camera gameplayCamera;
    private Camera additiveCamera;

    private void Start()
    {
        // The managers are collected once here, so managers created after this Start are not
        // re-pointed.
        details = FindObjectsOfType<GPUInstancerDetailManager>().ToList();
        trees = FindObjectsOfType<GPUInstancerTreeManager>().ToList();
    }


    private void Update()
    {
        if (GameManager.Instance.addectiveSceneLoaded == "none")
        {
            // The first camera found is kept and reused later, so Camera.main is looked up again
            // only if that camera has been destroyed.
            gameplayCamera = gameplayCamera != null ? gameplayCamera : Camera.main;
            additiveCamera = null;
            if (isEnabled == false)
            {
                isEnabled = true;
                details.ForEach(e => e.SetCamera(gameplayCamera));
                trees.ForEach(e => e.SetCamera(gameplayCamera));
            }
        }
        else if (isEnabled == true || !additiveCamera)
        {
            // This branch runs every frame until a camera is found in the additive scene, because
            // a scene that is still loading gives no camera yet.
            isEnabled = false;
            Scene scene = SceneManager.GetSceneByName(GameManager.Instance.addectiveSceneLoaded);
            additiveCamera = null;
            if (scene.IsValid() && scene.isLoaded)
            {
                GameObject[] roots = scene.GetRootGameObjects();
                additiveCamera = roots
                    .SelectMany(obj => obj.GetComponentsInChildren<Camera>())
                    .FirstOrDefault(cam => cam.enabled);
            }

            if (additiveCamera)
            {
                details.ForEach(e => e.SetCamera(additiveCamera));
                trees.ForEach(e => e.SetCamera(additiveCamera));
            }
        }
    }
}
