// Stand-in for the AdColony plugin (rewarded video, V4VC). The ad service is not rebuilt: once
// configured, a video is available in each zone, plays at once, reports that it finished and
// credits its reward: AdColony's server calls the game's server (WebServer.RewardVideo) for the
// custom id, then the plugin reports the reward.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
    public delegate void VideoFinishedDelegate(bool adWasShown);

    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static VideoFinishedDelegate OnVideoFinished;

    public static V4VCResultDelegate OnV4VCResult;

    /// <summary>The reward of a watched video, as AdColony's zone settings would give it.</summary>
    const int Reward = 25;

    static readonly List<string> zones = new List<string>();

    public static string CustomId { get; private set; }

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones.Clear();
        zones.AddRange(zoneIds);
    }

    public static void SetCustomID(string customId)
    {
        CustomId = customId;
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return zones.Contains(zoneId);
    }

    public static void OfferV4VC(bool postPopup, string zoneId)
    {
        ShowV4VC(postPopup, zoneId);
    }

    public static void ShowV4VC(bool postPopup, string zoneId)
    {
        bool shown = IsV4VCAvailable(zoneId);
        Debug.Log("AdColony: video " + (shown ? "played" : "not available") + " in zone " + zoneId);
        if (shown) WebServer.RewardVideo(CustomId, Reward);
        if (shown && OnV4VCResult != null) OnV4VCResult(true, "coins", Reward);
        if (OnVideoFinished != null) OnVideoFinished(shown);
    }
}
