// The start, tap to play, shooting cars.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLoadingThenTheMenuWithLevelOneAndTheFirstLevelLaidOut()
    {
        // Half a second is still within the loading screen; 2.5 more seconds below bring the total
        // to the usual three.
        Play.Start(seconds: 0.5f);
        Assert.Equal(BoardManager.Board.loadingScreen, Play.Board);
        Assert.StartsWith("加载中", Play.Text("Board_Loading", "Text Loading"));

        Engine.Run(2.5f);
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Assert.Equal("关卡 1", Play.Text("Board_MainMenu", "Text Level"));
        Assert.Equal("0", Play.Text("Board_MainMenu", "Text Coins"));
        // The four platforms of the first level have 2, 6, 10 and 14 places, four more each time.
        Assert.Equal(new[] { 2, 6, 10, 14 }, Enumerable.Range(0, 4).Select(i => Play.Platform(i).parking.currentParkingPlacesTrans.Length));

        Transform spawn = Play.Platform(0).carSpawnPoint;
        Car[] queue = Play.Cars.Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Equal(10, queue.Length);
        // Car i waits 5.5 units behind the spawn point along its forward axis, so the fourth car
        // (i = 3) stands 16.5 units back.
        for (int i = 0; i < 10; i++)
            Assert.Contains(queue, c => Vector3.Distance(c.transform.position, spawn.position - spawn.forward * 5.5f * i) < 0.01f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ATapStartsTheRunOutsideTheIgnoredBandEvenAfterAReleaseClosedTheBarrier()
    {
        Play.Start();
        // A press at a quarter of the screen height falls in the band that does not start the run,
        // even after its release.
        Engine.mousePosition = new Vector3(540, Screen.height * 0.25f, 0);
        Engine.SetMouseButton(true);
        Engine.Run(0.2f);
        Assert.Equal(BoardManager.Board.mainMenu, Play.Board);
        Engine.SetMouseButton(false);
        Engine.Run(0.2f);

        // A press and release at mid-height, one frame each, is enough to leave the menu and start
        // the run.
        Engine.mousePosition = new Vector3(540, Screen.height * 0.5f, 0);
        Engine.SetMouseButton(true);
        Engine.Step();
        Engine.SetMouseButton(false);
        Engine.Step();
        Assert.Equal(BoardManager.Board.gameplay, Play.Board);
        Assert.True(GameManager.Instance.gameIsRunning);
    }

    [Fact]
    public void HeldInputShootsCarsInParkingOrderOnePerIntervalAndTheyPark()
    {
        Play.Start();
        var parked = new List<(Car car, Vector3 pos)>();
        foreach (Car car in Play.Cars)
            car.OnCarPark += c => parked.Add((c, c.transform.position));
        LevelPlatform platform = Play.Platform(0);
        Transform spawn = platform.carSpawnPoint;

        Engine.SetMouseButton(true);
        // The first held frame opens the barrier and shoots one car; the next comes only between
        // 0.1 and 0.2 seconds later.
        Engine.Step();
        Assert.True(platform.szlaban.glowGreen.enabled);
        Assert.Equal(1, Play.Cars.Count(c => c.used));
        Engine.Run(0.1f);
        Assert.Equal(1, Play.Cars.Count(c => c.used));
        Engine.Run(0.1f);
        Assert.Equal(2, Play.Cars.Count(c => c.used));
        Engine.SetMouseButton(false);
        Engine.Step();
        Assert.False(platform.szlaban.glowGreen.enabled);

        // Past the aim zone the first car turns toward its place while it drives on.
        Engine.Run(0.5f);
        // A used car past z = 32 has left the aim zone, yet it is still driving forward while
        // already turned toward its place.
        Car first = Play.Cars.First(c => c.used && c.transform.position.z > 32);
        Assert.Equal(Car.State.forward, first.state);
        Assert.True(Quaternion.Angle(Quaternion.identity, first.transform.rotation) > 1);

        // Two more seconds let both cars park, at places 0 and 1 in order, while the queue moves
        // up to refill the ten waiting cars, one of them at the spawn point.
        Engine.Run(2f);
        Assert.Equal(2, parked.Count);
        Assert.Equal(platform.parking.currentParkingPlacesTrans[0].position, parked[0].pos);
        Assert.Equal(platform.parking.currentParkingPlacesTrans[1].position, parked[1].pos);
        Car[] queue = Play.Cars.Where(c => c.gameObject.activeSelf && !c.used && c.state == Car.State.lerpToQueuePos).ToArray();
        Assert.Equal(10, queue.Length);
        Assert.Contains(queue, c => Vector3.Distance(c.transform.position, spawn.position) < 0.2f);
        Assert.Empty(Engine.exceptions);
    }
}
