/*
 * Hides or shows every assigned foliage object in one call, in array order.
 */
using UnityEngine;

public class ToggleFoliage : MonoBehaviour {
    public GameObject[] foliageObjects;

    public void TurnOffFoliage() {
        foreach (GameObject go in foliageObjects) {
            go.SetActive(false);
        }
    }

    public void TurnOnFoliage() {
        foreach (GameObject go in foliageObjects) {
            go.SetActive(true);
        }
    }
}
