/*
 * Exercises the upgrade panel, the background shop, level-up unlocks and coin packs through host
 * commands, comparing shown texts with the SpinnerPropertyData templates and Player.main.
 * Purchases are checked by exact coin arithmetic, and equipping by what the next round's
 * SpinnerControl and SlowMain image use.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopUnlocksUpgradesAndEquipsASpinnerWhoseSpeedTheRoundThenUses()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu();
            Player.main.Coin = 5000;
            game.Do("click TimeModeBtn", "click Shop");
            Assert.Equal("UpgradePanel", game.Top);

            // Cells are 200 wide and the list settles on the middle of the five it shows: past
            // the right end it stops at spinner 26, and each cell dragged back is one spinner.
            game.Do("drag LoopScroll -8000 0");
            Assert.Equal(TemplateManager.GetTemplateData<SpinnerPropertyData>().GetTemplate(26).Levels[0].speed.ToString(), game.Text("Speed"));
            // Dragging back 4800 pixels is 4800 / 200 = 24 cells, so the list settles on spinner
            // 26 − 24 = 2.
            game.Do("drag LoopScroll 4800 0");
            SpinnerProperty spinner = TemplateManager.GetTemplateData<SpinnerPropertyData>().GetTemplate(2);
            Assert.Equal(spinner.UnLockCoin.ToString(), game.Text("UnLockNeedCoin"));
            Assert.Equal(spinner.Levels[0].speed.ToString(), game.Text("Speed"));
            // Spinner 2 is still locked, so no Upgrade button shows until UnLockCoin is bought.
            Assert.Null(game.Find<Component>("Upgrade"));

            game.Do("click UnLockCoin");
            Assert.Equal(5000 - spinner.UnLockCoin, Player.main.Coin);
            Assert.Null(game.Find<Component>("UnLockCoin"));
            game.Do("click Upgrade");
            // Upgrading pays Levels[0].cost, the cost of the level being left, and the shown speed
            // moves to Levels[1].
            Assert.Equal(5000 - spinner.UnLockCoin - spinner.Levels[0].cost, Player.main.Coin);
            Assert.Equal(spinner.Levels[1].speed.ToString(), game.Text("Speed"));

            game.Do("click Equip");
            Assert.True(Player.main.CheckIsEquiped(2));
            Assert.NotNull(game.Find<Component>("Equiped"));
            game.Do("click UpgradePanel/BackBtn");
            // The round's maxSpeed is a tenth of the level's speed, so a speed of 300 would give
            // 30, and SlowMain shows the skin's sprite name with a added.
            Assert.Equal(spinner.Levels[1].speed / 10f, game.Find<SpinnerControl>("SpinnerControl").maxSpeed);
            Assert.Equal("spinner02a", game.Find<UnityEngine.UI.Image>("SlowMain").sprite.name);
        }
    }

    [Fact]
    public void TappingAnItemsImagePicksThatSkinAndLockedItemsWearTheirBadge()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TimeModeBtn", "click Shop");
            Transform item = game.Find<Transform>("3");
            // Items are named by index: item 3 is locked and shows its Lock, item 1 does not, and
            // item 0's SpriImage is hidden.
            Assert.True(item.Find("Lock").gameObject.activeSelf);
            Assert.False(game.Find<Transform>("1").Find("Lock").gameObject.activeSelf);
            Assert.False(game.Find<Transform>("0").Find("SpriImage").gameObject.activeSelf);

            game.Do("click 3/SpriImage");
            // Tapping a locked item's image changes only the skin: SpinSprite becomes spinner03
            // while spinner 1 stays equipped.
            Assert.Equal("spinner03", Player.main.SpinSprite);
            Assert.True(Player.main.CheckIsEquiped(1));
            game.Do("click UpgradePanel/BackBtn");
            Assert.Equal("spinner03a", game.Find<UnityEngine.UI.Image>("SlowMain").sprite.name);
        }
    }

    [Fact]
    public void LevelUpPastAnUnlockLevelUnlocksThatSpinnerAndOffersIt()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TimeModeBtn");
            // Adding maxExp + 10 crosses one level, leaving Level 2 with 10 exp, and
            // UnLockNewSpinnerPanel opens with time stopped.
            Player.main.Exp += Player.main.maxExp + 10;
            Assert.Equal(2, Player.main.Level);
            Assert.Equal(10, Player.main.Exp);
            Assert.Equal("UnLockNewSpinnerPanel", game.Top);
            Assert.Equal(0, Time.timeScale);

            game.Do("click EquipSpinner");
            Assert.Equal("spinner02", Player.main.SpinSprite);
            Assert.True(Player.main.CheckIsEquiped(2));
            Assert.Equal("SystemPanel", game.Top);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void BackgroundIsUnlockedWithCoinsEquippedAndFollowedByTheModePanel()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu();
            Player.main.Coin = Player.BGPrice;
            // Coin is exactly BGPrice, rightBG moves to background 1, and no BGEquip shows until
            // the first BGUnLockCoin spends every coin and unlocks it.
            game.Do("click TimeModeBtn", "click Shop", "click ChangeShop", "click rightBG");
            Assert.Null(game.Find<Component>("BGEquip"));
            game.Do("click BGUnLockCoin");
            Assert.Equal(0, Player.main.Coin);
            Assert.Contains(1, Player.main.unLockBGs);
            game.Do("click BGUnLockCoin", "click BGEquip");
            Assert.Equal("BG1", Player.main.BG);
            Assert.NotNull(game.Find<Component>("BGEquiped"));

            game.Do("click UpgradePanel/BackBtn");
            // The first panel's first child is the background instance, named as Unity names
            // clones.
            Assert.Equal("BG1(Clone)", Host.Panels()[0].transform.GetChild(0).name);
        }
    }

    [Fact]
    public void CoinPacksPayOnlyWhenTheBillingAnswersPaid()
    {
        using (GameSession game = new GameSession())
        {
            game.ToMenu().Do("click TimeModeBtn", "click CoinAdd");
            Assert.Equal("RechargePanel", game.Top);
            Assert.Equal(0, Time.timeScale);
            game.Do("click Coin0");
            Assert.Equal(0, Player.main.Coin);
            Assert.Equal(0, Player.main.CancelAd);
            try
            {
                BillingSDK.AnswerPaidForTests(true);
                game.Do("click Coin1");
            }
            finally
            {
                // Billing answers are shared static state, so the finally puts back the unpaid
                // answer even if the click throws.
                BillingSDK.AnswerPaidForTests(false);
            }
            // The paid pack adds PackCoins[1] to a zero balance and sets CancelAd to 1, while the
            // unpaid Coin0 changed neither.
            Assert.Equal(PayManager.PackCoins[1], Player.main.Coin);
            Assert.Equal(1, Player.main.CancelAd);

            game.Do("click GoOn");
            Assert.Equal("SystemPanel", game.Top);
            Assert.Equal(1, Time.timeScale);

            // With ads off no native ad shows, and the back key on the menu opens the quit dialog.
            game.Restart();
            game.ToMenu().Do("key Escape");
            Assert.Equal("QuitPanel", game.Top);
        }
    }
}
