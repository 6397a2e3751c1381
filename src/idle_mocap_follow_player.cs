/*
 * Each frame, keeps this object at a fixed height and X offset from the player, following the
 * player's Z, and logs the player's X.
 */
using UnityEngine;

public class idle_mocap_follow_player : MonoBehaviour
{
    public GameObject Player;
    public float cameraHeight = 10;
    public float cameraDistance = 5;

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Player.transform.position;

        Debug.Log(pos.x);

        pos.y = cameraHeight;
        pos.x = cameraDistance + pos.x;

        transform.position = pos;
    }
}
