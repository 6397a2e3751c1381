/*
 * Shows one page of a paged news window and lets the player step through it. UpdateWindowSystem
 * fills the public fields right after instantiating the prefab, and Start copies them into the UI.
 * The page buttons then read further pages straight from that system's classList, using the
 * listSize cached at creation, so the list must not shrink while the window is open. Close removes
 * the whole window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewsItem : MonoBehaviour
{
    [SerializeField]
    private Image newsImage;
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI contentText;
    [SerializeField]
    private TextMeshProUGUI pagesText;

    [SerializeField]
    private Button prevPageButton;
    [SerializeField]
    private Button nextPageButton;
    [SerializeField]
    private Button closeButton;

    [HideInInspector]
    public UpdateWindowSystem updateWindowSystem;

    public Sprite image;
    public string title;
    public string content;
    public int actualIndex;
    public int listSize;


    public void Start()
    {
        prevPageButton.onClick.AddListener(PrevPage);
        nextPageButton.onClick.AddListener(NextPage);
        closeButton.onClick.AddListener(Close);
        newsImage.sprite = image;
        titleText.text = title;
        contentText.text = content;
        // The counter is one-based: index 0 of a three-item list reads 1/3.
        pagesText.text = (actualIndex + 1).ToString() + "/" + listSize.ToString();
    }

    private void NextPage()
    {
        // Stops at the last page, so on the final page the button does nothing.
        if(actualIndex < listSize - 1)
        {
            actualIndex++;
            newsImage.sprite = updateWindowSystem.classList[actualIndex].image;
            titleText.text = updateWindowSystem.classList[actualIndex].title;
            contentText.text = updateWindowSystem.classList[actualIndex].contnet;
            pagesText.text = (actualIndex + 1).ToString() + "/" + listSize.ToString();
        }
    }
    private void PrevPage()
    {
        // Mirror of NextPage: it does not wrap below the first page.
        if (actualIndex > 0)
        {
            actualIndex--;
            newsImage.sprite = updateWindowSystem.classList[actualIndex].image;
            titleText.text = updateWindowSystem.classList[actualIndex].title;
            contentText.text = updateWindowSystem.classList[actualIndex].contnet;
            pagesText.text = (actualIndex + 1).ToString() + "/" + listSize.ToString();
        }
    }

    private void Close()
    {
        Destroy(this.gameObject);
    }
}
