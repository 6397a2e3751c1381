/*
 * On start, gives the WaterSystem on this object the serialized profile and forces every settings
 * tab to refresh. Without the refresh, the new profile would not be applied to the water.
 */
using KWS;

using UnityEngine;

public class KWS_CustomLoader : MonoBehaviour
{
    [SerializeField] private WaterSystemScriptableData _ProfileSetting;


    // Start is called before the first frame update
    void Start()
    {
        var _WaterSystem = GetComponent<WaterSystem>();
        _WaterSystem.Settings = _ProfileSetting;
        _WaterSystem.ForceUpdateWaterSettings(WaterSystem.WaterTab.All);
    }  

    void Validate()
    {
  

    }

}
