using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSettings : MonoBehaviour
{
    public string sceneName = "";

    public int sceneID;
    // Start is called before the first frame update
    void Start()
    {

        // An index of -1 means no profile is selected. The location is recorded only for a
        // selected profile.
        if (GameManager.Instance._playerData.currentPlayerProfileIndex > -1)
        {
            GameManager.Instance._playerData.Player[GameManager.Instance._playerData.currentPlayerProfileIndex].lastPlayLocationIndex = sceneID;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


}
