// The "Main" scene: managers, the camera, the canvas with the nine boards in BoardManager.Board
// order, the car and coin templates.
using System;
using UnityEngine;
using UnityEngine.UI;
using Dir = GuiRectAnim.AnimDirection;

public static partial class Scenes
{
    /// <summary>Shop pages: item ids [min, max), coin multiplier and price of a random unlock.</summary>
    static readonly int[] PageMin = { 0, 3, 5, 7 }, PageMax = { 3, 5, 7, 8 };
    /// <summary>
    /// Both arrays are indexed by page, like PageMin and PageMax. For example, page 2 covers ids 5
    /// and 6, multiplies coins by 3 and prices a random unlock at 2000.
    /// </summary>
    static readonly int[] PageMultiplier = { 1, 2, 3, 5 }, PagePrice = { 500, 1000, 2000, 5000 };
    /// <summary>
    /// Equals the last PageMax entry. The car bodies, prices, sprites and slider items are all
    /// counted up to it, so ids 0 to 7 each have a page.
    /// </summary>
    const int ShopItems = 8;

    /// <summary>
    /// PageMin rises, so the last index whose min is at or below id is the page holding id. For id
    /// 4, mins 0 and 3 qualify and the result is 1; for id 7 it is 3. Only ids 0 to 7 reach this
    /// method here.
    /// </summary>
    static int PageOf(int id) => Array.FindLastIndex(PageMin, min => id >= min);

