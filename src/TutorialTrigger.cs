/*
 * Completes lesson 0 when a Player-tagged collider enters; CheckLessonPopUp ignores later entries
 * once that lesson is past.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag);
        if (TutorialManager.Instance && other.tag == "Player")
        {
            Debug.Log("COLIDER SOBIE IDZIE ");
            TutorialManager.Instance.CheckLessonPopUp(0);
        }
    }
}
