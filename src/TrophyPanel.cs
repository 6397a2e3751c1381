/*
 * Displays the current player's trophy for one fish species as a static model with its name and
 * weight. Start schedules ShowFish a short moment later. ShowFish looks up each saved trophy of
 * that species, spawns the matching model under the container, scales it by weight, strips its
 * gameplay components and fills the label. ReShowFish empties the container first so a refresh
 * does not stack models. ShowFishTest does the same spawning for the current fishWeight field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RootMotion.FinalIK;
public class TrophyPanel : MonoBehaviour
{

    public Transform fishPanelConatiner;
    /// <summary>
    /// Cast to int to index GameManager.Instance.gameFish, so the enum order must match that array.
    /// </summary>
    public GameManager.FishSpecies fishSpecies;

    public float fishWeight;

    public TextMesh textmeshInfo;

    void Start()
    {
        Invoke(nameof(ShowFish), 0.2f);
    }

    void Update()
    {
        
    }

    private void ShowFish()
    {
        // Every matching trophy spawns a model; if a species has more than one, models stack in
        // the container and the label shows the last one.
        for (int i = 0; i < Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy.Count; i++)
        {
            if (Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy[i].fishSpecies == this.fishSpecies)
            {


                fishWeight = Singleton<SaveDataManager>.Instance.GetCurrentPlayerData().PlayerTrophy[i].fishWeight;
                GameObject currentLevelFish = null;
                // An empty modelTrophyPath falls back to the ordinary fish model, otherwise the
                // dedicated trophy prefab is used.
                if (GameManager.Instance.gameFish[(int)fishSpecies].modelTrophyPath.Length == 0)
                {
                    currentLevelFish = Instantiate(GameManager.Instance.gameFish[(int)fishSpecies].GetFishModel(fishWeight), fishPanelConatiner);
                }
                else
                {
                    currentLevelFish = Instantiate(GameManager.Instance.gameFish[(int)fishSpecies].GetTrophyModelPrefab(fishWeight), fishPanelConatiner);
                }

                currentLevelFish.transform.localPosition = Vector3.zero;
                currentLevelFish.transform.localScale = GameManager.Instance.gameFish[(int)fishSpecies].GetFishScale(fishWeight);


                if (currentLevelFish.GetComponent<FFish>() != null)
                {
                    FFish fFish = currentLevelFish.GetComponent<FFish>();
                    SkinnedMeshRenderer fFishMesh = fFish.m_Renderer;
                    // Destroy is deferred to the end of the frame, so these components are removed
                    // only after this method returns; the model is then turned -90 degrees about
                    // Y.
                    Destroy(currentLevelFish.GetComponent<FFish>());
                    Destroy(currentLevelFish.GetComponent<FFishRagDoll>());
                    Destroy(currentLevelFish.GetComponent<Rigidbody>());
                    Destroy(currentLevelFish.GetComponent<CCDIK>());
                    Destroy(currentLevelFish.GetComponent<Animator>());
                    currentLevelFish.transform.localEulerAngles = new Vector3(0f, -90, 0f);
                    currentLevelFish.transform.localPosition = Vector3.zero;
                }
                else
                {
                    currentLevelFish.transform.localEulerAngles = Vector3.zero;
                    currentLevelFish.transform.localPosition = Vector3.zero;
                }        



                textmeshInfo.gameObject.SetActive(true);
                textmeshInfo.text = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName() + "\n" + GameManager.Instance.ConvertWeight(fishWeight);
            }
        }
    }

    private void ShowFishTest(bool maxWeight = false)
    {
        if (maxWeight)
        {
            // Forcing 10000 lets the model and scale chosen for a very heavy fish be checked.
            fishWeight = 10000f;
        }
        GameObject currentLevelFish = null;
        if (GameManager.Instance.gameFish[(int)fishSpecies].modelTrophyPath.Length == 0)
        {
            currentLevelFish = Instantiate(GameManager.Instance.gameFish[(int)fishSpecies].GetFishModel(fishWeight), fishPanelConatiner);
        }
        else
        {
            currentLevelFish = Instantiate(GameManager.Instance.gameFish[(int)fishSpecies].GetTrophyModelPrefab(fishWeight), fishPanelConatiner);
        }

        currentLevelFish.transform.localPosition = Vector3.zero;
        currentLevelFish.transform.localScale = GameManager.Instance.gameFish[(int)fishSpecies].GetFishScale(fishWeight);

        if (currentLevelFish.GetComponent<FFish>() != null)
        {
            FFish fFish = currentLevelFish.GetComponent<FFish>();
            SkinnedMeshRenderer fFishMesh = fFish.m_Renderer;
            Destroy(currentLevelFish.GetComponent<FFish>());
            Destroy(currentLevelFish.GetComponent<FFishRagDoll>());
            Destroy(currentLevelFish.GetComponent<Rigidbody>());
            Destroy(currentLevelFish.GetComponent<CCDIK>());
            Destroy(currentLevelFish.GetComponent<Animator>());
            currentLevelFish.transform.localEulerAngles = new Vector3(0f, -90, 0f);
            currentLevelFish.transform.localPosition = Vector3.zero;
        }
        else
        {
            currentLevelFish.transform.localEulerAngles = Vector3.zero;
            currentLevelFish.transform.localPosition = Vector3.zero;
        }


        textmeshInfo.gameObject.SetActive(true);
        textmeshInfo.text = GameManager.Instance.gameFish[(int)fishSpecies].GetFishName() + "\n" + GameManager.Instance.ConvertWeight(fishWeight);
    }

    public void ReShowFish()
    {
        // Clearing first keeps a repeated call from leaving the earlier model in place.
        GameManager.TruncateContainer(fishPanelConatiner);
        ShowFish();
    }




}
