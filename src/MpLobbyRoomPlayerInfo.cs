using UnityEngine;
using UnityEngine.UI;
using System;

#if UNITY_4_9
using Random = UnityEngine.Random;
#endif

public class MpLobbyRoomPlayerInfo : MonoBehaviour
{
    public Image imageAvatar;
    public Text playerName;
    public Image imageReady;

    public Color colorNormat;
    public Color colorWaitPLayer;

    string avatarUrl;

    public bool IsReady
    {
        get { return imageReady.enabled; }
        set { imageReady.enabled = value; }
    }

    public void Set(string avatar, string name)
    {   
        SetAvatar(AvatarLoader.DefaultSprite);

        // Only the avatar of the slot's current player is set, if an earlier download ends later.
        avatarUrl = avatar;
        AvatarLoader.GetAvatar(avatar, delegate(Texture2D texture)
        {
            if (avatarUrl == avatar) SetAvatar(AvatarLoader.CreateSprite(texture));
        });

        playerName.fontStyle = FontStyle.Normal;
        playerName.color = colorNormat;
        playerName.text = name;
    }

    public void SetEmpty()
    {
        IsReady = false;
        avatarUrl = null;
        SetAvatar(AvatarLoader.DefaultSprite);

        playerName.fontStyle = FontStyle.Italic;
        playerName.color = colorWaitPLayer;
        playerName.text = TextManager.GetString("waitForPlayerRoom");
    }

    public void SetAvatar(Sprite sprite)
    {
        imageAvatar.sprite = sprite;
    }

	void Start ()
    {
	
	}
}
