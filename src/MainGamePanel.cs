/*
 * Main menu. OnInit binds buttons for the three game modes, the app wall, the settings panel and a
 * rewarded ad, then starts the background music. Choosing a mode creates that mode's panel and
 * hides the menu. Update layers Escape handling over native ads and the quit dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainGamePanel : PanelLogic
{
    private Button watchMovieRoot;

    public MainGamePanel() : base("MainGamePanel")
    {
    }

    protected override void OnInit()
    {
        BindButton("TimeModeBtn", () =>
        {
            SelectGameMode(GameMode.TimeMode);
        },ButtonAniType.shake);
        BindButton("FreeModeBtn", () =>
        {
            SelectGameMode(GameMode.FreeMode);
        }, ButtonAniType.shake);
        BindButton("TossModeBtn", () =>
        {
            SelectGameMode(GameMode.TossMode);
        }, ButtonAniType.shake);
        BindButton("MoreGameBtn", () =>
        {
            ADManager.ShowAppWall();
        }, ButtonAniType.shake);
        BindButton("OpenSettings", () =>
        {
            UIManager.CreatePanel<SettingPanel>();
        }, ButtonAniType.shake);

        // Shown only if an ad is ready when the panel is initialised; OnAdOver hides it again
        // after a reward.
        watchMovieRoot = gameObject.FindChild<Button>("WatchMovieRoot");
        BindText("WatchMovieCoin", string.Format(TextManager.GetString("WatchMovieCoin"), Player.main.GetADCoin()));
        watchMovieRoot.gameObject.SetActive(UnityAdsHelper.IsReady());
        BindButton(watchMovieRoot, () =>
        {
            UnityAdsHelper.Instance.ShowAd(OnAdOver);
        }
        , ButtonAniType.shake);


        SoundManager.Instance.PlayBGSound("bgm");
    }

    /// <summary>
    /// Ad completion callback. It hides the ad button and credits the ad coin amount to the player.
    /// </summary>
    public void OnAdOver()
    {
        watchMovieRoot.gameObject.SetActive(false);
        Player.main.Coin += Player.main.GetADCoin();
    }

    protected override void OnOpen(object[] showParams)
    {
    }

    /// <summary>
    /// Creates the chosen mode's panel before hiding the menu. A mode not listed here creates
    /// nothing, but the menu still hides.
    /// </summary>
    private void SelectGameMode(GameMode gamemode)
    {
        switch (gamemode)
        {
            case GameMode.TimeMode:
                UIManager.CreatePanel<TimeModePanel>();
                break;
            case GameMode.FreeMode:
                UIManager.CreatePanel<FreeModePanel>();
                break;
            case GameMode.TossMode:
                UIManager.CreatePanel<TossModePanel>();
                break;
        }
        SoundManager.Instance.PlaySound("button_click", 1);

        HideSelf();
    }

    protected override void OnClose(bool pushSelf)
    {
    }

    private void Update()
    {
        // Escape first closes a native ad that is on screen. Otherwise it toggles the quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Launch.instance.NativeAdPanel != null && Launch.instance.NativeAdPanel.activeSelf)
            {
                Destroy(Launch.instance.NativeAdPanel);
            }
            else if (!UIManager.HasPanel<QuitPanel>())
            {
                UIManager.CreatePanel<QuitPanel>();
            }
            else
            {
                // HasPanel reported a quit panel, so it is fetched and hidden, and its OnClose
                // resumes time.
                QuitPanel quitPanel = UIManager.GetPanelScript<QuitPanel>();
                quitPanel.HideSelf();
            }
        }
    }
}
