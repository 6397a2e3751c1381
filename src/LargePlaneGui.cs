/*
 * Draws a settings panel for a large water plane on a GUI scaled from a 1920x1080 layout. It edits
 * damping, simulation speed, simulation area size, one collider's input force and the
 * obstruction-texture toggle. Each control reads the live value from its component and writes the
 * result back on every OnGUI call.
 */
using UnityEngine;

public class LargePlaneGui : MonoBehaviour {
	float native_width = 1920f;
	float native_height = 1080f;

	public GUIStyle SubTitle;
	public RealWaterCollider Controller1;
	public RealWaterSpeedManager speedManager;
	public RealWaterNormalMap WaterPlane;
	public GUIStyle Normal;
	public GUIStyle Title;
	float inputForce = 0.717f;
	float inputForcePrev = 0.717f;

	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.depth = 10;
		GUI.Box (new Rect (38.399998f, 81f, 729.6f, 324f), "");

		GUI.Label(new Rect(57.6f, 97.200005f, 288f, 43.2f), "RealWater Settings", Title);

		GUI.Label(new Rect(57.6f, 162f, 288f, 43.2f), "Damping: " + WaterPlane.Damping.ToString("F2"), Normal);
		WaterPlane.Damping = GUI.HorizontalSlider(new Rect(211.2f, 166.31999f, 288f, 32.399998f), WaterPlane.Damping, 0.8f, 0.99f);

		GUI.Label(new Rect(57.6f, 205.2f, 288f, 43.2f), "Speed: " + speedManager.Speed.ToString ("F0"), Normal);
		speedManager.Speed =  GUI.HorizontalSlider(new Rect(211.2f, 209.52f, 288f, 32.399998f), speedManager.Speed, 10.0f, 100.0f);

		GUI.Label(new Rect(57.6f, 248.40001f, 288f, 43.2f), "Simulation Area: " + WaterPlane.simulationSettings.simSize.ToString ("F0") + "x" + WaterPlane.simulationSettings.simSize.ToString ("F0"), Normal);
		// The slider works in floats and the cast to int truncates, so dragging to 150.8 stores
		// 150, within the 90 to 300 range.
		WaterPlane.simulationSettings.simSize =  (int)GUI.HorizontalSlider(new Rect(326.4f, 252.72f, 288f, 32.399998f), (float)WaterPlane.simulationSettings.simSize, 90.0f, 300.0f);

		GUI.Label(new Rect(57.6f, 291.6f, 288f, 43.2f), "Input Force: " + Controller1.InputForce.ToString("F2"), Normal);
		// The slider starts from Controller1.InputForce rather than the local field, so a change
		// made elsewhere is shown here. The value is written back only when it differs from the
		// last one written.
		inputForce =  GUI.HorizontalSlider(new Rect(230.4f, 295.91998f, 288f, 32.399998f), Controller1.InputForce, 0.1f, 1.0f);

		if(inputForcePrev != inputForce){
			Controller1.InputForce = inputForce;
			inputForcePrev = inputForce;
		}


		GUI.Label(new Rect(57.6f, 334.8f, 288f, 43.2f), "Obstruction Texture: ", Normal);
		WaterPlane.obstructionTextureSettings.ObstructionTexturesEnabled = GUI.Toggle(new Rect(268.8f, 334.8f, 60.288f, 32.399998f), WaterPlane.obstructionTextureSettings.ObstructionTexturesEnabled, "");

	}
}
