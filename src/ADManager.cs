/*
 * Shows ads through static calls: an interstitial through the SDK manager unless the player has
 * turned ads off, and an app wall through the current Android activity.
 */
using UnityEngine;
public class ADManager
{
    private static string MVappid = "YOUR_MV_APP_ID";
    private static string MVapiKey = "YOUR_MV_API_KEY";
    private static string KAppWallUnitID = "YOUR_APP_WALL_UNIT_ID";
    public static void ShowInterstitial()
    {
        // A CancelAd value of 1 suppresses the interstitial; any other value shows it.
        if (Player.main.CancelAd != 1)
        {
            SDKManager.instance.ShowAdmobInterstitia();
        }
    }

    public static void ShowAppWall()
    {
        using (AndroidJavaClass UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject Activity = UnityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Activity.Call("ShowWall");
            }
        }
    }
}
