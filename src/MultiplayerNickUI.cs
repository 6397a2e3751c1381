/*
 * Shows a floating name label over each remote player's avatar. The first remote update event from
 * an avatar controller clones the hidden template under the canvas group and pairs the label with
 * that controller. Each frame, labels whose controller was destroyed are removed and destroyed,
 * and the rest are placed above their avatar or hidden. Entering a room location makes the group
 * visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerNickUI : MonoBehaviour {


    [SerializeField]
    CanvasGroup canvasGroup;

    [SerializeField]
    Text nickTemplate;

    /// <summary>
    /// Keyed by label, so each entry owns one cloned Text, and registration keeps each controller
    /// in at most one entry.
    /// </summary>
    Dictionary<Text, MultiplayerAvatarControler> currentNicks = new Dictionary<Text, MultiplayerAvatarControler>();

    /// <summary>
    /// Repeat calls for a controller that already has a label return early, so each remote avatar
    /// gets one label.
    /// </summary>
    private void MultiplayerAvatarControler_OnUpdateRemote(MultiplayerAvatarControler mac) {
        foreach (var item in currentNicks) {
            if (item.Value == mac) return;
        }

        Text currentNick = Instantiate(nickTemplate, canvasGroup.transform);
        currentNick.gameObject.SetActive(true);
        currentNick.text = mac.photonView.Owner.NickName;
        currentNicks.Add(currentNick, mac);
    }
    void MultiplayerManager_On_EnterRoomLocation() {
        canvasGroup.alpha = 1;
    }


    private void OnEnable() {
        nickTemplate.gameObject.SetActive(false);
        MultiplayerAvatarControler.OnUpdateRemote += MultiplayerAvatarControler_OnUpdateRemote;
        MultiplayerManager.On_EnterRoomLocation += MultiplayerManager_On_EnterRoomLocation;
    }

    private void OnDisable() {
        MultiplayerAvatarControler.OnUpdateRemote -= MultiplayerAvatarControler_OnUpdateRemote;
        MultiplayerManager.On_EnterRoomLocation -= MultiplayerManager_On_EnterRoomLocation;
    }
    private void Update() {

        // Destroyed controllers compare equal to null in Unity, so they are collected first,
        // because removing from the dictionary while enumerating it would throw.
        List<Text> textToDelete = new List<Text>();

        foreach (var item in currentNicks) {
            if(item.Value == null) {
                textToDelete.Add(item.Key);
            }


        }

        foreach (var item in textToDelete) {
            currentNicks.Remove(item);
            Destroy(item.gameObject);
        }


        foreach (var item in currentNicks) {
            Text text = item.Key;
            MultiplayerAvatarControler mac = item.Value;


            // A label shows only when a main camera exists, addectiveSceneLoaded is "none", and
            // the avatar is within 50 units and less than 90 degrees off the camera's forward.
            if (Camera.main != null && GameManager.Instance.addectiveSceneLoaded == "none") {
                float distance = Vector3.Distance(mac.transform.position, Camera.main.transform.position);
                float angle = Vector3.Angle(mac.transform.position - Camera.main.transform.position, Camera.main.transform.forward);
                if (distance <= 50 && angle > -90 && angle < 90) {
                    text.gameObject.SetActive(true);
                    // The label sits 2 units above the avatar's pivot, converted to screen pixels.
                    Vector3 worldPoint = mac.transform.position + Vector3.up * 2;
                    Vector3 pos = Camera.main.WorldToScreenPoint(worldPoint);
                    item.Key.transform.position = pos;
                } else {
                    text.gameObject.SetActive(false);
                }

            } else {
                text.gameObject.SetActive(false);
            }
        }

    }
}
