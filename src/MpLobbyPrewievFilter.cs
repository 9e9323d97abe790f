/*
 * Builds a short text summary of the current lobby filters. It reads the selected players, limits
 * and bet range from an MpLobbyFilters instance set by Init, mirrors which game icons are enabled,
 * and writes compact strings into its own labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MpLobbyPrewievFilter : MonoBehaviour
{
    public Image[] imageGames;

    public Text textPlayers;
    public Text textLimit;
    public Text textBet;    

    public Text textLabelPlayers;
    public Text textLabelLimit;
    public Text textLabelBets;

    MpLobbyFilters filters;

    /// <summary>
    /// Show depends on filters, so Init must be called before Show.
    /// </summary>
    public void Init(MpLobbyFilters lobbyfilters)
    {
        filters = lobbyfilters;
    }

    public void Show()
    {
        // The loop runs over the source array's length, so imageGames here needs at least as many
        // entries.
        for(int i=0; i<filters.imageGames.Length; i++)
        {
            imageGames[i].enabled = filters.imageGames[i].enabled;
        }

        textPlayers.text = GetPlayerPreview(filters.GetSelectPlayers());
        textLimit.text = GetLimitPreview(filters.GetSelectLimit());
        textBet.text = GetBetPreview(filters.GetSelectBet());
    }   

    string GetPlayerPreview(List<int> list)
    {
        // When every option is selected, the localized "all" word is shown instead of the list.
        if(list.Count == filters.CountPlayers) return TextManager.GetString("all");
        
        return Utils.ToString(list, ", ");
    }

    string GetLimitPreview(List<int> list)
    {
        if(list.Count == filters.CountLimit) return TextManager.GetString("all");

        return Utils.ToString(list, ", ");
    }

    /// <summary>
    /// Expects a two-element array holding the lowest and highest bet codes.
    /// </summary>
    string GetBetPreview(int[] list)
    {
        return GetShortInt(list[0]) + " - " + GetShortInt(list[1]);
    }

    /// <summary>
    /// Shortens large numbers. For example, 2000000 gives "2 M", 2500 gives "2.5 k", and 999 stays
    /// "999".
    /// </summary>
    string GetShortInt(int value)
    {
        if(value >= 1e6)
        {
            return (value/1e6).ToString() + " M";
        }
        else if(value >= 1000)
        {
            return (value/1000d).ToString() + " k";
        }
        else
        {
            return value.ToString();
        }
    }

    void Start()
    {
        textLabelPlayers.text = TextManager.GetString("textFilterPlayersShort");
        textLabelLimit.text = TextManager.GetString("textFilterLimitShort");
        textLabelBets.text = TextManager.GetString("textFiltrBets");
    }
}
