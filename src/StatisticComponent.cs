/*
 * Round-by-round score table. Awake clones each player's name mesh into countItems rows spaced
 * between positionTop and positionDown. Do can add a row from the players' current scores, clear
 * the table, or rebuild it from the flat History list. When the rows run out, DisplacementRecords
 * scrolls everything up one row, so the newest record always stays in the last row, and the
 * selector marks the latest row. Rounds flagged Fish get a sprite cloned from prototypeFish beside
 * each score; these sprites are tracked per cell in fishArray and also in fishesCollection for
 * SetRender. SetCountPlayers lays out the columns for 2, 3 or 4 players and sets where long names
 * wrap.
 */
using System.Collections.Generic;
using UnityEngine;
using Domino;

public class StatisticComponent : MenuInset, IGameComponent
{
    public tk2dSprite prototypeFish;
    public TextMesh[] namesPlayers;
    public TextMesh[] totalCount;
    /// <summary>
    /// Indexed as [player][row]. Row 0 is the top of the table.
    /// </summary>
    private TextMesh[][] playerItems;

    public Transform selector;
    public Transform positionTop;
    public Transform positionDown;

    public Transform[] columnCenter;
    public Transform[] positions2Players;
    public Transform[] positions3Players;
    public Transform[] positions4Players;
    public Transform[] columns;
    /// <summary>
    /// Same indexing as playerItems. An entry holds that cell's fish sprite, or null when the cell
    /// has none.
    /// </summary>
    private GameObject[][] fishArray;
    private int countItems = 8;
    /// <summary>
    /// -1 means no record has been written since creation or Reset. Otherwise it is the row of the
    /// latest record, and it never goes above countItems - 1.
    /// </summary>
    private int indexRecord = -1;
    /// <summary>
    /// Longest name shown on one line. SetCountPlayers changes it to 25, 20 or 12 depending on the
    /// number of players.
    /// </summary>
    private int maxLengthName = 15;

    public tk2dSimpleButton buttonClose;

    /// <summary>
    /// Local offset given to a fish when scrolling moves it under a new text row. New fish are
    /// instead placed from the text width in AddItem.
    /// </summary>
    internal Vector3 deltaPositionFish = new Vector3(0.1f, -0.01f, 0.01f);

    /// <summary>
    /// The cached renderer list in the base class does not include these later clones, so SetRender
    /// switches them separately.
    /// </summary>
    List<tk2dSprite> fishesCollection;

    // Use this for initialization
    void Awake ()
    {
        Transform transformParent = transform;
        playerItems = new TextMesh[namesPlayers.Length][];
        fishArray = new GameObject[namesPlayers.Length][];
        fishesCollection = new List<tk2dSprite>();
        for (int i = 0, length = namesPlayers.Length; i < length; i++)
        {
             // Each name mesh serves as the template for its player's column of rows.
             playerItems[i] = CreateItems(namesPlayers[i], transformParent);
            fishArray[i] = new GameObject[countItems];
        }

        Initialization();
    }

    void Start ()
    {
        prototypeFish.renderer.enabled = false;
        buttonClose.OnClickUp += HandleOnClickUp;
    }

    void HandleOnClickUp(object sender, System.EventArgs e)
    {
        OnInsetClick("escape");
    }

    public void InitPlayer(int id, string playerName)
    {
        // Names are only written while the table has no records, so a name arriving mid-game does
        // not clear the total.
        if (indexRecord == -1)
        {
            namesPlayers[id].text = CorrectName(playerName);
            totalCount[id].text = "0";
        }
    }

    /// <summary>
    /// Clears every name, score and total, and destroys the fish sprites. The selector is parked at
    /// the hidden position and the table is marked empty again.
    /// </summary>
    private void Reset()
    {
        for (int i = 0, playerCount = namesPlayers.Length; i < playerCount; i++)
        {
            namesPlayers[i].text = string.Empty;
            totalCount[i].text = string.Empty;
            for (int j = 0; j < countItems; j++)
            {
                playerItems[i][j].text = string.Empty;
                if (fishArray[i][j] != null)
                    DestroyObject(fishArray[i][j]);
            }
        }
        fishesCollection.Clear();
        selector.transform.localPosition = positionHide;
        indexRecord = -1;
    }

