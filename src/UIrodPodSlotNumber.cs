/*
 * Screen label showing a rod's slot number counted from 1, so indexOfslot 0 shows 1. Each
 * LateUpdate it follows a world point by pinning both anchors to that point's viewport position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIrodPodSlotNumber : MonoBehaviour
{
    [SerializeField]
    Text slotNumbertext;
    RectTransform rectTransform;

    public FRod currentRod;
    public Vector3 worldPosition;
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        if(currentRod)
        {
            slotNumbertext.text = (1+ currentRod.indexOfslot).ToString();
        }
    }

    private void LateUpdate()
    {
        Camera mainCamera = FScriptsHandler.Instance.m_PlayerMain.currentCameraView;

        if (!mainCamera) return;

        float angle = Vector3.Angle(worldPosition - mainCamera.transform.position, mainCamera.transform.forward);

        // Vector3.Angle returns 0 to 180, so this passes only for points less than 90 degrees from
        // the camera's forward. Points behind the camera keep the last anchors.
        if(angle > -90 && angle < 90)
        {
            Vector2 relativePosition = mainCamera.WorldToViewportPoint(worldPosition);
            rectTransform.anchorMax = relativePosition;
            rectTransform.anchorMin = relativePosition;
        }
        
    }
}
