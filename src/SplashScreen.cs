using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SplashScreen : MonoBehaviour
{
    public Image splashImg;
    public Image backGround;
    public string loadlevel;
    public AudioSource backgroundSound;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        splashImg.canvasRenderer.SetAlpha(0.0f);
        backGround.canvasRenderer.SetAlpha(0.0f);
        backgroundSound.pitch = 0.1f;
        backgroundSound.Play();
        StartCoroutine(Pitch());
        FadeIn();
        yield return new WaitForSeconds(6f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(loadlevel);

    }

    IEnumerator Pitch()
    {
        // Ramps the slowed sound up by 0.01 every 0.1 s until it plays at normal pitch.
        while (backgroundSound.pitch < 1f)
        {
            yield return new WaitForSeconds(0.1f);
            backgroundSound.pitch += 0.01f;
        }
    }

    void FadeIn()
    {
        splashImg.CrossFadeAlpha(1.0f, 2.0f, false);
        backGround.CrossFadeAlpha(1.0f, 4.0f, false);
    }

}