    private void AddItem(PlayersController players)
    {
        // With 8 rows, the ninth record moves indexRecord back to 7 and scrolls the earlier rows
        // up, so the oldest row is dropped.
        indexRecord++;
        if (indexRecord >= countItems)
        {
            indexRecord = countItems - 1;
            DisplacementRecords();
        }
        // Заполнение значений очков игроков в раунде
        foreach (var player in players.GetEnumerable())
        {
            // Rows are addressed by player.Id, so every Id must be below the number of name
            // meshes.
            playerItems[player.Id][indexRecord].text = GetTextScore(player.ScoreRound, player.ScoreMemory);
            totalCount[player.Id].text = player.ScoreGame.ToString();
        }
        // Bit test on the result flags: Fish may be set together with other flags.
        if ((players.Result & PlayResult.Fish) == PlayResult.Fish)
        {
            for (int i = 0; i < players.Count; i++)
            {
                TextMesh itemTextMesh = playerItems[i][indexRecord];
                tk2dSprite spriteFish = CreateFish(prototypeFish, itemTextMesh.transform);
                fishArray[i][indexRecord] = spriteFish.gameObject;
                // Example: a text width of 0.8 and a fish width of 0.3 give x = 0.4 + 0.18 = 0.58.
                // That puts the fish just to the right of the score, with a small gap.
                spriteFish.transform.localPosition = new Vector3(itemTextMesh.renderer.bounds.size.x * 0.5f + spriteFish.renderer.bounds.size.x * 0.6f, 0f);
                fishesCollection.Add(spriteFish);
            }
        }
        // Moves the selector to the height of the row just written.
        selector.transform.localPosition = new Vector3(0f, playerItems[0][indexRecord].transform.localPosition.y, 0f);
    }

    /// <summary>
    /// A positive memory value is shown in brackets: round 12 with memory 4 gives "12 (4)", and
    /// memory 0 gives "12".
    /// </summary>
    string GetTextScore(int round, int memory)
    {
        if (memory > 0)
            return string.Format("{0} ({1})", round, memory);
        return round.ToString();
    }

    /// <summary>
    /// Shifts each column up one row: row 0's fish is destroyed, and the text and fish of each
    /// later row move to the row above. The last row keeps its old text until the caller writes the
    /// new record there.
    /// </summary>
    void DisplacementRecords()
    {
        for (int i = 0, length = playerItems.Length; i < length; i++)
        {
            if (fishArray[i][0] != null)
                DestroyImmediate(fishArray[i][0]);
            for (int j = 1; j < countItems; j++)
            {
                playerItems[i][j - 1].text = playerItems[i][j].text;
                fishArray[i][j - 1] = fishArray[i][j];
                if (fishArray[i][j] != null)
                {
                    // The fish is reparented to the text of the row it now belongs to, so it lines
                    // up with that row.
                    fishArray[i][j].transform.parent = playerItems[i][j - 1].transform;
                    fishArray[i][j].transform.localPosition = deltaPositionFish;
                    fishArray[i][j] = null;
                }
            }
        }
        // The fish are destroyed at once and so compare equal to null in Unity; they are removed from
        // the list here before SetRender touches them.
        for (int i = 0; i < fishesCollection.Count; )
        {
            if (fishesCollection[i] == null)
                fishesCollection.RemoveAt(i);
            else
                i++;
        }
    }

    private TextMesh[] CreateItems(TextMesh prototypeMesh, Transform transformParent)
    {
        TextMesh[] items = new TextMesh[countItems];
        // Rows keep the template's x and z, and start at positionTop's height.
        Vector3 firstPosition = new Vector3(prototypeMesh.transform.localPosition.x, positionTop.localPosition.y, prototypeMesh.transform.localPosition.z);
        // Example: with 8 rows, top y 2 and bottom y -1.5, the step is 0.5, so rows sit at 2, 1.5,
        // …, -1.5.
        float deltaPosition = (positionTop.localPosition.y - positionDown.localPosition.y) / (countItems - 1);
        Transform transformParentText = prototypeMesh.transform.parent;

        for (int i = 0; i < countItems; i++)
        {
            // The template mesh itself stays in place as the player's name, and the clones become
            // the score rows.
            items[i] = Instantiate(prototypeMesh) as TextMesh;
            items[i].transform.parent = transformParentText;
            items[i].transform.localPosition = new Vector3(firstPosition.x, firstPosition.y - deltaPosition * i, firstPosition.z);
            items[i].name = "Item " + i;
            items[i].text = string.Empty;
        }
        return items;
    }

