/*
 * Shows a house-ad banner for another game when the global event "on_show_banner" arrives, and
 * disables the lobby buttons while it is open. Closing by button, banner click or Escape hides the
 * canvas and arms a timer that re-enables the lobby buttons half a second later. bannerInfo maps
 * each game key to its sprite name, localized title and store query.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

using UnityEngine.UI;

public class BannersController : AssignerBase
{
	public Canvas canvas;
	public Text gameHeaderText;

	public Text downloadText;

	public Image banSpr;
    public Sprite[] banners;

	public string gameName = string.Empty;

	private List<string> gameKey = new List<string>()
	{
		"durak",
		"burkozel",
		"checkers",
		"sevens",
		"narde",
		"backgammon",
		"domino"
	};

	private string currentBannerKey = string.Empty;
	private Dictionary<string, string[]> bannerInfo;

	private bool	timerOn;
	private float	timer;

	private bool	isShow;

	public override void Start()
    {
        base.Start();

		// Each entry holds, in order, the banner sprite's name, the header text and the query
		// appended to the store URL.
		bannerInfo = new Dictionary<string, string[]>();
		bannerInfo.Add("durak", new string[] {"durak", TextManager.GetString("DURAK THE CARD GAME"), "id=ru.evrevex.durak"});
		bannerInfo.Add("burkozel", new string[] {"burkozel", TextManager.GetString("BURKOZEL THE CARD GAME"), "id=ru.evrevex.burkozel"});
		bannerInfo.Add("checkers", new string[] {"checkers", TextManager.GetString("CHECKERS ONLINE"), "id=ru.evrevex.draughts"});
		bannerInfo.Add("sevens", new string[] {"sevens", TextManager.GetString("SEVENS THE CARD GAME"), "id=ru.evrevex.sevens"});
		bannerInfo.Add("narde", new string[] {"narde", TextManager.GetString("RUSSIAN NARDE ONLINE"), "id=ru.evrevex.nardi"});
		bannerInfo.Add("backgammon", new string[] {"backgammon", TextManager.GetString("BACKGAMMON ONLINE"), "id=ru.evrevex.backgammon"});
		bannerInfo.Add("domino", new string[] {"domino", TextManager.GetString("DOMINO ONLINE"), "id=ru.evrevex.domino"});

		// Hide also arms the timer, so the lobby receives a button_enable half a second after
		// start.
		Hide();
    }
	
	void Update()
	{
		if (timerOn)
		{
			timer += Time.deltaTime;
			if (timer > 0.5f)
			{
				timerOn = false;
				timer = 0;
				Controller.DoGlobalEvent(this, new LogicEventArgs("on_lobby", "button_enable", null));
			}
		}
		
		if (isShow && Input.GetKeyDown(KeyCode.Escape))
		{
			OnCloseClick();
		}
	}

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		if (args.EventName == "on_show_banner")
		{
			Show();
		}
	}
    
    void Show()
	{
		isShow = true;
		// The lobby buttons stay off while the banner is open, so a pending re-enable is dropped.
		timerOn = false;

		Controller.DoGlobalEvent(this, new LogicEventArgs("on_lobby", "button_disable", null));

		// Rolls again until the key differs from gameName; with "domino" as gameName, a roll
		// landing on index 6 is discarded.
		bool wasEnd = false;
		while (!wasEnd)
		{
			int rnd = Random.Range(0, gameKey.Count);
			wasEnd = true;
			currentBannerKey = gameKey[rnd];

			if (currentBannerKey == gameName)
			{
				wasEnd = false;
			}
		}
		
		var banNameKey = bannerInfo[currentBannerKey][0];

		// If no sprite's name matches, banSpr keeps the sprite it had before.
		for (int i = 0; i < banners.Length; ++i)
		{
			if (banners[i].name == banNameKey)
			{
				banSpr.sprite = banners[i];
				break;
			}
		}

		gameHeaderText.text	= bannerInfo[currentBannerKey][1];
		
		canvas.enabled = true;
    }

	void Hide()
	{
		isShow = false;

		canvas.enabled = false;
		
		timerOn = true;
	}
	
	public void OnBannerClick()
	{
		try
		{
			Application.OpenURL("market://details?" + bannerInfo[currentBannerKey][2]);
		}
		catch (UnityEngine.UnityException ex)
		{
			Debug.Log(ex.Message);
			Application.OpenURL("https://play.google.com/store/apps/details?" + bannerInfo[currentBannerKey][2]);
		}
		EnvironmentDomino.Analitic.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("House ads " + currentBannerKey).SetEventLabel("Unity"));
		Hide();
	}

	public void OnCloseClick()
    {
        Hide();
    }
}
