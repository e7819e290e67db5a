/*
 * Upgrade screen that switches between a spinner module and a background module. OnOpen caches
 * child widgets by name, fills a looping scroll of spinner items from a prefab pool, selects
 * spinner 1, and subscribes to background changes and scroll selection. OnClose removes those two
 * subscriptions and tells the panel for the game mode passed in showParams[0] to refresh its look.
 * SelectSpinner and SetSelestedBG redraw their module from Player.main state and rebind the action
 * buttons each time. The button callbacks call back into them after an unlock, upgrade or equip,
 * so the display follows the new state.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UpgradePanel : PanelLogic
{
    public UpgradePanel() : base("UpgradePanel")
    {
    }

    #region BG

    Button BGEquip; //装备背景
    Button BGEquiped; //已装备
    Button BGUnLockCoin; // 解锁背景
    GameObject BGRoot;
    GameObject showBG; //背景预览
    Button leftBG; //背景向左按钮
    Button rightBG; //背景向右按钮                       
    /// <summary>
    /// Number of the previewed background; it maps to the resource and save name "BG" +
    /// selectedIndex.
    /// </summary>
    int selectedIndex; //选择背景index

    protected void OnBGMoudleOpen()
    {
        BGEquip = gameObject.FindChild<Button>("BGEquip");
        BGEquiped = gameObject.FindChild<Button>("BGEquiped");
        BGUnLockCoin = gameObject.FindChild<Button>("BGUnLockCoin");
        leftBG = gameObject.FindChild<Button>("leftBG");
        rightBG = gameObject.FindChild<Button>("rightBG");
        BGRoot = gameObject.FindChild("BGRoot");
        // The "BG" prefix is removed from the current background name and the rest is parsed as
        // the start index, e.g. "BG3" starts the preview at 3.
        SetSelestedBG(UtilTools.IntParse(Player.main.BG.Replace("BG", string.Empty)));

        // The arrows only step the index by one. SetSelestedBG hides the left arrow at 0 and the
        // right arrow at 7, which keeps the preview within 0 to 7.
        BindButton(leftBG, delegate
        {
            SetSelestedBG(selectedIndex - 1);
        }, buttonSertAniType: ButtonAniType.none);
        BindButton(rightBG, delegate
        {
            SetSelestedBG(selectedIndex + 1);
        }, buttonSertAniType: ButtonAniType.none);
        // After a successful unlock the same index is redrawn, so the unlock button gives way to
        // the equip buttons.
        BindButton(BGUnLockCoin, delegate
        {
            if (Player.main.UnLockBG(selectedIndex))
                SetSelestedBG(selectedIndex);
        });
        BindButton(BGEquip, delegate
        {
            // Equipping writes the name straight to Player.main.BG and flips the two buttons here
            // instead of redrawing the preview.
            Player.main.BG = "BG" + selectedIndex;
            BGEquip.gameObject.SetActive(false);
            BGEquiped.gameObject.SetActive(true);
        });
    }

    void SetSelestedBG(int index)
    {
        // Only one preview object is kept: the previous one is destroyed before the next one is
        // requested.
        if (showBG != null)
            Destroy(showBG);
        selectedIndex = index;
        leftBG.gameObject.SetActive(!(index == 0));
        rightBG.gameObject.SetActive(!(index == 7));

        ResourceManager.LoadGameObject("BGs/" + "BG" + index, ((args2) =>
        {
            showBG = args2;

            // The loaded background is parented under BGRoot, centred with a zero size delta, and
            // moved to first sibling so it draws behind BGRoot's other children.
            showBG.transform.AttachTo(BGRoot.transform);

            RectTransform transform = (RectTransform) showBG.transform;
            transform.anchoredPosition3D = new Vector3(0, 0, 0);
            transform.sizeDelta = new Vector2(0, 0);
            showBG.transform.SetAsFirstSibling();
        }));
        // There are three button states: a locked background shows only the unlock button, an
        // equipped one shows the equipped marker, and an unlocked but unequipped one shows the
        // equip button.
        if (Player.main.unLockBGs.Contains(index))
        {
            BGUnLockCoin.gameObject.SetActive(false);
            if (("BG" + index).Equals(Player.main.BG))
            {
                BGEquiped.gameObject.SetActive(true);
                BGEquip.gameObject.SetActive(false);
            }
            else
            {
                BGEquiped.gameObject.SetActive(false);
                BGEquip.gameObject.SetActive(true);
            }
        }
        else
        {
            BGUnLockCoin.gameObject.SetActive(true);
            BGEquiped.gameObject.SetActive(false);
            BGEquip.gameObject.SetActive(false);
        }
    }

    protected void OnBGMoudleClose()
    {
    }

    #endregion

    LoopHorizontalScrollRect loopScroll;
    GameObject spriRoot;
    Text speed;
    Slider speedSlider;
    Text speedIncrease;
    Text resistance;
    Slider resistanceSlider;
    Text resistanceIncrease;
    Text coinRate;
    Slider coinRateSlider;
    Text coinRateIncrease;
    Button equipBtn;
    GameObject equiped;
    Button unLockCoin;
    GameObject unLockCoinInActive;
    Text unLockNeedCoin;
    Text unLockNeedCoin2;
    Text upgradeNeedCoin;
    Text upgradeNeedCoin2;
    Button upgradeBtn;
    GameObject upgradeInActiveBtn;
    Text unLockText;
    GameObject upgradeMax;
    Button changeShop;
    GameMode mode;
    Button watchMovieRoot;
    GameObject spinnerMoudle;
    GameObject BGMoudle;
    GameObject bg;

    protected override void OnOpen(object[] showParams)
    {
        changeShop = gameObject.FindChild<Button>("ChangeShop");
        spinnerMoudle = gameObject.FindChild("SpinnerMoudle");
        BGMoudle = gameObject.FindChild("BGMoudle");

        // Toggling both modules keeps one shown and the other hidden only if exactly one of them
        // starts active.
        BindButton(changeShop, ChangeShop, buttonSertAniType: ButtonAniType.none);
    


        // showParams[0] must be a GameMode. It decides whether an interstitial is shown on open
        // and which mode panel is refreshed in OnClose.
        mode = (GameMode) showParams[0];

        watchMovieRoot = gameObject.FindChild<Button>("WatchMovieRoot");
        loopScroll = gameObject.FindChild<LoopHorizontalScrollRect>("LoopScroll");

        speed = gameObject.FindChild<Text>("Speed");
        speedSlider = gameObject.FindChild<Slider>("SpeedSlider");
        speedIncrease = gameObject.FindChild<Text>("SpeedIncrease");
        upgradeMax = gameObject.FindChild("UpgradeMax");
        resistance = gameObject.FindChild<Text>("Resistance");
        resistanceSlider = gameObject.FindChild<Slider>("ResistanceSlider");
        resistanceIncrease = gameObject.FindChild<Text>("ResistanceIncrease");
        coinRate = gameObject.FindChild<Text>("CoinRate");
        coinRateSlider = gameObject.FindChild<Slider>("CoinRateSlider");
        coinRateIncrease = gameObject.FindChild<Text>("CoinRateIncrease");
        equipBtn = gameObject.FindChild<Button>("Equip");
        equiped = gameObject.FindChild("Equiped");
        unLockCoin = gameObject.FindChild<Button>("UnLockCoin");
        unLockCoinInActive = gameObject.FindChild("UnLockCoinInActive");
        spriRoot = gameObject.FindChild("SpriRoot");

        unLockNeedCoin = gameObject.FindChild<Text>("UnLockNeedCoin");
        unLockNeedCoin2 = gameObject.FindChild<Text>("UnLockNeedCoin2");
        upgradeNeedCoin = gameObject.FindChild<Text>("UpgradeNeedCoin");
        upgradeNeedCoin2 = gameObject.FindChild<Text>("UpgradeNeedCoin2");
        upgradeBtn = gameObject.FindChild<Button>("Upgrade");
        upgradeInActiveBtn = gameObject.FindChild("UpgradeInActive");
        unLockText = gameObject.FindChild<Text>("UnLockText");

        // The SpriRoot child is the template for the pool that InitScroll's item callbacks push to
        // and pop from.
        PoolManagerUtils.CreatePrefabPool(PoolManagerUtils.PoolKey.SpriRoot, spriRoot, false);

        BindButton("BackBtn", delegate
        {
            SoundManager.Instance.PlaySound("button_click");
            HideSelf(); //取消当前面板，并且返回上一个面板
        });

        InitScroll();

        // Selecting a scroll item passes its Transform to OnItemSelected, which reads the spinner
        // number from the item's name.
        loopScroll.onScrollSelected.AppendCalls(OnItemSelected);

        SelectSpinner(1);

        if (mode == GameMode.FreeMode) ADManager.ShowInterstitial();

        // The ad reward amount is formatted into the WatchMovieCoin string. The ad button is shown
        // only when UnityAdsHelper reports an ad ready.
        BindText("WatchMovieCoin", string.Format(TextManager.GetString("WatchMovieCoin"), Player.main.GetADCoin()));
        watchMovieRoot.gameObject.SetActive(UnityAdsHelper.IsReady());
        BindButton(watchMovieRoot, () => { UnityAdsHelper.Instance.ShowAd(OnAdOver); });

        Player.main.bgChandeDelegate.AppendCalls(OnBgChanged);
        // Calling OnBgChanged once with null draws the current background at once; later changes
        // arrive through bgChandeDelegate.
        OnBgChanged(null);

        OnBGMoudleOpen();
    }

    void ChangeShop()
    {
        BGMoudle.gameObject.SetActive(!BGMoudle.activeSelf);
        spinnerMoudle.gameObject.SetActive(!spinnerMoudle.activeSelf);
    }

    void OnBgChanged(object[] args)
    {
        // The previous panel background is destroyed before its replacement loads. The new one is
        // attached to the panel itself and sent to first sibling, so it sits behind all panel
        // content.
        if (bg != null)
            Destroy(bg);
        ResourceManager.LoadGameObject("BGs/" + Player.main.BG, ((args2) =>
        {
            bg = args2;

            bg.transform.AttachTo(this.transform);

            RectTransform transform = (RectTransform) bg.transform;
            transform.anchoredPosition3D = new Vector3(0, 0, 0);
            transform.sizeDelta = new Vector2(0, 0);
            bg.transform.SetAsFirstSibling();
        }));
    }

    public void OnAdOver()
    {
        // The ad button hides after one reward. The coin amount is read again from GetADCoin when
        // the reward is given.
        watchMovieRoot.gameObject.SetActive(false);
        Player.main.Coin += Player.main.GetADCoin();
    }

    void OnItemSelected(object[] args)
    {
        Transform spinner = (Transform) args[0];

        // InitScroll names each item index - 1, so the parsed name is the spinner number.
        SelectSpinner(UtilTools.IntParse(spinner.name));
    }

    void SelectSpinner(int index)
    {
        // Out-of-range numbers are clamped to 1..26 before the template lookup, e.g. 0 becomes 1
        // and 30 becomes 26. A missing template leaves the display unchanged.
        if (index < 1) index = 1;
        if (index > 26) index = 26;
        SpinnerProperty sp = TemplateManager.GetTemplateData<SpinnerPropertyData>().GetTemplate(index);

        if (sp == null)
            return;

        // TryGetValue leaves level at 0 when the spinner has no entry, and level 0 means locked.
        int level = 0;
        Player.main.spinnerLevels.TryGetValue(index, out level);


        // A locked spinner shows its first level's stats. Level L reads Levels[L - 1], e.g. level
        // 3 reads index 2.
        int currentLevel = level == 0 ? 1 : level;
        Levels levels = sp.Levels[currentLevel - 1];


        if (level == 0) //未解锁
        {
            upgradeMax.gameObject.SetActive(false);
            // The unlock button is rebound on every selection so its callback carries the index
            // now shown. On success it redraws this spinner and hides the Lock marker on the
            // scroll item found by its numeric name.
            BindButton(unLockCoin, delegate
            {
                Player.main.UnLockByCoin(index, delegate
                {
                    SoundManager.Instance.PlaySound("level_up");
                    SelectSpinner(index);
                    gameObject.FindChild(index.ToString()).FindChild("Lock").SetActive(false);
                });
            });


            // An UnlockLevel of 0 hides the requirement text; any other value is formatted into
            // the UnLockLevel string.
            if (sp.UnlockLevel == 0)
            {
                unLockText.gameObject.SetActive(false);
            }
            else
            {
                unLockText.text = string.Format(TextManager.GetString("UnLockLevel"), sp.UnlockLevel);
                unLockText.gameObject.SetActive(true);
            }

            unLockNeedCoin.text = sp.UnLockCoin.ToString();
            unLockNeedCoin2.text = sp.UnLockCoin.ToString();

            // When coins fall short, the inactive copy replaces the unlock button. The cost is
            // written to both copies, so either one shows it.
            if (Player.main.Coin < sp.UnLockCoin)
            {
                unLockCoinInActive.SetActive(true);
                unLockCoin.gameObject.SetActive(false);
            }
            else
            {
                unLockCoinInActive.SetActive(false);
                unLockCoin.gameObject.SetActive(true);
            }


            equiped.gameObject.SetActive(false);
            equipBtn.gameObject.SetActive(false);

            upgradeBtn.gameObject.SetActive(false);
            upgradeInActiveBtn.SetActive(false);
        }
        else
        {
            int temp = index; //Event使用的index 必须是另一个引用地址
            unLockText.gameObject.SetActive(false);
            BindButton(equipBtn, delegate
            {
                Player.main.EquipSpinner(index, delegate
                {
                    SoundManager.Instance.PlaySound("level_up");
                    SetEquipState(temp);
                });
            });

            // The upgrade cost is computed once for the current level. After SpinnerLevelUp
            // succeeds, SelectSpinner runs again and recomputes it.
            int currentCost = Player.main.GetSpinnerCost(temp, level);
            BindButton(upgradeBtn, delegate
            {
                SoundManager.Instance.PlaySound("level_up");
                Player.main.SpinnerLevelUp(temp, delegate() { SelectSpinner(temp); });
            });

            upgradeNeedCoin.text = currentCost.ToString();
            upgradeNeedCoin2.text = currentCost.ToString();

            // At the last level, when level equals the number of entries in Levels, the max marker
            // replaces both upgrade buttons.
            if (level == sp.Levels.Count)
            {
                upgradeMax.gameObject.SetActive(true);

                upgradeBtn.gameObject.SetActive(false);
                upgradeInActiveBtn.SetActive(false);
            }
            else
            {
                upgradeMax.gameObject.SetActive(false);
                // The active upgrade button shows only when the coin balance covers the cost; an
                // equal amount counts as enough.
                if (currentCost > Player.main.Coin)
                {
                    upgradeBtn.gameObject.SetActive(false);
                    upgradeInActiveBtn.SetActive(true);
                }
                else
                {
                    upgradeBtn.gameObject.SetActive(true);
                    upgradeInActiveBtn.SetActive(false);
                }
            }

            unLockCoinInActive.SetActive(false);
            unLockCoin.gameObject.SetActive(false);

            SetEquipState(temp);
        }


        speed.text = levels.speed.ToString();
        // An increase of 0 shows "0" and any other value gets a "+" sign. The resistance increase
        // is shown without a sign.
        speedIncrease.text = levels.speedIncrease == 0 ? "0" : "+" + levels.speedIncrease;
        // Sliders are filled by fixed divisors: speed / 600, resistance / 1000, coinRate / 10. For
        // example, a speed of 300 fills half the speed slider.
        SetSliderValue(speedSlider, levels.speed / 600f);

        resistance.text = levels.resistance.ToString();
        resistanceIncrease.text = levels.resistanceIncrease.ToString();
        SetSliderValue(resistanceSlider, levels.resistance / 1000f);

        coinRate.text = levels.coinRate.ToString();
        coinRateIncrease.text = levels.coinRateIncrease == 0 ? "0" : "+" + levels.coinRateIncrease;
        SetSliderValue(coinRateSlider, levels.coinRate / 10f);
    }

    void SetSliderValue(Slider slider, float value)
    {
        // The tween starts from the slider's current value and eases to the target over 0.3
        // seconds, writing each step back into the slider.
        float shownValue = slider.value;

        DOTween.To(() => { return shownValue; }, (x) => { shownValue = x; }, value, 0.3f)
            .SetEase(Ease.InCubic).OnUpdate(() => { slider.value = shownValue; });
    }

    void SetEquipState(int index)
    {
        if (Player.main.CheckIsEquiped(index))
        {
            equiped.gameObject.SetActive(true);
            equipBtn.gameObject.SetActive(false);
        }
        else
        {
            equiped.gameObject.SetActive(false);
            equipBtn.gameObject.SetActive(true);
        }
    }

    void InitScroll()
    {
        // The scroll starts with 30 items. Items leaving view are pushed back to the SpriRoot
        // pool, and new ones are popped from it.
        LoopScrollManager.Start(loopScroll, 30, delegate(GameObject item, int index)
        {
            Image spriImage = item.gameObject.FindChild<Image>("SpriImage");
            // The image and Lock marker are hidden first because pooled items are reused. They are
            // shown again only after the sprite loads.
            spriImage.gameObject.SetActive(false);
            item.gameObject.FindChild("Lock").SetActive(false);

            int temp = index;
            // Each item is named index - 1, so index 12 is named 11 and loads sprite "spinner11a",
            // with the number padded to two digits.
            item.gameObject.name = (temp - 1).ToString();
            BindImage(spriImage, "Spinners/" + "spinner" + (temp - 1).ToString("00") + "a", delegate
            {
                spriImage.gameObject.SetActive(true);
                BindButton(spriImage.gameObject.GetComponent<Button>(),
                    delegate
                    {
                        SoundManager.Instance.PlaySound("select_skin_neg");
                        // Tapping the sprite stores the spinner sprite name without the trailing
                        // "a" used for the image.
                        Player.main.SpinSprite = "spinner" + (temp - 1).ToString("00");
                    });
                // The Lock marker shows when Player.main.spinnerLevels has no entry for this
                // spinner.
                item.gameObject.FindChild("Lock").SetActive(!Player.main.spinnerLevels.ContainsKey(temp - 1));
            });
        }, delegate(Transform item, int index) { PoolManagerUtils.PushPrefab(PoolManagerUtils.PoolKey.SpriRoot, item.gameObject); }, () => PoolManagerUtils.PopPrefab(PoolManagerUtils.PoolKey.SpriRoot));

        
    }


    protected override void OnInit()
    {
    }

    protected override void OnClose(bool pushSelf)
    {
        // The two subscriptions added in OnOpen are removed here, so a closed panel no longer
        // reacts to scroll selection or background changes.
        loopScroll.onScrollSelected.RemoveCalls(OnItemSelected);

        // The panel for the stored mode refreshes its look through SetCloth if it exists; any
        // other mode does nothing.
        switch (mode)
        {
            case GameMode.TimeMode:
                TimeModePanel timeModePanel = UIManager.GetPanelScript<TimeModePanel>();
                if (timeModePanel != null) timeModePanel.SetCloth();
                break;
            case GameMode.FreeMode:
                FreeModePanel freeModePanel = UIManager.GetPanelScript<FreeModePanel>();
                if (freeModePanel != null) freeModePanel.SetCloth();
                break;
            case GameMode.TossMode:
                TossModePanel tossModePanel = UIManager.GetPanelScript<TossModePanel>();
                if (tossModePanel != null) tossModePanel.SetCloth();
                break;
        }

        Player.main.bgChandeDelegate.RemoveCalls(OnBgChanged);

        
        OnBGMoudleClose();
    }

    private void Update()
    {
    
        // Escape hides the panel through UIManager just as the back button does, but without the
        // click sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideSelf();
        }
    }

}
