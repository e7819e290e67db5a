/*
 * Recharge dialog that pauses game time while open. Pressing one of the buttons Coin0 to Coin5
 * sends that button's index to PayManager, and OnClose restores timeScale and TimerManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 充值页面
/// </summary>
public class RechargePanel : PanelLogic
{
    public RechargePanel() : base("RechargePanel")
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        SetPauseState(true);
        for (int i = 0; i < 6; i++)
        {
            // A per-iteration copy of i for the closure. Capturing i directly would make every
            // button pass 6, its value after the loop ends.
            int temp = i;
            BindButton("Coin" + i, () =>
            {
                Recharge(temp);
            }, ButtonAniType.shake);
        }
    }

    protected override void OnInit()
    {
        BindButton("GoOn", () =>
        {
            SetPauseState(false);
        },ButtonAniType.shake);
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

    private void Recharge(int index)
    {
        PayManager.Instance.Pay(index);
    }
}
