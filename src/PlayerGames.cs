/*
 * Links the game to Play Games services through Unity's Social API and shows short status messages
 * in GMScript's leaderboard text. One instance lives across scenes. Start activates the platform.
 * After that, the public calls act when the player is signed in, or start a sign-in when not. Each
 * message is cleared four seconds later.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class PlayerGames : MonoBehaviour
{
    public static PlayerGames instance;
    public string leaderboardID;

    /// <summary>
    /// The first instance claims the static slot and survives scene loads. Any later copy destroys
    /// its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance != this && instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// Activate routes the Social calls below through Play Games, so it must run before any of
    /// them.
    /// </summary>
    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    void LogIn()
    {
        if(Social.localUser.authenticated == true)
        {
            return;
        }

        Social.localUser.Authenticate((bool success) =>
        {
            if(success == true)
            {

            }
            else
            {
                GMScript.Instance.leaderBoardMessages.text = "Something is wrong, please check your internet connection and try again !";
                Invoke("RevertMessage", 4f);
                return;
            }
        });
    }

    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            LogIn();
        }
    }

    /// <summary>
    /// When not signed in, this call only starts a sign-in and reports nothing. The score has to be
    /// sent again afterwards.
    /// </summary>
    public void UploadScore(long score)
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ReportScore(score, leaderboardID, (bool success) =>
            {
                if (success == true)
                {
                    GMScript.Instance.leaderBoardMessages.text = "Score uploaded successfully!";
                    Invoke("RevertMessage", 4f);
                }
                else
                {
                    GMScript.Instance.leaderBoardMessages.text = "Score upload failed. Something is wrong, please try again later!";
                    Invoke("RevertMessage", 4f);
                    return;
                }
            });
        }
        else
        {
            LogIn();
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed clearing.
    /// </summary>
    void RevertMessage()
    {
        GMScript.Instance.leaderBoardMessages.text = string.Empty;
    }

}
