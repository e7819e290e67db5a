/*
 * Boots the game from one scene object. Awake sets the singleton, attaches the timer, pay, ads and
 * sound components, sets up UI, text, templates and player data, opens the loading panel and
 * starts Facebook. When Facebook init completes, the native ad panel appears after a delay unless
 * ads are cancelled. On quit, player data is saved and timers are cleared.
 */
using UnityEngine;
using Facebook.Unity;

public class Launch : MonoBehaviour 
{

    public static Launch instance = null;
    public GameObject NativeAdPanel;
    public GameObject BannerAdPanel;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        PoolManagerUtils.Init();
        Application.targetFrameRate = 60;
        gameObject.AddComponent<TimerManager>();
        GameObject.Find("TJSDK").AddComponent<PayManager>().Init();
        gameObject.AddComponent<UnityAdsHelper>().Init();
        gameObject.AddComponent<SoundManager>().Init();
        // 界面加载
        UIManager.Init();
        // 多语言初始化
        TextManager.Init(ResourceDefine.LanguageType);
        // 实体模板
        TemplateManager.Init();
        // 玩家数据
        Player.Init();
        // 加载界面
        UIManager.CreatePanel<LoadingPanel>();
        // Facebook init runs after Player.Init because its callback reads Player.main.CancelAd.
        FB.Init(OnInitComplete);

    }

    void OnInitComplete()
    {
        if (Player.main.CancelAd != 1)
        {
            TimerManager.AddDelayTimer("delay1s", 3, (args) =>
            {
                NativeAdPanel.SetActive(true);
            });
        }
    }
    void OnApplicationQuit()
    {
        Player.main.SaveData();
        // Saving happens before timers are cleared, so pending timers cannot run during shutdown.
        TimerManager.ClearTimer();
    }
    void OnApplicationFocus(bool focusStatus)
    {
    }

}
