using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// This class is responsible for changing the UI Interface
/// </summary>
public class UIScript : MonoBehaviour
{
    /// <summary>
    /// Tutorial step counter, 1 to 7; steps 5 and 6 advance themselves, the other steps wait for
    /// player input in Update.
    /// </summary>
    int tutorialIteration;
    bool anticlockwise;
    bool movementTut;
    bool succesfulHold;
    float touchholdduration;
    public Image touchImage;
    public bool tutShapeCollected;

    public TextMeshProUGUI score,highScoreTxt,countDownText, countDownAfterDeath;

    GMScript gmInst;
    //Rotation of the objects on the start menu
    public bool rotateStartMenu;
    public Button[] imagesToRotate;

    public TextMeshProUGUI tutorialText,adTxt;
    public Button yesBtn, noBtn;
    public TextMeshProUGUI scoreOnDeath, highscoreOnDeath,noText,yesText;

    public Sprite soundOn, soundOff;
    public Button soundBtn, soundBtnInPause;
    public Vector2 ScoreTxtPos;

    public float rotationSpeed;//the rotation speed of the entire set of objects
    public float rotationSpeedSelf;//the rotation speed of each individual object

    public TextMeshProUGUI creditMenuMessageText;

    void Start()
    {
        tutorialText.enabled = false;
        touchImage.enabled = false;
        tutorialIteration = 1;
        // True keeps the tutorial block in Update idle until Tutorial() sets it false for a step
        // that waits on the player.
        succesfulHold = true;
        movementTut = tutShapeCollected = false;
        anticlockwise = true;
        countDownAfterDeath.enabled = false;
        rotateStartMenu = true;
        // ChangeRotationDirection ends once rotateStartMenu is false, but ImgAroundSelf loops for
        // as long as this object lives.
        StartCoroutine("ChangeRotationDirection");
        StartCoroutine("ImgAroundSelf");
        gmInst = GMScript.Instance;
        score.text = gmInst.Score.ToString();
        ScoreTxtPos = score.transform.position;
        highScoreTxt.text = GMScript.Instance.highScore.ToString();

        //Mute or UnMute the audio
        if (gmInst.bgMusicObj.GetComponent<AudioSource>().mute)
        {
            // The sprite must match the mute state because SoundButtonPressed reads the current
            // sprite to decide which way to toggle.
            soundBtn.GetComponent<Image>().sprite = soundOff;
            soundBtnInPause.GetComponent<Image>().sprite = soundOff;
            // The reloaded player's sounds start unmuted, so they are muted to match the music.
            gmInst.player.GetComponent<PlayerScript>().SoundOnOff();
        }
        else
        {
            soundBtn.GetComponent<Image>().sprite = soundOn;
            soundBtnInPause.GetComponent<Image>().sprite = soundOn;
        }
        
    }




    /// <summary>
    /// This function updates the score on the HUD
    /// </summary>
    public void updateScore()
    {
        score.text = gmInst.Score.ToString();
    }
    /// <summary>
    /// This fucntion updates the UI text during the lag before 
    //  the start of the game
    /// </summary>
    /// <param name="count"></param>
    public void UpdateCountDown(int count)
    {
        countDownText.text = count.ToString();
    }
    /// <summary>
    /// This fucntion updates the UI text during the lag before retry
    //  the start of the game
    /// </summary>
    /// <param name="count"></param>
    public void UpdateCountDownAfterDeath(int count)
    {
        countDownAfterDeath.text = count.ToString();
    }

