/*
 * Sways this object around its start pose with a ping-pong tilt about the X axis and a small
 * leftward shift, both scaled by a WindZone found in the scene.
 */
using UnityEngine;

public class WindEffect : MonoBehaviour
{
    private WindZone windZone;

    private Vector3 startRotation;
    private Vector3 startPosition;

    private float StartDelay;
    private void Start()
    {
        windZone = FindObjectOfType<WindZone>();

        startRotation = transform.localEulerAngles;
        startPosition = transform.position;

        // A random factor in [0,1] scales the sway speed so objects move out of phase; 0 stops the
        // sway.
        StartDelay = Random.Range(0f, 1f);
    }

    private void FixedUpdate()
    {
        transform.localEulerAngles = startRotation + Vector3.left * Mathf.PingPong(Time.time * windZone.windTurbulence * .2f * StartDelay, windZone.windMain * 5);
        transform.position = startPosition + Vector3.left * Mathf.PingPong(Time.time * windZone.windTurbulence * .1f * StartDelay, windZone.windMain * .1f);

    }
}
