/*
 * Opens and closes additive overlay scenes, and turns stored game values into display text for the
 * player's chosen units. AddectiveScenesControler reads request flags from InputManager and passes
 * them to LoadAddectiveScene, which either toggles the scene shut or starts the
 * AddectiveSceneSwitch coroutine. The shared addectiveSceneLoaded and addectiveSceneLoading fields
 * then decide on the next controller pass whether time is frozen and the cursor freed or restored.
 * The conversion helpers read SaveDataManager settings on every call. The fish helpers combine
 * gameFish entries, player skills and time boosts into prices, experience and personal records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UFS2.Gameplay;
using UnityEngine.Serialization;

public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// Name of the overlay scene currently open, or the sentinel "none" when there is none. It is
    /// compared against scene names to toggle, so it must match the name passed to SceneManager
    /// exactly.
    /// </summary>
    public string addectiveSceneLoaded = "none";
    /// <summary>
    /// Only KeyboardMouse changes cursor visibility inside SetMouseCurrsor's branches; other types
    /// still get the final visibility assignment there.
    /// </summary>
    public ControllerType controllerType = ControllerType.GamePad;

    /// <summary>
    /// AddectiveSceneSwitch appends a loading notice here. While the list holds any entry,
    /// AddectiveScenesControler returns before reading any open request.
    /// </summary>
    [HideInInspector]
    public List<MessageBox> messageBoxStack = new List<MessageBox>(); // если в очереди есть ХОТЬ ОДИН элемент, то блочим нужные сцены

    public float FISH_EXP_FACTOR = 2.37f;

    /// <summary> Make actions with add. scene loading and close wnd with mousemode.
    /// </summary>
    void AddectiveScenesControler()
    {
        // Если сцена не подгружена:
        if (addectiveSceneLoaded == "none")
        {
            // Режим мыши
            if (FScriptsHandler.Instance != null)
            {
                // With no overlay open, time runs normally again; a later pass with an overlay
                // open may set it back to 0.
                Time.timeScale = 1f;

                // switch mouse mode
                if (FScriptsHandler.Instance.m_PlayerMain && FScriptsHandler.Instance.m_PlayerMain.m_Camera && !FScriptsHandler.Instance.m_PlayerMain.m_Camera.enabled
                    && FScriptsHandler.Instance.m_PlayerMain.underWaterCamera == null && FScriptsHandler.Instance.m_PlayerMain.currentAnglerFishView == null)
                {
                    // The camera is re-enabled only when it was disabled and no underwater camera
                    // or angler fish view has taken over. The cursor stays visible while the fish
                    // catch panel is up.
                    FScriptsHandler.Instance.m_PlayerMain.m_Camera.enabled = true;
                    if (!fishCatchPanel)
                        SetMouseCurrsor(false);

                }
            }
            // The residence scene uses lastCursorStatus to remember the cursor state last applied,
            // so the cursor is hidden only on a change rather than on every pass.
            if (playerResidence)
            {
                Time.timeScale = 1f;

                // switch mouse mode
                if (!playerResidence.aquariumFishPanel.activeSelf)
                {
                    // After an overlay closes, lastCursorStatus is still true, so this hides the
                    // cursor once; later passes see false and leave it alone.
                    if (lastCursorStatus != false)
                    {
                        SetMouseCurrsor(false);
                        lastCursorStatus = false;
                    }
                    else if (lastCursorStatus != true)
                    {
                        lastCursorStatus = false;
                    }
                }
            }
        }


        // The guards below stop any overlay from opening while paused, during a fish fight, while
        // a message box is queued, or while chat is open with time running.
        if (isGamePauzed)
            return;

        if (FishEntity.CurrentFishInFight)
            return;

        if (Instance.messageBoxStack.Count > 0)
            return;


        if (Singleton<ChatManager>.Instance != null && Singleton<ChatManager>.Instance.IsChatOpen
            && Time.timeScale > 0)
            return;

        // Each menu-driven flag is cleared once used so it acts once, while the plain flag is left
        // as InputManager set it. If several requests arrive together, the first starts a load and
        // sets addectiveSceneLoading at once, so the rest are ignored by LoadAddectiveScene.
        if (InputManager.isOpenEquipmentScene || InputManager.isOpenEquipmentSceneByMenu)
        {
            InputManager.isOpenEquipmentSceneByMenu = false;
            Instance.LoadAddectiveScene("Equipment");
        }

        if (InputManager.isOpenShopScene || InputManager.isOpenShopSceneByMenu)
        {
            InputManager.isOpenShopSceneByMenu = false;
            Instance.LoadAddectiveScene("Shop");
        }
        if (InputManager.isOpenLocationMapScene || InputManager.isOpenLocationMapSceneByMenu)
        {
            // A request for the scene that is already open reaches LoadAddectiveScene, which
            // closes it instead, so each of these calls acts as a toggle.
            if (Instance.messageBoxStack.Count == 0)
            {
                InputManager.isOpenLocationMapSceneByMenu = false;
                Instance.LoadAddectiveScene("Map");
            }
        }

        if (InputManager.isOpenSettingsScene || InputManager.isOpenSettingsSceneByMenu)
        {
            InputManager.isOpenSettingsSceneByMenu = false;
            Instance.LoadAddectiveScene("Settings");
        }
        if (InputManager.isOpenHelpPanel || InputManager.isOpenHelpPanelByMenu)
        {
            InputManager.isOpenHelpPanelByMenu = false;
            Instance.LoadAddectiveScene("Help");
        }

        //управление временем:

        if (addectiveSceneLoaded != "none")
        {
            // Режим мыши
            if (FScriptsHandler.Instance != null)
            {
                // switch gaming mode
                if (MultiplayerManager.Instance.CanGameBePaused)
                    Time.timeScale = 0f;

                // check mouse mode
                if (FScriptsHandler.Instance.m_PlayerMain.m_Camera.enabled) // mouse is locked in camera view
                {
                    // With an overlay open, the player camera is switched off and the cursor freed
                    // for UI. Time was frozen just before this only when MultiplayerManager allows
                    // pausing, so in sessions that cannot pause the world keeps running behind the
                    // overlay.
                    FScriptsHandler.Instance.m_PlayerMain.m_Camera.enabled = false;
                    SetMouseCurrsor(true);
                }

            }
            // In the residence, the cursor is freed only for the escape menu, and lastCursorStatus
            // makes that happen once rather than on each pass.
            if (playerResidence)
            {
                // switch gaming mode
                if (MultiplayerManager.Instance.CanGameBePaused)
                    Time.timeScale = 0f;

                // check mouse mode
                if (addectiveSceneLoaded == "EscapeMenu" && lastCursorStatus != true)
                {
                    SetMouseCurrsor(true);
                    lastCursorStatus = true;
                }
            }

        }
    }

    /// <summary>
    /// Entry point for opening an overlay by scene name. It does nothing while an underwater camera
    /// exists. It closes the scene if that name is already open, and drops the request while
    /// another load is in flight. Otherwise it starts the switch coroutine.
    /// </summary>
    public void LoadAddectiveScene(string name)
    {
        if (FScriptsHandler.Instance && FScriptsHandler.Instance.m_PlayerMain?.underWaterCamera)
            return;

        // Toggle behaviour: asking again for the open overlay closes it. For example, a second
        // Shop request unloads Shop and resets the field to "none".
        if (addectiveSceneLoaded == name)
        {
            UnloadAddectiveScene();
            return;
        }

        // Only one switch runs at a time; the coroutine sets this flag before its first yield and
        // clears it at the end.
        if (addectiveSceneLoading)
        {
            return;
        }

        // StartCoroutine runs the coroutine synchronously up to its first yield, so
        // addectiveSceneLoading is already true when this call returns.
        StartCoroutine(AddectiveSceneSwitch(name));

    }

    /// <summary>
    /// Coroutine that replaces the open overlay with the named one. It records the new name only
    /// after the async operation reports done, then clears addectiveSceneLoading so further
    /// requests are accepted.
    /// </summary>
    IEnumerator AddectiveSceneSwitch(string name)
    {
        addectiveSceneLoading = true;

        // The loading notice is parented to the first Canvas found; View on MessageBox is what
        // would instantiate its prefab.
        Instance.messageBoxStack.Add(new MessageBox()
        {
            message_key = "TIPS_ADDECTIVE_SCENES_ARE_LOADING",
            indexOfMessageType = 0,
            indexOfPrefabs = 1,
            dstParent = findGameObjectWithComponent.FindObjectOfType<Canvas>().transform
        });

        AsyncOperation loadScene = null;
        // In a built player, the previous overlay is always unloaded first and the named scene is
        // loaded on top, so at most one overlay stays registered in addectiveSceneLoaded.
        if (!Application.isEditor)
        {
            UnloadAddectiveScene();

            // Additive mode keeps the gameplay scene loaded underneath the overlay.
            loadScene = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);

            // Yielding the AsyncOperation suspends the coroutine until Unity finishes it; the loop
            // re-checks isDone after each resume.
            while (!loadScene.isDone)
            {
                yield return loadScene;
            }
        }
        else
        {

            // In the editor, a scene of that name may already be loaded outside this tracking, for
            // example open in the hierarchy. In that case it is unloaded instead of loaded a
            // second time.
            if (SceneManager.GetSceneByName(name) != null && SceneManager.GetSceneByName(name).isLoaded)
            {
                loadScene = SceneManager.UnloadSceneAsync(name);

                while (!loadScene.isDone)
                {
                    yield return loadScene;
                }
            }
            else
            {
                // Same path as the built player: close the tracked overlay, then load the
                // requested one additively.
                UnloadAddectiveScene();

                loadScene = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);

                while (!loadScene.isDone)
                {
                    yield return loadScene;
                }
            }
        }

        // Cursor centring for the residence escape menu happens only after the scene has finished
        // loading, so the menu's UI exists when the cursor lands in the middle.
        if (loadScene.isDone)
        {
            addectiveSceneLoaded = name;
            Debug.Log("Сцена " + name + " добавлена.");
            Debug.Log("Должно быть графа - globalSettings = GetComponent<GlobalSettings>();");
            if (playerResidence != null && name == "EscapeMenu")
            {
                //устанавливаем курсор в центр экрана если мы в резиденции
                Singleton<InputManager>.Instance.SetCursorPositionToScreenCenter();
            }
        }



        // Cleared on every path that reaches the end, which reopens LoadAddectiveScene to new
        // requests.
        addectiveSceneLoading = false;

    }

    /// <summary>
    /// Closes the tracked overlay if one is open; with "none" it returns without touching
    /// SceneManager.
    /// </summary>
    public void UnloadAddectiveScene()
    {
        if (addectiveSceneLoaded == "none")
        {
            return;
        }

        // The unload is started but not awaited. The name is reset to "none" straight away, so the
        // next controller pass treats the overlay as closed while Unity is still tearing it down.
        SceneManager.UnloadSceneAsync(addectiveSceneLoaded);
        addectiveSceneLoaded = "none";
    }


    /// <summary>
    /// true frees the cursor for UI by centring it and unlocking it; false hides it and confines it
    /// to the game window rather than locking it. Whatever the controller type, the final
    /// visibility equals val.
    /// </summary>
    public void SetMouseCurrsor(bool val)
    {
        if (val)
        {
            InputManager inputManager = Singleton<InputManager>.Instance;

            if(controllerType == ControllerType.KeyboardMouse)
            {
                Cursor.visible = true;
            }

            // Centring happens before unlocking so the freed cursor appears mid-screen rather than
            // where it last was.
            inputManager.SetCursorPositionToScreenCenter();
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            if(controllerType == ControllerType.KeyboardMouse)
            {
                Cursor.visible = false;
            }

        }
        Cursor.visible = val;
        if (!val)
            Cursor.lockState = CursorLockMode.Confined;
    }

    /// <summary>
    /// timeVector holds hours in x and minutes in y. Minutes below 10 get a leading zero, and hours
    /// are never padded: (9, 5) gives "9:05". When TimeConventionIndex is 1, a 12-hour form with AM
    /// or PM is built instead.
    /// </summary>
    public string ConvertTextGameTime(Vector2 timeVector)
    {

        string timeMinute = timeVector.y.ToString();
        if (timeVector.y < 10)
        {
            timeMinute = "0" + timeVector.y.ToString();
        }
        string text_time = timeVector.x.ToString() + ":" + timeMinute;

        if (Singleton<SaveDataManager>.Instance.SettingsData.TimeConventionIndex == 1)
        {
            // The default 12-hour form marks only hour 12 as PM and hours 1 to 11 as AM; the
            // checks below then rewrite hours 13 to 23.
            text_time = timeVector.x.ToString() + ":" + timeMinute + (timeVector.x == 12 ? " PM" : " AM");
            if (timeVector.x == 13)
            {
                // Hours 13 to 23 map to hour minus 12 with PM, for example (15, 5) becomes "3:05
                // PM".
                text_time = 1.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 14)
            {
                text_time = 2.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 15)
            {
                text_time = 3.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 16)
            {
                text_time = 4.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 17)
            {
                text_time = 5.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 18)
            {
                text_time = 6.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 19)
            {
                text_time = 7.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 20)
            {
                text_time = 8.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 21)
            {
                text_time = 9.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 22)
            {
                text_time = 10.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 23)
            {
                text_time = 11.ToString() + ":" + timeMinute + " PM";
            }
            if (timeVector.x == 0)
            {
                // Midnight is written as "00" with AM attached directly after the minutes, e.g.
                // (0, 30) gives "00:30AM".
                text_time = "00:" + timeMinute + "AM";
            }

        }

        return text_time;
    }

    /// <summary>
    /// Builds a weight string with two decimals. Kilograms are the default; with WeightUnitIndex 1
    /// the value is multiplied by the kg-to-pound factor, so 2 kg becomes "4.41 lb".
    /// </summary>
    public string ConvertWeight(float weight_value)
    {
        // With no player profile selected (index -1), the unit setting is not read and kilograms
        // are always shown.
        if (this._playerData.currentPlayerProfileIndex == -1)
        {
            return weight_value.ToString("F2") + " kg";
        }

        if (Singleton<SaveDataManager>.Instance.SettingsData.WeightUnitIndex == 1)
        {
            return (weight_value * 2.2046F).ToString("F2") + " lb";
        }
        else
        {
            return weight_value.ToString("F2") + " kg";
        }

    }

    /// <summary>
    /// Same conversion as ConvertWeight, without the profile check and without the unit text, for
    /// callers that format the number themselves.
    /// </summary>
    public float ConvertWeightWithoutUnit(float weight_value)
    {
        if (Singleton<SaveDataManager>.Instance.SettingsData.WeightUnitIndex == 1)
        {
            return weight_value * 2.2046F;
        }
        else
        {
            return weight_value;
        }
    }

    public string GetUnitWeight()
    {
        if (Singleton<SaveDataManager>.Instance.SettingsData.WeightUnitIndex == 1)
        {
            return "lb";
        }
        else
        {
            return "kg";
        }
    }

    /// <summary>
    /// LengthUnitIndex 1 gives inches, 2 gives feet, and any other value gives centimetres; the
    /// inch and foot strings start with a space and "cm" does not.
    /// </summary>
    public string GetUnitLength()
    {
        if (Singleton<SaveDataManager>.Instance.SettingsData.LengthUnitIndex == 1)
        {
            return " inch";
        }
        else if (Singleton<SaveDataManager>.Instance.SettingsData.LengthUnitIndex == 2)
        {
            return " ft";
        }
        else
        {
            return "cm";
        }
    }

    /// <summary>
    /// Looks up the species' own weight-to-length conversion in gameFish, indexed by the enum
    /// value, then formats the result. Case 0 treats it as centimetres, and the other cases scale
    /// by cm-to-inch and cm-to-foot factors. Any unit index other than 0, 1 or 2 returns an empty
    /// string.
    /// </summary>
    public string ConvertWeightFishToLengthWithUnit(FishSpecies fishSpecies, float weight)
    {
        float f_lenght = instance.gameFish[(int)fishSpecies].ConvertWeightFishToLength(weight);
        string f_length_text = "";
        switch (Singleton<SaveDataManager>.Instance.SettingsData.LengthUnitIndex)
        {
            case 0:
                f_length_text = f_lenght.ToString("F2") + " cm";
                break;
            case 1:
                f_length_text = (f_lenght * 0.3937f).ToString("F2") + " inch";
                break;
            case 2:
                f_length_text = (f_lenght * 0.0328f).ToString("F2") + " ft";
                break;
        }
        return f_length_text;
    }

    /// <summary>
    /// Returns the value with two decimals and no unit text, whatever the unit settings are.
    /// </summary>
    public string ConvertWeightGramWithOz(float weight_value)
    {
        return weight_value.ToString("F2");
    }

    /// <summary>
    /// Input is in metres, and places is a standard numeric format string. For example, 2 m with
    /// LengthUnitIndex 2 gives 6.56 ft ("6.56 ft"). An index outside 0 to 2 returns an empty
    /// string.
    /// </summary>
    public string ConvertLenghtWithUnit(float meter, string places = "F2")
    {
        string val = "";

        switch (Singleton<SaveDataManager>.Instance.SettingsData.LengthUnitIndex)
        {
            case 0:
                val = meter.ToString(places) + " m";
                break;
            case 1:
                val = (meter * 39.37f).ToString(places) + " inch";
                break;
            case 2:
                val = (meter * 3.28f).ToString(places) + " ft";
                break;
        }

        return val;
    }

    /// <summary>
    /// Input is in Celsius and is rounded to whole degrees. For example, 20 gives "20C", "68F" or
    /// "293K" for indices 0, 1 and 2. Any other index gives an empty string.
    /// </summary>
    public string ConvertTemperature(float temperature)
    {
        string val = "";

        switch (Singleton<SaveDataManager>.Instance.SettingsData.TemperatureUnitIndex)
        {
            case 0:
                val = temperature.ToString("F0") + "C";
                break;
            case 1:
                val = (temperature * 9 / 5 + 32).ToString("F0") + "F";
                break;
            case 2:
                val = (temperature + 273.15).ToString("F0") + "K";
                break;
        }

        return val;
    }

    /// <summary>
    /// Only the hours, minutes and seconds parts of the TimeSpan are shown, so whole days drop out:
    /// 90000 seconds shows 1 hour. The placeholders are swapped for localized short unit labels
    /// after formatting, so 3725 seconds gives 1, 02 and 05 with those labels.
    /// </summary>
    public string ConvertSeccondsToHMS(int secconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(secconds);
        return string.Format("{0:D1} <hours> {1:D2} <minutes> {2:D2} <seconds>", t.Hours, t.Minutes, t.Seconds).Replace("<hours>",
            LanguageManager.Instance.GetText("HOURS_SHORT")).Replace("<minutes>", LanguageManager.Instance.GetText("MINUTES_SHORT")).
            Replace("<seconds>", LanguageManager.Instance.GetText("SECONDS_SHORT"));
    }

    /// <summary>
    /// Price is weight times the species' coin rate, then compounded boosts. Cash skill adds 10%
    /// or, failing that, 5%; dealer skill adds the same way; an active cash time boost adds 25%.
    /// The result is rounded to cents. Example: base 10 with cash_boost_10p and a time boost gives
    /// 11, then 13.75.
    /// </summary>
    public float GetFishPrice(int fishId, float fishWeight)
    {
        float f_pr = fishWeight * instance.gameFish[fishId].speciesCoins;
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.cash_boost_10p))
        {
            f_pr += f_pr * 0.1f;
        }
        else if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.cash_boost_5p))
        {
            f_pr += f_pr * 0.05f;
        }
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.dealer_10p))
        {
            f_pr += f_pr * 0.1f;
        }
        else if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.dealer_5p))
        {
            f_pr += f_pr * 0.05f;
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostCash > 0)
        {
            f_pr += f_pr * 0.25f;
        }
        // Rounding to two decimals happens only once, after all boosts, so intermediate values
        // keep full float precision.
        f_pr = Mathf.Round(f_pr * 100f) / 100f;
        return f_pr;
    }

    /// <summary>
    /// Experience is weight times the species' ranking point, scaled by a tier multiplier and
    /// rounded up. Experience-boost skills and the time boost then compound on top, with a final
    /// round-up. Example: weight 3, rankingPoint 4 gives 12 times 2.2, about 26.4, rounded up to
    /// 27; exp_boost_10p makes it 29.7, which rounds up to 30.
    /// </summary>
    public float GetFishExp(int fishId, float fishWeight)
    {
        float f_exp = fishWeight * instance.gameFish[fishId].rankingPoint;
        // Ranking points 1-2, 3-4 and 5-6 share a multiplier, and 7 or more uses the highest. Any
        // other value, such as 0, leaves the product unscaled.
        if (instance.gameFish[fishId].rankingPoint == 1 || instance.gameFish[fishId].rankingPoint == 2)
        {
            f_exp *= 2f;
        }
        else if (instance.gameFish[fishId].rankingPoint == 3 || instance.gameFish[fishId].rankingPoint == 4)
        {
            f_exp *= 2.2f;
        }
        else if (instance.gameFish[fishId].rankingPoint == 5 || instance.gameFish[fishId].rankingPoint == 6)
        {
            f_exp *= 2.5f;
        }
        else if (instance.gameFish[fishId].rankingPoint >= 7)
        {
            f_exp *= 2.8f;
        }
        // Rounding up before the boosts means the percentage bonuses apply to a whole number.
        float new_f_exp = Mathf.Ceil(f_exp);
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.exp_boost_10p))
        {
            new_f_exp += new_f_exp * 0.1f;
        }
        else if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(Skills.exp_boost_5p))
        {
            new_f_exp += new_f_exp * 0.05f;
        }
        if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().TimeBoostExp > 0)
        {
            new_f_exp += new_f_exp * 0.25f;
        }

        return Mathf.Ceil(new_f_exp);
    }

    /// <summary>
    /// Bonus experience for landing a fish heavier than the current gear strength. It is the excess
    /// weight, clamped to 0 to 30 and rounded up. Example: fish 12 on gear 5 gives 7, and fish 50
    /// on gear 5 gives 30. Without FScriptsHandler the bonus is 0.
    /// </summary>
    public float GetFishExpFromEquipment(int fishId, float fishWeight)
    {
        float extraExp = 0.0f;
        if (FScriptsHandler.Instance)
        {
            float strength = FScriptsHandler.Instance.m_PlayerMain.GetCurrentGearStrength();
            if (strength < fishWeight)
            {
                extraExp = fishWeight - strength;
            }
        }

        extraExp = Mathf.Clamp(extraExp, 0, 30);
        extraExp = Mathf.Ceil(extraExp);

        return extraExp;

    }

    /// <summary>
    /// A queued on-screen notice: a localization key, a message type index and a prefab index, plus
    /// the parent transform that View instantiates under. Status holds the player's answer.
    /// </summary>
    public class MessageBox
    {

        public int indexOfPrefabs;
        private GameObject msg;

        public string message_key = "";
        public int indexOfMessageType = -1;


        public Status status;
        public Transform dstParent;

        public void View()
        {
            // indexOfPrefabs must be a valid index into GameManager.instance.MessageBoxesPrefab,
            // and the prefab must carry a MessageBoxScript for Setup to be reached.
            msg = Instantiate(GameManager.instance.MessageBoxesPrefab[indexOfPrefabs], dstParent);
            msg.GetComponent<MessageBoxScript>().Setup(
                LanguageManager.Instance.GetText(message_key), indexOfMessageType);
        }

        public enum Status
        {
            Wait,
            Yes,
            No
        }
    }

    /// <summary>
    /// Compares a catch against the current player's personal records. The first record of the same
    /// species decides the result. A heavier catch overwrites that record and returns true; an
    /// equal or lighter one returns false. A species with no record gets a new record and returns
    /// true. FScriptsHandler must exist, since its scene ID is read.
    /// </summary>
    public bool CheckFishReccord(int fishId, float fishWeight)
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords.Count; i++)
        {
            if ((int)(Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].fishSpecies) == fishId)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].weight < fishWeight)
                {
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].weight = fishWeight;
                    // This date is written without zero padding as day.month.year, unlike the
                    // padded form CreatePersonalRecord uses.
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].catchDate = string.Format("{0}.{1}.{2}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].isNew = true;
                    Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].mapId = FScriptsHandler.Instance.m_SceneSettings.sceneID;
                    Debug.Log("FScriptsHandler.Instance.m_SceneSettings.sceneID: " + FScriptsHandler.Instance.m_SceneSettings.sceneID);

                    // The record weight is updated before the event arguments are built, so
                    // biggestFishWeight carries the new weight, the same value as
                    // currentFishWeight.
                    PersonalRecordArgs personalRecordArgs = new PersonalRecordArgs();
                    personalRecordArgs.fishSpecies = (FishSpecies) fishId;
                    personalRecordArgs.biggestFishWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].weight;
                    personalRecordArgs.currentFishWeight = fishWeight;

                    OnCheckFishPersonalRecord?.Invoke(personalRecordArgs);

                    return true;
                }
                else
                {
                    Debug.Log($"[PersonalRecords] Record weight({Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords[i].weight}) be less than catch fish weight ({fishWeight})");
                    return false;
                }
            }
        }

        //create new Personal Record for fish
        CreatePersonalRecord(fishId, FScriptsHandler.Instance.m_SceneSettings.sceneID, fishWeight);
        Debug.Log($"[PersonalRecord] Create new Personal Record for fish: {(FishSpecies)(fishId)} (ID {fishId}) weight: {fishWeight}");

        PersonalRecordArgs args = new PersonalRecordArgs();
        args.fishSpecies = (FishSpecies) fishId;
        // A first catch of a species reports 0 as the previous best, so listeners can tell it
        // apart from a beaten record.
        args.biggestFishWeight = 0f;
        args.currentFishWeight = fishWeight;
        OnCheckFishPersonalRecord?.Invoke(args);

        return true;
    }

    /// <summary>
    /// Builds a new record dated with a zero-padded day and month, marked new. The same object is
    /// added to GameManager's _playerData list and to SaveDataManager's current player data list,
    /// so changes to it show in both lists.
    /// </summary>
    public void CreatePersonalRecord(int catchedFishId, int catchedmapId, float catchedFishWeight)
    {
        GameManager.PlayerData.CPersonalRecords personalRecord = new GameManager.PlayerData.CPersonalRecords();
        personalRecord.catchDate = DateTime.Now.Day.ToString("00") + "." + DateTime.Now.Month.ToString("00") + "." + DateTime.Now.Year.ToString();
        personalRecord.isNew = true;
        personalRecord.fishSpecies = (FishSpecies)catchedFishId;
        personalRecord.mapId = catchedmapId;
        personalRecord.weight = catchedFishWeight;
        GameManager.instance._playerData.PlayerPersonalRecords.Add(personalRecord);
        // This runs after the first Add, and since it is the same object it replaces the passed
        // map ID with the current scene's ID wherever the record is held.
        personalRecord.mapId = FScriptsHandler.Instance.m_SceneSettings.sceneID;
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerPersonalRecords.Add(personalRecord);
    }

    /// <summary>
    /// Linear remap from one range to another, with no clamping, so values outside the old range
    /// extrapolate. Example: Map(0, 10, 0, 100, 2.5) gives 25. Equal OldMin and OldMax divide by
    /// zero and yield infinity or NaN.
    /// </summary>
    public static float Map(float OldMin, float OldMax, float NewMin, float NewMax, float OldValue)
    {
        float OldRange = OldMax - OldMin;
        float NewRange = NewMax - NewMin;
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
        return NewValue;
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so iterating the children while destroying
    /// them is allowed, but they are still counted as children until then.
    /// </summary>
    public static void TruncateContainer(Transform container)
    {
        foreach (Transform e in container)
        {
            Destroy(e.gameObject);
        }
    }

    /// <summary>
    /// Whole seconds elapsed since a fixed UTC origin, truncated to int, so it rises by one each
    /// second and can be compared or subtracted between calls.
    /// </summary>
    public static int GetTimestamp()
    {
        DateTime date_origin = new DateTime(1982, 1, 15, 0, 0, 0, DateTimeKind.Utc);
        int timestamp = (int)(DateTime.UtcNow - date_origin).TotalSeconds;
        return timestamp;
    }

    /// <summary>
    /// Maps each species to its localized name through LanguageManager; any species without a case
    /// returns the unlocalized text "Fish unnamed".
    /// </summary>
    public static string GetFishNameFromSpecies(FishSpecies speciesName)
    {
        string fishName = "Fish unnamed";
        switch (speciesName)
        {
            //ФРЕСВАТЕР
            case FishSpecies.BlackBullhead:
                fishName = LanguageManager.Instance.GetText("BLACKBULLHEAD");
                break;
            case FishSpecies.Perch:
                fishName = LanguageManager.Instance.GetText("PERCH");
                break;
            case FishSpecies.PerchYellow:
                fishName = LanguageManager.Instance.GetText("YELLOW_PERCH");
                break;
            case FishSpecies.SalmonSockeye:
                fishName = LanguageManager.Instance.GetText("SALMON_SOCKEYE");
                break;
            case FishSpecies.TroutRainbow:
                fishName = LanguageManager.Instance.GetText("TROUT_RAINBOW");
                break;
            case FishSpecies.BassSmallmouth:
                fishName = LanguageManager.Instance.GetText("BASS_SMALLMOUTH");
                break;
            case FishSpecies.CommonBream:
                fishName = LanguageManager.Instance.GetText("COMMON_BREAM");
                break;
            case FishSpecies.Asp:
                fishName = LanguageManager.Instance.GetText("ASP");
                break;
            case FishSpecies.CommonBarbel:
                fishName = LanguageManager.Instance.GetText("COMMON_BARBEL");
                break;
            case FishSpecies.BreamSilver:
                fishName = LanguageManager.Instance.GetText("SILVER_BREAM");
                break;
            case FishSpecies.Burbot:
                fishName = LanguageManager.Instance.GetText("BURBOT");
                break;
            case FishSpecies.CarpCommon:
                fishName = LanguageManager.Instance.GetText("COMMON_CARP");
                break;
            case FishSpecies.CarpCrucian:
                fishName = LanguageManager.Instance.GetText("CRUCIAN_CARP");
                break;
            case FishSpecies.CarpGrass:
                fishName = LanguageManager.Instance.GetText("GRASS_CARP");
                break;
            case FishSpecies.CarpMirror:
                fishName = LanguageManager.Instance.GetText("MIRROR_CARP");
                break;
            case FishSpecies.CarpPrussian:
                fishName = LanguageManager.Instance.GetText("PRUSSIAN_CARP");
                break;
            case FishSpecies.CarpSezan:
                fishName = LanguageManager.Instance.GetText("SEZAN_CARP");
                break;
            case FishSpecies.CarpSilver:
                fishName = LanguageManager.Instance.GetText("SILVER_CARP");
                break;
            case FishSpecies.CatfishChannel:
                fishName = LanguageManager.Instance.GetText("CHANNEL_CATFISH");
                break;
            case FishSpecies.CatfishFlathead:
                fishName = LanguageManager.Instance.GetText("FLATHEAD_CATFISH");
                break;
            case FishSpecies.CatfishRedtail:
                fishName = LanguageManager.Instance.GetText("REDTAIL_CATFISH");
                break;
            case FishSpecies.CatfishWels:
                fishName = LanguageManager.Instance.GetText("WELLS_CATFISH");
                break;
            case FishSpecies.Chub:
                fishName = LanguageManager.Instance.GetText("CHUB");
                break;
            case FishSpecies.EuropeanGrayling:
                fishName = LanguageManager.Instance.GetText("EUROPEAN_GRAYLING");
                break;
            case FishSpecies.Ide:
                fishName = LanguageManager.Instance.GetText("IDE");
                break;
            case FishSpecies.PickerelChain:
                fishName = LanguageManager.Instance.GetText("CHAIN_PICKEREL");
                break;
            case FishSpecies.PickerelGrass:
                fishName = LanguageManager.Instance.GetText("GRASS_PICKEREL");
                break;
            case FishSpecies.PickerelRedfin:
                fishName = LanguageManager.Instance.GetText("REDFIN_PICKEREL");
                break;
            case FishSpecies.PikeAmur:
                fishName = LanguageManager.Instance.GetText("AMUR_PIKE");
                break;
            case FishSpecies.PikeMuskellunge:
                fishName = LanguageManager.Instance.GetText("MUSKELLUNGE");
                break;
            case FishSpecies.PikeNorthern:
                fishName = LanguageManager.Instance.GetText("NORTHERN_PIKE");
                break;
            case FishSpecies.PikeSoutherm:
                fishName = LanguageManager.Instance.GetText("SOUTHERN_PIKE");
                break;
            case FishSpecies.Roach:
                fishName = LanguageManager.Instance.GetText("ROACH");
                break;
            case FishSpecies.Tench:
                fishName = LanguageManager.Instance.GetText("TENCH");
                break;
            case FishSpecies.Zander:
                fishName = LanguageManager.Instance.GetText("ZANDER");
                break;
            // КОСТНЫЕ
            case FishSpecies.BassLargemouth:
                fishName = LanguageManager.Instance.GetText("LARGEMOUNTH_BASS");
                break;
            case FishSpecies.Bluegill:
                fishName = LanguageManager.Instance.GetText("BLURGILL");
                break;
            case FishSpecies.Pumpkinseed:
                fishName = LanguageManager.Instance.GetText("PUMPKINSEED");
                break;
            // АНАДРОМНЫЕ
            case FishSpecies.AtlanticSalmon:
                fishName = LanguageManager.Instance.GetText("ATLANTIC_SALMON");
                break;
            case FishSpecies.CommonBleak:
                fishName = LanguageManager.Instance.GetText("BLEAK_COMMON");
                break;
            case FishSpecies.Huchen:
                fishName = LanguageManager.Instance.GetText("HUCHEN");
                break;
            case FishSpecies.BrookTrout:
                fishName = LanguageManager.Instance.GetText("BROOK_TROUT");
                break;
            case FishSpecies.BrownTrout:
                fishName = LanguageManager.Instance.GetText("BROWN_TROUT");
                break;
            case FishSpecies.EuropeanBass:
                fishName = LanguageManager.Instance.GetText("EUROPEAN_BASS");
                break;
            // СОЛЕНОВОДНЫЕ
            case FishSpecies.AtlanticCod:
                fishName = LanguageManager.Instance.GetText("ATLANTIC_COD");
                break;
            case FishSpecies.CrocodileNeedlefish:
                fishName = LanguageManager.Instance.GetText("CROCODILE_NEEDLEFISH");
                break;
            case FishSpecies.EuropeanEel:
                fishName = LanguageManager.Instance.GetText("EUROPEAN_EEL");
                break;
            case FishSpecies.EuropeanFlounder:
                fishName = LanguageManager.Instance.GetText("EUROPEAN_FLOUNDER");
                break;
            case FishSpecies.Garfish:
                fishName = LanguageManager.Instance.GetText("GARFISH");
                break;
            case FishSpecies.EuropeanSeaSturgeon:
                fishName = LanguageManager.Instance.GetText("COMMON_STURGEON");
                break;
            case FishSpecies.SeaTrout:
                fishName = LanguageManager.Instance.GetText("SEA_TROUT");
                break;
            // ОСЕТРОВЫЕ
            case FishSpecies.Beluga:
                fishName = LanguageManager.Instance.GetText("BELUGA_STURGEON");
                break;
            // ЛОСОСЕВЫЕ
            case FishSpecies.BaikalBlackGrayling:
                fishName = LanguageManager.Instance.GetText("BLACK_GRAILING");
                break;
            case FishSpecies.ChumSalmon:
                fishName = LanguageManager.Instance.GetText("CHUM_SALMON");
                break;
            case FishSpecies.CohoSalmon:
                fishName = LanguageManager.Instance.GetText("COHO_SALMON");
                break;
            case FishSpecies.PinkSalmon:
                fishName = LanguageManager.Instance.GetText("PINK_SALMON");
                break;
            // КОРАЛЛОВЫЕ РИФЫ
            case FishSpecies.BarracudaGreat:
                fishName = LanguageManager.Instance.GetText("GREAT_BARRACUDA");
                break;
            case FishSpecies.BarracudaYellowtail:
                fishName = LanguageManager.Instance.GetText("YELOWTAIL_BARRACUDA");
                break;
            case FishSpecies.GrouperGiant:
                fishName = LanguageManager.Instance.GetText("GIANT_GROUPER");
                break;
            case FishSpecies.GrouperMalabar:
                fishName = LanguageManager.Instance.GetText("MALABAR_GROUPER");
                break;
            case FishSpecies.LionfishRed:
                fishName = LanguageManager.Instance.GetText("RED_LIONFISH");
                break;
            case FishSpecies.MahiMahi:
                fishName = LanguageManager.Instance.GetText("MAHI_MAHI");
                break;
            case FishSpecies.SharkBlacktipReef:
                fishName = LanguageManager.Instance.GetText("BLACKTIP_REEF_SHARK");
                break;
            case FishSpecies.SharkTiger:
                fishName = LanguageManager.Instance.GetText("TIGER_SHARK");
                break;
            case FishSpecies.SnapperGrey:
                fishName = LanguageManager.Instance.GetText("GREY_SNAPPER");
                break;
            case FishSpecies.TreadfishIndian:
                fishName = LanguageManager.Instance.GetText("INDIAN_THREADFISH");
                break;
            case FishSpecies.TrevallyGiant:
                fishName = LanguageManager.Instance.GetText("GIANT_TREVALLY");
                break;
            case FishSpecies.TunaYellowfin:
                fishName = LanguageManager.Instance.GetText("YELLOWFIN_TUNA");
                break;
            case FishSpecies.ZombieBass:
                fishName = LanguageManager.Instance.GetText("ZOMBIE_BASS");
                break;
            // ОТКРЫТЫЙ ОКЕАН
            case FishSpecies.BassStriped:
                fishName = LanguageManager.Instance.GetText("BASS_STRIPED");
                break;
            case FishSpecies.DrumBlack:
                fishName = LanguageManager.Instance.GetText("DRUM_BLACK");
                break;
            case FishSpecies.DrumRed:
                fishName = LanguageManager.Instance.GetText("DRUM_RED");
                break;
            case FishSpecies.MarlinBlue:
                fishName = LanguageManager.Instance.GetText("MARLIN_BLUE");
                break;
            case FishSpecies.SharkDusky:
                fishName = LanguageManager.Instance.GetText("SHARK_DUSKY");
                break;
            case FishSpecies.SharkSandbar:
                fishName = LanguageManager.Instance.GetText("SHARK_SANDBAR");
                break;
            case FishSpecies.SharkSilky:
                fishName = LanguageManager.Instance.GetText("SHARK_SILKY");
                break;
            case FishSpecies.SharkSpinner:
                fishName = LanguageManager.Instance.GetText("SHARK_SPINNER");
                break;
            case FishSpecies.TunaBlackfin:
                fishName = LanguageManager.Instance.GetText("TUNA_BLACKFIN");
                break;
            case FishSpecies.TunnyLittle:
                fishName = LanguageManager.Instance.GetText("TUNNY_LITTLE");
                break;


            // ОСТРОВ Д. ПЕТРА I

            case FishSpecies.SeabassBlack:
                fishName = LanguageManager.Instance.GetText("SEABASS_BLACK");
                break;
            case FishSpecies.MulletFlatheadGrey:
                fishName = LanguageManager.Instance.GetText("MULLET_FLATHEAD_GREY");
                break;
            case FishSpecies.SharkBlacktip:
                fishName = LanguageManager.Instance.GetText("SHARK_BLACKTIP");
                break;



            //КАМЧАТКА

            case FishSpecies.CharArctic:
                fishName = LanguageManager.Instance.GetText("CHAR_ARCTIC");
                break;
            case FishSpecies.TroutDollyVarden:
                fishName = LanguageManager.Instance.GetText("TROUT_DOLLY_VARDEN");
                break;
            case FishSpecies.SalmonChinook:
                fishName = LanguageManager.Instance.GetText("CHINOOK_SALMON");
                break;
            case FishSpecies.TroutCutthroat:
                fishName = LanguageManager.Instance.GetText("TROUT_CUTTHROAT");
                break;
            case FishSpecies.TroutBull:
                fishName = LanguageManager.Instance.GetText("TROUT_BULL");
                break;
            case FishSpecies.WhitefishAlaska:
                fishName = LanguageManager.Instance.GetText("WHITEFISH_ALASKA");
                break;
            case FishSpecies.SturgeonWhite:
                fishName = LanguageManager.Instance.GetText("STURGEON_WHITE");
                break;
            case FishSpecies.SturgeonGreen:
                fishName = LanguageManager.Instance.GetText("STURGEON_GREEN");
                break;
        }

        return fishName;
    }


    /// <summary>
    /// Creates a SceneLoader from sceneLoaderPrefab as a child of this object and sets its target
    /// scene and menu flag. This method does no loading itself; that is left to the spawned
    /// component.
    /// </summary>
    public void LoadScene(string scenename, bool goToMenu = false)
    {
        SceneLoader loader = Instantiate(instance.sceneLoaderPrefab, transform).GetComponent<SceneLoader>();
        loader.sceneLoadName = scenename;
        loader.goToMenu = goToMenu;
    }

}
