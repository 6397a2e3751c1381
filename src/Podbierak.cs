/*
 * Moves the assigned fish's local position toward zero at one unit per second each frame, and
 * exposes methods that set isDone and hand the fish to the player through ScriptsHandler.
 */
using UnityEngine;

public class Podbierak : MonoBehaviour
{
    [HideInInspector] public Animator animator;

    public Transform fishPoint;
    public Transform fish;
    public bool isDone;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        MoveFishPositionOnFishPoint();
    }

    public void UnhookFish()
    {
        isDone = true;
    }

    public void HookToChwytak()
    {
        ScriptsHandler.Instance.m_PlayerMain.GetFishToChwytak();
    }

    void MoveFishPositionOnFishPoint()
    {
        if (fish == null) return;

        fish.transform.localPosition = Vector3.MoveTowards(fish.transform.localPosition, Vector3.zero, Time.deltaTime);
    }
}
