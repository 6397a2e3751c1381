using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

/// <summary>
/// UI references for one groundbait slot entry. The class has no logic of its own.
/// </summary>
public class GBaitPanel : MonoBehaviour
{
    public GameObject isSelectedGBcontent, addButton;
    public Image capacityProgress;
    public Text nameText, capacityText;

    public int indexSlotGB;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
