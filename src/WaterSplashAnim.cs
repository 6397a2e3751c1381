using UnityEngine;


/// <summary>
/// Flipbook splash that swaps textures on its planes each physics step and turns toward the camera.
/// It plays a sound and can remove itself when done.
/// </summary>
public class WaterSplashAnim : MonoBehaviour
{
    #region Unity Methods

    //Przywołanie wymaganych komponentów
    //Sprawdzane jest, czy byt ma usunąc obiekt po czasie
    //Ustwanienie AudioSource splasha
    void Start()
    {
        // Removing the TimedObjectDestructor keeps the splash alive past that timer.
        if (!DestroyByTime) Destroy(GetComponent<UnityStandardAssets.Utility.TimedObjectDestructor>());
        m_AudioSource = GetComponent<AudioSource>();
    }

    //Metoda FixedUpdate jest wyłączona gdy obiekt rozpoczyna animację
    private void FixedUpdate()
    {
        if (directionOnCamera)
            if(Camera.main != null)
            {
                // Using the camera position at the splash's own height turns the plane only around
                // the vertical axis.
                Vector3 dir = new Vector3(Camera.main.transform.position.x, transform.position.y, Camera.main.transform.position.z);
                transform.LookAt(dir);
            }

        // Frames advance per FixedUpdate, so playback speed follows the fixed timestep rather than
        // the frame rate.
        playingAnim();
    }

    //Klasa uruchamia animację poprzez podmiane tekstur
    //Nie używa odtwarzacza animacji
    private void playingAnim()
    {
        if (isAnimDone)
            return;

        playSound();

        for (int i = 0; i < planesToRender.Length; i++)
        {
            planesToRender[i].material.mainTexture = splashesTextures[currentFrame];
        }

        // With 10 textures and a frameStep of 2, frames 0, 2, 4, 6 and 8 are shown. Reaching 8
        // ends or wraps the cycle.
        if (currentFrame >= splashesTextures.Length - 2)
        {
            currentFrame = 0;
            if (!loop)
            {
                isAnimDone = true;
                if (DestroyByDone)
                    Destroy(gameObject);
            }

            return;
        }
        else
            currentFrame += frameStep;
    }

    //Przypisanie wartości po uruchomieniu obiektu
    private void OnEnable()
    {
        // Resetting here makes a re-enabled splash play again from its first frame.
        isAnimDone = false;
        currentFrame = 0;
    }

    //Metoda odpowiedzialna za zagranie 
    private void playSound()
    {
        if (m_AudioSource.isPlaying)
            return;

        if (m_soundsSplash.Length != 0)
        {
            // Slot 0 holds the clip played last. Picking from 1 up and swapping it into 0 means no
            // clip plays twice in a row. For example, [A,B,C] picking C becomes [C,B,A].
            int id = m_soundsSplash.Length > 1 ? Random.Range(1, m_soundsSplash.Length) : 0;
            m_AudioSource.clip = m_soundsSplash[id];
            m_AudioSource.PlayOneShot(m_AudioSource.clip, .3f);
            m_soundsSplash[id] = m_soundsSplash[0];
            m_soundsSplash[0] = m_AudioSource.clip;
        }
    }

    #endregion

    #region Animation References

    //Jeżeli true, pętla animatora będzie zapętlona aż
    //do usunięcia obiektu
    [SerializeField]
    private bool loop = true;

    //Jeżeli true - obiekt będzie patrzył zawsze na obiekt podmienionej kamery
    [SerializeField]
    private bool directionOnCamera = true;

    //Jeżeli true - obiekt po czasie zniknie
    [SerializeField]
    private bool DestroyByTime = true;

    //Jeżeli true - obiekt po czasie zniknie
    [SerializeField]
    private bool DestroyByDone = true;

    //Krok animacji może wyścieś do kilku
    public int frameStep = 2;

    //Tekstury poszczególnych klatek animacji
    public Texture2D[] splashesTextures;

    //planes to render - obiekt meshów, które mają być zmienione
    public Renderer[] planesToRender;

    //Aktualna klatka animacji
    private int currentFrame = 0;

    //Czy animacja została zakończona?
    private bool isAnimDone = false;

    //AudioSource
    private AudioSource m_AudioSource;

    //Tablica dźwięków splasha
    [SerializeField]
    private AudioClip[] m_soundsSplash;

    #endregion
}
