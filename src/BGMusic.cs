/*
 * Keeps a single background-music object alive across scene loads by destroying this one when more
 * than one object tagged BG exists, and toggles its AudioSource mute.
 */
using UnityEngine;

public class BGMusic : MonoBehaviour
{
    private void Awake()
    {
        GameObject[] musicPlayer = GameObject.FindGameObjectsWithTag("BG");
        if (musicPlayer.Length > 1)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public void MusicOnOff()
    {
        transform.GetComponent<AudioSource>().mute = !transform.GetComponent<AudioSource>().mute;
    }
}
