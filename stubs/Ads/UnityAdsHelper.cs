// Stand-in for the Unity Ads helper: a rewarded ad is logged, watched to its end, and the callback runs.
using System;
using UnityEngine;

public class UnityAdsHelper : MonoBehaviour
{
    public static UnityAdsHelper Instance;

    public void Init()
    {
        Instance = this;
    }

    public static bool IsReady()
    {
        return Instance != null;
    }

    public void ShowAd(Action onFinished)
    {
        Debug.Log("Rewarded ad shown to its end");
        onFinished?.Invoke();
    }
}
