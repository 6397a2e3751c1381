// The chat backend over the multiplayer service, which announces catches in the chat.
public class ChatBackendPUN : Singleton<ChatBackendPUN>
{
    /// <summary>
    /// No chat service is reached here, so the catch is not announced.
    /// </summary>
    public void SendMessageFishCatch(int fishId, float fishWeight)
    {
    }
}
