/*
 * Drives the main menu with host clicks: each mode button opens its mode panel under SystemPanel,
 * and BackBtn leaves MainGamePanel alone again. Settings open and close, and the watch-ad button
 * pays Player.main.GetADCoin() coins and is then gone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Theory]
    [InlineData("TimeModeBtn", "TimeModePanel")]
    [InlineData("FreeModeBtn", "FreeModePanel")]
    [InlineData("TossModeBtn", "TossModePanel")]
    public void EachModeButtonOpensItsModeUnderTheSystemPanel(string button, string mode)
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click " + button);
            // Panels lists the open panels bottom first, so SystemPanel, listed last, is above the
            // mode panel.
            Assert.Equal(new[] { mode, "SystemPanel" }, game.Panels);
            game.Do("click BackBtn");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);
        }
    }

    [Fact]
    public void MenuOpensSettingsAndTheWatchedAdPaysItsCoins()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click OpenSettings");
            Assert.Equal("SettingPanel", game.Top);
            game.Do("click GoOn");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);

            Assert.Equal("+" + Player.main.GetADCoin(), game.Text("WatchMovieCoin"));
            game.Do("click WatchMovieRoot");
            // A player in a fresh folder has no coins, so after one ad the balance is exactly one
            // reward.
            Assert.Equal(Player.main.GetADCoin(), Player.main.Coin);
            Assert.Null(game.Find<Button>("WatchMovieRoot"));
        }
    }
}
