/*
 * Fills the interaction prompt with the [E] key hint, the target object's name and an icon chosen
 * by interaction type.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionCanvasInfoPanel : MonoBehaviour
{
    [SerializeField] public Image interactionImage;
    [SerializeField] public Text informationText;
    [SerializeField] public Text informationObjectNameText;

    [SerializeField] public Sprite[] interactionSprites;

    public enum Type
    {
        PickUpRod,
        DropRodOnStojak,
    }
    public void SetInfoPanel(Type _type, Transform _object)
    {
        switch (_type)
        {
            case Type.PickUpRod:
                informationText.text = "[E]";
                informationObjectNameText.text = _object.name;
                // The sprite is picked by the enum's numeric value, so interactionSprites needs
                // PickUpRod's icon at 0 and DropRodOnStojak's at 1.
                interactionImage.sprite = interactionSprites[(int)_type];
                break;
            case Type.DropRodOnStojak:
                informationText.text = "[E]";
                informationObjectNameText.text = _object.name;
                interactionImage.sprite = interactionSprites[(int)_type];
                break;
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
