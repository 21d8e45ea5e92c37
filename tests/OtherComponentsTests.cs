// The components in src/ that the game's scenes do not use, each placed in a scene of the
// stand-in (the game's own, started, where they need its managers).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its objects by hand in the started game scene and checks how these components
/// move, collide and switch themselves off.
/// </summary>
public class OtherComponentsTests
{
    /// <summary>
    /// Makes an object at a world position and adds the components in the given order.
    /// </summary>
    static GameObject Make(string name, Vector3 pos, params Type[] types)
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        foreach (Type type in types)
            go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Creates the object with its components, then parents it keeping its local values, so it sits
    /// at the parent's origin.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A ball parked until the run starts, as it would be after a level load.</summary>
    static FallingBall Ball(Vector3 pos)
    {
        // The body, collider and Trail child exist before FallingBall is added, and the kinematic
        // body holds the ball still until the run starts.
        GameObject go = Make("Ball", pos, typeof(Rigidbody2D), typeof(CircleCollider2D));
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        Child(go, "Trail", typeof(TrailRenderer));
        var ball = go.AddComponent<FallingBall>();
        ball.startPos = pos;
        return ball;
    }

    static BoxCollider2D Box(string name, Vector3 pos, float width, bool trigger = false)
    {
        var box = Make(name, pos, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        box.size = new Vector2(width, 1);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Gives a 6 by 1 collider and an Icon child; a FallingBallPowerup also gets start speed 0.
    /// </summary>
    static T Powerup<T>(string name, Vector3 pos) where T : Component
    {
        GameObject go = Make(name, pos, typeof(BoxCollider2D));
        go.GetComponent<BoxCollider2D>().size = new Vector2(6, 1);
        Child(go, "Icon");
        var powerup = go.AddComponent<T>();
        if (powerup is FallingBallPowerup moving)
            moving.startSpeed = 0;
        return powerup;
    }

    [Fact]
    public void TheFallingBallFallsPopsBubblesWhileHeldAndPicksUpCoins()
    {
        Play.Start();
        // With the coins of chunks 0 and 1 cleared, only the coin set up here can be picked up.
        CoinsController.Instance.DisableCoins(0);
        CoinsController.Instance.DisableCoins(1);
        FallingBall ball = Ball(new Vector3(0, 300, 0));
        // Creating a ball makes it the current active ball.
        Assert.Same(ball, GameManager.Instance.CurrentActiveBall);
        GameObject bubble = Make("Bubble", new Vector3(0, 296, 0), typeof(CircleCollider2D));
        for (int i = 0; i < 3; i++)
            Child(bubble, "Mesh" + i);
        bubble.AddComponent<FallingBallBubble>();
        GameObject marked = Make("Bubble", new Vector3(0, 270, 0), typeof(CircleCollider2D));
        for (int i = 0; i < 3; i++)
            Child(marked, "Mesh" + i);
        FallingBallBubble later = marked.AddComponent<FallingBallBubble>();
        Coin coin = CoinsController.Instance.GetComponentsInChildren<Coin>(true).First(c => !c.used);
        // The coin gets its own trigger circle of radius 3 before it is placed at y 285, in the
        // ball's path.
        var pickup = coin.gameObject.AddComponent<CircleCollider2D>();
        pickup.radius = 3;
        pickup.isTrigger = true;
        coin.Init(new Vector3(0, 285, 0), 0, false, 0);

        Play.Do("tap");
        Assert.True(ball.IsInGame());
        // Holding the button for 1.2 seconds lets the ball fall below 294, through the bubble at
        // 296, for one point; 0.8 seconds later the bubble is gone and the coin counted.
        Engine.SetMouseButton(true);
        Play.Do("wait 1.2");
        Engine.SetMouseButton(false);
        Assert.True(ball.transform.position.y < 294);
        Assert.Equal(1, PointsManager.Instance.points);
        Play.Do("wait 0.8");
        Assert.False(bubble.activeSelf);
        Assert.Equal(1, CurrencyManager.Instance.currentCoins);
        // The lower bubble is reached with the button up, so it is only marked and the points stay
        // at 1.
        Play.Do("wait 0.6");
        Assert.True(later.IsMarked);
        Assert.Equal(1, PointsManager.Instance.points);

        // A lone ball made bigger is back to its size when the level loads again.
        ball.Bigger();
        LevelManager.Instance.ReloadLevel();
        Play.Do("wait 1");
        Assert.False(ball.bigger);
        Assert.Equal(Vector3.one, ball.transform.localScale);
    }

    [Fact]
    public void ObstaclesEndTheBallUnlessItIsBiggerAndPowerupsChangeIt()
    {
        Play.Start();
        GameObject pieces = Make("Pieces", Vector3.zero, typeof(GameOverParticle));
        for (int i = 0; i < 2; i++)
            Child(pieces, "Piece" + i, typeof(SpriteRenderer), typeof(Rigidbody2D)).GetComponent<Rigidbody2D>().isKinematic = true;
        // The pool is kept inactive while its manager is added, so firstGameObjectObject is set
        // before the manager wakes.
        GameObject pool = Make("GameOverParticles", Vector3.zero);
        pool.SetActive(false);
        pool.AddComponent<FallingBallGameOverParticleManager>().firstGameObjectObject = pieces;
        pool.SetActive(true);
        FallingBall ball = Ball(new Vector3(0, 300, 0));
        Powerup<FallingBallPowerup>("Bigger", new Vector3(0, 297, 0)).type = FallingBallPowerup.Type.bigger;
        BoxCollider2D first = Box("Obstacle A", new Vector3(0, 292, 0), 6), second = Box("Obstacle B", new Vector3(0, 280, 0), 6);
        Box("LevelWin", new Vector3(0, 200, 0), 6, true);

        Play.Do("tap", "wait 1");
        // Find gives null once the Bigger powerup is gone, and null reads as false.
        Assert.False(GameObject.Find("Bigger"));
        // The bigger ball breaks the first obstacle and loses its size but lives; the second
        // obstacle at 280 ends it and is destroyed, and the break-apart pieces appear near y 280.
        Play.Do("wait 0.6");
        Assert.False(first.gameObject.activeSelf);
        Assert.False(ball.bigger);
        Assert.True(ball.gameObject.activeSelf);
        Play.Do("wait 0.6");
        Assert.False(ball.gameObject.activeSelf);
        Assert.True(second == null);
        Assert.InRange(pieces.transform.position.y, 278f, 282f);

        FallingBall other = Ball(new Vector3(0, 250, 0));
        Powerup<FallingBallPowerup>("Triple", new Vector3(0, 247, 0)).type = FallingBallPowerup.Type.triple;
        // The run is already going, so this ball's body is made dynamic by hand; passing the
        // triple powerup makes four balls in all, and within six more seconds the level is won.
        other.GetComponent<Rigidbody2D>().isKinematic = false;
        Play.Do("wait 1");
        Assert.Equal(4, GameManager.Instance.balls.Count);
        Play.Do("wait 6");
        Assert.True(GameManager.Instance.gameWin);
    }

    [Fact]
    public void PathsObstaclesAndPowerupsMoveAndBounce()
    {
        Play.Start();
        var obstacle = Make("Obstacle", new Vector3(0, 500, 0)).AddComponent<FallingBallObstacle>();
        var powerup = Powerup<FallingBallPowerup>("Powerup", new Vector3(0, 510, 0));
        powerup.GetComponent<BoxCollider2D>().enabled = false;
        GameObject mover = Make("Mover", new Vector3(0, 520, 0));
        var path = Make("Path", Vector3.zero).AddComponent<FallingBallMove>();
        path.moveType = FallingBallMove.MoveType.respawn;
        path.transToMove = new[] { mover.transform };
        path.moveToPointIndex = new[] { 1 };
        path.pathPoints = new[] { Make("P0", new Vector3(0, 520, 0)).transform, Make("P1", new Vector3(5, 520, 0)).transform };
        path.speed = 10;
        GameObject spinner = Make("Spinner", Vector3.zero);
        spinner.AddComponent<FallingBallRotate>().rotateVector = new Vector3(0, 0, 90);
        var parallax = Make("Parallax", Vector3.zero).AddComponent<FallingBallParallax>();
        parallax.posY0 = 0;
        parallax.posY1 = 10;

        // Over 1.5 seconds the obstacle and the powerup stay within x 0 to 11.5, and the obstacle
        // is mirrored to scale x -1.
        Play.Do("wait 1.5");
        Assert.InRange(obstacle.transform.position.x, 0, 11.5f);
        Assert.Equal(-1f, obstacle.transform.localScale.x);
        Assert.InRange(powerup.transform.position.x, 0, 11.5f);
        // At 10 units a second, the 5 units from P0 to P1 take 0.5 seconds, and the mover stays
        // between x 0 and 5.
        Assert.InRange(mover.transform.position.x, 0f, 5f);
        // Turning 90 degrees a second about z for 1.5 seconds gives 135 degrees, within one.
        Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 0, 135), spinner.transform.rotation), 1);
        // Factor 0.5, halfway between posY0 0 and posY1 10, gives y 5.
        parallax.SetFactor(0.5f);
        Assert.Equal(5f, parallax.transform.localPosition.y);
        // The path points can no longer be found by name.
        Assert.False(GameObject.Find("P0"));
    }

    [Fact]
    public void BreakApartPiecesResetAndSwitchThemselvesOff()
    {
        Play.Start();
        GameObject pieces = Make("Pieces", Vector3.zero, typeof(GameOverParticle));
        Transform piece = Child(pieces, "Piece", typeof(SpriteRenderer), typeof(Rigidbody2D)).transform;
        piece.localPosition = new Vector3(1, 0, 0);
        piece.gameObject.AddComponent<FallingBallGameOverParticle>();
        var particle = pieces.GetComponent<GameOverParticle>();
        // Init lets the piece fall below -1 within a second; Reset puts it back at (1, 0, 0).
        particle.Init();
        Play.Do("wait 1");
        Assert.True(piece.localPosition.y < -1);
        particle.Reset();
        Assert.Equal(new Vector3(1, 0, 0), piece.localPosition);
        // About six seconds on the piece has switched itself off, and enabling it again restores
        // its start position wherever it was moved.
        Play.Do("wait 6.1");
        Assert.False(piece.gameObject.activeSelf);
        piece.localPosition = new Vector3(3, 3, 0);
        piece.gameObject.SetActive(true);
        Assert.Equal(new Vector3(1, 0, 0), piece.localPosition);
    }

    [Fact]
    public void BricksAreMarkedByAClickAndDetonatedWithE()
    {
        Play.Start();
        Make("Input", Vector3.zero).AddComponent<InputManager>();
        Transform eye = Camera.main.transform;
        Vector3 at = eye.position + eye.forward * 10;
        // The brick sits ten units in front of the camera; Near is 3 units to its right and Far 8,
        // both without gravity.
        GameObject brick = Make("Brick", at, typeof(BoxCollider), typeof(MeshRenderer));
        brick.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        brick.AddComponent<Brick>();
        Rigidbody near = Make("Near", at + eye.right * 3, typeof(BoxCollider), typeof(Rigidbody)).GetComponent<Rigidbody>();
        Rigidbody far = Make("Far", at + eye.right * 8, typeof(BoxCollider), typeof(Rigidbody)).GetComponent<Rigidbody>();
        near.useGravity = far.useGravity = false;

        // E does nothing before a click marks the brick; once marked it turns red, and E removes
        // it, pushing Near away to the right and leaving Far at rest.
        Play.Do("key E");
        Assert.True(brick.activeSelf);
        Play.Do("tap");
        Assert.True(brick.GetComponent<Brick>().bomb);
        Assert.Equal(Color.red, brick.GetComponent<Renderer>().material.color);
        Play.Do("key E");
        Assert.False(brick.activeSelf);
        Assert.True(Vector3.Dot(near.velocity, eye.right) > 0);
        Assert.Equal(Vector3.zero, far.velocity);
    }

    [Fact]
    public void CameraShakeShakesAndSettlesAndTheProjectileTriggersItsAnimator()
    {
        Play.Start();
        GameObject cam = Make("ShakeCam", new Vector3(0, 5, 0), typeof(CameraShake));
        var caller = Make("Caller", Vector3.zero).AddComponent<CameraShakeCaller>();
        caller.ProjectileShakeDuration = 0.1f;
        caller.ProjectileShakeAmount = 0.5f;
        // Two frames after the caller's shake the camera is off (0, 5, 0) by at most the 0.5
        // amount; 0.6 seconds later it is back exactly.
        Engine.Step();
        Engine.Step();
        Assert.NotEqual(new Vector3(0, 5, 0), cam.transform.position);
        Assert.True(Vector3.Distance(new Vector3(0, 5, 0), cam.transform.position) <= 0.5f);
        Play.Do("wait 0.6");
        Assert.Equal(new Vector3(0, 5, 0), cam.transform.position);

        var projectile = Make("Projectile", Vector3.zero).AddComponent<CameraShakeProjectile>();
        projectile.CamerShakeAnimator = cam.AddComponent<Animator>();
        // ShakeCamera sets the CameraShakeTrigger trigger on the given animator.
        projectile.ShakeCamera();
        Assert.Equal("CameraShakeTrigger", projectile.CamerShakeAnimator.lastTrigger);
    }

    [Fact]
    public void DestroyMeRemovesItsObjectAfterItsTimer()
    {
        Play.Start();
        var doomed = Make("Doomed", Vector3.zero).AddComponent<destroyMe>();
        // With a one second timer the object still exists at 0.9 seconds and is gone by 1.1;
        // Unity's overloaded == reads a destroyed component as null.
        doomed.deathtimer = 1;
        Play.Do("wait 0.9");
        Assert.True(doomed != null);
        Play.Do("wait 0.2");
        Assert.True(doomed == null);
    }
}
