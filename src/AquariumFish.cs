/*
 * Drives one fish in an aquarium. Each frame it looks for food and swims toward a target, and
 * every five seconds it pulls its feed and growth from save data. Feeding and Move share
 * currentDstPoint and currentFeedingBait. Feeding aims the target at the nearest free pellet. Move
 * steers toward the target; on arrival or after eight seconds it picks a random point of
 * currentAquarium.fishDstPoints and drops the pellet. Eating writes feed to the save record that
 * matches uid, so the save data holds the lasting feed and growth values.
 */
using System.Collections.Generic;
using UnityEngine;

public class AquariumFish : MonoBehaviour
{
    [HideInInspector]
    public Aquarium currentAquarium;
    public GameManager.FishSpecies fishSpecies;
    public float fishWeight;
    public float feedLevel;
    public float growthWeight;
    public int uid = -1;
    private Rigidbody rigidbody;
    private Animator animator;

    public Vector3 currentDstPoint;
    /// <summary>
    /// speed is recomputed on every Move; addSpeed is the changing part added to a distance term.
    /// </summary>
    private float speed = 0.5f;
    private float addSpeed = 0.5f;
    private AquariumFeedBait currentFeedingBait;
    [HideInInspector]
    public PlayerResidence playerResidence;
    [HideInInspector]
    public Transform baitContainer;
    private float dstTimer;
    /// <summary>
    /// Seconds a fish may pursue one target before Move picks a new random point.
    /// </summary>
    private float dstTimerDone = 8.0f;
    /// <summary>
    /// Countdown to the next save-data sync; starting at five puts the first sync five seconds
    /// after spawn.
    /// </summary>
    private float updateStatsTimer = 5.0f;

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();

