// The "Levels" scene: four platforms laid along +z, where cars drive along world z. Each platform
// has its barrier, spawn point with the queue behind it, win coin places, a train beside the road
// whose zone reaches over it (a near miss for every passing car), a train crossing the road, a
// parking of 32 places in the 2 x 2 groups Parking.Awake expects, and an organizer past the parking
// that catches the cars leaving it. A platform is 160 units long, so the
// next platform's queue (60.5 units behind its spawn point) stays clear of this one's organizer.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    const float PlatformLength = 160;

    static void BuildLevels()
    {
        var manager = Add<ScenePrefabsManager>("ScenePrefabsManager");
        manager.levelPlatforms = Each(4, i => Platform(i, manager.transform));
        manager.scenePrefabs = Each(3, i =>
        {
            var piece = Add<ScenePrefab>("Scenery" + i, manager.transform);
            piece.endTrans = Obj("End", piece.transform, 0, 0, 200).transform;
            return piece;
        });
    }

    static LevelPlatform Platform(int index, Transform parent)
    {
        var platform = Add<LevelPlatform>("Platform" + index, parent, 0, 0, index * PlatformLength);
        Transform t = platform.transform;
        platform.roadIn = Obj("RoadIn", t, 0, 0, -20).transform;
        platform.carSpawnPoint = Obj("SpawnPoint", t).transform;
        platform.szlaban = Add<Szlaban>("Szlaban", t, 0, 0, 3);
        platform.szlaban.glowGreen = Add<SpriteRenderer>("GlowGreen", platform.szlaban.transform);
        platform.winCoinPlaces = new[] { Obj("WinCoin0", t, 0, 0.5f, 6).transform, Obj("WinCoin1", t, 0, 0.5f, 9).transform };

        // The first platform's crossing train sets off farther away, so a level's first shots pass
        // before it comes.
        float start = index == 0 ? -40 : -14;
        Train crossing = MakeTrain("TrainCrossing", t, start, 22, 4, Vector3.zero, new Vector3(10, 3, 8), new Vector3(0, 2, 0));
        var move = platform.gameObject.AddComponent<FallingBallMove>();
        move.moveType = FallingBallMove.MoveType.loop;
        move.transToMove = new[] { crossing.transform };
        move.moveToPointIndex = new[] { 1 };
        move.pathPoints = new[] { Obj("PathA", t, start, 1, 22).transform, Obj("PathB", t, 14, 1, 22).transform };
        move.speed = 5;
        platform.trains1 = new[] { MakeTrain("TrainBeside", t, -5, 14, 2, new Vector3(2.5f, 0, 0), new Vector3(5, 3, 4), new Vector3(5, -0.5f, 0)), crossing };

        var aim = Add<BoxCollider>("AimZone", t, 0, 0, 30);
        aim.isTrigger = true;
        aim.size = new Vector3(4, 4, 2);
        aim.gameObject.AddComponent<StartToAimPlace>();

        platform.parking = BuildParking(t, index == 0);

        platform.carOrganizer = Add<CarOrganizer>("Organizer", t, 0, 0, 90);
        platform.carOrganizer.myChunk = index;
        foreach (float side in new[] { -8f, 8f })
        {
            var catcher = platform.carOrganizer.gameObject.AddComponent<BoxCollider>();
            catcher.isTrigger = true;
            catcher.center = new Vector3(side, 0, 0);
            catcher.size = new Vector3(12, 4, 6);
        }

        platform.platformParticles = Add<PlatformParticles>("PlatformParticles", t, 0, 5, 60);
        Particles("Firework", platform.platformParticles.transform, 3);
        return platform;
    }

    /// <summary>A train box, its near-miss zone, and one coin spot.</summary>
    static Train MakeTrain(string name, Transform parent, float x, float z, float width, Vector3 zoneCenter, Vector3 zoneSize, Vector3 coinSpot)
    {
        var train = Add<Train>(name, parent, x, 1, z);
        var body = train.gameObject.AddComponent<BoxCollider>();
        body.size = new Vector3(width, 3, 4);
        var zone = Add<BoxCollider>("Zone", train.transform);
        zone.isTrigger = true;
        zone.center = zoneCenter;
        zone.size = zoneSize;
        train.coinPosHelperA = Obj("CoinPosHelperA", train.transform, coinSpot.x, coinSpot.y, coinSpot.z).transform;
        return train;
    }

    /// <summary>
    /// 32 places facing +z in four columns (x -4, 4, -8, 8), eight rows from z 40 to 82. Every size
    /// fills the rows from the one nearest the organizer back, inner columns first, so the parked
    /// cars reach the organizer soon after they set off.
    /// </summary>
    static Parking BuildParking(Transform platform, bool moving)
    {
        Transform circle = Obj("ParkingCircle", platform, 0, 0, 61).transform;
        if (moving)
        {
            var floor = Add<MeshRenderer>("ParkingFloor", circle);
            floor.sharedMaterials = new[] { Mat("ParkingFloor"), Mat("ParkingFloorLit") };
            floor.sharedMaterials[0].color = Color.gray;
            floor.gameObject.AddComponent<MovingParking>();
        }
        var parking = Add<Parking>("Parking", circle);
        float[] columns = { -4, 4, -8, 8 };
        for (int half = 0; half < 2; half++)
        {
            Transform group = Obj("P" + (2 - half), parking.transform).transform;
            for (int g = 0; g < 2; g++)
            {
                Transform places = Obj("P" + (2 - half) + "_" + g, group).transform;
                for (int row = 0; row < 8; row++)
                    Obj("Place" + row, places, columns[half * 2 + g], 0, 40 + 6 * row - 61);
            }
        }
        var order = new List<string>();
        for (int row = 7; row >= 0; row--)
            for (int column = 0; column < 4; column++)
                order.Add((column * 8 + row).ToString());
        int[] sizes = { 2, 6, 10, 14, 16, 20, 24, 28, 32 };
        parking.parkingTypeOrder = Each(sizes.Length, i => string.Join(";", order.GetRange(0, sizes[i])));
        parking.parkingTypeScale = Each(sizes.Length, i => 0.6f + 0.05f * i);
        parking.parkingMarginToScale = Obj("ParkingMargin", platform, 0, 0, 61).transform;
        return parking;
    }
}
