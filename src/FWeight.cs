using UnityEngine;

/// <summary>
/// Holds weight objects; Start and Update currently do nothing.
/// </summary>
public class FWeight : MonoBehaviour
{
    public GameObject[] weightObjects;
    /// <summary>
    /// Public for scripts, but hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public float weight;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
