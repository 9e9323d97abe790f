/*
 * Lays out the end-of-game table. ShowOnline and ShowSingle activate one node per player, fill the
 * texts, reset every result badge and then mark winners and losers. SetCountItems then spreads the
 * active rows and their borders evenly between positionTop and positionDown. Avatars load
 * asynchronously and are rescaled to the first avatar's original size, captured in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameOverTable : MonoBehaviour
{
    public Transform positionTop;
    public Transform positionDown;

    public tk2dSprite[] gameResult;
    public Transform[] borders;
    public Transform[] nodes;
    public Transform[] arrow;
    public SpriteRenderer[] avatars;
    public TextMesh[] names;
    public TextMesh[] scores;
    public TextMesh[] placeOffset;
    public TextMesh[] placeInTable;
    public TextMesh[] pointsPerGame;

    private Vector3 sizeDefault;

    public GameObject[] objectForMultiplayer;
    public tk2dSprite[] iconsScore;

    /// <summary>
    /// avatarsURL must not be longer than avatars, because each URL fills the renderer with the
    /// same index.
    /// </summary>
    public void SetAvatars(string[] avatarsURL)
    {
        // Each avatar loads asynchronously; the local copy avatar keeps each callback bound to its
        // own renderer rather than the loop variable.
        for (int i = 0; i < avatarsURL.Length; i++)
        {
            SpriteRenderer avatar = avatars[i];
            AvatarLoader.GetAvatar(avatarsURL[i], delegate(Texture2D texture)
            {
                SetSprite(avatar,AvatarLoader.CreateSprite(texture));
            });
        }
    }

    /// <summary>
    /// Entries are player indices into gameResult. An entry of -1 means no player and is skipped.
    /// </summary>
    private void SetWinnerPlayers(List<int> winnersPlayers)
    {
        for (int i = 0; i < winnersPlayers.Count; i++)
        {
            if (winnersPlayers[i] > -1)
            {
                gameResult[winnersPlayers[i]].renderer.enabled = true;
                gameResult[winnersPlayers[i]].SetSprite("GO_Won");
            }
        }
    }

    private void SetLosersPlayers(List<int> losersPlayers)
    {
        for (int i = 0; i < losersPlayers.Count; i++)
        {
            if (losersPlayers[i] > -1)
            {
                gameResult[losersPlayers[i]].renderer.enabled = true;
                gameResult[losersPlayers[i]].SetSprite("GO_Lose");
            }
        }
    }

    /// <summary>
    /// With top y 2, down y -2 and 4 items, height is 1. The nodes sit at 1.5, 0.5, -0.5 and -1.5,
    /// and 5 borders sit at 2, 1, 0, -1 and -2. Any extra borders are hidden. startPosition is a
    /// Vector2, so the z of each position becomes 0.
    /// </summary>
    private void SetCountItems(int countItems)
    {
        Vector2 startPosition = positionTop.localPosition;
        float height = (positionTop.localPosition.y - positionDown.localPosition.y) / countItems;
        startPosition.y -= height * 0.5f;
        for (int i = 0; i < countItems; i++)
        {
            nodes[i].localPosition = startPosition;
            startPosition.y -= height;
        }

        startPosition = positionTop.localPosition;
        height = (positionTop.localPosition.y - positionDown.localPosition.y) / countItems;
        for (int i = 0; i < borders.Length; i++)
        {
            if (i < countItems + 1)
            {
                borders[i].gameObject.SetActive(true);
                borders[i].localPosition = startPosition;
                startPosition.y -= height;
            }
            else
            {
                borders[i].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Every list in data must have at least data.Count entries, and the UI arrays must be at least
    /// that long too.
    /// </summary>
    internal void ShowOnline(Domino.MessageGameOverData data)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].gameObject.SetActive(i < data.Count);
        }

        for (int i = 0; i < objectForMultiplayer.Length; i++)
        {
            objectForMultiplayer[i].SetActive(true);
        }

        for (int i = 0; i < iconsScore.Length; i++)
        {
            iconsScore[i].SetSprite("Icont coin");
        }

        SetAvatars(data.avatars);

        for (int i = 0; i < data.Count; i++)
        {
            names[i].text = data.names[i];
            scores[i].text = data.scores[i].ToString();
            // A negative offset points the arrow to 180 degrees and a positive one to 0. An offset
            // of zero leaves it at 90.
            float angle = 90;
            if (data.placeOffset[i] < 0)
            {
                angle = 180;
            }
            else if (data.placeOffset[i] > 0)
            {
                angle = 0;
            }

            // A place of 0 hides both the arrow and the place number.
            bool state = data.placeInTable[i] != 0;
            arrow[i].renderer.enabled = state;
            placeInTable[i].renderer.enabled = state;
            arrow[i].localRotation = Quaternion.Euler(Vector3.right * angle);
            placeInTable[i].text = data.placeInTable[i].ToString();
            placeOffset[i].text = data.placeOffset[i].ToString();
            pointsPerGame[i].text = data.pointsPerGame[i].ToString();

            // Every badge is hidden first, so SetWinnerPlayers and SetLosersPlayers below must run
            // after this loop to turn the right ones back on.
            gameResult[i].renderer.enabled = false;
        }

        SetWinnerPlayers(data.winnersPlayers);
        SetLosersPlayers(data.losersPlayers);

        SetCountItems(data.Count);
    }

    /// <summary>
    /// Single-player mode hides the multiplayer-only objects and uses flag icons. It puts the
    /// scores in the pointsPerGame column and the last-round values in the placeInTable column.
    /// </summary>
    internal void ShowSingle(Domino.MessageGameOverData data)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].gameObject.SetActive(i < data.Count);
        }

        for (int i = 0; i < objectForMultiplayer.Length; i++)
        {
            objectForMultiplayer[i].SetActive(false);
        }

        for (int i = 0; i < iconsScore.Length; i++)
        {
            iconsScore[i].SetSprite("Icont flag");
        }

        SetAvatars(data.avatars);

        for (int i = 0; i < data.Count; i++)
        {
            names[i].text = data.names[i];
            pointsPerGame[i].text = data.scores[i].ToString();
            placeInTable[i].text = data.lastRound[i].ToString();

            gameResult[i].renderer.enabled = false;
        }

        SetWinnerPlayers(data.winnersPlayers);
        SetLosersPlayers(data.losersPlayers);

        SetCountItems(data.Count);
    }

    void Awake()
    {
        // The first avatar's size before any sprite is loaded becomes the target size for every
        // avatar.
        sizeDefault = avatars[0].renderer.bounds.size;
    }

    /// <summary>
    /// The renderer bounds already include the current scale, so multiplying by default over
    /// current size restores the target. For example, a default width of 2 and a new width of 4 at
    /// scale 1 give scale 0.5.
    /// </summary>
    void SetSprite(SpriteRenderer image, Sprite sprite)
    {
        image.sprite = sprite;
        var size = image.renderer.bounds.size;

        var scale = image.transform.localScale;
        image.transform.localScale = new Vector3(scale.x * sizeDefault.x / size.x, scale.y * sizeDefault.y / size.y, scale.z);
    }
}
