using UnityEngine;

public class LoaderSceneEvent : MonoBehaviour
{

    public SceneLoader sceneLoader;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// This has no body, so calling it does nothing.
    /// </summary>
    public void LoadingDone()
    {
       
    }
}