    /// <summary>
    /// Creates the managers as root objects first, so the camera, templates and boards built
    /// afterwards can be handed to them by reference.
    /// </summary>
    static void BuildMain()
    {
        var game = Add<GameManager>("GameManager");
        Add<CurrencyManager>("CurrencyManager");
        var boards = Add<BoardManager>("BoardManager");
        var levels = Add<LevelManager>("LevelManager");
        var sfx = Add<FallingBallSfxManager>("SfxManager");
        var colors = Add<FallingBallColorManager>("ColorManager");
        var plugins = Add<PluginsBinding>("PluginsBinding");
        var shop = Add<ShopManager>("ShopManager");
        var points = Add<PointsManager>("PointsManager");
        var daily = Add<DailyBonusManager>("DailyBonusManager");
        var rateMe = Add<RateMeController>("RateMeController");
        var cannon = Add<CarsCannon>("CarsCannon");
        var coins = Add<CoinsController>("CoinsController");
        var explosions = Add<ExplosionManager>("ExplosionManager");
        var nearMiss = Add<NearMissAnimManager>("NearMissAnimManager");
        // CurrencyManager and Skidmarks keep no reference, since nothing built here sets their
        // fields.
        Add<Skidmarks>("Skidmarks");
        // Adds Fireworks0 and Fireworks1 under the LevelWinParticles object, at local x 0 and 2.
        Particles("Fireworks", Add<LevelWinParticles>("LevelWinParticles").transform, 2);

        // The start position equals deltaPos[0], so the camera already sits at the first offset.
        var camera = Obj("Main Camera", null, 0, 40, -40);
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<FallingBallCamera>();
        // deltaPos, deltaRot and stateSpeed are parallel arrays of five, indexed alike. The fourth
        // entry pairs a zero offset with speed 1. A change to one array's length must be matched
        // in the other two.
        follow.deltaPos = new[] { new Vector3(0, 40, -40), new Vector3(0, 50, -30), new Vector3(0, 50, -30), Vector3.zero, new Vector3(0, 50, -30) };
        // Every entry gets the same 45-degree tilt about x.
        follow.deltaRot = Each(5, i => new Vector3(45, 0, 0));
        follow.stateSpeed = new[] { 2f, 3f, 3f, 1f, 2f };

        colors.bgGradientMaterial = Mat("BgGradient");
        // Three settings, each giving an upper and a lower gradient colour.
        colors.colors = new[]
        {
            new FallingBallColorManager.ColorSettings { gradientUp = new Color(0.4f, 0.7f, 1f), gradientDown = new Color(0.1f, 0.2f, 0.5f) },
            new FallingBallColorManager.ColorSettings { gradientUp = new Color(1f, 0.7f, 0.4f), gradientDown = new Color(0.5f, 0.2f, 0.1f) },
            new FallingBallColorManager.ColorSettings { gradientUp = new Color(0.6f, 1f, 0.5f), gradientDown = new Color(0.1f, 0.4f, 0.2f) },
        };
        // As a child of the camera at local z 10, the mask stays 10 units in front of it wherever
        // the camera moves.
        var mask = Obj("GradientMask", camera.transform, 0, 0, 10);
        mask.AddComponent<SpriteRenderer>().sharedMaterial = Mat("GradientMask");
        mask.AddComponent<GradientMaskController>().colorManager = colors;

        // One silent clip per ClipType: Enum.GetNames gives the count, and casting each index back
        // names the clip after its member. The names line up only while the enum's values run from
        // 0 to n-1. Each clip holds one sample on one channel at 44100 Hz and is not streamed.
        sfx.clips = Each(Enum.GetNames(typeof(FallingBallSfxManager.ClipType)).Length,
            i => AudioClip.Create(((FallingBallSfxManager.ClipType)i).ToString(), 1, 1, 44100, false));
        plugins.editorEndGameAdTest = Obj("EditorEndGameAdTest", plugins.transform);

        // The car and coin templates are built before the canvas because they hang under the
        // cannon and coins controllers, not under the UI.
        BuildCar(cannon);
        BuildCoin(coins);
        // The explosion template is a plain child object with an Explosion component and one
        // particle system, Sparks0.
        explosions.firstExplosion = Obj("Explosion", explosions.transform);
        explosions.firstExplosion.AddComponent<Explosion>();
        Particles("Sparks", explosions.firstExplosion.transform, 1);

        // The canvas is a root rect of 1080 by 1920. Board and the full-width slider pages reuse
        // that size.
        var canvas = Rect("Canvas", null, 0, 0, 1080, 1920);
        canvas.gameObject.AddComponent<Canvas>();
        // Inserting or reordering an entry shifts the index of every later board. The seventh
        // entry is a bare dimmed board made by Board alone, with no content.
        boards.boards = new[]
        {
            MainMenu(canvas, game, levels, sfx, shop),
            ContinueGame(canvas),
            Shop(canvas, shop),
            Loading(canvas),
            Gameplay(canvas, levels, points),
            Result(canvas),
            Board("Board_WaitForPM", canvas, true),
            DailyBonus(canvas, daily),
            RateMe(canvas, rateMe),
        };

        // Hidden at start and sliding up from y 300. The cannon receives both the animation and
        // the text label inside it.
        var wow = Panel("Wow", canvas, 300, Dir.up, true);
        cannon.wowTxtAnim = wow;
        cannon.wowTxtText = Label("Text Wow", wow.transform, 0);

        // The popup sits 200 below the canvas centre and is handed over as the near-miss template
        // object.
        var popup = Rect("NearMiss", canvas, 0, -200);
        nearMiss.firstObject = popup.gameObject;
        var popupAnim = popup.gameObject.AddComponent<NearMissTxtAnim>();
        // The popup scales from half size to full size and then to zero.
        popupAnim.scale0 = Vector3.one * 0.5f;
        popupAnim.scale1 = Vector3.one;
        popupAnim.scale2 = Vector3.zero;
        UI<Image>("Bg", popup);
        Label("Text NearMiss", popup, 0, "NEAR MISS");

        // The bonus effect sits 500 above centre and has one linear curve from (0, 0) to (1, 1).
        var bonus = Rect("BonusEffect", canvas, 0, 500).gameObject.AddComponent<BonusEffectController>();
        UI<Image>("Bonus", bonus.transform);
        bonus.anims = new[] { AnimationCurve.Linear(0, 0, 1, 1) };

        // At y -900 on a 1920-high canvas, the banner lies 60 units inside the bottom edge. It
        // lists the result screen and the continue popup as the boards that show it.
        var banner = Rect("Banner", canvas, 0, -900).gameObject.AddComponent<BannerController>();
        banner.boardsWithBanner = new[] { BoardManager.Board.resultScreen, BoardManager.Board.continueGamePopup };
        banner.editorBannerTest = Rect("EditorBannerTest", banner.transform).gameObject;
    }

