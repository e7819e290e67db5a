/*
 * Runs the in-game screens for two spinner modes and a pause overlay that shows a newly unlocked
 * spinner. Each mode panel finds its widgets in OnInit, subscribes to Player.main and spinner
 * events, and removes the same handlers in OnClose so a closed panel gets no more callbacks.
 * Spinner score events set the score, and only the gain since the last event is added to
 * Player.main.Exp. A repeating five-second timer turns score growth into coins. A coin rise plays
 * pooled coin sprites that fly to the coin label, and the first coin to arrive starts a count-up
 * of the label. The unlock overlay freezes Time.timeScale and TimerManager until the player closes
 * it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

//挑战时间的UIPanel
public class TimeModePanel : PanelLogic
{
    Text coinText;
    Text speedText;
    Text scoreText;
    Slider scoreSlider;
    SpinnerControl spinnerControl;
    GameObject guideAni;
    GameObject coinPrefab;
    GameObject coinTarget;
    Button quickOver;
    GameObject coinFactory;
    Button backBtn;
    Image slowMain;
    Image fastMain;
    Text leftTime;
    Text levelText;
    Color tempColor;

    /// <summary>
    /// Coin multiplier from the equipped spinner, applied in CheckCoin.
    /// </summary>
    float coinRate;

    Text highScoreScoreText;

    GameObject bg;//健身房背景

    SystemPanel systemPanel;

    public TimeModePanel() : base("TimeModePanel")
    {

    }

    long coinCount;
    /// <summary>
    /// Score at the last coin payout; CheckCoin pays only for the score gained since then.
    /// </summary>
    long coinLastScore;
    long tempCoin;
    long score;
    /// <summary>
    /// Score already added to Player.main.Exp, so each update adds only the difference.
    /// </summary>
    long lastScore;
    float speed;
    protected override void OnInit()
    {
        // Cleared so the first coin that lands starts a count-up of the coin label.
        startTweencoin = false;

        BindButton("CoinAdd", () =>
        {
            //打开充值页面
            UIManager.CreatePanel<RechargePanel>(true);
        }, UIBase.ButtonAniType.shake, false, false, 118);

        backBtn = gameObject.FindChild<Button>("BackBtn");
        quickOver = gameObject.FindChild<Button>("QuickOver");
        coinPrefab = gameObject.FindChild("CoinPrefab");
        coinFactory = gameObject.FindChild("CoinFactory");
        coinTarget = gameObject.FindChild("CoinTarget");
        slowMain = gameObject.FindChild<Image>("SlowMain");
        fastMain = gameObject.FindChild<Image>("FastMain");
        leftTime = gameObject.FindChild<Text>("LeftTime");
        spinnerControl = gameObject.FindChild<SpinnerControl>("SpinnerControl");
        levelText = gameObject.FindChild<Text>("LevelText");
        guideAni = gameObject.FindChild("Ani");


        coinText = gameObject.FindChild<Text>("CoinText");
        speedText = gameObject.FindChild<Text>("SpeedText");
        scoreText = gameObject.FindChild<Text>("ScoreText");
        scoreSlider = gameObject.FindChild<Slider>("ScoreSlider");

        highScoreScoreText = gameObject.FindChild<Text>("HighScoreScoreText");

        // Shared white colour whose alpha alone is changed to crossfade the slow and fast spinner
        // images.
        tempColor = new Color(1, 1, 1, 1);
        // The pool must exist before PlayCoinGetAni pops coins from it.
        PoolManagerUtils.CreatePrefabPool(PoolManagerUtils.PoolKey.CoinPrefab, coinPrefab);


        BindButton(backBtn, () =>
        {
            HideSelf();
            UIManager.CreatePanel<MainGamePanel>(true);
        }, UIBase.ButtonAniType.shake, true, 0, 118);


        BindButton(quickOver, () =>
         {

             ADManager.ShowInterstitial();
             ForceOver();
         }, UIBase.ButtonAniType.shake, true,0, 118);

        // InitDatas subscribes to events and reads the player's values before StartGame resets the
        // round.
        InitDatas();
        StartGame();

        // The SystemPanel is created after StartGame has run, so StartGame's null check on
        // systemPanel skips this first time. The next call stores the panel in systemPanel, which
        // OnGameStart uses.
        UIManager.CreatePanel<SystemPanel>(true, GameMode.TimeMode);

        //时间模式有静音和震动开关
        UIManager.CallPanelFunc<SystemPanel>(OnSystemPanelOpen);


        OnBgChanged(null);

        // Set again after StartGame so the spinner does not end the round on its own until the
        // countdown runs out.
        spinnerControl.autoOver = false;
    }

    /// <summary>
    /// Destroys any current background, then loads the player's background asynchronously. The
    /// loaded object is parented to this panel with zero offsets and made the first sibling, so it
    /// draws behind the other UI.
    /// </summary>
    void OnBgChanged(object[] args)
    {
        //切换健身房背景
        if (bg != null)
        {
            GameObject.Destroy(bg);
        }
        ResourceManager.LoadGameObject("BGs/" + Player.main.BG, args2 =>
        {
            bg = args2;
            bg.transform.AttachTo(transform);
            var rect = (RectTransform)bg.transform;
            rect.anchoredPosition3D = new Vector3(0, 0, 0);
            rect.sizeDelta = new Vector2(0, 0);
            bg.transform.SetAsFirstSibling();
        });
    }


    /// <summary>
    /// Removes every handler added in InitDatas and destroys the three named timers, so no
    /// countdown, payout or delayed game-over fires after the panel closes.
    /// </summary>
    protected override void OnClose(bool pushSelf)
    {
       
        Player.main.onCoinChange.RemoveCalls(OnCoinChanged);
        Player.main.onSpinSpriteChange.RemoveCalls(OnSpinSpriteChange);
        Player.main.bgChandeDelegate.RemoveCalls(OnBgChanged);

        spinnerControl.onSprinnerUpdate.RemoveCalls(OnSpinnerUpdate);
        spinnerControl.onScoreChange.RemoveCalls(OnScoreUpdate);
        spinnerControl.onSprinnerStart.RemoveCalls(OnGameStart);
        spinnerControl.onSprinnerStop.RemoveCalls(ForceOver);

        TimerManager.Destroy("GameCount");
        TimerManager.Destroy("GameCoin");
        TimerManager.Destroy("delayerOver");
    }


    void InitDatas()
    {
        levelText.text = Player.main.Level.ToString(); 

        scoreSlider.value = (float)Player.main.Exp / Player.main.maxExp;
        coinText.text = Player.main.Coin.ToString();

        // Set before the OnCoinChanged call below, so that call has coin == lastCoin and only
        // writes the text instead of playing the coin animation.
        lastCoin = Player.main.Coin;
        Player.main.onCoinChange.AppendCalls(OnCoinChanged);
        Player.main.bgChandeDelegate.AppendCalls(OnBgChanged);

        OnSpinSpriteChange(null);
        OnCoinChanged(new object[] { Player.main.Coin });
        Player.main.onSpinSpriteChange.AppendCalls(OnSpinSpriteChange);
        spinnerControl.onSprinnerUpdate.AppendCalls(OnSpinnerUpdate);
        spinnerControl.onScoreChange.AppendCalls(OnScoreUpdate);
        spinnerControl.onSprinnerStart.AppendCalls(OnGameStart);
        spinnerControl.onSprinnerStop.AppendCalls(ForceOver);

        SetCloth();
    }

    void OnSystemPanelOpen(PanelLogic pView, params object[] args)
    {
        systemPanel = (SystemPanel)pView;
    }

    /// <summary>
    /// Fires when the spinner starts. It re-reads the max speed, hides the guide and starts a
    /// 20-second countdown shown to one decimal (12.34 shows "12.3"). At zero it blocks input, sets
    /// resistance to 0.2 and lets the spinner end the round by itself.
    /// </summary>
    void OnGameStart(object[] args)
    {
        spinnerControl.maxSpeed = Player.main.GetSpeed();
        guideAni.SetActive(false);
        TimerManager.AddTimerCount("GameCount", 20, (float count, object[] args2) =>
        {
            if (count > 0)
            {
                leftTime.text = (count.ToString("0.0"));
            }
            else
            {
                leftTime.text = "0";
                spinnerControl.canInput = false;
                spinnerControl.autoOver = true;
                spinnerControl.resistance = 0.2f;
            }

        });

        // Pays coins every 5 seconds while the round runs; ForceOver and OnClose destroy this
        // timer.
        TimerManager.AddTimerRepeat("GameCoin", 5, (args2) =>
         {
             CheckCoin();
         });

        systemPanel.SetSystemPanelState(false);
    }

    /// <summary>
    /// Converts score gained since the last payout into coins by integer division by 500, with at
    /// least 1. Example: score 1800 and coinLastScore 700 give 1100 / 500 = 2; a coinRate of 1.5
    /// gives 3 coins. A gain under 500 still counts as 1, but 1 × 0.5 truncates to 0.
    /// </summary>
    void CheckCoin()
    {
        tempCoin = score - coinLastScore;
        coinLastScore = score;

        tempCoin /= 500;

        if (tempCoin <= 0)
        {
            tempCoin = 1;
        }

        Player.main.Coin += (int)(tempCoin * coinRate);
    }


    //这种情况可能是玩家中途退出，不GameOver应该给他显示当前则分数
    //1，时间结束没停下势力结束的
    //2，停下势力结束
    //3，外部强制结束
    void ForceOver(object[] args = null)
    {
        // Cleared so the Exp baseline starts from zero again.
        lastScore = 0;
        TimerManager.Destroy("GameCount");
        TimerManager.Destroy("GameCoin");
        leftTime.text = "0";

        spinnerControl.ForceStopGame();
        if (args != null)
            TimerManager.AddDelayTimer("delayerOver", 2, args1 =>
            {
                UIManager.CreatePanel<GameOverPanel>(true, GameMode.TimeMode, score);
                quickOver.gameObject.SetActive(false);
            });
        else
        {
            TimerManager.Destroy("delayerOver");
            UIManager.CreatePanel<GameOverPanel>(true, GameMode.TimeMode, score);
            quickOver.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// args[0] must be a boxed float, since the cast unboxes it. Example: 2600f gives a score of
    /// 520; if lastScore was 400, Exp gains 120.
    /// </summary>
    void OnScoreUpdate(object[] args)
    {
        // 根据args数组中的第一个参数（索引为0）转换成long类型后赋值给score
        score = (long)((float)args[0] / 5);
        // 将score（整数类型）转换为字符串格式，并赋值给scoreText游戏对象的文本属性
        scoreText.text = (score).ToString();

        // 更新全局单例Player的经验值（Exp），增加本次游戏获得的分数
        Player.main.Exp += (score - lastScore);

        // 记录当前分数，用于下一次比较或计算增量
        lastScore = score;

        // 根据当前经验值（Exp）与最大经验值（maxExp）的比例计算进度条的值，范围通常是0到1
        scoreSlider.value = (float)Player.main.Exp / Player.main.maxExp;

        // 获取并显示最新的等级数值
        levelText.text = (Player.main.Level).ToString();
    }


    /// <summary>
    /// args[0] must be a boxed float speed, which may be negative, so its absolute value is used.
    /// </summary>
    void OnSpinnerUpdate(object[] args)
    {
        speed = Mathf.Abs((float)args[0]);
        // While input is allowed, quick-over shows only when the spinner is nearly stopped, the
        // game has started and no press is held. After time runs out, a near stop alone is enough.
        if (spinnerControl.canInput)
        {
            quickOver.gameObject.SetActive(speed < 1 && spinnerControl.isGameStart && !spinnerControl.isMouseDown);
        }
        else
        {
            quickOver.gameObject.SetActive(speed < 1);
        }

        // Shown speed is seven times the absolute speed, truncated: 10.5 shows 73.
        this.speedText.text = ((int)(Mathf.Abs(speed) * 7)).ToString();

        // Below 20 only the slow image shows, from 60 up only the fast one, and in between both
        // crossfade.
        if (speed < 20)
        {
            tempColor.a = 1;
            slowMain.color = tempColor;
            slowMain.gameObject.SetActive(true);
            fastMain.gameObject.SetActive(false);
        }
        else if (speed >= 60)
        {
            tempColor.a = 1;
            fastMain.color = tempColor;

            fastMain.gameObject.SetActive(true);
            slowMain.gameObject.SetActive(false);
        }
        else
        {
            // Linear blend between 20 and 60: at speed 30 the fast image gets alpha 0.25 and the
            // slow one 0.75; at 40 both get 0.5.
            tempColor.a = (speed - 20) / (60 - 20);
            fastMain.color = tempColor;

            tempColor.a = 1 - tempColor.a;
            slowMain.color = tempColor;

            fastMain.gameObject.SetActive(true);
            slowMain.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Loads the "b" sprite variant into the fast image and the "a" variant into the slow one, and
    /// reloads coin rate and max speed from the equipped spinner.
    /// </summary>
    public void SetCloth()
    {
        BindImage(fastMain, "Spinners/" + Player.main.SpinSprite + "b");
        BindImage(slowMain, "Spinners/" + Player.main.SpinSprite + "a");

        coinRate = Player.main.GetCoinRate();
        spinnerControl.maxSpeed = Player.main.GetSpeed();

        // Skipped once input is blocked, so a sprite change after time runs out does not overwrite
        // the 0.2 resistance set in OnGameStart.
        if (spinnerControl.canInput)
        {
            spinnerControl.resistance = Player.main.GetResistance();
        }
    }

    /// <summary>
    /// Resets the round's display and score baselines and arms the spinner. This covers the
    /// quick-over button, the 20-second countdown and the guide animation.
    /// </summary>
    public void StartGame()
    {
        scoreText.text = "0";
        highScoreScoreText.text = Player.main.timeHighScore.ToString();
        guideAni.SetActive(true);
        quickOver.gameObject.SetActive(false);
        spinnerControl.OnGameBegin();

        leftTime.text = "20";
        lastScore = 0;
        coinLastScore = 0;
        spinnerControl.resistance = Player.main.GetResistance();

        if (systemPanel != null)
        {
            systemPanel.SetSystemPanelState(true);
        }

        spinnerControl.autoOver = false;

    }

    void OnSpinSpriteChange(object[] args)
    {
        SetCloth();
    }

    /// <summary>
    /// Coin value the label last settled on; 0 means no value has been shown yet.
    /// </summary>
    int lastCoin = 0;
    void OnCoinChanged(object[] args)
    {

        // args[0] must be a boxed int.
        int coin = (int)args[0];

        // A drop, no change or the first value is shown at once. A rise plays the coin animation
        // instead, and the count-up later moves the label from lastCoin to the new total.
        if (coin <= lastCoin || lastCoin == 0)
        {
            coinText.text = coin.ToString();
            lastCoin = coin;
        }
        else
        {
            PlayCoinGetAni(CoinNum.less);
        }


    }




    /// <summary>
    /// Spawns (int)level pooled coins under coinFactory. Each coin first moves to a random local
    /// offset within ±200 by ±100 over 0.2–0.4 s using curve1. It then moves to coinTarget's world
    /// position over 0.5 s using curve2, and there it is returned to the pool and plays the coin
    /// sound.
    /// </summary>
    public void PlayCoinGetAni(CoinNum level)
    {
        for (int i = 0; i < (int)level; i++)
        {
            GameObject coinObj = PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.CoinPrefab);
            coinObj.gameObject.SetActive(true);
            coinObj.transform.AttachTo(coinFactory.transform);
            Vector3 endV = new Vector3(UnityEngine.Random.Range(-200f, 200f),
                UnityEngine.Random.Range(-100f, 100f));
            MyCurve curve = coinObj.GetComponent<MyCurve>();

            coinObj.GetComponent<RectTransform>().DOLocalMove(endV, UnityEngine.Random.Range(0.2f, 0.4f)).SetEase(curve.curve1).OnComplete(() =>
            {
                coinObj.transform.DOMove(coinTarget.transform.position, 0.5f).SetEase(curve.curve2).OnComplete(() =>
                {
                    // Only one count-up runs at a time; coins that land during it are absorbed
                    // because it counts to the live Player.main.Coin.
                    if(!startTweencoin)
                    {
                        TweenCoinText();
                    }
                  
                    PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.CoinPrefab, coinObj);
                    SoundManager.Instance.PlaySound("coin");
                });
            });
        }
    }

    /// <summary>
    /// True while a coin-label count-up tween runs.
    /// </summary>
    bool startTweencoin = false;
    /// <summary>
    /// Tweens a local int from lastCoin to the current Player.main.Coin over 0.3 s with an InCubic
    /// ease, writing it to the label on each update. Example: 100 to 130 counts up through the
    /// values in between. On completion it stores the target and clears the flag.
    /// </summary>
    public void TweenCoinText()
    {
        startTweencoin = true;
        var shownCoin = lastCoin;
       DOTween.To(() => shownCoin, x =>
        {
            shownCoin = x;
        }, Player.main.Coin, 0.3f).SetEase(Ease.InCubic).OnUpdate((() =>
         {
             this.coinText.text = shownCoin.ToString();
         })).OnComplete(() =>
         {
             lastCoin = Player.main.Coin;
             startTweencoin = false;
         });
    }
    

}


//挑战时间的UIPanel
public class TossModePanel : PanelLogic
{
    Text coinText;

    Text scoreText;
    Slider scoreSlider;
    int endCount;

    GameObject coinPrefab;

    GameObject coinTarget;

    GameObject coinFactory;
    Button backBtn;

    Image slowMain;
    Image fastMain;

    /// <summary>
    /// Source of the score, start and game-over events in this mode.
    /// </summary>
    SpinnerControlRotateSelf spinnerControlRotateSelf;

    Text levelText;
    float coinRate;

    Color tempColor;

    Text highScoreScoreText;

    GameObject bg;//健身房背景

    SystemPanel systemPanel;

    public TossModePanel() : base("TossModePanel")
    {

    }

    long lastScore;
    long coinCount;
    long coinLastScore;
    long tempCoin;
    long score = 0;
    float speed = 0;
    /// <summary>
    /// Subscribes to events before StartGame calls Ready, then creates the SystemPanel and captures
    /// it through CallPanelFunc.
    /// </summary>
    protected override void OnInit()
    {
        BindButton("CoinAdd", () =>
        {
            //打开充值页面
            UIManager.CreatePanel<RechargePanel>(true);
        }, UIBase.ButtonAniType.shake, false, false, 118);

        startTweencoin = false;
        tempColor = new Color(1, 1, 1, 1);

        backBtn = gameObject.FindChild<Button>("BackBtn");
        levelText = gameObject.FindChild<Text>("LevelText");
        coinPrefab = gameObject.FindChild("CoinPrefab");
        coinFactory = gameObject.FindChild("CoinFactory");
        coinTarget = gameObject.FindChild("CoinTarget");

        slowMain = gameObject.FindChild<Image>("SlowMain");
        fastMain = gameObject.FindChild<Image>("FastMain");
        highScoreScoreText = gameObject.FindChild<Text>("HighScoreScoreText");

        spinnerControlRotateSelf = gameObject.FindChild<SpinnerControlRotateSelf>("Main");

        PoolManagerUtils.CreatePrefabPool(PoolManagerUtils.PoolKey.CoinPrefab, coinPrefab);

        BindButton(backBtn, () =>
        {

            SoundManager.Instance.PlaySound("button_click");
            HideSelf();
            UIManager.CreatePanel<MainGamePanel>(true);
        }, UIBase.ButtonAniType.shake, true,0, 118);

        coinText = gameObject.FindChild<Text>("CoinText");
        scoreText = gameObject.FindChild<Text>("ScoreText");

        scoreSlider = gameObject.FindChild<Slider>("ScoreSlider");

        InitDatas();

        OnSpinSpriteChange(null);
        Player.main.onSpinSpriteChange.AppendCalls(OnSpinSpriteChange);

        SetCloth();


        spinnerControlRotateSelf.onScoreChange.AppendCalls(OnScoreUpdate);
        spinnerControlRotateSelf.onGameOver.AppendCalls(ForceOver);
        spinnerControlRotateSelf.onGameStart.AppendCalls(OnGameStart);

        StartGame();

        UIManager.CreatePanel<SystemPanel>(true, GameMode.TossMode);
        UIManager.CallPanelFunc<SystemPanel>(OnSystemPanelOpen);


        OnBgChanged(null);

    }

    void OnBgChanged(object[] args)
    {
        //切换健身房背景
        if (bg != null)
        {
            GameObject.Destroy(bg);
        }
        ResourceManager.LoadGameObject("BGs/" + Player.main.BG, args2 =>
        {
            bg = args2;
            bg.transform.AttachTo(transform);
            var rect = (RectTransform)bg.transform;
            rect.anchoredPosition3D = new Vector3(0, 0, 0);
            rect.sizeDelta = new Vector2(0, 0);
            bg.transform.SetAsFirstSibling();
        });
    }

    void OnSystemPanelOpen(PanelLogic pView, params object[] args)
    {
        systemPanel = (SystemPanel)pView;
    }

    public void StartGame()
    {

        // Resets score and baselines and readies the spinner. On the first call from OnInit,
        // systemPanel is still null.
        highScoreScoreText.text = Player.main.tossHighScore.ToString();
        score = 0;
        scoreText.text = "0";
        spinnerControlRotateSelf.Ready();
        this.lastScore = 0;
        coinLastScore = 0;

        if (systemPanel != null)
        {
            systemPanel.SetSystemPanelState(true);
        }
    }
    /// <summary>
    /// This mode has no countdown; it only starts the 5-second coin payout.
    /// </summary>
    void OnGameStart(object[] args)
    {
        TimerManager.AddTimerRepeat("GameCoin", 5f, (args2) =>
        {
            CheckCoin();
        });

        if (systemPanel != null)
        {
            systemPanel.SetSystemPanelState(false);
        }
    }

    /// <summary>
    /// Same payout rule as the timed mode: each 500 points of gain since the last payout is one
    /// unit, with at least one unit, times coinRate, truncated.
    /// </summary>
    void CheckCoin()
    {
        tempCoin = score - coinLastScore;
        coinLastScore = score;
        tempCoin /= 500;

        if (tempCoin <= 0)
        {
            tempCoin = 1;
        }

        Player.main.Coin += (int)(tempCoin * coinRate);
    }


    /// <summary>
    /// Ends at once with no delay, stopping coin payouts before opening the game-over panel.
    /// </summary>
    void ForceOver(object[] args)
    {
        TimerManager.Destroy("GameCoin");
        UIManager.CreatePanel<GameOverPanel>(true, GameMode.TossMode, score);
    }

    void OnScoreUpdate(object[] args)
    {
        // args[0] must be a boxed long; integer division truncates, so 2599 gives 519.
        score = (long)args[0] / 5;
        scoreText.text = (score).ToString();

        //分数和经验挂钩，累积经验升级
        Player.main.Exp += (score - lastScore);

        lastScore = score;

        //分数转换成经验
        scoreSlider.value = (float)Player.main.Exp / Player.main.maxExp;
        levelText.text = (Player.main.Level).ToString();
    }

    /// <summary>
    /// Here the spinner's speed comes straight from the player, so the slow and fast crossfade is
    /// set once per sprite change rather than per frame. The thresholds match the timed mode: a
    /// speed of 50 gives the fast image alpha 0.75 and the slow one 0.25.
    /// </summary>
    public void SetCloth()
    {
        BindImage(fastMain, "Spinners/" + Player.main.SpinSprite + "b");
        BindImage(slowMain, "Spinners/" + Player.main.SpinSprite + "a");

        coinRate = Player.main.GetCoinRate();
        spinnerControlRotateSelf.speed = Player.main.GetSpeed();

        if (spinnerControlRotateSelf.speed < 20)
        {
            tempColor.a = 1;
            slowMain.color = tempColor;
            slowMain.gameObject.SetActive(true);
            fastMain.gameObject.SetActive(false);
        }
        else if (spinnerControlRotateSelf.speed >= 60)
        {
            tempColor.a = 1;
            fastMain.color = tempColor;

            fastMain.gameObject.SetActive(true);
            slowMain.gameObject.SetActive(false);
        }
        else
        {
            tempColor.a = (spinnerControlRotateSelf.speed - 20) / (60 - 20);
            fastMain.color = tempColor;

            tempColor.a = 1 - tempColor.a;
            slowMain.color = tempColor;

            fastMain.gameObject.SetActive(true);
            slowMain.gameObject.SetActive(true);
        }
    }

    void OnSpinSpriteChange(object[] args)
    {
        SetCloth();
    }


    /// <summary>
    /// Stops the payout timer and removes every handler added in OnInit and InitDatas.
    /// </summary>
    protected override void OnClose(bool pushSelf)
    {
      
     
        TimerManager.Destroy("GameCoin");
        Player.main.onCoinChange.RemoveCalls(OnCoinChanged);
        Player.main.onSpinSpriteChange.RemoveCalls(OnSpinSpriteChange);
        spinnerControlRotateSelf.onScoreChange.RemoveCalls(OnScoreUpdate);
        spinnerControlRotateSelf.onGameOver.RemoveCalls(ForceOver);
        spinnerControlRotateSelf.onGameStart.RemoveCalls(OnGameStart);
        Player.main.bgChandeDelegate.RemoveCalls(OnBgChanged);


    }

    void InitDatas()
    {
        //设置各个显示
        levelText.text = Player.main.Level.ToString();

        scoreSlider.value = (float)Player.main.Exp / Player.main.maxExp;
        coinText.text = Player.main.Coin.ToString();
        // Set before subscribing so the first coin change can be compared against the shown total.
        lastCoin = Player.main.Coin;
        Player.main.onCoinChange.AppendCalls(OnCoinChanged);
        Player.main.bgChandeDelegate.AppendCalls(OnBgChanged);

    }
    int lastCoin = 0;
    void OnCoinChanged(object[] args)
    {
        int coin = (int)args[0];
        // Same rule as the timed mode: a drop, no change or the first value updates the label
        // directly, and a rise plays the coin animation.
        if (coin <= lastCoin || lastCoin == 0)
        {
            coinText.text = coin.ToString();

            lastCoin = coin;
        }
        else
        {
            PlayCoinGetAni(CoinNum.less);
        }


    }
    void Update()
    {
    }

    void OnGameOver()
    {
    }


    /// <summary>
    /// Same two-stage pooled coin flight as the timed mode, ending in a return to the pool, the
    /// coin sound and at most one running count-up.
    /// </summary>
    public void PlayCoinGetAni(CoinNum level)
    {

        for (var i = 0; i < (int)level; i++)
        {
            GameObject coinObj = PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.CoinPrefab);
            coinObj.gameObject.SetActive(true);
            coinObj.transform.AttachTo(coinFactory.transform);
            Vector3 endV = new Vector3(UnityEngine.Random.Range(-200f, 200f),
                UnityEngine.Random.Range(-100f, 100f));
            MyCurve curve = coinObj.GetComponent<MyCurve>();

            coinObj.GetComponent<RectTransform>().DOLocalMove(endV, UnityEngine.Random.Range(0.2f, 0.4f)).SetEase(curve.curve1).OnComplete(() =>
            {
                coinObj.transform.DOMove(coinTarget.transform.position, 0.5f).SetEase(curve.curve2).OnComplete(() =>
                {
                    if (!startTweencoin)
                    {
                        TweenCoinText();
                    }
                    PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.CoinPrefab, coinObj);
                    SoundManager.Instance.PlaySound("coin");
                });
            });
        }
    }
    bool startTweencoin = false;
    /// <summary>
    /// Counts the label from lastCoin up to the live coin total over 0.3 s, then records the total
    /// and allows the next count-up.
    /// </summary>
    public void TweenCoinText()
    {
        startTweencoin = true;
        var shownCoin = lastCoin;
       DOTween.To(() => shownCoin, x =>
        {
            shownCoin = x;
        }, Player.main.Coin, 0.3f).SetEase(Ease.InCubic).OnUpdate((() =>
        {
            this.coinText.text = shownCoin.ToString();
        })).OnComplete(() =>
        {
            lastCoin = Player.main.Coin;
            startTweencoin = false;
        });
    }

}

/// <summary>
/// Pause overlay that shows a spinner by index and lets the player continue or equip it.
/// </summary>
public class UnLockNewSpinnerPanel : PanelLogic
{

    public UnLockNewSpinnerPanel() : base("UnLockNewSpinnerPanel")
    {

    }
    int spinnerIndex;
    /// <summary>
    /// showParams[0] must be a boxed int index, formatted to two digits, so 7 loads "spinner07a".
    /// The image stays hidden until the sprite has loaded.
    /// </summary>
    protected override void OnOpen(object[] showParams)
    {
        spinnerIndex = (int)showParams[0];
        SetPauseState(true);
        BindImage(image, "Spinners/" + "spinner" + spinnerIndex.ToString("00") + "a", () =>
         {
             image.gameObject.SetActive(true);
         });
    }
    Image image;
    protected override void OnInit()
    {
        image = gameObject.FindChild<Image>("SpinnerImage");
        // Hidden so nothing shows before the sprite requested in OnOpen finishes loading.
        image.gameObject.SetActive(false);
        BindButton("GoOn", () =>
        {
            SetPauseState(false);
        },UIBase.ButtonAniType.shake, false, false, 118);

        BindButton("EquipSpinner", EquipSpinner, UIBase.ButtonAniType.shake, false, false, 118);
    }

    /// <summary>
    /// Stores the spinner name without the "a" or "b" suffix, because the mode panels add the
    /// suffix themselves when they bind the images.
    /// </summary>
    void EquipSpinner()
    {
        ADManager.ShowInterstitial();
        Player.main.SpinSprite = "spinner" + spinnerIndex.ToString("00");
        SetPauseState(false);
    }

    protected override void OnClose(bool pushSelf)
    {

    }

    /// <summary>
    /// Plays the click sound on both pause and resume. Pausing sets Time.timeScale to 0 and also
    /// pauses TimerManager. Resuming restores both and then hides the overlay, so a panel that is
    /// not hidden stays paused.
    /// </summary>
    void SetPauseState(bool isPause)
    {
       

        SoundManager.Instance.PlaySound("button_click");


        if (isPause)
        {
            Time.timeScale = 0;
            TimerManager.Pause();
        }
        else
        {

            TimerManager.GoOn();
            Time.timeScale = 1;
            HideSelf();
        }
    }

}
