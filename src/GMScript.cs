/*
 * Runs one play scene: Start loads saved flags and the high score from PlayerPrefs, paints the
 * default skybox, places the first ground and side pieces and shows only the start menu, or jumps
 * straight into play when a restart was requested. During play, callers hand SpawnObstacle,
 * GenerateSideShape and SpawnEnvGroundShape a position and the object that triggered them; each
 * spawns the next piece ahead of that z and schedules the trigger for destruction. difficultyLevel
 * picks the obstacle mix and DecideDistance turns the player's forward speed into spacing.
 * ColorChange and Update share changeColor, changeTo and startTime to blend the sky toward random
 * gradients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GMScript : MonoBehaviour
{
    public TextMeshProUGUI leaderBoardMessages;
    public TextMeshProUGUI addMessageOnDeathScreen;
    public TextMeshProUGUI addMessageOnCreditScreen;
    public UnityEngine.UI.Button adBtn;

    public GameObject AdObject;
    /// <summary>
    /// Whatever is assigned here is replaced in Start by the AdsScript found on AdObject.
    /// </summary>
    public AdsScript adsScript;

    /// <summary>
    /// Only the first GMScript whose Awake runs is registered; a later one leaves Instance
    /// unchanged and is not destroyed.
    /// </summary>
    public static GMScript Instance { get; private set; }
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    //UI and stuff
    #region
    [System.Serializable]
    private struct GroundShapes
    {
        /// <summary>
        /// One family of ground meshes; Start and SpawnEnvGroundShape first choose a family, then a
        /// random mesh inside it, so consecutive ground pieces share a family until it is rerolled.
        /// </summary>
        public GameObject[] meshes;
    }
    [SerializeField]
    private GroundShapes[] EnvGroundShapes;
    /// <summary>
    /// Family used for ground spawns; it is set in Start and rerolled with a one-in-three chance by
    /// SpawnEnvGroundShape.
    /// </summary>
    private GroundShapes currentShapeFamily;
    /// <summary>
    /// GenerateSideShape indexes this randomly, so it needs at least one entry.
    /// </summary>
    public GameObject[] SideShapes;

    //BG music (which doesn't destroy itself)
    [HideInInspector]
    public GameObject bgMusicObj;

    //Menus, plus HUD
    public GameObject HUD;
    /// <summary>
    /// Start shows only startMenu and hides the others listed here along with HUD; StartGame then
    /// swaps startMenu for HUD.
    /// </summary>
    public GameObject startMenu;
    public GameObject DeathScreen;
    public GameObject creditsMenu;
    public GameObject pauseMenu;
    public GameObject leaderBoardMenu;
    /// <summary>
    /// Set to true by StartGame and never cleared in this class.
    /// </summary>
    public bool startGame;

    //Tutorial obsts so that they are destroyed whenever needed
    [HideInInspector]
    public GameObject tutorialShapeToCollect;
    [HideInInspector]
    public GameObject tutorialObstacle;

    //HighScore
    public int highScore;
    /// <summary>
    /// When ticked, Start resets FirstTimeGame to 0 on every launch, so StartGame always takes the
    /// tutorial branch.
    /// </summary>
    public bool resetTut;
    #endregion

    //Skybox Color and Colors and stuff
    #region
    //Change colors nicely
    private float minDelayCC;
    /// <summary>
    /// Seconds bounds for the random pause between sky changes: 10 to 30 from Start, 30 to 60 after
    /// StartGame; ColorChange reads them at each wait, so a change applies from the next pause on.
    /// </summary>
    private float maxDelayCC;
    //By how much should the colors be changed
    public float colorChangeSpeed = 0.25f;
    //Shall you change the colors
    private bool changeColor;
    //This variable resets time upon colorChange
    private float startTime;

    //The variables that represent the values we want to change to
    private ColorDataForSky changeTo;
    [SerializeField]
    private ColorDataForSky defaultColor;
    /// <summary>
    /// ColorChange picks a random entry as the next target, so it needs at least one entry.
    /// </summary>
    [SerializeField]
    private ColorDataForSky[] GradientsArr;

    //Storing the frequently used colors of a skybox is a good idea isn't it?
    [System.Serializable]
    private struct ColorDataForSky
    {
        public Color top;
        public Color bottom;
        public Color horizon;
        public Color fogColor;
        /// <summary>
        /// topExponent feeds _SkyExponent1 and bottomExponent feeds _SkyExponent2, in Start and in
        /// Update alike.
        /// </summary>
        public float topExponent;
        public float bottomExponent;
    }
    #endregion

    //Player Stuff
    #region
    public GameObject player;
    [HideInInspector]
    public PlayerScript playerScript;
    public int Score;
    //the current mesh the player is
    public string currentMeshName;
    #endregion

    //OBSTACLES
    #region
    public GameObject normalObstacle;
    public GameObject swirlyObstacle;
    public GameObject shapeSwapObstacle;
    public GameObject multipleShapeSwap;
    public GameObject twistedSwirl;
    [HideInInspector]
    public bool destroySwirly;

    //First Obstacle Spawn
    public bool gameStarted;
    //the swirly camera rotation
    private GameObject currentTwistedSwirl;

    /// <summary>
    /// Chooses the branch in SpawnObstacle: below 1 gives only normal obstacles, 1 to 6 each have
    /// their own mix, and every value of 7 or more shares the last mix.
    /// </summary>
    public int difficultyLevel;
    #endregion

    private void Start()
    {
        adsScript = AdObject.GetComponent<AdsScript>();
        destroySwirly = false;
        // Seed defaults so later reads find a value; Restart is read at the end of Start and
        // FirstTimeGame by StartGame.
        if (!PlayerPrefs.HasKey("Restart"))
        {
            PlayerPrefs.SetString("Restart", "No");
        }

        if (!PlayerPrefs.HasKey("FirstTimeGame"))
        {
            PlayerPrefs.SetInt("FirstTimeGame", 0);
        }

        // Runs after the default above, so resetTut overrides a stored 1 as well.
        if(resetTut)
        {
            PlayerPrefs.SetInt("FirstTimeGame", 0);
        }

        //Grab the tagged object
        bgMusicObj = GameObject.FindGameObjectWithTag("BG");

        //Let's grab the player script
        playerScript = player.GetComponent<PlayerScript>();

        //Let's grab our highScore bruv
        highScore = PlayerPrefs.GetInt("HighScore");

        //Set the skybox color for the first time
        RenderSettings.skybox.SetColor("_SkyColor1", defaultColor.top);
        // Horizon goes into _SkyColor2 and bottom into _SkyColor3, the same mapping Update uses
        // while blending.
        RenderSettings.skybox.SetColor("_SkyColor2", defaultColor.horizon);
        RenderSettings.skybox.SetColor("_SkyColor3", defaultColor.bottom);
        RenderSettings.fogColor = defaultColor.fogColor;
        RenderSettings.skybox.SetFloat("_SkyExponent1", defaultColor.topExponent);
        RenderSettings.skybox.SetFloat("_SkyExponent2", defaultColor.bottomExponent);

        // Update measures blend progress from startTime, and ColorChange resets it before each
        // blend.
        startTime = Time.time;

        //Let's start changing colors
        minDelayCC = 10;
        maxDelayCC = 30;
        // Start these bounds at 10 to 30 seconds so a color change comes sooner while the menu is
        // showing; StartGame later widens them.
        StartCoroutine(ColorChange());

        //Ground shape Instantiation
        currentShapeFamily = EnvGroundShapes[Random.Range(0, EnvGroundShapes.Length)];
        // The first ground mesh is placed relative to this manager, 300 below and 2250 ahead;
        // later ground pieces from SpawnEnvGroundShape use world coordinates instead.
        Instantiate(currentShapeFamily.meshes[Random.Range(0, currentShapeFamily.meshes.Length)], transform.position +
            new Vector3(0, -300, 2250), Quaternion.identity);

        //Side ShapesShapes
        GenerateSideShape(Vector3.zero, null);

        //Deactivate these bad boys that are useless for now (and initial deactivation is needed), 
        //can't deactivate parent because coroutine would stop too
        startMenu.SetActive(true);
        HUD.SetActive(false);
        DeathScreen.SetActive(false);
        creditsMenu.SetActive(false);
        pauseMenu.SetActive(false);
        leaderBoardMenu.SetActive(false);

        // A stored Yes skips the menu: the flag is set back to No first so the next plain launch
        // shows the menu again, then StartGame runs at once.
        if (PlayerPrefs.GetString("Restart") == "Yes")
        {
            PlayerPrefs.SetString("Restart", "No");
            StartGame();
        }
    }

    private void Update()
    {
        //Change colors
        if (changeColor)
        {
            // Each frame lerps from the current value rather than from the original one, so the
            // blend eases in; with t at 0.5 after 2 seconds, every frame closes half the remaining
            // gap, and from 4 seconds on t is at least 1, so Lerp clamps and sets the target
            // exactly.
            float t = (Time.time - startTime) * colorChangeSpeed;
            RenderSettings.skybox.SetColor("_SkyColor1", Color.Lerp(RenderSettings.skybox.GetColor("_SkyColor1"), changeTo.top, t));
            RenderSettings.skybox.SetColor("_SkyColor2", Color.Lerp(RenderSettings.skybox.GetColor("_SkyColor2"), changeTo.horizon, t));
            RenderSettings.skybox.SetColor("_SkyColor3", Color.Lerp(RenderSettings.skybox.GetColor("_SkyColor3"), changeTo.bottom, t));
            RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, changeTo.fogColor, t);
            RenderSettings.skybox.SetFloat("_SkyExponent1", Mathf.Lerp(RenderSettings.skybox.GetFloat("_SkyExponent1"), 
                changeTo.topExponent, t)); 
            RenderSettings.skybox.SetFloat("_SkyExponent2", Mathf.Lerp(RenderSettings.skybox.GetFloat("_SkyExponent2"), 
                changeTo.bottomExponent, t));
        }
    }

    /// <summary>
    /// Places a random side shape 950 to the right or left of this manager, 350 below it and 3000
    /// beyond pos.z; only pos.z is used, and the triggering object is destroyed 15 seconds later.
    /// </summary>
    public void GenerateSideShape(Vector3 pos, GameObject objToDestroy)
    {
        // Integer Random.Range excludes its upper bound, so i is 0 or 1 and each side has even
        // odds.
        int i = Random.Range(0, 2);
        if (i == 0)//mean my right
        {
            Instantiate(SideShapes[Random.Range(0, SideShapes.Length)], transform.position + new Vector3(950, -350, pos.z + 3000), Quaternion.identity);
        } 
        else
        {
            Instantiate(SideShapes[Random.Range(0, SideShapes.Length)], transform.position + new Vector3(-950, -350, pos.z + 3000), Quaternion.identity);
        }
        if(objToDestroy != null)
        {
            Destroy(objToDestroy, 15f);
        }
    }

    /// <summary>
    /// Only the PlayerPrefs value is written; the highScore field keeps the value loaded in Start.
    /// </summary>
    public void UpdateHighScore()
    {
        if(Score > highScore)
        {
            PlayerPrefs.SetInt("HighScore", Score);
        }
    }

    /// <summary>
    /// Loops for the life of this object: wait a random pause, pick a gradient, let Update blend
    /// toward it for 5 seconds, then stop blending and wait again.
    /// </summary>
    private IEnumerator ColorChange()
    {
        // Float Random.Range includes both bounds, so the first change comes between 10 and 30
        // seconds after Start.
        yield return new WaitForSeconds(Random.Range(minDelayCC, maxDelayCC));
        while (true)
        {
            //Pick a random target color
            changeTo = GradientsArr[Random.Range(0, GradientsArr.Length)];
            //Start changing colors
            changeColor = true;
            // Resets the clock so the Lerp factor in Update starts again from 0 for this target.
            startTime = Time.time;
            //Wait 5 second for the lerping to be finished and stop it
            yield return new WaitForSeconds(5);
            // Turning the flag off freezes the sky where the blend reached; with the default speed
            // it has already arrived at the target.
            changeColor = false;
            yield return new WaitForSeconds(Random.Range(minDelayCC, maxDelayCC));
        }
    }

    //From MainMenu
    public void StartGame()
    {
        // FindGameObjectWithTag returns one object, so a single leftover NormalObstacle is removed
        // before play begins.
        if (GameObject.FindGameObjectWithTag("NormalObstacle"))
        {
            Destroy(GameObject.FindGameObjectWithTag("NormalObstacle"));
        }
        startMenu.SetActive(false);
        HUD.SetActive(true);
        startGame = true;
        // Slows sky changes during play; ColorChange picks this up at its next wait.
        minDelayCC = 30;
        maxDelayCC = 60;
        if (PlayerPrefs.GetInt("FirstTimeGame") == 0)//Means play tutorial
        {
            // FirstTimeGame 0 means the tutorial runs instead of spawning the first obstacle;
            // GetComponentInParent searches HUD and then its parents for UIScript.
            HUD.GetComponentInParent<UIScript>().Tutorial();
        }
        else
        {
            // Otherwise the first obstacle goes 600 ahead of the player, and later ones come from
            // SpawnObstacle.
            Instantiate(normalObstacle, new Vector3(0, 0, player.transform.position.z + 600), Quaternion.identity);
        }
        // The player starts only after the menus and the first obstacle or tutorial are in place.
        player.GetComponent<PlayerScript>().StartGame();
    }

    /// <summary>
    /// Clears obstacles and places a fresh normal obstacle 850 ahead of the player; for each tag
    /// except TwistedSwirly only the single object that FindGameObjectWithTag returns is destroyed,
    /// while every TwistedSwirly is destroyed.
    /// </summary>
    public void ContinueGameAfterDeath()
    {
        //Destroy every obstacle on screen
        if(GameObject.FindGameObjectWithTag("NormalObstacle"))
        {
            Destroy(GameObject.FindGameObjectWithTag("NormalObstacle"));
        }
        if(GameObject.FindGameObjectWithTag("SwirlyObstacle"))
        {
            Destroy(GameObject.FindGameObjectWithTag("SwirlyObstacle"));
        }
        if(GameObject.FindGameObjectWithTag("ShapeSwapObstacle"))
        {
            Destroy(GameObject.FindGameObjectWithTag("ShapeSwapObstacle"));
        }
        if (GameObject.FindGameObjectWithTag("MultipleShapeSwap"))
        {
            Destroy(GameObject.FindGameObjectWithTag("MultipleShapeSwap"));
        }
        if (GameObject.FindGameObjectWithTag("TwistedSwirly"))
        {
            foreach (GameObject twistedSwirl in GameObject.FindGameObjectsWithTag("TwistedSwirly"))
            {
                if (twistedSwirl != null)
                {
                    Destroy(twistedSwirl);
                }
            }
        }

        //Spawn successable obst
        Instantiate(normalObstacle, new Vector3(0, 0, player.transform.position.z + 850), Quaternion.identity);
    }

    /// <summary>
    /// chance 2 draws j from 0 or 1 and rotates on 0, a one-in-two chance; chance 3 draws from 0 to
    /// 2 and rotates on 0 or 1, a two-in-three chance; any other value never rotates. The player
    /// must also not be rotating already and must allow rotation.
    /// </summary>
    private void CamRotation(int chance)
    {
        int j = Random.Range(0, chance);
        if(chance == 2 && j == 0)
        {
            if(!player.GetComponent<PlayerScript>().rotateCamera && player.GetComponent<PlayerScript>().canDoRotation)
            {
                StartCoroutine(player.GetComponent<PlayerScript>().StartCameraRotation());
            }
        }
        if(chance == 3)
        {
            if(j == 0 || j == 1)
            {
                if (!player.GetComponent<PlayerScript>().rotateCamera && player.GetComponent<PlayerScript>().canDoRotation)
                {
                    StartCoroutine(player.GetComponent<PlayerScript>().StartCameraRotation());
                }
            }
        }
    }

    /// <summary>
    /// Spawns a chain of TwistedSwirl obstacles starting DecideDistance beyond Pos.z, each one 120
    /// past the last child of the one before; currentTwistedSwirl is a field, so every running copy
    /// of this coroutine writes to it.
    /// </summary>
    private IEnumerator SpawnTwistedSwirly(Vector3 Pos)
    {
        int swirlCount;
        if(difficultyLevel >= 4)
        {
            // From level 4 upward the chain has 3, 4 or 5 links; below that it has 2 or 3, since
            // the integer upper bound is excluded.
            swirlCount = Random.Range(3, 6);
        }
        else
        {
            swirlCount = Random.Range(2, 4);
        }
        Vector3 spawnLoc = new Vector3(0, 0, Pos.z + DecideDistance());
        for (int i = 0; i < swirlCount; i++)
        {
            currentTwistedSwirl = Instantiate(twistedSwirl, spawnLoc, Quaternion.identity);
            // The next position is read only after this 0.1-second wait; if the previous swirl is
            // gone by then, spawnLoc stays the same and the next link lands at the same spot.
            yield return new WaitForSeconds(0.1f);
            if(currentTwistedSwirl)
            {
                // For example, if the last child of the previous swirl sits at z 5000, the next
                // swirl spawns at z 5120.
                spawnLoc = new Vector3(0, 0, currentTwistedSwirl.transform.GetChild(currentTwistedSwirl.transform.childCount - 1).position.z + 120);
            }
        }
        currentTwistedSwirl.GetComponent<TwistedSwirl>().lastSwirl = true;
    }

    //this function decides the distance of spawn between two obsts according to player speed
    private float DecideDistance()
    {
        // Maps forward speed to the gap ahead of the trigger: up to 180 gives 400, up to 200 gives
        // 450, up to 220 gives 525, up to 250 gives 650, up to 300 gives 780, and anything faster
        // gives 880; a speed of 210, for example, gives 525.
        if(playerScript.moveSpeedVector.z <= 180)
        {
            return 400;
        }
        if (playerScript.moveSpeedVector.z > 180 && playerScript.moveSpeedVector.z <= 200)
        {
            return 450;
        }
        if (playerScript.moveSpeedVector.z > 200 && playerScript.moveSpeedVector.z <= 220)
        {
            return 525;
        }
        if (playerScript.moveSpeedVector.z > 220 && playerScript.moveSpeedVector.z <= 250)
        {
            return 650;
        }
        if (playerScript.moveSpeedVector.z > 250 && playerScript.moveSpeedVector.z <= 300)
        {
            return 780;
        }
        else
        {
            return 880;
        }
    }

    /// <summary>
    /// Exactly one difficulty block matches any level; each spawns one obstacle at x 0 and y 0,
    /// DecideDistance beyond pos.z, or starts a twisted chain, and destroys the triggering object
    /// after 0.5 seconds.
    /// </summary>
    public void SpawnObstacle(Vector3 pos, GameObject objToDestroy)
    {
        if(difficultyLevel < 1)
        {
            Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
            // Levels 0 and below, negatives included, only ever get normal obstacles.
            Destroy(objToDestroy, 0.5f);
        }
        if (difficultyLevel == 1)
        {
            // Three cases, two of them normal, so level 1 gives normal two times in three and
            // swirly one time in three.
            switch (Random.Range(0, 3))
            {
                case 0:
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
        if (difficultyLevel == 2)
        {
            // Level 2: swirly 1/4, normal 1/4, shape swap 1/2.
            switch (Random.Range(0, 4))
            {
                case 0:
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 3:
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
        if (difficultyLevel == 3)
        {
            // Level 3: swirly 1/4, normal 1/2, shape swap 1/4.
            switch (Random.Range(0, 4))
            {
                case 0:
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 3:
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
        if (difficultyLevel == 4)
        {
            // Level 4: three kinds at 1/3 each, and every case first tries a camera rotation with
            // a two-in-three chance.
            switch (Random.Range(0, 3))
            {
                case 0:
                    CamRotation(3);
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    CamRotation(3);
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    CamRotation(3);
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
        if (difficultyLevel == 5)
        {
            // Level 5 adds the twisted chain as one case in four, with no camera rotation.
            switch (Random.Range(0, 4))
            {
                case 0:
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 3:
                    //TwirlySwirly
                    StartCoroutine(SpawnTwistedSwirly(pos));
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
        if (difficultyLevel == 6)
        {
            // Level 6: swirly 2/5, normal, shape swap and twisted chain 1/5 each, and every case
            // first tries a rotation at one-in-two.
            switch (Random.Range(0, 5))
            {
                case 0:
                    CamRotation(2);
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    CamRotation(2);
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    CamRotation(2);
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 3:
                    CamRotation(2);
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 4:
                    CamRotation(2);
                    //TwirlySwirly
                    StartCoroutine(SpawnTwistedSwirly(pos));
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
        if (difficultyLevel >= 7)
        {
            // From level 7 on, Random.Range(2, 4) yields 2 or 3, so the rotation chance is 1/2 ×
            // 1/2 + 1/2 × 2/3 = 7/12.
            switch (Random.Range(0, 5))
            {
                case 0:
                    CamRotation(Random.Range(2, 4));
                    //SwirlyCam
                    Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 1:
                    CamRotation(Random.Range(2, 4));
                    //Normal
                    Instantiate(normalObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 2:
                    CamRotation(Random.Range(2, 4));
                    //ShapeSwap
                    Instantiate(shapeSwapObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                    Destroy(objToDestroy, 0.5f);
                    break;
                case 3:
                    CamRotation(Random.Range(2, 4));
                    //MultipleShapeSwap when fast enough, otherwise SwirlyCam
                    if (playerScript.moveSpeedVector.z >= 250)
                    {
                        Instantiate(multipleShapeSwap, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                        Destroy(objToDestroy, 0.5f);
                    }
                    else
                    {
                        Instantiate(swirlyObstacle, new Vector3(0, 0, pos.z + DecideDistance()), Quaternion.identity);
                        Destroy(objToDestroy, 0.5f);
                    }
                    break;
                case 4:
                    CamRotation(Random.Range(2, 4));
                    //TwirlySwirly
                    StartCoroutine(SpawnTwistedSwirly(pos));
                    Destroy(objToDestroy, 0.5f);
                    break;
            }
        }
    }

    /// <summary>
    /// Keeps the current ground family with a two-in-three chance, places one of its meshes at x 0
    /// and y -300, 2500 to 3500 beyond pos.z in world space, and destroys the triggering object 15
    /// seconds later.
    /// </summary>
    public void SpawnEnvGroundShape(Vector3 pos, GameObject objToDestroy)
    {
        int i = Random.Range(0, 3);
        if(i == 0)
        {
            currentShapeFamily = EnvGroundShapes[Random.Range(0, EnvGroundShapes.Length)];
        }
        Instantiate(currentShapeFamily.meshes[Random.Range(0, currentShapeFamily.meshes.Length)], new Vector3(0, -300,
            pos.z + Random.Range(2500f, 3500f)), Quaternion.identity);
        Destroy(objToDestroy, 15f);
    }

    public void HighLightCurrentShapeTutorial()
    {
        player.GetComponent<PlayerScript>().tutorialShape = true;
        // The obstacle goes 1000 ahead of the player, and each call overwrites tutorialObstacle.
        tutorialObstacle = Instantiate(normalObstacle, new Vector3(0, 0, player.transform.position.z + 1000), Quaternion.identity);
    }

    public void HighLightCurrentShapeForPerfect()
    {
        player.GetComponent<PlayerScript>().pefectShotTutorial = true;
        // Same as the tutorial highlight above but sets the player's pefectShotTutorial flag.
        tutorialObstacle = Instantiate(normalObstacle, new Vector3(0, 0, player.transform.position.z + 1000), Quaternion.identity);
    }

    public void SoundOnOff()
    {
        player.GetComponent<PlayerScript>().SoundOnOff();
        // bgMusicObj comes from the BG tag lookup in Start, so this expects that music object to
        // exist.
        bgMusicObj.GetComponent<BGMusic>().MusicOnOff();
    }
}
