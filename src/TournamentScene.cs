/*
 * Drives the tournament browser. A one-second poll asks the server for all tournaments, and
 * GetSortingTournaments filters TournamentManager's list for the selected tab by type, player
 * level, and joined or invited state. ShowTournament shows one tournament at a time with
 * wrap-around navigation. Tournaments whose timeStart is 0 get a waiting item and the
 * WaitingPanel, and the creator tab shows the creation form when it has nothing pending.
 * ChangeType switches tabs and resets the position, and FixedUpdate rebuilds the view when data
 * first arrives or when the shown tournament leaves the manager's list.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentScene : MonoBehaviour
{
    /// <summary>
    /// Five tab buttons in the order Cyclic, Daily, Players, MyTournaments, CreatorTournament;
    /// sprite 0 is the normal look and sprite 1 the selected one.
    /// </summary>
    [SerializeField] private Button[] TournamentCategoryButton;
    [SerializeField] private Sprite[] TournamentCategoryButtonSprite;
    /// <summary>
    /// Entries 0 and 1 are the two navigation buttons, enabled only when the tab holds at least two
    /// tournaments.
    /// </summary>
    [SerializeField] private Button[] TournamentNawigationButton;
    [SerializeField] private GameObject TournamentNawigationBarContent;
    [SerializeField] private GameObject TournamentPrefab;
    [SerializeField] private GameObject TournamentCreatorPrefab;
    [SerializeField] private GameObject PlayerTournamentItemPrefab;
    [SerializeField] private GameObject EmptyTournamentInfoPrefab;
    [SerializeField] private Transform TournamentViewContainer;

    [SerializeField] private Text TournamentLocationName;
    [SerializeField] private Text TournamentCounter;

    public TournamentManager.TournamentContentType currentTournamentContentType;
    /// <summary>
    /// Tournaments that pass the current tab's filter, kept in the manager's order and rebuilt on
    /// every ShowTournament.
    /// </summary>
    private List<TournamentManager.CTournament> tournamentsSorts = new List<TournamentManager.CTournament>();
    /// <summary>
    /// Position of the shown tournament in tournamentsSorts; -1 before the first show, so one step
    /// forward lands on 0.
    /// </summary>
    private int indexOfAvailableTournaments = -1;
    /// <summary>
    /// False while the current tab was built before any tournament arrived.
    /// </summary>
    private bool isTournamentsLoaded;

    /// <summary>
    /// Latest created views; FixedUpdate checks whether their tournaments are still in the
    /// manager's list.
    /// </summary>
    private TournamentItem currentTournamentView;
    private PlayerTournamentItem currentPlayerTournamentView ;

    [SerializeField] WaitingPanel waitingPanel;

    void Start()
    {
        waitingPanel.gameObject.SetActive(false);
        // Polls the server every second, starting one second in; ChangeType then shows the Cyclic
        // tab at once with whatever is already loaded.
        InvokeRepeating("RefreshTournamentFromServer", 1, 1);
        ChangeType();
        ServerManager.Instance.GetTournamentJoinedIds();
    }

    private void FixedUpdate()
    {
        // Fires while the filtered list is empty but the manager holds tournaments. Only the
        // Cyclic and Daily tabs rebuild here, and only when their last build saw no tournaments;
        // the bottom bar's loading panel is hidden either way.
        if (tournamentsSorts.Count == 0 && TournamentManager.Instance.tournaments.Count > 0) {
            if (!isTournamentsLoaded && currentTournamentContentType != TournamentManager.TournamentContentType.Players && currentTournamentContentType != TournamentManager.TournamentContentType.MyTournaments&& currentTournamentContentType != TournamentManager.TournamentContentType.CreatorTournament)
                ChangeType();
            if (FindObjectOfType<BottomBar>())
            {
                FindObjectOfType<BottomBar>().LoadingStuffPanel.SetActive(false);
            }
        }
        // A shown tournament that is gone from the manager's list rebuilds the same tab. The enum
        // name matches ChangeType's string cases, and the rebuild also returns the view to the
        // first tournament.
        if (currentTournamentView)
        {
            if (!CheckIsTournamentAvailable(currentTournamentView.tournament)) {
                ChangeType(currentTournamentContentType.ToString());
            }
        }
        if (currentPlayerTournamentView) {
            if (!CheckIsTournamentAvailable(currentPlayerTournamentView.tournament))
            {
                ChangeType(currentTournamentContentType.ToString());
            }
        }
    }

    bool CheckIsTournamentAvailable(TournamentManager.CTournament tournament) {
        return TournamentManager.Instance.tournaments.Contains(tournament);
    }

    void RefreshTournamentFromServer() {
        ServerManager.Instance.GetAllTournaments();
    }

    /// <summary>
    /// val is the navigation step. The index moves by -val, so the default -1 goes forward one and
    /// 1 goes back one; the same value feeds the Hide and Show animator integers, so old and new
    /// views animate in a matching direction.
    /// </summary>
    public void ShowTournament(int val = -1) {
        TournamentNawigationBarContent.SetActive(true);
        waitingPanel.gameObject.SetActive(false);
        GetSortingTournaments();
        GameManager.TruncateContainer(TournamentViewContainer);
        // With nothing to show, the creator tab offers the creation form. The other tabs show the
        // not-available text and the empty info and turn the bottom bar's loading panel on.
        if (tournamentsSorts.Count == 0)
        {
            if (currentTournamentContentType == TournamentManager.TournamentContentType.CreatorTournament)
            {
                TournamentNawigationBarContent.SetActive(false);
                Instantiate(TournamentCreatorPrefab, TournamentViewContainer);
                if (FindObjectOfType<BottomBar>())
                {
                    FindObjectOfType<BottomBar>().LoadingStuffPanel.SetActive(false);
                }
            }
            else
            {
                TournamentLocationName.text = LanguageManager.Instance.GetText("TOUNAMENT_NOT_AVAILABLE");
                TournamentCounter.text = "";
                TournamentNawigationButton[0].interactable = false;
                TournamentNawigationButton[1].interactable = false;
                GameManager.TruncateContainer(TournamentViewContainer);
                Instantiate(EmptyTournamentInfoPrefab, TournamentViewContainer);
                if (FindObjectOfType<BottomBar>())
                {
                    FindObjectOfType<BottomBar>().LoadingStuffPanel.SetActive(true);
                }
            }
        }
        else {
            // The creator tab lists only the player's own tournaments with timeStart 0, so its
            // first entry goes into a waiting item with the waiting panel.
            if (currentTournamentContentType == TournamentManager.TournamentContentType.CreatorTournament)
            {
                TournamentNawigationBarContent.SetActive(false);
                Instantiate(PlayerTournamentItemPrefab, TournamentViewContainer).GetComponent<PlayerTournamentItem>().tournament = tournamentsSorts[0];
                if (FindObjectOfType<BottomBar>())
                {
                    FindObjectOfType<BottomBar>().LoadingStuffPanel.SetActive(false);
                }
                waitingPanel.gameObject.SetActive(true);
                waitingPanel.tournament = tournamentsSorts[0];
            }
            else {
                indexOfAvailableTournaments += -val;
                // Wrap-around: with 3 tournaments, index 2 plus a forward step gives 3 and wraps
                // to 0, and index 0 plus a back step gives -1 and wraps to 2.
                if (indexOfAvailableTournaments >= tournamentsSorts.Count)
                {
                    indexOfAvailableTournaments = 0;
                }
                if (indexOfAvailableTournaments < 0)
                {
                    indexOfAvailableTournaments = (tournamentsSorts.Count - 1);
                }
                // The previous views get the Hide integer with the same step value that the new
                // view gets as Show.
                if (currentPlayerTournamentView)
                {
                    currentPlayerTournamentView.animator.SetInteger("Hide", val);
                }
                if (currentTournamentView) {
                    currentTournamentView.animator.SetInteger("Hide", val);
                }

                // timeStart 0 is the case that WaitingPanel counts down for, so that tournament
                // gets a waiting item and the panel; any other value gets a regular tournament
                // item.
                if (tournamentsSorts[indexOfAvailableTournaments].timeStart == 0)
                {
                    currentPlayerTournamentView = Instantiate(PlayerTournamentItemPrefab, TournamentViewContainer).GetComponent<PlayerTournamentItem>();
                    currentPlayerTournamentView.animator.SetInteger("Show", val);
                    currentPlayerTournamentView.tournament = tournamentsSorts[indexOfAvailableTournaments];
                    waitingPanel.gameObject.SetActive(true);
                    waitingPanel.tournament = tournamentsSorts[indexOfAvailableTournaments];
                    waitingPanel.currentViewTournament = currentPlayerTournamentView;
                }
                else {
                    currentTournamentView = Instantiate(TournamentPrefab, TournamentViewContainer).GetComponent<TournamentItem>();
                    currentTournamentView.animator.SetInteger("Show", val);
                    currentTournamentView.tournament = tournamentsSorts[indexOfAvailableTournaments];
                }
                TournamentLocationName.text = GameManager.Instance.gameLocations[tournamentsSorts[indexOfAvailableTournaments].mapId].name;
                // Shown one-based: index 0 of 4 tournaments reads "1 / 4".
                TournamentCounter.text = (indexOfAvailableTournaments + 1).ToString() + " / " + (tournamentsSorts.Count).ToString();
                if (tournamentsSorts.Count < 2)
                {
                    TournamentNawigationButton[0].interactable = false;
                    TournamentNawigationButton[1].interactable = false;
                }
                else
                {
                    TournamentNawigationButton[0].interactable = true;
                    TournamentNawigationButton[1].interactable = true;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds tournamentsSorts for the current tab and records whether any tournament had
    /// arrived, which FixedUpdate reads when it decides on an automatic rebuild.
    /// </summary>
    private void GetSortingTournaments()
    {
        tournamentsSorts.Clear();
        isTournamentsLoaded = TournamentManager.Instance.tournaments.Count > 0;
        int curPlayerLevel = SaveDataManager.Instance.GetCurrentPlayerData().PlayerLevel;
        for (int i = 0; i < TournamentManager.Instance.tournaments.Count; i++)
        {
            bool isAccessToTournament = false;

            // Both level bounds are inclusive: with range (5, 10), levels 5 through 10 pass and 11
            // does not. Tabs that also test CheckIsTournamentJoined let joined tournaments through
            // regardless of level.
            if (TournamentManager.Instance.tournaments[i].levelRange.x <= curPlayerLevel && (TournamentManager.Instance.tournaments[i].levelRange.y > curPlayerLevel || TournamentManager.Instance.tournaments[i].levelRange.y == curPlayerLevel))
            {
                isAccessToTournament = true;
            }

            switch (currentTournamentContentType)
            {
                case TournamentManager.TournamentContentType.CreatorTournament:
                    {
                        // Own tournaments are matched by the Steam ID as a decimal string plus the
                        // current profile index, and only while timeStart is 0.
                        CSteamID SteamId = SteamUser.GetSteamID();
                        if (SteamId.m_SteamID.ToString() == TournamentManager.Instance.tournaments[i].creatorPlayerId && TournamentManager.Instance.tournaments[i].creatorProfileIndex == GameManager.Instance._playerData.currentPlayerProfileIndex && TournamentManager.Instance.tournaments[i].timeStart == 0)
                        {
                            tournamentsSorts.Add(TournamentManager.Instance.tournaments[i]);
                        }
                    }
                    break;
                case TournamentManager.TournamentContentType.Cyclic:
                    {
                        if (TournamentManager.Instance.tournaments[i].tournamentType == TournamentManager.TournamentContentType.Cyclic)
                        {
                            if (isAccessToTournament || TournamentManager.Instance.CheckIsTournamentJoined(TournamentManager.Instance.tournaments[i]))
                            {
                                tournamentsSorts.Add(TournamentManager.Instance.tournaments[i]);
                            }
                        }
                    }
                    break;
                case TournamentManager.TournamentContentType.Daily:
                    {
                        if (TournamentManager.Instance.tournaments[i].tournamentType == TournamentManager.TournamentContentType.Daily)
                        {
                            if (isAccessToTournament || TournamentManager.Instance.CheckIsTournamentJoined(TournamentManager.Instance.tournaments[i]))
                            {
                                tournamentsSorts.Add(TournamentManager.Instance.tournaments[i]);
                            }
                        }
                    }
                    break;
                case TournamentManager.TournamentContentType.MyTournaments:
                    {
                        // Joined or invited tournaments, except player tournaments whose
                        // timeCreate is past 300, the window WaitingPanel counts down from;
                        // invited ones not yet joined still need the level check.
                        if ((TournamentManager.Instance.CheckIsTournamentJoined(TournamentManager.Instance.tournaments[i]) || TournamentManager.Instance.CheckIsTournamentInvite(TournamentManager.Instance.tournaments[i])) && !(TournamentManager.Instance.tournaments[i].tournamentType == TournamentManager.TournamentContentType.Players && TournamentManager.Instance.tournaments[i].timeCreate > 300))
                        {
                            if (isAccessToTournament || TournamentManager.Instance.CheckIsTournamentJoined(TournamentManager.Instance.tournaments[i]))
                            {
                            tournamentsSorts.Add(TournamentManager.Instance.tournaments[i]);
                            }
                        }
                    }
                    break;
                case TournamentManager.TournamentContentType.Players:
                    {
                        // Player tournaments within the 300 window: private ones need a join or an
                        // invite regardless of level, and public ones need the level range or a
                        // join.
                        if ((TournamentManager.Instance.tournaments[i].tournamentType == TournamentManager.TournamentContentType.Players) && TournamentManager.Instance.tournaments[i].timeCreate <= 300)
                        {
                            if ((TournamentManager.Instance.tournaments[i].type == TournamentManager.TournamentType.Private && (TournamentManager.Instance.CheckIsTournamentJoined(TournamentManager.Instance.tournaments[i]) || TournamentManager.Instance.CheckIsTournamentInvite(TournamentManager.Instance.tournaments[i])))
                                || (TournamentManager.Instance.tournaments[i].type == TournamentManager.TournamentType.Public && (isAccessToTournament || TournamentManager.Instance.CheckIsTournamentJoined(TournamentManager.Instance.tournaments[i])))
                                )
                            {
                                tournamentsSorts.Add(TournamentManager.Instance.tournaments[i]);
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Every tab button first gets the normal sprite, and the chosen one then gets the selected
    /// sprite. An unknown string keeps the previous content type with no button highlighted.
    /// Resetting the index to -1 makes ShowTournament open on the first tournament.
    /// </summary>
    public void ChangeType(string type = "Cyclic")
    {
        TournamentCategoryButton[0].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[0];
        TournamentCategoryButton[1].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[0];
        TournamentCategoryButton[2].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[0];
        TournamentCategoryButton[3].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[0];
        TournamentCategoryButton[4].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[0];
        switch (type)
        {
            case "Cyclic":
                currentTournamentContentType = TournamentManager.TournamentContentType.Cyclic;
                TournamentCategoryButton[0].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[1];
                break;
            case "Daily":
                currentTournamentContentType = TournamentManager.TournamentContentType.Daily;
                TournamentCategoryButton[1].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[1];
                break;
            case "Players":
                currentTournamentContentType = TournamentManager.TournamentContentType.Players;
                TournamentCategoryButton[2].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[1];
                break;
            case "MyTournaments":
                currentTournamentContentType = TournamentManager.TournamentContentType.MyTournaments;
                TournamentCategoryButton[3].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[1];
                break;
            case "CreatorTournament":
                currentTournamentContentType = TournamentManager.TournamentContentType.CreatorTournament;
                TournamentCategoryButton[4].GetComponent<Image>().sprite = TournamentCategoryButtonSprite[1];
                break;
        }
        indexOfAvailableTournaments = -1;
        ShowTournament();
    }
}
