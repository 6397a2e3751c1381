/*
 * Draws a cyan editor gizmo column under the object unless hidden. ShowHideMarker toggles the
 * flag.
 */
using UnityEngine;

public class DCoordsMarker : MonoBehaviour
{   
    [SerializeField]
    private bool HideMarker;

    void Start()
    {
        // Entering play mode resets the marker to visible, whatever the inspector holds.
        HideMarker = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public bool getHimdeMarker()
    {
        return HideMarker;
    }
    public void ShowHideMarker()
    {
        HideMarker = !HideMarker;
    }

    void OnDrawGizmos()
    {
        if(!HideMarker)
        {
        Gizmos.color = Color.cyan;

        // The box is 1 x 100 x 1, centered at height 0 under the object's x and z.
        Gizmos.DrawWireCube(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(1, 100, 1));
        }
    }

}
