/*
 * Draws a rain toggle and, while rain is enabled, sliders for rain speed and force. Each result is
 * written straight into the water plane's rain settings.
 */
using UnityEngine;

public class RainSetting : MonoBehaviour {

	float native_width = 1920f;
	float native_height = 1080f;

	public GUIStyle Normal;
	public RealWater WaterPlane;

	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));

		// Depth 1 is lower than the 10 used by the panel scripts, and lower depth draws on top, so
		// these controls appear above those boxes.
		GUI.depth = 1;
		GUI.Label(new Rect(57.6f, 248.40001f, 288f, 43.2f), "Rain", Normal);
		bool currentState = GUI.Toggle(new Rect(115.2f, 253.8f, 57.6f, 32.399998f), WaterPlane.RainSettings.RainEnabled, " "); 
		WaterPlane.RainSettings.RainEnabled = currentState;

		// The flag is read after the toggle result is stored, so the sliders appear on the same
		// call as the click. Speed is held between 1 and 30, force between 0.01 and 1.
		if(WaterPlane.RainSettings.RainEnabled) {
			GUI.Label(new Rect(326.4f, 270f, 153.59999f, 43.2f), "Rain Speed:", Normal);
			GUI.Label(new Rect(326.4f, 324f, 153.59999f, 43.2f), "Rain Force:", Normal);

			WaterPlane.RainSettings.RainSpeed = GUI.HorizontalSlider(new Rect(470.40002f, 278.63998f, 288f, 32.399998f), WaterPlane.RainSettings.RainSpeed, 1f, 30f);
			WaterPlane.RainSettings.RainForce = GUI.HorizontalSlider(new Rect(470.40002f, 336.96002f, 288f, 32.399998f), WaterPlane.RainSettings.RainForce, 0.01f, 1f);
		}
	}
}
