// The location chat window; while its input field has focus, the chat is open and game input waits.
using UnityEngine;
using UnityEngine.UI;

public class ChatManager : Singleton<ChatManager>
{
    public InputField chatInput;

    public bool IsChatOpen
    {
        get { return chatInput != null && chatInput.isFocused; }
    }
}
