// The components of the game's scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts the game scene through Play, runs it for set times or frames, and checks where
/// the UI and scene components are, their colours and whether they are active.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// Finds a child by a slash-separated path below the object named Canvas, such as
    /// Board_Shop/Top.
    /// </summary>
    static Transform Canvas(string path) => GameObject.Find("Canvas").transform.Find(path);

    [Fact]
    public void BoardsSlideAndFadeAndTheirButtonsWaitForTheSlide()
    {
        // At 1.25 seconds the shop's top is expected at its hidden position, while the menu's top
        // is still sliding in and the Shop button still ignores clicks.
        Play.Start(seconds: 1.25f);
        var shopTop = Canvas("Board_Shop/Top").GetComponent<GuiRectAnim>();
        Assert.Equal(shopTop.hidePosLocal, shopTop.transform.localPosition);
        var top = Canvas("Board_MainMenu/Top").GetComponent<GuiRectAnim>();
        Button shop = GameObject.Find("Button Shop").GetComponent<Button>();
        Assert.NotEqual(top.showPosLocal, top.transform.localPosition);
        Assert.False(shop.interactable);
        // At 2.75 seconds in all the slide has ended and the button is interactable.
        Engine.Run(1.5f);
        Assert.Equal(top.showPosLocal, top.transform.localPosition);
        Assert.True(shop.interactable);

        Image dimmer = Canvas("Board_Shop/Dimmer").GetComponent<Image>();
        Assert.False(dimmer.enabled);
        // 0.2 seconds after the click the dimmer is partway through its fade, with alpha strictly
        // between 0 and 1; 1.7 seconds after the click it is fully opaque.
        Play.Do("click Button Shop", "wait 0.2");
        Assert.InRange(dimmer.color.a, 0.01f, 0.99f);
        Play.Do("wait 1.5");
        Assert.Equal(1f, dimmer.color.a);

        Play.Do("click Button Back", "wait 2");
        Assert.False(dimmer.enabled);
        Assert.False(Canvas("Board_Shop/Top").gameObject.activeSelf);

        // Created inactive so that the component wakes only at SetActive(true), after
        // showShowAnimAtAwake and the parent are set; it then slides to the local origin.
        var entering = new GameObject("Entering", typeof(RectTransform));
        entering.SetActive(false);
        entering.transform.SetParent(GameObject.Find("Canvas").transform, false);
        var enteringAnim = entering.AddComponent<GuiRectAnim>();
        enteringAnim.showShowAnimAtAwake = true;
        entering.SetActive(true);
        Play.Do("wait 2");
        Assert.Equal(Vector3.zero, entering.transform.localPosition);
    }

    [Fact]
    public void TheSwitchesSlideAndTheBuyButtonPulsesAndShinesWhenAffordable()
    {
        Play.Start();
        CurrencyManager.Instance.AddCoin(500);
        Play.Do("click Button Shop");
        // After car 3 is unlocked its handle slides to x = 20: still between -19 and 19 at 0.1
        // seconds, and there at 0.4.
        ShopManager.Instance.Unlock(3);
        var handle = GameObject.Find("Item 3").transform.Find("Switch/Handle");
        Play.Do("wait 0.1");
        Assert.InRange(handle.localPosition.x, -19f, 19f);
        Play.Do("wait 0.3");
        Assert.Equal(20f, handle.localPosition.x);

        Transform buy = ShopManager.Instance.buyRandomButton.transform, glare = buy.Find("Shine/Glare");
        var scales = new List<float>();
        var glares = new List<float>();
        // With the 500 coins covering the price, over 180 frames the buy button's scale dips to
        // about 0.91 and returns to 1, and the glare passes the button's middle.
        for (int i = 0; i < 180; i++)
        {
            Engine.Step();
            scales.Add(buy.localScale.x);
            glares.Add(glare.localPosition.x);
        }
        Assert.InRange(scales.Min(), 0.9f, 0.92f);
        Assert.Equal(1f, scales.Max());
        Assert.Contains(glares, x => x > -200 && x < 200);

        // The purchase spends the coins, so ten seconds later the pulse has stopped at scale 1 and
        // the shine is off.
        ShopManager.Instance.ButtonBuyRandom();
        Play.Do("wait 10");
        Assert.Equal(1f, buy.localScale.x);
        Assert.False(buy.Find("Shine").gameObject.activeSelf);

        // The switch wakes before its Handle child exists and is never put under the canvas; it is
        // expected to disable itself without logging an exception.
        var untouched = new GameObject("Untouched", typeof(RectTransform), typeof(Image), typeof(GuiSwitch));
        new GameObject("Handle", typeof(RectTransform), typeof(Image)).transform.SetParent(untouched.transform, false);
        Play.Do("wait 0.5");
        Assert.False(untouched.GetComponent<GuiSwitch>().enabled);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheLoadingTapToPlayAndHandAnimationsRun()
    {
        Play.Start(seconds: 0.2f);
        var loading = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            loading.Add(Play.Text("Board_Loading", "Text Loading"));
        }
        // Superset takes the allowed set first: each text seen in the 60 frames must be one of the
        // three dotted forms.
        Assert.Superset(new HashSet<string> { "加载中.", "加载中..", "加载中..." }, loading);

        Play.Do("wait 3");
        Text tap = GameObject.Find("Text TapToPlay").GetComponent<Text>();
        Image hand0 = GameObject.Find("Hand0").GetComponent<Image>(), hand1 = GameObject.Find("Hand1").GetComponent<Image>();
        var alphas = new List<float>();
        var frames = new HashSet<bool>();
        for (int i = 0; i < 150; i++)
        {
            Engine.Step();
            alphas.Add(tap.color.a);
            // Exactly one hand image shows in each frame, and both show over the 150 frames, so
            // they alternate; the tap text's alpha meanwhile pulses from about a third up to
            // nearly 1.
            Assert.NotEqual(hand0.enabled, hand1.enabled);
            frames.Add(hand0.enabled);
        }
        Assert.InRange(alphas.Min(), 0.33f, 0.4f);
        Assert.InRange(alphas.Max(), 0.95f, 1f);
        Assert.Equal(2, frames.Count);
    }

    [Fact]
    public void TheCameraFollowsThePlatformsAndCirclesOnAWin()
    {
        Play.Start();
        var camera = Play.Find<FallingBallCamera>();
        // The camera's spot is the platform's deltaPos entry for its index, taken into world space
        // by that platform, to within half a unit.
        Assert.Equal(Play.Platform(0).transform.TransformPoint(camera.deltaPos[0]), camera.transform.position, new VectorNear(0.5f));
        Play.Do(Play.FirstPlatform);
        Assert.Equal(Play.Platform(1).transform.TransformPoint(camera.deltaPos[1]), camera.transform.position, new VectorNear(0.5f));

        Play.Do(Play.Win.Skip(4).ToArray());
        // Eight seconds after the win the camera hangs 360 units over the scene's centre, looking
        // straight down.
        Play.Do("wait 8");
        Vector3 centre = Play.Find<ScenePrefabsManager>().GetSceneCenterPos();
        Assert.Equal(new Vector3(centre.x, 360, centre.z), camera.transform.position, new VectorNear(1f));
        Assert.Equal(90f, camera.transform.eulerAngles.x, 0);
        Assert.False(Play.Platform(0).roadIn.gameObject.activeSelf);
    }

    [Fact]
    public void TheSceneryChainsAndTheColoursFollowTheLevel()
    {
        Play.Start(seconds: 0.1f);
        var colors = FallingBallColorManager.Instance;
        Color dimmer = GameObject.Find("GradientMask").GetComponent<SpriteRenderer>().material.GetColor("_ColorTop");
        // Only the green channel of the mask's top colour is compared with the first palette
        // entry.
        Assert.Equal(colors.colors[0].gradientUp.g, dimmer.g);
        Engine.Run(2.9f);
        ScenePrefab[] pieces = Play.Find<ScenePrefabsManager>().scenePrefabs;
        // The pieces are chained: starting from (0, -63, 80), each begins where the previous one's
        // endTrans is, within 0.01.
        Assert.Equal(new Vector3(0, -63, 80), pieces[0].transform.position);
        for (int i = 1; i < pieces.Length; i++)
            Assert.Equal(pieces[i - 1].endTrans.position, pieces[i].transform.position, new VectorNear(0.01f));
        Assert.Equal(colors.colors[0].gradientUp, colors.bgGradientMaterial.GetColor("_ColorTop"));
        Assert.Equal(colors.FogColorMainMenu(), Camera.main.backgroundColor);
        Play.Do("tap");
        Assert.Equal(colors.FogColorGameplay(), Camera.main.backgroundColor);

        // Level index 4 is expected to take the second palette entry after the reload.
        LevelManager.currentLevelID = 4;
        Play.Restart();
        Assert.Equal(colors.colors[1].gradientDown, FallingBallColorManager.Instance.bgGradientMaterial.GetColor("_ColorBot"));
    }

    [Fact]
    public void ExplosionsAndParticlesComeFromPools()
    {
        Play.Start();
        Explosion[] pool = ExplosionManager.Instance.GetComponentsInChildren<Explosion>(true);
        Assert.Equal(30, pool.Length);
        // There are 31 calls on a pool of 30, so the last reuses pool[0]: asked for at (30, 10,
        // 0), it is placed one unit lower, at (30, 9, 0).
        for (int i = 0; i < 31; i++)
            ExplosionManager.Instance.ShowExplosion(new Vector3(i, 10, 0), 0);
        Assert.All(pool, e => Assert.True(e.gameObject.activeSelf));
        Assert.Equal(new Vector3(30, 9, 0), pool[0].transform.position);

        PlatformParticles particles = Play.Platform(2).platformParticles;
        particles.ShowParticles();
        // Without true, GetComponentsInChildren counts only active systems: one at once, three
        // half a second later.
        Assert.Single(particles.GetComponentsInChildren<ParticleSystem>());
        Play.Do("wait 0.5");
        Assert.Equal(3, particles.GetComponentsInChildren<ParticleSystem>().Length);

        ResultPageParticleController result = ResultScreenController.Instance.resultScreenAnim.resultScreenParticles;
        result.Enable();
        Play.Do("wait 2");
        Assert.All(result.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        result.Disable();
        Assert.False(result.gameObject.activeSelf);
    }

    [Fact]
    public void DriftingCarsLeaveSkidmarksInARing()
    {
        Play.Start();
        Play.Do("tap", "wait 2");
        // AddSkidMark returns the slot it filled, and the loop passes the previous slot as the
        // last argument. Every slot after the first is filled up to maxMarks - 1, so the next mark
        // wraps to 0, as it also does after ClearSkidmarks.
        int next = Skidmarks.Instance.AddSkidMark(Vector3.zero, 2f, -1);
        Assert.True(next > 0);
        for (int i = next + 1; i < Skidmarks.Instance.maxMarks; i++)
            Assert.Equal(i, Skidmarks.Instance.AddSkidMark(Vector3.zero, 1f, i - 1));
        Assert.Equal(0, Skidmarks.Instance.AddSkidMark(Vector3.zero, 1f, -1));
        Skidmarks.Instance.ClearSkidmarks();
        Assert.Equal(0, Skidmarks.Instance.AddSkidMark(Vector3.zero, 1f, -1));
    }

    [Fact]
    public void TheMovingParkingMovesOnceTheRunStarts()
    {
        Play.Start();
        Transform floor = Play.Platform(0).GetComponentInChildren<MovingParking>().transform;
        Material[] materials = floor.GetComponent<Renderer>().materials;
        Color litColor = materials[1].color;
        // The floor stays put on the menu; half a second after the tap it has risen only partway,
        // under 0.05, with its second material still lit, and later that material matches the
        // first.
        Play.Do("wait 1");
        Assert.Equal(Vector3.zero, floor.localPosition);
        Play.Do("tap", "wait 0.5");
        Assert.InRange(floor.localPosition.y, 0.001f, 0.049f);
        Assert.Equal(litColor, materials[1].color);
        Play.Do("wait 1.5");
        Assert.Equal(materials[0].color, materials[1].color);
    }
}
