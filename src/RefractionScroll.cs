using UnityEngine;

public class RefractionScroll : MonoBehaviour {

	public Vector2 bumpMap1Speed;
	Vector2 bumpMap1UV;

	Renderer rend;

	// Use this for initialization
	void Start () {
		// Runs once in Start, so inspector speeds are ten times the UV offset per second.
		bumpMap1Speed /= 10;
		rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {

		// The offset is computed from absolute time, not accumulated, so it never drifts.
		bumpMap1UV.x = Time.time * bumpMap1Speed.x;
		bumpMap1UV.y = Time.time * bumpMap1Speed.y;

		rend.material.SetTextureOffset("_AltMap", bumpMap1UV);
	}
}
