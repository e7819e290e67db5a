using UnityEngine;
using Xunit;

public class ModeTests
{
    [Fact]
    public void TimeModeRoundSpinsScoresPaysCoinsAndEndsAfterTwentySeconds()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TimeModeBtn").Spin();
            Assert.True(int.Parse(game.Text("SpeedText")) > 0);
            long score = long.Parse(game.Text("ScoreText"));
            Assert.True(score > 0);
            Assert.Equal(score, Player.main.Exp);

            game.Do("wait 5");
            Assert.True(Player.main.Coin > 0);
            Assert.Equal("15.0", game.Text("LeftTime"));

            game.Do("wait 14.5");
            Assert.DoesNotContain("GameOverPanel", game.Panels);
            game.Do("wait 3");
            Assert.Equal("GameOverPanel", game.Top);
            Assert.Equal("0", game.Text("TimeModePanel/LeftTime"));
        }
    }

    [Fact]
    public void FreeModeRoundEndsWhenTheSpinnerStopsByItself()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click FreeModeBtn").Spin().Do("wait 3");
            Assert.DoesNotContain("GameOverPanel", game.Panels);
            Assert.True(int.Parse(game.Text("SpeedText")) > 0);
            game.Do("wait 10");
            Assert.Equal("GameOverPanel", game.Top);
            Assert.Equal(game.Text("FreeModePanel/ScoreText"), game.Text("Score"));
            Assert.Equal(long.Parse(game.Text("Score")), Player.main.mainHighScore);
        }
    }

    [Fact]
    public void TossModeTapLiftsTheSpinnerAndTheFloorEndsTheRound()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TossModeBtn", "down Main 540 960", "up", "wait 0.5");
            RectTransform main = game.Find<RectTransform>("Main");
            Assert.True(main.anchoredPosition.y > 1);
            Assert.DoesNotContain("GameOverPanel", game.Panels);
            game.Do("wait 10");
            Assert.Equal("GameOverPanel", game.Top);
            Assert.True(long.Parse(game.Text("Score")) > 0);
            Assert.True(main.anchoredPosition.y < -4);
        }
    }

    [Fact]
    public void GameOverKeepsAndSavesTheHighScoreAndBackStartsAgain()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TimeModeBtn").Spin().Do("wait 25");
            long score = long.Parse(game.Text("Score"));
            Assert.Equal(score.ToString(), game.Text("HighScore"));
            Player saved = (Player)SaveLoad.ReadSaveFile(Player.SaveFileName, typeof(Player));
            Assert.Equal(score, saved.timeHighScore);

            game.Do("click BackBtn");
            Assert.Equal(new[] { "TimeModePanel", "SystemPanel" }, game.Panels);
            Assert.Equal("0", game.Text("ScoreText"));
            Assert.Equal("20", game.Text("LeftTime"));
            Assert.Equal(score.ToString(), game.Text("HighScoreScoreText"));

            Player.main.timeHighScore = score * 100;
            game.Spin().Do("wait 25");
            Assert.Equal((score * 100).ToString(), game.Text("HighScore"));
        }
    }

    [Fact]
    public void SystemPanelPausesAndResumesTheRoundAndGoesBackToTheMenu()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TimeModeBtn").Spin().Do("wait 1", "click Pause");
            Assert.Equal(0, Time.timeScale);
            string left = game.Text("LeftTime");
            string score = game.Text("ScoreText");
            game.Do("wait 3");
            Assert.Equal(left, game.Text("LeftTime"));
            Assert.Equal(score, game.Text("ScoreText"));

            game.Do("click GoOn", "wait 1");
            Assert.Equal(1, Time.timeScale);
            Assert.NotEqual(left, game.Text("LeftTime"));

            game.Do("click Pause", "click Menu");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);
            Assert.Equal(1, Time.timeScale);
        }
    }
}
