/*
 * Handles a feeder in the water. Each frame it plays a particle effect while the feeder sits at
 * the surface, and it freezes the feeder's water displacement while the attached rod has a fish
 * on.
 */
using UnityEngine;
using UFS2.Definitions;
using UFS2.Gameplay;

public class FFeeder : MonoBehaviour
{
    [HideInInspector] public new Rigidbody rigidbody;
    [HideInInspector] public FWaterDisplacement waterDisplacement;

    public ParticleSystem smuuggeParticle;

    [HideInInspector] public FRod currentRod;

    private void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        waterDisplacement = GetComponent<FWaterDisplacement>();
    }

    private void Update()
    {
        ShowWaterFX();

        if (!currentRod)
            return;

        // Freeze is set from the rod's state every frame, so it releases as soon as the fish is
        // gone.
        if (currentRod.currentFish)
            waterDisplacement.isFreeze = true;
        else
            waterDisplacement.isFreeze = false;

    }

    private void ShowWaterFX()
    {
        if (smuuggeParticle == null)
        {
            return;
        }
        // The surface band is water height ±0.1, with the lower bound included: with water at 2.0,
        // a Y from 1.9 up to but not including 2.1 plays the effect.
        if (waterDisplacement.waterHeightPosition - 0.1f <= transform.position.y && waterDisplacement.waterHeightPosition + 0.1f > transform.position.y)
        {
            if (!smuuggeParticle.isEmitting)
            {
                smuuggeParticle.Play();
            }
        }
        else
        {
            if (smuuggeParticle.isPlaying)
            {
                smuuggeParticle.Stop();
            }
        }
    }
}