    /// <summary>The template car: one body per shop item, each with the page's coin multiplier.</summary>
    static void BuildCar(CarsCannon cannon)
    {
        cannon.buforLength = 43;
        // At z -1000, the template lies far behind the Levels platforms, whose nearest object,
        // RoadIn, is at z -20.
        var car = Add<Car>("Car", cannon.transform, 0, 0, -1000);
        var capsule = car.gameObject.AddComponent<CapsuleCollider>();
        // A direction of 2 is the z axis, so the capsule runs along the car's length, the axis
        // cars drive on.
        capsule.direction = 2;
        var body = car.gameObject.AddComponent<Rigidbody>();
        // Kinematic and without gravity, so the body moves only when a script moves it, not under
        // physics forces.
        body.isKinematic = true;
        body.useGravity = false;
        car.stopLightOn = Color.red;
        // The off colour is a dark red, so an unlit stop light still reads as red.
        car.stopLightOff = new Color(0.3f, 0, 0);
        car.carParent = Obj("CarParent", car.transform).transform;
        car.body = Obj("Body", car.carParent).transform;
        // DisabledBodies is a sibling of CarParent, not a child. Every body is given this same
        // transform as its disabled parent.
        Transform disabled = Obj("DisabledBodies", car.transform).transform;
        // One Material instance of each kind is shared by all eight bodies, so a colour change on
        // one shows on every body.
        Material paint = Mat("CarBody"), stoplight = Mat("CarStoplight");
        for (int id = 0; id < ShopItems; id++)
        {
            var carBody = Add<CarBody>("Body" + id, car.body);
            Transform t = carBody.transform;
            carBody.bodyTrans = Add<MeshRenderer>("Mesh", t).transform;
            // GetComponent finds the MeshRenderer that Add put on bodyTrans's object just above.
            carBody.bodyTrans.GetComponent<MeshRenderer>().sharedMaterials = new[] { paint, stoplight };
            // Wheels sit at x -1 and 1, 1.5 units behind the body's origin.
            carBody.wheelsTrans = new[] { Obj("WheelL", t, -1, 0, -1.5f).transform, Obj("WheelR", t, 1, 0, -1.5f).transform };
            carBody.glowObject = Obj("Glow", t);
            carBody.capsuleColliderHeight = 4;
            carBody.capsuleColliderRadius = 1;
            carBody.disabledBodyParent = disabled;
            // Ids 0 to 2 get 1, ids 3 and 4 get 2, ids 5 and 6 get 3, and id 7 gets 5.
            carBody.myCoinMultiplier = PageMultiplier[PageOf(id)];
        }
        cannon.firstCarObject = car.gameObject;
    }

    static void BuildCoin(CoinsController coins)
    {
        // The coin template is parked at z -1000 like the car, and spins 180 degrees a second
        // about y.
        var coin = Add<Coin>("Coin", coins.transform, 0, 0, -1000);
        coin.rotSpeed = new Vector3(0, 180, 0);
        var trigger = coin.gameObject.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
        // The coin's trigger sphere has a radius of 0.7.
        trigger.radius = 0.7f;
        Transform fbx = Obj("Fbx", coin.transform).transform;
        // Mat is called inside the loop, so X1 and X10 each get their own Coin and CoinWhite
        // material instances.
        foreach (string kind in new[] { "X1", "X10" })
        {
            var mesh = Add<MeshRenderer>(kind, fbx);
            mesh.sharedMaterial = Mat("Coin");
            Add<MeshRenderer>(kind + "White", mesh.transform).sharedMaterial = Mat("CoinWhite");
        }
        // The text mesh floats 2 units above the coin.
        Add<TextMesh>("Txt", coin.transform, 0, 2);
        coins.firstCoinObject = coin.gameObject;
    }

