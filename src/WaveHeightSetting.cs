/*
 * Draws a wave height slider on a GUI scaled from a 1920x1080 layout.
 */
using UnityEngine;

public class WaveHeightSetting : MonoBehaviour {

	float native_width = 1920f;
	float native_height = 1080f;

	public GUIStyle Normal;
	public RealWater WaterPlane;

	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));

		GUI.Label(new Rect(57.6f, 399.6f, 288f, 43.2f), "Wave height: ", Normal);
		// The slider's left end is -0.1 and its right end is -5.0, so dragging right makes
		// WaveHeight more negative.
		WaterPlane.WaveHeight = GUI.HorizontalSlider(new Rect(230.4f, 410.4f, 288f, 32.399998f), WaterPlane.WaveHeight, -0.1f, -5.0f);
	}

}
