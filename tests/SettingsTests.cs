/*
 * Checks the settings panel and the quit dialog through host commands: each On button sets its
 * Player.main flag to 1 and is replaced by its Off button, and the values last through Restart.
 * Escape on the menu opens QuitPanel, which pauses, resumes on Nobtn and quits with the player
 * saved on Yesbtn.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsSwitchSoundMusicAndNotificationsAndAreKept()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click OpenSettings", "click SoundSetOnBtn", "click MusicSetOnBtn", "click NotificationSetOnBtn");
            Assert.Equal(1, Player.main.SoundOpen);
            Assert.Equal(1, Player.main.MusicOpen);
            Assert.Equal(1, Player.main.NotificationOpen);
            Assert.NotNull(game.Find<Component>("SoundSetOffBtn"));
            Assert.Null(game.Find<Component>("SoundSetOnBtn"));
            // With sound and music at 1 no AudioSource plays, and music at 0 brings back a looping
            // source, so 1 stands for off here.
            Assert.DoesNotContain(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), source => source.isPlaying);

            game.Do("click MusicSetOffBtn");
            Assert.Equal(0, Player.main.MusicOpen);
            Assert.Contains(SoundManager.Instance.gameObject.GetComponents<AudioSource>(), source => source.isPlaying && source.loop);

            game.Restart();
            Assert.Equal(1, Player.main.SoundOpen);
            Assert.Equal(0, Player.main.MusicOpen);
            Assert.Equal(1, Player.main.NotificationOpen);
        }
    }

    [Fact]
    public void QuitDialogPausesGoesOnAndQuitsSaving()
    {
        using (GameSession game = new GameSession())
        {
            // The first Escape, three more seconds into the menu, leaves only MainGamePanel; only
            // the second opens QuitPanel.
            game.ToMenu().Do("wait 3", "key Escape");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);
            game.Do("key Escape");
            Assert.Equal("QuitPanel", game.Top);
            Assert.Equal(0, Time.timeScale);
            game.Do("click Nobtn");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);
            Assert.Equal(1, Time.timeScale);

            Player.main.Coin = 42;
            game.Do("key Escape", "click Yesbtn");
            Assert.True(Engine.HasQuit);
            Assert.Equal(42, ((Player)SaveLoad.ReadSaveFile(Player.SaveFileName, typeof(Player))).Coin);
        }
    }
}
