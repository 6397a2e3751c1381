/*
 * Polls the server for the player's pending ranking and tournament rewards, once at start and then
 * every two seconds, and shows at most one popup of each kind at a time. CheckRewards waits until
 * Steam is initialized and a profile is selected, requests rewards, and walks ServerManager's
 * rewardsOwnData list, dispatching each entry by REWARD_TYPE. Each show method parses the entry's
 * REWARD JSON with JsonUtility, places a popup under the MainGameScene object and removes the
 * entry from that shared list. Tournament cash and ranking points come from the prize table in
 * TournamentManager.
 */
using Newtonsoft.Json;
using UnityEngine;



public class RewardsManager : MonoBehaviour
{
    public GameObject RankingRewardPopUpPrefab;
    public GameObject TournamentRewardPopUpPrefab;

    private RankingRewardPopUpItem currentRankingRewardPopUpItem;
    private TournamentRewardPopUpItem currentTournamentRewardPopUpItem;

    /// <summary>
    /// Field names must match the JSON keys, since JsonUtility maps by field name; both helper
    /// classes need to stay Serializable.
    /// </summary>
    [System.Serializable]
    private class RankingReward
    {
        public int ID;
        public int POSITION;
    }

    [System.Serializable]
    private class TournamentReward
    {
        public int TOURNAMENT_ID;
        public string TOURNAMENT_NAME;
        public int PARTICIPANTS_JOINED;
        public int ENTRY_FEE;
        public int POSITION;
        public string TYPE;
    }

    private void Start()
    {
        CheckRewards();
        // The first check runs immediately above, so the repeat starts after a two second delay.
        InvokeRepeating(nameof(CheckRewards), 2f, 2f);

    }
    private void FixedUpdate()
    {

    }
    public void CheckRewards()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // -1 means no player profile is selected yet.
        if( GameManager.Instance._playerData.currentPlayerProfileIndex == -1)
        {
            return;
        }
        // The request is made on every tick, even while a popup is open. The loop below reads
        // whatever rewardsOwnData holds at that moment.
        ServerManager.Instance.GetOwnRewards();

        // Unity's bool check on a destroyed object returns false, so once a popup is closed its
        // field stops blocking and a later tick can show the next reward.
        if (currentRankingRewardPopUpItem || currentTournamentRewardPopUpItem)
        {
            return;
        }

