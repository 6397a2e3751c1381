/*
 * Button handlers for the welcome and end-of-tutorial pop-ups: return to the menu, close, enter
 * the tutorial map, or toggle the saved HideTutorialPopUp flag.
 */
using UnityEngine;
using Steamworks;

public class WelcomeEndTutorialPopUpItem : MonoBehaviour
{
    public void BackToMenu()
    {
        if (SteamManager.Initialized)
        {
            bool isAchieved;
            // The achievement is set only if Steam is up, its state could be read and it is not
            // yet earned. StoreStats follows only a successful set, and the menu loads either way.
            if (SteamUserStats.GetAchievement("TUTORIAL_COMPLETE_ACHIEVEMENT", out isAchieved) && !isAchieved)
            {
                if (SteamUserStats.SetAchievement("TUTORIAL_COMPLETE_ACHIEVEMENT"))
                {
                    SteamUserStats.StoreStats();
                }
            }
        }

        GameManager.Instance.LoadScene("Startowa", false);
    }


    public void Close()
    {
        Destroy(gameObject);
    }

    void Start()
    {

    }

    public void GoTutorial()
    {
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().HideTutorialPopUp = true;
        GameManager.Instance.LoadScene("Tutorial Map", false);
    }

    public void SaveTutWelcomeCheck()
    {
        // Each call flips the flag.
        Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().HideTutorialPopUp = !Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().HideTutorialPopUp;
    }
}
