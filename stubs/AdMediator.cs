// Stand-in for AdMediator, the native bridge that shows the ad networks' interstitials. The ad
// networks are not rebuilt: an interstitial is only logged as shown.
using UnityEngine;

public static class AdMediator
{
    public static bool Initialized { get; private set; }

    public static int InterstitialsShown { get; private set; }

    public static void initAdNetworks()
    {
        Initialized = true;
        Debug.Log("AdMediator: ad networks initialised");
    }

    public static void showInterstitial()
    {
        InterstitialsShown++;
        Debug.Log("AdMediator: interstitial shown");
    }
}
