/// <summary>
/// Debug tuning of the fish. ForceMod scales how fast FFish loses stamina; 1 is normal play.
/// </summary>
public static class FishDebugger
{
    public static float ForceMod = 1f;
}
