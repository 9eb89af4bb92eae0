// The host: plays the engine's part for the game's scripts. It loads a scene, runs the frame loop
// and turns typed commands into a player's input, then prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static readonly string[] ObstacleTags = { "NormalObstacle", "SwirlyObstacle", "ShapeSwapObstacle", "MultipleShapeSwap", "TwistedSwirly" };

    public static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "0");
        Console.WriteLine(Screen());
        string line;
        while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.WriteLine("> " + line);
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (FormatException)
            {
                Console.WriteLine(Do("help"));
            }
        }
        if (UnityEngine.Application.quitRequested) Console.WriteLine("The game quit.");
        return 0;
    }

    /// <summary>A fresh engine with the scenes registered and SCENE (a name or index) loaded.</summary>
    public static void Start(string scene, int? seed = null)
    {
        Engine.Offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
        Engine.Reset(seed);
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>Runs one command and returns the screen after it.</summary>
    public static string Do(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Seconds(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "wait":
                Engine.Run(Seconds(1));
                break;
            case "hold" when words.Length == 3 && (words[1] == "left" || words[1] == "right"):
                Input.SetTouch(UnityEngine.Screen.width * (words[1] == "left" ? 0.25f : 0.75f));
                Engine.Run(Seconds(2));
                Input.SetTouch(null);
                break;
            case "click":
                string name = string.Join(" ", words.Skip(1));
                Button button = Clickable().FirstOrDefault(b => b.name == name);
                if (button == null) return "No button " + name + " to click.\n" + Screen();
                button.onClick.Invoke();
                Engine.Step();
                break;
            case "escape":
                Input.PressKey(KeyCode.Escape);
                Engine.Step();
                break;
            case "leave":
                Engine.Broadcast("OnApplicationPause");
                Engine.Step();
                break;
            default:
                return "Commands: wait S, hold left S, hold right S, click NAME, escape, leave, quit.";
        }
        return Screen();
    }

    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>The showing, enabled, interactable buttons.</summary>
    public static Button[] Clickable() =>
        All<Button>().Where(b => b.gameObject.activeInHierarchy && b.enabled && b.interactable).ToArray();

    public static float Angle(Vector3 p) => (Mathf.Rad2Deg * (float)Math.Atan2(-p.x, p.y) + 360f) % 360f;

    public static string Screen()
    {
        var s = new StringBuilder($"-- {Engine.SceneName}, {UnityEngine.Time.time:0.0} s --\n");
        foreach (SplashScreen splash in All<SplashScreen>())
            s.Append($"splash image alpha {splash.splashImg.canvasRenderer.GetAlpha():0.00}, background alpha {splash.backGround.canvasRenderer.GetAlpha():0.00}\n");
        foreach (TextMeshPro t in All<TextMeshPro>())
            s.Append($"TextMeshPro \"{t.text}\" size {t.fontSize} {t.color} at {t.transform.position}\n");
        foreach (TextMesh t in All<TextMesh>())
            s.Append($"TextMesh \"{t.text}\" size {t.fontSize} {t.color} font {t.font} material {t.GetComponent<Renderer>().sharedMaterial}\n");
        GMScript gm = GMScript.Instance;
        if (!gm) return s.ToString();

        foreach (GameObject menu in new[] { gm.startMenu, gm.HUD, gm.DeathScreen, gm.creditsMenu, gm.pauseMenu, gm.leaderBoardMenu }.Where(m => m.activeInHierarchy))
        {
            s.Append($"[{menu.name}]");
            foreach (TMP_Text t in menu.GetComponentsInChildren<TMP_Text>().Where(t => t.enabled && t.text != ""))
                s.Append($" {t.name}: {t.text} |");
            s.Append("\n  buttons: " + string.Join(", ", Clickable().Where(b => b.transform.parent.gameObject == menu).Select(b => b.name + (b.image && b.image.sprite ? $"({b.image.sprite})" : ""))) + "\n");
        }
        if (GoogleMobileAds.Api.BannerView.AnyShowing) s.Append("banner ad showing\n");

        PlayerScript p = gm.playerScript;
        if (p == null || !p.startGame) return s.ToString();
        Transform pt = p.transform;
        s.Append(p.isDead ? "player: dead\n" :
            $"player: {gm.currentMeshName} at angle {Angle(pt.position):0.0}, z {pt.position.z:0.0}, speed {p.moveSpeedVector.z:0}, score {gm.Score}, level {gm.difficultyLevel}\n");
        float roll = Quaternion.Angle(p.myCamera.transform.rotation, Quaternion.identity);
        if (roll > 0) s.Append($"camera roll {roll:0.0} degrees\n");
        GameObject ahead = All<GameObject>()
            .Where(o => o.transform.parent == null && ObstacleTags.Contains(o.tag) && o.activeInHierarchy)
            .Where(o => o.transform.position.z > pt.position.z || o.transform.Cast<Transform>().Any(ch => ch.position.z > pt.position.z))
            .OrderBy(o => o.transform.position.z).FirstOrDefault();
        if (ahead != null)
        {
            float distance = ahead.transform.position.z - pt.position.z;
            s.Append($"ahead: {ahead.tag} in {distance:0}:");
            foreach (Transform ch in ahead.transform.Cast<Transform>().Where(ch => ch.position.z > pt.position.z - 5).OrderBy(ch => Math.Round(ch.position.z)).ThenBy(ch => Angle(ch.position)).Take(8))
            {
                float dz = ch.position.z - pt.position.z;
                s.Append($" {ch.tag}@{Angle(ch.position):0}" + (Math.Abs(dz - distance) > 1 ? $"(+{dz:0})" : ""));
            }
            s.Append('\n');
        }
        return s.ToString();
    }
}
