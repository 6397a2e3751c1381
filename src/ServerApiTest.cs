/*
 * Small Unity components: a Shift+B check that starts a server API test when none is running, an
 * LED whose emission colour follows audio playback and rod state, a list item that passes its id
 * to InstallSignalizer, and a holder for a loading label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerApiTest : MonoBehaviour
{
    [SerializeField] private Image ApiTestUI_prefab;
    private Image ApiTestUI;

    void Update()
    {
        //Request to test server API.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.B) && !ServerManager.Instance.apiTestRunning)
        {
            // GetKeyDown is true only on the frame B goes down while LeftShift is held, so holding
            // the keys starts at most one test. The apiTestRunning flag on ServerManager blocks a
            // second start.
            StartTest();
        }
    }

    private void StartTest()
    {
    }
}

public class BiteSignalizer : MonoBehaviour
{
    public int indexOfLedMaterial = 1;
    public Color standLedColor;
    public Color readyLedColor;
    public Color signalLedColor;

    private AudioSource signalAudio;

    public Renderer ledRenderer;
    private Material ledMaterial;

    public bool isRodDroped;
    public bool isSignalEmitted;

    void Start()
    {
        signalAudio = GetComponent<AudioSource>();

        // Start reads indexOfLedMaterial once, so changing it later has no effect.
        // Renderer.materials gives per-renderer instances, so SetColor tints only this LED.
        ledMaterial = ledRenderer.GetComponent<Renderer>().materials[indexOfLedMaterial];
    }

    void Update()
    {
        // Playback takes priority: while the clip plays, the signal colour shows whatever
        // isRodDroped is. When it stops, the rod flag picks the ready or stand colour.
        if (signalAudio.isPlaying)
        {
            isSignalEmitted = true;

            //Set led material signal color.
            ledMaterial.SetColor("_EmissionColor", signalLedColor);
        }
        else
        {
            isSignalEmitted = false;

            //Set led material on stand color.
            if (!isRodDroped)
            {
                ledMaterial.SetColor("_EmissionColor", standLedColor);
            }
            else
            {
                ledMaterial.SetColor("_EmissionColor", readyLedColor);
            }
        }
    }

    public void PlaySignal()
    {
        // Calls made while the clip is playing are ignored, so the clip is not restarted mid-play.
        if (!signalAudio.isPlaying)
        {
            signalAudio.Play();
        }
    }
}

public class SignalizerItem : MonoBehaviour
{
    public int uniqueId = -1;
    public Image icon;
    public Text nametext;

    private InstallSignalizer installSignalizer;

    void Start()
    {
        // SelectSignalizator relies on an InstallSignalizer being in the scene by the time Start
        // runs.
        installSignalizer = FindObjectOfType<InstallSignalizer>();
    }

    void Update()
    {

    }

    public void SelectSignalizator()
    {
        installSignalizer.SelectSignalizerEquip(uniqueId);
    }
}

public class LoadingProfilesMask : MonoBehaviour
{
    public Text loadingText;

    void Start()
    {

    }

    void Update()
    {

    }
}
