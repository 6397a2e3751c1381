/*
 * Finds the active player at start and writes its rounded position to a text every frame. F9
 * copies the position to the clipboard as "x,y,z". ShowMarker spawns markerPrefab at pos.
 */
using UnityEngine;
using UnityEngine.UI;

public class DCords : MonoBehaviour
{
    #region Values
    [SerializeField]
    private Text cordsText;
    
    [SerializeField]
    public GameObject markerPrefab;
    #endregion
    #region References

    public static string cordsString;
    [HideInInspector]
    public Vector3 pos;
    private FPlayer fPlayer;
    #endregion
 void Start()
 {
     // If several players are active, the last one found wins. If none is, Update does nothing.
     var g = FindObjectsOfType<FPlayer>();
            for (int i1 = 0; i1 < g.Length; i1++)
            {
                if (g[i1].gameObject.activeSelf)
                {
                    fPlayer = g[i1];
                }
            }

 }
 public void ShowMarker()
    {
        GameObject marker = Instantiate(markerPrefab);
        marker.transform.position = new Vector3(pos.x, pos.y, pos.z);
    }

    void Update()
    {
        if(fPlayer != null)
        cordsText.text = "X: " + fPlayer.gameObject.transform.position.x.ToString("F0") + " Y:" + fPlayer.gameObject.transform.position.y.ToString("F0") + " Z: " + fPlayer.gameObject.transform.position.z.ToString("F0") + " F9 - copy to clipboard";

        if (fPlayer != null && Input.GetKeyDown(KeyCode.F9))
        {
            // "F0" rounds to whole numbers, so 12.6 becomes "13".
            GUIUtility.systemCopyBuffer = fPlayer.gameObject.transform.position.x.ToString("F0") + "," + fPlayer.gameObject.transform.position.y.ToString("F0") + "," + fPlayer.gameObject.transform.position.z.ToString("F0");
        }
    }
}
