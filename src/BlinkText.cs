/*
 * Fades the attached Text's colour between its start colour and blinkDstColor and back every two
 * seconds on unscaled time, restoring the start colour when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour
{
    public Color blinkDstColor;
    Color startColor;

    Text text;

    void Start()
    {
        text = GetComponent<Text>();
        startColor = text.color;
    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.PingPong on unscaled time goes 0 to 1 and back over two seconds, so blinking keeps
        // going when Time.timeScale is zero.
        text.color = Color.Lerp(startColor, blinkDstColor, Mathf.PingPong(Time.unscaledTime, 1.0f));
    }

    void OnDisable()
    {
        text.color = startColor;
    }
}
