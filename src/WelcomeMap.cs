/*
 * Waits three seconds of unscaled time, unaffected by timeScale, then restores master volume from
 * settings and unloads the additive scene.
 */
using UnityEngine;

public class WelcomeMap : MonoBehaviour
{
    private float timeToClose = 3f;

    private void Update()
    {
        timeToClose = Mathf.MoveTowards(timeToClose, 0f, Time.unscaledDeltaTime);
        if(timeToClose == 0)
        {
            AudioListener.volume = Singleton<SaveDataManager>.Instance.SettingsData.MasterVolume;
            GameManager.Instance.UnloadAddectiveScene();
        }
    }
}
