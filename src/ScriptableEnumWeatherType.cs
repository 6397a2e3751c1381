// Asset holding the chosen map weather; the map and multiplayer menus read and set it by weather id.
using UnityEngine;

public class ScriptableEnumWeatherType : ScriptableObject
{
    public Weather Value;

    public int GetWeatherId()
    {
        return (int)Value;
    }

    public void SetWeather(int weatherId)
    {
        Value = (Weather)weatherId;
    }
}
