/*
 * Shows a leaderboard: a null Set shows a spinning loader, and data with status "OK" fills the
 * rows. Rows are filled from the top list first, then from a window of the "scores" list around
 * the player, with " . . . " rows marking gaps, and any rows left over are cleared. The names,
 * scores and items arrays are indexed in parallel by row.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

[ExecuteInEditMode]
public class LeaderboardLobby : MonoBehaviour
{
    public AnimationStepRotation loader;

    public GameObject[] items;

    public UnityEngine.UI.Text[] names;

    public UnityEngine.UI.Text[] scores;

	public Color colorSelect, colorDefault;

    private JsonData data;

    private bool showItems = true;

    private bool IsShowItems
    {
        get { return showItems; }
        set
        {
            showItems = value;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetActive(value);
            }
        }
    }

    public void Reset()
    {
        data = null;
        IsShowItems = false;
    }

    public void Set(JsonData jsonData)
    {
        // Null means results are pending: the rows are hidden and the loader spins until data
        // arrives.
        if ((data = jsonData) == null)
        {
            if (IsShowItems) IsShowItems = false;

            loader.gameObject.SetActive(true);
            loader.Play();
            return;
        }

        loader.Stop();
        loader.gameObject.SetActive(false);

        // Any status other than "OK" stops the loader but leaves the rows as they were.
        if (((string)data["status"]) == "OK")
        {
            if (!IsShowItems) IsShowItems = true;
            ParseData();
        }
    }

    private void ParseData()
    {
        LeaderboardItem player = new LeaderboardItem(data["player"]);
        // Top keeps every positive rank, while scores drops ranks 1 to 3 so they are not listed
        // twice.
        List<LeaderboardItem> top = GetJsonList(data, "top", 0);
        List<LeaderboardItem> scores = GetJsonList(data, "scores", 3);

        IsShowItems = true;

        loader.Stop();
        loader.gameObject.SetActive(false);

        // Gives -1 when the player's rank is not among the scores.
        int indexPlayer = FindIndexInList(scores, player);

        int counter = 0;

        for (int i = 0; i < top.Count && counter < items.Length; i++, counter++)
        {
            SetValueItem(counter, top[i].rank, top[i].username, top[i].score);
            SetColorItem(counter, top[i].rank == player.rank ? colorSelect : colorDefault);
        }

        if (scores.Count > 0)
        {

            int indentation = 0;

            // A gap row is added only when the player's rank lies beyond the visible rows and
            // scores does not continue straight after rank 3. E.g. with 10 rows, 3 top entries and
            // scores ranked 48 to 57 with the player at 52 (index 4), the offset is 2, row 3
            // becomes " . . . " and rows 4 to 9 show ranks 50 to 55.
            if (player.rank > items.Length && scores[0].rank > 4)
            {
                // The window starts two entries above the player, but never before the first
                // entry.
                if ((indentation = indexPlayer - 2) < 0)
                {
                    indentation = 0;
                }

                // Near the end of a list longer than five, the window starts six from the end so
                // it stays full.
                if (scores.Count - indexPlayer < 4 && scores.Count > 5)
                {
                    indentation = scores.Count - 6;
                }

                SetEmptyItem(counter++);
            }

            for (int i = 0; i + indentation < scores.Count && counter < items.Length; i++, counter++)
            {
                SetValueItem(counter, scores[i + indentation].rank, scores[i + indentation].username, scores[i + indentation].score);
                SetColorItem(counter, scores[i + indentation].rank == player.rank ? colorSelect : colorDefault);
            }

            // When rows run out with more entries after the player, the last row becomes " . . .
            // "; in the example above, row 9 replaces rank 55.
            if (counter == items.Length && indentation > 0 && (scores.Count - indexPlayer) > 2)
            {
                SetEmptyItem(counter - 1);
            }
        }

        while (counter < items.Length)
        {
            SetClearItem(counter++);
        }
    }

    private int FindIndexInList(List<LeaderboardItem> scores, LeaderboardItem player)
    {
        for (int i = 0; i < scores.Count; i++)
        {
            if (scores[i].rank == player.rank)
            {
                return i;
            }
        }

        return -1;
    }

    private List<LeaderboardItem> GetJsonList(JsonData data, string key, int minRank)
    {
        List<LeaderboardItem> list = new List<LeaderboardItem>(data[key].Count);
        for (int i = 0; i < data[key].Count; i++)
        {
            LeaderboardItem item = new LeaderboardItem(data[key][i]);

            if (item.rank > minRank)
                list.Add(item);
        }
        return list;
    }

    private void SetColorItem(int index, Color color)
    {
        if (index < items.Length)
        {
            names[index].color = color;
            scores[index].color = color;
        }
    }

    private void SetEmptyItem(int index)
    {
        if (index < items.Length)
        {
            names[index].text = " . . . ";
            scores[index].text = string.Empty;
            SetColorItem(index, colorDefault);
        }
    }



    private void SetValueItem(int index, int rank, string username, int score)
    {
        if (index < items.Length)
        {
            // Names over 40 characters are cut to 38 plus "...", 41 in all.
            if (username.Length > 40)
            {
                username = username.Substring(0, 38) + "...";
            }

            names[index].text = rank + ". " + username;
            // The custom format groups digits in threes separated by literal spaces.
            scores[index].text = score.ToString("### ### ##0");
        }
    }

    private void SetClearItem(int index)
    {
        if (index < items.Length)
        {
            names[index].text = string.Empty;
            scores[index].text = string.Empty;
            SetColorItem(index, colorDefault);
        }
    }

	private void Start()
	{
        // Rows are indexed in parallel across the three arrays, so lengths must match; a mismatch
        // is only logged.
        if (items.Length == 0 || items.Length != names.Length || items.Length != scores.Length)
        {
            Debug.LogError("Initialization data incorrect");
        }
	}

    /// <summary>
    /// Built from one JSON entry's "username", "score", "avatar" and "rank" keys.
    /// </summary>
    private class LeaderboardItem
    {
        public string username;
        public int score;
        public string avatar;

        public int rank;

        public LeaderboardItem(JsonData data)
        {
            username = (string)data["username"];
            score = (int)data["score"];
            avatar = (string)data["avatar"];
            rank = (int)data["rank"];
        }
    }
}
