/*
 * Fades every active Image and Text under this object in or out. Each fade first snaps all child
 * CanvasRenderers to alpha 0 or 1, and CrossFadeAlpha then tweens Images and Texts to fadeUpValue
 * or 0 over time_fade seconds, ignoring the time scale. Start and OnEnable use the fade_Type
 * field. StartFade takes the direction as an argument and also overwrites time_fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fading : MonoBehaviour
{
    public float time_fade = 1f;
    public float fadeUpValue = 1f;
    public enum fade_type
    {
        Up,
        Down
    }
    public fade_type fade_Type;
       
    void Start()
    {
           
        // On the first activation OnEnable has already run, so this repeats the same reset and
        // fade. Later re-enables go through OnEnable only.
        if (fade_Type == fade_type.Up) {
            SetAlpha(0);
            FadeIn();

        }
        if(fade_Type == fade_type.Down)
        {
            SetAlpha(1);
            FadeOut();
        }
    }

    void OnEnable()
    {
        if (fade_Type == fade_type.Up)
        {
             
            SetAlpha(0);
            FadeIn();

        }
        if (fade_Type == fade_type.Down)
        {
            SetAlpha(1);
            FadeOut();
        }

    }

    public void StartFade(fade_type type, float time=1f)
    {
        // The new duration stays in the field, so later OnEnable fades use it too.
        time_fade = time;
        if (type == fade_type.Up)
        {
            
            SetAlpha(0);
            FadeIn();

        }
        if (type == fade_type.Down)
        {
            SetAlpha(1);
            FadeOut();
        }
    }
      
    void SetAlpha(float val)
    {
        // Writing the renderer alpha directly sets the value that CrossFadeAlpha tweens from, so
        // each fade starts fully hidden or fully shown.
        foreach (CanvasRenderer rend in GetComponentsInChildren<CanvasRenderer>())
        {
            rend.SetAlpha(val);
        }
    }


    void FadeIn()
    {
           
        foreach (Image rend in GetComponentsInChildren<Image>())
        {
                // fadeUpValue is the final alpha. For example, 1 fades fully in and 0.5 stops half
                // transparent. The true argument makes the tween ignore Time.timeScale.
                rend.CrossFadeAlpha(fadeUpValue, time_fade, true);
        }
        foreach(Text text in GetComponentsInChildren<Text>()){
                text.CrossFadeAlpha(fadeUpValue, time_fade, true);
        }
       
    }

    void FadeOut()
    {
            
        foreach (Image rend in GetComponentsInChildren<Image>())
        {
                rend.CrossFadeAlpha(0f, time_fade,true);
        }
        foreach (Text text in GetComponentsInChildren<Text>())
        {
            text.CrossFadeAlpha(0f, time_fade,true);
        }
    }
}
