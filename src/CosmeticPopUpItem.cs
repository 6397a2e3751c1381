/*
 * A yes/no pop-up: Start shows title and content in its two Text fields, YesButton runs the stored
 * action and then destroys the pop-up, and NoButton only destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CosmeticPopUpItem : MonoBehaviour
{
    [SerializeField] Text TitleText;
    [SerializeField]  Text ContentText;
    /// <summary>
    /// title, content and action must be set before Start runs, because the strings are copied into
    /// the UI only once.
    /// </summary>
    public string title;
    public string content;
    public Action action;
    
    CharCreationUIManager charCreation;

    void Start()
    {
        charCreation = FindObjectOfType<CharCreationUIManager>();
        TitleText.text = title;
        ContentText.text = content;
    }

    void Update()
    {
        
    }

    public void YesButton()
    {
        action();
        Destroy(this.gameObject);
    }

    public void NoButton()
    {
        Destroy(this.gameObject);
    }
}
