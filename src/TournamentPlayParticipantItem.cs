/*
 * Renders one live leaderboard row during a running tournament and animates its changes. Start
 * caches the row's components and shows the name. When the player ID parses as an unsigned number,
 * Start also hands it to the Steam avatar component. On each physics step, Refresh rewrites the
 * position, background color and value using the task of TournamentManager's current tournament,
 * then reorders the row by position. It compares against the last position and value to fire
 * animator triggers and, for the owner's row, sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using static TournamentManager.CTournament;

public class TournamentPlayParticipantItem : MonoBehaviour
{
    public TournamentParticipant participant = null;

    [SerializeField]
    private Text positionNumberText;
    [SerializeField]
    private RawImage avatarImage;
    [SerializeField]
    private Text playerNameText;
    [SerializeField]
    private Text valueText;

    [SerializeField]
    private Color[] positionBgColors;

    private Image backgroundImage;

    /// <summary>
    /// Starts empty, so the first value written counts as a change and fires ChangeValue.
    /// </summary>
    private string lastValue = "";

    private Animator animator;
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip[] audioClip;

    private int lastPosition;

    public bool isOwnerPlayer;


    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        backgroundImage = GetComponent<Image>();
        animator = GetComponent<Animator>();

        playerNameText.text = participant.playerName;


        if (ulong.TryParse(participant.playerId, out ulong parsedId))
        {
            avatarImage.GetComponent<SteamShowAvatarByUserId>().steamUserID = parsedId;
        };



        // Seeding from the current position stops the first refresh from treating the row as
        // moved.
        lastPosition = participant.position;

    }

    private void FixedUpdate()
    {
        Refresh();
    }

    private void Refresh()
    {

        positionNumberText.text = (participant.position + 1).ToString();

        if (isOwnerPlayer)
        {
            // The owner's row always uses color index 4, whatever its rank, so positionBgColors
            // needs five entries.
            backgroundImage.color = positionBgColors[4];
        }
        else
        {
            switch (participant.position)
            {
                case 0:
                    backgroundImage.color = positionBgColors[0];
                    break;
                case 1:
                    backgroundImage.color = positionBgColors[1];
                    break;
                case 2:
                    backgroundImage.color = positionBgColors[2];
                    break;
                default:
                    backgroundImage.color = positionBgColors[3];
                    break;
            }
        }

        switch (TournamentManager.Instance.currentPlayTournament.tournamentTask)
        {
            case TournamentTask.Amount_fish:
                valueText.text = participant.value.ToString("F0");
                break;
            case TournamentTask.Amount_fish_weight:
                valueText.text = GameManager.Instance.ConvertWeight(participant.value);
                break;
            case TournamentTask.Best_fish_weight:
                if (participant.bestFishId == -1)
                {
                    valueText.text = "-";
                    // Returning here also skips reordering, animation, sounds and the lastPosition
                    // update.
                    return;
                }
                else
                {
                    valueText.text = GameManager.GetFishNameFromSpecies((GameManager.FishSpecies)participant.bestFishId) + " " + GameManager.Instance.ConvertWeight(participant.value);
                    
                }
                break;

        }

        transform.SetSiblingIndex(participant.position);

        // A smaller position number is a climb: going from 3 to 1 fires ChangePosition and, for
        // the owner, plays audioClip[0]. Falling from 1 to 3 fires no trigger but plays
        // audioClip[1] for the owner.
        if (lastPosition > participant.position)
        {
            animator.SetTrigger("ChangePosition");

        }
        else if (lastValue != valueText.text)
        {
            animator.SetTrigger("ChangeValue");
            lastValue = valueText.text;
        }

        if (lastPosition > participant.position && isOwnerPlayer)
        {
            audioSource.PlayOneShot(audioClip[0]);
        }
        if (lastPosition < participant.position && isOwnerPlayer)
        {
            audioSource.PlayOneShot(audioClip[1]);
        }


        lastPosition = participant.position;
    }
}
