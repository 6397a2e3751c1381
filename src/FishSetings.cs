using UnityEngine;

/// <summary>
/// Holds fin and jaw bone references and has no behaviour of its own.
/// </summary>
public class FishSetings : MonoBehaviour
{

    public Transform finLBones;
    public Transform finRBones;
    public Transform jawBones;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
