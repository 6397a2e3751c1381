using UnityEngine;

/// <summary>
/// Start, Update and OnDestroy are empty, so attaching this has no effect.
/// </summary>
public class DeactivateGamePlay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy()
    {
    }
}