        // Kinematic and without gravity because Move places the fish directly with Translate.
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
        currentDstPoint = RandomDstPoint();
        transform.position = currentDstPoint;
    }

    void Update()
    {
        // Feeding runs before Move so a pellet in reach is eaten before Move can retarget and
        // clear it.
        Feeding();
        Move();
        UpdateFeedGrowth();
    }

    void UpdateFeedGrowth()
    {
        // MoveTowards stops at exactly 0, so the equality test below holds.
        updateStatsTimer = Mathf.MoveTowards(updateStatsTimer, 0, Time.deltaTime);
        if (updateStatsTimer == 0)
        {
            // Only the record whose uid matches is applied; if none matches, feed, growth and
            // scale stay as they were.
            for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish.Count; i++)
            {
                if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish[i].uid == uid)
                {
                    feedLevel = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish[i].currentFeed;
                    growthWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish[i].growthWeight;
                    var currentFishWeight = fishWeight + growthWeight;
                    transform.localScale = GameManager.Instance.gameFish[(int)fishSpecies].GetFishScale(currentFishWeight);
                }
            }
            updateStatsTimer = 5.0f;
        }
    }

    private void AddFeed()
    {
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish[i].uid == uid)
            {
                // Needs currentFeedingBait set; the record's AddFeed sets the new level, which is
                // read back into feedLevel.
                Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish[i].AddFeed(currentFeedingBait.feedValue);
                feedLevel = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[currentAquarium.id].fish[i].currentFeed;
                playerResidence.RefreshFishList();
            }
        }
    }

    private void Feeding()
    {
        // Exact equality: a fish at 1.0 feed ignores pellets, and any other value keeps it
        // feeding.
        if (feedLevel == 1.0f)
        {
            return;
        }


        float shoortestDst = 0.0f;
        // Search radius: pellets 99 or more units away are never chosen.
        float distance2 = 99.0f;
        int index = -1;

        // Walks backward so RemoveAt does not skip the next entry; destroyed pellets compare equal
        // to null in Unity.
        for (int i = currentAquarium.feedList.Count - 1; i >= 0; i--)
        {
            if (currentAquarium.feedList[i] == null)
            {
                currentAquarium.feedList.RemoveAt(i);
            }
        }


        // A fish that holds a pellet in its baitContainer does not look for another.
        if (!currentFeedingBait && baitContainer.childCount == 0)
        {
            for (int i = 0; i < currentAquarium.feedList.Count; i++)
            {
                if (!currentAquarium.feedList[i].isInFish)
                {
                    shoortestDst = Vector3.Distance(transform.position, currentAquarium.feedList[i].transform.position);
                    if (shoortestDst < distance2)
                    {
                        distance2 = shoortestDst;
                        index = i;
                    }
                }
            }
        }

        if (!currentFeedingBait)
        {
            if (index > -1)
            {
                currentFeedingBait = currentAquarium.feedList[index];
                currentDstPoint = currentFeedingBait.transform.position;
                dstTimer = 0;
            }
        }
        else
        {
            if (Vector3.Distance(currentFeedingBait.transform.position, baitContainer.transform.position) <= 0.3f)
            {
                // Within 0.3 of the mouth the turn parameter is forced to 1.2 as the fish closes
                // in.
                animator.SetFloat("AngularVelocityY", 1.2f);
            }

            // Within 0.15 of the mouth the pellet is eaten: feed is credited, the pellet is frozen
            // and parented at the mouth, and it is taken off feedList so no other fish targets it.
            if (Vector3.Distance(currentFeedingBait.transform.position, baitContainer.transform.position) <= 0.15f)
            {
                AddFeed();

                currentFeedingBait.isInFish = true;
                currentFeedingBait.GetComponent<Rigidbody>().isKinematic = true;
                currentFeedingBait.GetComponent<Collider>().enabled = false;
                currentFeedingBait.transform.SetParent(baitContainer);
                currentFeedingBait.transform.localPosition = Vector3.zero;
                currentAquarium.feedList.Remove(currentFeedingBait);
                currentFeedingBait = null;
            }
            else
            {
                // The pellet may still be moving, so the target follows it each frame.
                currentDstPoint = currentFeedingBait.transform.position;
                // Another fish got it first, so this one stops chasing.
                if (currentFeedingBait.isInFish)
                {
                    currentFeedingBait = null;
                }
            }
        }
    }

    private Vector3 RandomDstPoint()
    {
        // Integer Range excludes the max, so any of the points can come up; the array needs at
        // least one.
        int index = UnityEngine.Random.Range(0, currentAquarium.fishDstPoints.Length);
        return currentAquarium.fishDstPoints[index].transform.position;
    }

    void Move()
    {
        dstTimer += Time.deltaTime;
        speed = Vector3.Distance(currentDstPoint, transform.position);
        // The distance term is clamped to 0.01–0.2: at 3 units away with addSpeed 0.5, speed is
        // 0.7; right at the target it falls to about 0.51.
        speed = addSpeed + Mathf.Clamp(speed, 0.01f, 0.2f);
        if (currentFeedingBait)
        {
            // While chasing food, addSpeed climbs toward 1.0 at 0.3 per second, so from 0.5 it
            // reaches 1.0 in about 1.7 s.
            addSpeed = Mathf.MoveTowards(addSpeed, 1.0f, Time.deltaTime * 0.3f);
        }



        Vector3 target = currentDstPoint - transform.position;
        float angle = Vector3.Angle(target, (transform.forward));
        Quaternion look = Quaternion.LookRotation(target);

        // Turn rate grows with the angle: 5° turns at rate 1, 30° at 3, and 50° or more at the cap
        // of 5.
        transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * Mathf.Clamp(Mathf.Abs(angle) * 0.1f, 1.0f, 5.0f));

        transform.Translate((Vector3.forward * Time.deltaTime) * speed, Space.Self);
        if (!currentFeedingBait)
        {
            // A sharp turn while idle passes the angle to the animator and drops addSpeed to
            // 0.05–0.2, so the fish slows while it turns.
            if (angle > 80)
            {
                animator.SetFloat("AngularVelocityY", angle);
                addSpeed = UnityEngine.Random.Range(0.05f, 0.2f);
            }
            else if (angle < -80)
            {
                animator.SetFloat("AngularVelocityY", -angle);
                addSpeed = UnityEngine.Random.Range(0.05f, 0.2f);
            }
            else
            {
                animator.SetFloat("AngularVelocityY", 0);
            }
        }

        animator.SetFloat("speed", speed * 2.0f);

        // Coming within 0.2 or passing eight seconds ends the current goal, a pellet chase
        // included.
        if (Vector3.Distance(currentDstPoint, transform.position) < 0.2f || dstTimer > dstTimerDone)
        {
            currentDstPoint = RandomDstPoint();
            addSpeed = UnityEngine.Random.Range(0.01f, 0.2f);
            dstTimer = 0;
            currentFeedingBait = null;
        }
    }

    void OnDestroy()
    {
        // Removing a fish updates the residence's fish list.
        playerResidence.RefreshFishList();
    }
}
