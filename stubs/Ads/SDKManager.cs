// Stand-in for the AdMob SDK manager: showing an interstitial ad is logged.
using UnityEngine;

public class SDKManager
{
    public static readonly SDKManager instance = new SDKManager();

    private SDKManager()
    {
    }

    public void ShowAdmobInterstitia()
    {
        Debug.Log("Interstitial ad shown");
    }
}
