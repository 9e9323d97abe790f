/*
 * Persists one saved single-player game per name in PlayerPrefs, and also wraps PlayerPrefs for
 * arbitrary typed keys. Each game uses two keys, each built from a fixed prefix plus the name: an
 * int player count and a string snapshot. CreateGame writes the count and empties the snapshot,
 * and SetShotGame fills the snapshot later. CheckSaveGame reports a game only once both keys hold
 * data, and RemoveGame deletes both keys.
 */
using UnityEngine;

namespace Logic.Domino
{
    public class GameSaveData
    {
        const string KEY_FOR_COUNT = "single_game_";

        const string KEY_FOR_SHOT = "single_snapshoot_";

        public bool CheckSaveGame(string name)
        {
            // A stored count of 0 still passes, because only the -1 default means the count is
            // absent.
            return PlayerPrefs.GetString(KEY_FOR_SHOT + name, string.Empty).Length > 0 && PlayerPrefs.GetInt(KEY_FOR_COUNT + name, -1) > -1;
        }

        public void CreateGame(int count, string name)
        {
            PlayerPrefs.SetInt(KEY_FOR_COUNT + name, count);
            // Clears any old snapshot, so CheckSaveGame stays false until SetShotGame is called.
            PlayerPrefs.SetString(KEY_FOR_SHOT + name, string.Empty);
        }

        public void RemoveGame(string name)
        {
            PlayerPrefs.DeleteKey(KEY_FOR_COUNT + name);
            PlayerPrefs.DeleteKey(KEY_FOR_SHOT + name);
        }

        public int GetCountPlayer(string name)
        {
            // Returns -1 when no game was created under this name.
            return PlayerPrefs.GetInt(KEY_FOR_COUNT + name, -1);
        }

        public string GetShotGame(string name)
        {
            return PlayerPrefs.GetString(KEY_FOR_SHOT + name, string.Empty);
        }

        public void SetShotGame(string name, string shot)
        {
            PlayerPrefs.SetString(KEY_FOR_SHOT + name, shot);
        }

        
        public void Set(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void Set(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public void Set(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public int Get(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public float Get(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public string Get(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        /// <summary>
        /// Without a default, these return PlayerPrefs' own fallbacks: 0, 0f and an empty string.
        /// </summary>
        public int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }
    }
}
