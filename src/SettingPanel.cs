/*
 * Settings screen with on/off button pairs for sound, music and notifications. Each setting is
 * stored on Player.main, where 0 means on and 1 means off. Clicking a button writes the new value.
 * Handlers subscribed to Player.main's change delegates then refresh each pair, and for music they
 * also start or stop the background track. The handlers are removed when the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : PanelLogic
{
    private Button soundSetOnBtn;
    private Button soundSetOffBtn;
    private Button musicSetOnBtn;
    private Button musicSetOffBtn;
    private Button notificationSetOnBtn;
    private Button notificationSetOffBtn;

    public SettingPanel() : base("SettingPanel")
    {
    }

    protected override void OnOpen(object[] showParams)
    {
        Player.main.soundChandeDelegate.AppendCalls(OnSoundChanged);
        OnSoundChanged(new object[] { Player.main.SoundOpen });
    }

    protected override void OnInit()
    {
        soundSetOnBtn = gameObject.FindChild<Button>("SoundSetOnBtn");
        soundSetOffBtn = gameObject.FindChild<Button>("SoundSetOffBtn");
        // The off button is visible while the setting is off, so clicking it turns the setting on;
        // the on button turns it off.
        BindButton(soundSetOffBtn, () =>
        {
            ChangeSoundState(true);
        });
        BindButton(soundSetOnBtn, () =>
        {
            ChangeSoundState(false);
        });
        Player.main.soundChandeDelegate.AppendCalls(OnSoundChanged);
        // Called once directly so the buttons match the current value before any change event
        // arrives.
        OnSoundChanged(new object[] { Player.main.SoundOpen });

        musicSetOnBtn = gameObject.FindChild<Button>("MusicSetOnBtn");
        musicSetOffBtn = gameObject.FindChild<Button>("MusicSetOffBtn");
        BindButton(musicSetOffBtn, () =>
        {
            ChangeMusicState(true);
        });
        BindButton(musicSetOnBtn, () =>
        {
            ChangeMusicState(false);
        });
        Player.main.musicChandeDelegate.AppendCalls(OnMusicChanged);
        OnMusicChanged(new object[] { Player.main.MusicOpen });

        notificationSetOnBtn = gameObject.FindChild<Button>("NotificationSetOnBtn");
        notificationSetOffBtn = gameObject.FindChild<Button>("NotificationSetOffBtn");
        BindButton(notificationSetOffBtn, () =>
        {
            NotificationState(true);
        });
        BindButton(notificationSetOnBtn, () =>
        {
            NotificationState(false);
        });
        Player.main.notificationChandeDelegate.AppendCalls(OnNotificationChanged);
        OnNotificationChanged(new object[] { Player.main.NotificationOpen });

        BindButton("GoOn", () =>
        {
            SoundManager.Instance.PlaySound("button_click", 1);
            HideSelf();
        },ButtonAniType.shake);
    }

    /// <summary>
    /// Stores 0 for on and 1 for off, the encoding that the On...Changed handlers read back.
    /// </summary>
    private void ChangeSoundState(bool open)
    {
        SoundManager.Instance.PlaySound("button_click", 1);
        Player.main.SoundOpen = open ? 0 : 1;
    }

    private void ChangeMusicState(bool open)
    {
        SoundManager.Instance.PlaySound("button_click", 1);
        Player.main.MusicOpen = open ? 0 : 1;
    }

    private void NotificationState(bool open)
    {
        SoundManager.Instance.PlaySound("button_click", 1);
        Player.main.NotificationOpen = open ? 0 : 1;
    }

    /// <summary>
    /// Unsubscribes all three handlers so a closed panel stops reacting to setting changes.
    /// </summary>
    protected override void OnClose(bool pushSelf)
    {
        Player.main.soundChandeDelegate.RemoveCalls(OnSoundChanged);
        Player.main.notificationChandeDelegate.RemoveCalls(OnNotificationChanged);
        Player.main.musicChandeDelegate.RemoveCalls(OnMusicChanged);
    }

    void OnSoundChanged(object[] args)
    {
        // args[0] must be a boxed int. A value of 0 shows the on button and hides the off button.
        var open = ((int)args[0] == 0);
        soundSetOnBtn.gameObject.SetActive(open);
        soundSetOffBtn.gameObject.SetActive(!open);
    }

    void OnMusicChanged(object[] args)
    {
        var open = ((int)args[0] == 0);
        // Music changes also start or stop playback, not just switch the buttons.
        if (open)
        {
            SoundManager.Instance.PlayBGSound("bgm");
        }
        else
        {
            SoundManager.Instance.StopBGSound();
        }
        musicSetOnBtn.gameObject.SetActive(open);
        musicSetOffBtn.gameObject.SetActive(!open);
    }

    void OnNotificationChanged(object[] args)
    {
        var open = ((int)args[0] == 0);
        notificationSetOnBtn.gameObject.SetActive(open);
        notificationSetOffBtn.gameObject.SetActive(!open);
    }
}
