/*
 * Shows one tournament as a UI card, keeps it current, and lets the local player join the
 * tournament or enter its match. Start fills the card once and starts a one-second server poll for
 * participants. FixedUpdate then calls Refresh every physics step, which rewrites the counters,
 * adds list rows for new participants and decides the button's label and state. JoinEnter either
 * pays the entry fee and sends a join request, or runs ConnectCoroutine. That coroutine steps the
 * multiplayer connection through disconnect, lobby and room before it loads the tournament map.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class TournamentItem : MonoBehaviour
{
    public Animator animator;
    [SerializeField]
    private Image tournamentMapImage;
    [SerializeField]
    private Text tournamentTitleText;
    [SerializeField]
    private Text tournamentTaskText;
    [SerializeField]
    private Text tournamentDurationText;
    [SerializeField]
    private Text tournamentParticipantsCountText;
    [SerializeField]
    private Text tournamentEntryfeeText;
    [SerializeField]
    private Text tournamentMethodText;
    [SerializeField]
    private Text tournamentTimeLeftText;
    [SerializeField]
    private Text tournamentPrizepoolText;

    [SerializeField]
    private Button joinEnterButton;
    /// <summary>
    /// Shown for the whole of ConnectCoroutine so the player cannot act mid-connect, and hidden
    /// again on every exit path from it.
    /// </summary>
    [SerializeField]
    private GameObject connectBlocker;
    [SerializeField]
    private GameObject tournamentParticipantPrefab;
    [SerializeField]
    private Transform tournamentParticipantsListContent;

    /// <summary>
    /// Set true by JoinEnterButtonCheck once the local Steam user with the current profile index is
    /// in the participant list. No shown code sets it back to false, so from then on the button
    /// means ENTER for this item.
    /// </summary>
    private bool isParticipants = false;
    /// <summary>
    /// Must be assigned before Start runs; if it is null then, SetupTournamentItem destroys the
    /// item.
    /// </summary>
    public TournamentManager.CTournament tournament;

    void Start()
    {
        // Clears the shared ready flag so JoinEnterButtonCheck offers no JOIN button until the
        // flag becomes true again.
        ServerManager.Instance.getParticipantReady = false;
        SetupTournamentItem();
        // Polls the server for this tournament's participants every second, starting one second
        // after Start.
        InvokeRepeating("GetRefreshParticipants", 1f, 1f);
        connectBlocker.SetActive(false);
    }

    private void OnDestroy()
    {
        // Runs whenever the card is destroyed, including through DestroyEvent when no tournament
        // was assigned.
        MultiplayerManager.Instance.LeaveRoom();
    }

    private void FixedUpdate()
    {
        // Refreshing every physics step keeps the countdown and button in step with timeToEnd,
        // rather than only updating once per one-second poll.
        Refresh();
    }

    private void GetRefreshParticipants()
    {
        if (tournament == null)
        {
            return;
        }
        ServerManager.Instance.GetTournamentParticipants(tournament.id);
    }

    private void SetupTournamentItem()
    {
        if (tournament == null)
        {
            DestroyEvent();
            return;
        }
        GetRefreshParticipants();
        // Starts disabled; JoinEnterButtonCheck, reached through Refresh, is what enables it.
        joinEnterButton.interactable = false;
        tournamentTitleText.text = TournamentManager.Instance.GetTournamentNameText(tournament);
        tournamentTaskText.text = TournamentManager.Instance.GetTournamentTaskText(tournament);
        tournamentDurationText.text = LanguageManager.Instance.GetText("DURATION") + ": " + tournament.duration.ToString() + LanguageManager.Instance.GetText("MINUTES_SHORT");
        tournamentParticipantsCountText.text = LanguageManager.Instance.GetText("PARTICIPANTS") + ": " + tournament.tournamentParticipants.Count.ToString() + " / " + tournament.participantMaximum.ToString();
        tournamentEntryfeeText.text = LanguageManager.Instance.GetText("ENTRY_FEE") + ": $ " + tournament.entryFee.ToString();
        tournamentMethodText.text = TournamentManager.Instance.GetTournamentMethodText(tournament);
        tournamentTimeLeftText.text = LanguageManager.Instance.GetText("TIME_LEFT") + ": " + tournament.timeLeft.ToString() + " " + LanguageManager.Instance.GetText("MINUTES_SHORT");
        // The prize pool is the entry fee times the current participant count, e.g. 50 × 4
        // participants gives "$ 200".
        tournamentPrizepoolText.text = LanguageManager.Instance.GetText("PRIZEPOOL") + ": $ " + (tournament.entryFee * tournament.tournamentParticipants.Count).ToString();
        // mapId is used directly as an index into gameLocations.
        tournamentMapImage.sprite = GameManager.Instance.gameLocations[tournament.mapId].GetScreenMapImage(0);
        CreateParticipantsList();
    }

    private void CreateParticipantsList()
    {
        GameManager.TruncateContainer(tournamentParticipantsListContent);
        // Sorts by value, highest first, so the leader gets position 0.
        tournament.tournamentParticipants.Sort(delegate (TournamentManager.CTournament.TournamentParticipant p1, TournamentManager.CTournament.TournamentParticipant p2) {
            return p2.value.CompareTo(p1.value);
        });
        for (int i = 0; i < tournament.tournamentParticipants.Count; i++)
        {
            ParticipantItem _participantItem = Instantiate(tournamentParticipantPrefab, tournamentParticipantsListContent).GetComponent<ParticipantItem>();
            _participantItem.tournamentParticipant = tournament.tournamentParticipants[i];
            _participantItem.tournamentTask = tournament.tournamentTask;
            // Participants are class instances, so setting position through the item also changes
            // the entry in tournament.tournamentParticipants.
            _participantItem.tournamentParticipant.position = i;
        }
    }

    private void Refresh()
    {
        if (tournament == null)
        {
            return;
        }
        tournamentParticipantsCountText.text = LanguageManager.Instance.GetText("PARTICIPANTS") + ": " + tournament.tournamentParticipants.Count.ToString() + " / " + tournament.participantMaximum.ToString();
        // Replaces the minutes-based text from setup with a countdown built from timeToEnd in
        // seconds.
        tournamentTimeLeftText.text = LanguageManager.Instance.GetText("TIME_LEFT") + ": " + GameManager.Instance.ConvertSeccondsToHMS(tournament.timeToEnd);
        tournamentPrizepoolText.text = LanguageManager.Instance.GetText("PRIZEPOOL") + ": $ " + (tournament.entryFee * tournament.tournamentParticipants.Count).ToString();
        // Example: timeToEnd 150 turns the countdown red; at 0 or below the text is replaced by
        // the finished message.
        if (tournament.timeToEnd <= 180)
        {
            tournamentTimeLeftText.color = Color.red;
            if (tournament.timeToEnd <= 0)
            {
                tournamentTimeLeftText.text = LanguageManager.Instance.GetText("TOURNAMENT_DONE");
            }
        }

        RefreshParticipantsList();
        JoinEnterButtonCheck();
    }

    private void RefreshParticipantsList()
    {
        // Rows are matched by playerId plus profile_index, so one player can have a separate row
        // per profile. Missing rows are appended, but existing rows are never removed or moved in
        // the hierarchy.
        ParticipantItem[] participantItems = tournamentParticipantsListContent.GetComponentsInChildren<ParticipantItem>();
        for (int i = 0; i < tournament.tournamentParticipants.Count; i++)
        {
            bool itemExist = false;
            for (int j = 0; j < participantItems.Length; j++)
            {
                if (participantItems[j].tournamentParticipant.playerId == tournament.tournamentParticipants[i].playerId && participantItems[j].tournamentParticipant.profile_index == tournament.tournamentParticipants[i].profile_index)
                {
                    itemExist = true;
                }
            }
            if (!itemExist)
            {
                ParticipantItem _participantItem = Instantiate(tournamentParticipantPrefab, tournamentParticipantsListContent).GetComponent<ParticipantItem>();
                _participantItem.tournamentParticipant = tournament.tournamentParticipants[i];
                _participantItem.tournamentTask = tournament.tournamentTask;
            }
        }
        // Re-sorts the data and rewrites every position on each call. Rows keep their own
        // participant references, so they can show the new ranks even though their order in the
        // list is unchanged.
        tournament.tournamentParticipants.Sort(delegate (TournamentManager.CTournament.TournamentParticipant p1, TournamentManager.CTournament.TournamentParticipant p2) {
            return p2.value.CompareTo(p1.value);
        });
        for (int i = 0; i < tournament.tournamentParticipants.Count; i++)
        {
            tournament.tournamentParticipants[i].position = i;
        }
    }


    private void JoinEnterButtonCheck()
    {
        // The order of these checks matters. Example: at timeToEnd 120 a participant passes this
        // test and the loop enables ENTER, while a non-participant is stopped by the 180-second
        // check below. At 60 or less even participants are blocked.
        if (tournament.timeToEnd <= 60 && isParticipants)
        {
            joinEnterButton.interactable = false;
            return;
        }
        for (int i = 0; i < tournament.tournamentParticipants.Count; i++)
        {
            string playerId = tournament.tournamentParticipants[i].playerId;
            if (playerId == SteamUser.GetSteamID().m_SteamID.ToString() && tournament.tournamentParticipants[i].profile_index == GameManager.Instance._playerData.currentPlayerProfileIndex)
            {
                isParticipants = true;
                joinEnterButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("ENTER");
                joinEnterButton.interactable = true;
            }
        }
        // Joining closes three minutes before the end.
        if (tournament.timeToEnd <= 180 && !isParticipants)
        {
            joinEnterButton.interactable = false;
            return;
        }

        // JOIN appears only after the server reports participants as ready, and only while there
        // is a free slot. For example, 10 of 10 leaves the button disabled.
        if (!isParticipants && ServerManager.Instance.getParticipantReady)
        {
            if (tournament.tournamentParticipants.Count < tournament.participantMaximum)
            {
                joinEnterButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("JOIN");
                joinEnterButton.interactable = true;
            }
            else
            {
                joinEnterButton.interactable = false;
            }
        }

    }

    public void JoinEnter()
    {
        if (!isParticipants)
        {
            // Passes the fee as a negative amount. A false result means the player lacks the cash,
            // so a popup is shown and nothing is sent. On success the fee is taken before the join
            // request goes out.
            if (GameManager.Instance._playerData.AddSubPlayerCashValue(-tournament.entryFee))
            {
            }
            else
            {
                GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("NOT_ENOUGH_MONEY_TO_JOIN"), FindObjectOfType<MainGameScene>().transform, true, true);
                return;
            }
            // The ready flag is cleared and the button disabled until the next participant update,
            // so the join cannot be sent twice.
            ServerManager.Instance.getParticipantReady = false;
            ServerManager.Instance.JoinToTournament(tournament);
            joinEnterButton.interactable = false;
        }
        else
        {
            // Stopping earlier coroutines keeps only one connect sequence running, for example
            // when ENTER is pressed repeatedly.
            StopAllCoroutines();
            StartCoroutine(ConnectCoroutine());
        }

    }

    public void DestroyEvent()
    {
        Destroy(gameObject);
    }
    IEnumerator ConnectCoroutine()
    {
        bool timeoutFlag = false;
        // Polls CurrentState once per frame until it reaches the target state or the timeout in
        // seconds passes. It reports a miss through the shared timeoutFlag, which the caller
        // checks after each wait.
        IEnumerator TimeoutCoroutine(MultiplayerManager.State state, float timeout)
        {
            timeoutFlag = false;
            float t = 0;
            while (MultiplayerManager.Instance.CurrentState != state && t < timeout)
            {
                t += Time.deltaTime;
                yield return null;
            }
            if (MultiplayerManager.Instance.CurrentState != state)
            {
                timeoutFlag = true;
            }
        }
        connectBlocker.SetActive(true);
        // Any existing connection is dropped first, with up to 3 seconds to reach Disconnected.
        if (MultiplayerManager.Instance.CurrentState != MultiplayerManager.State.Disconnected)
        {
            MultiplayerManager.Instance.Disconnect();
            yield return StartCoroutine(TimeoutCoroutine(MultiplayerManager.State.Disconnected, 3));
            if (timeoutFlag)
            {
                connectBlocker.SetActive(false);
                yield break;
            }
        }

        MultiplayerManager.Instance.Connect();
        // Waits up to 5 seconds for the lobby, then up to 5 more for the room. Any timeout hides
        // the blocker and abandons the attempt.
        yield return StartCoroutine(TimeoutCoroutine(MultiplayerManager.State.InLobby, 5));
        if (timeoutFlag)
        {
            connectBlocker.SetActive(false);
            yield break;
        }
        MultiplayerManager.Instance.JoinOrCreateRoomTournament(tournament);

        yield return StartCoroutine(TimeoutCoroutine(MultiplayerManager.State.InRoom, 5));
        if (timeoutFlag)
        {
            connectBlocker.SetActive(false);
            yield break;
        }
        // The map loads only after the room has been joined.
        MultiplayerManager.Instance.EnterRoomLocation(true);
        TournamentManager.Instance.LoadTournamentMap(tournament);
        connectBlocker.SetActive(false);
    }
}
