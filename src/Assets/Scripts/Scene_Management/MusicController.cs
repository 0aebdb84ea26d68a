/*
 * Starts the music that suits the scene this object is placed in, using the "Music" PlayerPrefs
 * setting. Title and map scenes pause or resume this object's own AudioSource. Level scenes go
 * through the AudioController, whose triggerPlay is invoked after delayPlaySec.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    public enum gameScenes { titleScene, mapScene, levelScene };
    public gameScenes gameScene;
    public bool musicOn;
    public AudioController audioScript;
    public float delayPlaySec = 1f;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (gameScene == gameScenes.titleScene || gameScene == gameScenes.mapScene)
        {
            // A missing key counts as music on here, but in the level branch a missing key leaves
            // musicOn unchanged.
            if (PlayerPrefs.HasKey("Music") == false || PlayerPrefs.GetInt("Music") == 1)
            {
                triggerMapMusic(true);
            }
            else
            {
                triggerMapMusic(false); 
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                audioScript.musicOn = true;
            }
            audioScript.Invoke("triggerPlay", delayPlaySec);
        }
    }

    public void triggerMapMusic(bool isEnable)
    {
        if (GetComponent<AudioSource>() != null)
        {
            if (isEnable)
            {
                GetComponent<AudioSource>().UnPause();
            }
            else
            {
                GetComponent<AudioSource>().Pause();
            }
        }        
    }

    public void triggerGameplayMusic(bool isEnable)
    {
        if (isEnable) {
            audioScript.triggerPlay();
            audioScript.musicOn = true;
            audioScript.triggerTrack();
        }
        else
        {
            // This also cancels a triggerPlay that Start scheduled with Invoke and that has not
            // yet run.
            audioScript.CancelInvoke();
            audioScript.musicOn = false;
            audioScript.triggerTrack();
        }
    }

}
