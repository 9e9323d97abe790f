/*
 * Keeps the current user's profile and game totals. Id, name, avatar, auth type, score and the
 * enter choice are stored in PlayerPrefs and survive restarts. Medals, balance and daily bonus
 * values are plain static properties that reset each run. A nested helper sends analytics only
 * after a tracker has been given.
 */
using UnityEngine;
using Logic.Domino;

public static class EnvironmentDomino
{
    public static string UserAvatarURL
	{
		get { return PlayerPrefs.GetString("user_avatar", string.Empty); }
		set { PlayerPrefs.SetString("user_avatar", value); }
	}

    public static string UserAccountId 
	{ 
		get { return PlayerPrefs.GetString("user_id", string.Empty); }
        set{ PlayerPrefs.SetString("user_id", value); }    
	}

	public static AuthType UserAccountType
	{ 
		// Stored as an int, so a missing key gives the enum value 0.
		get { return (AuthType)PlayerPrefs.GetInt("user_auth_type", 0); }
		set{ PlayerPrefs.SetInt("user_auth_type", (int)value); }    
	}
	
	public static string UserName
    {
		get { return PlayerPrefs.GetString("my_name", string.Empty); }
        set{ PlayerPrefs.SetString("my_name", value); }
	}

    public static int Score
    {
        get { return PlayerPrefs.GetInt("user_score", 0); }
        set { PlayerPrefs.SetInt("user_score", value); }
    }

	/// <summary>
	/// Not persisted. It is null until something assigns it.
	/// </summary>
	public static int[] Medals { get; set; }
	public static int MedalScore { get; set; }
	public static bool MedalsNew { get; set; }
	public static int MedalsReward { get; set; }

    public static int Balance { get; set; }
    public static int DailyReward { get; set; }
	public static int DailyBonusLevel { get; set; }
	public static bool DailyBonus {get; set;}
    public static bool SelectEnterInGame
    {
        // Defaults to true when the key has never been set.
        get { return PlayerPrefs.GetInt("select_enter_in_game", 1) == 1; }
        set { PlayerPrefs.SetInt("select_enter_in_game", value ? 1 : 0); }
    }

    public static class Analitic
	{
		/// <summary>
		/// Until Init is called, LogScreen and LogEvent do nothing.
		/// </summary>
		private static GoogleAnalyticsV3 googleAnalyticsV3;
		public static void Init(GoogleAnalyticsV3 tracker)
		{
			googleAnalyticsV3 = tracker;
		}
		public static void LogScreen(string title)
		{
			if(googleAnalyticsV3 != null)
			{
				googleAnalyticsV3.LogScreen(title);
			}
		}
		public static void LogEvent(EventHitBuilder eventHitBuilder)
		{
			if(googleAnalyticsV3 != null)
			{
				googleAnalyticsV3.LogEvent(eventHitBuilder);
			}
		}
	}
}
