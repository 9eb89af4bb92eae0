// The scenes, which are not in the repository, built in code as Unity's loader would lay them out:
// 0 Splash, 1 Game, 2 Benchmark03. Art is blank; the geometry (ring radius 35, collider sizes) lets
// the scripts' own rules decide every pass, pickup and death.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] ShapeNames = { "Circle", "Square", "Triangle", "Hexagon", "Star" };
    public const string LeaderboardId = "leaderboard_high_score";

    public static void Register()
    {
        Engine.RegisterScene("Splash", Splash);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("Benchmark03", Benchmark);
    }

    static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default) =>
        Add<BoxCollider>(go, b => { b.size = size; b.center = center; });

    static TextMeshProUGUI Text(string name, Transform parent, string value = "") =>
        Add<TextMeshProUGUI>(Obj(name, parent), t => t.text = value);

    static Button Btn(string name, Transform parent, Action onClick, string label = null)
    {
        GameObject go = Obj(name, parent);
        Add<Image>(go);
        Button b = Add<Button>(go);
        b.onClick.AddListener(onClick);
        if (label != null) Text(name + "Text", go.transform, label);
        return b;
    }

    static GameObject Menu(string name, Transform canvas)
    {
        GameObject menu = Obj(name, canvas);
        Add<Animator>(menu);
        return menu;
    }

    /// <summary>Sets a field, private ones included, as the engine's loader sets serialized fields.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static object Struct(Type owner, string type, params (string field, object value)[] values)
    {
        object s = Activator.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic));
        foreach (var (field, value) in values) Set(s, field, value);
        return s;
    }

    static Array Arr(Type owner, string type, params object[] items)
    {
        Array a = Array.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic), items.Length);
        for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
        return a;
    }

    static object Sky(Color top, Color horizon, Color bottom, Color fog) => Struct(typeof(GMScript), "ColorDataForSky",
        ("top", top), ("horizon", horizon), ("bottom", bottom), ("fogColor", fog), ("topExponent", 1f), ("bottomExponent", 1f));

    static void Splash()
    {
        GameObject canvas = Obj("Canvas");
        Add<Canvas>(canvas);
        Add<SplashScreen>(canvas, s =>
        {
            s.splashImg = Add<Image>(Obj("SplashImage", canvas.transform));
            s.backGround = Add<Image>(Obj("Background", canvas.transform));
            s.backgroundSound = Add<AudioSource>(canvas, a => a.clipLength = 6f);
            s.loadlevel = "Game";
        });
    }

    static void Benchmark()
    {
        Add<Benchmark03>(Obj("Benchmark"), b =>
        {
            b.SpawnType = 0;
            b.NumberOfNPC = 12;
            b.TheFont = new Font { name = "Arial", material = new Material { name = "Arial Material" } };
        });
    }

    static void Game()
    {
        GMScript gm = Add<GMScript>(Obj("GM"));
        GameObject ads = Obj("AdObject");
        Add<AdsScript>(ads, a => { a.bannerId = "banner"; a.interstitialId = "interstitial"; a.rewardVideoId = "reward"; });
        Add<PlayerGames>(Obj("PlayerGames"), p => p.leaderboardID = LeaderboardId);
        GameObject music = Obj("BGMusic", tag: "BG");
        Add<AudioSource>(music, a => a.clipLength = float.PositiveInfinity).Play();
        Add<BGMusic>(music);

        // Prefabs: kept under an inactive holder, as assets are never live themselves.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        GameObject[] shapes = ShapeNames.Select(n =>
        {
            GameObject s = Obj(n, prefabs.transform, tag: n);
            Add<MeshFilter>(s, f => f.sharedMesh = new Mesh { name = n });
            Add<MeshRenderer>(s);
            Box(s, new Vector3(16, 16, 10));
            Add<ShapeProperties>(s, p => p.shapeName = n);
            return s;
        }).ToArray();
        // A prefab whose trigger box is its gate: a ring's wall, a swirl's end, or a scenery piece.
        GameObject Gate(string name, string tag, Vector3 size, Vector3 center)
        {
            GameObject o = Obj(name, prefabs.transform, tag: tag);
            Box(o, size, center);
            return o;
        }
        GameObject Obstacle(string tag, Vector3 size, Vector3 center) => Gate(tag, tag, size, center);
        // A ring's wall lies just past its slots and the orbiting collectible, so a slot decides first.
        GameObject normal = Obstacle("NormalObstacle", new Vector3(100, 100, 2), new Vector3(0, 0, 20));
        Add<AddShapes>(normal, a => { a.ShapesArray = shapes; a.rotationSpeed = 20f; });
        GameObject swirly = Obstacle("SwirlyObstacle", new Vector3(100, 100, 10), Vector3.zero);
        Add<AddShapesInSwirl>(swirly, a => { a.ShapesArray = shapes; a.angleincrement = 6f; });
        GameObject swap = Obstacle("ShapeSwapObstacle", new Vector3(100, 100, 2), new Vector3(0, 0, 20));
        Add<ShapeSwap>(swap, a => { a.ShapesArray = shapes; a.lerpTime = 0.5f; });
        GameObject multiSwap = Obstacle("MultipleShapeSwap", new Vector3(100, 100, 2), new Vector3(0, 0, 20));
        Add<MultipleShapeSwapScript>(multiSwap, a => { a.ShapesArray = shapes; a.lerpTime = 0.5f; a.swapDelay = 0.2f; });
        GameObject twisted = Obstacle("TwistedSwirly", new Vector3(100, 100, 10), Vector3.zero);
        Add<TwistedSwirl>(twisted, a => a.ShapesArray = shapes);
        // Scenery is far off the tunnel, so its trigger reaches across the tunnel as a gate.
        GameObject[] groundA = { Gate("Rocks", "EnvGroundShape", new Vector3(200, 700, 100), new Vector3(0, 300, 0)),
            Gate("Hills", "EnvGroundShape", new Vector3(200, 700, 100), new Vector3(0, 300, 0)) };
        GameObject[] groundB = { Gate("Spikes", "EnvGroundShape", new Vector3(200, 700, 100), new Vector3(0, 300, 0)) };
        GameObject[] sides = { Gate("Tower", "EnvSideShape", new Vector3(2000, 800, 100), Vector3.zero),
            Gate("Pillar", "EnvSideShape", new Vector3(2000, 800, 100), Vector3.zero) };
        GameObject pickup = Obj("PickupEffect", prefabs.transform), death = Obj("DeathEffect", prefabs.transform),
            perfect = Obj("PerfectEffect", prefabs.transform);

        // The player sits on the tunnel's radius; the camera trails it with the menu's ring ahead.
        GameObject player = Obj("Player", position: new Vector3(0, 35, 0), tag: "Player");
        Add<MeshFilter>(player);
        Add<MeshRenderer>(player);
        Box(player, new Vector3(6, 6, 6));
        AudioSource pickUpSound = Add<AudioSource>(player, a => a.clipLength = 0.5f);
        AudioSource deathSound = Add<AudioSource>(player, a => a.clipLength = 1f);
        GameObject camera = Obj("Main Camera", position: new Vector3(0, 0, -10), tag: "MainCamera");
        GameObject menuRing = Obj("MenuRing", camera.transform, new Vector3(0, 0, 300), "NormalObstacle");
        for (int i = 0; i < 8; i++) Obj(ShapeNames[i % 5], menuRing.transform, new Vector3(0, 35, 0)).transform.RotateAround(Vector3.zero, Vector3.forward, 45 * i);
        GameObject fireflies = Obj("Fireflies");

        GameObject canvasObj = Obj("Canvas");
        Canvas canvas = Add<Canvas>(canvasObj);
        UIScript ui = Add<UIScript>(canvasObj);
        ShareAndRate share = Add<ShareAndRate>(canvasObj);
        PlayerScript ps = Add<PlayerScript>(player, p =>
        {
            p.pickupEffec = pickup; p.deathEffect = death; p.perfectParticle = perfect;
            p.pickUpSOund = pickUpSound; p.deathSound = deathSound;
            p.fireFliesParticle = fireflies; p.myCamera = Add<Camera>(camera);
            p.moveSpeedVector = new Vector3(0, 0, 150); p.rotateSpeed = 55; p.ParticleZOffset = 60;
            p.HUD = canvas;
            p.shapesSO = ShapeNames.Select(n => new Shapes_SO { name = n, shapeName = n, mesh = new Mesh { name = n } }).ToArray();
        });

        Transform c = canvasObj.transform;
        GameObject hud = Menu("HUD", c), start = Menu("StartMenu", c), deathScreen = Menu("DeathScreen", c),
            credits = Menu("CreditsMenu", c), pause = Menu("PauseMenu", c), board = Menu("LeaderBoardMenu", c);
        ui.score = Text("Score", hud.transform, "0");
        ui.countDownAfterDeath = Text("CountDown", hud.transform);
        ui.tutorialText = Text("Tutorial", hud.transform);
        Add<Animator>(ui.tutorialText.gameObject);
        ui.touchImage = Add<Image>(Obj("TouchHint", hud.transform, new Vector3(-500, 0, 0)));
        Btn("Pause", hud.transform, ui.PauseBtnPressed);

        Text("Title", start.transform, "Match your shape");
        Text("HighScoreLabel", start.transform, "Best");
        ui.highScoreTxt = Text("HighScore", start.transform);
        Btn("Start", start.transform, ui.StartGameBtnPressed);
        Btn("LeaderBoard", start.transform, ui.LeaderBoardBtnPressed);
        Btn("Credits", start.transform, ui.CreditsButtonPressed);
        ui.soundBtn = Btn("Sound", start.transform, ui.SoundButtonPressed);
        ui.imagesToRotate = new[]
        {
            Btn("Facebook", start.transform, ui.FacebookBtnPressed), Btn("YouTube", start.transform, ui.YoutubeBtnPressed),
            Btn("Share", start.transform, share.OnAndroidTextSharingClick), Btn("Rate", start.transform, share.RateUs),
        };
        for (int i = 0; i < 4; i++)
        {
            ui.imagesToRotate[i].transform.position = new Vector3(0, 300, 0);
            ui.imagesToRotate[i].transform.RotateAround(Vector3.zero, Vector3.forward, 90 * i);
        }
        ui.rotationSpeed = 20;
        ui.rotationSpeedSelf = 40;
        ui.soundOn = new Sprite { name = "SoundOn" };
        ui.soundOff = new Sprite { name = "SoundOff" };

        ui.scoreOnDeath = Text("DeathScore", deathScreen.transform);
        ui.highscoreOnDeath = Text("DeathHighScore", deathScreen.transform);
        ui.adTxt = Text("AdOffer", deathScreen.transform, "Watch an ad to continue?");
        ui.countDownText = Text("AdCountDown", deathScreen.transform);
        ui.yesBtn = Btn("Yes", deathScreen.transform, ps.YesWatchAnAdd, "Yes");
        ui.yesText = ui.yesBtn.GetComponentInChildren<TextMeshProUGUI>();
        ui.noBtn = Btn("No", deathScreen.transform, ps.NoDontContinue, "No");
        ui.noText = ui.noBtn.GetComponentInChildren<TextMeshProUGUI>();
        gm.addMessageOnDeathScreen = Text("AdMessage", deathScreen.transform);
        Btn("Restart", deathScreen.transform, ui.RestartButton);
        Btn("Home", deathScreen.transform, ui.HomeButton);

        ui.creditMenuMessageText = Text("Credits", credits.transform, "Made by the team");
        gm.adBtn = Btn("SupportUs", credits.transform, ui.AdBtnPressed, "Support us");
        gm.addMessageOnCreditScreen = gm.adBtn.GetComponentInChildren<TextMeshProUGUI>();
        Btn("Back", credits.transform, ui.BackButtonOnCredits);

        Btn("Continue", pause.transform, ui.ContinueBtnPressed);
        Btn("Home", pause.transform, ui.HomeButton);
        ui.soundBtnInPause = Btn("Sound", pause.transform, ui.SoundButtonPressed);

        gm.leaderBoardMessages = Text("LeaderBoardMessage", board.transform);
        Btn("Show", board.transform, ui.ShowLeaderBoard);
        Btn("Upload", board.transform, ui.UploadScore);
        Btn("Back", board.transform, ui.BackButtonOnLeaderBoard);

        gm.AdObject = ads;
        gm.HUD = hud; gm.startMenu = start; gm.DeathScreen = deathScreen;
        gm.creditsMenu = credits; gm.pauseMenu = pause; gm.leaderBoardMenu = board;
        gm.player = player;
        gm.normalObstacle = normal; gm.swirlyObstacle = swirly; gm.shapeSwapObstacle = swap;
        gm.multipleShapeSwap = multiSwap; gm.twistedSwirl = twisted;
        gm.SideShapes = sides;
        Type t = typeof(GMScript);
        Set(gm, "EnvGroundShapes", Arr(t, "GroundShapes", Struct(t, "GroundShapes", ("meshes", groundA)),
            Struct(t, "GroundShapes", ("meshes", groundB))));
        Set(gm, "defaultColor", Sky(new Color(0.2f, 0.4f, 0.9f), new Color(0.9f, 0.8f, 0.7f), new Color(0.1f, 0.1f, 0.3f), new Color(0.5f, 0.5f, 0.6f)));
        Set(gm, "GradientsArr", Arr(t, "ColorDataForSky",
            Sky(new Color(0.9f, 0.3f, 0.2f), new Color(1f, 0.8f, 0.4f), new Color(0.3f, 0.1f, 0.1f), new Color(0.8f, 0.5f, 0.4f)),
            Sky(new Color(0.1f, 0.7f, 0.5f), new Color(0.8f, 1f, 0.9f), new Color(0f, 0.2f, 0.2f), new Color(0.4f, 0.7f, 0.6f)),
            Sky(new Color(0.5f, 0.2f, 0.8f), new Color(0.9f, 0.7f, 1f), new Color(0.1f, 0f, 0.2f), new Color(0.6f, 0.4f, 0.7f))));
    }
}
