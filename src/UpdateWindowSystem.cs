/*
 * Opens the news window. It instantiates the NewsItem prefab under the scene's MainGameScene
 * object and hands it the entry at startIndex, the list size and a reference back here for paging.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpdateWindowSystem : MonoBehaviour
{
    [SerializeField]
    private GameObject newWindowPrefab;

    [System.Serializable]
    public class NewsClass
    {
        public Sprite image;
        public string title;
        public string contnet;
    }

    public List<NewsClass> classList;

    private int startIndex = 0;

    public void ShowUpdate()
    {
        NewsItem _newsItem = Instantiate(newWindowPrefab, UnityEngine.Object.FindObjectOfType<MainGameScene>().gameObject.transform).GetComponent<NewsItem>();
        // Set before the new window's Start runs, which copies them to the UI.
        _newsItem.image = classList[startIndex].image;
        _newsItem.title = classList[startIndex].title;
        _newsItem.content = classList[startIndex].contnet;
        _newsItem.actualIndex = startIndex;
        _newsItem.listSize = classList.Count;
        _newsItem.updateWindowSystem = this;
    }

}
