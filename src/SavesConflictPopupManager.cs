/*
 * Turns the save-conflict popup's three buttons into static events. On enable, each assigned
 * button gets a listener that raises OnLoadCloudButtonClick, OnUsePrefsButtonClick or
 * OnDoNothingButtonClick, and on disable those buttons' runtime listeners are cleared. Because the
 * events are static, subscribers hear clicks from whichever popup instance is active without
 * holding a reference to it.
 */
using UnityEngine;
using UnityEngine.UI;
public class SavesConflictPopupManager : MonoBehaviour
{
    public delegate void LoadCloudButtonClickEvent();
    public static event LoadCloudButtonClickEvent OnLoadCloudButtonClick;
    public delegate void UseLocalButtonClickEvent();
    public static event UseLocalButtonClickEvent OnUsePrefsButtonClick;
    public delegate void DoNothingButtonClickEvent();
    public static event DoNothingButtonClickEvent OnDoNothingButtonClick;
    [SerializeField]
    private Button UsePrefsSaveButton;
    [SerializeField]
    private Button LoadCloudButton;
    [SerializeField]
    private Button DoNothingButton;
    [SerializeField]
    private Text PopupDescription;


    private void OnEnable()
    {
        // The null checks let a popup leave out any of the buttons.
        if (LoadCloudButton != null)
            LoadCloudButton.onClick.AddListener(InvokeLoadCloudButtonClickEvent);
        if (UsePrefsSaveButton != null)
            UsePrefsSaveButton.onClick.AddListener(InvokeUseLocalButtonClickEvent);
        if (DoNothingButton != null)
            DoNothingButton.onClick.AddListener(InvokeDoNothingButtonClickEvent);
    }

    public void SetPopupDescription(string description)
    { 
        PopupDescription.text = description;
    }

    private void InvokeLoadCloudButtonClickEvent()
    {
        // The null-conditional invoke makes a click with no subscribers do nothing.
        OnLoadCloudButtonClick?.Invoke();
    }

    private void InvokeUseLocalButtonClickEvent()
    {
        OnUsePrefsButtonClick?.Invoke();
    }

    private void InvokeDoNothingButtonClickEvent()
    {
        OnDoNothingButtonClick?.Invoke();
    }

    private void OnDisable()
    {
        // RemoveAllListeners clears every runtime listener on the button, including those added by
        // other scripts, so enabling again does not stack duplicates.
        if (LoadCloudButton != null)
            LoadCloudButton.onClick.RemoveAllListeners();
        if (UsePrefsSaveButton != null)
            UsePrefsSaveButton.onClick.RemoveAllListeners();
        if (DoNothingButton != null)
            DoNothingButton.onClick.RemoveAllListeners();
    }
}