    static BoardAnim MainMenu(Transform canvas, GameManager game, LevelManager levels, FallingBallSfxManager sfx, ShopManager shop)
    {
        BoardAnim board = Board("Board_MainMenu", canvas);
        // The top panel at y 700 slides up. The bottom panel at y -600 slides down. The shop and
        // sound buttons slide as controls at y -850.
        var top = Panel("Top", board.transform, 700, Dir.up);
        UI<Image>("ImageLogo", top.transform, 0, 150);
        // LevelManager's level label lives on the main menu. The continue and result boards set
        // their own controllers' level labels.
        levels.levelTxt = Label("Text Level", top.transform, 0);
        // CoinsDisplay goes on three labels, one each on the main menu, the shop and the gameplay
        // board.
        Label("Text Coins", top.transform, -100).gameObject.AddComponent<CoinsDisplay>();
        var bottom = Panel("Bottom", board.transform, -600, Dir.down);
        Label("Text TapToPlay", bottom.transform, 100).gameObject.AddComponent<TapToPlayAnim>();
        var hand = UI<HandAnim>("Hand", bottom.transform);
        // Each of the hand's two frames holds a single image.
        hand.frame0 = new[] { UI<Image>("Hand0", hand.transform) };
        hand.frame1 = new[] { UI<Image>("Hand1", hand.transform) };
        // The tap-to-play button is a plain Button under the bottom panel, so it moves with that
        // panel and is not listed in controllsAnims.
        ButtonAt("Button TapToPlay", bottom.transform, 0, -100, game.ButtonTapToPlay);
        var shopButton = Control("Button Shop", board.transform, -300, -850, game.ButtonShowShop);
        shop.shopButtonTexts = new[] { Label("Text ShopCount", shopButton.transform, 0) };
        var sound = Control("Button Sound", board.transform, 300, -850, sfx.SwitchSoundEnabled);
        // Both labels are children of the sound button and start active with their text set. Which
        // one shows is left to the sfx manager.
        sfx.sfxOnGameObject = new[] { Label("SoundOn", sound.transform, 0, "sound on").gameObject };
        sfx.sfxOffGameObject = new[] { Label("SoundOff", sound.transform, 0, "sound off").gameObject };
        board.guiRectAnims = new[] { top, bottom };
        board.controllsAnims = new[] { shopButton, sound };
        return board;
    }

    static BoardAnim ContinueGame(Transform canvas)
    {
        // The board's controller sits on the board object itself. Only the panel is listed in
        // guiRectAnims; the timer, buttons, NoAds strip and stats panel are reached through the
        // controller's fields.
        BoardAnim board = Board("Board_ContinueGame", canvas, true);
        var popup = board.gameObject.AddComponent<ContinueGameController>();
        var panel = Panel("Panel", board.transform, 500, Dir.up);
        popup.parkedTxt = Label("Text Parked", panel.transform, 100);
        popup.levelTxt = Label("Text Level", panel.transform, 0);
        Transform chunks = Rect("Chunks", panel.transform, 0, -100);
        // Four chunk images at x -150, -50, 50 and 150.
        popup.chunks = Each(4, i => UI<Image>("Chunk" + i, chunks, i * 100 - 150));
        // Unlike the panels, these slides start visible.
        popup.timerCircle = Slide(Rect("TimerCircle", board.transform, 0, 100), Dir.left, false);
        popup.gameoverPopupTimer = UI<Image>("Timer", popup.timerCircle.transform);
        popup.continueButton = Control("Button Continue", board.transform, 0, -200, popup.Button_Resume);
        popup.noThanxButton = Control("Button NoThanks", board.transform, 0, -600, popup.Button_Restart);
        popup.noAdsButton = Slide(Rect("NoAds", board.transform, 0, -800), Dir.down, false);
        popup.statsPanel = Slide(Rect("Stats", board.transform, 0, 0, 1000, 300), Dir.right, false);
        popup.parkedCarsValue = Label("Text ParkedCars", popup.statsPanel.transform, 100);
        popup.missesValue = Label("Text Misses", popup.statsPanel.transform, 0);
        popup.coinsValue = Label("Text CoinsCount", popup.statsPanel.transform, -100);
        board.guiRectAnims = new[] { panel };
        return board;
    }

