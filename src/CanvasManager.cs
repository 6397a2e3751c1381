// The HUD canvas of the older player (PlayerMain): the cast power bar and the interaction info panel.
using UnityEngine;

public class CanvasManager : MonoBehaviour
{
    public GameObject canvasThrowingBarPrefab;
    public InteractionCanvasInfoPanel interactionInfoPanel;
    private CanvasThrowingBar currentCanvasThrowingBar;

    public void ShowHideThrowingBar(bool visable, float value = 0)
    {
        if (!visable)
        {
            if (currentCanvasThrowingBar != null)
            {
                Destroy(currentCanvasThrowingBar.gameObject);
                currentCanvasThrowingBar = null;
            }
            return;
        }
        if (currentCanvasThrowingBar == null)
        {
            currentCanvasThrowingBar = Instantiate(canvasThrowingBarPrefab, transform).GetComponent<CanvasThrowingBar>();
        }
        currentCanvasThrowingBar.barValue = value;
    }

    /// <summary>
    /// Hides the bar and returns the power it stopped at; 0 when no bar is shown.
    /// </summary>
    public float StopThrowingBar()
    {
        if (currentCanvasThrowingBar == null) return 0;

        float power = currentCanvasThrowingBar.Stop();
        ShowHideThrowingBar(false);
        return power;
    }

    /// <summary>
    /// Shows the panel for the pointed object: a rod stand offers to drop the rod, anything else to
    /// pick it up.
    /// </summary>
    public void ShowHideCanvasInfoInteractionPanel(Transform obiekt, bool show)
    {
        interactionInfoPanel.gameObject.SetActive(show);
        if (show)
        {
            interactionInfoPanel.SetInfoPanel(obiekt.tag == "Stojak" ? InteractionCanvasInfoPanel.Type.DropRodOnStojak : InteractionCanvasInfoPanel.Type.PickUpRod, obiekt);
        }
    }
}
