/*
 * Runs the tournament HUD across a start panel, a live game panel and a results panel, all read
 * from TournamentManager.Instance.currentPlayTournament. Start fills the static texts and asks
 * ServerManager every second for fresh tournament and participant data. FixedUpdate redraws the
 * timer, prizepool and ranked participant list, and plays a sound when someone joins. When the
 * tournament drops out of TournamentManager.Instance.tournaments, the results panel is built once
 * and the animator's isDone flag is set. After DonePanelReady sets isTournamentDone, FixedUpdate
 * stops and any button press returns to the Startowa scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class TournamentPlay : MonoBehaviour {
    Animator animator;

    [SerializeField]
    Text TournamentNameStartPanelText;
    [SerializeField]
    Text TournamentTaskStartPanelText;
    [SerializeField]
    Text TournamentPrizepoolStartPanelText;
    [SerializeField]
    AudioSource StartPanelAudioSource;

    [SerializeField]
    GameObject GamePanel;
    [SerializeField]
    Image TournamentTimerFillImage;
    [SerializeField]
    Text TournamentTimerDigitalText;
    [SerializeField]
    Text TournamentNameGamePanelText;
    [SerializeField]
    Text TournamentTaskGamePanelText;
    [SerializeField]
    Text TournamentMethodGamePanelText;
    [SerializeField]
    Text TournamentPrizepoolGamePanelText;

    [SerializeField]
    Text TournamentNameDonePanelText;
    [SerializeField]
    Text TournamentResultDonePanelText;
    [SerializeField]
    Text TournamentPrizeCashDonePanelText;
    [SerializeField]
    Text TournamentPrizeRankingPointsDonePanelText;

    [SerializeField]
    Transform WinnerListContent;
    [SerializeField]
    Transform ParticipantsListContent;
    [SerializeField]
    GameObject ParticipantsGameItemPrefab;

    [SerializeField]
    GameObject ShowMorePanel;
    [SerializeField]
    bool showMoreParticipants = false;

    /// <summary>
    /// Local Steam id. Participants store ids as strings, so comparisons use its ToString.
    /// </summary>
    UInt64 playerId;
    /// <summary>
    /// 0 means no count is recorded yet. The first FixedUpdate with participants records the count
    /// without playing the join sound.
    /// </summary>
    int lastParticipantsNum = 0;
    /// <summary>
    /// Set by DonePanelReady. It stops FixedUpdate and arms the any-button exit in Update.
    /// </summary>
    bool isTournamentDone = false;
    /// <summary>
    /// Remembered so OnEnable can restore the animator's IsStarted flag after the object is
    /// switched off and on.
    /// </summary>
    bool isAnimationStartDone = false;

    [SerializeField]
    AudioSource audioSourceDone;
    [SerializeField]
    AudioClip[] audioClipDone; //0-first 1-second 2-third 3-other 4-participantJoin


    /// <summary>
    /// Rows currently shown in ParticipantsListContent, matched to participants in
    /// UpdateParticipantsList.
    /// </summary>
    List<TournamentPlayParticipantItem> participantsList = new List<TournamentPlayParticipantItem>();

    /// <summary>
    /// Guards DonePanelSetup so the results panel is built only once.
    /// </summary>
    bool isDonePanelSets = false;

    // Use this for initialization
    void Start () {
        playerId = Steamworks.SteamUser.GetSteamID().m_SteamID;
        animator = GetComponent<Animator>();

        GameManager.TruncateContainer(ParticipantsListContent);
        
        StartPanelSetup();
        StartGamePanel();

        // Polling is started by method name; this script reads the replies back only through
        // currentPlayTournament.
        InvokeRepeating("GetTournament", 1.0f, 1.0f);
    }
	
	void FixedUpdate () {
        if (isTournamentDone) return;

        TournamentTimer();

        UpdateTextsGamePanel();
        UpdateParticipantsList();

        if(lastParticipantsNum == 0)
        {
            lastParticipantsNum = TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count;
            return;
        }
        else if(lastParticipantsNum < TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count)
        {
            // The stored count is only raised, never lowered. After someone leaves, the sound
            // plays again only once the count passes the highest value seen.
            GetComponent<AudioSource>().clip = audioClipDone[4];
            GetComponent<AudioSource>().Play();
            lastParticipantsNum = TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count;
        }
    }

    void Update()
    {
        if (GameManager.Instance.player.GetButtonDown("F6"))
        {
            ShowMoreLessParticipantsList();
        }

        // Once done, any button plays the click, unloads the additive scene and loads Startowa.
        if(isTournamentDone && GameManager.Instance.player.GetAnyButtonDown())
        {
            GameManager.Instance.PlayOnClickSound();
            GameManager.Instance.UnloadAddectiveScene();
            GameManager.Instance.LoadScene("Startowa", false);
        }
    }

    void StartPanelSetup()
    {
        TournamentNameStartPanelText.text = TournamentManager.Instance.GetTournamentNameText(TournamentManager.Instance.currentPlayTournament);
        TournamentTaskStartPanelText.text = TournamentManager.Instance.GetTournamentTaskText(TournamentManager.Instance.currentPlayTournament);
        // Prizepool is the entry fee times the participant count, e.g. 100 × 4 participants =
        // $400.
        TournamentPrizepoolStartPanelText.text = LanguageManager.Instance.GetText("PRIZEPOOL") + " $" + (TournamentManager.Instance.currentPlayTournament.entryFee * TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count).ToString();
    }

    void DonePanelSetup()
    {
        TournamentNameDonePanelText.text = TournamentManager.Instance.GetTournamentNameText(TournamentManager.Instance.currentPlayTournament);
        TournamentResultDonePanelText.text = LanguageManager.Instance.GetText("FIRST_PLACE_RESULT");

        GameManager.TruncateContainer(WinnerListContent);

        // Sorting does not reassign position. The positions read below come from the last
        // UpdateParticipantsList, which ran on the previous FixedUpdate because TournamentTimer
        // runs first.
        TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Sort(TournamentManager.SortParticipantsList);

        int playerPosition = 0;

        for (int i = 0; i < TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count; i++)
        {
            // Lists the top three plus every entry with the local Steam id, which may be several
            // profiles of the same account.
            if(i < 3 || TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].playerId == playerId.ToString())
            {
                var item = Instantiate(ParticipantsGameItemPrefab, WinnerListContent);
                item.GetComponent<TournamentPlayParticipantItem>().participant = TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i];
                // Only the entry matching both the Steam id and the current profile index supplies
                // playerPosition. If none matches, it stays 0 and the first-place text and clip
                // are used.
                if (TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].playerId == playerId.ToString() && TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].profile_index == GameManager.Instance._playerData.currentPlayerProfileIndex)
                {
                    item.GetComponent<TournamentPlayParticipantItem>().isOwnerPlayer = true;
                    playerPosition = TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].position;
                }
            }
        }

        TournamentManager.TournamentPrizes playerPrizes = TournamentManager.Instance.GetPlayerPrizes(playerPosition);

        // With no prize data for the position, cash, points and percent all stay 0.
        int playerPrizesPrizepoolPercent = 0, playerPrizesCashValue = 0, playerPrizesRankingPoinsValue = 0, othersParticipantsSize = TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count;
        if (playerPrizes != null)
        {
            playerPrizesPrizepoolPercent = playerPrizes.PrizepoolPercent;
            // Cash is the rounded prizepool share: a fee of 100, 4 participants and 50 percent
            // give round(400 × 0.5) = 200.
            playerPrizesCashValue = Mathf.RoundToInt(TournamentManager.Instance.currentPlayTournament.entryFee * TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count * (playerPrizesPrizepoolPercent * 0.01f));
            playerPrizesRankingPoinsValue = playerPrizes.RankingPoints;
        }

        switch (playerPosition)
        {
            case 0:
                TournamentResultDonePanelText.text = LanguageManager.Instance.GetText("FIRST_PLACE_RESULT").Replace("{PRIZEPOOL_PERCENT}", playerPrizesPrizepoolPercent.ToString());
                GetComponent<AudioSource>().clip = audioClipDone[0];
                // The result clip starts 2 seconds later.
                GetComponent<AudioSource>().PlayDelayed(2);
                break;
            case 1:
                TournamentResultDonePanelText.text = LanguageManager.Instance.GetText("SECOND_PLACE_RESULT").Replace("{PRIZEPOOL_PERCENT}", playerPrizesPrizepoolPercent.ToString());
                GetComponent<AudioSource>().clip = audioClipDone[1];
                GetComponent<AudioSource>().PlayDelayed(2);
                break;
            case 2:
                TournamentResultDonePanelText.text = LanguageManager.Instance.GetText("THIRD_PLACE_RESULT").Replace("{PRIZEPOOL_PERCENT}", playerPrizesPrizepoolPercent.ToString());
                GetComponent<AudioSource>().clip = audioClipDone[2];
                GetComponent<AudioSource>().PlayDelayed(2);
                break;
            default:
                // Position is zero-based. With 5 participants, position 3 reads "4 of 5", while
                // position 4 fails 5 < 5 and gets the last-place text.
                if(playerPosition + 1 < othersParticipantsSize)
                {
                    TournamentResultDonePanelText.text = LanguageManager.Instance.GetText("OTHER_PLACE_RESULT").Replace("{POSITION}", (playerPosition + 1).ToString()).Replace("{PARTICIPANTS_NUM}", othersParticipantsSize.ToString());
                } else
                {
                    TournamentResultDonePanelText.text = LanguageManager.Instance.GetText("LAST_PLACE_RESULT");
                }
                GetComponent<AudioSource>().clip = audioClipDone[3];
                GetComponent<AudioSource>().PlayDelayed(2);
                break;
        }

        TournamentPrizeCashDonePanelText.text ="$ " + playerPrizesCashValue.ToString();
        TournamentPrizeRankingPointsDonePanelText.text = LanguageManager.Instance.GetText("RANKING_POINTS") + ": " + playerPrizesRankingPoinsValue.ToString();
    }

    void OnEnable()
    {
        // OnEnable can run before Start assigns animator, so the first call does nothing.
        if (animator)
        {
            animator.SetBool("IsStarted", isAnimationStartDone);
        }
    }

    void TournamentTimer()
    {
        // duration is read as minutes and converted to seconds.
        float duration = TournamentManager.Instance.currentPlayTournament.duration * 60;
        float timeToEnd = Mathf.Clamp(TournamentManager.Instance.currentPlayTournament.timeToEnd, 0, duration);

        // The fill uses the unclamped time, then clamps to 0..1. A 10-minute (600 s) tournament
        // with 150 s left gives 0.75 and the text 0:02:30.
        float fillTimeToEnd = 1 - (TournamentManager.Instance.currentPlayTournament.timeToEnd / duration);
        fillTimeToEnd = Mathf.Clamp01(fillTimeToEnd);
        TournamentTimerFillImage.fillAmount = fillTimeToEnd;

        // The tournament counts as running while it is still in
        // TournamentManager.Instance.tournaments; its removal triggers the results.
        bool isPlaying = TournamentManager.Instance.tournaments.Contains(TournamentManager.Instance.currentPlayTournament);

        TimeSpan t = TimeSpan.FromSeconds(timeToEnd); 
        string answer = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);

        TournamentTimerDigitalText.text = answer;

        // The text turns red in the last minute and is not switched back. Under 11 seconds, the
        // AudioSource on the fill image or its parents is started if it is not already playing.
        if (timeToEnd <= 60)
        {
            if (timeToEnd < 11)
            {
                if (!TournamentTimerFillImage.GetComponentInParent<AudioSource>().isPlaying)
                {
                    TournamentTimerFillImage.GetComponentInParent<AudioSource>().Play();
                }
            }
            TournamentTimerDigitalText.color = Color.red;
        }

        if (!isPlaying && !isDonePanelSets)
        {
            DonePanelSetup();

            animator.SetBool("isDone", true);
            isDonePanelSets = true;
        }
        
    }

    void StartGamePanel()
    {
        ShowMorePanel.GetComponentInChildren<Text>().text = "F6 " + LanguageManager.Instance.GetText("SHOW_MORE");

        TournamentNameGamePanelText.text = TournamentManager.Instance.GetTournamentNameText(TournamentManager.Instance.currentPlayTournament);
        TournamentTaskGamePanelText.text = TournamentManager.Instance.GetTournamentTaskText(TournamentManager.Instance.currentPlayTournament);
        TournamentMethodGamePanelText.text = TournamentManager.Instance.GetTournamentMethodText(TournamentManager.Instance.currentPlayTournament);
        TournamentPrizepoolGamePanelText.text = LanguageManager.Instance.GetText("PRIZEPOOL") + " $" + (TournamentManager.Instance.currentPlayTournament.entryFee * TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count).ToString();
    }

    void UpdateTextsGamePanel()
    {
        // Refreshed only while the game panel shows, since the count can grow as players join.
        if (!GamePanel.activeSelf) return;

        TournamentPrizepoolGamePanelText.text = LanguageManager.Instance.GetText("PRIZEPOOL") + " $" + (TournamentManager.Instance.currentPlayTournament.entryFee * TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count).ToString();
    }

    void UpdateParticipantsList()
    {
        // Sorts, then numbers the entries 0, 1, 2…, so position matches the rank used for the
        // top-three rule and the results panel.
        TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Sort(TournamentManager.SortParticipantsList);

        for (int i = 0; i < TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count; i++)
        {
            TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].position = i;
        }

        for (int i = 0; i < TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count; i++)
        {
            bool isComponentExisted = false;

            for (int j = 0; j < participantsList.Count; j++)
            {
                // Rows are matched to participants with ==.
                if (participantsList[j].participant == TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i])
                {
                    isComponentExisted = true;
                    // In collapsed mode, a row that has fallen below third place is destroyed
                    // unless it has the local Steam id.
                    if (showMoreParticipants == false && participantsList[j].participant.position > 2 && TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].playerId != playerId.ToString())
                    {
                        Destroy(participantsList[j].gameObject);
                        participantsList.RemoveAt(j);
                    }
                }
            }
            
            // Missing rows are created for everyone when expanded, or only for the top three and
            // the local Steam id when collapsed.
            if (!isComponentExisted)
            {
                if (showMoreParticipants)
                {
                    var item = Instantiate(ParticipantsGameItemPrefab, ParticipantsListContent);
                    item.GetComponent<TournamentPlayParticipantItem>().participant = TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i];
                    // Here the owner highlight needs both the Steam id and the current profile
                    // index to match. The done panel checks the same for the player's place.
                    if (TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].playerId == playerId.ToString() && TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].profile_index == GameManager.Instance._playerData.currentPlayerProfileIndex)
                    {
                        item.GetComponent<TournamentPlayParticipantItem>().isOwnerPlayer = true;
                    }
                    participantsList.Add(item.GetComponent<TournamentPlayParticipantItem>());
                }
                else if (i < 3 || TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].playerId == playerId.ToString())
                {
                    var item = Instantiate(ParticipantsGameItemPrefab, ParticipantsListContent);
                    item.GetComponent<TournamentPlayParticipantItem>().participant = TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i];
                    if (TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].playerId == playerId.ToString() && TournamentManager.Instance.currentPlayTournament.tournamentParticipants[i].profile_index == GameManager.Instance._playerData.currentPlayerProfileIndex)
                    {
                        item.GetComponent<TournamentPlayParticipantItem>().isOwnerPlayer = true;
                    }
                    participantsList.Add(item.GetComponent<TournamentPlayParticipantItem>());
                }
            }
        }

        // The show-more panel, and with it the F6 toggle, appears only with more than three
        // participants.
        if(TournamentManager.Instance.currentPlayTournament.tournamentParticipants.Count > 3)
        {
            ShowMorePanel.SetActive(true);
        }
        else
        {
            ShowMorePanel.SetActive(false);
        }
    }

    void GetTournament()
    {
        Debug.Log("Getting tournament data");
        ServerManager.Instance.GetTournament(TournamentManager.Instance.currentPlayTournament.id);
        ServerManager.Instance.GetTournamentParticipants(TournamentManager.Instance.currentPlayTournament.id);
    }

    void ShowMoreLessParticipantsList()
    {
        // Ignored while the panel is hidden.
        if (!ShowMorePanel.activeSelf) return;

        showMoreParticipants = !showMoreParticipants;

        // Clearing all rows lets the next UpdateParticipantsList rebuild the list in the new mode.
        participantsList.Clear();
        GameManager.TruncateContainer(ParticipantsListContent);

        if (showMoreParticipants)
        {
            ShowMorePanel.GetComponentInChildren<Text>().text = "F6 " + LanguageManager.Instance.GetText("SHOW_LESS");
        }
        else
        {
            ShowMorePanel.GetComponentInChildren<Text>().text = "F6 " + LanguageManager.Instance.GetText("SHOW_MORE");
        }
    }

    void DonePanelReady()
    {
        isTournamentDone = true;
    }

    public void TournamentReady()
    {
        // Records the start so OnEnable can reapply IsStarted.
        isAnimationStartDone = true;
        animator.SetBool("IsStarted", true);
    }

    public void PlayGongSound()
    {
        // Sandbox play gets neither the gong nor the achievement.
        if (Singleton<SaveDataManager>.Instance.IsCurrentlySandbox()) return;

        StartPanelAudioSource.Play();

        bool ret;
        // The achievement is set only when its state could be read and it is not yet unlocked.
        // Stats are stored only if setting it succeeded.
        if (Steamworks.SteamUserStats.GetAchievement("PLAY_TOURNAMENT_ACHIEVEMENT", out ret))
        {
            if (ret == false)
            {
                if (Steamworks.SteamUserStats.SetAchievement("PLAY_TOURNAMENT_ACHIEVEMENT"))
                {
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
        }
    }
}
