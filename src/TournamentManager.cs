/*
 * Persistent singleton that holds the tournament data model and the tournament state shared across
 * scenes. It polls for tournament invites every two seconds and shows one popup per poll for each
 * invite that has not yet been announced. LoadTournamentMap records the tournament being played.
 * GetPlayerPrizes and AddFishTournament then read that record, and AddFishTournament forwards only
 * catches that match the tournament's allowed method. The text helpers turn tournament settings
 * into localized labels for the UI cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentManager : MonoBehaviour
{
    private static TournamentManager instance;
    /// <summary>
    /// Set by the first instance to run Awake; later copies destroy themselves.
    /// </summary>
    public static TournamentManager Instance { get { return instance; } }

    /// <summary>
    /// Replaced by LoadTournamentMap and read when prizes are looked up or a fish is reported.
    /// </summary>
    public CTournament currentPlayTournament = new CTournament();
    public CTournament currentCreatorTournament = new CTournament();
    public List<CTournament> tournaments = new List<CTournament>();

    /// <summary>
    /// Searched by id in CheckIsTournamentJoined; the invite list also drives the invite popups.
    /// </summary>
    public List<int> myTournamentsIds = new List<int>();
    public List<CInvite> myTournamentInvites = new List<CInvite>();

    /// <summary>
    /// Looked up by tournament type and finishing position in GetPlayerPrizes.
    /// </summary>
    public TournamentPrizes[] tournamentPrizes;

    public Sprite[] mapImagesBg;

    public GameObject TournamentPlayPanelPrefab;

    [Serializable]
    public class CTournament
    {
        public TournamentContentType tournamentType;
        public int id;
        public int mapId;
        /// <summary>
        /// Shown in minutes on the tournament card.
        /// </summary>
        public int duration = 30;
        public int participantMaximum = 10;
        public int entryFee = 50;
        public enum TournamentTask { Amount_fish, Amount_fish_weight, Best_fish_weight }
        public TournamentTask tournamentTask;
        public Vector2 levelRange = new Vector2(0, 5);
        public enum TournamentMethod { All, Spinning, Float, Feeder }
        public TournamentMethod tournamentMethod;
        public long timeStart;
        public int timeLeft;
        /// <summary>
        /// Counted in seconds, with 180 and 60 used as cut-offs for joining and entering.
        /// </summary>
        public int timeToEnd;
        public int timeCreate;
        [Serializable]
        public class TournamentParticipant
        {
            public int position = 0;
            public string playerId;
            public int profile_index;
            public string playerName = "";
            public int player_level;
            public int tournaments_won;
            public int rankings_points;
            public int bestFishId;
            /// <summary>
            /// Score used to rank participants, highest first.
            /// </summary>
            public float value;
            public string status = "WAITING";
            public int joined_timeleft;
        }
        public List<TournamentParticipant> tournamentParticipants = new List<TournamentParticipant>();
        public List<TournamentParticipant> tournamentInvitedParticipants = new List<TournamentParticipant>();
        public TournamentType type;
        public string tournamentName = "Player tournament";
        public string creatorPlayerId;
        public string creatorPlayerName;
        public int creatorProfileIndex;

    }

    [Serializable]
    public class CInvite
    {
        public string tournamentName = "";
        public int tournamentId;
        public string playerSenderName = "";
        /// <summary>
        /// Marks an invite whose popup has already been shown, so it is announced only once.
        /// </summary>
        public bool isMessaged;
    }

    [Serializable]
    public class CInviteSend
    {
        public string TOURNAMENT_NAME = "";
        public string PLAYER_ID = "";
        public string SEND_PLAYER_NAME = "";
    }

    [Serializable]
    public class TournamentPrizes
    {
        public TournamentContentType tournamentType;
        public int Position;
        public int PrizepoolPercent;
        public int RankingPoints;
    }
    public enum TournamentContentType
    {
        Cyclic, Daily, Players, MyTournaments, CreatorTournament
    }
    public enum TournamentType
    {
        Public, Private
    }
    private void Awake()
    {
        // Called before the instance check, but a duplicate's GameObject is destroyed right after.
        DontDestroyOnLoad(this);
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Starts the invite poll 2 seconds in and repeats it every 2 seconds.
        InvokeRepeating("CheckMyInvites", 2f, 2f);
    }


    void Update()
    {

    }

    /// <summary>
    /// Ranks participants by value in descending order: values 3.5 and 7 put the 7 first. This is
    /// the same order TournamentItem's inline comparisons use.
    /// </summary>
    public static int SortParticipantsList(CTournament.TournamentParticipant p1,
                                CTournament.TournamentParticipant p2)
    {
        return p2.value.CompareTo(p1.value);
    }

    /// <summary>
    /// Linear match on tournament id only.
    /// </summary>
    public bool CheckIsTournamentJoined(CTournament tournament)
    {
        for (int i = 0; i < myTournamentsIds.Count; i++)
        {
            if (myTournamentsIds[i] == tournament.id)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckIsTournamentInvite(CTournament tournament)
    {
        for (int i = 0; i < myTournamentInvites.Count; i++)
        {
            if (myTournamentInvites[i].tournamentId == tournament.id)
            {
                return true;
            }
        }
        return false;
    }

    private void CheckMyInvites()
    {
        if (!ServerManager.Instance)
        {
            return;
        }
        // Invites are requested only when a SteamManager exists and Steam has initialized.
        // Already-stored invites are still announced even without Steam.
        if (FindObjectOfType<SteamManager>() != null && SteamManager.Initialized)
        {
            ServerManager.Instance.GetTournamentInvites();
        }
        MessageForNewInvite();
    }

    private void MessageForNewInvite()
    {
        // Announces at most one invite per call, then returns. If no MainGameScene or canvas
        // exists, the invite stays unmessaged and is retried on the next poll.
        for (int i = 0; i < myTournamentInvites.Count; i++)
        {
            if (!myTournamentInvites[i].isMessaged)
            {
                Transform _transform = null;
                MainGameScene _mainGameScene = FindObjectOfType<MainGameScene>();
                if (_mainGameScene)
                {
                    _transform = _mainGameScene.transform;
                }
                else if (FScriptsHandler.Instance)
                {
                    _transform = FScriptsHandler.Instance.m_Canvas.transform;
                }
                if (_transform)
                {
                    string _message = LanguageManager.Instance.GetText("TOURNAMENT_INVITE_MESSAGE").Replace("{TOURNAMENT_NAME}", "<b>" + myTournamentInvites[i].tournamentName + "</b>");
                    GameManager.Instance.ShowMessagePopup(_message, _transform, false, true);
                    myTournamentInvites[i].isMessaged = true;
                }
                return;
            }
        }
    }

    public void LoadTournamentMap(CTournament tournament)
    {
        // The tournament is recorded before the scene changes, so code running in the new scene
        // can read it.
        currentPlayTournament = tournament;
        GameManager.Instance.currentSceneLoadedType = GameManager.SceneLoadedType.Tournament;
        GameManager.Instance.UnloadAddectiveScene();
        GameManager.Instance.LoadScene(GameManager.Instance.gameLocations[currentPlayTournament.mapId].sceneName, false);
    }

    public string GetTournamentNameText(CTournament tournament)
    {
        // A custom name wins unless it is exactly "None". Otherwise the name comes from the type
        // plus the id, e.g. Daily with id 12 gives the localized daily label + " #12".
        // MyTournaments and CreatorTournament fall through to the error string.
        if (tournament.tournamentName != "None")
        {
            return tournament.tournamentName;
        }
        switch (tournament.tournamentType)
        {
            case TournamentContentType.Cyclic:
                return (LanguageManager.Instance.GetText("CYCLIC_TOURNAMENT") + " #" + tournament.id);
            case TournamentContentType.Daily:
                return (LanguageManager.Instance.GetText("DAILY_TOURNAMENT") + " #" + tournament.id);
            case TournamentContentType.Players:
                return (LanguageManager.Instance.GetText("PLAYERS_TOURNAMENT") + " #" + tournament.id);
            default:
                return ("GET_TOURNAMENT_NAME_ERROR");
        }
    }

    public string GetTournamentTaskText(CTournament tournament)
    {
        // The localization key comes from the enum name in upper case, e.g. Best_fish_weight
        // becomes TOURNAMENT_TASK_BEST_FISH_WEIGHT.
        return LanguageManager.Instance.GetText("TOURNAMENT_TASK_" + tournament.tournamentTask.ToString().ToUpper());
    }

    public string GetTournamentMethodText(CTournament tournament)
    {
        switch (tournament.tournamentMethod)
        {
            case CTournament.TournamentMethod.All:
                return LanguageManager.Instance.GetText("ALLOWED_METHOD") + ": " + LanguageManager.Instance.GetText("ANY");
            case CTournament.TournamentMethod.Spinning:
                return LanguageManager.Instance.GetText("ALLOWED_METHOD") + ": " + LanguageManager.Instance.GetText("SPINNING");
            case CTournament.TournamentMethod.Float:
                return LanguageManager.Instance.GetText("ALLOWED_METHOD") + ": " + LanguageManager.Instance.GetText("FLOAT");
            case CTournament.TournamentMethod.Feeder:
                return LanguageManager.Instance.GetText("ALLOWED_METHOD") + ": " + LanguageManager.Instance.GetText("FEEDER");
            default:
                return ("GET_TOURNAMENT_METHOD_ERROR");
        }

    }

    /// <summary>
    /// Returns the first entry that matches both the current tournament's type and the given
    /// position, or null if there is none.
    /// </summary>
    public TournamentPrizes GetPlayerPrizes(int playerPosition)
    {
        for (int i = 0; i < tournamentPrizes.Length; i++)
        {
            if (tournamentPrizes[i].tournamentType == currentPlayTournament.tournamentType && tournamentPrizes[i].Position == playerPosition)
            {
                return tournamentPrizes[i];
            }
        }
        return null;
    }

    public void AddFishTournament(GameManager.FishSpecies fishSpecies, float weight, FPlayer player = null, int mapId = 0)
    {
        // Each method is checked against the player's current rod: Spinning needs a lure, Float a
        // float, and Feeder a feeder. All accepts any catch, and only All skips reading player.
        bool tournamentMethodMatch = false;
        switch (currentPlayTournament.tournamentMethod)
        {
            case CTournament.TournamentMethod.All:
                tournamentMethodMatch = true;
                break;
            case CTournament.TournamentMethod.Spinning:
                if (player.currentRod.currentLure != null)
                {
                    tournamentMethodMatch = true;
                }
                break;
            case CTournament.TournamentMethod.Float:
                if (player.currentRod.currentFloat != null)
                {
                    tournamentMethodMatch = true;
                }
                break;
            case CTournament.TournamentMethod.Feeder:
                if (player.currentRod.currentFeeder != null)
                {
                    tournamentMethodMatch = true;
                }
                break;
        }

        if (tournamentMethodMatch)
        {
            // The species is sent as its integer enum value, together with the current tournament
            // and map id.
            ServerManager.Instance.TournamentSendFish((int)fishSpecies, weight, currentPlayTournament, mapId);
        }
        else
        {
            // A mismatched catch is not sent; a warning is shown only when the FScriptsHandler
            // canvas exists.
            if (FScriptsHandler.Instance)
            {
                string _message = LanguageManager.Instance.GetText("TOURNAMENT_INVALID_METHOD_MESSAGE");
                GameManager.Instance.ShowMessagePopup(_message, FScriptsHandler.Instance.m_Canvas.transform, false, true);
            }
        }
    }

}
