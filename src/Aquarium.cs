/*
 * Spawns the saved fish of one aquarium as swimming models, drops feed pellets into it, and
 * reports the player standing in or leaving its trigger. Start resets both lists and starts
 * SpawnFish. SpawnFish reads save record PlayerAquarium[id] and passes each fish to AddFish, one
 * second apart. AddFish turns a catchable-fish model into an AquariumFish that points back here.
 * SpawnFeeding adds pellets to feedList, which those fish scan for food.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aquarium : MonoBehaviour
{
    public int id;
    public Transform fishContainer;
    public Transform[] fishDstPoints;
    public Transform feedingSpot;
    public List<AquariumFish> aquariumFishList;

    public List<AquariumFeedBait> feedList;

    /// <summary>
    /// Static, so one subscriber hears every aquarium; the Aquarium argument tells which one the
    /// player is in.
    /// </summary>
    public static event Action<Aquarium> OnPlayerStay;
    public static event Action<Aquarium> OnPlayerExit;
    private PlayerResidence playerResidence;

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        playerResidence = FindObjectOfType<PlayerResidence>();
        // Start replaces whatever lists the Inspector held, so fish and pellets come only from
        // SpawnFish and SpawnFeeding.
        aquariumFishList = new List<AquariumFish>();
        feedList = new List<AquariumFeedBait>();
        StartCoroutine(SpawnFish());
    }

    private void OnTriggerStay(Collider other)
    {
        // Fires every physics step while the player overlaps the trigger, not just once on entry.
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            OnPlayerStay?.Invoke(this);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            OnPlayerExit?.Invoke(this);
        }
    }

    public void SpawnFeeding()
    {
        // Offsets are 0 to 1 on x and z only, so pellets land in a one-unit square on the positive
        // side of feedingSpot.
        Vector3 spawnPos = new Vector3(feedingSpot.position.x + UnityEngine.Random.Range(0.0f, 1.0f), feedingSpot.position.y, feedingSpot.position.z + UnityEngine.Random.Range(0.0f, 1.0f));
        GameObject feedClone = Instantiate(playerResidence.feedingPrefab, spawnPos, Quaternion.identity, fishContainer);
        var bait = feedClone.GetComponent<AquariumFeedBait>();
        // Integer Random.Range excludes its max, giving a spin torque of 50 to 299 about the z
        // axis.
        bait.GetComponent<Rigidbody>().AddTorque(Vector3.forward * UnityEngine.Random.Range(50, 300));
        // Registering the pellet here is what lets AquariumFish.Feeding find it.
        feedList.Add(bait);
        audioSource.Play();
    }

    IEnumerator SpawnFish()
    {
        yield return new WaitForEndOfFrame();
        // Count is re-read on each pass; with three saved fish, they appear at about 0, 1 and 2
        // seconds after the first frame ends.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[id].fish.Count; i++)
        {   
            int uid = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[id].fish[i].uid;
            var fishSpecies = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[id].fish[i].species;
            var weight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[id].fish[i].weight;
            float currentFeed = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[id].fish[i].currentFeed;
            float growthWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerAquarium[id].fish[i].growthWeight;

            AddFish(fishSpecies, weight, uid, currentFeed, growthWeight);

            yield return new WaitForSeconds(1f);
        }
    }

    public void AddFish(GameManager.FishSpecies fishSpecies, float fishWeight, int uid, float feedLevel, float growthWeight)
    {
        // Model and scale are chosen by total weight, so a 2.0 base plus 0.5 growth looks like a
        // 2.5 fish.
        GameObject newFish = Instantiate(GameManager.Instance.gameFish[(int)fishSpecies].GetFishModel(fishWeight + growthWeight), fishContainer);
        newFish.transform.localScale = GameManager.Instance.gameFish[(int)fishSpecies].GetFishScale(fishWeight + growthWeight);
        // The mouth transform is taken before FFish is destroyed, since it is reached through that
        // component.
        Transform fishBaitContainer = newFish.GetComponent<FFish>().baitContainer;
        // Strips the catch-time behaviour, IK, ragdoll and collider so only the new AquariumFish
        // drives the model.
        Destroy(newFish.GetComponent<FFish>());
        Destroy(newFish.GetComponent<RootMotion.FinalIK.CCDIK>());
        Destroy(newFish.GetComponent<FFishRagDoll>());
        Destroy(newFish.GetComponent<Collider>());

        // Its Start runs later, so currentAquarium and the other fields set below are already in
        // place when it picks a start point.
        AquariumFish newAquariumFish = newFish.AddComponent<AquariumFish>();
        newAquariumFish.fishSpecies = fishSpecies;
        newAquariumFish.fishWeight = fishWeight;
        newAquariumFish.growthWeight = growthWeight;
        newAquariumFish.feedLevel = feedLevel;
        newAquariumFish.currentAquarium = this;
        newAquariumFish.uid = uid;
        newAquariumFish.baitContainer = fishBaitContainer;
        newAquariumFish.playerResidence = playerResidence;
        aquariumFishList.Add(newAquariumFish);
    }
}
