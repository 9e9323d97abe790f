/*
 * Chooses the text language on Awake from the system language, Russian or else English, unless
 * TextManager already has one loaded, and exposes the player names from that text.
 */
using UnityEngine;
using System;

public class GameTextManager : MonoBehaviour
{
    public bool enable;

    private static string[] playerNames;

    public static string[] PlayerNames
    {
        // Splits the comma-separated players_name text once and caches it in a static field, so
        // later language loads do not change the array.
        get { return (playerNames == null) ? (playerNames = TextManager.GetString("players_name").Split(',')) : playerNames; }
    }

    void Awake()
    {
        if (!TextManager.IsLoaded)
        {
            SystemLanguage lang = Application.systemLanguage;

            switch (lang)
            {
                case SystemLanguage.English:
                    TextManager.LoadLanguage("Domino_English");
                    break;

                case SystemLanguage.Russian:
                    TextManager.LoadLanguage("Domino_Russian");
                    break;

                default:
                    TextManager.LoadLanguage("Domino_English");
                    break;
            }
        }
    }
}
