/*
 * Counts down the shared eagle-eyes cooldown stored in player data and shows it as minutes and
 * seconds. It uses unscaled time, so the countdown continues while timeScale is 0. It destroys
 * itself when the cooldown reaches zero. StartCooldown picks the icon and starts a 120 s or 240 s
 * cooldown only if none is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDownEagle : MonoBehaviour
{
    public Type type;

    public enum Type
    {
        Falcon,
        Eagle
    }

    public Sprite[] typeIcons;

    public Image iconType;

    public Text valueText;

    void Start()
    {
    }

    void Update()
    {
        GameManager.Instance._playerData.eagleEyesCoolDown = Mathf.MoveTowards(GameManager.Instance._playerData.eagleEyesCoolDown, 0, Time.unscaledDeltaTime);

        // Only the Minutes and Seconds parts are used. For example, 75.4 s shows "1:15" and 240
        // shows "4:00".
        int minutes = System.TimeSpan.FromSeconds(GameManager.Instance._playerData.eagleEyesCoolDown).Minutes;
        int seconds = System.TimeSpan.FromSeconds(GameManager.Instance._playerData.eagleEyesCoolDown).Seconds;

        valueText.text = minutes.ToString() + ":" + seconds.ToString("00");

        // MoveTowards stops exactly at 0, so this equality check is reached.
        if(GameManager.Instance._playerData.eagleEyesCoolDown == 0)
        Destroy(this.gameObject);
    }

    public void StartCooldown(Type mType)
    {
        type = mType;
        // The icon is indexed by enum value: Falcon 0, Eagle 1.
        iconType.sprite = typeIcons[(int)mType];

        switch (mType)
        {
            case Type.Falcon:
            // A cooldown that is already running is not overwritten.
            if (GameManager.Instance._playerData.eagleEyesCoolDown == 0)
                GameManager.Instance._playerData.eagleEyesCoolDown = 120;
                break;
            case Type.Eagle:
            if (GameManager.Instance._playerData.eagleEyesCoolDown == 0)
                GameManager.Instance._playerData.eagleEyesCoolDown = 240;
                break;
        }
    }
}
