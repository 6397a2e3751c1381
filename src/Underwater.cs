/*
 * Switches fog, blur and audio depending on whether this object's height is below underwaterLevel.
 * Start saves the scene fog settings so they can be restored above water. Fog and the
 * BlurOptimized component on this object are set every frame. Audio clips change only on the frame
 * the object crosses the level, tracked by aboveWater and belowWater.
 */
using UnityEngine;

public class Underwater : MonoBehaviour {
	public Color fogCol;
	public float density;
	public float underwaterLevel = 7;
	public AudioClip above;
	public AudioClip below;
	public AudioSource ammbientSource;
	public bool audio = true;
	bool aboveWater = true;

	bool defaultFog;
	Color defaultFogColor;
	float defaultFogDensity;
	Material noSkybox;
	/// <summary>
	/// This starts false, so starting above water does not swap clips on the first frame. Starting
	/// below water still switches to the below clip, because aboveWater starts true.
	/// </summary>
	bool belowWater = false;
	
	void Start () 
	{
		defaultFog = RenderSettings.fog;
		defaultFogColor = RenderSettings.fogColor;
		defaultFogDensity = RenderSettings.fogDensity;
	}

	void Update () {
		if (transform.position.y < underwaterLevel)
		{
			RenderSettings.fog = true;
			RenderSettings.fogColor = fogCol;
			RenderSettings.fogDensity = density;
			GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
			if(aboveWater && audio){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = below;
				GetComponent<AudioSource>().volume = 1;
				ammbientSource.Pause();
				GetComponent<AudioSource>().Play();
			}
			aboveWater = false;
			belowWater = true;
		}	
		else {
			// Restoring the saved values every frame above water overwrites any fog change made
			// elsewhere after Start.
			RenderSettings.fog = defaultFog;
			RenderSettings.fogColor = defaultFogColor;
			RenderSettings.fogDensity = defaultFogDensity;
			GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
			if(belowWater && audio){
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().clip = above;
				GetComponent< AudioSource>().volume = 0.07f;
				ammbientSource.Play();
				GetComponent<AudioSource>().Play();
			}
			belowWater = false;
			aboveWater = true;
		}
	}
}
