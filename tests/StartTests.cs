/*
 * Tests of the way into a run: the splash scene handing over to Game, the Start click setting up
 * the HUD, the shape and the first ring, the tutorial on a first run, and scoring a first pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashFadesInThenLoadsTheGameSceneAfterSixSeconds()
    {
        Host.Start("Splash", 1);
        var splash = Object.FindObjectsOfType<SplashScreen>().Single();
        // At 5.9 s the splash is still up, with both images fully faded in and the background
        // sound pitched 0.6 to 0.7; by 6.1 s the Game scene has loaded with its start menu
        // showing.
        Engine.Run(5.9f);
        Assert.Equal("Splash", Engine.SceneName);
        Assert.Equal(1f, splash.splashImg.canvasRenderer.GetAlpha());
        Assert.Equal(1f, splash.backGround.canvasRenderer.GetAlpha());
        Assert.InRange(splash.backgroundSound.pitch, 0.6f, 0.7f);
        Engine.Run(0.2f);
        Assert.Equal("Game", Engine.SceneName);
        Assert.True(GMScript.Instance.startMenu.activeSelf);
    }

    [Fact]
    public void StartShowsTheHudGivesAShapeAndPutsARingSixHundredAhead()
    {
        Game();
        Do("click Start");
        Assert.False(GM.startMenu.activeSelf);
        Assert.True(GM.HUD.activeSelf);
        Assert.Contains(GM.currentMeshName, Scenes.ShapeNames);
        // The player's mesh is the very mesh of the shapesSO entry named by currentMeshName, and
        // the first ring is an eight-slot ring 595 to 600 ahead.
        Assert.Same(Player.shapesSO.Single(s => s.shapeName == GM.currentMeshName).mesh, GM.player.GetComponent<MeshFilter>().sharedMesh);
        GameObject ring = GameObject.FindGameObjectWithTag("NormalObstacle");
        Assert.InRange(ring.transform.position.z - PlayerT.position.z, 595f, 600f);
        Assert.Equal(8, ring.transform.childCount);
    }

    [Fact]
    public void TheFirstRunEverStartsTheTutorialInsteadOfARing()
    {
        Game(tutorialDone: false);
        // Without FirstTimeGame, the first Start shows the first tutorial prompt and spawns no
        // ring.
        Do("click Start");
        Assert.Equal("Touch and hold left to rotate anti clockwise", UI.tutorialText.text);
        Assert.True(UI.tutorialText.enabled);
        Assert.Null(GameObject.FindGameObjectWithTag("NormalObstacle"));
    }

    [Fact]
    public void FlyingThroughYourOwnShapeScoresAndBringsTheNextObstacle()
    {
        Game();
        Do("click Start");
        GameObject ring = GameObject.FindGameObjectWithTag("NormalObstacle");
        string before = GM.currentMeshName;
        SteerTo(Host.Angle(OwnSlot(ring).position));
        FlyPast(ring.transform.position.z + 30);
        Assert.False(Player.isDead);
        // The score text reads 1 as soon as the ring is passed, but the ring itself is only gone
        // 0.6 s later. It is replaced by a ring ahead that has a slot tagged with the player's
        // current shape.
        Assert.Equal("1", UI.score.text);
        Engine.Run(0.6f);
        Assert.False(ring);
        GameObject next = GameObject.FindGameObjectWithTag("NormalObstacle");
        Assert.True(next.transform.position.z > PlayerT.position.z);
        Assert.NotNull(OwnSlot(next));
        Assert.Equal(GM.currentMeshName, OwnSlot(next).tag);
    }
}
