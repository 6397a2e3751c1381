using UnityEngine;

/// <summary>
/// Countdown overlay. The lobby card sets playerTournament right after creating it, and that card
/// must still exist when CounterDone runs.
/// </summary>
public class TournamentCounter : MonoBehaviour
{

    public PlayerTournamentItem playerTournament;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CounterDone()
    {
        playerTournament.StartTournament();
    }
}
