/*
 * Shows one Steam friend as a row that can move between a friends list and a tournament invite
 * list, both owned by a TournamentPlayerCreator. Start passes the friend's ID to the avatar
 * component. It then polls the friend's in-game state once a second, tinting a status image and
 * lifting the row to the top of its list when the friend starts playing. The add and remove
 * handlers reparent the row, swap the visible button and keep the creator's invited count and
 * dropdown caption in step, while Update caps the invite list at four rows.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendItem : MonoBehaviour
{
    public CSteamID Player_id;
    [SerializeField]
    private RawImage AvatarImage;
    [SerializeField]
    public Text PlayerNameText;
    [SerializeField]
    public Image InGameImage;
    [SerializeField]
    private Color[] InGameStatusColor;
    [SerializeField]
    private Button AddButton;
    [SerializeField]
    private Button RemoveButton;

    public TournamentPlayerCreator tournamentPlayerCreator;

    private SteamShowAvatarByUserId avatar;

    private bool isActive = false;

    // Start is called before the first frame update
    void Start()
    {
        avatar = AvatarImage.GetComponent<SteamShowAvatarByUserId>();
        avatar.steamUserID = Player_id.m_SteamID;

        CheckStatusInGame();
        // The method is invoked by its string name, so renaming CheckStatusInGame stops the
        // polling without any compile error.
        InvokeRepeating("CheckStatusInGame", 1, 1);
    }

    private void Update()
    {
        if (tournamentPlayerCreator.InvitePlayerContent.childCount > 4)
        {
            RemoveInviteButton();
            return;
        }

        if (tournamentPlayerCreator.InvitePlayerContent.childCount == 4)
        {
            AddButton.interactable = false;
        }
        else
        {
            AddButton.interactable = true;
        }
    }

    private void CheckStatusInGame()
    {
        FriendGameInfo_t pFriendGameInfo;

        if (SteamFriends.GetFriendGamePlayed(Player_id, out pFriendGameInfo))
        {
            Debug.Log("JEST");

            // isActive starts false, so colors change only on transitions; a friend who is not in
            // game at first keeps the image's authored color.
            if (!isActive)
            {
                InGameImage.color = InGameStatusColor[1];
                transform.SetAsFirstSibling();
                isActive = true;
            }
            
        }
        else
        {
            if (isActive)
            {
                InGameImage.color = InGameStatusColor[0];
                isActive= false;
            }
            
        }
    }

    public void AddFriendButton()
    {
        transform.SetParent(tournamentPlayerCreator.InvitePlayerContent);

        AddButton.gameObject.SetActive(false);
        RemoveButton.gameObject.SetActive(true);
        tournamentPlayerCreator.numOfParticipantsInvited++;
        tournamentPlayerCreator.tournamentNumParticipantsDropdown.captionText.text = tournamentPlayerCreator.numOfParticipantsInvited.ToString();
    }

    public void RemoveInviteButton()
    {
        transform.SetParent(tournamentPlayerCreator.FriendsContent);
        AddButton.gameObject.SetActive(true);
        RemoveButton.gameObject.SetActive(false);
        tournamentPlayerCreator.numOfParticipantsInvited--;
        tournamentPlayerCreator.tournamentNumParticipantsDropdown.captionText.text = tournamentPlayerCreator.numOfParticipantsInvited.ToString();
    }
}
