/*
 * Lights this object's Light and an optional material's emission during night hours read from the
 * sky time controller, and turns both off otherwise; it changes them only when the hour crosses a
 * bound.
 */
using UnityEngine;
using UnityEngine.AzureSky;

public class LightingByNight : MonoBehaviour
{
    /// <summary>
    /// x is the switch-on hour and y the switch-off hour; the window wraps past midnight, so with
    /// 17 and 5, hour 20 or 3 lights and hour 12 does not.
    /// </summary>
    public Vector2 timeToSwitchOnLight = new Vector2(17, 5);

    private Light light;
    public Material litLight;

    private AzureTimeController azureTimeController;

    // Start is called before the first frame update
    void Start()
    {
        azureTimeController = FindObjectOfType<AzureTimeController>();
        light = GetComponent<Light>();
    }

    void FixedUpdate()
    {
        if (azureTimeController == null || light == null)
        {
            return;
        }

        if (azureTimeController.GetTimeOfDay().x > timeToSwitchOnLight.x || azureTimeController.GetTimeOfDay().x <= timeToSwitchOnLight.y)
        {
            if (!light.enabled)
            {
                light.enabled = true;

                if (litLight != null)
                {
                    litLight.EnableKeyword("_EMISSION");
                }
            }
        }
        else
        {
            if (light.enabled)
            {
                light.enabled = false;

                if (litLight != null)
                {
                    litLight.DisableKeyword("_EMISSION");
                }
            }
        }
    }
}
