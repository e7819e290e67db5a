using DG.Tweening;
using DG.Tweening.Core;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class FreeModePanel : PanelLogic
{
    private Text coinText;
    private Text speedText;
    private Text scoreText;
    private Slider scoreSlider;
    private SpinnerControl spinnerControl;
    private int endCount;
    private GameObject guideAni;
    private GameObject coinPrefab;
    private GameObject coinTarget;
    private Button quickOver;//快速结束当前对局按钮
    private GameObject coinFactory;
    private bool startTweencoin;
    private int lastCoin;
    private Button backBtn;

    private Image slowMain;
    private Image fastMain;
    private Color tempColor;
    private Text leftTime;
    private Text levelText;

    private float coinRate;

    public FreeModePanel() : base("FreeModePanel") { }

    //初始化数据
    protected override void OnInit()
    {
        BindButton("CoinAdd", delegate
        {
            UIManager.CreatePanel<RechargePanel>(true);
        }, UIBase.ButtonAniType.shake, false, false, 118);
        startTweencoin = false;
        levelText = gameObject.FindChild<Text>("LevelText");
        backBtn = gameObject.FindChild<Button>("BackBtn");
        quickOver = gameObject.FindChild<Button>("QuickOver");
        coinPrefab = gameObject.FindChild("CoinPrefab");
        coinFactory = gameObject.FindChild("CoinFactory");
        coinTarget = gameObject.FindChild("CoinTarget");
        slowMain = gameObject.FindChild<Image>("SlowMain");
        fastMain = gameObject.FindChild<Image>("FastMain");
        leftTime = gameObject.FindChild<Text>("LeftTime");
        spinnerControl = gameObject.FindChild<SpinnerControl>("SpinnerControl");
        highScoreScoreText = gameObject.FindChild<Text>("HighScoreScoreText");
        tempColor = new Color(1, 1, 1, 1);
        PoolManagerUtils.CreatePrefabPool(PoolManagerUtils.PoolKey.CoinPrefab, coinPrefab);
        BindButton(backBtn, delegate
        {
            HideSelf();
            UIManager.CreatePanel<MainGamePanel>();
        }, UIBase.ButtonAniType.shake, true, 0, 118);
        
        guideAni = gameObject.FindChild("Ani");
        coinText = gameObject.FindChild<Text>("CoinText");
        speedText = gameObject.FindChild<Text>("SpeedText");
        scoreText = gameObject.FindChild<Text>("ScoreText");
        scoreSlider = gameObject.FindChild<Slider>("ScoreSlider");
        InitDatas();

        OnSpinSpriteChange(null);
        Player.main.onSpinSpriteChange.AppendCalls(OnSpinSpriteChange);
        SetCloth();
        StartGame();

        spinnerControl.onSprinnerUpdate.AppendCalls(OnSpinnerUpdate);
        spinnerControl.onScoreChange.AppendCalls(OnScoreUpdate);
        spinnerControl.onSprinnerStart.AppendCalls(OnGameStart);
        spinnerControl.onSprinnerStop.AppendCalls(OnGameOver);
        BindButton(quickOver, delegate { ADManager.ShowInterstitial(); ForceOver(); });
        UIManager.CreatePanel<SystemPanel>(true, GameMode.FreeMode);
        UIManager.CallPanelFunc<SystemPanel>(OnSystemPanelOpen);
        OnBgChanged(null);
    }

    private Text highScoreScoreText;
    private void OnBgChanged(params object[] args)
    {
        if (bg != null)
            Destroy(bg);
        ResourceManager.LoadGameObject("BGs/" + Player.main.BG, delegate (GameObject args2)
        {
            bg = args2;
            bg.transform.AttachTo(transform);
            RectTransform rect = bg.transform as RectTransform;
            rect.anchoredPosition3D = new Vector3(0, 0, 0);
            rect.sizeDelta = new Vector2(0, 0);
            bg.transform.SetAsFirstSibling();

        });
    }
    private GameObject bg;
    SystemPanel systemPanel;
    private void OnSystemPanelOpen(PanelLogic pView, params object[] args)
    {
        systemPanel = (SystemPanel)pView;
    }


    private void OnGameStart(params object[] args)
    {
        guideAni.SetActive(false);
        TimerManager.AddTimerRepeat("GameCoin", 5f, (x) => { CheckCoin(); });
        if (systemPanel != null)
            systemPanel.SetSystemPanelState(false);
        spinnerControl.maxSpeed = Player.main.GetSpeed();
    }
    private long coinCount;
    long coinLastScore = 0;
    long tempCoin = 0;
    private void CheckCoin()
    {
        tempCoin = score - coinLastScore;
        coinLastScore = score;
        tempCoin = tempCoin / 500;
        if (tempCoin <= 0)
            tempCoin = 1;
        Player.main.Coin += (int)(tempCoin * coinRate);
        
    }

    private void OnGameOver(params object[] args)
    {
        ADManager.ShowInterstitial();
        ForceOver();
    }
    long score = 0;
    long lastScore = 0;
    float speed = 0;
    int tempScore;
    void ForceOver()
    {
        quickOver.gameObject.SetActive(false);
        spinnerControl.ForceStopGame();
        UIManager.CreatePanel<GameOverPanel>(true, GameMode.FreeMode, score);
        TimerManager.Destroy("GameCoin");
    }
    private void OnScoreUpdate(params object[] args)
    {

        score = (long)((float)args[0] / 5f);
        scoreText.text = score.ToString();
        Player.main.Exp = Player.main.Exp + score - lastScore;
        lastScore = score;
        scoreSlider.value = Player.main.Exp / (float)Player.main.maxExp;
        levelText.text = Player.main.Level.ToString();
    }
    private void OnSpinnerUpdate(params object[] args)
    {
        speed = Mathf.Abs((float)args[0]);
        quickOver.gameObject.SetActive(speed < 1 && spinnerControl.isGameStart && !spinnerControl.isMouseDown);
        speedText.text = ((int)(Mathf.Abs(speed*7))).ToString();
        if (speed < 20)
        {
            tempColor.a = 1;
            slowMain.color = tempColor;
            slowMain.gameObject.SetActive(true);
            fastMain.gameObject.SetActive(false);
            return;
        }
        if (speed >= 60)
        {
            tempColor.a = 1;
            fastMain.color = tempColor;
            fastMain.gameObject.SetActive(true);
            slowMain.gameObject.SetActive(false);
            return;
        }
        tempColor.a = (speed - 20) / 40;
        fastMain.color = tempColor;
        tempColor.a = 1 - tempColor.a;
        slowMain.color = tempColor;
        fastMain.gameObject.SetActive(true);
        slowMain.gameObject.SetActive(true);
    }
    public void SetCloth()
    {
        BindImage(fastMain, "Spinners/" + Player.main.SpinSprite +"b");
        BindImage(slowMain, "Spinners/" + Player.main.SpinSprite + "a");
        coinRate = Player.main.GetCoinRate();
        spinnerControl.maxSpeed = Player.main.GetSpeed();
        spinnerControl.resistance = Player.main.GetResistance();
    }
    public void StartGame()
    {
        scoreText.text = "0";
        highScoreScoreText.text = Player.main.mainHighScore.ToString();
        guideAni.SetActive(true);
        quickOver.gameObject.SetActive(false);
        spinnerControl.OnGameBegin();
        lastScore = 0;
        coinLastScore = 0;
        if (systemPanel != null)
            systemPanel.SetSystemPanelState(true);
    }

    private void OnSpinSpriteChange(params object[] args)
    {
        SetCloth();
    }

    protected override void OnClose(bool pushSelf)
    {
        Player.main.onCoinChange.RemoveCalls(OnCoinChanged);
        Player.main.onSpinSpriteChange.RemoveCalls(OnSpinSpriteChange);
        spinnerControl.onSprinnerUpdate.RemoveCalls(OnSpinnerUpdate);
        spinnerControl.onScoreChange.RemoveCalls(OnScoreUpdate);
        spinnerControl.onSprinnerStart.RemoveCalls(OnGameStart);
        spinnerControl.onSprinnerStop.RemoveCalls(OnGameOver);
        Player.main.bgChandeDelegate.RemoveCalls(OnBgChanged);
        TimerManager.Destroy("GameCoin");
    }

    private void InitDatas()
    {
        levelText.text = Player.main.Level.ToString();
        scoreSlider.value = Player.main.Exp / (float)Player.main.maxExp;
        coinText.text = Player.main.Coin.ToString();
        lastCoin = Player.main.Coin;
        Player.main.onCoinChange.AppendCalls(OnCoinChanged);
        Player.main.bgChandeDelegate.AppendCalls(OnBgChanged);
    }

    private void OnCoinChanged(params object[] args)
    {
        int coin = (int)args[0];
        if (coin > lastCoin && lastCoin != 0)
        {
            PlayCoinGetAni(CoinNum.less);
        }
        else
        {
            coinText.text = coin.ToString();
            lastCoin = coin;
        }
    }
    

    void Update()
    {
    }

    void OnGameOver()
    {

    }
    public void PlayCoinGetAni(CoinNum level)
    {
        for (int i = 0; i < (int)level; i++)
        {
            GameObject go = PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.CoinPrefab);
            go.gameObject.SetActive(true);
            go.transform.AttachTo(coinFactory.transform);
            Vector3 target = new Vector3(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(-100f, 100f));

            MyCurve curve = go.GetComponent<MyCurve>();
            go.GetComponent<RectTransform>().DOLocalMove(target, UnityEngine.Random.Range(0.2f, 0.4f)).SetEase(curve.curve1).OnComplete(() =>
            {
                go.transform.DOMove(coinTarget.transform.position, 0.5f).SetEase(curve.curve2).OnComplete(() =>
                {
                    if(!startTweencoin)
                        TweenCoinText();
                    PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.CoinPrefab, go);
                    SoundManager.Instance.PlaySound("coin");
                });
            });
        }
    }
    public void TweenCoinText()
    {
        startTweencoin = true;
        int shownCoin = lastCoin;
        DOTween.To(() => shownCoin, x => shownCoin = x, Player.main.Coin, 0.3f).SetEase(Ease.InCubic).OnUpdate(() => { coinText.text = shownCoin.ToString(); }).OnComplete(() => { lastCoin = Player.main.Coin; startTweencoin = false; });
    }
}