    static BoardAnim Shop(Transform canvas, ShopManager shop)
    {
        BoardAnim board = Board("Board_Shop", canvas, true);
        var top = Panel("Top", board.transform, 700, Dir.up);
        shop.pageLabelTxt = Label("Text PageLabel", top.transform, 100);
        shop.pageMultiplierTxt = Label("Text Multiplier", top.transform, 0);
        Label("Text Coins", top.transform, 200).gameObject.AddComponent<CoinsDisplay>();
        // Page indicators sit at x -90, -30, 30 and 90, one per page.
        shop.pageIndicators = Each(4, i => Rect("PageIndicator" + i, top.transform, i * 60 - 90, -100).gameObject);

        // The slider stays active under the board, so its items are found while the shop is hidden.
        shop.sliderTrans = Rect("Slider", board.transform, 0, 0, 4320, 600);
        // Page p sits at x 1080p inside the slider, so moving the slider to -1080p centres it: 0,
        // -1080, -2160, -3240. The slider's width of 4320 is four pages of 1080.
        shop.sliderTransPoss = Each(4, i => new Vector3(-1080 * i, 0, 0));
        shop.sliderMoveFactor = 0.001f;
        shop.pageMinID = PageMin;
        shop.pageMaxID = PageMax;
        shop.pageMultiplier = PageMultiplier;
        shop.pageUnlockRandomPrice = PagePrice;
        // Id 0 is free. Every other id costs its page's random-unlock price: ids 1 and 2 cost 500,
        // ids 3 and 4 cost 1000, ids 5 and 6 cost 2000, and id 7 costs 5000.
        shop.carsPrices = Each(ShopItems, id => id == 0 ? 0 : PagePrice[PageOf(id)]);
        shop.shopItemSprites = Each(ShopItems, id => Blank());
        shop.enabledFieldColor = Color.white;
        shop.disabledFieldColor = Color.gray;
        shop.lotteryBlinkFieldColor = Color.green;
        shop.lotteryBlinkItemColor = Color.white;
        // The curve runs linearly from 0.05 at time 0 to 0.3 at time 1.
        shop.lotteryTimes = AnimationCurve.Linear(0, 0.05f, 1, 0.3f);
        Transform[] pages = Each(4, p => (Transform)Rect("Page" + p, shop.sliderTrans, 1080 * p, 0, 1080, 600));
        shop.sliderItemsInOrderID = Each(ShopItems, id =>
        {
            int page = PageOf(id);
            // Each passes id as the lambda's parameter, so every click handler keeps its own id.
            // The x position is (id - page min) × 320 - 320. Page 0 places ids 0 to 2 at -320, 0
            // and 320, page 1 places ids 3 and 4 at -320 and 0, and page 3 places id 7 at -320.
            Transform item = ButtonAt("Item " + id, pages[page], (id - PageMin[page]) * 320 - 320, 0, () => shop.Button_ItemOnSlider(id)).transform;
            UI<Image>("Bg", item);
            UI<Image>("Item", item);
            // The switch sits 100 below the item. Its handle moves between x -20 and 20, and both
            // states share size and scale.
            var toggle = UI<Image>("Switch", item, 0, -100).gameObject.AddComponent<GuiSwitch>();
            UI<Image>("Handle", toggle.transform);
            toggle.switchOnBgColor = Color.green;
            toggle.switchOffBgColor = Color.gray;
            toggle.switchOnHandleColor = toggle.switchOffHandleColor = Color.white;
            toggle.disablePos = new Vector2(-20, 0);
            toggle.enablePos = new Vector2(20, 0);
            toggle.size0 = toggle.size1 = new Vector2(40, 40);
            toggle.transScale0 = toggle.transScale1 = Vector3.one;
            toggle.animScaleFactor = AnimationCurve.Linear(0, 0, 1, 1);
            return item;
        });

        // Back and WatchAd slide as controls, while BuyRandom is a child of the bottom panel and
        // moves with it.
        var back = Control("Button Back", board.transform, -350, -850, shop.ButtonSliderBack);
        var bottom = Panel("Bottom", board.transform, -600, Dir.down);
        // The button and its object are both stored on the shop, pointing at the same button.
        Button buy = ButtonAt("Button BuyRandom", bottom.transform, 0, 0, shop.ButtonBuyRandom);
        shop.buyRandomButton = buy;
        shop.unlockRandomButtonObject = buy.gameObject;
        buy.gameObject.AddComponent<ScaleAnim>();
        shop.pageUnlockRandomButtonTxt = Label("Text Price", buy.transform, 20);
        // The shadow label sits 2 units below the price label, at 18 against 20.
        shop.pageUnlockRandomShadowButtonTxt = Label("Text PriceShadow", buy.transform, 18);
        shop.pageUnlockRandomButtonLabelTxt = Label("Text BuyLabel", buy.transform, -30);
        shop.pageUnlockRandomCoinImage = UI<Image>("Coin", buy.transform, -100);
        shop.buyRandomButtonShine = Shine(buy.transform);
        var watch = Control("Button WatchAd", board.transform, 350, -850, shop.ButtonWatchAd);
        shop.videoForCoinsButtonShine = Shine(watch.transform);
        board.guiRectAnims = new[] { top, bottom };
        board.controllsAnims = new[] { back, watch };
        return board;
    }

