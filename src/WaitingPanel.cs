/*
 * Counts down the 300-second window of a tournament whose timeStart is still 0 and shows an
 * end-now button only to its creator. When the window runs out, the creator gets the entry fee
 * back and the server is asked to delete the tournament.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WaitingPanel : MonoBehaviour
{
    public TournamentManager.CTournament tournament;
    public PlayerTournamentItem currentViewTournament;
    [SerializeField] Text timerText;
    [SerializeField] Button EndNowButton;
    bool isTournamentDone = false;

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (tournament.timeStart != 0) {
            return;
        }
        // timeCreate 125 leaves 175 seconds, shown as 02:55; values above 300 clamp to 00:00.
        float seconds = Mathf.Clamp((300 - tournament.timeCreate), 0, 300);
        TimeSpan ts = TimeSpan.FromSeconds(seconds);
        timerText.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
        bool isCreator = tournament.creatorPlayerId == Steamworks.SteamUser.GetSteamID().m_SteamID.ToString();
        if (isCreator)
        {
            EndNowButton.gameObject.SetActive(true);
        }
        else
        {
            EndNowButton.gameObject.SetActive(false);
        }

        // The flag limits the refund and delete to once per panel.
        if (seconds==0 && !isTournamentDone) {
            if (isCreator)
            {
                GameManager.Instance._playerData.AddSubPlayerCashValue(tournament.entryFee);
                ServerManager.Instance.DeletePlayerTournament(tournament.id);
            }
            isTournamentDone = true;
        }

    }

    public void RemoveTournament() {
        FindObjectOfType<PlayerTournamentItem>().DeleteTournament();
    }

}
