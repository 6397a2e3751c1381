/*
 * Fades a footprint: timeFading counts down in physics time, then alpha drops 0.1 per second until
 * zero and the object is destroyed.
 */
using UnityEngine;

public class footPrintFadingDestroy:MonoBehaviour {

    public float timeFading=5f;
    Material footMat;
    Color _color;
    void Start() {
        footMat = GetComponent<Renderer>().material;
        _color = footMat.GetColor("_Color");
    }

    void FixedUpdate() {

        timeFading = Mathf.MoveTowards(timeFading, 0, Time.fixedDeltaTime);
        if (timeFading == 0) {
            // At alpha 1, the fade takes 10 seconds after the 5-second delay.
            _color.a = Mathf.MoveTowards(_color.a, 0, Time.fixedDeltaTime*0.1f);
            footMat.SetColor("_Color", _color);
        }

        if (_color.a == 0) {
            Destroy(gameObject);
        }

    }

}
