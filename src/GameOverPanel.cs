/*
 * Shows the end-of-round screen. It reads the game mode and final score passed in when opened,
 * updates and displays that mode's high score on Player.main, fills the world-rank and
 * beaten-players texts from score bands, and saves player data. From here the player can restart
 * the same mode, through the back button or Escape, or watch a rewarded ad for coins. Restarting
 * calls StartGame on the mode's panel if it is open, then hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 游戏结束页面
/// </summary>
public class GameOverPanel : PanelLogic
{
    /// <summary>
    /// Static, so the count carries over between openings of this panel. In TimeMode every third
    /// game over (counts 3, 6, 9...) shows an interstitial.
    /// </summary>
    private static int timeModeCount = 0;

    private GameMode mode;
    private long score;
    private Text scoreText;
    private Text highScore;
    private Button watchMovieRoot;

    /// <summary>
    /// 世界排名
    /// </summary>
    private Text globleRank;
    /// <summary>
    /// 战胜玩家占比
    /// </summary>
    private Text beatPlayer;

    public GameOverPanel() : base("GameOverPanel")
    {
    }

    /// <summary>
    /// 初始化游戏面板
    /// </summary>
    /// <param name="showParams"></param>
    protected override void OnOpen(object[] showParams)
    {
        // These two texts must be found before CheckHighScore runs, because it writes to them.
        globleRank = gameObject.FindChild<Text>("GlobleRank");
        beatPlayer = gameObject.FindChild<Text>("BeatPlayer");

        SoundManager.Instance.PlaySound("game_over_b", 1);
        // showParams[0] must be a boxed GameMode and showParams[1] a boxed long; unboxing a boxed
        // int as long throws InvalidCastException.
        mode = (GameMode)showParams[0];
        score = (long)showParams[1];
        scoreText = gameObject.FindChild<Text>("Score");
        scoreText.text = score.ToString();
        highScore = gameObject.FindChild<Text>("HighScore");
        watchMovieRoot = gameObject.FindChild<Button>("WatchMovieRoot");

        // Runs before SaveData below, so a new high score is part of the save.
        CheckHighScore(score);

        BindButton("BackBtn", () =>
        {
            SoundManager.Instance.PlaySound("button_click", 1);
            GoOn();
        }, ButtonAniType.shake);

        Player.main.SaveData();

        BindText("WatchMovieCoin", string.Format(TextManager.GetString("WatchMovieCoin"), Player.main.GetADCoin()));
        // The ad button is shown only if an ad is ready at the moment the panel opens.
        watchMovieRoot.gameObject.SetActive(UnityAdsHelper.IsReady());
        BindButton(watchMovieRoot, () =>
        {
            UnityAdsHelper.Instance.ShowAd(OnAdOver);
        }, ButtonAniType.shake);
    }

    /// <summary>
    /// Ad completion callback. It hides the button so the reward cannot be claimed again from this
    /// panel, then adds the ad coin amount.
    /// </summary>
    public void OnAdOver()
    {
        watchMovieRoot.gameObject.SetActive(false);
        Player.main.Coin += Player.main.GetADCoin();
    }

    /// <summary>
    /// Each mode has its own high score field and its own score bands. The rank values are computed
    /// here from the score and random factors, not read from stored data.
    /// </summary>
    private void CheckHighScore(long score)
    {
        switch (this.mode)
        {
            case GameMode.TimeMode:
                if (score > Player.main.timeHighScore)
                {
                    Player.main.timeHighScore = score;
                }
                highScore.text = Player.main.timeHighScore.ToString();

                timeModeCount++;
                if(timeModeCount % 3 == 0)
                {
                    ADManager.ShowInterstitial();
                }

                // Scores below 8000 get fixed texts, scores from 8000 to 29999 scale with the
                // score, and 30000 and up use a fixed top band.
                if (score < 8000)
                {
                    globleRank.text = "9999999+";
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder("0.01%"));

                }else if (score < 30000)
                {
                    // Example: a score of 15000 gives 1 - 15000/30100 ≈ 0.5017, so the rank is
                    // about 5,016,600 times a random 0.9–1.1 and the percentage text reads 50.17%.
                    // The long score is divided by a float, so no integer truncation happens.
                    globleRank.text = ((9999999*(1-score/30100f))*UnityEngine.Random.Range(0.9f, 1.1f)).ToString();
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder(((1 - score / 30100f)*100).ToString("0.00"), "%"));
                }
                else
                {
                    // Random.Range(int, int) excludes its upper bound, so the base rank is 9990
                    // minus 100–1999, which is 7991 to 9890, before the 0.9–1.1 factor.
                    globleRank.text = ((9990 - UnityEngine.Random.Range(100,2000)) * UnityEngine.Random.Range(0.9f, 1.1f)).ToString();
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder("99.99%"));
                }

                break;
            case GameMode.FreeMode:
                if (score > Player.main.mainHighScore)
                {
                    Player.main.mainHighScore = score;
                }
                highScore.text = Player.main.mainHighScore.ToString();

                // FreeMode uses the same three bands with larger limits, 200000 and 1000000, and
                // 1001000 as the divisor.
                if (score < 200000)
                {
                    globleRank.text = "9999999+";
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder("0.01%"));

                }
                else if (score < 1000000)
                {
                    globleRank.text = ((9999999 * (1 - score / 1001000f)) * UnityEngine.Random.Range(0.9f, 1.1f)).ToString();
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder(((1 - score / 1001000f) * 100).ToString("0.00"), "%"));
                }
                else
                {
                    globleRank.text = ((9990 - UnityEngine.Random.Range(100, 2000)) * UnityEngine.Random.Range(0.9f, 1.1f)).ToString();
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder("99.99%"));
                }

                break;
            case GameMode.TossMode:
                // Unlike TimeMode, TossMode shows an interstitial on every game over.
                ADManager.ShowInterstitial();
                if (score > Player.main.tossHighScore)
                {
                    Player.main.tossHighScore = score;
                }
                highScore.text = Player.main.tossHighScore.ToString();

                // Same bands as TimeMode, except that the lowest band ends at 6000 instead of
                // 8000.
                if (score < 6000)
                {
                    globleRank.text = "9999999+";
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder("0.01%"));

                }
                else if (score < 30000)
                {
                    globleRank.text = ((9999999 * (1 - score / 30100f)) * UnityEngine.Random.Range(0.9f, 1.1f)).ToString();
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder(((1 - score / 30100f) * 100).ToString("0.00"), "%"));
                }
                else
                {
                    globleRank.text = ((9990 - UnityEngine.Random.Range(100, 2000)) * UnityEngine.Random.Range(0.9f, 1.1f)).ToString();
                    beatPlayer.text = string.Format(TextManager.GetString("BeatPlayer"), UtilTools.StringBuilder("99.99%"));
                }

                break;
        }
    }

    /// <summary>
    /// Restarts the same mode. If that mode's panel is open, StartGame is called on it, and this
    /// panel hides itself either way.
    /// </summary>
    private void GoOn()
    {
        switch (mode)
        {
            case GameMode.TimeMode:
                TimeModePanel timeModePanel = UIManager.GetPanelScript<TimeModePanel>();
                if (timeModePanel != null)
                {
                    timeModePanel.StartGame();
                }
                HideSelf();
                break;
            case GameMode.FreeMode:
                FreeModePanel freeModePanel = UIManager.GetPanelScript<FreeModePanel>();
                if (freeModePanel != null)
                {
                    freeModePanel.StartGame();
                }
                HideSelf();
                break;
            case GameMode.TossMode:
                TossModePanel tossModePanel = UIManager.GetPanelScript<TossModePanel>();
                if (tossModePanel != null)
                {
                    tossModePanel.StartGame();
                }
                HideSelf();
                break;
        }
    }

    protected override void OnInit() {}
    protected override void OnClose(bool pushSelf) {}

    /// <summary>
    /// Escape acts like the back button and restarts the current mode, but without the click sound.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoOn();
        }
    }
}
