using UnityEngine;

using System;

using GoogleMobileAds.Api;

public class AdColonyController : AssignerBase, IAssigner 
{
    private int currency;

    public AdColonyController() { }

    static string app_id = String.Empty;

    static string zone_id = String.Empty;
	static string zone_id_2 = String.Empty;

    public override void Start()
    {
        base.Start();
        // These literals are placeholders and must be replaced before a build; the assignment has
        // to come before Initialize, which hands them to Configure.
        app_id = "YOUR_ADCOLONY_APP_ID";
        zone_id = "YOUR_ADCOLONY_ZONE_ID";
        zone_id_2 = "YOUR_ADCOLONY_ZONE_ID_2";

        Initialize();
    }

    /// <summary>
    /// Checks only the first zone; zone_id_2 is configured but never polled here.
    /// </summary>
    public static bool AdAvailable
    {
        get { return AdColony.IsV4VCAvailable(zone_id); }
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_adcolony":
                PlayV4VCAd(zone_id, false, false);
                break;
            case "on_get_adcolony_state":
                // Replies through the active logic with the current availability so the caller can
                // enable or hide its reward button.
                SendActiveLogic(new object[] { "end_get_adcolony_state", AdAvailable });
                break;
        }
    }

    //Method for initializing AdColony.
    public void Initialize()
    {
        // The device id is set as the custom id before Configure so reward callbacks can be
        // matched to this device.
        AdColony.SetCustomID(AFJsonRpc.DeviceUID);
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.OnV4VCResult = OnV4VCResult;

        AdColony.Configure(
            "version:1.0,store:google",
            app_id,
            new string[] { zone_id, zone_id_2 }
        );
    }

    /// <summary>
    /// prePopup true shows the SDK's offer dialog first; false plays the video straight away.
    /// Nothing is sent back when no ad is available.
    /// </summary>
    public void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup)
    {
        if (AdColony.IsV4VCAvailable(zoneID))
        {
            Debug.Log("Play AdColony V4VC Ad");
            if( prePopup ) AdColony.OfferV4VC( postPopup, zoneID );
            else AdColony.ShowV4VC( postPopup, zoneID );
        }
        else
        {
            Debug.Log("V4VC Ad Not Available");
        }
    }

    //Called when the requested ad has finished showing.
    void OnVideoFinished(bool ad_was_shown)
    {
        Debug.Log("On Video Finished");

        // Sent whether or not the ad played, so the waiting logic is always released.
        SendActiveLogic(new object[] { "end_adcolony_finished", ad_was_shown });
    }

    //Called when the user has been credited with virtual currency.
    //"success" is true if the server has successfully credited the user,
    //"name" is the type of currency awarded, and
    //"amount" is the amount of currency awarded.
    void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
            // Accumulates locally only; nothing here reads or reports this total.
            currency += amount;
        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
        }
    }
}
