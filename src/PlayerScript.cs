/*
 * Runs the player shape. Each frame it moves forward along z by moveSpeedVector, orbits the world
 * z axis by keyboard input or by which half of the screen is touched, and pulls the camera and
 * firefly particle along with it. OnTriggerEnter sorts every hit by tag. A piece matching the
 * current shape scores and brings a new shape, marker colliders ask GMScript to spawn what comes
 * next, and any other hit kills the player unless a tutorial flag turns it into a retry. Death
 * starts a countdown that an ad reward can replace with a shorter one that revives the player.
 * Score bands set speed and difficulty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Distance the camera keeps behind the player on z. The camera itself stays on the z axis.
    /// </summary>
    public float CameraZOffset = 10f;
    public GameObject pickupEffec;
    public GameObject deathEffect;
    public GameObject perfectParticle;
    [HideInInspector]
    public bool rewardPlayer;
    private GameObject currentSpawnedParticle;
    [HideInInspector]
    public bool isDead;
    private float camStartTime;
    public AudioSource pickUpSOund;
    public AudioSource deathSound;
    public GameObject fireFliesParticle;
    public Camera myCamera;
    public Vector3 moveSpeedVector;
    public float rotateSpeed;
    /// <summary>
    /// Largest x gap between the player and the hit piece that still counts as a perfect shot. The
    /// perfect tutorial widens it to 0.1 when it ends.
    /// </summary>
    public float perfectTolerance = 0.005f;
    /// <summary>
    /// Ramp from 0 to 1 that sets rotateSpeed between 55 and 400. Mathf.Lerp clamps its t, so small
    /// overshoots past 0 or 1 keep the speed inside that range.
    /// </summary>
    private float tParameter;
    public float speedFortParameter = 0.05f;

    public Canvas HUD;
    private UIScript uiScript;
    [HideInInspector]
    public bool tutorialShape;
    [HideInInspector]
    public bool pefectShotTutorial;
    [HideInInspector]
    public bool startGame;
    public bool rotateCamera;
    int perfectTutorialCOunter;
    /// <summary>
    /// Pool for ChangeShape. It must hold at least one entry.
    /// </summary>
    public Shapes_SO[] shapesSO;
    /// <summary>
    /// Tag a hit piece must carry to count as a pickup. It is kept equal to GMScript's
    /// currentMeshName.
    /// </summary>
    string currentShapeName;
    public bool canDoRotation;
    /// <summary>
    /// Roll applied per frame while rotateCamera is set, 0.4 to 0.5 degrees in either direction.
    /// </summary>
    private float rotateCamSpeed;
    /// <summary>
    /// Counts ChangeSpeedAndDifficulty calls at score 70 or more between speed raises.
    /// </summary>
    private int speedCounter;
    public float ParticleZOffset;


    /// <summary>
    /// Swaps in a random mesh and publishes its name to GMScript. ShapeSwap and TwistedSwirl read
    /// that name to decide which pieces match.
    /// </summary>
    void ChangeShape()
    {
        var randomShape = shapesSO[UnityEngine.Random.Range(0, shapesSO.Length)];

        this.transform.GetComponent<MeshFilter>().sharedMesh = randomShape.mesh;
        GMScript.Instance.currentMeshName = randomShape.shapeName;
        currentShapeName = randomShape.shapeName;
    }
    void Start()
    {
        uiScript = HUD.GetComponentInParent<UIScript>();
        rotateCamera = false;
        speedCounter = 0;
    }

    public void StartGame()
    {
        ChangeShape();
        startGame = true;
        canDoRotation = true;
        // Any value of 1 or more keeps the return slerp in Update idle until StartCameraRotation
        // resets it to 0.
        camStartTime = Time.time;
    }
    // Update is called once per frame
    private float movementDirectionPreviously;
    float movementInput;

    private void Update()
    {
        // Reasserted every frame, so anything else that changes the target rate is undone on the
        // next Update.
        if(Application.targetFrameRate != 60)
        {
            Application.targetFrameRate = 60;
        }
        if (!isDead)
        {
            if (startGame)
            {
                if (currentSpawnedParticle != null)
                {
                    currentSpawnedParticle.transform.position = new Vector3(currentSpawnedParticle.transform.position.x, currentSpawnedParticle.transform.position.y, this.transform.position.z + 2.5f);
                }

                // The keyboard axis is read first, then any touch overrides it with full input: +1
                // on the right half of the screen, -1 on the left. Before startGame the input is
                // not read and keeps its last value.
                movementInput = Input.GetAxisRaw("Horizontal");

                if(Input.touches.Length > 0)
                {
                    if(Input.touches[0].position.x > Screen.width / 2f)
                    {
                        movementInput = 1f;
                    }
                    else
                    {
                        movementInput = -1f;
                    }
                }
            }
            
            // Forward motion, the camera and the fireflies update whenever the player is alive,
            // even before startGame.
            this.transform.position += moveSpeedVector * Time.deltaTime;

            myCamera.transform.position = new Vector3(0, 0, this.transform.position.z - CameraZOffset);

            fireFliesParticle.transform.position = new Vector3(0, 10, this.transform.position.z + ParticleZOffset);

            // Orbits the world origin. With no input this adds nothing, and the drift branch below
            // takes over.
            this.transform.RotateAround(Vector3.zero, Vector3.back, movementInput * Time.deltaTime * rotateSpeed);

            if (startGame)
            {
                // Holding input raises tParameter by speedFortParameter per second. With the
                // default 0.05, the turn rate climbs from 55 to 400 over 20 seconds.
                if (Mathf.Abs(movementInput) > 0.0f)
                {
                    if (tParameter < 1f)
                    {
                        tParameter += Time.deltaTime * speedFortParameter;
                        rotateSpeed = Mathf.Lerp(55, 400, tParameter);
                    }
                    movementDirectionPreviously = Mathf.Sign(movementInput);
                }
                else if (tParameter > 0)
                {
                    // After release the ramp falls 2.1 times as fast, about 9.5 seconds from full
                    // at the default rate. Meanwhile the player keeps turning in the last held
                    // direction at the falling speed.
                    tParameter -= Time.deltaTime * speedFortParameter * 2.1f;
                    rotateSpeed = Mathf.Lerp(55, 400, tParameter);
                    this.transform.RotateAround(Vector3.zero, Vector3.back, movementDirectionPreviously * Time.deltaTime * rotateSpeed);
                }

                if (rotateCamera)
                {
                    // Rotate here is per frame, not scaled by deltaTime. At the 60 fps target that
                    // is 24 to 30 degrees a second.
                    myCamera.transform.Rotate(0f, 0f, rotateCamSpeed);
                }
                else if (Quaternion.Angle(myCamera.transform.rotation, Quaternion.identity) > 0f)
                {
                    // StartCameraRotation resets camStartTime to 0. Growing it by 0.0085 per
                    // second makes the slerp back to upright slow. canDoRotation returns only once
                    // the camera is exactly upright. Angle, unlike ==, also takes a roll past 180
                    // degrees, whose slerp ends on the negated identity, as upright.
                    if (camStartTime < 1)
                    {
                        camStartTime += Time.deltaTime * 0.0085f;

                        myCamera.transform.rotation = Quaternion.Slerp(myCamera.transform.rotation, Quaternion.identity, camStartTime);
                    }
                }
                else
                {
                    canDoRotation = true;
                }

                fireFliesParticle.transform.rotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Rolls the camera in a random direction for 8 to 12 seconds, then hands control back to
    /// Update. Update slerps the camera upright and sets canDoRotation again.
    /// </summary>
    public IEnumerator StartCameraRotation()
    {
        canDoRotation = false;
        int direction = UnityEngine.Random.Range(0, 2);

        if (direction == 0)
        {
            rotateCamSpeed = UnityEngine.Random.Range(0.4f, 0.5f);
        }
        else
        {
            rotateCamSpeed = UnityEngine.Random.Range(-0.5f, -0.4f);
        }
        
        rotateCamera = true;
        yield return new WaitForSeconds(UnityEngine.Random.Range(8f, 12f));
        camStartTime = 0;
        rotateCamera = false;
    }
    /// <summary>
    /// The checks run in order, so a piece tagged with the current shape is taken as a pickup
    /// before any tutorial or death handling. Such pieces have their parent read, so they must sit
    /// under an obstacle.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == currentShapeName && other.transform.parent.tag == "SwirlyObstacle")
        {
            Destroy(other.gameObject);

            // While the previous pickup sound is still playing, pitch climbs 0.01 per pickup and
            // is pulled back to 0.75 once above it. A fresh run starts again at 0.5.
            if (pickUpSOund.isPlaying)
            {
                if (pickUpSOund.pitch <= 0.75f)
                {
                    pickUpSOund.pitch += 0.01f;
                }
                else
                {
                    pickUpSOund.pitch = 0.75f;
                }

                pickUpSOund.Play();
            }
            else
            {
                pickUpSOund.pitch = 0.5f;
                pickUpSOund.Play();
            }


            GMScript.Instance.Score++;


            currentSpawnedParticle = Instantiate(pickupEffec, this.transform.position, Quaternion.identity);
            uiScript.updateScore();
        }
        else if (other.tag == currentShapeName && other.transform.parent.tag != "SwirlyObstacle")
        {
            // Removes the first BoxCollider found on the piece's parent or above it, then removes
            // the piece itself.
            Destroy(other.transform.parent.GetComponentInParent<BoxCollider>());
            Destroy(other.gameObject);

            // The player's collider stays off for 0.3 s until CollisionOn, which Invoke calls by
            // name, so no other trigger fires in that window.
            this.transform.GetComponent<BoxCollider>().enabled = false;


            if (tutorialShape)
            {
                currentSpawnedParticle = Instantiate(pickupEffec, this.transform.position, Quaternion.identity);
                pickUpSOund.pitch = 0.5f;
                pickUpSOund.Play();
                tutorialShape = false;
                uiScript.tutShapeCollected = true;
            }
            else
            {
                if (pefectShotTutorial)
                {
                    // Within tolerance, the shot passes. A miss destroys the obstacle and
                    // highlights again while the counter is 0, 1 or 2. The fourth miss is accepted
                    // as if perfect, so this tutorial ends after at most four attempts.
                    if (Mathf.Abs(this.transform.position.x - other.transform.position.x) < perfectTolerance)
                    {

                        currentSpawnedParticle = Instantiate(perfectParticle, this.transform.position, Quaternion.identity);
                        pickUpSOund.pitch = 1.0f;
                        pickUpSOund.Play();
                        perfectTolerance = 0.1f;
                        pefectShotTutorial = false;
                        uiScript.tutShapeCollected = true;

                    }
                    else if (perfectTutorialCOunter <= 2)
                    {
                        Destroy(other.transform.parent.gameObject);
                        GMScript.Instance.HighLightCurrentShapeForPerfect();
                        perfectTutorialCOunter++;
                    }
                    else
                    {
                        currentSpawnedParticle = Instantiate(perfectParticle, this.transform.position, Quaternion.identity);
                        pickUpSOund.pitch = 1.0f;
                        pickUpSOund.Play();
                        perfectTolerance = 0.1f;
                        pefectShotTutorial = false;
                        uiScript.tutShapeCollected = true;
                    }

                }
                else
                {
                    // A perfect match adds 3 to the score, any other match adds 1.
                    if (Mathf.Abs(this.transform.position.x - other.transform.position.x) < perfectTolerance)
                    {
                        GMScript.Instance.Score += 3;
                        currentSpawnedParticle = Instantiate(perfectParticle, this.transform.position, Quaternion.identity);
                        pickUpSOund.pitch = 1.0f;
                        pickUpSOund.Play();

                    }
                    else
                    {
                        GMScript.Instance.Score += 1;
                        currentSpawnedParticle = Instantiate(pickupEffec, this.transform.position, Quaternion.identity);
                        pickUpSOund.pitch = 0.5f;
                        pickUpSOund.Play();
                    }

                    // Speed and the new shape are set before SpawnObstacle, because the obstacle
                    // builders read the player's speed and GMScript's currentMeshName when they
                    // start.
                    ChangeSpeedAndDifficulty();
                    uiScript.updateScore();

                    ChangeShape();

                    GMScript.Instance.SpawnObstacle(this.transform.position, other.transform.parent.gameObject);
                }

            }

            Invoke("CollisionOn", 0.3f);

        }
        else if (other.tag == "TwistedSwirly")
        {
            // The TwistedSwirly box sits past the last piece of a swirl. Only the last swirl in a
            // run asks for the next obstacle. Any other swirl is removed half a second later.
            if (other.GetComponent<TwistedSwirl>().lastSwirl)
            {
                GMScript.Instance.SpawnObstacle(this.transform.position, other.gameObject);
                ChangeSpeedAndDifficulty();
            }
            else
            {
                ChangeSpeedAndDifficulty();
                Destroy(other.gameObject, 0.5f);
                return;
            }
        }
        else if (other.tag == "SwirlyObstacle")
        {
            GMScript.Instance.SpawnObstacle(this.transform.position, other.gameObject);
            ChangeSpeedAndDifficulty();

        }
        else if (other.tag == "EnvGroundShape")
        {
            GMScript.Instance.SpawnEnvGroundShape(this.transform.position, other.gameObject);
        }
        else if (other.tag == "EnvSideShape")
        {
            GMScript.Instance.GenerateSideShape(this.transform.position, other.gameObject);
        }
        else if (tutorialShape)
        {
            // In the tutorials a wrong hit is harmless: the obstacle is removed and the target
            // shape is highlighted again.
            if (other.tag == "NormalObstacle")
            {
                Destroy(other.gameObject);
            }
            else
            {
                Destroy(other.transform.parent.gameObject);
            }

            GMScript.Instance.HighLightCurrentShapeTutorial();

        }
        else if (pefectShotTutorial)
        {
            if (other.tag == "NormalObstacle")
            {
                Destroy(other.gameObject);
            }
            else
            {
                Destroy(other.transform.parent.gameObject);
            }

            GMScript.Instance.HighLightCurrentShapeForPerfect();
        }
        else
        {
            deathSound.Play();

            // These tags sit on the obstacle object itself. Any other hit is a child piece, so its
            // parent is removed instead.
            if (other.tag == "NormalObstacle" || other.tag == "ShapeSwapObstacle" || other.tag == "MultipleShapeSwap")
            {
                Destroy(other.gameObject);
            }
            else
            {
                Destroy(other.transform.parent.gameObject);
            }

            // The player is hidden and its collider turned off rather than destroyed, so CountDown
            // can bring it back.
            this.transform.GetComponent<BoxCollider>().enabled = false;
            isDead = true;
            this.gameObject.GetComponent<MeshRenderer>().enabled = false;

            Instantiate(deathEffect, this.transform.position, Quaternion.identity);

            GMScript.Instance.HUD.SetActive(false);
            GMScript.Instance.DeathScreen.SetActive(true);

            uiScript.OnDeathScreen();
            uiScript.ShowScoresOnDeath();

            GMScript.Instance.adsScript.RequestBanner();
            GMScript.Instance.adsScript.ShowBanner();

            // Stored in the field so YesWatchAnAdd and NoDontContinue can stop it.
            countdown = StartCoroutine(CountDown(false));

        }
    }

    private void CollisionOn()
    {
        this.transform.GetComponent<BoxCollider>().enabled = true;
    }
    Coroutine countdown;

    /// <summary>
    /// Counts down one step per second. On the death screen it runs 9 steps showing 8 to 0; before
    /// a revive it runs 4 steps showing 3 to 0. Only the revive run restores the player, and both
    /// runs end with AdTimeOut.
    /// </summary>
    IEnumerator CountDown(bool afterDeathScreen)
    {
        // This local hides the field of the same name, which holds the Coroutine handle.
        int countdown = 0;

        if (afterDeathScreen)
        {
            countdown = 4;
        }
        else
        {
            countdown = 9;
        }

        // Starting from 4, it shows 3 and waits, then 2, 1 and 0, each followed by a one-second
        // wait, so the run takes four seconds.
        while (countdown > 0)
        {
            countdown--;

            if (afterDeathScreen)
            {
                uiScript.UpdateCountDownAfterDeath(countdown);
            }
            else
            {
                uiScript.UpdateCountDown(countdown);
            }

            yield return new WaitForSeconds(1f);
        }

        if (afterDeathScreen)
        {
            uiScript.countDownAfterDeath.enabled = false;
            this.gameObject.GetComponent<MeshRenderer>().enabled = true;
            this.transform.GetComponent<BoxCollider>().enabled = true;
            currentSpawnedParticle = Instantiate(perfectParticle, this.transform.position, Quaternion.identity);
            // Adds 1.25 on each axis to the particle's own scale, making the revive burst larger
            // than a normal perfect.
            currentSpawnedParticle.transform.localScale += new Vector3(1.25f, 1.25f, 1.25f);
            isDead = false;
            GMScript.Instance.ContinueGameAfterDeath();
        }

        uiScript.AdTimeOut();
    }

    /// <summary>
    /// Stops the death countdown before the reward video starts.
    /// </summary>
    public void YesWatchAnAdd()
    {
        StopCoroutine(countdown);
        GMScript.Instance.adsScript.DestroyBanner();
        GMScript.Instance.adsScript.ShowRewardVideo();

        uiScript.AdTimeOut();
    }
    /// <summary>
    /// Does nothing before the game has started. Otherwise it restores the HUD and runs the short
    /// countdown that revives the player.
    /// </summary>
    public void RewardPlayer()
    {
        if(startGame == true)
        {
            uiScript.countDownAfterDeath.enabled = true;
            GMScript.Instance.HUD.SetActive(true);
            GMScript.Instance.DeathScreen.SetActive(false);
            countdown = StartCoroutine(CountDown(true));
        }
    }

    public void NoDontContinue()
    {
        uiScript.AdTimeOut();
        StopCoroutine(countdown);
    }
    /// <summary>
    /// Saves the high score before reloading scene index 1.
    /// </summary>
    private void RestartLevel()
    {
        GMScript.Instance.UpdateHighScore();
        GMScript.Instance.adsScript.DestroyBanner();
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// The bands overlap at 5: both of the first two blocks run, and the second wins, giving level
    /// 1 at speed 160. Below 5 the speed is left as it is.
    /// </summary>
    private void ChangeSpeedAndDifficulty()
    {
        if (GMScript.Instance.Score <= 5)
        {
            GMScript.Instance.difficultyLevel = 0;
        }

        if(GMScript.Instance.Score >= 5 && GMScript.Instance.Score < 25)
        {
            GMScript.Instance.difficultyLevel = 1;
            moveSpeedVector = new Vector3(0, 0, 160.0f);
        }

        if (GMScript.Instance.Score >= 25 && GMScript.Instance.Score < 35)
        {
            GMScript.Instance.difficultyLevel = 2;
            moveSpeedVector = new Vector3(0, 0, 170.0f);
        }

        if (GMScript.Instance.Score >= 35 && GMScript.Instance.Score < 41)
        {
            GMScript.Instance.difficultyLevel = 3;
            moveSpeedVector = new Vector3(0, 0, 180.0f);
        }

        if (GMScript.Instance.Score >= 41 && GMScript.Instance.Score < 52)
        {
            GMScript.Instance.difficultyLevel = 4;
            moveSpeedVector = new Vector3(0, 0, 190.0f);
        }

        if (GMScript.Instance.Score >= 52 && GMScript.Instance.Score < 63)
        {
            GMScript.Instance.difficultyLevel = 5;
            moveSpeedVector = new Vector3(0, 0, 200.0f);
        }

        if (GMScript.Instance.Score >= 63 && GMScript.Instance.Score < 70)
        {
            GMScript.Instance.difficultyLevel = 6;
            moveSpeedVector = new Vector3(0, 0, 210.0f);
        }

        // From 70 on, every sixth call adds 10 to the speed, up to 350. Starting from 210, that
        // takes 14 raises.
        if (GMScript.Instance.Score >= 70)
        {
            GMScript.Instance.difficultyLevel = 7;
            if(speedCounter >= 5)
            {
                if (moveSpeedVector.z < 350)
                    moveSpeedVector = moveSpeedVector + new Vector3(0, 0, 10.0f);
                else
                    moveSpeedVector = new Vector3(0, 0, 350.0f);
                speedCounter = 0;
            }
            else
            {
                speedCounter += 1;
            }
        }
    }

    /// <summary>
    /// Toggles only the AudioSources on this GameObject. Sources elsewhere keep their state.
    /// </summary>
    public void SoundOnOff()
    {
        AudioSource[] sources = transform.GetComponents<AudioSource>();

        foreach(AudioSource audio in sources)
        {
            audio.mute = !audio.mute;
        }
    }
}
