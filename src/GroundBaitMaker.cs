/*
 * Fills a bucket with water gradually and drives the animator to match the water level. AddWater
 * queues 0.1 of water, and each Update moves a small step from the queued amount into the bucket.
 * The animation is then set to a position equal to the current water level.
 */
using UnityEngine;

public class GroundBaitMaker : MonoBehaviour
{
    //Object
    [SerializeField] private Animator animator;


    [SerializeField] private float waterInBucket;
    [SerializeField] private float waterAddBucket;
    private float groundbaitInBucket;

    private bool isAddingWaterReady = true;
    //Execute

    public void AddWater()
    {
        // A full bucket ignores the call. A new call replaces any amount still queued with 0.1
        // instead of adding to it.
        if (waterInBucket >= 1)
            return;

        waterAddBucket = 0.1f;


        isAddingWaterReady = false;
    }

    // Update is called once per frame
    void Update()
    {
        WaterController();

        // The animation "AddWater" is set on layer 2 at a normalized time equal to the water
        // level, so 0.5 water shows the clip halfway through.
        animator.Play("AddWater", 2, waterInBucket);
    }


    void WaterController()
    {
        if (waterAddBucket > 0)
        {
            // With a fixed step of 0.02, each frame moves 0.0002, so the queued 0.1 takes about
            // 500 frames to drain.
            waterInBucket += Time.fixedUnscaledDeltaTime * 0.01f;
            waterAddBucket -= Time.fixedUnscaledDeltaTime * 0.01f;
        }
        else
        {
            isAddingWaterReady = true;
        }


        // Clamping keeps both values in 0..1, and it stops the queued amount from going below zero
        // after the last step.
        waterInBucket = Mathf.Clamp01(waterInBucket);
        waterAddBucket = Mathf.Clamp01(waterAddBucket);
    }
}
