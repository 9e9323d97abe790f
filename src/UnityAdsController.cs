/*
 * Initializes Unity Ads one frame after start, then shows an interstitial when the global event
 * "_on_show_unity_interstitial" arrives. Each attempt is logged to analytics, and the outcome goes
 * to the active logic: a finished or skipped ad sends "end_interstitial_showed", while a failed
 * show or an ad that is not ready sends "end_interstitial_not_loaded", and the not-ready case also
 * raises the global "on_show_banner" event.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Advertisements;

public class UnityAdsController : AssignerBase, IAssigner
{
    /// <summary>
    /// Defaults to false, and nothing here sets it.
    /// </summary>
    private bool enableTestMode;

    private string zoneId = "defaultZone";

    public UnityAdsController() { }

    public override void Start()
    {
        base.Start();

        string gameId = "YOUR_UNITY_ADS_GAME_ID";

        StartCoroutine(Initialize(gameId));
    }

    private IEnumerator Initialize(string gameId)
    {
        // Initialization is deferred one frame after Start.
        yield return null;

        // Checks run in order: missing id, unsupported platform, already initialized; only if all
        // pass is Initialize called.
        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, enableTestMode ? "enabled" : "disabled"));
            Advertisement.Initialize(gameId, enableTestMode);
        }
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        if (args.EventName == "_on_show_unity_interstitial")
        {
            ShowInterstitial();
        }
    }

    private void ShowInterstitial()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady())
        {
            EnvironmentDomino.Analitic.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Showing unity interstitial true").SetEventLabel("Unity"));
            Advertisement.Show(zoneId, options);
        }
        else
        {
            EnvironmentDomino.Analitic.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Showing unity interstitial false").SetEventLabel("Unity"));
            SendActiveLogic(new object[] { "end_interstitial_not_loaded", null });
            // When no ad is ready, a banner is requested as the fallback.
            Controller.DoGlobalEvent(this, new LogicEventArgs("on_show_banner"));
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                SendActiveLogic(new object[] { "end_interstitial_showed", null });
                break;
            // A skipped ad is reported the same as a finished one.
            case ShowResult.Skipped:
                SendActiveLogic(new object[] { "end_interstitial_showed", null });
                break;
            case ShowResult.Failed:
                SendActiveLogic(new object[] { "end_interstitial_not_loaded", null });
                break;
        }
    }
}
