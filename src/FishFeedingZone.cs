/*
 * Spawns and tracks the fish belonging to one zone of water. Each FishPopulation entry gives a
 * species, a weight range and a head count. A fish's weight is drawn from that range and passed to
 * the species' GameManager entry, which picks its pooled model and its scale. Start must run
 * before either coroutine, because it fetches FFishSystem.Instance and creates the list that every
 * spawned fish is added to. GenerateFishPopulationOnStart fills the zone entry by entry, while
 * GenerateOneFish adds one random fish at a given point, enables it and registers it with the fish
 * system and an optional hook object.
 */
using System.Collections;
using System.Collections.Generic;
using UFS2.ScriptableObjects;
using UnityEngine;

public class FishFeedingZone : MonoBehaviour
{
    public bool fishTakeTesting = false;
    public int Inedex;
    public int InedexOfGroup;
    /// <summary>
    /// Every spawn path indexes this array by entry number, and indexes GameManager.gameFish by the
    /// entry's species cast to int.
    /// </summary>
    public FishPopulation[] fishPopulation;
    public List<FishEntityPopulation> FishEntitesPopulation;
    public List<FFish> fisheshInFeedingZone;

    public FFishSystem fFishSystem;

    /// <summary>
    /// Radius of the initial spawn sphere and of the editor gizmo.
    /// </summary>
    public float rangeZone = 5f;

    [System.Serializable]
    public class FishPopulation
    {
        public GameManager.FishSpecies FishSpecies;
        public Vector2 weightRange;
        public int AmountPopulationZone = 1;
    }

    [System.Serializable]
    public class FishEntityPopulation
    {
        public FishData FishData;
        public Vector2 WeightRange;
        public int AmountPopulationZone = 1;
    }

    private void ImportFishEntityPopulation()
    {
        // The list is rebuilt on each call, copying only the count and weight range of each entry,
        // so FishData is left unset.
        FishEntitesPopulation = new List<FishEntityPopulation>();
        foreach (var fishPop in fishPopulation)
        {
            var fish = new FishEntityPopulation()
            {
                AmountPopulationZone = fishPop.AmountPopulationZone,
                WeightRange = fishPop.weightRange
            };
            FishEntitesPopulation.Add(fish);
        }
    }

    private FFish CreateFish(int id, float weight)
    {
        // The fish comes from the Lean pool under the FScriptsHandler transform with
        // worldPositionStays false, so callers set its position and scale afterwards.
        return Lean.Pool.LeanPool.Spawn(GameManager.Instance.gameFish[(int)fishPopulation[id].FishSpecies].GetFishModel(weight), FScriptsHandler.Instance.transform, false).GetComponent<FFish>();
    }

    void Start()
    {
        fFishSystem = FFishSystem.Instance;
        fisheshInFeedingZone = new List<FFish>();
    }

    private void Update()
    {
    }

    public IEnumerator GenerateOneFish(Vector3 startPos, FWaterDisplacement hookObject)
    {
        yield return null;
        // With no entries, nothing is spawned.
        if (fishPopulation.Length > 0)
        {
            // Integer Random.Range excludes its max, so each entry from 0 to Length-1 is equally
            // likely.
            int randFish = Random.Range(0, fishPopulation.Length);
            float randomWeight = RandWeight(new Vector2(fishPopulation[randFish].weightRange.x, fishPopulation[randFish].weightRange.y));
            FFish newFish = CreateFish(randFish, randomWeight);
            newFish.fFishSystem = fFishSystem;
            newFish.fishWeight = randomWeight;
            newFish.fishSpecies = fishPopulation[randFish].FishSpecies;
            newFish.transform.localScale = GameManager.Instance.gameFish[(int)fishPopulation[randFish].FishSpecies].GetFishScale(randomWeight);
            newFish.transform.position = startPos;
            newFish.currentFeedingZone = this;
            fisheshInFeedingZone.Add(newFish);
            // These fish are enabled and registered with the fish system, unlike those made by
            // GenerateFishPopulationOnStart.
            newFish.EnableFish();
            fFishSystem.inwaterFishObjectsSpawner.Add(newFish);
            if (hookObject)
            {
                hookObject.fishListCreated.Add(newFish);
            }
        }
    }

    public IEnumerator GenerateFishPopulationOnStart()
    {
        yield return null;
        for (int id = 0; id < fishPopulation.Length; id++)
        {
            for (int j = 0; j < fishPopulation[id].AmountPopulationZone; j++)
            {
                // Example: two entries with counts 3 and 2 give five fish, one per frame. Each
                // point is a random offset within rangeZone, and y is then forced 0.2 below the
                // zone, so all fish start on one plane.
                Vector3 spawn_pos = transform.position + Random.insideUnitSphere * rangeZone;
                spawn_pos.y = transform.position.y - 0.2f;
                float randomWeight = RandWeight(new Vector2(fishPopulation[id].weightRange.x, fishPopulation[id].weightRange.y));
                FFish newFish = CreateFish(id, randomWeight);
                newFish.fFishSystem = fFishSystem;
                newFish.fishWeight = randomWeight;
                newFish.fishSpecies = fishPopulation[id].FishSpecies;
                newFish.transform.localScale = GameManager.Instance.gameFish[(int)fishPopulation[id].FishSpecies].GetFishScale(randomWeight);
                newFish.transform.position = spawn_pos;
                newFish.currentFeedingZone = this;
                fisheshInFeedingZone.Add(newFish);
                yield return null;
            }
        }
    }

    private void checkAndUpdateFishPopulation()
    {
        for (int i = 0; i < fisheshInFeedingZone.Count; i++)
        {
            // Unity's == null also matches destroyed fish, so a removed fish's slot is refilled in
            // place and the list length stays the same.
            if (fisheshInFeedingZone[i] == null)
            {
                int randFish = Random.Range(0, fishPopulation.Length - 1);
                // If the chosen entry's count exceeds the list length, the whole pass stops and
                // later slots are not refilled.
                if (fishPopulation[randFish].AmountPopulationZone > fisheshInFeedingZone.Count)
                {
                    return;
                }
                Vector3 spawn_pos = transform.position + Random.insideUnitSphere * 1f;
                spawn_pos.y = transform.position.y - 0.2f;
                float randomWeight = RandWeight(new Vector2(fishPopulation[randFish].weightRange.x, fishPopulation[randFish].weightRange.y));
                FFish newFish = CreateFish(randFish, randomWeight);
                newFish.fFishSystem = fFishSystem;
                newFish.fishWeight = randomWeight;
                newFish.fishSpecies = fishPopulation[randFish].FishSpecies;
                newFish.transform.localScale = GameManager.Instance.gameFish[(int)fishPopulation[randFish].FishSpecies].GetFishScale(randomWeight);
                newFish.transform.position = spawn_pos;
                newFish.currentFeedingZone = this;
                fisheshInFeedingZone[i] = newFish;
                Debug.Log("Replace fish " + newFish.name);
            }
        }
    }

    float RandWeight(Vector2 range)
    {
        // The result is the last of ten draws, a value between x and y. When x equals y, it is x.
        float rand = range.x;
        for (int i = 0; i < 10; i++)
        {
            rand = Random.Range(range.x, range.y);
        }
        return rand;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, rangeZone);
    }
}