    static GameObject Shine(Transform button)
    {
        // The shine is a child of the button with a Glare rect under it, moving between x -200 and
        // 200. The shop stores the returned object, not the component.
        var shine = UI<ButtonShine>("Shine", button);
        Rect("Glare", shine.transform);
        shine.pos0 = new Vector3(-200, 0, 0);
        shine.pos1 = new Vector3(200, 0, 0);
        return shine.gameObject;
    }

    static BoardAnim Loading(Transform canvas)
    {
        BoardAnim board = Board("Board_Loading", canvas);
        var panel = Panel("Panel", board.transform, 0, Dir.up);
        var text = Label("Text Loading", panel.transform, 0).gameObject.AddComponent<LoadingTxtAnim>();
        text.txt = "加载中";
        // The loading text cycles through suffixes of one, two and three dots.
        text.suffixes = new[] { ".", "..", "..." };
        board.guiRectAnims = new[] { panel };
        return board;
    }

    static BoardAnim Gameplay(Transform canvas, LevelManager levels, PointsManager points)
    {
        BoardAnim board = Board("Board_Gameplay", canvas);
        var top = Panel("Top", board.transform, 800, Dir.up);
        Label("Text Coins", top.transform, 100).gameObject.AddComponent<CoinsDisplay>();
        levels.levelStepsFill = UI<Image>("Fill", top.transform);
        // Four fill thresholds, at 0, 1/3, 2/3 and 1.
        levels.levelStepsFillTriggers = new[] { 0f, 1f / 3, 2f / 3, 1f };
        // Indicators sit at x -300, -100, 100 and 300, with the special one further right at 500.
        levels.chunkIndicators = Each(4, i => Rect("Indicator" + i, top.transform, i * 200 - 300, -60).gameObject);
        levels.specialChunkIndicator = Rect("IndicatorSpecial", top.transform, 500, -60).gameObject;
        points.pointTxt = Label("Text Points", top.transform, -150);
        // The points curve rises from 0 to 1 at half time and falls back to 0 at the end.
        points.animCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        board.guiRectAnims = new[] { top };
        return board;
    }

