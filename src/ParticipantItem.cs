/*
 * Renders one tournament participant as a ranked row and re-renders it every physics step from the
 * participant and task fields set by whoever creates it. Refresh writes a one-based position, a
 * rank color and a value formatted for the task. It then moves the row to the sibling index equal
 * to its zero-based position, so the list order follows the ranking.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ParticipantItem : MonoBehaviour
{
    [SerializeField]
    private Text positionText;
    [SerializeField]
    private Text playerNameText;
    [SerializeField]
    private Text playerValueText;

    [SerializeField]
    private Color[] positionNoColor;

    public TournamentManager.CTournament.TournamentParticipant tournamentParticipant;

    public TournamentManager.CTournament.TournamentTask tournamentTask;

    

    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
        positionText.text = (tournamentParticipant.position + 1).ToString();
        playerNameText.text = tournamentParticipant.playerName;

        // Positions 0 to 2 get their own colors and all others share index 3, so positionNoColor
        // needs four entries; position 2 shows "3" in the third color.
        switch (tournamentParticipant.position)
        {
            case 0:
                positionText.color = positionNoColor[0];
                break;
            case 1:
                positionText.color = positionNoColor[1];
                break;
            case 2:
                positionText.color = positionNoColor[2];
                break;
            default:
                positionText.color = positionNoColor[3];
                break;
        }


        switch (tournamentTask)
        {
            case TournamentManager.CTournament.TournamentTask.Amount_fish:
                playerValueText.text = tournamentParticipant.value.ToString("F0");
                break;
            case TournamentManager.CTournament.TournamentTask.Amount_fish_weight:
                playerValueText.text = GameManager.Instance.ConvertWeight(tournamentParticipant.value);
                break;
            case TournamentManager.CTournament.TournamentTask.Best_fish_weight:
                // A participant with no best fish is marked by -1, and the early return also skips
                // the sibling reordering below.
                if (tournamentParticipant.bestFishId == -1)
                {
                    playerValueText.text = "-";
                    return;
                }
                playerValueText.text = "<color=green>" + GameManager.GetFishNameFromSpecies((GameManager.FishSpecies)tournamentParticipant.bestFishId) + "</color> " + GameManager.Instance.ConvertWeight(tournamentParticipant.value);
                break;

        }

        transform.SetSiblingIndex(tournamentParticipant.position);
    }

    private void FixedUpdate()
    {
        Refresh();
    }
}
