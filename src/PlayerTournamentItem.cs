/*
 * Displays a player-created tournament as read-only dropdowns and a row of participant slots, then
 * drives it from waiting to launch. Setup fills the UI once and starts a once-a-second participant
 * request to ServerManager. On each physics step, ConnectToPUNRoom steers MultiplayerManager into
 * the room named after the tournament. In the same step, CheckIsAllReady waits until every slot is
 * READY and that room is current, asks the server to start, and later spawns a TournamentCounter
 * whose CounterDone calls StartTournament. The creator can delete an unstarted tournament through
 * a confirmation box, and destroying the item leaves the room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class PlayerTournamentItem : MonoBehaviour
{
    public TournamentManager.CTournament tournament;

    [SerializeField]
    private InputField tournamentNameInputField;
    [SerializeField]
    private Dropdown tournamentTaskDropdown;
    [SerializeField]
    private Dropdown tournamentTypeDropdown;
    [SerializeField]
    private Dropdown tournamentLocationDropdown;
    [SerializeField]
    private Dropdown tournamentDurationDropdown;
    [SerializeField]
    private Dropdown tournamentEntryfeeDropdown;
    [SerializeField]
    private Dropdown tournamentMinLevelDropdown;
    [SerializeField]
    private Dropdown tournamentMaxLevelDropdown;
    [SerializeField]
    private Dropdown tournamentMethodDropdown;
    [SerializeField]
    private Dropdown tournamentNumParticipantsDropdown;

    [SerializeField]
    private Transform tournamentParticipantsContent;
    [SerializeField]
    private GameObject creatorParticipantsItemPrefab;

    /// <summary>
    /// Setup fills this with one slot per participantMaximum, in index order, and CheckIsAllReady
    /// reads the status of each.
    /// </summary>
    public List<CreatorParticipantItem> creatorParticipantItems = new List<CreatorParticipantItem>();

    [SerializeField]
    private GameObject tournamentCounterPrefab;
    private TournamentCounter tournamentCounter;

    [SerializeField]
    private GameObject tournamentDeleteButton;

    public Animator animator;

    /// <summary>
    /// Set once the start request is sent, so the request goes out only once per item; afterwards
    /// CheckIsAllReady only waits for timeStart.
    /// </summary>
    private bool isTournamentStarting;
    

    // Start is called before the first frame update
    void Start()
    {
       Setup();
    }

    private void OnDestroy()
    {
        // Leaving on destroy pairs with ConnectToPUNRoom joining the room while the item is alive.
        MultiplayerManager.Instance.LeaveRoom();
    }

    private void FixedUpdate()
    {
        CheckIsAllReady();
        ConnectToPUNRoom();
    }

    private void Setup()
    {
        tournamentNameInputField.text = tournament.tournamentName;

        // Each dropdown is cleared and given exactly one option taken from the tournament, so it
        // acts as a label; RefreshShownValue is needed for the caption to show the new option.
        tournamentTaskDropdown.ClearOptions();
        switch (tournament.tournamentTask)
        {
            case TournamentManager.CTournament.TournamentTask.Amount_fish:
                tournamentTaskDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("TOURNAMENT_TASK_AMOUNT_FISH")));
                break;
            case TournamentManager.CTournament.TournamentTask.Amount_fish_weight:
                tournamentTaskDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("TOURNAMENT_TASK_AMOUNT_FISH_WEIGHT")));
                break;
            case TournamentManager.CTournament.TournamentTask.Best_fish_weight:
                tournamentTaskDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("TOURNAMENT_TASK_BEST_FISH_WEIGHT")));
                break;
        }
        tournamentTaskDropdown.RefreshShownValue();

        tournamentTypeDropdown.ClearOptions();
        switch (tournament.type)
        {
            case TournamentManager.TournamentType.Public:
                tournamentTypeDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("PUBLIC")));
                break;
            case TournamentManager.TournamentType.Private:
                tournamentTypeDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("PRIVATE")));
                break;
        }
        tournamentTypeDropdown.RefreshShownValue();


        tournamentLocationDropdown.ClearOptions();
        // mapId is used directly as an index into gameLocations and must be in range.
        tournamentLocationDropdown.options.Add(new Dropdown.OptionData(GameManager.Instance.gameLocations[tournament.mapId].name));
        tournamentLocationDropdown.RefreshShownValue();

        tournamentDurationDropdown.ClearOptions();
        tournamentDurationDropdown.options.Add(new Dropdown.OptionData(tournament.duration.ToString() + " " + LanguageManager.Instance.GetText("MINUTES_SHORT")));
        tournamentDurationDropdown.RefreshShownValue();

        tournamentEntryfeeDropdown.ClearOptions();
        tournamentEntryfeeDropdown.options.Add(new Dropdown.OptionData("$ " + tournament.entryFee.ToString()));
        tournamentEntryfeeDropdown.RefreshShownValue();

        tournamentMinLevelDropdown.ClearOptions();
        tournamentMinLevelDropdown.options.Add(new Dropdown.OptionData(tournament.levelRange.x.ToString()));
        tournamentMinLevelDropdown.RefreshShownValue();

        tournamentMaxLevelDropdown.ClearOptions();
        tournamentMaxLevelDropdown.options.Add(new Dropdown.OptionData(tournament.levelRange.y.ToString()));
        tournamentMaxLevelDropdown.RefreshShownValue();

        tournamentMethodDropdown.ClearOptions();
        switch (tournament.tournamentMethod)
        {
            case TournamentManager.CTournament.TournamentMethod.All:
                tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("ANY")));
                break;
            case TournamentManager.CTournament.TournamentMethod.Spinning:
                tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("SPINNING")));
                break;
            case TournamentManager.CTournament.TournamentMethod.Float:
                tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("FLOAT")));
                break;
            case TournamentManager.CTournament.TournamentMethod.Feeder:
                tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("FEEDER")));
                break;
        }
        tournamentMethodDropdown.RefreshShownValue();

        tournamentNumParticipantsDropdown.ClearOptions();
        tournamentNumParticipantsDropdown.options.Add(new Dropdown.OptionData(tournament.participantMaximum.ToString()));
        tournamentNumParticipantsDropdown.RefreshShownValue();

        // The container is passed to TruncateContainer before the new slots are instantiated under
        // it.
        GameManager.TruncateContainer(tournamentParticipantsContent);
        for (int i = 0; i < tournament.participantMaximum; i++)
        {
            

            CreatorParticipantItem participantItem = Instantiate(creatorParticipantsItemPrefab, tournamentParticipantsContent).GetComponent<CreatorParticipantItem>();
            participantItem.tournament = tournament;
            // Each slot gets the shared tournament, its zero-based index and a back reference to
            // this item.
            participantItem.index = i;
            participantItem.playerTournamentItem = this;
            creatorParticipantItems.Add(participantItem);
        }

        GetRefreshParticipants();
        // Invoked by string name, so renaming GetRefreshParticipants silently stops the polling.
        InvokeRepeating("GetRefreshParticipants", 1, 1);

        string creatorid = tournament.creatorPlayerId;
        CSteamID steamID = SteamUser.GetSteamID();
        // The delete button stays visible only when the local Steam ID, as a decimal string,
        // equals creatorPlayerId and timeStart is not positive.
        if (creatorid != steamID.m_SteamID.ToString() || tournament.timeStart > 0)
        {
            tournamentDeleteButton.SetActive(false);
        }
    }

    private void GetRefreshParticipants()
    {
        // Guards repeated invocations once the tournament field is null.
        if (tournament == null)
        {
            return;
        }
        ServerManager.Instance.GetTournamentParticipants(tournament.id);
    }
    
    private void CheckIsAllReady()
    {    
        // Nothing happens until TournamentManager reports this tournament as joined.
        if (!TournamentManager.Instance.CheckIsTournamentJoined(tournament))
        {
            return;
        }


        if (isTournamentStarting)
        {
            // After the start request, the counter appears once timeStart becomes positive, and
            // StartCounter itself prevents duplicates.
            if (tournament.timeStart > 0)
            {
                StartCounter();
            }

            return;
        }
        
        bool IsAllReady = true;

        // A single slot that is not READY blocks the start; with zero slots the flag stays true.
        for (int i = 0; i < creatorParticipantItems.Count; i++)
        {
            if (creatorParticipantItems[i].status != CreatorParticipantItem.Status.READY)
            {
                IsAllReady = false;
            }
        }

        bool isPlayerInRoom = false;
        if (MultiplayerManager.Instance.CurrentRoom != null)
        {
            // The expected room name is built from the tournament id, so id 42 gives the string
            // 0_t_42; ConnectToPUNRoom uses the same format.
            isPlayerInRoom = MultiplayerManager.Instance.CurrentRoom.Value.name == string.Format("0_t_{0}", tournament.id);
        }


        if (IsAllReady && isPlayerInRoom)
        {
            ServerManager.Instance.StartPlayerTournament(tournament.id);

            isTournamentStarting = true;
        }
    }

    private void ConnectToPUNRoom()
    {
        // Only one action is taken per step, in this order: leave a room with another name,
        // connect when disconnected, then join or create the tournament room once in the lobby.
        // Later steps continue the sequence as the state changes.
        if (MultiplayerManager.Instance.CurrentRoom != null)
        {
            if (MultiplayerManager.Instance.CurrentRoom.Value.name != string.Format("0_t_{0}", tournament.id))
            {
                MultiplayerManager.Instance.LeaveRoom();
                return;
            }
        }

        if (MultiplayerManager.Instance.CurrentState == MultiplayerManager.State.Disconnected)
        {
            MultiplayerManager.Instance.Connect();
            return;
        }
        if (MultiplayerManager.Instance.CurrentState == MultiplayerManager.State.InLobby)
        {
            MultiplayerManager.Instance.JoinOrCreateRoomTournament(tournament);
            return;
        }
    }

    private void StartCounter()
    {
        // Unity's object check on the stored counter keeps a second counter from being created.
        if (tournamentCounter)
        {
            return;
        }
        // The counter is parented under the scene's TournamentScene and given this item, so its
        // CounterDone can call StartTournament.
        TournamentCounter counter = Instantiate(tournamentCounterPrefab, FindObjectOfType<TournamentScene>().transform).GetComponent<TournamentCounter>();
        counter.playerTournament = this;
        tournamentCounter = counter;
    }

    public void StartTournament()
    {
        Debug.Log("Uruchamianie turnieju...");

        MultiplayerManager.Instance.EnterRoomLocation(true);
        TournamentManager.Instance.LoadTournamentMap(tournament);
    }

    public void DeleteTournament()
    {
        // Deletion is offered only before the tournament has a start time.
        if (tournament.timeStart != 0)
        {

            return;
        }



        // Shows a confirmation box under the MainGameScene using the DELETE_MY_TOURNAMENT key.
        GameManager.Instance.CreateMessageBox("DELETE_MY_TOURNAMENT", FindObjectOfType<MainGameScene>().transform, 10, 0);


    }

    public void DeleteConfirmYes()
    {
        // Asks the server to delete the tournament, passes the entry fee to AddSubPlayerCashValue,
        // and destroys this item, which also leaves the room through OnDestroy.
        ServerManager.Instance.DeletePlayerTournament(tournament.id);
        GameManager.Instance._playerData.AddSubPlayerCashValue(tournament.entryFee);

        Destroy(gameObject);
    }
}
