/*
 * Shows a loading screen that hides itself after a 3-second timer. Closing it by any route opens
 * MainGamePanel and destroys the timer.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingPanel : PanelLogic
{
    public LoadingPanel() : base("LoadingPanel")
    {
    }

    protected override void OnOpen(object[] showParams) {}

    protected override void OnInit()
    {
        TimerManager.AddDelayTimer("delayerHideLoading", 3, args =>
        {
            HideSelf();
        });
    }

    protected override void OnClose(bool pushSelf)
    {
        UIManager.CreatePanel<MainGamePanel>();
        TimerManager.Destroy("delayerHideLoading");
    }
}
