/*
 * Fills an equipment stat card for one item. Setup picks the GameManager list for the item type
 * and reads the entry at index. It then sets the icon, the name, the brand logo on the owning
 * EquipmentManager and a rich-text stat block whose labels come from LanguageManager. Every
 * handled type touches brandLogoImage, so equipmentManager must be set before Setup. Strengths go
 * through GameManager.ConvertWeight; other numbers are printed as stored, with fixed unit
 * suffixes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatItemEquiped : MonoBehaviour
{
    public Image itemIconImage;
    public Text itemNameText, itemStatText;
    /// <summary>
    /// Hidden from the Inspector, so it has to be set in code before Setup runs.
    /// </summary>
    [HideInInspector] public EquipmentManager equipmentManager;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// index must be valid for the list of that item type, or the lookup throws; item types with no
    /// case leave the card unchanged.
    /// </summary>
    public void Setup(GameManager.ItemType itemType, int index)
    {

        // Logs the item type and index on every call, for example "Rod index: 3".
        Debug.Log($"{itemType.ToString()}" + " index: " + index);

        // Each case works in the same order: icon, brand logo, name, then stats. Changing one
        // type's card leaves the others untouched.
        switch (itemType)
        {
            case GameManager.ItemType.Rod:
                // Icons come from the item's own GetIconImage; GetLogoBrandImage is called only
                // after the path check passes.
                itemIconImage.sprite = GameManager.Instance.gameRods[index].GetIconImage();
                // The logo is shown only when the item has a logo path; otherwise it is disabled,
                // so a logo from a previously shown item does not stay on screen.
                if (!String.IsNullOrEmpty(GameManager.Instance.gameRods[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameRods[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }

                itemNameText.text = GameManager.Instance.gameRods[index].name;
                // The first stat line is assigned with = and later lines with +=, so each call
                // replaces the previous item's text.
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText(("TYPE"))}: </b>" + GameManager.Instance.gameRods[index].type + "\n";
                // Strength goes through ConvertWeight rather than being printed raw, so its unit
                // follows that conversion.
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("STRENGTH")}: </b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameRods[index].strength) + "\n";
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText(("LENGTH"))}: </b>" + GameManager.Instance.gameRods[index].length + "m\n";
                // cw is printed as a range from its x to its y component; 10 and 40 give "10 -
                // 40".
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText(("CW_ROD"))}: </b>" + GameManager.Instance.gameRods[index].cw.x + " - " + GameManager.Instance.gameRods[index].cw.y + "\n";
                break;

            case GameManager.ItemType.Reel:
                itemIconImage.sprite = GameManager.Instance.gameReels[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameReels[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameReels[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameReels[index].name;
                // Reel type is printed raw rather than through a localization key, as are rod,
                // line, feeder and leader types.
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + GameManager.Instance.gameReels[index].type + "\n";
                // Reels show only type and strength.
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("STRENGTH")}: </b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameReels[index].strength) + "\n";
                break;

            case GameManager.ItemType.Line:
                itemIconImage.sprite = GameManager.Instance.gameLines[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameLines[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameLines[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameLines[index].name;
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + GameManager.Instance.gameLines[index].type + "\n";
                // Size gets a fixed mm suffix; 0.25 gives "0.25 mm".
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("SIZE")}: </b>" + GameManager.Instance.gameLines[index].size + " mm\n";
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("STRENGTH")}: </b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameLines[index].strength) + "\n";
                break;

            case GameManager.ItemType.Float:
                itemIconImage.sprite = GameManager.Instance.gameFloats[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameFloats[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameFloats[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameFloats[index].name;
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + GameManager.Instance.gameFloats[index].type + "\n";
                // The float card ends with the displacement in grams and no trailing newline.
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("DISPLACEMENT")}: </b>" + GameManager.Instance.gameFloats[index].displacement + " g";
                break;

            case GameManager.ItemType.Hook:
                itemIconImage.sprite = GameManager.Instance.gameHooks[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameHooks[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameHooks[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                // Hooks, baits, leaders and weights take their name from GetName(); the other
                // types use the name field.
                itemNameText.text = GameManager.Instance.gameHooks[index].GetName();
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + GameManager.Instance.gameHooks[index].type + "\n";
                // Hook size text comes from GetSizetext rather than a number with a unit.
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("SIZE")}: </b>" + GameManager.Instance.gameHooks[index].GetSizetext() + "\n";
                // The color enum name is upper-cased into a localization key; a value named Red
                // looks up "RED_COLOR".
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("COLOR")}: </b>" + LanguageManager.Instance.GetText(GameManager.Instance.gameHooks[index].color.ToString().ToUpper() +"_COLOR") + "\n";
                break;

            case GameManager.ItemType.Bait:
                itemIconImage.sprite = GameManager.Instance.gameBaits[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameBaits[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameBaits[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameBaits[index].GetName();
                // Spinning baits build their type key from typeOfLure and other baits from type,
                // both upper-cased with "_TYPE" appended. A bait card has only this one stat line.
                if (GameManager.Instance.gameBaits[index].type == GameManager.GameBaits.Type.Spinning)
                {
                    itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + LanguageManager.Instance.GetText(GameManager.Instance.gameBaits[index].typeOfLure.ToString().ToUpper() + "_TYPE") + "\n";
                }
                else
                {
                    itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + LanguageManager.Instance.GetText(GameManager.Instance.gameBaits[index].type.ToString().ToUpper() + "_TYPE") + "\n";
                }
                
                break;

            case GameManager.ItemType.Feeder:
                itemIconImage.sprite = GameManager.Instance.gameFeeders[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameFeeders[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameFeeders[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameFeeders[index].name;
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + GameManager.Instance.gameFeeders[index].type + "\n";
                // Feeder capacity is printed in grams without conversion.
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("CAPACITY")}: </b>" + GameManager.Instance.gameFeeders[index].capacity + " g";
                break;

            case GameManager.ItemType.Leader:
                itemIconImage.sprite = GameManager.Instance.gameLeaders[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameLeaders[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameLeaders[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameLeaders[index].GetName();
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("TYPE")}: </b>" + GameManager.Instance.gameLeaders[index].type + "\n";
                // Leaders show type and converted strength, like reels.
                itemStatText.text += $"<b>{LanguageManager.Instance.GetText("STRENGTH")}: </b>" + GameManager.Instance.ConvertWeight(GameManager.Instance.gameLeaders[index].strength) + "\n";
                break;

            case GameManager.ItemType.Weight:
                itemIconImage.sprite = GameManager.Instance.gameWeights[index].GetIconImage();
                if (!String.IsNullOrEmpty(GameManager.Instance.gameWeights[index].logoBrandImagePath))
                {
                    equipmentManager.brandLogoImage.enabled = true;
                    equipmentManager.brandLogoImage.sprite = GameManager.Instance.gameWeights[index].GetLogoBrandImage();
                }
                else
                {
                    equipmentManager.brandLogoImage.enabled = false;
                }
                itemNameText.text = GameManager.Instance.gameWeights[index].GetName();
                // Weights show a single line with the raw weight in grams, labelled with the
                // ITEM_WEIGHT key.
                itemStatText.text = $"<b>{LanguageManager.Instance.GetText("ITEM_WEIGHT")}: </b>" + GameManager.Instance.gameWeights[index].weight + " g";
                break;
        }

    }
}