        for (int i = 0; i < ServerManager.Instance.rewardsOwnData.Count; i++)
        {

            // Entries whose REWARD_TYPE is neither "Ranking" nor "Tournament" are left in the
            // list.
            switch (ServerManager.Instance.rewardsOwnData[i].REWARD_TYPE)
            {

                case "Ranking":
                    ShowRankingsReward(ServerManager.Instance.rewardsOwnData[i].REWARD, i);
                    break;
                case "Tournament":
                    ShowTournamentReward(ServerManager.Instance.rewardsOwnData[i].REWARD, i);
                    break;

            }

        }



    }
    private void ShowRankingsReward(string reward, int index)
    {
        if (currentRankingRewardPopUpItem)
        {
            return;
        }
        RankingReward rankingReward = new RankingReward();
        // The popup is only given the position; the parsed ID is logged and not passed on.
        rankingReward = JsonUtility.FromJson<RankingReward>(reward);
        Debug.Log("Odbierz nagrode rankingową za miejsce " + rankingReward.POSITION + " id:" + rankingReward.ID);
        
        var maincanvas = FindObjectOfType<MainGameScene>().transform;
        currentRankingRewardPopUpItem = Instantiate(RankingRewardPopUpPrefab, maincanvas).GetComponent<RankingRewardPopUpItem>();
        currentRankingRewardPopUpItem.position = rankingReward.POSITION;

        // Removing the entry keeps it from being shown again on the next tick.
        ServerManager.Instance.rewardsOwnData.RemoveAt(index);
    }

    private void ShowTournamentReward(string reward,int index)
    {
        // An empty reward string returns here, and that entry stays in the list.
        if (currentTournamentRewardPopUpItem || string.IsNullOrEmpty(reward))
        {
            return;
        }
        TournamentReward tournamentReward = new TournamentReward();
        tournamentReward = JsonUtility.FromJson<TournamentReward>(reward);
        Debug.Log("Odbierz nagrode turniejową za miejsce " + tournamentReward.POSITION + " id:" + tournamentReward.TOURNAMENT_ID);

        // A prize row matches when its tournamentType name equals TYPE and its Position equals
        // POSITION. If no row matches, no popup appears, but the entry is still removed below.
        for (int i = 0; i < TournamentManager.Instance.tournamentPrizes.Length; i++)
        {
            if(tournamentReward.TYPE == TournamentManager.Instance.tournamentPrizes[i].tournamentType.ToString() && tournamentReward.POSITION == TournamentManager.Instance.tournamentPrizes[i].Position)
            {
                var maincanvas = FindObjectOfType<MainGameScene>().transform;
                currentTournamentRewardPopUpItem = Instantiate(TournamentRewardPopUpPrefab, maincanvas).GetComponent<TournamentRewardPopUpItem>();
                currentTournamentRewardPopUpItem.position = tournamentReward.POSITION;
                // Cash is participants times entry fee times the prize percentage, rounded. For
                // example, 20 players with a fee of 100 and a PrizepoolPercent of 30 gives
                // 20*100*0.30 = 600.
                currentTournamentRewardPopUpItem.cash = Mathf.RoundToInt(tournamentReward.PARTICIPANTS_JOINED * tournamentReward.ENTRY_FEE * (TournamentManager.Instance.tournamentPrizes[i].PrizepoolPercent * 0.01f));
                currentTournamentRewardPopUpItem.rankingPoints = TournamentManager.Instance.tournamentPrizes[i].RankingPoints;

                // The name "None" means the tournament has no custom name, so a label is built
                // from the localized type plus " #" and the ID, for example "... #42". A TYPE not
                // listed leaves tournamentName unset.
                if (tournamentReward.TOURNAMENT_NAME == "None")
                {
                    switch (tournamentReward.TYPE)
                    {
                        case "Cyclic":
                            currentTournamentRewardPopUpItem.tournamentName = LanguageManager.Instance.GetText("CYCLIC_TOURNAMENT") + " #" + tournamentReward.TOURNAMENT_ID.ToString();
                            break;
                        case "Daily":
                            currentTournamentRewardPopUpItem.tournamentName = LanguageManager.Instance.GetText("DAILY_TOURNAMENT") + " #" + tournamentReward.TOURNAMENT_ID.ToString();
                            break;
                        case "Players":
                            currentTournamentRewardPopUpItem.tournamentName = LanguageManager.Instance.GetText("PLAYERS_TOURNAMENT") + " #" + tournamentReward.TOURNAMENT_ID.ToString();
                            break;
                    }
                }
                else
                {
                    currentTournamentRewardPopUpItem.tournamentName = tournamentReward.TOURNAMENT_NAME;
                }

                // Position 0 earns the win achievement. It is set only outside sandbox, only when
                // the current state could be read and is not yet achieved, and stats are stored
                // only after SetAchievement succeeds.
                if (tournamentReward.POSITION == 0)
                {
                    if (!Singleton<SaveDataManager>.Instance.IsCurrentlySandbox() && Steamworks.SteamUserStats.GetAchievement("WIN_TOURNAMENT_ACHIEVMENT", out bool achieved) && !achieved)
                    {
                        if (Steamworks.SteamUserStats.SetAchievement("WIN_TOURNAMENT_ACHIEVMENT"))
                        {
                            Steamworks.SteamUserStats.StoreStats();
                        }
                    }

                }

            }
        }
        ServerManager.Instance.rewardsOwnData.RemoveAt(index);



    }
}
