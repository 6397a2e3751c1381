/*
 * Marks a pellet: isInFish flags it eaten, feedValue is credited.
 */
using UnityEngine;

public class AquariumFeedBait : MonoBehaviour
{
    public bool isInFish = false;
    public float feedValue = 10.0f;

    void Start()
    {

    }

    void Update()
    {

    }
}
