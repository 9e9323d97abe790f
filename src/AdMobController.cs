/*
 * Initializes analytics and the ad mediator on start, then reacts to global events:
 * "on_admob_show" asks the mediator to show an interstitial, and "on_admob_load" is accepted
 * without doing anything. The failed-load handler retries by waiting TimeWaitForRepeat seconds in
 * a coroutine before calling Load.
 */
using UnityEngine;
using System.Collections;

using GoogleMobileAds.Api;

using System;
using System.Collections.Generic;


public class AdMobController : AssignerBase, IAssigner
{
    /// <summary>
    /// Retry delay in seconds; the failure log message repeats this value as literal text, so
    /// change both together.
    /// </summary>
    private const float TimeWaitForRepeat = 20;

    public AdMobController() { }

    public override void Start()
    {
        EnvironmentDomino.Analitic.Init(UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV3>());

        AdMediator.initAdNetworks();
        base.Start();
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_admob_load":
                break;
            case "on_admob_show":
                AdMediator.showInterstitial();
                break;
        }
    }

    void Load()
    {
    }

    IEnumerator PauseBeforeLoad()
    {
        yield return new WaitForSeconds(TimeWaitForRepeat);

        Load();
    }

    #region ADMOB
    void HandleFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("OnAdFailedToLoad. Repeat after 20 seconds...");

        // The wait runs as a coroutine so the failure callback returns at once and Load is called
        // later.
        StartCoroutine(PauseBeforeLoad());
    }
    #endregion
}
