// The periods of the day, in the order of the time-of-day dropdowns (the dropdown index is cast to it).
public enum TimeOfDay
{
    Morning,
    Noon,
    Evening,
    Night
}
