/*
 * A skill button in the tree. A click passes its skillId and treeId to the SkillManager found at
 * Start. Every frame it tints its background when the player owns that skill, and disabling it
 * resets the background to white. LoadSkillIcons sets treeId.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSlot : MonoBehaviour
{
    public int skillId;
    public int treeId;

    private SkillManager skillmanager;

    private Image background;
    public Color backgroundBuyColor;
    private void Start()
    {
        skillmanager = FindObjectOfType<SkillManager>();
        background = gameObject.GetComponent<Image>();
    }

    private void OnDisable()
    {
        background.color = new Color32(255, 255, 255, 255);
    }
    /// <summary>
    /// The tint is only ever applied here, never removed. Removal happens through OnDisable or by
    /// other code resetting the image.
    /// </summary>
    private void Update()
    {
        if (Singleton<SaveDataManager>.Instance.HasCurrentPlayerSkill(GameManager.Instance.gameSkills[treeId].skill[skillId].skillenum))
        {
            background.color = backgroundBuyColor;
        }
    }

    public void SelectButton()
    {
        skillmanager.SelectSkill(skillId, treeId);
    }
}
