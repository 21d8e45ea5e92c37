// Gameplay: platform done, coins, crash, continue, restart, near miss, win.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays the level through Play's scripted taps and waits, then checks the game state,
/// the boards shown and their texts.
/// </summary>
public class GameplayTests
{
    [Fact]
    public void AFullPlatformSendsItsCarsThroughTheOrganizerToTheNextQueue()
    {
        Play.Start();
        var parked = new List<Car>();
        // OnCarPark hands over each car as it parks, so parked keeps the cars in the order they
        // parked.
        foreach (Car car in Play.Cars)
            car.OnCarPark += parked.Add;
        Play.Do("tap", "wait 0.5", "tap");
        // Runs until the level moves on to chunk 1, at which point the transition to the next
        // platform has begun.
        Play.Until(() => LevelManager.currentLevelChunkID == 1);

        Assert.True(GameManager.Instance.transitionToAnotherPlatform);
        Assert.EndsWith("赞!", CarsCannon.Instance.wowTxtText.text);
        Assert.True(Play.Active("Text Wow"));
        Engine.Run(0.3f);
        Assert.Contains(Play.Platform(0).platformParticles.GetComponentsInChildren<ParticleSystem>(), p => p.gameObject.activeSelf);
        // One of three chunks is done, so the steps bar is at 1/3 to three places; indicator 1 is
        // on and indicator 2 still off.
        Assert.Equal(1f / 3, LevelManager.Instance.levelStepsFill.fillAmount, 3);
        Assert.True(LevelManager.Instance.chunkIndicators[1].activeSelf);
        Assert.False(LevelManager.Instance.chunkIndicators[2].activeSelf);

        // 3.3 seconds after the chunk changed, the first two parked cars queue on platform 1, 5.5
        // units apart along -forward: car 0 at the spawn point and car 1 at spawn - 5.5 * forward,
        // each within 0.2.
        Engine.Run(3f);
        Transform spawn = Play.Platform(1).carSpawnPoint;
        for (int i = 0; i < 2; i++)
            Assert.Equal(spawn.position - spawn.forward * 5.5f * i, parked[i].transform.position, new VectorNear(0.2f));
        // The camera now follows platform 1, input is back on, and trains show on platform 2 while
        // platform 0's are off.
        Assert.Same(Play.Platform(1).transform, Play.Find<FallingBallCamera>().targetTrans);
        Assert.False(GameManager.Instance.transitionToAnotherPlatform);
        Assert.True(CarsCannon.Instance.allowInput);
        Assert.True(Play.Platform(2).trains1[1].gameObject.activeSelf);
        Assert.False(Play.Platform(0).trains1[0].gameObject.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ACarDrivingThroughCoinsCollectsTheirValueTimesItsBodysMultiplier()
    {
        Play.Start();
        // With chunk 0's coins cleared, only the two coins set up here can be collected.
        CoinsController.Instance.DisableCoins(0);
        Car first = Play.Cars.First(c => c.gameObject.activeSelf && Vector3.Distance(c.transform.position, Play.Platform(0).carSpawnPoint.position) < 0.01f);
        // The active car standing on platform 0's spawn point gets body 5 before the tap.
        first.SetCarBody(5);
        Coin[] free = CoinsController.Instance.GetComponentsInChildren<Coin>(true).Where(c => !c.used).Take(2).ToArray();
        free[0].Init(new Vector3(0, 0.5f, 20), 0, true, 0);
        free[1].Init(new Vector3(0, 0.5f, 24), 0, false, 0);

        Play.Do("tap", "wait 1");
        // 33 is the expected pay for these two coins with body 5; it shows in the run's count, the
        // saved total and the HUD alike.
        Assert.Equal(33, CurrencyManager.Instance.currentCoins);
        Assert.Equal(33, CurrencyManager.Instance.coinsValue);
        Assert.Equal("33", Play.Text("Board_Gameplay", "Text Coins"));

        // A coin placed again while its pickup animation runs stays where it is put.
        free[1].Init(new Vector3(30, 0.5f, 24), 0, false, 0);
        Play.Do("wait 2");
        Assert.True(free[1].used && free[1].gameObject.activeSelf);
    }

    [Fact]
    public void HittingATrainExplodesTheCarAndShowsTheContinuePopupWithTheRunsFigures()
    {
        Play.Start();
        // A crash ends the run and opens the continue popup, with one crashed car and an explosion
        // playing.
        Play.Do(Play.Crash);
        Assert.True(GameManager.Instance.gameOver);
        Assert.Equal(BoardManager.Board.continueGamePopup, Play.Board);
        Assert.Equal(1, CarsCannon.Instance.crashedCars);
        Assert.Contains(ExplosionManager.Instance.GetComponentsInChildren<Explosion>(), e => e.gameObject.activeSelf);

        int parked = CarsCannon.Instance.GetParkedCars();
        // The level has 32 cars: with 10 parked the progress is 10 * 100 / 32 = 31.25, rounded to
        // 31%.
        Assert.Equal("完成进度 " + Mathf.RoundToInt(parked * 100f / 32) + "%", Play.Text("Board_ContinueGame", "Text Parked"));
        Assert.Equal("关卡 1", Play.Text("Board_ContinueGame", "Text Level"));
        Assert.Equal(parked.ToString(), Play.Text("Board_ContinueGame", "Text ParkedCars"));
        Assert.Equal(CurrencyManager.Instance.currentMisses.ToString(), Play.Text("Board_ContinueGame", "Text Misses"));
        Assert.Equal(CurrencyManager.Instance.currentCoins.ToString(), Play.Text("Board_ContinueGame", "Text CoinsCount"));
    }

    [Fact]
    public void WatchingTheVideoResumesTheRunWithTheCrashedCarsPlaceFree()
    {
        Play.Start();
        Play.Do(Play.FirstPlatform);
        Parking parking = Play.Platform(1).parking;
        // The target place is read before the tap that ends in a crash; after that the parking
        // points to another place.
        Play.Do("wait 4.45");
        Transform crashedCarsPlace = parking.GetTargetParkingPlaceTrans();
        Play.Do("tap", "wait 2");
        Assert.NotSame(crashedCarsPlace, parking.GetTargetParkingPlaceTrans());
        Assert.True(Play.Active("TimerCircle"));
        // The popup's timer circle counts down from full while the offer stands.
        Assert.True(ContinueGameController.Instance.gameoverPopupTimer.fillAmount < 1f);

        Play.Do("click Button Continue");
        Assert.Equal(BoardManager.Board.gameplay, Play.Board);
        Assert.True(GameManager.Instance.gameIsRunning);
        // Continuing gives the crashed car's place back as the target, clears the crash count and
        // turns input on 1.5 seconds later.
        Assert.Same(crashedCarsPlace, parking.GetTargetParkingPlaceTrans());
        Assert.Equal(0, CarsCannon.Instance.crashedCars);
        Play.Do("wait 1.5");
        Assert.True(CarsCannon.Instance.allowInput);
    }

    [Fact]
    public void NoThanksReloadsTheLevelAndReturnsToTheMenu()
    {
        Play.Start();
        Play.Do(Play.Crash);
        // Declining reloads the level: chunk 0, an empty steps bar, the first parking place as
        // target and ten active cars, and the next tap starts a run.
        Play.Do("wait 2", "click Button NoThanks", "wait 3");
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Assert.False(GameManager.Instance.gameIsRunning);
        Assert.Equal(0, LevelManager.currentLevelChunkID);
        Assert.Equal(0f, LevelManager.Instance.levelStepsFill.fillAmount);
        Assert.False(LevelManager.Instance.chunkIndicators[1].activeSelf);
        Assert.Same(Play.Platform(0).parking.currentParkingPlacesTrans[0], Play.Platform(0).parking.GetTargetParkingPlaceTrans());
        Assert.Equal(10, Play.Cars.Count(c => c.gameObject.activeSelf));
        Play.Do("tap");
        Assert.Equal(BoardManager.Board.gameplay, Play.Board);
    }

    [Fact]
    public void PassingATrainsZoneCountsANearMissUnlessTheCarCrashesWithinATenth()
    {
        Play.Start();
        // 0.3 seconds after the first tap the car has passed a train's zone: one near miss is
        // counted and its label shows.
        Play.Do("tap", "wait 0.3");
        Assert.Equal(1, CurrencyManager.Instance.currentMisses);
        Assert.True(Play.Active("NearMiss"));

        Play.Do("wait 0.2", "tap", "wait 10");
        // The misses counted so far are read before the shot that crashes.
        int misses = CurrencyManager.Instance.currentMisses;
        Play.Do("tap", "wait 1");
        Assert.Equal(1, CarsCannon.Instance.crashedCars);
        // Only the train beside the road counts: the crossing train's zone leads into the crash.
        Assert.Equal(misses + 1, CurrencyManager.Instance.currentMisses);
    }

    [Fact]
    public void WinningShowsTheResultsCountsThePointsAndNextStartsLevelTwo()
    {
        Play.Start();
        // Winning shows the result board with 32 cars, the near misses and the coins.
        Play.Do(Play.Win);
        Assert.True(GameManager.Instance.gameWin);
        Assert.Equal(BoardManager.Board.resultScreen, Play.Board);
        Assert.Equal("关卡 1", Play.Text("Board_Result", "Text Level"));
        Assert.Equal("32", Play.Text("Board_Result", "Text Cars"));
        int misses = CurrencyManager.Instance.currentMisses, coins = CurrencyManager.Instance.currentCoins;
        Assert.Equal(misses.ToString(), Play.Text("Board_Result", "Text NearMisses"));
        Assert.Equal(coins.ToString(), Play.Text("Board_Result", "Text Coins"));
        // The score sums cars, misses and coins, for example 32 + 3 + 20 = 55, and counts up: the
        // 240 frames must show more than three values before it settles on the total, which is
        // also saved as BestScore.
        int total = 32 + misses + coins;
        var counted = new HashSet<int>();
        for (int i = 0; i < 240; i++)
        {
            Engine.Step();
            counted.Add(PointsManager.Instance.points);
        }
        Assert.True(counted.Count > 3);
        Assert.Equal(total, PointsManager.Instance.points);
        Assert.Equal(total.ToString(), Play.Text("Board_Result", "Text Score"));
        Assert.Equal(total, PlayerPrefs.GetInt("BestScore"));
        Assert.All(LevelWinParticles.Instance.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));

        // Next starts level index 1, shown as level 2 after a restart, whose first platform has
        // six parking places.
        Play.Do("click Button Get", "wait 2", "click Button Next", "wait 3");
        Assert.Equal(1, LevelManager.currentLevelID);
        Assert.Equal(BoardManager.Board.gameplay, Play.Board);
        Assert.True(GameManager.Instance.gameIsRunning);
        Assert.Equal(6, Play.Platform(0).parking.currentParkingPlacesTrans.Length);

        Play.Restart();
        Assert.Equal("关卡 2", Play.Text("Board_MainMenu", "Text Level"));
        Assert.Empty(Engine.exceptions);
    }
}

/// <summary>
/// Compares vectors by their distance, within the given tolerance, for xUnit's Assert.Equal.
/// </summary>
public class VectorNear : IEqualityComparer<Vector3>
{
    readonly float tolerance;
    public VectorNear(float tolerance) { this.tolerance = tolerance; }
    public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= tolerance;
    /// <summary>
    /// Every vector hashes to 0, since near vectors could otherwise land in different hash buckets;
    /// only Equals decides.
    /// </summary>
    public int GetHashCode(Vector3 v) => 0;
}
