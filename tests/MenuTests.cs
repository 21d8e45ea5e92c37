// Menus: double coins, shop, daily bonus, rate me, sound switch, ads.
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the menus and boards through Play and checks coins, unlocked cars, saved
/// settings and the ad lines written to the console.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Gives the switch of shop item id, found under the object named Item id, inactive ones
    /// included.
    /// </summary>
    static GuiSwitch Switch(int id) => GameObject.Find("Item " + id).GetComponentInChildren<GuiSwitch>(true);

    [Fact]
    public void TheDoubleCoinsVideoOnTheResultScreenPaysTheOfferedValue()
    {
        Play.Start();
        Play.Do(Play.Win);
        Play.Do("wait 1");
        // The run's coins stay under 300, yet 300 is offered; the video adds exactly the offer to
        // the saved total and hides the offer.
        Assert.True(CurrencyManager.Instance.currentCoins < 300);
        Assert.Equal("300", Play.Text("Board_Result", "Text DoubleValue"));
        int before = CurrencyManager.Instance.coinsValue;
        Play.Do("click Button DoubleCoins", "wait 1.5");
        Assert.Equal(before + 300, CurrencyManager.Instance.coinsValue);
        Assert.False(Play.Active("DoubleCoins"));
    }

    [Fact]
    public void TheDoubleCoinsOfferNeedsATotalUnderTheFirstPriceAndAVideo()
    {
        Play.Start();
        // With 450 run coins the offer shows 450.
        CurrencyManager.Instance.currentCoins = 450;
        ResultScreenController.Instance.Show();
        Play.Do("wait 1.5");
        Assert.Equal("450", Play.Text("Board_Result", "Text DoubleValue"));
        Assert.True(Play.Active("DoubleCoins"));

        Play.Start();
        // A total of 500 covers the first price, so the offer gives way to the new item notice.
        CurrencyManager.Instance.AddCoin(500);
        ResultScreenController.Instance.Show();
        Play.Do("wait 1.5");
        Assert.False(Play.Active("DoubleCoins"));
        Assert.True(Play.Active("NewItem"));

        // Without a video to fill, the offer is not shown.
        Play.Start(fill: false);
        ResultScreenController.Instance.Show();
        Play.Do("wait 1.5");
        Assert.False(Play.Active("DoubleCoins"));
    }

    [Fact]
    public void TheShopPagesBuysARandomCarOfThePageAndGoesBack()
    {
        Play.Start();
        CurrencyManager.Instance.AddCoin(600);
        Play.Do("click Button Shop", "wait 1.5");
        Assert.Equal(BoardManager.Board.shop, Play.Board);
        // Dragging 333 moves to the second page, with its X2 multiplier and price 1000; 600 coins
        // cannot pay it, so the buy button is off.
        Play.Do("drag 333", "wait 1");
        Assert.Equal("稀有", Play.Text("Board_Shop", "Text PageLabel"));
        Assert.Equal("获得金币 X2", Play.Text("Board_Shop", "Text Multiplier"));
        Assert.Equal("1000", Play.Text("Board_Shop", "Text Price"));
        Assert.False(ShopManager.Instance.buyRandomButton.interactable);

        Play.Do("drag -333", "wait 1");
        Assert.Equal("普通", Play.Text("Board_Shop", "Text PageLabel"));
        Assert.Equal("500", Play.Text("Board_Shop", "Text Price"));
        // Back on the first page the price is 500, and 600 - 500 leaves 100.
        Play.Do("click Button BuyRandom");
        Assert.Equal(100, CurrencyManager.Instance.coinsValue);
        Play.Do("wait 10");
        // After the roll exactly one of cars 1 to 7 is unlocked, and it is 1 or 2; with car 0 the
        // count reads 2 of 8, and the new car is switched on.
        int[] unlocked = Enumerable.Range(1, 7).Where(ShopManager.Instance.IsUnlocked).ToArray();
        Assert.Single(unlocked);
        Assert.InRange(unlocked[0], 1, 2);
        Assert.Equal("2/8", Play.Text("Board_MainMenu", "Text ShopCount"));
        Assert.True(Switch(unlocked[0]).switchEnabled);

        Play.Do("click Button Back", "wait 1.5");
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Play.Restart();
        Assert.True(ShopManager.Instance.IsUnlocked(unlocked[0]));
        Assert.Equal("2/8", Play.Text("Board_MainMenu", "Text ShopCount"));
    }

    [Fact]
    public void BuyingNeedsTheTotalToCoverThePagesPrice()
    {
        Play.Start();
        CurrencyManager.Instance.AddCoin(499);
        Play.Do("click Button Shop", "wait 1.5");
        // 499 is one short of the price, so nothing is taken and nothing unlocks.
        ShopManager.Instance.ButtonBuyRandom();
        Play.Do("wait 5");
        Assert.Equal(499, CurrencyManager.Instance.coinsValue);
        Assert.DoesNotContain(Enumerable.Range(1, 7), ShopManager.Instance.IsUnlocked);
    }

    [Fact]
    public void SwitchingCarsKeepsAtLeastOneOnAndLastsBetweenRuns()
    {
        Play.Start();
        // The only unlocked car can't be switched off, so clicking item 0 leaves it on.
        Play.Do("click Button Shop", "wait 1.5", "click Item 0", "wait 0.5");
        Assert.True(Switch(0).switchEnabled);

        ShopManager.Instance.Unlock(3);
        // With car 3 unlocked, item 0 can be switched off, and random picks with true then give
        // car 3 in all 20 draws.
        Play.Do("click Item 0", "wait 0.5");
        Assert.False(Switch(0).switchEnabled);
        Assert.True(Switch(3).switchEnabled);
        Assert.All(Enumerable.Range(0, 20).Select(i => ShopManager.Instance.GetUnlockedRandomCarID(true)), id => Assert.Equal(3, id));

        // Escape leaves the shop, and the switch states survive the restart.
        Play.Do("key Escape", "wait 1.5");
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Play.Restart();
        Assert.False(Switch(0).switchEnabled);
        Assert.True(Switch(3).switchEnabled);
    }

    [Fact]
    public void TheShopsVideoPaysThreeHundredFiftyAndAFailedOneUnblocksTheShop()
    {
        Play.Start();
        // The video pays 350 at once and leaves the shop buttons free.
        Play.Do("click Button Shop", "wait 1.5", "click Button WatchAd");
        Assert.Equal(350, CurrencyManager.Instance.coinsValue);
        Assert.False(ShopManager.Instance.blockShopButtons);

        // With no video to fill, ButtonWatchAd blocks the shop buttons, and the next frame frees
        // them again without paying or leaving the shop.
        ADHelper.fill = false;
        Play.Do("wait 1.5");
        ShopManager.Instance.ButtonWatchAd();
        Assert.True(ShopManager.Instance.blockShopButtons);
        Engine.Step();
        Assert.False(ShopManager.Instance.blockShopButtons);
        Assert.Equal(350, CurrencyManager.Instance.coinsValue);
        Assert.Equal(BoardManager.Board.shop, Play.Board);
    }

    [Fact]
    public void TheDailyBonusShowsOnALaterDayAndGetPaysIt()
    {
        Play.Start();
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Assert.Equal("", ObscuredPrefs.GetString("dbr"));

        // A claim dated the day before makes the next start open the daily bonus, with input off
        // and the first reward of 100 selected.
        ObscuredPrefs.SetString("dbr", DateTime.Now.Date.AddDays(-1).ToString());
        Play.Restart();
        Assert.Equal(BoardManager.Board.dailyBonus, Play.Board);
        Assert.False(CarsCannon.Instance.allowInput);
        Assert.True(DailyBonusManager.Instance.selections[0].activeSelf);
        Assert.Equal("100", Play.Text("Board_DailyBonus", "Reward1"));
        // Get pays 100, ticks the first day, returns to the menu and turns input on; a restart on
        // the same day stays on the menu.
        Play.Do("wait 1", "click Button Get", "wait 2");
        Assert.Equal(100, CurrencyManager.Instance.coinsValue);
        Assert.True(DailyBonusManager.Instance.checkTicks[0].activeSelf);
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Assert.True(CarsCannon.Instance.allowInput);

        Play.Restart();
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
    }

    [Fact]
    public void TheDailyBonusGoesInRewardOrderAndEndsAfterTheLast()
    {
        Play.Start();
        // dbri set to 6 selects the seventh reward, which pays 500 and unlocks car 7; a day later
        // no further bonus opens.
        ObscuredPrefs.SetInt("dbri", 6);
        ObscuredPrefs.SetString("dbr", DateTime.Now.Date.AddDays(-1).ToString());
        Play.Restart();
        Assert.True(DailyBonusManager.Instance.selections[6].activeSelf);
        Play.Do("wait 1", "click Button Get", "wait 2");
        Assert.Equal(500, CurrencyManager.Instance.coinsValue);
        Assert.True(ShopManager.Instance.IsUnlocked(7));

        ObscuredPrefs.SetString("dbr", DateTime.Now.Date.AddDays(-1).ToString());
        Play.Restart();
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
    }

    [Fact]
    public void RateMeShowsOnceFromTheFourthLevel()
    {
        Play.Start();
        // Level index 2 opens no popup; index 3, the fourth level, opens rate me, and after No it
        // does not come back.
        LevelManager.currentLevelID = 2;
        Play.Restart();
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);

        LevelManager.currentLevelID = 3;
        Play.Restart();
        Assert.Equal(BoardManager.Board.rateMePopup, Play.Board);
        Play.Do("wait 1", "click Button No", "wait 1");
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Assert.True(CarsCannon.Instance.allowInput);

        Play.Restart();
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
    }

    [Fact]
    public void TheSoundSwitchSilencesEffectsAndLastsBetweenRuns()
    {
        Play.Start();
        // With sound off, playing the coin clip leaves its source silent; the setting survives a
        // restart, and switching back on lets it play.
        Play.Do("click Button Sound");
        Assert.True(Play.Active("SoundOff"));
        Assert.False(Play.Active("SoundOn"));
        FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.coin);
        Assert.False(Coin.isPlaying);

        Play.Restart();
        Assert.True(Play.Active("SoundOff"));
        Play.Do("click Button Sound");
        Assert.True(Play.Active("SoundOn"));
        FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.coin);
        Assert.True(Coin.isPlaying);
    }

    /// <summary>
    /// Picks the coin source by the clip type's number as a child index, so it relies on the
    /// sources being in ClipType order.
    /// </summary>
    static AudioSource Coin => FallingBallSfxManager.Instance.GetComponentsInChildren<AudioSource>()[(int)FallingBallSfxManager.ClipType.coin];

    [Fact]
    public void AdsShowThroughTheStandIn()
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // The ad lines go to the console, so its output is caught here and counted by line;
        // finally restores the console even when an assertion fails.
        Console.SetOut(log);
        try
        {
            Play.Start();
            Play.Do(Play.Crash);
            // No interstitial shows at the crash itself; after ten seconds exactly one loss
            // interstitial has played, and a second one after No thanks and the shop.
            Assert.DoesNotContain("ADHelper.ShowInterstitial", log.ToString());
            Play.Do("wait 10");
            Assert.Equal(1, Count(log, "ADHelper.ShowInterstitial lost: played"));
            Play.Do("click Button NoThanks", "wait 3", "click Button Shop");
            Assert.Equal(2, Count(log, "ADHelper.ShowInterstitial lost: played"));
            ResultScreenController.Instance.Show();
            Assert.Equal(1, Count(log, "ADHelper.ShowInterstitial win: played"));

            Play.Start(fill: false);
            ResultScreenController.Instance.Show();
            // Without fill the win interstitial logs none, and the banner appears between 1.9 and
            // 2.1 seconds.
            Assert.Contains("ADHelper.ShowInterstitial win: none", log.ToString());
            Play.Do("wait 1.9");
            Assert.False(ADHelper.bannerShown);
            Play.Do("wait 0.2");
            Assert.True(ADHelper.bannerShown);
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    /// <summary>
    /// Counts whole lines equal to line; Trim drops any carriage return left by splitting on
    /// newline.
    /// </summary>
    static int Count(StringWriter log, string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);
}
