/*
 * Gameplay tests that drive one Game scene frame by frame through Host commands and Engine steps,
 * then read the game's public and private state. Most start a run with "click Start". They then
 * reshape the situation by setting GM.difficultyLevel, the player's speed or positions, or by
 * spawning a prefab with RunWith, and let frames pass with FlyPast, Engine.Run or SteerTo before
 * asserting. Private members are read and called by reflection through Get and CallPrivate, so
 * renaming them breaks these tests at run time rather than at compile time. Unity's implicit bool
 * on a destroyed object is used to check that obstacles and pickups are gone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Only root objects whose tag is in Host.ObstacleTags are returned, so the shapes parented
    /// under a ring are not counted on their own; the tests compare the size and tags of this list
    /// with what the spawner produced.
    /// </summary>
    static GameObject[] Obstacles() => Object.FindObjectsOfType<GameObject>()
        .Where(o => o.transform.parent == null && Host.ObstacleTags.Contains(o.tag)).ToArray();

    [Fact]
    public void TutorialRunsItsSevenStepsThenStartsTheRun()
    {
        Game(tutorialDone: false);
        Do("click Start");
        Do("hold left 2");
        Do("wait 1");
        Assert.Equal("Touch and hold right to rotate clockwise", UI.tutorialText.text);
        Do("hold right 2");
        Do("wait 1");
        Assert.Equal("Pass through the shape you currently are and avoid all other shapes", UI.tutorialText.text);
        // The tutorial ring is read from GM. One frame is stepped before OwnSlot looks up its
        // children, and then SteerTo aims at that slot's angle.
        GameObject ring = GM.tutorialObstacle;
        Engine.Step();
        SteerTo(Host.Angle(OwnSlot(ring).position));
        FlyPast(ring.transform.position.z + 30);
        Do("wait 1");
        Assert.StartsWith("Align yourself perfectly", UI.tutorialText.text);
        // The && short-circuits, so tries only grows while pefectShotTutorial is still true. A
        // value of 4 therefore means exactly four aligned passes ran before the flag cleared. If
        // the flag never cleared, tries would end at 6 and the assertion would fail instead of
        // looping forever.
        int tries = 0;
        while (Player.pefectShotTutorial && tries++ < 5)
        {
            ring = GM.tutorialObstacle;
            Engine.Step();
            SteerTo(Host.Angle(OwnSlot(ring).position));
            FlyPast(ring.transform.position.z + 30);
        }
        Assert.Equal(4, tries);
        Assert.Equal(0.1f, Player.perfectTolerance);
        Do("wait 1");
        Assert.StartsWith("Good Job!", UI.tutorialText.text);
        Do("wait 5");
        Assert.Equal("You are ready to go!!!", UI.tutorialText.text);
        Do("wait 5");
        // After the last prompt the tutorial records itself as done in PlayerPrefs, hides its text
        // and starts a real run, which shows as an obstacle spawned more than 400 ahead of the
        // player.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeGame"));
        Assert.False(UI.tutorialText.enabled);
        Assert.Contains(Obstacles(), o => o.transform.position.z - PlayerT.position.z > 400);
    }

    [Fact]
    public void TutorialHoldCountsOnlyTheAskedHalfAndRestartsWhenLifted()
    {
        Game(tutorialDone: false);
        Do("click Start");
        Do("hold right 2");
        // A hold on the wrong half adds nothing: after 2 s on the right, while the prompt asks for
        // the left, touchholdduration is still 0.
        Assert.Equal(0f, Get<float>(UI, "touchholdduration"));
        Do("hold left 1");
        // One second (60 frames) on the left half leaves 6 in touchholdduration, and a single
        // frame with no touch drops it back to 0, so a broken hold starts over.
        Assert.Equal(6f, Get<float>(UI, "touchholdduration"), 3);
        Engine.Step();
        Assert.Equal(0f, Get<float>(UI, "touchholdduration"));
        // A fresh 1.7 s hold on the left then moves tutorialIteration on to 2.
        Do("hold left 1.7");
        Assert.Equal(2, Get<int>(UI, "tutorialIteration"));
    }

    [Fact]
    public void SteeringTurnsByHalvesAcceleratesDriftsAndFollows()
    {
        Game();
        Do("click Start");
        Do("hold right 1");
        // Wrap maps an angle into -180..180, so clockwise turns read as negative. For example, an
        // angle of 300 gives ((300 % 360) + 540) % 360 - 180 = -60, which is inside the -70..-58
        // window expected after one second of holding right; a rotateSpeed above 70 shows the turn
        // has sped up while held.
        float afterHold = Wrap(Host.Angle(PlayerT.position));
        Assert.InRange(afterHold, -70f, -58f);
        Assert.True(Player.rotateSpeed > 70f);
        Do("wait 1");
        float afterDrift = Wrap(Host.Angle(PlayerT.position));
        // After letting go, the player keeps turning the same way: one more second adds 15 to 45
        // degrees of clockwise drift, and the next half second adds none, so the drift has ended.
        Assert.InRange(afterDrift, afterHold - 45, afterHold - 15);
        Do("wait 0.5");
        Assert.Equal(afterDrift, Wrap(Host.Angle(PlayerT.position)), 3);
        Do("hold left 0.5");
        Assert.True(Wrap(Host.Angle(PlayerT.position)) > afterDrift + 20);
        float z = PlayerT.position.z;
        // Over one step the player moves forward by moveSpeedVector.z / 60. In the same frame the
        // camera follows 10 behind and the firefly particles follow at ParticleZOffset ahead.
        Engine.Step();
        Assert.Equal(z + Player.moveSpeedVector.z / 60f, PlayerT.position.z, 3);
        Assert.Equal(PlayerT.position.z - 10, Player.myCamera.transform.position.z, 3);
        Assert.Equal(PlayerT.position.z + Player.ParticleZOffset, Player.fireFliesParticle.transform.position.z, 3);
    }

    [Fact]
    public void PassScoresThreeWhenPerfectAndOneOtherwise()
    {
        Game();
        Do("click Start");
        // Two passes are made through the single ring ahead: the first dead on the own slot, the
        // second shifted one unit in x. A total of 4 means 3 for the exact pass and 1 for the
        // offset one, leaving one PerfectEffect and one PickupEffect behind.
        for (int pass = 0; pass < 2; pass++)
        {
            GameObject ring = Obstacles().Single(o => o.transform.position.z > PlayerT.position.z);
            Engine.Step();
            Transform slot = OwnSlot(ring);
            Align(slot);
            if (pass == 1) PlayerT.position += new Vector3(1, 0, 0);
            FlyPast(slot.position.z + 10);
            // The 0.6 s lets the passed ring go and the next one spawn, so the next pass finds
            // exactly one ring ahead.
            Engine.Run(0.6f);
        }
        Assert.Equal(4, GM.Score);
        Assert.Single(Object.FindObjectsOfType<GameObject>(), o => o.name == "PerfectEffect(Clone)");
        Assert.Single(Object.FindObjectsOfType<GameObject>(), o => o.name == "PickupEffect(Clone)");
    }

    [Fact]
    public void ScoreSetsDifficultyAndSpeedBandsThenTenMoreEverySixthPass()
    {
        Game();
        Do("click Start");
        // Each tuple is a score, the expected difficulty level and the forward speed; 69 and the
        // 70 used below bracket the step up to level 7.
        var bands = new[] { (3, 0, 150), (5, 1, 160), (25, 2, 170), (35, 3, 180), (41, 4, 190), (52, 5, 200), (63, 6, 210), (69, 6, 210) };
        foreach (var (score, level, speed) in bands)
        {
            GM.Score = score;
            CallPrivate(Player, "ChangeSpeedAndDifficulty");
            Assert.Equal(level, GM.difficultyLevel);
            Assert.Equal(speed, Player.moveSpeedVector.z);
        }
        GM.Score = 70;
        var speeds = new List<float>();
        // With the score held at 70, speed rises by 10 on every sixth call: the first five calls
        // stay at 210 and the sixth gives 220. At that rate 120 calls would climb far past 350, so
        // the last value checks that speed stops there.
        for (int i = 0; i < 120; i++)
        {
            CallPrivate(Player, "ChangeSpeedAndDifficulty");
            speeds.Add(Player.moveSpeedVector.z);
        }
        Assert.Equal(7, GM.difficultyLevel);
        Assert.Equal(new float[] { 210, 210, 210, 210, 210, 220, 220 }, speeds.Take(7));
        Assert.Equal(350f, speeds.Last());
    }

    [Fact]
    public void DecideDistanceStepsWithSpeed()
    {
        Game();
        // Each pair is a forward speed and its spawn distance. Speed 300 gives 780 and 301 gives
        // 880, so 300 still belongs to the lower band; the spawn test below uses 260 and expects
        // 780 ahead, which is the same band.
        var steps = new[] { (180f, 400f), (200f, 450f), (220f, 525f), (250f, 650f), (300f, 780f), (301f, 880f) };
        foreach (var (speed, distance) in steps)
        {
            Player.moveSpeedVector = new Vector3(0, 0, speed);
            Assert.Equal(distance, (float)CallPrivate(GM, "DecideDistance"));
        }
    }

    [Fact]
    public void EachDifficultyLevelSpawnsFromItsOwnPool()
    {
        Game();
        Do("click Start");
        var pools = new Dictionary<int, string[]>
        {
            [0] = new[] { "NormalObstacle" },
            [1] = new[] { "NormalObstacle", "SwirlyObstacle" },
            [2] = new[] { "NormalObstacle", "ShapeSwapObstacle", "SwirlyObstacle" },
            [4] = new[] { "NormalObstacle", "ShapeSwapObstacle", "SwirlyObstacle" },
            [5] = new[] { "NormalObstacle", "ShapeSwapObstacle", "SwirlyObstacle", "TwistedSwirly" },
            [7] = new[] { "MultipleShapeSwap", "NormalObstacle", "ShapeSwapObstacle", "SwirlyObstacle", "TwistedSwirly" },
        };
        foreach (var (level, pool) in pools)
        {
            // As in Unity, Destroy takes effect only after a frame, so one step runs before
            // counting. Speed 260 fixes the spawn distance at 780, and with the fixed seed, 40
            // spawns per level are enough for every member of the pool to appear.
            foreach (GameObject o in Obstacles()) Object.Destroy(o);
            Engine.Step();
            GM.difficultyLevel = level;
            Player.moveSpeedVector = new Vector3(0, 0, 260);
            for (int i = 0; i < 40; i++) GM.SpawnObstacle(PlayerT.position, null);
            // Each expected array is already in sorted order, to match the distinct tags after
            // OrderBy.
            Assert.Equal(pool, Obstacles().Select(o => o.tag).Distinct().OrderBy(t => t));
            Assert.All(Obstacles(), o => Assert.Equal(PlayerT.position.z + 780, o.transform.position.z, 1));
        }
    }

    [Fact]
    public void RingsHaveOneSlotOfYourShapeOrSixSlotsAndAnOrbitingCollectible()
    {
        Game();
        Do("click Start");
        int still = 0, spinning = 0, orbiting = 0;
        // One level-0 ring is checked, then six level-4 rings. Each is placed 2000 ahead so the
        // player never reaches it, and a frame is stepped before its children are read.
        foreach (int level in new[] { 0, 4, 4, 4, 4, 4, 4 })
        {
            GM.difficultyLevel = level;
            GameObject ring = Object.Instantiate(GM.normalObstacle, new Vector3(0, 0, PlayerT.position.z + 2000), Quaternion.identity);
            Engine.Step();
            Transform[] shapes = ring.transform.Cast<Transform>().ToArray();
            Transform own = shapes.Single(s => s.tag == GM.currentMeshName);
            // A ring with moveShape set has seven children: six slots plus the player's own shape.
            // That shape sits 10 in front of the ring and orbits, so its angle changes within 0.5
            // s.
            if (Get<bool>(ring.GetComponent<AddShapes>(), "moveShape"))
            {
                orbiting++;
                Assert.Equal(7, shapes.Length);
                Assert.Equal(ring.transform.position.z + 10, own.position.z, 3);
                float angle = Host.Angle(own.position);
                Engine.Run(0.5f);
                Assert.NotEqual(angle, Host.Angle(own.position), 0);
            }
            else
            {
                // Other rings have eight slots and either spin (rotate) or stand still.
                Assert.Equal(8, shapes.Length);
                if (Get<bool>(ring.GetComponent<AddShapes>(), "rotate")) spinning++;
                else still++;
            }
            if (level == 0) Assert.Equal(1, still);
            Object.Destroy(ring);
        }
        // The level-0 ring must be still. Because still stays at 1, none of the six level-4 rings
        // was still, and at least one spun while another carried an orbiting shape.
        Assert.True(still == 1 && spinning > 0 && orbiting > 0);
    }

    [Fact]
    public void SwirlPickupsScoreWithoutChangingShapeAndItsEndSpawnsTheNextObstacle()
    {
        // Seeds are tried in turn until a swirl holds pickups of the player's shape 1.5 s after
        // spawning; the loop has no upper bound, so it relies on some seed giving one.
        for (int seed = 1; ; seed++)
        {
            Game(seed: seed);
            GameObject swirl = RunWith(GM.swirlyObstacle);
            Engine.Run(1.5f);
            Transform[] pickups = swirl.transform.Cast<Transform>().Where(t => t.tag == GM.currentMeshName).ToArray();
            if (pickups.Length == 0) continue;
            string shape = GM.currentMeshName;
            foreach (Transform pickup in pickups)
            {
                // Each pickup is flown through after aligning on it. Afterwards the score equals
                // the number of pickups, the shape is unchanged, and every pickup is destroyed.
                Align(pickup);
                FlyPast(pickup.position.z);
                Engine.Step();
            }
            Assert.Equal(pickups.Length, GM.Score);
            Assert.Equal(shape, GM.currentMeshName);
            Assert.All(pickups, p => Assert.False(p));
            // The player is put at radius 35 and flown 10 past the far end of the swirl's
            // BoxCollider. Within 0.6 s the swirl is gone and a new obstacle lies ahead.
            PlayerT.position = new Vector3(0, 35, PlayerT.position.z);
            FlyPast(swirl.GetComponent<BoxCollider>().center.z + swirl.transform.position.z + 10);
            Engine.Run(0.6f);
            Assert.False(swirl);
            Assert.Contains(Obstacles(), o => o.transform.position.z > PlayerT.position.z);
            return;
        }
    }

    [Fact]
    public void PickupPitchRisesWhilePlayingAndResetsAfterAPause()
    {
        Game();
        Do("click Start");
        AudioSource sound = Player.pickUpSOund;
        // Each pickup is the swirl prefab's shape matching the player's, placed 4 ahead under a
        // holder tagged SwirlyObstacle; one frame is run so the player collects it and the pickup
        // sound's pitch is set.
        GameObject MakePickup()
        {
            GameObject holder = new GameObject("holder") { tag = "SwirlyObstacle" };
            GameObject pickup = Object.Instantiate(GM.swirlyObstacle.GetComponent<AddShapesInSwirl>().ShapesArray.First(s => s.tag == GM.currentMeshName),
                PlayerT.position + new Vector3(0, 0, 4), Quaternion.identity);
            pickup.transform.parent = holder.transform;
            Engine.Step();
            return pickup;
        }
        MakePickup();
        // The first pickup plays at 0.5 and each one after adds 0.01. Starting from 0.755, the
        // next gives 0.75 rather than 0.765, so pitch is capped at 0.75. After a 1 s gap it starts
        // again from 0.5.
        Assert.Equal(0.5f, sound.pitch);
        MakePickup();
        Assert.Equal(0.51f, sound.pitch, 4);
        sound.pitch = 0.755f;
        MakePickup();
        Assert.Equal(0.75f, sound.pitch);
        Engine.Run(1f);
        MakePickup();
        Assert.Equal(0.5f, sound.pitch);
    }

    [Fact]
    public void SwirlShapeCountsFollowTheLevel()
    {
        // Each tuple is a level, the expected noOfSwirls and the inclusive range of totalShapes.
        // Each level gets a fresh game, with the swirl placed 3000 ahead.
        var expected = new[] { (0, 1, 15, 24), (1, 2, 25, 29), (3, 3, 30, 34), (5, 4, 35, 39) };
        foreach (var (level, swirls, min, max) in expected)
        {
            Game();
            AddShapesInSwirl swirl = RunWith(GM.swirlyObstacle, 3000, level).GetComponent<AddShapesInSwirl>();
            Assert.Equal(swirls, Get<int>(swirl, "noOfSwirls"));
            Assert.InRange(Get<int>(swirl, "totalShapes"), min, max);
        }
    }

    [Fact]
    public void ShapeSwapTradesYourSlotWithAnotherAsYouNear()
    {
        Game();
        // The swap is spawned 500 ahead, and the own slot's collider starts off. The slot holds
        // still for 0.5 s, then within a further 1.1 s it reaches swapLocation with its collider
        // on. One frame later it and tempShapeToSwap have exchanged rotations.
        GameObject swap = RunWith(GM.shapeSwapObstacle, 500);
        Transform own = OwnSlot(swap);
        Vector3 start = own.localPosition, target = Get<Vector3>(swap.GetComponent<ShapeSwap>(), "swapLocation");
        Transform other = Get<GameObject>(swap.GetComponent<ShapeSwap>(), "tempShapeToSwap").transform;
        (Quaternion ownRotation, Quaternion otherRotation) = (own.rotation, other.rotation);
        Assert.False(own.GetComponent<BoxCollider>().enabled);
        Engine.Run(0.5f);
        Assert.Equal(start, own.localPosition);
        Engine.Run(0.5f + 0.6f);
        Assert.True(Vector3.Distance(target, own.localPosition) < 0.01f);
        Assert.True(own.GetComponent<BoxCollider>().enabled);
        Engine.Step();
        Assert.True(own.rotation == otherRotation && other.rotation == ownRotation);
    }

    [Fact]
    public void MultipleShapeSwapSendsYourShapeOverAndBack()
    {
        Game();
        // Placed 2000 ahead at level 7, the own shape reaches swapLocation with its collider on
        // within 0.55 s, and 0.8 s later it is back at currentShapeLocation.
        GameObject swap = RunWith(GM.multipleShapeSwap, 2000, 7);
        Transform own = OwnSlot(swap);
        var script = swap.GetComponent<MultipleShapeSwapScript>();
        Vector3 start = Get<Vector3>(script, "currentShapeLocation"), target = Get<Vector3>(script, "swapLocation");
        Engine.Run(0.55f);
        Assert.True(Vector3.Distance(target, own.localPosition) < 0.01f);
        Assert.True(own.GetComponent<BoxCollider>().enabled);
        Engine.Run(0.8f);
        Assert.True(Vector3.Distance(start, own.localPosition) < 0.01f);
    }

    [Fact]
    public void TwistedSwirlChainsAreContiguousAndOnlyTheLastSpawnsTheNext()
    {
        // The seed equals the level. The start ring is destroyed and the coroutine started
        // directly; after 1 s the chain is read in z order. It has two or three pieces at level 3
        // and three to five at level 4, with lastSwirl only on the farthest. Each piece starts 120
        // beyond the farthest child of the piece before it, to one decimal place.
        foreach (int level in new[] { 3, 4 })
        {
            Game(seed: level);
            Do("click Start");
            Object.Destroy(GameObject.FindGameObjectWithTag("NormalObstacle"));
            GM.difficultyLevel = level;
            GM.StartCoroutine((IEnumerator)CallPrivate(GM, "SpawnTwistedSwirly", PlayerT.position));
            Engine.Run(1f);
            TwistedSwirl[] chain = Object.FindObjectsOfType<TwistedSwirl>().OrderBy(t => t.transform.position.z).ToArray();
            Assert.InRange(chain.Length, level >= 4 ? 3 : 2, level >= 4 ? 5 : 3);
            Assert.True(chain.Last().lastSwirl && chain.Take(chain.Length - 1).All(t => !t.lastSwirl));
            for (int i = 1; i < chain.Length; i++)
                Assert.Equal(chain[i - 1].transform.Cast<Transform>().Max(c => c.position.z) + 120, chain[i].transform.position.z, 1);
        }
    }

    [Fact]
    public void CameraRollsAtLevelFourThenEasesUprightBeforeItCanRollAgain()
    {
        Game();
        Do("click Start");
        // At level 3, twenty spawns never start a camera roll; at level 4 one does within twenty,
        // and canDoRotation is cleared at once.
        GM.difficultyLevel = 3;
        for (int i = 0; i < 20; i++) GM.SpawnObstacle(PlayerT.position, null);
        Assert.False(Player.rotateCamera);
        GM.difficultyLevel = 4;
        for (int i = 0; i < 20 && !Player.rotateCamera; i++) GM.SpawnObstacle(PlayerT.position, null);
        Assert.True(Player.rotateCamera && !Player.canDoRotation);
        // Obstacles are cleared and the player's collider turned off so nothing ends the run
        // during the long waits. The roll is under way after 1 s and over by 12.5 s, yet
        // canDoRotation stays false until the camera is exactly upright again, which may take up
        // to 3600 frames; only then does a level-4 spawn roll it again.
        foreach (GameObject o in Obstacles()) Object.Destroy(o);
        PlayerT.GetComponent<BoxCollider>().enabled = false;
        Engine.Run(1f);
        Assert.True(Player.myCamera.transform.rotation != Quaternion.identity);
        Engine.Run(11.5f);
        Assert.False(Player.rotateCamera);
        Assert.False(Player.canDoRotation);
        for (int i = 0; i < 3600 && !Player.canDoRotation; i++) Engine.Step();
        Assert.True(Player.canDoRotation);
        Assert.Equal(0f, Quaternion.Angle(Player.myCamera.transform.rotation, Quaternion.identity));
        for (int i = 0; i < 20 && !Player.rotateCamera; i++) GM.SpawnObstacle(PlayerT.position, null);
        Assert.True(Player.rotateCamera);
    }

    [Fact]
    public void SceneryRespawnsAheadWhenPassedAndTheSkyBlends()
    {
        // No Start click is made here, yet FlyPast still has the player pass the first ground and
        // side pieces. Once they are passed by 60, a new ground piece lies 2350 to 3500 ahead and
        // a side piece 2850 to 3000 ahead at x of plus or minus 950. After 15 s more the passed
        // pieces are destroyed and _SkyColor1 has changed.
        Game();
        Material sky = RenderSettings.skybox;
        Color start = sky.GetColor("_SkyColor1");
        GameObject firstGround = GameObject.FindGameObjectWithTag("EnvGroundShape");
        GameObject firstSide = GameObject.FindGameObjectWithTag("EnvSideShape");
        FlyPast(firstGround.transform.position.z + 60);
        GameObject nextGround = GameObject.FindGameObjectsWithTag("EnvGroundShape").Single(g => g != firstGround);
        Assert.InRange(nextGround.transform.position.z - PlayerT.position.z, 2350f, 3500f);
        FlyPast(firstSide.transform.position.z + 60);
        GameObject nextSide = GameObject.FindGameObjectsWithTag("EnvSideShape").Single(g => g != firstSide);
        Assert.InRange(nextSide.transform.position.z - PlayerT.position.z, 2850f, 3000f);
        Assert.Equal(950f, Mathf.Abs(nextSide.transform.position.x));
        Engine.Run(15f);
        Assert.False(firstGround);
        Assert.False(firstSide);
        Assert.NotEqual(start, sky.GetColor("_SkyColor1"));
    }

    [Fact]
    public void WrongShapeOrTheWallKillsShowsTheDeathScreenAndCountsDown()
    {
        foreach (bool wall in new[] { false, true })
        {
            // The offset from the own slot picks the cause of death. Rings have eight slots, 360 /
            // 8 = 45 degrees apart, so 45 lands in the neighbouring slot and 22.5 lands in the
            // wall between two slots. The stored high score of 12 shows beside the run's 0, the
            // countdown starts at 8 and a banner is showing.
            Game();
            PlayerPrefs.SetInt("HighScore", 12);
            GameObject ring = Die(wall ? 22.5f : 45f);
            Assert.True(Player.deathSound.isPlaying);
            Assert.False(PlayerT.GetComponent<MeshRenderer>().enabled);
            Assert.Contains(Object.FindObjectsOfType<GameObject>(), o => o.name == "DeathEffect(Clone)");
            Assert.True(GM.DeathScreen.activeSelf && !GM.HUD.activeSelf);
            Assert.Equal(("0", "12", "8"), (UI.scoreOnDeath.text, UI.highscoreOnDeath.text, UI.countDownText.text));
            Assert.True(GoogleMobileAds.Api.BannerView.AnyShowing);
            // The ring is gone one frame after the death, and Escape on the death screen neither
            // opens the pause menu nor quits.
            Engine.Step();
            Assert.False(ring);
            Do("escape");
            Assert.False(GM.pauseMenu.activeSelf || Application.quitRequested);
            // At 8.9 s the countdown reads 0 and the yes button is still enabled; 0.2 s later the
            // yes and no buttons, the ad text and the countdown are all disabled.
            Do("wait 8.9");
            Assert.Equal("0", UI.countDownText.text);
            Assert.True(UI.yesBtn.enabled);
            Do("wait 0.2");
            Assert.False(UI.yesBtn.enabled || UI.noBtn.enabled || UI.adTxt.enabled || UI.countDownText.enabled);
        }
    }
}
