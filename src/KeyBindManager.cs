/*
 * Builds the key-binding list. Each time the object is enabled, it finds the InputManager, clears
 * the container and creates one KeyBindListItem for each entry in inputManager.keysbind. Each row
 * gets its key, translated description, index and a reference back to this manager. Rows read and
 * write keysbind through that reference and use isSelect as a shared lock for key capture.
 * RestoreDefualt copies each defaultkey over key and rebuilds the rows. ConvertKeyToString
 * supplies the short labels the rows display.
 */
using UnityEngine;

public class KeyBindManager : MonoBehaviour
{
    public Transform containerSlot;
    public GameObject slotPrefab;
    [HideInInspector]
    public InputManager inputManager;
    public bool isSelect;


    private void OnEnable()
    {
        ShowContent();
    }

    void ShowContent()
    {
        // RestoreDefualt uses the reference found here, so OnEnable must have run before it is
        // called.
        inputManager = FindObjectOfType<InputManager>();
        GameManager.TruncateContainer(containerSlot);
        // Clearing the flag keeps a capture left unfinished before the rebuild from blocking
        // clicks on the new rows.
        isSelect = false;
        for (int i = 0; i < inputManager.keysbind.Count; i++)
        {
            // The fields below are set in the same frame as Instantiate, before the row's Start
            // reads them.
            KeyBindListItem newEntry = Instantiate(slotPrefab, containerSlot).GetComponent<KeyBindListItem>(); ;

            newEntry.keycode = inputManager.keysbind[i].key;
            // The lookup uses the upper-cased description key, so language entries are found under
            // that form.
            newEntry.DescText.text = LanguageManager.Instance.GetText(inputManager.keysbind[i].DesciptionLangKey.ToUpper());
            newEntry.indexOfKey = i;
            newEntry.keyBindManager = this;

        }

    }

    public void RestoreDefualt()
    {

        for (int i = 0; i < inputManager.keysbind.Count; i++)
        {
            inputManager.keysbind[i].key = inputManager.keysbind[i].defaultkey;
        }

        // Rebuilding makes every row create a fresh key visual from its restored key.
        ShowContent();
    }

    public string ConvertKeyToString(KeyCode key)
    {
        // Keypad keys get a NUM prefix so they stay distinct from the top-row digits. For example,
        // Keypad5 gives "NUM 5" and Alpha5 gives "5".
        switch (key)
        {
            case KeyCode.Keypad0:
                return "NUM 0";
            case KeyCode.Alpha0:
                return "0";
            case KeyCode.Keypad1:
                return "NUM 1";
            case KeyCode.Alpha1:
                return "1";
            case KeyCode.Keypad2:
                return "NUM 2";
            case KeyCode.Alpha2:
                return "2";
            case KeyCode.Keypad3:
                return "NUM 3";
            case KeyCode.Alpha3:
                return "3";
            case KeyCode.Keypad4:
                return "NUM 4";
            case KeyCode.Alpha4:
                return "4";
            case KeyCode.Keypad5:
                return "NUM 5";
            case KeyCode.Quote:
                return "'";
            case KeyCode.Alpha5:
                return "5";
            case KeyCode.Keypad6:
                return "NUM 6";
            case KeyCode.Alpha6:
                return "6";
            case KeyCode.Keypad7:
                return "NUM 7";
            case KeyCode.Alpha7:
                return "7";
            case KeyCode.Keypad8:
                return "NUM 8";
            case KeyCode.Alpha8:
                return "8";
            case KeyCode.Keypad9:
                return "NUM 9";
            case KeyCode.Alpha9:
                return "9";
            case KeyCode.LeftControl:
                return "LCTRL";
            case KeyCode.RightControl:
                return "RCTRL";
            case KeyCode.LeftShift:
                return "LSHIFT";
            case KeyCode.RightShift:
                return "RSHIFT";
            case KeyCode.LeftAlt:
                return "LALT";
            case KeyCode.RightAlt:
                return "RALT";
            case KeyCode.DownArrow:
                return "DOWN";
            case KeyCode.LeftArrow:
                return "LEFT";
            case KeyCode.RightArrow:
                return "RIGHT";
            case KeyCode.UpArrow:
                return "UP";
            case KeyCode.PageUp:
                return "PGUP";
            case KeyCode.Tab:
                // Tab keeps mixed case here; GetCurrentKey upper-cases it to TAB, while the
                // conflict text shows "Tab".
                return "Tab";
            case KeyCode.PageDown:
                return "PGDN";
            case KeyCode.KeypadMinus:
                return "NUM -";
            case KeyCode.Minus:
                return "-";
            case KeyCode.Equals:
                return "=";
            case KeyCode.KeypadPlus:
                return "NUM +";
            case KeyCode.Slash:
                return "/";
            case KeyCode.Backslash:
                return "\\";
            case KeyCode.Backspace:
                return "BACK";
            case KeyCode.Period:
                return ".";
            case KeyCode.Comma:
                return ",";
            case KeyCode.Numlock:
                return "NUM";
            case KeyCode.CapsLock:
                return "CAPS";
            case KeyCode.Mouse0:
                return "LMB";
            case KeyCode.Mouse1:
                return "RMB";
            case KeyCode.RightBracket:
                return "]";
            case KeyCode.LeftBracket:
                return "[";
            case KeyCode.KeypadDivide:
                return "NUM /";
            case KeyCode.KeypadPeriod:
                return "NUM .";
            case KeyCode.KeypadEnter:
                return "NUM ENTER";
            case KeyCode.KeypadMultiply:
                return "NUM *";

            // Unlisted keys fall back to the enum name. For example, KeyCode.W gives "W" and
            // KeyCode.F1 gives "F1".
            default:
                return key.ToString();


        }
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
