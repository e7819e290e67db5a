/*
 * In-game overlay for the three game modes, with back, pause, shop and rewarded-ad buttons. OnOpen
 * records the mode that back and shop act on. SetSystemPanelState slides the corner buttons
 * between their open and close points. Pausing freezes timeScale and TimerManager and shows the
 * pause menu. Going back hides the mode's panel, unpauses, hides this panel and reopens
 * MainGamePanel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 游戏系统界面，有返回，暂停，商店
/// </summary>
public class SystemPanel : PanelLogic
{
    private Button backBtn;
    private Button pause;
    private Button watchMovieRoot;
    private Button pauseWatchMovieRoot;
    private Button shop;

    /// <summary>
    /// Pairs a button with the two scene points it moves to when the panel opens or closes.
    /// </summary>
    private class Items
    {
        public Button btn;
        public GameObject openPoint;
        public GameObject closePoint;
    }

    private List<Items> items;

    private GameMode mode;
    private GameObject pauseRoot; 
    /// <summary>
    /// Is the back button active.
    /// </summary>
    private bool canBack;

    public SystemPanel() : base("SystemPanel")
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        // showParams[0] must be a boxed GameMode.
        mode = (GameMode)showParams[0];
    }

    protected override void OnInit()
    {
        pauseRoot = gameObject.FindChild("PauseRoot");
        this.canBack = true;
        items = new List<Items>();
        backBtn = gameObject.FindChild<Button>("BackBtn");
        BindButton(backBtn, OnBackBtnClick);
        BindButton("Menu", OnBackBtnClick, ButtonAniType.shake);
        items.Add(new Items
        {
            btn = backBtn,
            openPoint = gameObject.FindChild("LeftUpOpenPoint"),
            closePoint = gameObject.FindChild("LeftUpClosePoint")
        });

        pause = gameObject.FindChild<Button>("Pause");
        BindButton(pause, () =>
        {
            SetPauseState(true);
        });
        BindButton("GoOn", () =>
        {
            SetPauseState(false);
        }, ButtonAniType.shake);
        // The pause button's points are swapped relative to the back button's, so when one moves
        // to LeftUpOpenPoint the other moves to LeftUpClosePoint.
        items.Add(new Items
        {
            btn = pause,
            openPoint = gameObject.FindChild("LeftUpClosePoint"),
            closePoint = gameObject.FindChild("LeftUpOpenPoint"),
        });

        watchMovieRoot = gameObject.FindChild<Button>("WatchMovieRoot");
        pauseWatchMovieRoot = gameObject.FindChild<Button>("PauseWatchMovieRoot");
        items.Add(new Items
        {
            btn = watchMovieRoot,
            openPoint = gameObject.FindChild("LeftDownOpenPoint"),
            closePoint = gameObject.FindChild("LeftDownClosePoint"),
        });

        shop = gameObject.FindChild<Button>("Shop");
        BindButton(shop, () =>
        {
            SoundManager.Instance.PlaySound("button_click", 1);
            // Passes true and the current mode to UpgradePanel, which defines what they mean.
            UIManager.CreatePanel<UpgradePanel>(true, mode);
        });
        items.Add(new Items
        {
            btn = shop,
            openPoint = gameObject.FindChild("RightDownOpenPoint"),
            closePoint = gameObject.FindChild("RightDownClosePoint"),
        });

        BindText("WatchMovieCoin", string.Format(TextManager.GetString("WatchMovieCoin"), Player.main.GetADCoin()));
        watchMovieRoot.gameObject.SetActive(UnityAdsHelper.IsReady());
        BindButton(watchMovieRoot, () =>
        {
            UnityAdsHelper.Instance.ShowAd(OnAdOver);
        }, ButtonAniType.shake);

        // Pause-menu copy of the ad offer, with the same coin text and the same reward callback.
        BindText("PauseWatchMovieCoin", string.Format(TextManager.GetString("WatchMovieCoin"), Player.main.GetADCoin()));
        BindButton(pauseWatchMovieRoot, () =>
        {
            UnityAdsHelper.Instance.ShowAd(OnAdOver);
        }, ButtonAniType.shake);
    }

    public void OnAdOver()
    {
        watchMovieRoot.gameObject.SetActive(false);
        Player.main.Coin += Player.main.GetADCoin();
    }

    /// <summary>
    /// Order matters here. The mode panel is hidden and time is resumed before this panel hides and
    /// the menu opens, so the menu never starts with timeScale 0. A missing mode panel is skipped.
    /// </summary>
    public void OnBackBtnClick()
    {
        SoundManager.Instance.PlaySound("button_click", 1);
        switch (mode)
        {
            case GameMode.TimeMode:
                TimeModePanel timeModePanel = UIManager.GetPanelScript<TimeModePanel>();
                if (timeModePanel != null)
                {
                    timeModePanel.HideSelf();
                }
                break;
            case GameMode.FreeMode:
                FreeModePanel freeModePanel = UIManager.GetPanelScript<FreeModePanel>();
                if (freeModePanel != null)
                {
                    freeModePanel.HideSelf();
                }
                break;
            case GameMode.TossMode:
                TossModePanel tossModePanel = UIManager.GetPanelScript<TossModePanel>();
                if (tossModePanel != null)
                {
                    tossModePanel.HideSelf();
                }
                break;
        }
        SetPauseState(false);
        HideSelf();
        UIManager.CreatePanel<MainGamePanel>();
    }

    /// <summary>
    /// 设置系统面板是否打开
    /// </summary>
    public void SetSystemPanelState(bool open)
    {
        foreach (var item in items)
        {
            var btn = item.btn;
            btn.interactable = false;
            // Each button stays non-interactive until its 0.5 second tween finishes, so it cannot
            // be clicked mid-move. btn is a per-iteration local, so each callback re-enables its
            // own button.
            btn.transform.DOMove(open ? item.openPoint.transform.position : item.closePoint.transform.position, 0.5f)
                    .OnComplete(() =>
                    {
                        btn.interactable = true;
                    });
        }

        // Ad readiness is checked again only when opening; closing leaves the ad button's active
        // state as it is.
        if (open)
        {
            watchMovieRoot.gameObject.SetActive(UnityAdsHelper.IsReady());
        }
        // Back through Escape is allowed only while the panel is open.
        this.canBack = open;
    }

    protected override void OnClose(bool pushSelf)
    {
        
    }

    /// <summary>
    /// 设置暂停或者继续游戏
    /// </summary>
    private void SetPauseState(bool isPause)
    {
        SoundManager.Instance.PlaySound("button_click", 1);
        if(isPause)
        {
            Time.timeScale = 0;
            TimerManager.Pause();
            pauseRoot.gameObject.SetActive(true);

            // Every pause also shows an interstitial.
            ADManager.ShowInterstitial();
        }
        else
        {
            TimerManager.GoOn();
            Time.timeScale = 1;
            pauseRoot.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        //监听Esc
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the upgrade panel is open, and it closes the recharge panel
            // if that is open, before any back or unpause handling.
            if(UIManager.HasPanel<UpgradePanel>())
            {
                return;
            }
            else if(UIManager.HasPanel<RechargePanel>())
            {
                UIManager.HidePanel<RechargePanel>();
                return;
            }
            if (canBack)
            {
                OnBackBtnClick();
            }
            // Reached when back is not allowed, or after OnBackBtnClick has already set timeScale
            // to 1. So this only unpauses a paused game while the panel is closed.
            if(Time.timeScale == 0)
            {
                SetPauseState(false);
            }
        }
    }
}
