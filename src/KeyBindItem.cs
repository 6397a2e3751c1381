/*
 * Holds the text label for one instantiated key visual.
 */
using UnityEngine;
using UnityEngine.UI;
public class KeyBindItem : MonoBehaviour
{
    public Text keyText;


    void Start()
    {

    }

    void Update()
    {

    }


}
