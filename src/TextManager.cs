using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of one language, from a text resource that holds a "key=text" line each; "\n" in a
/// line stands for a line break. A missing key is returned as it is.
/// </summary>
public static class TextManager
{
    private static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public static bool IsLoaded { get; private set; }

    public static void LoadLanguage(string resourceName)
    {
        TextAsset asset = Resources.Load(resourceName) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Text resource not found: " + resourceName);
            return;
        }

        texts.Clear();
        foreach (string line in asset.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                texts[line.Substring(0, separator).Replace("\\n", "\n")] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
        IsLoaded = true;
    }

    public static string GetString(string key)
    {
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }
}
