/*
 * Checks single rules with a bare SpinnerControl moved by Engine pointer calls and stepped one
 * frame at a time, then game-over ranks, interstitial ads, TimerManager and the time mode's
 * ending. NewSpinner hooks the spinner's update, start and stop events into speeds, starts and
 * stops, fields that xUnit makes anew for each test. The numbers assume 60 frames a second, as
 * Run(0.5f) yielding 30 count reports shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    private readonly List<float> speeds = new List<float>();
    private int starts;
    private int stops;

    private float Speed
    {
        get { return speeds[speeds.Count - 1]; }
    }

    /// <summary>
    /// OnGameBegin runs before resistance is set, so the test's resistance is the one in force.
    /// </summary>
    private SpinnerControl NewSpinner(float resistance)
    {
        SpinnerControl spinner = new GameObject("TestSpinner").AddComponent<SpinnerControl>();
        spinner.onSprinnerUpdate.AppendCalls(args => speeds.Add((float)args[0]));
        spinner.onSprinnerStart.AppendCalls(args => starts++);
        spinner.onSprinnerStop.AppendCalls(args => stops++);
        spinner.OnGameBegin();
        spinner.resistance = resistance;
        return spinner;
    }

    // The finger moves to height y on the screen's right half (one frame); upward is counter-clockwise.
    private float Move(float y)
    {
        Engine.PointerMove(new Vector2(900, y));
        Engine.Frame();
        return Speed;
    }

    private void Swipe(SpinnerControl spinner)
    {
        Engine.PointerDown(spinner.gameObject, new Vector2(900, 1000));
        Move(1100);
    }

    [Fact]
    public void ASwipeRaisesBrakesAndIsClampedToTheTopSpeed()
    {
        using (new GameSession())
        {
            SpinnerControl spinner = NewSpinner(0);
            spinner.maxSpeed = 30;
            Engine.PointerDown(spinner.gameObject, new Vector2(900, 1000));
            // Each Move is one frame; from 1000 the finger goes +100, +100, +50, −200, +850, −940,
            // −50 and −810 pixels. The slower +50 keeps 20 rather than lowering it, −200 brakes 20
            // to 10, and the big moves clamp at ±30, the maxSpeed set above; the last argument is
            // the decimal places compared.
            Assert.Equal(5, Move(1100), 3);
            Assert.Equal(20, Move(1200), 3);
            Assert.Equal(20, Move(1250), 3);
            Assert.Equal(10, Move(1050), 3);
            Assert.Equal(30, Move(1900), 3);
            Assert.Equal(-17, Move(960), 3);
            Assert.Equal(-17, Move(910), 3);
            Assert.Equal(-30, Move(100), 3);
            Engine.PointerUp();
        }
    }

    [Fact]
    public void FrictionDoublesAboveFifteenAndStopsAtZero()
    {
        using (new GameSession())
        {
            SpinnerControl spinner = NewSpinner(0.7f);
            Engine.PointerDown(spinner.gameObject, new Vector2(900, 1000));
            // With resistance 0.7 the released spinner loses 0.7 a frame below 15: 14.6 → 13.9,
            // and twenty frames after 14.6, speeds[20] = 14.6 − 20 × 0.7 = 0.6; one more step
            // would go below zero, so every later reading is 0.
            Assert.Equal(14.6f, Move(1320), 3);
            Engine.PointerUp();
            Engine.Frame();
            Assert.Equal(13.9f, Speed, 3);
            Engine.Run(1);
            Assert.Equal(0.6f, speeds[20], 3);
            Assert.All(speeds.Skip(21), speed => Assert.Equal(0, speed));
        }
    }

    [Fact]
    public void TheSpinnerStopsByItselfAfterTwentySixStillFramesUnlessHeldOrNotAutoOver()
    {
        using (new GameSession())
        {
            SpinnerControl spinner = NewSpinner(1);
            Swipe(spinner);
            // The finger is still down after Swipe, so a full second brings the speed to 0, one
            // start event and no stop.
            Engine.Run(1);
            Assert.Equal(0, Speed);
            Assert.Equal(1, starts);
            Assert.Equal(0, stops);

            // With canInput off the held finger no longer counts: 25 still frames give no stop,
            // the 26th gives one, and a further second gives no second one.
            spinner.canInput = false;
            Engine.Run(25 / 60f);
            Assert.Equal(0, stops);
            Engine.Frame();
            Assert.Equal(1, stops);
            Engine.Run(1);
            Assert.Equal(1, stops);

            Engine.PointerUp();
            // Under autoOver = false two seconds at 0 bring no stop; once it is on, 26 more frames
            // are needed, so frames spent while it was off are not counted.
            spinner.OnGameBegin();
            spinner.autoOver = false;
            Swipe(spinner);
            Engine.PointerUp();
            Engine.Run(2);
            Assert.Equal(2, starts);
            Assert.Equal(1, stops);
            spinner.autoOver = true;
            Engine.Run(26 / 60f);
            Assert.Equal(2, stops);
        }
    }

    [Fact]
    public void AForcedStopBlocksTheStartUntilANewRound()
    {
        using (new GameSession())
        {
            SpinnerControl spinner = NewSpinner(0);
            Swipe(spinner);
            // ForceStopGame zeroes the speed and releases the finger by the next frame; a new
            // swipe still reaches 5 and, with resistance 0, keeps it, yet raises no start until
            // OnGameBegin.
            spinner.ForceStopGame();
            Engine.Frame();
            Assert.Equal(0, Speed);
            Assert.False(spinner.isMouseDown);
            Swipe(spinner);
            Engine.Run(1);
            Assert.Equal(5, Speed);
            Assert.Equal(0, starts);

            spinner.OnGameBegin();
            Swipe(spinner);
            Engine.Frame();
            Assert.Equal(1, starts);
            Engine.PointerUp();
        }
    }

    // Opens a game over screen and closes it again; gives its world rank and beaten-players texts.
    private static string[] GameOver(GameMode mode, long score)
    {
        GameOverPanel panel = UIManager.CreatePanel<GameOverPanel>(true, mode, score);
        string[] texts = { panel.gameObject.FindChild<Text>("GlobleRank").text, panel.gameObject.FindChild<Text>("BeatPlayer").text };
        UIManager.HidePanel(panel);
        Engine.Frame();
        return texts;
    }

    // low < 0: the lowest tier, ranked "9999999+".
    private static void AssertRank(GameMode mode, long score, string beaten, double low, double high)
    {
        string[] texts = GameOver(mode, score);
        Assert.Equal("You beat " + beaten + " of players", texts[1]);
        if (low < 0)
        {
            Assert.Equal("9999999+", texts[0]);
        }
        else
        {
            Assert.InRange(double.Parse(texts[0]), low, high);
        }
    }

    [Fact]
    public void GameOverRanksFollowEachModesTiers()
    {
        using (new GameSession())
        {
            // Each mode is tested on both sides of its lowest tier's edge, 7999/8000,
            // 199999/200000 and 5999/6000: one point under gives 0.01% and rank 9999999+, and a
            // top score gives 99.99% with a rank between 7191 and 10880.
            AssertRank(GameMode.TimeMode, 7999, "0.01%", -1, 0);
            AssertRank(GameMode.TimeMode, 8000, "73.42%", 6607000, 8077000);
            AssertRank(GameMode.TimeMode, 29999, "0.34%", 30190, 36920);
            AssertRank(GameMode.TimeMode, 30000, "99.99%", 7191, 10880);
            AssertRank(GameMode.FreeMode, 199999, "0.01%", -1, 0);
            AssertRank(GameMode.FreeMode, 200000, "80.02%", 7201000, 8803000);
            AssertRank(GameMode.FreeMode, 1000000, "99.99%", 7191, 10880);
            AssertRank(GameMode.TossMode, 5999, "0.01%", -1, 0);
            AssertRank(GameMode.TossMode, 6000, "80.07%", 7205000, 8808000);
            AssertRank(GameMode.TossMode, 30000, "99.99%", 7191, 10880);
        }
    }

    private static bool ShowsInterstitial(GameMode mode)
    {
        // Counts the log's "Interstitial ad shown" lines before and after one game over at score
        // 100.
        int before = Engine.Log.Count(line => line == "Interstitial ad shown");
        GameOver(mode, 100);
        return Engine.Log.Count(line => line == "Interstitial ad shown") > before;
    }

    [Fact]
    public void InterstitialsShowOnEveryThirdTimeModeAndEveryTossModeGameOver()
    {
        using (new GameSession())
        {
            // Exactly one of the first three time-mode game overs shows an ad and the next three
            // repeat that pattern, one in three wherever the count stood; both toss game overs
            // show one, and no free one does.
            bool[] time = Enumerable.Range(0, 6).Select(i => ShowsInterstitial(GameMode.TimeMode)).ToArray();
            Assert.Single(time.Take(3), shown => shown);
            Assert.Equal(time.Take(3), time.Skip(3));
            Assert.True(ShowsInterstitial(GameMode.TossMode) && ShowsInterstitial(GameMode.TossMode));
            Assert.False(ShowsInterstitial(GameMode.FreeMode) || ShowsInterstitial(GameMode.FreeMode) || ShowsInterstitial(GameMode.FreeMode));
        }
    }

    [Fact]
    public void PausedTimersWaitForGoOnAndCountTimersReportTheTimeLeft()
    {
        using (new GameSession())
        {
            int delays = 0;
            int repeats = 0;
            List<float> left = new List<float>();
            TimerManager.AddDelayTimer("TestDelay", 0.5f, args => delays++);
            TimerManager.AddTimerRepeat("TestRepeat", 0.25f, args => repeats++);
            TimerManager.AddTimerCount("TestCount", 0.5f, (seconds, args) => left.Add(seconds));
            TimerManager.Pause();
            Engine.Run(1);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { delays, repeats, left.Count });

            TimerManager.GoOn();
            Engine.Run(0.5f);
            // Half a second after GoOn is 30 frames: the 0.5 s delay fires once, the 0.25 s repeat
            // twice, and the count reports every frame; another half second adds only two repeats.
            Assert.Equal(new[] { 1, 2, 30 }, new[] { delays, repeats, left.Count });
            // The count reports 0.5 − (i + 1) / 60 at index i, so left[28] = 0.5 − 29/60 = 1/60
            // and left[29], the thirtieth frame, is 0.
            Assert.Equal(0.5f - 1 / 60f, left[0], 4);
            Assert.Equal(1 / 60f, left[28], 4);
            Assert.Equal(0, left[29]);
            Engine.Run(0.5f);
            Assert.Equal(new[] { 1, 4, 30 }, new[] { delays, repeats, left.Count });
            TimerManager.Destroy("TestRepeat");
        }
    }

    [Fact]
    public void ATimerUnderAUsedNameReplacesItAndTimersRunOnUnscaledTime()
    {
        using (new GameSession())
        {
            List<string> fired = new List<string>();
            TimerManager.AddDelayTimer("TestTimer", 0.2f, args => fired.Add("first"));
            TimerManager.AddDelayTimer("TestTimer", 0.4f, args => fired.Add("second"));
            Time.timeScale = 0;
            // The second AddDelayTimer replaced the first, so nothing fires at 0.2 s, and with
            // timeScale 0 the 0.4 s timer still fires between 0.3 and 0.5 seconds, counting
            // unscaled time.
            Engine.Run(0.3f);
            Assert.Empty(fired);
            Engine.Run(0.2f);
            Assert.Equal(new[] { "second" }, fired);
        }
    }

    [Fact]
    public void AfterTheTimeModeCountdownTheSpinnerCoastsAndTheRoundEndsTwoSecondsAfterItStops()
    {
        using (GameSession game = new GameSession())
        {
            // Sixteen seconds after the first spin about four seconds of the count are left; the
            // second spin keeps the spinner going, and the loop allows up to 300 frames, five
            // seconds, for autoOver to turn on.
            game.ToMenu().Do("click TimeModeBtn").Spin().Do("wait 16").Spin();
            SpinnerControl spinner = game.Find<SpinnerControl>("SpinnerControl");
            for (int frame = 0; frame < 300 && !spinner.autoOver; frame++)
            {
                Engine.Frame();
            }
            Assert.Equal("0", game.Text("LeftTime"));
            Assert.True(spinner.autoOver);
            Assert.False(spinner.canInput);
            Assert.Equal(0.2f, spinner.resistance);

            spinner.onSprinnerUpdate.AppendCalls(args => speeds.Add((float)args[0]));
            spinner.onSprinnerStop.AppendCalls(args => stops++);
            // With input off this Spin adds no speed: readings fall by 0.2 a frame, and
            // Skip(1).Zip pairs each with the one before, which it must be below unless it is 0.
            game.Spin();
            Assert.True(speeds[0] > 1);
            Assert.Equal(0.2f, speeds[0] - speeds[1], 3);
            Assert.All(speeds.Skip(1).Zip(speeds), pair => Assert.True(pair.First < pair.Second || pair.First == 0));
            for (int frame = 0; frame < 600 && stops == 0; frame++)
            {
                Engine.Frame();
            }
            Assert.Equal(1, stops);
            // The game over opens between 1.9 and 2.1 seconds after the stop event.
            game.Do("wait 1.9");
            Assert.DoesNotContain("GameOverPanel", game.Panels);
            game.Do("wait 0.2");
            Assert.Equal("GameOverPanel", game.Top);
        }
    }
}
