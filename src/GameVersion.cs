using UnityEngine;
using UnityEngine.UI;

public class GameVersion : MonoBehaviour
{
    void Start()
    {
        // Needs a Text component on the same object. It shows Application.version.
        gameObject.GetComponent<Text>().text = Application.version;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
