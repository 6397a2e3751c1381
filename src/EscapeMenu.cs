/*
 * Sets up a pause menu when it starts and undoes part of that when it is destroyed. Start raises
 * OnEscapeMenuChange with true, removes any open level pop-up, and shows the player header and
 * content mask. When FScriptsHandler exists it also moves the MasterAudio object to the player
 * point. It then turns off the menu camera's listener if another listener exists and shows the
 * mouse cursor. OnDestroy moves MasterAudio back and raises the event with false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EscapeMenu : MonoBehaviour
{
    public static event Action<bool> OnEscapeMenuChange;
    public Image mainContentMaskImage;
    public Camera mCamera;
    public PlayerHeader playerHeader;

    /// <summary>
    /// This is saved in Start only when FScriptsHandler.Instance exists, and OnDestroy restores it
    /// under the same check, so the two conditions must stay matched.
    /// </summary>
    Vector3 masterAudioPositionOriginal;

    void Start()
    {
        Debug.Log("GRA ZAPAUZOWANA W MENU");
        OnEscapeMenuChange?.Invoke(true);

        if (GameManager.Instance.currentLevelPopUp)
        {
            Destroy(GameManager.Instance.currentLevelPopUp);
            if(FScriptsHandler.Instance)
                FScriptsHandler.Instance.m_PlayerMain.firstPersonController.UnFrezzeLook();
        }

        playerHeader.gameObject.SetActive(true);
        mainContentMaskImage.enabled = true;

        if (FScriptsHandler.Instance)
        {
            // Keeps the mask's RGB and sets its alpha to 0.97, so it is almost opaque over the
            // scene.
            mainContentMaskImage.color = new Color(mainContentMaskImage.color.r, mainContentMaskImage.color.g, mainContentMaskImage.color.b, 0.97f);
            masterAudioPositionOriginal = GameObject.Find("MasterAudio").transform.position;
            GameObject.Find("MasterAudio").transform.position = FScriptsHandler.Instance.PlayerTransformPoint.position;
        }
        else if (FindObjectOfType<Residence>() != null)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
        }

        // Unity expects a single active AudioListener, so when the scene already has one the menu
        // camera's own listener is switched off.
        if (FindObjectsOfType<AudioListener>().Length > 1)
        {
            mCamera.GetComponent<AudioListener>().enabled = false;
        }

        playerHeader.SetSelectedOptionBtn(9);

        if (FindObjectOfType<PlayerHeader>() != null)
        {
            FindObjectOfType<PlayerHeader>().ResetContentIndex();
        }

        GameManager.Instance.SetMouseCurrsor(true);
    }

    private void OnDestroy()
    {
        Debug.Log("WYJSCIE Z MENU PAUZY");

        if (FScriptsHandler.Instance)
        {
            GameObject.Find("MasterAudio").transform.position = masterAudioPositionOriginal;
        }
        OnEscapeMenuChange?.Invoke(false);

    }

    IEnumerator ShowCursor()
    {
        yield return new WaitForSecondsRealtime(0.1f);
    }
}
