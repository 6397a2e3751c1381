/*
 * Runs a paged pause menu. A button toggles it, back or exit closes it, and the shoulder buttons
 * cycle through the pages with wraparound. Each page change updates the knob colours and sets
 * which of that page's buttons can be pressed, based on the tutorial lesson when a tutorial is
 * running. The menu buttons raise input flags or toggle settings, then close the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuickMenu : Singleton<QuickMenu> {

    public bool isOn;

    public GameObject mainContainer;
    public Image[] Knob;
    public Text ContentNameText;

    public GameObject[] Content;
    public Color knobOnColor;
    public Color knobOffColor;

    int currentContentIndex;
    int nextContentIndex;

    void Start() {
        ShowContent(0);
    }

    /// <summary>
    /// Input is ignored while the underwater camera is active or the game says the player must be
    /// stopped. The menu does not open while a fish-catch panel exists.
    /// </summary>
    void Update() {
        if (FScriptsHandler.Instance.m_PlayerMain && FScriptsHandler.Instance.m_PlayerMain.underWaterCamera) {
            return;
        }

        if (GameManager.Instance.ChechIfPlayerShouldBeStoppedFromDoingAnything()) {
            return;
        }

        if (GameManager.Instance.player.GetButtonDown("quickMenu") && !FindObjectOfType<FishCatchPanel>()) {
            // ShowHide takes "hide", so passing the current isOn toggles the menu.
            if (isOn) {
                ShowHide(true);
            }
            else {
                ShowHide(false);
            }
        }


        if (InputManager.isBPressed || InputManager.isExit) {
            if (isOn) {
                ShowHide(true);
            }
        }

        if (isOn) {

            if (GameManager.Instance.player.GetButtonDown("LB")) {
                // Going back from page 0 wraps to the last page; the return means LB wins if both
                // shoulders are pressed in the same frame.
                int nextIndex = currentContentIndex - 1;
                if (nextIndex < 0) {
                    nextIndex = Content.Length - 1;
                }
                ShowContent(nextIndex);
                PlayClickSound();
                return;
            }

            if (GameManager.Instance.player.GetButtonDown("RB")) {
                int nextIndex = currentContentIndex + 1;
                if (nextIndex == Content.Length) {
                    nextIndex = 0;
                }
                ShowContent(nextIndex);
                PlayClickSound();
            }
        }
    }

    /// <summary>
    /// While time is stopped, only hiding is allowed. PauseGame is called on both opening and
    /// closing, and the menu always resets to page 0.
    /// </summary>
    public void ShowHide(bool isHide = false) {
        if (Time.timeScale == 0) {
            if (!isHide) {
                return;
            }
        }

        if (!isHide) {
            isOn = true;
        }
        else {
            isOn = false;
        }

        mainContainer.SetActive(isOn);
        ShowContent(0);
        GameManager.Instance.PauseGame();
    }

    /// <summary>
    /// Knob indices match page indices, so Knob and Content must line up.
    /// </summary>
    void SwitchKnob() {
        for (int i = 0; i < Knob.Length; i++) {
            if (i == currentContentIndex) {
                Knob[i].color = knobOnColor;
            }
            else {
                Knob[i].color = knobOffColor;
            }
        }
    }

    /// <summary>
    /// The current page is hidden before the new one is shown, so choosing the page already open
    /// leaves it active. ContentButtonsList needs an entry for each page index.
    /// </summary>
    void ShowContent(int newIndex) {
        Content[currentContentIndex].SetActive(false);
        Content[newIndex].SetActive(true);
        currentContentIndex = newIndex;
        SwitchKnob();

        if (TutorialManager.Instance) {
            switch (newIndex) {
                // On page 0 during the tutorial, button 1 is usable only at lesson 1 and button 0
                // only at lesson 8.
                case 0:
                    if (TutorialManager.Instance.acctualLessonIndex != 1) {
                        ContentButtonsList[newIndex].ContentButtons[1].GetComponent<Button>().interactable = false;
                    }
                    else {
                        ContentButtonsList[newIndex].ContentButtons[1].GetComponent<Button>().interactable = true;
                    }

                    if (TutorialManager.Instance.acctualLessonIndex != 8) {
                        ContentButtonsList[newIndex].ContentButtons[0].GetComponent<Button>().interactable = false;
                    }
                    else {
                        ContentButtonsList[newIndex].ContentButtons[0].GetComponent<Button>().interactable = true;
                    }
                    break;
                case 1:
                    ContentButtonsList[newIndex].ContentButtons[0].GetComponent<Button>().interactable = false;
                    break;
                case 2:
                    ContentButtonsList[newIndex].ContentButtons[0].GetComponent<Button>().interactable = false;
                    ContentButtonsList[newIndex].ContentButtons[1].GetComponent<Button>().interactable = false;
                    if (TutorialManager.Instance) {
                        // On page 2, the first two buttons stay locked throughout the tutorial,
                        // and the third opens from lesson 12 on.
                        if (TutorialManager.Instance.acctualLessonIndex < 12) {
                            ContentButtonsList[newIndex].ContentButtons[2].GetComponent<Button>().interactable = false;
                        }
                        else {
                            ContentButtonsList[newIndex].ContentButtons[2].GetComponent<Button>().interactable = true;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        else {
            // Without a tutorial, every button on the shown page is enabled.
            for (int i = 0; i < ContentButtonsList[newIndex].ContentButtons.Length; i++) {
                ContentButtonsList[newIndex].ContentButtons[i].GetComponent<Button>().interactable = true;
            }
        }
    }

    public void PlayClickSound() {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Id 0 toggles the head flashlight; every id plays the click and closes the menu.
    /// </summary>
    public void UseItemAccesory(int id) {
        if (id == 0) {
            InputManager.isHeadFlashLight = !InputManager.isHeadFlashLight;
        }
        PlayClickSound();
        ShowHide(true);
    }

    /// <summary>
    /// Each known id raises one InputManager flag, and id 6 toggles UI visibility. Unknown ids
    /// still click and close the menu.
    /// </summary>
    public void OpenNewScene(int id) {
        switch (id) {
            case 0:
                InputManager.isOpenEquipmentSceneByMenu = true;
                break;
            case 1:
                InputManager.isOpenShopSceneByMenu = true;
                break;
            case 2:
                InputManager.isOpenSettingsSceneByMenu = true;
                break;
            case 3:
                InputManager.isOpenHelpPanelByMenu = true;
                break;
            case 4:
                InputManager.isOpenLocationMapSceneByMenu = true;
                break;
            case 5:
                InputManager.isExitByMenu = true;
                break;
            case 6:
                InputManager.showUI = !InputManager.showUI;
                break;
            default:
                break;
        }
        PlayClickSound();
        ShowHide(true);
    }

    /// <summary>
    /// Serializable so that each page's button list can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ContentButtonsClass {
        public GameObject[] ContentButtons;
    }
    public List<ContentButtonsClass> ContentButtonsList = new List<ContentButtonsClass>();
}