    static BoardAnim Result(Transform canvas)
    {
        BoardAnim board = Board("Board_Result", canvas, true);
        var result = board.gameObject.AddComponent<ResultScreenController>();
        // The chained assignment stores the one ResultScreenAnim both in the controller's field
        // and in anim.
        var anim = result.resultScreenAnim = board.gameObject.AddComponent<ResultScreenAnim>();
        var top = Panel("Top", board.transform, 500, Dir.up);
        // The labels step down by 100 from y 300 to y -200, in the order level, points, cars, near
        // misses, coins, score.
        result.levelTxt = Label("Text Level", top.transform, 300);
        result.pointsTxt = Label("Text Points", top.transform, 200);
        result.carsCountTxt = Label("Text Cars", top.transform, 100);
        result.nearMissesCountTxt = Label("Text NearMisses", top.transform, 0);
        anim.coinsTxt = Label("Text Coins", top.transform, -100);
        anim.scoreTxt = Label("Text Score", top.transform, -200);
        // The icons sit at x -300 on the coins row (y -100) and the score row (y -200).
        anim.coinsTrans = new[] { UI<Image>("CoinsIcon", top.transform, -300, -100).transform };
        anim.scoreTrans = new[] { UI<Image>("ScoreIcon", top.transform, -300, -200).transform };
        // The one-shot scale goes 1 to 1.3 to 1 over a second. The loop peaks at 1.1 at 1/6 and is
        // back at 1 by 1/3.
        anim.scaleUpAnim = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.3f), new Keyframe(1, 1));
        anim.scaleUpLoopAnim = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1f / 6, 1.1f), new Keyframe(1f / 3, 1));
        anim.resultScreenParticles = Rect("ResultParticles", board.transform).gameObject.AddComponent<ResultPageParticleController>();
        Particles("Confetti", anim.resultScreenParticles.transform, 2);
        anim.bestScoreAnim = Panel("BestScore", board.transform, 0, Dir.left, true);
        Label("Text BestScore", anim.bestScoreAnim.transform, 0, "NEW BEST");
        var bottom = Panel("BottomContent", board.transform, -600, Dir.down);
        Label("TapText", bottom.transform, 100);
        ButtonAt("Button Next", bottom.transform, 0, -50, result.Button_HideResultScreen);
        // NewItem and DoubleCoins share y -300, start hidden and slide right.
        result.newItemObject = Panel("NewItem", board.transform, -300, Dir.right, true);
        result.newItemImage = UI<Image>("NewItemImage", result.newItemObject.transform);
        result.showDoubleCoinsObject = Panel("DoubleCoins", board.transform, -300, Dir.right, true);
        Button doubleCoins = ButtonAt("Button DoubleCoins", result.showDoubleCoinsObject.transform, 0, 0, result.Button_DoubleCoinsForVideo);
        result.doubleCoinsButtonValueTxt = Label("Text DoubleValue", doubleCoins.transform, 0);
        // The shadow value label sits 2 units below the main one.
        result.doubleCoinsButtonValueTxtShadow = Label("Text DoubleValueShadow", doubleCoins.transform, -2);
        board.guiRectAnims = new[] { top, bottom };
        return board;
    }

    static BoardAnim DailyBonus(Transform canvas, DailyBonusManager daily)
    {
        BoardAnim board = Board("Board_DailyBonus", canvas, true);
        var panel = Panel("Panel", board.transform, 200, Dir.up);
        // Day1 to Day7 sit at x -420 to 420 in steps of 140. Each holds a reward label, a tick 50
        // above it and a selection 50 below it.
        Transform[] days = Each(7, i => (Transform)Rect("Day" + (i + 1), panel.transform, i * 140 - 420, 0));
        daily.rewards = Each(7, i => Label("Reward" + (i + 1), days[i], 0).gameObject);
        daily.checkTicks = Each(7, i => UI<Image>("Tick" + (i + 1), days[i], 0, 50).gameObject);
        daily.selections = Each(7, i => UI<Image>("Selection" + (i + 1), days[i], 0, -50).gameObject);
        // Both reward arrays have seven entries, one per day. Only day 7 has a nonzero unlock id,
        // 7, the last shop id.
        daily.rewardCoinsValue = new[] { 100, 150, 200, 250, 300, 400, 500 };
        daily.rewardUnlockCarIDValue = new[] { 0, 0, 0, 0, 0, 0, 7 };
        daily.getAnimHelperImage = UI<Image>("GetAnimHelper", panel.transform);
        var get = Control("Button Get", board.transform, 0, -600, daily.ButtonGet);
        board.guiRectAnims = new[] { panel };
        board.controllsAnims = new[] { get };
        return board;
    }

    static BoardAnim RateMe(Transform canvas, RateMeController rateMe)
    {
        BoardAnim board = Board("Board_RateMe", canvas, true);
        // The panel has no content, and the two buttons sit side by side at y -400.
        var panel = Panel("Panel", board.transform, 200, Dir.up);
        board.guiRectAnims = new[] { panel };
        board.controllsAnims = new[]
        {
            Control("Button Yes", board.transform, -200, -400, rateMe.Button_YES),
            Control("Button No", board.transform, 200, -400, rateMe.Button_NO),
        };
        return board;
    }
}
