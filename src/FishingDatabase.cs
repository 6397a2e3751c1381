// Shared game codes; the message box type codes that LocationMap passes to GameManager.CreateMessageBox.
public static class FishingDatabase
{
    /// <summary>
    /// Type codes of the message boxes. The other codes in use are plain numbers at their callers,
    /// see MessageBoxScript.
    /// </summary>
    public enum MessageBoxType
    {
        YouWantSwitchSpawnPoint = 2
    }
}