    tk2dSprite CreateFish(tk2dSprite prototype, Transform parent)
    {
        tk2dSprite sprite = Instantiate(prototype) as tk2dSprite;
        sprite.transform.parent = parent;
        // The template's renderer is switched off in Start, so each clone has to turn its own
        // renderer back on.
        sprite.renderer.enabled = true;
        return sprite;
    }

    string CorrectName(string playerName)
    {
        // Names that fit are returned unchanged. If no separator is found, a line break is forced
        // at exactly maxLengthName characters.
        if (playerName.Length > maxLengthName)
        {
            if (!InsertBreak(ref playerName, maxLengthName))
            
                playerName = playerName.Insert(maxLengthName, "\n");
            
        }
        return playerName;
    }

    /// <summary>
    /// Scans backwards from index maxLength down to index 1 for a separator, and puts a line break
    /// in front of the first one it finds. A space is replaced by the break, while other separators
    /// are kept after it. Example with maxLength 15 and a space at index 12: indexes 15, 14 and 13
    /// are checked, then the space at 12 is removed and "\n" is inserted there. Returns false if no
    /// separator is found.
    /// </summary>
    static bool InsertBreak(ref string playerName, int maxLength)
    {
        string separators = " !@#$%^&*()_+=-[]{},.";
        for (int i = 0; i < maxLength; i++)
        {
            if (separators.IndexOf(playerName[maxLength - i]) > -1)
            {
                if (playerName[maxLength - i] == ' ')
                    playerName = playerName.Remove(maxLength - i, 1);
                playerName = playerName.Insert(maxLength - i, "\n");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Columns beyond the layout's point count are moved to the hidden position. Each column centre
    /// is placed midway between points i and i + 1. For example, 3 points set two centres and hide
    /// the rest.
    /// </summary>
    void SetPointPosition(Transform[] points)
    {
        for (int i = 0; i < columns.Length; i++) {
            columns[i].transform.localPosition = i < points.Length
                ? points[i].localPosition 
                : positionHide;
        }
        for (int i = 0; i < columnCenter.Length; i++) 
        {
            if (i < points.Length - 1)
                columnCenter[i].localPosition = (points[i].localPosition + points[i + 1].localPosition) * 0.5f;
            else
                columnCenter[i].localPosition = positionHide;
        }
    }

    public void SetCountPlayers(int count)
    {
        // Any count other than 2, 3 or 4 leaves both the layout and the wrap length unchanged.
        if (count == 2)
        {
            SetPointPosition(positions2Players);
            maxLengthName = 25;
        }
        else if (count == 3)
        {
            SetPointPosition(positions3Players);
            maxLengthName = 20;
        }
        else if (count == 4)
        {
            SetPointPosition(positions4Players);
            maxLengthName = 12;
        }
    }

    public override event System.Action<string> OnInsetClick;

    public override void Do(params object[] args)
    {
        switch (args[0] as string)
        {
            case "add":
                AddItem(args[1] as PlayersController);
                break;
            case "reset":
                Reset();
                break;
            case "recovery":
                Recovery(args[1] as PlayersController);
                break;
        }
    }

    /// <summary>
    /// History is a flat list. Entry 0 is the player count, followed by a round-score and memory
    /// pair for each player in each record. Example: [2, 10, 0, 5, 3] rebuilds one row showing "10"
    /// and "5 (3)". The rows scroll the same way as in AddItem, and fish sprites are not recreated.
    /// </summary>
    void Recovery(PlayersController players)
    {
        // A list with no values after the count leaves the table as it is.
        if (players.History == null || players.History.Count < 2) return;
        int count = players.History[0];
        int index = 1;
        indexRecord = -1;
        while (index < players.History.Count)
        {
            if ((++indexRecord) >= countItems)
            {
                indexRecord = countItems - 1;
                DisplacementRecords();
            }
            for (int i = 0; i < count && index < players.History.Count; i++)
            {
                int round = players.History[index++];
                int memory = players.History[index++];
                playerItems[i][indexRecord].text = GetTextScore(round, memory);
            }
        }
        // Totals come from the players' current game scores, not from the history list.
        for (int i = 0; i < players.Count; i++)
            totalCount[i].text = players[i].ScoreGame.ToString();

        selector.transform.localPosition = new Vector3(0f, playerItems[0][indexRecord].transform.localPosition.y, 0f);
    }

    /// <summary>
    /// Switches the fish sprites too, because they are created after the base renderer list is
    /// cached.
    /// </summary>
    protected override void SetRender(bool enable)
    {
        base.SetRender(enable);
        foreach (var fish in fishesCollection)
            fish.renderer.enabled = enable;
    }
}
