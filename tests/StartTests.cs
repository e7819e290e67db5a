using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenGivesWayToTheMainMenuAfterThreeSeconds()
    {
        using (GameSession game = new GameSession())
        {
            Assert.Equal(new[] { "LoadingPanel" }, game.Panels);
            Assert.Equal("Loading...", game.Text("LoadingText"));
            game.Do("wait 2.9");
            Assert.Equal("LoadingPanel", game.Top);
            game.Do("wait 0.2");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);

            // The native ad is on over the menu; the back key takes it away before anything else.
            game.Do("show", "key Escape", "show");
            Assert.Single(game.Output.ToString().Split('\n'), line => line.Trim() == "[NativeAdPanel]");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);
        }
    }
}