    /// <summary>
    /// Function to check if any app is present in the device
    /// </summary>
    /// <param name="package"></param>
    /// <returns></returns>
    private bool CheckPackageAppIsPresent( string package)
    {
        // Uses the Android Java bridge, so this only works in an Android build.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        // Walks every installed package and returns true on the first name that compares equal, so
        // the cost grows with the number of installed apps.
        AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = installedPackages.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject javaObject = installedPackages.Call<AndroidJavaObject>("get", i);
            string packageName = javaObject.Get<string>("packageName");

            if (packageName.CompareTo(package) == 0)
            {
                return true;
            }

        }
        return false;

    }
    /// <summary>
    /// Mehtod called when the Facebook Button is pressed to
    //  open up the fb pg of the developer
    /// </summary>
    public void FacebookBtnPressed()
    {
        if (CheckPackageAppIsPresent("com.facebook.katana"))
        {
            // Opens the page in the Facebook app when it is installed; otherwise the web page
            // below is used.
            Application.OpenURL("fb://page/000000000000000");

        }
        else
        {
            Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
        }
    }

    /// <summary>
    /// Mehtod called when the Youtube Button is pressed to
    //  open up the youtube channel of the developer
    /// </summary>
    public void YoutubeBtnPressed()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }


    /// <summary>
    /// Mehtod called to request ad after the death of the player
    //  It is used to continue the game after death
    /// </summary>
    public void AdBtnPressed()
    {
        gmInst.adsScript.RequestAd();
    }

    /// <summary>
    /// Mehtod called when the Back Button on leaderBoard menu is Pressed 
    //  to return back to the start Menu
    /// </summary>
    public void BackButtonOnLeaderBoard()
    {
        // The menu must be active before GetComponentInChildren runs, because that call skips
        // inactive objects and would return null.
        gmInst.startMenu.SetActive(true);
        
        gmInst.leaderBoardMenu.GetComponentInChildren<Animator>().SetBool("LeaderBoardMenuOff", true);
        gmInst.startMenu.GetComponentInChildren<Animator>().SetBool("StartMenuOff", false);
        
        // The 0.55 s delay lets the slide animations finish before the hidden menus are
        // deactivated. StartAnimComplete turns off both credits and leaderboard, so both back
        // buttons share it.
        Invoke("StartAnimComplete", 0.55f);
    }


    /// <summary>
    /// Mehtod called when the LeaderBoard Button from the start menu 
    //  is pressed to switch scence
    /// </summary>
    public void LeaderBoardBtnPressed()
    {
        gmInst.leaderBoardMenu.SetActive(true);
        gmInst.startMenu.GetComponentInChildren<Animator>().SetBool("StartMenuOff", true);
        gmInst.leaderBoardMenu.GetComponentInChildren<Animator>().SetBool("LeaderBoardMenuOff", false);

        Invoke("LeaderBoardAnimComplete", 0.55f);
    }


    /// <summary>
    /// Mehtod called when the Show LeaderBoard Button from the 
    //  Leaderboard menu is pressed to show the leaderboard
    /// </summary>
    public void ShowLeaderBoard()
    {
        PlayerGames.instance.ShowLeaderBoard();
    }


    /// <summary>
    /// Mehtod called when the Upload Button from the 
    //  Leaderboard menu is pressed to upload the highscore
    /// </summary>
    public void UploadScore()
    {
        PlayerGames.instance.UploadScore(gmInst.highScore);
    }
    private void LeaderBoardAnimComplete()
    {
        gmInst.startMenu.SetActive(false);
    }

    /// <summary>
    /// Mehtod called when the Start Button on the start 
    //  Menu is pressed to start the game
    /// </summary>
    public void StartGameBtnPressed()
    {
        gmInst.StartGame();
    }

    /// <summary>
    /// Mehtod called when the Credits Button on 
    //  the start menu is pressed to go to the credits menu
    /// </summary>
    public void CreditsButtonPressed()
    {
        //Creating the banner and showing it when the credits button is pressed
        gmInst.adsScript.RequestBanner();
        gmInst.adsScript.ShowBanner();

        gmInst.creditsMenu.SetActive(true);
        gmInst.startMenu.GetComponentInChildren<Animator>().SetBool("StartMenuOff", true);
        gmInst.creditsMenu.GetComponentInChildren<Animator>().SetBool("CreditsOff", false);

        Invoke("CreditsAnimComplete",0.55f);
    }
    private void CreditsAnimComplete()
    {
        gmInst.startMenu.SetActive(false);
    }


    /// <summary>
    /// Mehtod called when the Sound Button is pressed to turn the sound on or off
    /// </summary>
    public void SoundButtonPressed()
    {
        // Sound state is kept only in the sprite, so both buttons must use the same soundOn and
        // soundOff assets.
        if (soundBtn.GetComponent<Image>().sprite == soundOn)
        {
            soundBtn.GetComponent<Image>().sprite = soundOff;
            soundBtnInPause.GetComponent<Image>().sprite = soundOff;
        }
        else
        {
            soundBtn.image.GetComponent<Image>().sprite = soundOn;
            soundBtnInPause.GetComponent<Image>().sprite = soundOn;
        }
        

        gmInst.SoundOnOff();
    }


    /// <summary>
    /// Mehtod called when the Back Button on credits menu is Pressed 
    //  to return back to the start Menu
    /// </summary>
    public void BackButtonOnCredits()
    {

        //Destroying the banner and showing the normal start Menu when back button is pressed
        gmInst.adsScript.DestroyBanner();
        gmInst.startMenu.SetActive(true);

        gmInst.creditsMenu.GetComponentInChildren<Animator>().SetBool("CreditsOff", true);
        gmInst.startMenu.GetComponentInChildren<Animator>().SetBool("StartMenuOff", false);

        Invoke("StartAnimComplete", 0.55f);
        GMScript.Instance.adsScript.DestroyBanner();
    }
    private void StartAnimComplete()
    {
        gmInst.creditsMenu.SetActive(false);
        gmInst.leaderBoardMenu.SetActive(false);
    }

    /// <summary>
    /// Mehtod called when the Pause Button is Pressed
    //  to pause the game
    /// </summary>
    public void PauseBtnPressed()
    {
        // Time scale 0 freezes gameplay, the rotation coroutines and any Invoke timers until it is
        // set back to 1.
        Time.timeScale = 0;
        gmInst.pauseMenu.SetActive(true);
        gmInst.HUD.SetActive(false);

        gmInst.pauseMenu.GetComponentInChildren<Animator>().SetBool("PauseOff",false);
    }

    /// <summary>
    /// Mehtod called when the Continue Button on pause menu is pressed
    //  to resume the game
    /// </summary>
    public void ContinueBtnPressed()
    {
        // Must be restored before the Invoke below, because Invoke runs on scaled time and would
        // never fire at time scale 0.
        Time.timeScale = 1;

        gmInst.pauseMenu.GetComponentInChildren<Animator>().SetBool("PauseOff",true);

        Invoke("PauseAnimComplete",0.3f);
    }
    private void PauseAnimComplete()
    {
        gmInst.pauseMenu.SetActive(false);
        gmInst.HUD.SetActive(true);
    }
    IEnumerator ChangeRotationDirection()
    {

        // The flag is checked only after each wait, so clearing it can still allow one more flip.
        while (rotateStartMenu)
        {
            // Waits a random 3 to 6 s between direction flips.
            yield return new WaitForSeconds(Random.Range(3f, 6f));
            rotationSpeed *= -1;
        }

    }
    IEnumerator ImgAroundSelf()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2f, 4f));
            rotationSpeedSelf *= -1;
        }
        
    }
    void Update()
    {

        //For Android, quit the application if pressed the back button
        #region Android Quit Event
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On Android the Escape key is the back button: during a run it pauses, otherwise it
            // quits. On the death screen it does nothing, so the pause menu does not cover it.
            if (gmInst.playerScript.startGame)
            {
                //If the game is already started
                //When the back button is pressed, the game should be paused
                //And the user should be returned to the pause menu
                if (!gmInst.playerScript.isDead)
                {
                    PauseBtnPressed();
                }
            }
            else
            {
                Application.Quit();
            }
        }
        #endregion
        #region Rotating Objects

        if (rotateStartMenu)
        {
            foreach (Button obj in imagesToRotate)
            {
                // Orbits the world origin about -Z. Scaling by deltaTime makes the speed degrees
                // per second, and its sign sets the direction.
                obj.transform.RotateAround(Vector3.zero, Vector3.back, Time.deltaTime * rotationSpeed);
                obj.transform.Rotate(0, 0, Time.deltaTime * rotationSpeedSelf);                                                                                                                                
            }
        }
        #endregion
        #region Tutorial
        // False only while a tutorial step is waiting for the player.
        if (!succesfulHold)
        {
            
            if (!movementTut)
            {
                if (Input.touchCount > 0)
                {
                    if (anticlockwise)
                    {
                        // Only the first touch counts. A hold on the wrong half neither advances
                        // nor resets the counter.
                        if(Input.touches[0].position.x < Screen.width / 2f)
                        {
                            // Adds 0.1 per frame, not per second, so passing 10 takes about 100
                            // frames of holding, roughly 1.7 s at 60 fps.
                            touchholdduration += 0.1f;
                            if (touchholdduration > 10)
                            {
                                tutorialIteration++;
                                tutorialText.GetComponent<Animator>().SetBool("MoveText", true);
                                // Set at once so later frames cannot advance the step again during
                                // the 1 s before Tutorial() shows the next one.
                                succesfulHold = true;
                                touchImage.enabled = false;
                                // Text is hidden after its 0.65 s exit animation, and the next
                                // step re-enables it at 1 s.
                                Invoke("ReserTutTextPos", 0.65f);
                                Invoke("Tutorial", 1f);
                            }
                            
                        }
                       
                    }
                    else
                    {
                        if(Input.touches[0].position.x > Screen.width / 2f)
                        {
                            touchholdduration += 0.1f;
                            if (touchholdduration > 10)
                            {
                                tutorialIteration++;
                                tutorialText.GetComponent<Animator>().SetBool("MoveText", true);
                                succesfulHold = true;
                                touchImage.enabled = false;
                                Invoke("ReserTutTextPos", 0.65f);
                                Invoke("Tutorial", 1f);
                            }
                        }
                        
                    }
                
                    
                }
                else
                {
                    // Lifting the finger restarts the hold from zero.
                    touchholdduration = 0;
                }
                
            }
            else
            {
                // tutShapeCollected is public and set from outside. Step 4 resets it to false, so
                // that step needs a fresh collection.
                if (tutShapeCollected)
                {
                    tutorialIteration++;
                    tutorialText.GetComponent<Animator>().SetBool("MoveText", true);
                    succesfulHold = true;
                    Invoke("ReserTutTextPos", 0.65f);
                    Invoke("Tutorial", 1f);
                }
            }
            
        }

        #endregion

    }

    /// <summary>
    /// Function to update the tutorial based on the iteration
    /// </summary>
    public void Tutorial()
    {
        // Values outside 1 to 7 do nothing.
        switch (tutorialIteration)
        {
            case 1: tutorialText.enabled = true;
                touchImage.enabled = true;
                tutorialText.text = "Touch and hold left to rotate anti clockwise";
                succesfulHold = false;
                touchholdduration = 0f;
                break;
            case 2: tutorialText.enabled = true;
                // Moves the touch hint to the right side for the clockwise step.
                touchImage.rectTransform.localPosition = new Vector3(500f, 0, 0f);
                touchImage.enabled = true;
                tutorialText.text = "Touch and hold right to rotate clockwise";
                // Switches the hold check in Update to the right half of the screen.
                anticlockwise = false;
                succesfulHold = false;
                touchholdduration = 0f;
                break;
            case 3: tutorialText.enabled = true;
                
                tutorialText.text = "Pass through the shape you currently are and avoid all other shapes";
                succesfulHold = false;
                // From here on, Update ignores touches and only waits for tutShapeCollected.
                movementTut = true;
                gmInst.HighLightCurrentShapeTutorial();
                break;
            case 4: tutorialText.enabled = true;
                
                tutorialText.text = "Align yourself perfectly when passing through the current shape, you will get extra score. You will see a green effect and hear a unique sound que for a perfect pass!";
                tutShapeCollected = false;
                succesfulHold = false;
                gmInst.HighLightCurrentShapeForPerfect();
                break;
            case 5: tutorialText.enabled = true;
        
                tutorialText.text = "Good Job! Remember there is some accelration to the movement, master it!";
                // Incremented before TextGoDown calls Tutorial(), so that call shows step 6.
                tutorialIteration += 1;
                Invoke("TextGoDown", 4f);
                break;
            case 6: tutorialText.enabled = true;
                
                tutorialText.text = "You are ready to go!!!";
                tutorialIteration += 1;
                Invoke("TextGoDown", 4f);
                break;
            case 7: TutorialComplete();
                break;
            default: break;
        }
    }
    void ReserTutTextPos()
    {
        tutorialText.enabled = false;
        tutorialText.GetComponent<Animator>().SetBool("MoveText", false);
    }
    void TextGoDown()
    {
        
        tutorialText.GetComponent<Animator>().SetBool("MoveText", true);
        Invoke("ReserTutTextPos", 0.65f);
        Invoke("Tutorial", 1f);
    }
    void TutorialComplete()
    {
        tutorialText.enabled = false;
        // Stores 1 under "FirstTimeGame" before the game starts.
        PlayerPrefs.SetInt("FirstTimeGame", 1);
        gmInst.StartGame();
    }

    /// <summary>
    /// This function is called when the player dies to show the scores
    /// </summary>
    public void ShowScoresOnDeath()
    {
        scoreOnDeath.text = score.text;
        // Reads the saved value; GetInt returns 0 when the key has never been written.
        highscoreOnDeath.text = PlayerPrefs.GetInt("HighScore").ToString();
    }
    /// <summary>
    /// This function is called when the forced ad is timed out to remove the buttons and
    //  permits the players to restart or go home
    /// </summary>
    public void AdTimeOut()
    {
        countDownText.enabled = false;
        adTxt.enabled = false;
        yesBtn.enabled = false;
        yesText.enabled = false;
        yesBtn.enabled = false;
        noBtn.enabled = false;
        noBtn.enabled = false;
        noText.enabled = false;
    }

    /// <summary>
    /// This function is called when the player dies to select whether to watch ad to continue the game
    /// </summary>
    public void OnDeathScreen()
    {
        countDownText.enabled = true;
        adTxt.enabled = true;
        yesBtn.enabled = true;
        yesText.enabled = true;
        noBtn.enabled = true;
        noText.enabled = true;
    }
    public void RestartButton()
    {
        
        // Saves the high score first, because reloading the scene discards the current state.
        gmInst.UpdateHighScore();
        // PlayerPrefs survives the scene reload, unlike fields on this object.
        PlayerPrefs.SetString("Restart", "Yes");
        //This will relaod the entire scene again
        //This will act as new start for the game and everything will be refreshed
        GMScript.Instance.adsScript.DestroyBanner();
        // Loads build index 1; the load completes after this frame, so the code below still runs
        // on the current instances.
        SceneManager.LoadScene(1);
        gmInst.StartGame();
        

    }
    public void HomeButton()
    {
        // Time.timeScale is global and survives scene loads, so leaving from the pause menu would
        // otherwise start the new scene frozen.
        if(Time.timeScale < 1f)
        {
            Time.timeScale = 1f;
        }
        GMScript.Instance.UpdateHighScore();
        GMScript.Instance.adsScript.DestroyBanner();
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Function which calls pause when the game is running if application is not focused
    /// </summary>
    void OnApplicationPause()
    {
        // Pauses only during a live run, so menus and the death screen are not covered by the
        // pause menu.
        if(gmInst.playerScript.startGame && !gmInst.playerScript.isDead)
        {
            PauseBtnPressed();
        }
    }
}
