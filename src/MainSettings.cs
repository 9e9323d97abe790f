/*
 * Holds global settings as statics: connection ports, server hosts, timeouts, and player
 * preferences read and written through PlayerPrefs. Awake copies the inspector's build details
 * into the static properties and queues a thread-pool lookup that replaces the default host
 * addresses with resolved ones. Until that lookup finishes, or if it fails and only logs, the
 * defaults stay. Start sets the frame rate, keeps the app running in the background and stops the
 * screen from sleeping.
 */
using UnityEngine;
using System.Net;
using System;
using System.Text;
using System.Threading;

using Logic.Domino;

[ExecuteInEditMode]
public class MainSettings : MonoBehaviour
{
	public const bool APPLICATION_RELEASE = true;

	public const string PortHTTP = "10490";
	public const string PortSocket = "4530";

	private const string HOST_DNS = "domino.hosting.example";
	private static string hostSocketMaster = "203.0.113.10";
	private static string hostHTTPBilling = "203.0.113.20";


	public static string Salt = "YOUR_SALT_HERE";

	public static int SendTimeout = 3000;
	public static int ReceiveTimeout = 2500;

	public static string GooglePlayGamesBoardKey = "YOUR_LEADERBOARD_ID";

	public static bool internetConnectionActive = true;


	#region Variables

	/// <summary>
	/// Gets or sets a value indicating whether music in the menu is playing.
	/// </summary>
	/// <value><c>true</c> if music in the menu is playing; otherwise, <c>false</c>.</value>
	public static bool Music
	{
		get { return PlayerPrefs.GetInt("music_settings", 1) == 1; }
		set { PlayerPrefs.SetInt("music_settings", value ? 1 : 0); }
	}

	/// <summary>
	/// Gets or sets a value indicating whether is the back light on.
	/// </summary>
	/// <value><c>true</c> if the back light is on; otherwise, <c>false</c>.</value>
	public static bool Backlight
	{
		get
		{
			// backlight starts at -1 to mean not yet loaded; the first read caches the stored
			// value, default 1, and the setter updates both the cache and the store.
			if(backlight < 0)
			{
				backlight = PlayerPrefs.GetInt("backlight_settings", 1);
			}

			return backlight == 1;
		}
		set { backlight = value ? 1 : 0; PlayerPrefs.SetInt("backlight_settings", backlight); }
	}

	#region Background

	private static int backlight = -1;

	public static int Background
	{
		get { return PlayerPrefs.GetInt("background_setting", 11); }
		set { PlayerPrefs.SetInt("background_setting", value); }
	}

	#endregion


	public static string BoneType
	{
		get { return PlayerPrefs.GetString("bone_type_theme", "default"); }
		set { PlayerPrefs.SetString("bone_type_theme", value); }
	}


	public static FingerMoveType MoveType
	{
		get
		{
			// Same lazy caching as the backlight, using a nullable int; the stored default of 0 is
			// cast to FingerMoveType.
			if(moveType == null)
			{
				moveType = PlayerPrefs.GetInt("finger_move_type", 0);
			}
			return (FingerMoveType)moveType;
		}
		set { PlayerPrefs.SetInt("finger_move_type", (int)(moveType = (int)value)); }
	}
	private static int? moveType = null;


	public static string HostHTTP
	{
		// Rebuilt on each read, so it picks up the resolved billing host once the background
		// lookup has run.
		get { return "http://"+hostHTTPBilling+":"+PortHTTP; }
	}
	public static string HostSocket
	{
		get { return hostSocketMaster; }
	}

	public static bool AdvertisingEnabled
	{
		get;
		set;
	}

	

	public static string ProductName
	{
		get;
		private set;
	}
	public static string BundleIdentifier
	{
		get;
		private set;
	}
	public static string BundleVersion
	{
		get;
		private set;
	}
	public static int AndroidVersionCode
	{
		get;
		private set;
	}

	#endregion

	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;
	public int androidVersionCode;

	void Awake()
	{
		ProductName			= productName;
		BundleIdentifier	= bundleIdentifier;
		BundleVersion		= bundleVersion;
		AndroidVersionCode	= androidVersionCode;

		ThreadPool.QueueUserWorkItem(DnsGetHostEntry);
	}

	void Start()
	{
		Application.targetFrameRate = 45;
		Application.runInBackground = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Update()
	{

	}

	private void DnsGetHostEntry(object state)
	{
		try
		{

			// Runs on a pool thread and takes the first address of each lookup. If the first
			// lookup throws, neither host changes; if the second throws, only the billing host has
			// changed.
			hostHTTPBilling		= Dns.GetHostEntry("dominobilling.hosting.example").AddressList[0].ToString();
			hostSocketMaster	= Dns.GetHostEntry("dominomaster.hosting.example").AddressList[0].ToString();
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}
	}
}
