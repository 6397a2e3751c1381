/*
 * Draws six quality buttons on a GUI scaled from a 1920x1080 layout. Each button sets the water
 * plane's quality and calls Reset. It then sets the input smoothing blur radius, which runs 0, 1,
 * 2, 2, 3 and 4 from V.Low to Extreme, and fixes the smoothing level at 3.
 */
using UnityEngine;

public class QualitySetting : MonoBehaviour {

	float native_width = 1920f;
	float native_height = 1080f;

	public RealWater WaterPlane;

	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));

		if(GUI.Button(new Rect(57.6f, 172.8f, 96f, 43.2f), "V.Low")){
			WaterPlane.quality = RealWater.Quality.VeryLow;
			// The smoothing fields are written after Reset, so whatever Reset leaves in them is
			// overwritten by this button's values.
			WaterPlane.Reset();
			WaterPlane.InputSmoothingSettings.BlurRadius	 = 0;
			WaterPlane.InputSmoothingSettings.SmoothingLevel = 3;
		}
		if(GUI.Button(new Rect(172.8f, 172.8f, 96f, 43.2f), "Low")){
			WaterPlane.quality = RealWater.Quality.Low;
			WaterPlane.Reset();
			WaterPlane.InputSmoothingSettings.BlurRadius 	 = 1;
			WaterPlane.InputSmoothingSettings.SmoothingLevel = 3;

		}
		if (GUI.Button (new Rect (288f, 172.8f, 96f, 43.2f), "Med")) { 
			WaterPlane.quality = RealWater.Quality.Medium;
			WaterPlane.Reset();
			WaterPlane.InputSmoothingSettings.BlurRadius	 = 2;
			WaterPlane.InputSmoothingSettings.SmoothingLevel = 3;
		}
		if (GUI.Button (new Rect (403.19998f, 172.8f, 96f, 43.2f), "High")) {
			WaterPlane.quality = RealWater.Quality.High;
			WaterPlane.Reset();
			WaterPlane.InputSmoothingSettings.BlurRadius	 = 2;
			WaterPlane.InputSmoothingSettings.SmoothingLevel = 3;

		}
		if (GUI.Button (new Rect (518.4f, 172.8f, 96f, 43.2f), "V.High")) {
			WaterPlane.quality = RealWater.Quality.VeryHigh;
			WaterPlane.Reset();
			WaterPlane.InputSmoothingSettings.BlurRadius	 = 3;
			WaterPlane.InputSmoothingSettings.SmoothingLevel = 3;
		}
		if (GUI.Button (new Rect (633.60004f, 172.8f, 105.6f, 43.2f), "Extreme")) {
			WaterPlane.quality = RealWater.Quality.Extreme;
			WaterPlane.Reset();
			WaterPlane.InputSmoothingSettings.BlurRadius	 = 4;
			WaterPlane.InputSmoothingSettings.SmoothingLevel = 3;

		}
	}
}
