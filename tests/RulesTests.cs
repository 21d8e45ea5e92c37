// Rules the jobs rest on, through the game's own classes in the built scenes.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the game through Play, which points prefs at the tests' own file, seeds Random
/// with 1 and, except on Restart, deletes all prefs; the assembly attribute in Play.cs runs these
/// tests one at a time because they share that file and the Engine.
/// </summary>
public class RulesTests
{
    [Fact]
    public void ParkingGivesPlacesInOrderRollsBackAndKnowsTheLast()
    {
        Play.Start();
        Parking parking = Play.Platform(1).parking;
        Assert.Equal(6, parking.currentParkingPlacesTrans.Length);
        // Platform 1 has six places, so the first five switches each move the target one place on,
        // and none of those places counts as the last.
        for (int i = 0; i < 5; i++)
        {
            Assert.Same(parking.currentParkingPlacesTrans[i], parking.GetTargetParkingPlaceTrans());
            Assert.False(parking.LastParkingPlace());
            parking.SwitchToNextParkingPlace();
        }
        Assert.True(parking.LastParkingPlace());
        // Switching past the sixth place leaves no target at all instead of wrapping to the first.
        parking.SwitchToNextParkingPlace();
        Assert.Null(parking.GetTargetParkingPlaceTrans());

        // From one past the end, at index 6, rolling back two gives index 4 (6 - 2), which is no
        // longer the last place.
        parking.RollbackParkingPlace(2);
        Assert.Same(parking.currentParkingPlacesTrans[4], parking.GetTargetParkingPlaceTrans());
        Assert.False(parking.LastParkingPlace());
    }

    [Fact]
    public void CoinTotalIsKeptBetweenRunsButThisRunsCountsAreNot()
    {
        Play.Start();
        // Only the coins added with true count toward this run's currentCoins (30); the total is
        // 30 + 20 - 5 = 45.
        CurrencyManager.Instance.AddCoin(30, true);
        CurrencyManager.Instance.AddCoin(20);
        CurrencyManager.Instance.SpendCoint(5);
        CurrencyManager.Instance.AddNearMiss();
        Assert.Equal(45, CurrencyManager.Instance.coinsValue);
        Assert.Equal(30, CurrencyManager.Instance.currentCoins);
        Assert.Equal(1, CurrencyManager.Instance.currentMisses);
        Assert.Equal("45", Play.Text("Board_MainMenu", "Text Coins"));

        // Restart keeps the prefs file, so the total of 45 comes back while the run's counts start
        // again from zero.
        Play.Restart();
        Assert.Equal(45, CurrencyManager.Instance.coinsValue);
        Assert.Equal(0, CurrencyManager.Instance.currentCoins);
        Assert.Equal("45", Play.Text("Board_MainMenu", "Text Coins"));
    }

    [Fact]
    public void WithoutAVideoTheContinuePopupShowsTheStatsAndNoThanks()
    {
        // With fill false the ad helper has no video to offer, so the popup shows the stats and
        // the way out, but neither Continue nor its countdown.
        Play.Start(fill: false);
        Play.Do(Play.Crash);
        Assert.Equal(BoardManager.Board.continueGamePopup, Play.Board);
        Assert.True(Play.Active("Stats"));
        Assert.True(Play.Active("Button NoThanks"));
        Assert.False(Play.Active("Button Continue"));
        Assert.False(Play.Active("TimerCircle"));
    }

    [Fact]
    public void AFailedVideoRestartsTheContinueCountdown()
    {
        Play.Start();
        Play.Do(Play.Crash);
        // Two seconds into the popup the countdown fill has drained to between 0.5 and 0.8.
        Play.Do("wait 2");
        Assert.InRange(ContinueGameController.Instance.gameoverPopupTimer.fillAmount, 0.5f, 0.8f);
        // Clearing fill only now lets Continue be offered but makes the video fail, which refills
        // the countdown instead of resuming play.
        ADHelper.fill = false;
        Play.Do("click Button Continue");
        Assert.Equal(BoardManager.Board.continueGamePopup, Play.Board);
        Assert.False(GameManager.Instance.gameIsRunning);
        Assert.InRange(ContinueGameController.Instance.gameoverPopupTimer.fillAmount, 0.95f, 1f);
    }

    [Fact]
    public void ABestScoreIsSavedOnlyWhenHigherAndACountWithoutNearMissesEndsInTheScaleUp()
    {
        Play.Start();
        // A stored best far above anything one level can score, so the win must leave it
        // unchanged.
        PlayerPrefs.SetInt("BestScore", 100000);
        // Disabling every train's Zone collider keeps this run free of near misses, which the
        // zero-miss assertion below relies on.
        foreach (LevelPlatform platform in Play.Find<ScenePrefabsManager>().levelPlatforms)
            foreach (Train train in platform.trains1)
                train.transform.Find("Zone").GetComponent<Collider>().enabled = false;
        Play.Do(Play.Win);
        Transform score = ResultScreenController.Instance.resultScreenAnim.scoreTrans[0];
        float peak = 0;
        // 240 steps is four seconds at the 60 steps per second Play.Until also assumes; the
        // score's largest x scale over that time is its peak.
        for (int i = 0; i < 240; i++)
        {
            Engine.Step();
            peak = Math.Max(peak, score.localScale.x);
        }
        Assert.Equal(0, CurrencyManager.Instance.currentMisses);
        Assert.InRange(peak, 1.2f, 1.3f);
        Assert.True(PointsManager.Instance.points > 32);
        Assert.Equal(100000, PlayerPrefs.GetInt("BestScore"));
    }
}
