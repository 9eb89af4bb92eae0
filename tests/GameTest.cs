using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, its own PlayerPrefs file and a fixed seed.</summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    protected GMScript GM => GMScript.Instance;
    protected PlayerScript Player => GM.playerScript;
    protected UIScript UI => GM.HUD.GetComponentInParent<UIScript>();
    protected Transform PlayerT => GM.player.transform;

    protected GameTest()
    {
        Engine.PrefsFile = prefs;
        Engine.Offline = false;
        Engine.Log = _ => { };
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>The Game scene on its start menu; with tutorialDone, "FirstTimeGame" is 1.</summary>
    protected void Game(bool tutorialDone = true, int seed = 1)
    {
        Host.Start("Game", seed);
        if (tutorialDone) PlayerPrefs.SetInt("FirstTimeGame", 1);
    }

    protected static string Do(string command) => Host.Do(command);

    protected static T Get<T>(object target, string field) => (T)target.GetType()
        .GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    protected static float Wrap(float degrees) => ((degrees % 360) + 540) % 360 - 180;

    /// <summary>Steers with touch halves, frame by frame, allowing for the drift after letting go.</summary>
    protected void SteerTo(float target)
    {
        for (int frame = 0; frame < 900; frame++)
        {
            float t = Get<float>(Player, "tParameter"), drift = 0;
            for (float tt = t; tt > 0;)
            {
                tt -= Player.speedFortParameter * 2.1f / 60f;
                drift += Mathf.Lerp(55, 400, tt) / 60f;
            }
            float error = Wrap(target - Host.Angle(PlayerT.position));
            float remaining = error + Get<float>(Player, "movementDirectionPreviously") * drift;
            if (Math.Abs(error) < 2 && t <= 0) break;
            Input.SetTouch(Math.Abs(remaining) < 2 ? null : UnityEngine.Screen.width * (remaining > 0 ? 0.25f : 0.75f));
            Engine.Step();
        }
        Input.SetTouch(null);
    }

    /// <summary>Runs frames until the player has flown past z (or died).</summary>
    protected void FlyPast(float z)
    {
        for (int frame = 0; frame < 6000 && PlayerT.position.z <= z && !Player.isDead; frame++) Engine.Step();
    }

    /// <summary>The slot of the player's own shape in the ring obstacle given.</summary>
    protected Transform OwnSlot(GameObject obstacle)
    {
        foreach (Transform shape in obstacle.transform)
            if (shape.tag == GM.currentMeshName) return shape;
        return null;
    }

    /// <summary>Puts the player on the tunnel's radius at the angle of target, keeping its z.</summary>
    protected void Align(Transform target) =>
        PlayerT.position = new Vector3(target.position.x, target.position.y, PlayerT.position.z);

    /// <summary>A run with the start ring cleared and the given obstacle prefab spawned ahead.</summary>
    protected GameObject RunWith(GameObject prefab, float ahead = 600, int level = 0)
    {
        Do("click Start");
        Object.Destroy(GameObject.FindGameObjectWithTag("NormalObstacle"));
        GM.difficultyLevel = level;
        GameObject o = Object.Instantiate(prefab, new Vector3(0, 0, PlayerT.position.z + ahead), Quaternion.identity);
        Engine.Step();
        return o;
    }

    protected static object CallPrivate(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

    /// <summary>Starts a run and flies offset degrees beside the player's own slot: the next slot, or the wall.</summary>
    protected GameObject Die(float offset = 45)
    {
        Do("click Start");
        GameObject ring = GameObject.FindGameObjectWithTag("NormalObstacle");
        Engine.Step();
        float angle = Host.Angle(OwnSlot(ring).position) + offset;
        PlayerT.position = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(0, 35, 0) + new Vector3(0, 0, PlayerT.position.z);
        FlyPast(ring.transform.position.z + 30);
        Assert.True(Player.isDead);
        return ring;
    }
}
