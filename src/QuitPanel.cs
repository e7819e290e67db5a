/*
 * Quit confirmation dialog that pauses the game while it is open. OnOpen sets timeScale to 0 and
 * pauses TimerManager, and OnClose undoes both, so every way of closing the dialog resumes play.
 * GoOn and Nobtn only hide the dialog, and Yesbtn quits the application.
 */
using UnityEngine;
using UnityEngine.Events;

public class QuitPanel : PanelLogic
{
    public QuitPanel() : base("QuitPanel")
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SetPauseState(true);
    }

    protected override void OnInit()
    {

        BindButton("GoOn", () =>
        {
            SetPauseState(false);
        },ButtonAniType.shake);
        BindButton("Nobtn", () =>
        {
            SetPauseState(false);
        }, ButtonAniType.shake);
        BindButton("Yesbtn", () =>
        {
            Application.Quit();
        }, ButtonAniType.shake);
        BindButton("MoreGamebtn", () =>
        {
            ADManager.ShowAppWall();
        }, ButtonAniType.shake);
    }

    protected override void OnClose(bool pushSelf)
    {
        TimerManager.GoOn();
        Time.timeScale = 1;
    }

    private void SetPauseState(bool isPause)
    {
        SoundManager.Instance.PlaySound("button_click", 1);
        if (isPause)
        {
            Time.timeScale = 0;
            TimerManager.Pause();
        }
        else
        {
            HideSelf();
        }
    }
}
