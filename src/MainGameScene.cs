// The menu scene's root: its transform parents the pop-ups, and it shows one content page at a time.
using UnityEngine;

public class MainGameScene : MonoBehaviour
{
    public enum Content
    {
        Home,
        Equipment,
        Shop,
        Records,
        Ranking,
        Gameplay,
        Tournament,
        Settings,
        Skills,
        Quests,
        Help,
        CharacterCustomize,
        Fishpedia
    }

    /// <summary>
    /// One page per Content value, in the enum's order.
    /// </summary>
    public GameObject[] contents;

    [HideInInspector]
    public Content currentContent;
    private Content lastContent;

    /// <summary>
    /// The menu opens: a player with the rentier skill is offered the day's reward here.
    /// </summary>
    void Start()
    {
        GameManager.Instance._playerData.RentierReward();
    }

    /// <summary>
    /// Activates the page of the given content and hides every other one. The page shown before
    /// is remembered for BackToLastContent.
    /// </summary>
    public void ShowContent(Content content)
    {
        lastContent = currentContent;
        currentContent = content;

        for (int i = 0; i < contents.Length; i++)
        {
            contents[i].SetActive(i == (int)content);
        }
    }

    public void BackToLastContent()
    {
        ShowContent(lastContent);
    }
}
