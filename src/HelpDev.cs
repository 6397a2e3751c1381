using UnityEngine;
using UnityEngine.UI;

public class HelpDev : MonoBehaviour
{
    public GameObject helpPanel;
    public Text devText;

    Image bgImage;
    Color normalColor;
    // Start is called before the first frame update
    void Start()
    {
        bgImage = gameObject.GetComponent<Image>();
        // Needs an Image on this object; its starting colour is kept.
        normalColor = bgImage.color;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
