/*
 * Plays whole rounds of the time, free and toss modes through GameSession, where Spin is an upward
 * drag on the spinner's right half and wait commands move time on. The tests check score, speed
 * and coin gains, the time mode's 20-second count, when GameOverPanel opens and what it shows and
 * saves, pausing from SystemPanel, and where gained coins appear. Each test first calls ToMenu to
 * reach the menu.
 */
using System.Collections.Generic;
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
            // The count shows twenty seconds less the five waited, 20 − 5 = 15.0, with one
            // decimal.
            Assert.Equal("15.0", game.Text("LeftTime"));

            // At 5 + 14.5 = 19.5 seconds past the spin no game over is open yet; three more
            // seconds pass the count and bring it, with the mode panel's LeftTime reading a bare
            // 0.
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
            // Free mode has no countdown: three seconds after the spin the spinner still turns and
            // the round goes on, and ten more seconds let it stop, which opens the game over.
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

            // Nine more taps, then the furthest sideways that ten taps can push (0.2 of each
            // 2000 push to one side, mass 1): the floor still catches the fall.
            for (int i = 0; i < 9; i++)
            {
                game.Do("down Main 540 960", "up", "wait 0.4");
            }
            Rigidbody2D body = main.GetComponent<Rigidbody2D>();
            // The sideways speed set here is 10 × 2000 × 0.2 / √1.04 / 60 ≈ 4000 / 1.0198 / 60 ≈
            // 65.4, while the vertical speed is kept.
            body.velocity = new Vector2(10 * 2000 * 0.2f / (float)System.Math.Sqrt(1.04) / 60, body.velocity.y);
            // Each pass waits ten seconds and dismisses UnLockNewSpinnerPanel, which a level-up
            // can open mid-round, until the game over shows or twenty passes, 200 seconds, have
            // gone.
            for (int i = 0; i < 20 && !game.Panels.Contains("GameOverPanel"); i++)
            {
                game.Do("wait 10", "click UnLockNewSpinnerPanel/GoOn");
            }
            Assert.Equal("GameOverPanel", game.Top);
            Assert.True(long.Parse(game.Text("Score")) > 0);
            Assert.True(main.anchoredPosition.y < -4);
        }
    }

    [Theory]
    [InlineData("TimeModeBtn")]
    [InlineData("FreeModeBtn")]
    [InlineData("TossModeBtn")]
    public void GainedCoinsScatterAroundTheCoinFactoryWhereverItStands(string mode)
    {
        using (GameSession game = new GameSession())
        {
            Player.main.Coin = 100;
            game.ToMenu().Do("click " + mode);
            Transform factory = game.Find<Transform>("CoinFactory");
            // The factory is moved far off only after the mode opens, so coins from the 10 added
            // next must be placed from where it stands at that moment.
            factory.position = new Vector3(3000, -3000, 0);
            Player.main.Coin += 10;
            game.Do("wait 0.15");
            // A Transform enumerates its children, so this needs at least one coin spawned under
            // the factory within 0.15 seconds, each within ±200 across and ±100 up or down of it.
            Assert.NotEmpty(factory);
            foreach (Transform coin in factory)
            {
                Assert.InRange(coin.position.x - factory.position.x, -200, 200);
                Assert.InRange(coin.position.y - factory.position.y, -100, 100);
            }
        }
    }

    [Fact]
    public void GameOverKeepsAndSavesTheHighScoreAndBackStartsAgain()
    {
        using (GameSession game = new GameSession())
        {
            // Twenty-five seconds let the round end; a first score is also the high score, and the
            // save file in the session folder already holds it as timeHighScore.
            game.ToMenu().Do("click TimeModeBtn").Spin().Do("wait 25");
            long score = long.Parse(game.Text("Score"));
            Assert.Equal(score.ToString(), game.Text("HighScore"));
            Player saved = (Player)SaveLoad.ReadSaveFile(Player.SaveFileName, typeof(Player));
            Assert.Equal(score, saved.timeHighScore);

            // BackBtn on the game over starts the same mode again rather than the menu: score 0,
            // the count back at 20 and the new high score shown on the mode panel.
            game.Do("click BackBtn");
            Assert.Equal(new[] { "TimeModePanel", "SystemPanel" }, game.Panels);
            Assert.Equal("0", game.Text("ScoreText"));
            Assert.Equal("20", game.Text("LeftTime"));
            Assert.Equal(score.ToString(), game.Text("HighScoreScoreText"));

            // With the stored high score a hundred times this round's, the next game over must
            // show the stored value, not the new score.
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

    [Fact]
    public void LeavingInTheTwoSecondsBeforeGameOverOpensNoGameOverLater()
    {
        using (GameSession game = new GameSession())
        {
            // A 100-pixel drag starts the round and 21 seconds pass the count; leaving then,
            // inside the two seconds before the game over, must cancel it, so four more seconds
            // show only the menu and no time high score is kept.
            game.ToMenu().Do("click TimeModeBtn", "down SpinnerControl 900 900", "move 900 1000", "up", "wait 21");
            game.Do("click Pause", "click Menu", "wait 4");
            Assert.Equal(new[] { "MainGamePanel" }, game.Panels);
            Assert.Equal(0, Player.main.timeHighScore);
        }
    }

    [Theory]
    [InlineData("TimeModeBtn")]
    [InlineData("FreeModeBtn")]
    public void APlayedAgainRoundsFirstCoinCheckPaysForItsOwnScore(string mode)
    {
        using (GameSession game = new GameSession())
        {
            // After one full round and BackBtn the same mode runs again; the finger then loops
            // through four points, 0.1 seconds each for at most 100 steps, until the first coin
            // change, and ScoreText is recorded at that moment.
            game.ToMenu().Do("click " + mode).Spin().Do("wait 25", "click GameOverPanel/BackBtn");
            List<long> scores = new List<long>();
            Player.main.onCoinChange.AppendCalls(args => scores.Add(long.Parse(game.Text("ScoreText"))));
            int coins = Player.main.Coin;
            string[] circle = { "move 540 1360", "move 180 1000", "move 600 600", "move 900 1000" };
            game.Do("down SpinnerControl 900 1000");
            for (int i = 0; i < 100 && scores.Count == 0; i++)
            {
                game.Do(circle[i % 4], "wait 0.1");
            }
            // That first payment must follow this round's score alone: at least 1000 points and
            // coins equal to score / 500 by integer division, so 1234 points would pay 2.
            Assert.True(scores[0] >= 1000);
            Assert.Equal(scores[0] / 500, Player.main.Coin - coins);
        }
    }
}
