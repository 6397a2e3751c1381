/*
 * Shows per-location fishing leaderboards in pages of fifteen rows and marks the local player.
 * UpdateLocationRanking clears the lists and asks ServerManager for the first page and the
 * player's own position. The answers come back through ShowRankingLocationData and
 * ShowOwnRankingLocationData, which drop results for any other MAP_ID. Scrolling near the bottom
 * calls CheckValue, which asks for the next page; checkloadrank blocks further requests until a
 * page arrives. A player in the top ten is highlighted in the list and gets a reward panel, while
 * a lower rank gets its own highlighted row at the top. The previous and next buttons cycle
 * through enabled locations.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;

public class RankingManager : MonoBehaviour
{
    #region Classes

    // Create a ranking
    [Serializable]
    public class Ranking
    {
        public string name;
        public float totalWeight;
        public int biggestFishName;
        public float biggestFishWeight;
        public int amountOfFish;
        public int rankingPoints;
    }

    private class PlayerInLeaderboard
    {
        public int pos;
        public string uuid;
        public string name;
        public string profilemode;
    }

    #endregion

    // cache
    [SerializeField]
    private Image mainContentMaskImage;


    [SerializeField]
    private Camera mCamera;
    [SerializeField]
    private PlayerHeader playerHeader;

    public Transform rankingContainer;
    public Transform rewardrankingContainer;
    public GameObject rankingPrefab;
    public GameObject rewardRanking;
    public Text cantLoadRankingText;
    public ScrollRect scrollBar;
    public Text locationName;
    /// <summary>
    /// Rows already added for the current location; it is both the offset for the next page and the
    /// base for displayed positions.
    /// </summary>
    public int loadedRankings = 0;
    public int maxplayersIndex;
    /// <summary>
    /// True while a page request from CheckValue is outstanding, so repeated scroll events send a
    /// single request.
    /// </summary>
    bool checkloadrank = false;
    /// <summary>
    /// Index into GameManager.Instance.gameLocations; it is kept across disable, so reopening shows
    /// the same location.
    /// </summary>
    int currentLocationID = 0;

    public void CheckValue()
    {
        // verticalNormalizedPosition is 0 at the bottom of a ScrollRect, so this fires within the
        // last 2 percent of the scroll range. With 15 rows loaded, the call passes 30, 15 and the
        // current location.
        if (scrollBar.verticalNormalizedPosition <= 0.02f)
        {
            if (checkloadrank == false)
            {
                checkloadrank = true;
                ServerManager.Instance.GetRankingPlayersLocation(loadedRankings + 15, loadedRankings, currentLocationID);
            }

        }
    }

    public void ShowPlayerLead(ServerManager.GetRankingOwnData data)
    {
        // Server positions start at 1 and reward rows at 0: position 3 reads rankingReward[2], and
        // any position past the reward table shows nothing.
        int rank = data.POSITION - 1;
        if (rank >= GameManager.Instance.rankingReward.Length)
        {
            return;
        }

        // Only one reward panel is shown at a time; the previous one is cleared first.
        GameManager.TruncateContainer(rewardrankingContainer);
        GameObject go = Instantiate(rewardRanking, rewardrankingContainer);
        RewardRankItem item = go.GetComponent<RewardRankItem>();
        item.cash.text = GameManager.Instance.rankingReward[rank].cash.ToString("");
        item.exp.text = GameManager.Instance.rankingReward[rank].exp.ToString("F0");
        item.questPoints.text = GameManager.Instance.rankingReward[rank].questPoints.ToString("");
        item.points.text = data.POINTS.ToString();
    }
    /// <summary>
    /// Same as the overload above, for location ranking data.
    /// </summary>
    public void ShowPlayerLead(ServerManager.GetRankingOwnLocationData data)
    {
        int rank = data.POSITION - 1;
        if (rank >= GameManager.Instance.rankingReward.Length)
        {
            return;
        }

        GameManager.TruncateContainer(rewardrankingContainer);
        GameObject go = Instantiate(rewardRanking, rewardrankingContainer);
        RewardRankItem item = go.GetComponent<RewardRankItem>();
        item.cash.text = GameManager.Instance.rankingReward[rank].cash.ToString("");
        item.exp.text = GameManager.Instance.rankingReward[rank].exp.ToString("F0");
        item.questPoints.text = GameManager.Instance.rankingReward[rank].questPoints.ToString("");
        item.points.text = data.POINTS.ToString();
    }
    public void ShowRankingData(List<ServerManager.RankingPlayersData> table)
    {
        cantLoadRankingText.gameObject.SetActive(false);
        for (int i = 0; i < table.Count; i++)
        {
            GameObject go = Instantiate(rankingPrefab, rankingContainer);
            RankingItem item = go.GetComponent<RankingItem>();
            // Positions continue from earlier pages: with 15 rows already loaded, the first row of
            // this table is number 16.
            item.position = loadedRankings + (i + 1);
            item.posText.text = (loadedRankings + (i + 1)).ToString();
            item.nameText.text = table[i].PLAYER_NAME;
            item.totalWeightText.text = GameManager.Instance.ConvertWeight(table[i].TOTAL_FISH_WEIGHT);
            // A BEST_FISH_ID of -1 is shown as "-"; other ids are cast to FishSpecies to get the
            // name.
            if (table[i].BEST_FISH_ID == -1)
            {
                item.biggestfishText.text = "-";
            }
            else
            {
                item.biggestfishText.text = GameManager.GetFishNameFromSpecies((GameManager.FishSpecies)table[i].BEST_FISH_ID) + " " + GameManager.Instance.ConvertWeight(table[i].BEST_FISH_WEIGHT);
            }
            item.amountOfFishText.text = table[i].TOTAL_FISH.ToString();
            item.rankingPointsText.text = table[i].POINTS.ToString();
            CheckOwnPosition(table[i], item);
        }
        // Advances by 15 whatever the table's length, whereas ShowRankingLocationData advances by
        // the number of rows received.
        loadedRankings += 15;
        checkloadrank = false;
        Debug.Log("Loaded players to ranking");
    }
    public void ShowOwnRankingData(ServerManager.GetRankingOwnData data)
    {
        // Positions 1 to 10 fall inside the first 15-row page and are highlighted there, so only
        // lower ranks get an extra row; the top ten show the reward panel instead.
        if (data.POSITION > 10)
        {
            GameObject go = Instantiate(rankingPrefab, rankingContainer);
            RankingItem item = go.GetComponent<RankingItem>();
            item.position = data.POSITION;
            item.posText.text = data.POSITION.ToString();
            item.nameText.text = data.PLAYER_NAME;
            item.totalWeightText.text = GameManager.Instance.ConvertWeight(data.TOTAL_FISH_WEIGHT);
            if (data.BEST_FISH_ID == -1)
            {
                item.biggestfishText.text = "-";
            }
            else
            {
                item.biggestfishText.text = GameManager.GetFishNameFromSpecies((GameManager.FishSpecies)data.BEST_FISH_ID) + " " + GameManager.Instance.ConvertWeight(data.BEST_FISH_WEIGHT);
            }
            item.amountOfFishText.text = data.TOTAL_FISH.ToString();
            item.rankingPointsText.text = data.POINTS.ToString();
            // Moved to the top of the list and tinted with the same colour CheckOwnPosition uses.
            item.transform.SetAsFirstSibling();
            item.gameObject.GetComponent<Image>().color = new Color32(103, 253, 255, 255);
        }
        else
        {
            ShowPlayerLead(data);
        }
    }
    public void ShowRankingLocationData(List<ServerManager.RankingPlayersLocationData> table)
    {
        // Cleared before the checks, so a late or empty answer still lets CheckValue request
        // again.
        checkloadrank = false;
        // An empty page, or one for a location the user has since left, is dropped; only the first
        // row's MAP_ID is checked.
        if (table.Count == 0 || table[0].MAP_ID != currentLocationID)
        {
            return;
        }
        cantLoadRankingText.gameObject.SetActive(false);
        foreach (var item in table)
        {
            GameObject go = Instantiate(rankingPrefab, rankingContainer);
            RankingItem RankingItem = go.GetComponent<RankingItem>();
            // table.IndexOf(item) gives the zero-based place in this page, so the fifth row after
            // 15 already loaded becomes 20.
            RankingItem.position = loadedRankings + table.IndexOf(item) + 1;
            RankingItem.posText.text = RankingItem.position.ToString();
            RankingItem.nameText.text = item.PLAYER_NAME;
            RankingItem.totalWeightText.text = GameManager.Instance.ConvertWeight(item.TOTAL_FISH_WEIGHT);
            RankingItem.biggestfishText.text = item.BEST_FISH_ID == -1 ? "-" : GameManager.GetFishNameFromSpecies((GameManager.FishSpecies)item.BEST_FISH_ID) + " " + GameManager.Instance.ConvertWeight(item.BEST_FISH_WEIGHT);
            RankingItem.amountOfFishText.text = item.TOTAL_FISH.ToString();
            RankingItem.rankingPointsText.text = item.POINTS.ToString();
            CheckOwnPosition(item, RankingItem);
        }
        loadedRankings += table.Count;
    }
    public void ShowOwnRankingLocationData(ServerManager.GetRankingOwnLocationData data)
    {
        // Ignores answers for a location the user has already moved away from.
        if (data.MAP_ID != currentLocationID)
        {
            return;
        }
        if (data.POSITION > 10)
        {
            GameObject go = Instantiate(rankingPrefab, rankingContainer);
            RankingItem item = go.GetComponent<RankingItem>();
            item.position = data.POSITION;
            item.posText.text = data.POSITION.ToString();
            item.nameText.text = data.PLAYER_NAME;
            item.totalWeightText.text = GameManager.Instance.ConvertWeight(data.TOTAL_FISH_WEIGHT);
            item.biggestfishText.text = data.BEST_FISH_ID == -1 ? "-" : GameManager.GetFishNameFromSpecies((GameManager.FishSpecies)data.BEST_FISH_ID) + " " + GameManager.Instance.ConvertWeight(data.BEST_FISH_WEIGHT);
            item.amountOfFishText.text = data.TOTAL_FISH.ToString();
            item.rankingPointsText.text = data.POINTS.ToString();
            item.transform.SetAsFirstSibling();
            item.gameObject.GetComponent<Image>().color = new Color32(103, 253, 255, 255);
        }
        else
        {
            ShowPlayerLead(data);
        }
    }
    private void CheckOwnPosition(ServerManager.RankingPlayersData playerData, RankingItem item)
    {
        // Only top-ten rows are checked; a local player ranked lower is shown through
        // ShowOwnRankingData or ShowOwnRankingLocationData instead.
        if (item.position <= 10)
        {
            string resultUUID = playerData.PLAYER_ID;
            CSteamID localSteamID = SteamUser.GetSteamID();
            // A match needs both the Steam ID, compared as its decimal string, and the active
            // profile index, so another profile on the same account is not highlighted.
            if (resultUUID == localSteamID.m_SteamID.ToString() && playerData.PROFILE_INDEX == GameManager.Instance._playerData.currentPlayerProfileIndex)
            {
                item.gameObject.GetComponent<Image>().color = new Color32(103, 253, 255, 255);
            }
        }
    }
    private void CheckOwnPosition(ServerManager.RankingPlayersLocationData playerData, RankingItem item)
    {
        if (item.position <= 10)
        {
            string resultUUID = playerData.PLAYER_ID;
            CSteamID localSteamID = SteamUser.GetSteamID();
            if (resultUUID == localSteamID.m_SteamID.ToString() && playerData.PROFILE_INDEX == GameManager.Instance._playerData.currentPlayerProfileIndex)
            {
                item.gameObject.GetComponent<Image>().color = new Color32(103, 253, 255, 255);
            }
        }
    }
    /// <summary>
    /// Steps backwards with wrap-around (with five locations, from 0 to 4), skipping disabled
    /// locations and those named Tutorial or Residence. It reloads the ranking for the first
    /// location accepted.
    /// </summary>
    public void OnLocationPreviousClick()
    {
        int locationID = currentLocationID;

        while (true)
        {
            // Previna o loop de -1
            locationID = locationID <= 0 ? GameManager.Instance.gameLocations.Length - 1 : locationID - 1;
            // Retorna se o loop estiver infinito
            if (locationID == currentLocationID)
                return;
            // Verifica se esta ativo
            if (!GameManager.Instance.gameLocations[locationID].isEnabled)
                continue;
            // Verifica se não e Tutorial ou Residencia
            if (GameManager.Instance.gameLocations[locationID].name == "Tutorial" || GameManager.Instance.gameLocations[locationID].name == "Residence")
                continue;

            currentLocationID = locationID;
            UpdateLocationRanking();
            break;
        }
    }
    /// <summary>
    /// Mirror of OnLocationPreviousClick that steps forwards, wrapping from the last location back
    /// to 0.
    /// </summary>
    public void OnLocationNextClick()
    {
        // Capture the starting location
        int locationID = currentLocationID;

        while (true)
        {
            // Previna o loop de -1
            locationID = locationID >= GameManager.Instance.gameLocations.Length - 1 ? 0 : locationID + 1;
            // Retorna se o loop estiver infinito
            if (locationID == currentLocationID)
                return;
            // Verifica se esta ativo
            if (!GameManager.Instance.gameLocations[locationID].isEnabled)
                continue;
            // Verifica se não e Tutorial ou Residencia
            if (GameManager.Instance.gameLocations[locationID].name == "Tutorial" || GameManager.Instance.gameLocations[locationID].name == "Residence")
                continue;

            currentLocationID = locationID;
            UpdateLocationRanking();
            break;
        }
    }
    void UpdateLocationRanking()
    {
        // Resets paging and both lists before requesting the first 15 rows from offset 0 and the
        // player's own position for the new location.
        locationName.text = GameManager.Instance.gameLocations[currentLocationID].name;

        GameManager.TruncateContainer(rankingContainer);
        GameManager.TruncateContainer(rewardrankingContainer);
        loadedRankings = 0;
        checkloadrank = false;
        ServerManager.Instance.GetRankingPlayersLocation(15, loadedRankings, currentLocationID);
        ServerManager.Instance.GetOwnRankingPositionLocation(currentLocationID);
    }

    #region Engine Methods
    private void OnEnable()
    {
        // The not-loaded text keeps its state when the socket is disconnected; ranking requests
        // are sent either way.
        if (ServerManager.Instance.socket.Instance.IsConnected())
        {
            cantLoadRankingText.gameObject.SetActive(false);
        }
        UpdateLocationRanking();
    }
    private void OnDisable()
    {
        // Clears rows and paging so that OnEnable starts from an empty list.
        GameManager.TruncateContainer(rankingContainer);
        GameManager.TruncateContainer(rewardrankingContainer);
        loadedRankings = 0;
        checkloadrank = false;
    }
    void Start()
    {
        // There are three layouts. With FScriptsHandler present, its canvas is hidden and the
        // header and mask are shown. With a Residence in the scene, the header and mask are shown.
        // Otherwise both are hidden.
        if (FScriptsHandler.Instance)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(false);
        }
        else if (FindObjectOfType<Residence>() != null)
        {
            playerHeader.gameObject.SetActive(true);
            mainContentMaskImage.enabled = true;
        }
        else
        {
            playerHeader.gameObject.SetActive(false);
            mainContentMaskImage.enabled = false;
        }
    }
    void Update()
    {
    }

    private void OnDestroy()
    {
        // Restores the canvas hidden in Start.
        if (FScriptsHandler.Instance != null)
            FScriptsHandler.Instance.m_Canvas.gameObject.SetActive(true);
    }
    #endregion
}
