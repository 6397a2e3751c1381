// The map weathers, in the order of the weather dropdowns (the dropdown index is the weather id).
public enum Weather
{
    Clear,
    Cloudy,
    Overcast,
    LightRain,
    MediumRain,
    Storm
}
