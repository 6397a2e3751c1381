using UnityEngine;

/// <summary>
/// Holds spool and line materials and a strength value and has no behaviour.
/// </summary>
public class FLine : MonoBehaviour
{
    public Material szpulaMat;
    public Material lineMat;
    public float strength = 1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
