/*
 * Draws a settings panel that edits a RealWaterNormalMap plane, a speed manager and six water
 * colliders through immediate-mode GUI controls. The resolution buttons put one of three
 * normal-map textures into the water and onto the detail or bump slot of four plane materials.
 * Sliders and toggles read the live value and write their result straight back. Input force is
 * kept locally and is pushed to the colliders only when its slider value changes.
 */
using UnityEngine;

public class FullPlaneGUI :  MonoBehaviour {
	float native_width = 1920f;
	float native_height = 1080f;
	public RealWaterSpeedManager speedManager;
	public RealWaterNormalMap WaterPlane;
	public GUIStyle Title;
	public GameObject plane;
	public GameObject refractionPlane;
	public GameObject botPlane;
	public GameObject botRefractionPlane;

	public Texture2D x256;
	public Texture2D x360;
	public Texture2D x512;
	float inputForce = 1;
	float inputForcePrev = 1;

	public GUIStyle Normal;

	public RealWaterCollider[] colliders = new RealWaterCollider[6];

	void OnGUI(){
		
		// The layout is authored in 1920x1080 units. At 1280x720, rx = ry = 0.6667, so the
		// 729.6-wide box draws about 486 pixels wide. A different aspect ratio stretches the two
		// axes unevenly.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.depth = 10;
		GUI.Box (new Rect (38.399998f, 54f, 729.6f, 432f), "");

		GUI.Label(new Rect(57.6f, 75.6f, 288f, 43.2f), "RealWater Settings", Title);
		GUI.Label(new Rect(57.6f, 140.4f, 288f, 151.2f), "Image Size: (" + WaterPlane.GetRows() + "x" + WaterPlane.GetCols() + ")", Normal);


		// Each resolution button assigns normalMap before calling Reset, so Reset runs with the
		// chosen texture. The same texture then goes into _DetailNormalMap on the two surface
		// planes and into _BumpMap on the two refraction planes.
		if(GUI.Button(new Rect(57.6f, 172.8f, 115.2f, 43.2f), "256x256")){
			WaterPlane.normalMap = x256;
			WaterPlane.Reset();
			plane.GetComponent<Renderer>().material.SetTexture ("_DetailNormalMap", x256);
			botPlane.GetComponent<Renderer>().material.SetTexture ("_DetailNormalMap", x256);
			botRefractionPlane.GetComponent<Renderer>().material.SetTexture ("_BumpMap", x256);
			refractionPlane.GetComponent<Renderer>().material.SetTexture ("_BumpMap", x256);
		}
		if (GUI.Button (new Rect (192f, 172.8f, 115.2f, 43.2f), "360x360")) {
			WaterPlane.normalMap = x360;
			WaterPlane.Reset();
			plane.GetComponent<Renderer>().material.SetTexture ("_DetailNormalMap", x360);
			botPlane.GetComponent<Renderer>().material.SetTexture ("_DetailNormalMap", x360);
			botRefractionPlane.GetComponent<Renderer>().material.SetTexture ("_BumpMap", x360);
			refractionPlane.GetComponent<Renderer>().material.SetTexture ("_BumpMap", x360);
		}
		if (GUI.Button (new Rect (326.4f, 172.8f, 115.2f, 43.2f), "512x512")) {
			WaterPlane.normalMap = x512;
			WaterPlane.Reset();
			plane.GetComponent<Renderer>().material.SetTexture ("_DetailNormalMap", x512);
			botPlane.GetComponent<Renderer>().material.SetTexture ("_DetailNormalMap", x512);
			botRefractionPlane.GetComponent<Renderer>().material.SetTexture ("_BumpMap", x512);
			refractionPlane.GetComponent<Renderer>().material.SetTexture ("_BumpMap", x512);
		}

		// F0 rounds only the display, so a speed of 12.6 shows as 13. The slider below keeps the
		// unrounded value, held between 0 and 50.
		GUI.Label(new Rect(57.6f, 237.6f, 288f, 43.2f), "Speed: " + speedManager.Speed.ToString ("F0") + " ", Normal);
		speedManager.Speed =  GUI.HorizontalSlider(new Rect(211.2f, 246.24f, 288f, 32.399998f), speedManager.Speed, 0.0f, 50.0f);

		GUI.Label(new Rect(57.6f, 280.8f, 288f, 43.2f), "Damping: " + WaterPlane.Damping.ToString("F2"), Normal);
		WaterPlane.Damping = GUI.HorizontalSlider(new Rect(211.2f, 285.12f, 288f, 32.399998f), WaterPlane.Damping, 0.8f, 0.99f); 

		GUI.Label(new Rect(57.6f, 324f, 288f, 43.2f), "Input Force: " + inputForce.ToString("F1"), Normal);
		inputForce =  GUI.HorizontalSlider(new Rect(230.4f, 329.4f, 288f, 32.399998f), inputForce, 0.1f, 1.0f);

		// Comparing with the previous value means the colliders are written only on calls where
		// the slider moved. The loop touches indexes 0 to 5, so all six entries of colliders must
		// be assigned.
		if(inputForcePrev != inputForce){
			for(int i=0; i<6; i++){
				colliders[i].InputForce = inputForce;
			}
			inputForcePrev = inputForce;
		}

		GUI.Label(new Rect(57.6f, 367.2f, 288f, 43.2f), "Obstructions: ", Normal);
		// A toggle returns its current state when it is not clicked. Assigning it back on every
		// call therefore leaves the setting unchanged until the user clicks.
		WaterPlane.obstructionSettings.ObstructionsEnabled = GUI.Toggle(new Rect(268.8f, 367.74f, 60.288f, 32.399998f), WaterPlane.obstructionSettings.ObstructionsEnabled, "");

		GUI.Label(new Rect(57.6f, 410.4f, 288f, 43.2f), "Obstruction Texture: ", Normal);
		WaterPlane.obstructionTextureSettings.ObstructionTexturesEnabled = GUI.Toggle(new Rect(268.8f, 410.94f, 60.288f, 32.399998f), WaterPlane.obstructionTextureSettings.ObstructionTexturesEnabled, "");
				
	}

}
