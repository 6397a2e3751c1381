/*
 * Builds the form for creating a player tournament. Setup fills each dropdown from localized
 * labels, serialized lists and the unlocked game locations, while parallel lists (mapsIDs,
 * minLevelsD, maxLevelsD) map each dropdown index back to the value it shows. Choosing the private
 * type opens an invite panel listing Steam friends, and Update keeps the create button disabled
 * until at least one invitee sits under InvitePlayerContent. Create copies the selections into
 * TournamentManager's creator tournament, charges the entry fee, sends the tournament with its
 * invites to the server and locks the form. CreateSuccess then joins the tournament and has the
 * TournamentScene rebuild its view every second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class TournamentPlayerCreator : MonoBehaviour
{
    [SerializeField] private InputField tournamentNameInputField;
    [SerializeField] private Dropdown tournamentTaskDropdown;
    [SerializeField] private Dropdown tournamentTypeDropdown;
    [SerializeField] private Dropdown tournamentLocationDropdown;
    [SerializeField] private Dropdown tournamentDurationDropdown;
    [SerializeField] private Dropdown tournamentEntryfeeDropdown;
    [SerializeField] private Dropdown tournamentMinLevelDropdown;
    [SerializeField] private Dropdown tournamentMaxLevelDropdown;
    [SerializeField] private Dropdown tournamentMethodDropdown;
    /// <summary>
    /// The option order matches numOfParticipantsList, so the selected index reads the count
    /// straight from that array.
    /// </summary>
    public Dropdown tournamentNumParticipantsDropdown;
    [SerializeField] Image tournamentNumParticipantsDropdownArrow;
    [SerializeField] private Button createButon;


    [SerializeField] private GameObject InvitesPanel;
    public Transform InvitePlayerContent;
    public Transform FriendsContent;
    [SerializeField] private GameObject InviteFriendItemPrefab;

    /// <summary>
    /// mapsIDs[k] is the gameLocations index of location option k, because the dropdown lists only
    /// the locations that pass the filter in Setup.
    /// </summary>
    private List<int> mapsIDs = new List<int>();
    /// <summary>
    /// Level values behind the minimum and maximum level dropdowns, index for index with their
    /// options.
    /// </summary>
    private List<int> minLevelsD = new List<int>();
    private List<int> maxLevelsD = new List<int>();
   /// <summary>
   /// Top of the level scale: minimum options run from 1 to 49 and maximum options from 2 to 50.
   /// </summary>
   int maximumEquipmentLevel = 50;

    /// <summary>
    /// Each entry becomes one dropdown option, and UpdateCreatorTournament reads the value back by
    /// the selected index.
    /// </summary>
    [SerializeField] int[] durationList;
    [SerializeField] int[] entryFeeList;
    public int[] numOfParticipantsList;

    /// <summary>
    /// Becomes participantMaximum on create; for public tournaments it is the chosen list entry,
    /// and switching to private starts it at 1.
    /// </summary>
    public int numOfParticipantsInvited = 0;

    private void Start()
    {
        Setup();
    }

    /// <summary>
    /// Runs only while the type dropdown is still editable, so once Create disables that dropdown
    /// this no longer re-enables the create button. For a private tournament the button stays off
    /// until an invitee exists under InvitePlayerContent.
    /// </summary>
    private void Update()
    {
        if (tournamentTypeDropdown.interactable)
        {
            if (tournamentTypeDropdown.value == 1)
            {
                if (InvitePlayerContent.childCount < 1)
                {
                    createButon.interactable = false;
                }
                else {
                    createButon.interactable = true;
                }
            }
            else {
                createButon.interactable = true;
            }

        }
    }

    private void Setup() {
        int curPlayerIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        tournamentNameInputField.text = (SaveDataManager.Instance.GetCurrentPlayerData().PlayerName + " "+ LanguageManager.Instance.GetText("PLAYERS_TOURNAMENT"));

        tournamentTaskDropdown.ClearOptions();
        tournamentTaskDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("TOURNAMENT_TASK_AMOUNT_FISH")));
        tournamentTaskDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("TOURNAMENT_TASK_AMOUNT_FISH_WEIGHT")));
        tournamentTaskDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("TOURNAMENT_TASK_BEST_FISH_WEIGHT")));
        tournamentTaskDropdown.RefreshShownValue();

        tournamentTypeDropdown.ClearOptions();
        tournamentTypeDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("PUBLIC")));
        tournamentTypeDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("PRIVATE")));
        tournamentTypeDropdown.RefreshShownValue();

        tournamentLocationDropdown.ClearOptions();
        // A location is offered only when it is enabled and its level requirement is above zero
        // and no higher than the player's level. Example: at player level 8, a location requiring
        // 10 is skipped, and so is one requiring 0.
        for (int i = 0; i < GameManager.Instance.gameLocations.Length; i++)
        {
            if (GameManager.Instance.gameLocations[i].isEnabled == true && GameManager.Instance.gameLocations[i].levelrequired > 0 && GameManager.Instance.gameLocations[i].levelrequired <= SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel)
            {
                tournamentLocationDropdown.options.Add(new Dropdown.OptionData(GameManager.Instance.gameLocations[i].name));
                mapsIDs.Add(i);
            }
        }
        tournamentLocationDropdown.RefreshShownValue();
        // Reads mapsIDs at the selected index, so at least one location must have passed the
        // filter above.
        SetMapLocationDropdown();

        tournamentDurationDropdown.ClearOptions();
        for (int i = 0; i < durationList.Length; i++)
        {
            tournamentDurationDropdown.options.Add(new Dropdown.OptionData(durationList[i].ToString() + " " + LanguageManager.Instance.GetText("MINUTES_SHORT")));
        }
        tournamentDurationDropdown.RefreshShownValue();

        tournamentEntryfeeDropdown.ClearOptions();
        for (int i = 0; i < entryFeeList.Length; i++)
        {
            tournamentEntryfeeDropdown.options.Add(new Dropdown.OptionData("$ " + entryFeeList[i].ToString()));
        }
        tournamentEntryfeeDropdown.RefreshShownValue();

        // Built before any selection is made, so the minimum starts at level 1 and the maximum at
        // level 50.
        SetMinimumLevelDropdown();
        SetMaximumLevelDropdown();

        tournamentMethodDropdown.ClearOptions();
        tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("ANY")));
        tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("SPINNING")));
        tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("FLOAT")));
        tournamentMethodDropdown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetText("FEEDER")));
        tournamentMethodDropdown.RefreshShownValue();

        tournamentNumParticipantsDropdown.ClearOptions();
        for (int i = 0; i < numOfParticipantsList.Length; i++)
        {
            tournamentNumParticipantsDropdown.options.Add(new Dropdown.OptionData(numOfParticipantsList[i].ToString()));
        }
        tournamentNumParticipantsDropdown.RefreshShownValue();

        // Public is option 0 of the type dropdown, so on setup this stores the first participant
        // count.
        SetParticipantsNum();
    }

    /// <summary>
    /// Only the public type takes its count from the participant dropdown; for private, the early
    /// return keeps the value that SetTypeDropdown set.
    /// </summary>
    public void SetParticipantsNum()
    {
        if (tournamentTypeDropdown.value == 1) {
            return;
        }
        numOfParticipantsInvited = numOfParticipantsList[tournamentNumParticipantsDropdown.value];
    }

    public void SetTypeDropdown() {
        // Switching to public hides the invite panel, resets the count to the first option and
        // clears the invited players. Switching to private locks the count dropdown, starts the
        // count at 1 and lists Steam friends to invite.
        switch (tournamentTypeDropdown.value)
        {
            case 0:
                //Public
                InvitesPanel.SetActive(false);
                tournamentNumParticipantsDropdown.interactable = true;
                tournamentNumParticipantsDropdown.value = 0;
                tournamentNumParticipantsDropdown.RefreshShownValue();
                numOfParticipantsInvited = numOfParticipantsList[tournamentNumParticipantsDropdown.value];
                tournamentNumParticipantsDropdownArrow.enabled = true;
                GameManager.TruncateContainer(InvitePlayerContent);
                break;
            case 1:
                //private
                tournamentNumParticipantsDropdownArrow.enabled = false;
                InvitesPanel.SetActive(true);
                tournamentNumParticipantsDropdown.interactable = false;
                numOfParticipantsInvited = 1;
                GetSteamFriendsList();
                break;
            default:
                break;
        }

    }

    public void SetMinimumLevelDropdown()
    {
        int minLevel = 1;
        int maxLevel = maximumEquipmentLevel-1;
        tournamentMinLevelDropdown.ClearOptions();
        minLevelsD.Clear();
        // With maxLevel 49 the loop adds levels 1 through 49, so option index i holds level i+1.
        for (int i = minLevel; i < maxLevel+1; i++)
        {
            tournamentMinLevelDropdown.options.Add(new Dropdown.OptionData(i.ToString()));
            minLevelsD.Add(i);
        }
        tournamentMinLevelDropdown.RefreshShownValue();
    }

    public void SetMaximumLevelDropdown()
    {
        int minLevel = 2;
        int maxLevel = maximumEquipmentLevel;
        tournamentMaxLevelDropdown.ClearOptions();
        maxLevelsD.Clear();
        // Adds levels 2 through 50, so option index j holds level j+2; the last option, level 50,
        // is selected by default.
        for (int i = minLevel; i < maxLevel+1; i++)
        {
            tournamentMaxLevelDropdown.options.Add(new Dropdown.OptionData(i.ToString()));
            maxLevelsD.Add(i);
        }
        tournamentMaxLevelDropdown.value = tournamentMaxLevelDropdown.options.Count - 1;
        tournamentMaxLevelDropdown.RefreshShownValue();
    }

    /// <summary>
    /// Compares option indices, not levels. Because min index k is level k+1 and max index k is
    /// level k+2, clamping the minimum to the max index leaves it one level below the maximum.
    /// Example: max index 10 (level 12) and min index 20 (level 21) move the minimum to index 10
    /// (level 11).
    /// </summary>
    public void TournamentLevelDropdown_OnChange()
    {
        int minO = tournamentMinLevelDropdown.value;
        int maxO = tournamentMaxLevelDropdown.value;
        if (minO > maxO)
        {
            tournamentMinLevelDropdown.value = maxO;
            tournamentMinLevelDropdown.RefreshShownValue();
        }
    }

    /// <summary>
    /// Turns the selected option back into a gameLocations index and shows that location's first
    /// screen map image on this object's Image.
    /// </summary>
    public void SetMapLocationDropdown()
    {
        int mapId = mapsIDs[tournamentLocationDropdown.value];
        this.GetComponent<Image>().sprite = GameManager.Instance.gameLocations[mapId].GetScreenMapImage(0);
    }

    /// <summary>
    /// Writes the form into the shared currentCreatorTournament that Create sends, with id set to
    /// -1 and content type Players. Task, type and method are cast straight from the dropdown
    /// index, so their option order must match the enum order.
    /// </summary>
    private void UpdateCreatorTournament() {
        TournamentManager.Instance.currentCreatorTournament.id = -1;
        TournamentManager.Instance.currentCreatorTournament.tournamentName = tournamentNameInputField.text;
        TournamentManager.Instance.currentCreatorTournament.tournamentTask = (TournamentManager.CTournament.TournamentTask)tournamentTaskDropdown.value;
        TournamentManager.Instance.currentCreatorTournament.tournamentType = TournamentManager.TournamentContentType.Players;
        TournamentManager.Instance.currentCreatorTournament.type = (TournamentManager.TournamentType)tournamentTypeDropdown.value;
        TournamentManager.Instance.currentCreatorTournament.mapId = (mapsIDs[tournamentLocationDropdown.value]);
        TournamentManager.Instance.currentCreatorTournament.duration = (durationList[tournamentDurationDropdown.value]);
        TournamentManager.Instance.currentCreatorTournament.entryFee = (entryFeeList[tournamentEntryfeeDropdown.value]);
        // x is the minimum and y the maximum level; TournamentScene treats both ends as inclusive
        // when it filters.
        TournamentManager.Instance.currentCreatorTournament.levelRange = (new Vector2(minLevelsD[tournamentMinLevelDropdown.value], maxLevelsD[tournamentMaxLevelDropdown.value]));
        TournamentManager.Instance.currentCreatorTournament.tournamentMethod = (TournamentManager.CTournament.TournamentMethod)tournamentMethodDropdown.value;
        TournamentManager.Instance.currentCreatorTournament.participantMaximum = numOfParticipantsInvited;
    }

    public void Create()
    {
        UpdateCreatorTournament();

        // Passing the negated fee deducts it. A false result shows the not-enough-money popup and
        // returns before anything is sent or locked.
        if (!GameManager.Instance._playerData.AddSubPlayerCashValue(-TournamentManager.Instance.currentCreatorTournament.entryFee))
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("NOT_ENOUGH_MONEY_TO_CREATE"), FindObjectOfType<MainGameScene>().transform);
            return;
        }

        List<TournamentManager.CInviteSend> Invites = new List<TournamentManager.CInviteSend>();

        // Each invite item under InvitePlayerContent becomes one invite carrying the friend's
        // Steam ID as a decimal string, the tournament name and the sender's player name.
        InviteFriendItem[] friendInvites = InvitePlayerContent.GetComponentsInChildren<InviteFriendItem>();
        int curPlayerIndex = GameManager.Instance._playerData.currentPlayerProfileIndex;

        for (int i = 0; i < friendInvites.Length; i++)
        {
            TournamentManager.CInviteSend invite = new TournamentManager.CInviteSend();
            invite.PLAYER_ID = friendInvites[i].Player_id.m_SteamID.ToString();
            invite.TOURNAMENT_NAME = tournamentNameInputField.text;
            invite.SEND_PLAYER_NAME = SaveDataManager.Instance.GetCurrentPlayerData().PlayerName;
            Invites.Add(invite);
        }
        Debug.Log(JsonHelper.ToJson(Invites.ToArray()));

        ServerManager.Instance.CreateTournament(TournamentManager.Instance.currentCreatorTournament, Invites);

        // Locks the form once the request is sent; the name field stays editable until
        // CreateSuccess.
        createButon.interactable = false;
        tournamentTaskDropdown.interactable = false;
        tournamentTypeDropdown.interactable = false;
        tournamentLocationDropdown.interactable = false;
        tournamentDurationDropdown.interactable = false;
        tournamentEntryfeeDropdown.interactable = false;
        tournamentMinLevelDropdown.interactable = false;
        tournamentMaxLevelDropdown.interactable = false;
        tournamentMethodDropdown.interactable = false;
        tournamentNumParticipantsDropdown.interactable = false;
    }

    /// <summary>
    /// Rebuilds the friend list from scratch each time the private type is chosen. It creates one
    /// invite item per immediate Steam friend and hands it this creator, the friend's Steam ID and
    /// persona name.
    /// </summary>
    void GetSteamFriendsList() {
        GameManager.TruncateContainer(FriendsContent);
        int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);

        // Steam returns -1 when no user is logged in; counting that as zero leaves the list empty.
        if (friendCount == -1)
        {
            Debug.Log("GetFriendCount returned -1, the current user is not logged in.\n");
            friendCount = 0;
        }

        // Loop through all of the friends.
        for (int index = 0; index < friendCount; ++index)
        {
            // Get the friend account ID
            CSteamID friendSteamID = SteamFriends.GetFriendByIndex(index, EFriendFlags.k_EFriendFlagImmediate);

            // Get the friend's name
            string strName = SteamFriends.GetFriendPersonaName(friendSteamID);
            Debug.Log("Friend " + friendSteamID + " name: " + strName);
            InviteFriendItem inviteFriend = Instantiate(InviteFriendItemPrefab, FriendsContent).GetComponent<InviteFriendItem>();
            inviteFriend.tournamentPlayerCreator = this;
            inviteFriend.Player_id = friendSteamID;
            inviteFriend.PlayerNameText.text = strName;
        }
    }

    /// <summary>
    /// Hides the create button, locks the name, joins the creator to the tournament, then, starting
    /// one second later, asks the TournamentScene to rebuild its view once per second.
    /// </summary>
    public void CreateSuccess() {
        createButon.gameObject.SetActive(false);
        tournamentNameInputField.interactable = false;
        ServerManager.Instance.JoinToTournament(TournamentManager.Instance.currentCreatorTournament);
        InvokeRepeating("Refresh", 1, 1);
    }

    void Refresh() {
        Debug.Log("Refresh creator");
        FindObjectOfType<TournamentScene>().ShowTournament();
    }
}
