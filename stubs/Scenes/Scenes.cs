// Stand-in for the game's Unity scene files, which are not written: each scene's objects are built
// here in code for the engine stand-in and registered with its SceneManager in build order. Names,
// tags and child order are the ones the scripts look up; art is blank (named placeholder sprites,
// plain materials, empty audio clips); values a designer would set get plain working values.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("GameScene", GameScene);
        Host.RegisterScene("NeonShop", NeonShop);
        Host.RegisterScene("WeekChallenge", () => { });
    }

    static GameObject Make(string name, Transform parent, params Type[] parts)
    {
        var go = new GameObject(name, parts);
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Tagged(this GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    static T Get<T>(this GameObject go) => go.GetComponent<T>();
    static T Ui<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(RectTransform), typeof(T)).Get<T>();
    static Sprite Art(string name) => new Sprite { name = name };

    static Sprite[] Art(params string[] names) => Array.ConvertAll(names, Art);

    static GameObject Placed(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Off(this GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static T Disabled<T>(this T behaviour) where T : Behaviour
    {
        behaviour.enabled = false;
        return behaviour;
    }

    static void MainMenu()
    {
        var menu = Make("MainMenu", null, typeof(MainMenuController), typeof(AudioSource)).Get<MainMenuController>();
        menu.progressBar = Ui<Slider>("ProgressBar", menu.transform);
        menu.ambientAs = menu.GetComponent<AudioSource>();
        menu.year = 2026;
        menu.month = 1;
        menu.day = 1;
        Make("AudioManager", null, typeof(MusicView), typeof(AudioSource), typeof(Animator));
        Make("GooglePlayGames", null, typeof(GooglePlayGamesScript));
    }

    static void GameScene()
    {
        var app = Make("NeonShiftApplication", null, typeof(NeonShiftApplication)).Get<NeonShiftApplication>();
        app.model = Make("Model", app.transform, typeof(NeonShiftModel)).Get<NeonShiftModel>();
        app.model.shiftForce = 400f;
        var view = app.view = Make("View", app.transform, typeof(NeonShiftView)).Get<NeonShiftView>();
        Color[] colors = { new Color(0f, 0.9f, 1f), new Color(1f, 0f, 0.6f), new Color(0.6f, 1f, 0.2f), new Color(1f, 0.8f, 0f) };
        Material starMaterial = new Material { name = "Star" }, glowMaterial = new Material { name = "Glow" };

        var camera = Make("Main Camera", null, typeof(Camera), typeof(CameraView), typeof(Rigidbody2D), typeof(Animator),
            typeof(AudioListener), typeof(CameraFade), typeof(CameraShake)).Tagged("MainCamera");
        camera.Get<Rigidbody2D>().gravityScale = 0f;
        view.cameraView = camera.Get<CameraView>();
        Make("Background", camera.transform, typeof(SpriteRenderer)).Placed(0f, 0f).Get<SpriteRenderer>().material = new Material { name = "Background" };
        view.cameraView.pointsCounter = Make("PointsText", camera.transform, typeof(TextMesh)).Placed(0f, 4f).Get<TextMesh>();
        view.cameraView.pointCounter = Make("PointCounter", camera.transform, typeof(Animator)).Placed(0f, 3f).transform;
        view.cameraView.pointCounter.GetComponent<Animator>().Disabled();
        view.cameraView.gameMotionFactor = 1f;
        view.cameraView.fallingAlertGameObject = Host.Prefab(Make("FallingAlert", null, typeof(SpriteRenderer)));
        var topSpikes = Make("TopSpikes", camera.transform, typeof(SpriteRenderer)).Placed(0f, 5f);
        var bottomSpikes = Make("BottomSpikes", camera.transform, typeof(SpriteRenderer)).Placed(0f, -5f);

        var player = Make("Player", null, typeof(PlayerView), typeof(Rigidbody2D), typeof(PolygonCollider2D)).Tagged("Player").Placed(0f, -2f);
        player.Get<Rigidbody2D>().gravityScale = 0f;
        view.playerView = player.Get<PlayerView>();
        Make("BodySprite", Make("Body", player.transform).transform, typeof(SpriteRenderer));
        var sprites = Make("Sprites", player.transform).transform;
        view.playerView.srMain = Make("Main", sprites, typeof(SpriteRenderer));
        view.playerView.srGlow = Make("Glow", sprites, typeof(SpriteRenderer));
        Make("Trail", player.transform, typeof(TrailRenderer));
        var crash = Make("Crash", player.transform);
        for (int i = 0; i < 4; i++) Make("Debris" + i, crash.transform, typeof(Rigidbody2D), typeof(SpriteRenderer));
        crash.Off();
        view.playerView.skins = Art("NeonSkin", "ArrowSkin", "CubeSkin", "StarSkin");
        view.playerView.skinsGlow = Art("NeonSkinGlow", "ArrowSkinGlow", "CubeSkinGlow", "StarSkinGlow");
        view.playerView.bubblePrefab = Host.Prefab(Make("Bubble", null, typeof(SpriteRenderer)).Tagged("Bubble"));

        var canvas = Make("Canvas", null, typeof(RectTransform), typeof(CanvasView), typeof(Animator)).transform;
        view.canvasView = canvas.GetComponent<CanvasView>();
        view.canvasView.gameOverPanel = Make("GameOverPanel", canvas, typeof(RectTransform), typeof(Image));
        view.canvasView.gameOverPanel.Get<Image>().material = new Material { name = "GameOverPanel" };
        view.canvasView.endPointCounterText = Ui<Text>("EndPointCounter", view.canvasView.gameOverPanel.transform);
        view.canvasView.shootingStarsEffect = Make("ShootingStarsEffect", canvas, typeof(ParticleSystem)).Get<ParticleSystem>();

        var combo = view.comboSequence = Ui<ComboSequence>("ComboSequence", canvas);
        combo.comboTimeBar = Ui<Image>("ComboTimeBar", combo.transform);
        combo.comboTimeBar.material = new Material { name = "ComboBar" };
        combo.comboTimeBar.rectTransform.sizeDelta = new Vector2(800f, 20f);
        combo.leftComboParticleSystem = Make("LeftComboParticles", combo.transform, typeof(ParticleSystem)).Get<ParticleSystem>();
        combo.rightComboParticleSystem = Make("RightComboParticles", combo.transform, typeof(ParticleSystem)).Get<ParticleSystem>();

        view.powerUpsView = Ui<PowerUpsView>("PowerUps", canvas);
        var timer = Make("PowerUpTimer", null, typeof(RectTransform), typeof(Image), typeof(Animator));
        timer.Get<Animator>().Disabled();
        Ui<Image>("Fill", timer.transform);
        view.powerUpsView.powerUpTimerPrefab = Host.Prefab(timer);

        view.canvasStartMenuView = Ui<CanvasStartMenuView>("CanvasStartMenu", null);
        view.canvasStartMenuView.gameObject.AddComponent<Animator>().Disabled();
        foreach (string part in new[] { "Title", "BestScore", "TapToStart" }) Ui<Text>(part, view.canvasStartMenuView.transform);

        var info = view.InfoCanvasView = Ui<InfoCanvasView>("InfoCanvas", null);
        info.progressPanel = Make("ProgressPanel", info.transform, typeof(RectTransform), typeof(Animator));
        info.progressPanel.Get<Animator>().Disabled();
        info.backgroundPanelGlow = Ui<Image>("BackgroundPanelGlow", info.progressPanel.transform);
        info.levelLabel = Ui<Text>("LevelLabel", info.progressPanel.transform);
        info.percenteageLabel = Ui<Text>("PercentageLabel", info.progressPanel.transform);
        info.levelProgressBar = Ui<Slider>("LevelProgressBar", info.progressPanel.transform);
        info.levelProgressBarFillColor = Ui<Image>("LevelProgressFill", info.levelProgressBar.transform);

        view.settingsView = Ui<SettingsView>("Settings", null);
        var settingsPanel = Make("SettingsPanel", view.settingsView.transform, typeof(RectTransform), typeof(Animator));
        var audioControls = Ui<Image>("AudioControls", settingsPanel.transform);
        settingsPanel.Off();

        view.adManager = Make("AdManager", null, typeof(AdManager)).Get<AdManager>();
        view.adManager.rewardStarsAmount = 250;
        Make("GooglePlayGamesUI", null, typeof(GooglePlayGamesUI));

        view.effectsView = Make("Effects", null, typeof(EffectsView)).Get<EffectsView>();
        view.effectsView.comboTexts = new GameObject[4];
        for (int i = 0; i < 4; i++)
            view.effectsView.comboTexts[i] = Host.Prefab(Make("ComboText" + i, null, typeof(SpriteRenderer)).Tagged("ComboEffect"));

        view.obstaclesView = Make("Obstacles", null, typeof(ObstaclesView)).Get<ObstaclesView>();
        var obstacle = Make("falling_obstacle_outline", null, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(TrailRenderer), typeof(ObstacleTraiRendererResolver));
        obstacle.Get<TrailRenderer>().enabled = false;
        Make("falling_obstacle", obstacle.transform, typeof(SpriteRenderer), typeof(BoxCollider2D)).Tagged("FallingObstacle");
        view.obstaclesView.fallingObstacle = Host.Prefab(obstacle);

        view.starView = Make("StarView", null, typeof(StarView)).Get<StarView>();
        view.starView.starPrefab = Host.Prefab(Star("Star", null));
        view.glowView = Make("GlowView", null, typeof(GlowView)).Get<GlowView>();

        var builder = view.gameLevelBuildier = Make("GameLevelBuildier", null, typeof(GameLevelBuildier)).Get<GameLevelBuildier>();
        builder.WallsAndStrokes = Make("WallsAndStrokes", null).transform;
        builder.GlowView = view.glowView.transform;
        builder.startPattern = Pattern("StartPattern", false);
        builder.startPatternGlow = Glow("StartPatternGlow", glowMaterial);
        builder.startPatternStroke = Host.Prefab(Make("StartPatternStroke", null).Tagged("Stroke"));
        builder.randomPattern = new[] { Pattern("Pattern0", false), Pattern("Pattern1", true), Pattern("Pattern2", false) };
        builder.randomPatternGlow = new GameObject[3];
        builder.randomPatternStroke = new GameObject[3];
        Sprite[] labels = Art("StellarMagnetPowerUp", "StarMultiplierPowerUp", "NeoProtectorPowerUp", "ShootingStarsPowerUp");
        for (int i = 0; i < 3; i++)
        {
            builder.randomPatternGlow[i] = Glow("Pattern" + i + "Glow", glowMaterial);
            var stroke = Make("Pattern" + i + "Stroke", null).Tagged("Stroke");
            var place = Make("PotentialPowerupPlace", stroke.transform).Placed(0f, 9f);
            var powerUp = Make("PowerUp", place.transform, typeof(PowerUpController), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D)).Tagged("PowerUp");
            powerUp.Get<PowerUpController>().powerUpLabel = labels;
            place.Off();
            builder.randomPatternStroke[i] = Host.Prefab(stroke);
        }
        var line = Make("LaserLine", null, typeof(LineRenderer), typeof(PointToConnect));
        line.Get<LineRenderer>().positionCount = 2;
        var points = line.Get<PointToConnect>().points = new GameObject[2];
        for (int i = 0; i < 2; i++) points[i] = Make("LinePoint", line.transform, typeof(Rigidbody2D), typeof(RandomMove)).Placed(5f * i - 2.5f, 0f);
        foreach (Rigidbody2D body in line.GetComponentsInChildren<Rigidbody2D>()) body.gravityScale = 0f;
        builder.laEffectLinePrefab = Host.Prefab(line);

        var controller = app.controller = Make("Controller", null, typeof(NeonShiftController), typeof(AudioSource), typeof(FPSCounter)).Get<NeonShiftController>();
        controller.colorList = colors;
        controller.setColor = controller.smoothLerpColor = colors[0];
        controller.crash = crash;
        controller.comboSequence = combo;
        controller.topSpikes = topSpikes;
        controller.bottomSpikes = bottomSpikes;
        controller.glowMaterial = glowMaterial;
        controller.starParticle = new Material { name = "StarParticle" };
        controller.starPrefabMaterial = starMaterial;
        controller.audioControlsImage = audioControls;
        controller.audioOn = Art("audioOn");
        controller.audioOff = Art("audioOff");
        controller.deathSound = new AudioClip { name = "death" };
        controller.neoProtectorPrefab = Host.Prefab(Make("neoProtector", null, typeof(SpriteRenderer), typeof(Animator)));
        controller.bouncePhysicsMaterial = new PhysicsMaterial2D { name = "Bounce" };
        controller.arrowSpriteToUp = Art("arrowToUp");
        controller.settingsPanel = settingsPanel;
    }

    static GameObject Star(string name, Transform parent)
    {
        var star = Make(name, parent, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D)).Tagged("Stars");
        star.Get<Animator>().Disabled();
        if (parent == null) star.AddComponent<InstantiatedStarColorResolver>();
        return star;
    }

    /// <summary>A pattern's body: walls and stars, and in some a piece that sets off the lens effect.</summary>
    static GameObject Pattern(string name, bool ignitor)
    {
        var body = Make(name, null).Tagged("Walls");
        Make("Wall", body.transform, typeof(SpriteRenderer), typeof(BoxCollider2D)).Tagged("Walls").Placed(-2.5f, 4f);
        Make("Wall", body.transform, typeof(SpriteRenderer), typeof(BoxCollider2D)).Tagged("Walls").Placed(2.5f, 12f);
        for (int i = 0; i < 3; i++) Star("Star", body.transform).Placed(i - 1f, 2f + 5f * i);
        if (ignitor) Make("DiscortEffect", body.transform, typeof(BoxCollider2D)).Tagged("DiscortEffectIgnitor").Placed(0f, 16f);
        return Host.Prefab(body);
    }

    static GameObject Glow(string name, Material material)
    {
        var glow = Make(name, null, typeof(SpriteRenderer)).Tagged("Glow");
        glow.Get<SpriteRenderer>().material = material;
        return Host.Prefab(glow);
    }

    static void NeonShop()
    {
        Make("Main Camera", null, typeof(Camera), typeof(CameraFade)).Tagged("MainCamera");
        var canvas = Make("ShopCanvas", null, typeof(RectTransform)).transform;
        var controler = Make("Controler", null, typeof(NeonShopController), typeof(ElementData));
        var data = controler.Get<ElementData>();
        data.elementID = new[] { 0, 1, 2, 3 };
        data.elementPrice = new[] { 0, 500, 1500, 3000 };
        data.elementLabel = new[] { "NEON", "ARROW", "CUBE", "STAR" };
        data.elementLevel = new[] { 0, 1, 2, 3 };
        data.elementViewID = new[] { 0, 1, 2 };
        data.elementViewPrice = new[] { 0, 1000, 2500 };
        data.elementViewLabel = new[] { "CLASSIC", "SUNSET", "OCEAN" };
        data.elementViewLevel = new[] { 0, 2, 4 };

        var shop = controler.Get<NeonShopController>();
        shop.elementData = data;
        shop.balanceText = Ui<Text>("BalanceText", canvas);
        shop.levelPercentage = Ui<Text>("LevelPercentage", canvas);
        shop.progressSlider = Ui<Slider>("ProgressSlider", canvas);
        shop.currentLevel = Ui<Text>("CurrentLevel", canvas);
        shop.playerID = Ui<Text>("PlayerID", canvas);
        shop.skinsButton = Ui<Button>("SkinsButton", canvas);
        shop.powerUpsButton = Ui<Button>("PowerUpsButton", canvas);
        shop.viewsButton = Ui<Button>("ViewsButton", canvas);

        var scroll = Make("ELEMENTS_SCROLL_VIEW", canvas, typeof(RectTransform), typeof(ScrollRect), typeof(ElementScrollView)).Get<ElementScrollView>();
        scroll.nsc = shop;
        scroll.skinsRectTransform = shop.skinView = Ui<RectTransform>("SkinsContent", scroll.transform);
        scroll.viewsRectTransform = Ui<RectTransform>("ViewsContent", scroll.transform);
        for (int i = 0; i < data.elementID.Length; i++)
        {
            var card = Ui<Image>("ELEMENT_" + i + "_GLOW", shop.skinView).transform;
            Ui<Image>("Glow", card);
            Ui<Text>("LevelText", Ui<Image>("LevelBox", Ui<RectTransform>("Level", card)).transform);
            var about = Ui<RectTransform>("Info", card);
            Ui<Text>("Label", about);
            Ui<Image>("StarIcon", about);
            Ui<Text>("Price", about);
            Ui<Image>("Inner", Ui<Image>("Frame", card).transform);
            Ui<Image>("Inner", Ui<Image>("Underline", card).transform);
        }

        var page = Make("ElementPage", canvas, typeof(RectTransform), typeof(Animator), typeof(DisablePagePanel));
        var panel = page.Get<DisablePagePanel>();
        panel.buyButton = Make("BuyButton", page.transform, typeof(RectTransform), typeof(Button), typeof(CanvasGroup)).Get<Button>();
        Ui<Image>("BuyGlow", panel.buyButton.transform);
        Ui<Text>("BuyText", panel.buyButton.transform);
        panel.equipButton = Make("EquipButton", page.transform, typeof(RectTransform), typeof(Button), typeof(CanvasGroup)).Get<Button>();
        panel.equipGlow = Ui<Image>("EquipGlow", panel.equipButton.transform);
        panel.equipText = Ui<Text>("EquipText", panel.equipButton.transform);
        panel.starBalance = Ui<Text>("StarBalance", page.transform);
        panel.elementLabel = Ui<Text>("ElementLabel", page.transform);
        panel.elementPrice = Ui<Text>("ElementPrice", page.transform);
        panel.elementInfo = Ui<Text>("ElementInfo", page.transform);
        shop.elementPagePanel = page.Off();
    }
}
