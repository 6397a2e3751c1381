/*
 * Shows a Steam user's large avatar in a RawImage. Start records the image's initial texture. On
 * each physics tick, once Steam is initialized and an ID is set, it tries to load the avatar while
 * that initial texture is still showing, so the request repeats until an avatar replaces it.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class SteamShowAvatarByUserId : MonoBehaviour
{
    #region Unity API

    private RawImage imageRaw;
    private Texture startTexture;

    private void Start()
    {
        imageRaw = GetComponent<RawImage>();
        startTexture = imageRaw.texture;
    }

    private void FixedUpdate()
    {
        if (!SteamManager.Initialized)
            return;

        if(steamUserID != 0)
        {
            if (imageRaw.texture == startTexture)
            {
                LoadAvatar(steamUserID);
            }
        }
    }


    public void LoadAvatar(ulong newSteamID)
    {
        CSteamID cSteamID = new CSteamID(newSteamID);
        // Only immediate friends or the local user are loaded; any other ID returns without
        // changing the image.
        if (!SteamFriends.HasFriend(cSteamID, EFriendFlags.k_EFriendFlagImmediate) && newSteamID != SteamUser.GetSteamID().m_SteamID)
            return;
        int imageID = SteamFriends.GetLargeFriendAvatar(cSteamID);
        if (imageID == -1)
            return;
        imageRaw.texture = GetSteamImageAsTexture(imageID);
        // The raw Steam image stores its top row first, while Unity textures start from the
        // bottom, so a negative Y scale shows the avatar upright.
        imageRaw.transform.localScale = new Vector3(1, -1, 1);
    }

    private Texture2D GetSteamImageAsTexture(int iImage)
    {
        Texture2D texture = null;

        bool isValid = SteamUtils.GetImageSize(iImage, out uint width, out uint height);
        if (isValid)
        {
            // Four bytes per pixel for RGBA, so a 64 by 64 avatar needs 16384 bytes.
            byte[] image = new byte[width * height * 4];

            isValid = SteamUtils.GetImageRGBA(iImage, image, (int)(width * height * 4));

            if (isValid)
            {
                texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
                texture.LoadRawTextureData(image);
                texture.Apply();
            }
        }

        return texture;
    }

    #endregion
    public ulong steamUserID;
}
