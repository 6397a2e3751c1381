/*
 * Runs one row of the key-binding list. The row shows its key as a prefab chosen from KeyPrefabs
 * by key group. A click starts key capture, and OnGUI takes the next key press and writes it into
 * the shared InputManager list at indexOfKey. KeyBindManager sets keycode, indexOfKey and
 * keyBindManager right after instantiating the row, before Start builds the first key visual. The
 * manager's isSelect flag is shared by all rows, so only one row captures at a time. Every frame
 * the row checks whether another binding uses the same key.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyBindListItem : MonoBehaviour
{
    public Transform containerForKeyItem;
    KeyBindItem currentKey;
    public GameObject[] KeyPrefabs;
    public GameObject ContflictGameobject;
    public KeyCode keycode;
    public Text DescText;
    public Text ClickButtonText;
    public Text ContflictText;
    public int indexOfKey;
    [HideInInspector] public KeyBindManager keyBindManager;



    void Start()
    {
        GetCurrentKey();

        ClickButtonText.gameObject.SetActive(false);
    }

    void Update()
    {
        CheckConflict();
    }

    /// <summary>
    /// Scans all bindings and returns at the first other index with the same key, showing the
    /// marker. Each non-matching entry hides it, and a later match shows it again. Example: keys
    /// [W, A, W] with indexOfKey 0 hide at i=0 and i=1, then show at i=2.
    /// </summary>
    void CheckConflict()
    {
        for (int i = 0; i < keyBindManager.inputManager.keysbind.Count; i++)
        {
            if (keyBindManager.inputManager.keysbind[i].key == keycode && i != indexOfKey)
            {
                ContflictGameobject.gameObject.SetActive(true);
                ContflictText.text = keyBindManager.ConvertKeyToString(keycode);
                return;
            }
            else {
                ContflictGameobject.gameObject.SetActive(false);
            }
        }
    }

    public void OnGUI()
    {
        // Capture runs only while the prompt text is visible, which OnClickSetKey turns on.
        if (ClickButtonText.gameObject.activeSelf)
        {

            Event e = Event.current;
            if (e.isKey && e.type == EventType.KeyDown)
            {
                Debug.Log(e.keyCode);
                if (e.keyCode != KeyCode.None)
                {
                    // Escape and Return are skipped, so the row keeps waiting for another key.
                    if (e.keyCode == KeyCode.Escape || e.keyCode == KeyCode.Return) {
                        return;
                    }
                    keycode = e.keyCode;
                    Debug.Log("nadany key: " + keycode);
                    GetCurrentKey();

                    ClickButtonText.gameObject.SetActive(false);
                    // The next CheckConflict in every row sees this new key.
                    keyBindManager.inputManager.keysbind[indexOfKey].key = keycode;
                    keyBindManager.isSelect = false;
                }
            }
        }

    }

    public void OnClickSetKey() {

        // Another row is already capturing, so this click does nothing.
        if (keyBindManager.isSelect) return;
        ClickButtonText.gameObject.SetActive(true);
        // The key visual is hidden while waiting, and GetCurrentKey replaces it once a key
        // arrives.
        currentKey.gameObject.SetActive(false);

        keyBindManager.isSelect = true;


    }

    public void GetCurrentKey()
    {
        // The old visual is destroyed first, so the container holds one key visual at a time.
        if (currentKey)
        {
            Destroy(currentKey.gameObject);
            currentKey = null;
        }


        GameObject prefab;

        switch (keycode)
        {
            case KeyCode.Backspace:
            case KeyCode.Tab:
            case KeyCode.Return:
            case KeyCode.Delete:
            case KeyCode.Keypad0:
            case KeyCode.Keypad1:
            case KeyCode.Keypad2:
            case KeyCode.Keypad3:
            case KeyCode.Keypad4:
            case KeyCode.Keypad5:
            case KeyCode.Keypad6:
            case KeyCode.Keypad7:
            case KeyCode.Keypad8:
            case KeyCode.Keypad9:
            case KeyCode.KeypadPeriod:
            case KeyCode.KeypadDivide:
            case KeyCode.KeypadMultiply:
            case KeyCode.KeypadMinus:
            case KeyCode.KeypadPlus:
            case KeyCode.UpArrow:
            case KeyCode.DownArrow:
            case KeyCode.RightArrow:
            case KeyCode.LeftArrow:
            case KeyCode.Insert:
            case KeyCode.Home:
            case KeyCode.End:
            case KeyCode.PageUp:
            case KeyCode.PageDown:
            case KeyCode.Numlock:
            case KeyCode.CapsLock:
            case KeyCode.RightShift:
            case KeyCode.LeftShift:
            case KeyCode.RightControl:
            case KeyCode.LeftControl:
            case KeyCode.RightAlt:
            case KeyCode.LeftAlt:
                // Navigation, modifier, keypad and editing keys use the second prefab, Space and
                // KeypadEnter use the third, and all others use the first. KeyPrefabs therefore
                // needs at least three entries.
                prefab = this.KeyPrefabs[1];
                break;
            case KeyCode.Space:
            case KeyCode.KeypadEnter:
                prefab = this.KeyPrefabs[2];
                break;
            default:
                prefab = this.KeyPrefabs[0];
                break;

        }
        currentKey = Instantiate(prefab,containerForKeyItem).GetComponent<KeyBindItem>();
        currentKey.transform.localPosition = Vector3.zero;
        // This needs keyBindManager to be set, which the manager does before this row's Start.
        currentKey.keyText.text = keyBindManager.ConvertKeyToString(keycode).ToUpper();


    }



}
