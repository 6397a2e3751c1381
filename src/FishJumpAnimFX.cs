/*
 * Drives a fish model's jump visuals and effects, and expects its parent to hold the FishMovement
 * whose animator and deepProbe it reads. Start spawns a caustic effect as a child of that parent
 * and keeps its particle system. Update stops that system once deepProbe.y is no longer below 0.5,
 * and nothing here restarts it. The public methods set the animator's jump flag or spawn ripple
 * and splash effects scaled from the parent.
 */
using UnityEngine;

public class FishJumpAnimFX : MonoBehaviour
{
    public GameObject ripleFX;
    public GameObject causticFX;
    public GameObject splashFX;

    private FishMovement fishMovement;
    private ParticleSystem fishFoamSystem;

    private void Start()
    {
        fishMovement = transform.parent.GetComponent<FishMovement>();
        ShowCausticFishFX();
    }

    private void Update()
    {
        if (fishFoamSystem != null)
        {
            if (!(fishMovement.deepProbe.y < 0.5f))
            {
                if (fishFoamSystem.isPlaying)
                {
                    fishFoamSystem.Stop();
                }
            }
        }
    }

    public void StartJumpFishModel()
    {
        fishMovement.fishStats.fishAnimator.SetBool("jump", true);
    }

    public void StopJumpFishModel()
    {
        fishMovement.fishStats.fishAnimator.SetBool("jump", false);
    }

    public void ShowRipleFishFX()
    {
        var fx = Instantiate(ripleFX, transform.position, Quaternion.identity);
        fx.transform.localScale = transform.parent.localScale * 0.5f;
    }

    public void ShowSplashFishFX()
    {
        var fx = Instantiate(splashFX, transform.position, Quaternion.identity);
        fx.transform.localScale = transform.parent.localScale * 0.17f;
        // Splash height comes from deepProbe.z, not from the model's own y.
        fx.transform.position = new Vector3(fx.transform.position.x, fishMovement.deepProbe.z, fx.transform.position.z);
    }

    public void ShowCausticFishFX()
    {
        var fx = Instantiate(causticFX, transform.position, Quaternion.identity, transform.parent);
        fishFoamSystem = fx.GetComponent<ParticleSystem>();
    }
}
