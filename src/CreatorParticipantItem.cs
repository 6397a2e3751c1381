/*
 * Drives one participant slot in a tournament lobby list, refreshing itself once a second from the
 * shared tournament object at its index. Each refresh copies that participant's name, stats, Steam
 * avatar id and status into the UI, then gives the ready button a waiting, countdown or ready
 * look. In the joined state it either auto-readies the local player or, for other players, asks
 * the server to auto-ready them after a longer delay. The add button shows only on a waiting slot
 * whose previous slot is filled, and only while the local player has not joined. Pressing it pays
 * the entry fee and asks the server to join.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatorParticipantItem : MonoBehaviour {
    [HideInInspector]
    public PlayerTournamentItem playerTournamentItem;
    [HideInInspector]
    public TournamentManager.CTournament tournament;
    /// <summary>
    /// Position of this slot in tournament.tournamentParticipants. When the list is shorter, the
    /// slot keeps its last status and shows no new data.
    /// </summary>
    public int index;
    /// <summary>
    /// Set once a ready request is sent for this slot, so later refreshes send neither the local
    /// ready nor the server auto-ready again.
    /// </summary>
    public bool isReadyPressed = false;
    public Status status;
    /// <summary>
    /// Participant's Steam id as text. It is compared with the local Steam id to decide who
    /// controls the ready button.
    /// </summary>
    public string playerID = "";

    [SerializeField]
    Text playerNameText;
    [SerializeField]
    RawImage playerAvatarImage;
    [SerializeField]
    Text playerLevelText;
    [SerializeField]
    Text playerTournamentsWonText;
    [SerializeField]
    Text playerRankingsPointsText;

    [SerializeField]
    Transform[] contentTypeTransform;

    [SerializeField]
    Button addButton;
    [SerializeField]
    Button readyButton;
    [SerializeField]
    Button cancelInviteButton;

    Animator animator;

    public enum Status { WAITING, JOINED, READY }

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();

        contentTypeTransform[0].gameObject.SetActive(false);
        contentTypeTransform[1].gameObject.SetActive(false);
        readyButton.gameObject.SetActive(false);

        // Refreshes now so the slot is not blank for the first second, then every second.
        // InvokeRepeating finds the method by its string name, so renaming UpdateParticipant stops
        // the timer.
        UpdateParticipant();
        InvokeRepeating("UpdateParticipant", 1.0f, 1.0f);
	}	
	// Update is called once per frame
	void Update () {
		
	}

    void UpdateParticipant()
    {
        if (tournament.tournamentParticipants.Count > index)
        {
            playerID = tournament.tournamentParticipants[index].playerId;

            playerNameText.text = tournament.tournamentParticipants[index].playerName;
            playerLevelText.text = LanguageManager.Instance.GetText("LEVEL") + " " + tournament.tournamentParticipants[index].player_level.ToString();
            playerTournamentsWonText.text = LanguageManager.Instance.GetText("TOURNAMENTS_WON") + ": " + tournament.tournamentParticipants[index].tournaments_won.ToString();
            playerRankingsPointsText.text = LanguageManager.Instance.GetText("RANKING_POINTS") + ": " + tournament.tournamentParticipants[index].rankings_points.ToString();

            // If the id is not a number, TryParse leaves 0, and the avatar component receives 0 as
            // its Steam id.
            ulong userSteamID = 0;
            ulong.TryParse(playerID, out userSteamID);
            playerAvatarImage.GetComponent<SteamShowAvatarByUserId>().steamUserID = userSteamID;

            // The server's status text must match a Status name exactly. Otherwise Enum.Parse
            // throws and the rest of this refresh is skipped.
            status = (CreatorParticipantItem.Status)System.Enum.Parse(typeof(CreatorParticipantItem.Status), tournament.tournamentParticipants[index].status);
        }

        switch (status)
        {
            case Status.WAITING:
                contentTypeTransform[0].gameObject.SetActive(true);
                contentTypeTransform[1].gameObject.SetActive(false);
                readyButton.gameObject.SetActive(true);
                // In a waiting slot the button stays visible only to show the blinking label. Its
                // image is hidden and it cannot be pressed.
                readyButton.image.enabled = false;
                readyButton.interactable = false;
                readyButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("WAITING").ToUpper();
                animator.SetBool("IsButtonReadyTextBlink", true);
                break;
            case Status.JOINED:
                contentTypeTransform[0].gameObject.SetActive(false);
                contentTypeTransform[1].gameObject.SetActive(true);

                float max_joined_time = 30;
                // Counts down from 30 seconds. For example, joined_timeleft -12 gives Abs 12, so
                // 18 is shown; at -30 or beyond it clamps to 30 and the number disappears at 0.
                // Because of Mathf.Abs, a positive value counts the same as a negative one.
                float joined_time = Mathf.Clamp(Mathf.Abs(tournament.tournamentParticipants[index].joined_timeleft), 0, max_joined_time);
                int joined_timeLeft = (int)(max_joined_time - joined_time);

                // Only the slot that belongs to the local Steam user gets a pressable ready
                // button.
                if (playerID == Steamworks.SteamUser.GetSteamID().m_SteamID.ToString())
                {
                    readyButton.gameObject.SetActive(true);
                    readyButton.image.enabled = true;
                    // isReadyPressed keeps the button locked after a press, even though each
                    // refresh restores the rest of its look.
                    if(!isReadyPressed) readyButton.interactable = true;
                    readyButton.GetComponentInChildren<Text>().color = Color.white;

                    if (joined_timeLeft > 0)
                    {
                        readyButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("READY").ToUpper() + "\n" + (joined_timeLeft).ToString();
                    }
                    else
                    {
                        readyButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("READY").ToUpper();
                    }

                    animator.SetBool("IsButtonReadyTextBlink", false);

                    // More than 30 seconds after joining, the local player is readied
                    // automatically. ReadyButton clears interactable, so this fires once.
                    if (tournament.tournamentParticipants[index].joined_timeleft < -max_joined_time && readyButton.interactable)
                    {
                        ReadyButton();
                    }
                }
                else
                {
                    readyButton.gameObject.SetActive(true);
                    readyButton.image.enabled = false;
                    readyButton.interactable = false;
                    readyButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("WAITING").ToUpper();

                    animator.SetBool("IsButtonReadyTextBlink", true);

                    // Other players get 5 extra seconds (past -35) before this client asks the
                    // server to auto-ready them. isReadyPressed limits this to one request per
                    // slot.
                    if (tournament.tournamentParticipants[index].joined_timeleft < -(max_joined_time + 5) && !isReadyPressed)
                    {
                        ServerManager.Instance.AutoReadyTournament(tournament.tournamentParticipants[index], tournament.id);
                        isReadyPressed = true;
                    }
                }
                
                break;
            case Status.READY:
                contentTypeTransform[0].gameObject.SetActive(false);
                contentTypeTransform[1].gameObject.SetActive(true);
                readyButton.gameObject.SetActive(true);
                readyButton.image.enabled = false;
                readyButton.interactable = false;
                readyButton.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetText("READY").ToUpper();

                // Green marks the ready state; the JOINED branch sets the label back to white.
                readyButton.GetComponentInChildren<Text>().color = Color.green;

                animator.SetBool("IsButtonReadyTextBlink", false);
                break;
        }

        // Runs after status is updated, so the add-button check sees this refresh's status.
        CheckForAddButton();
    }

    void CheckForAddButton()
    {
        // Only waiting slots manage the add button; in other states it is left as it was.
        if (this.status != Status.WAITING) return;

        if (TournamentManager.Instance.CheckIsTournamentJoined(tournament))
        {
            addButton.gameObject.SetActive(false);
        }
        else
        {
            // Slot 0 never changes the add button here. Example: with slots JOINED, WAITING,
            // WAITING, only slot 1 shows the button, because slot 2's predecessor is still
            // waiting.
            if (index > 0)
            {
                if ((playerTournamentItem.creatorParticipantItems[index-1].status) != Status.WAITING)
                {
                    addButton.gameObject.SetActive(true);
                }
                else
                {
                    addButton.gameObject.SetActive(false);
                }
            }
        }
    }

    public void ReadyButton()
    {
        // Sends the request, then locks the button. The slot shows READY once the participant's
        // status text says so.
        ServerManager.Instance.ReadyTournament(tournament);
        readyButton.interactable = false;
        isReadyPressed = true;
    }

    public void AddButton()
    {
        // Passes the fee negated, so the call tries to take the entry fee from the player's cash.
        // A false result means no join is sent and a popup explains why.
        if (!GameManager.Instance._playerData.AddSubPlayerCashValue(-tournament.entryFee))
        {
            GameManager.Instance.ShowMessagePopup(LanguageManager.Instance.GetText("NOT_ENOUGH_MONEY_TO_JOIN"), FindObjectOfType<MainGameScene>().transform, true, true);
        }
        else
        {
            ServerManager.Instance.JoinToTournament(tournament);
            // Disabled right after sending, so a second click cannot charge the fee and send
            // another join.
            addButton.interactable = false;
            return;
        }
    }
}
