/*
 * Plays every music layer at once and picks which layers are heard by muting, based on
 * basicSettings.shotsRemain. triggerPlay starts all sources, aligns them to targetAudio and
 * selects a track. After that, Update watches the first source of the current track and re-selects
 * only when playback passes the clip's midpoint or wraps back to its start. targetAudio must have
 * a clip before Awake runs.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    //dynamic background music

    public static AudioController audioController;

    private bool playFirstHalf = true;

    public float audioPlayTime;
    public AudioSource targetAudio;
    public AudioSource[] availabledAudio;
    public bool musicOn;
    public AudioSource[] currentTrack;
    float startTime;
    float playTime;
    float previousTime;

    //DynamicMusic, voice, baseNeutralmusic
    public AudioSource[] track01;
    public AudioSource[] track02;
    public AudioSource[] track03;
    public AudioSource[] track04;
    public AudioSource[] track05;
    public AudioSource[] track06;
    public AudioSource[] track07;
    public AudioSource[] track08;
    public AudioSource[] track09;
    public AudioSource[] track10;

    public basicSettings basicSettingsScript;

    private void Awake()
    {
        // Midpoint of the clip first assigned to targetAudio; for a 16 s clip this is 8 s, so the
        // first switch fires once playback passes 7.98 s.
        audioPlayTime = targetAudio.clip.length / 2;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (currentTrack.Length > 0)
        {

            if (playFirstHalf)
            {
                if (currentTrack[0].time >  audioPlayTime - 0.02f)
                {

                    playFirstHalf = false;
                    previousTime = 0;
                    triggerTrack();

                }
            }
            else
            {
                // A time smaller than last frame's means the looping source wrapped to its start,
                // e.g. 15.9 s then 0.1 s, which is the second switch point.
                if (currentTrack[0].time < previousTime)
                {
                    playFirstHalf = true;
                    triggerTrack();
                }
                previousTime = currentTrack[0].time;
            }
        }
    }
    public void triggerPlay()
    {
        foreach (AudioSource audio in availabledAudio)
        {
            audio.Play();
        }
        // Sample positions are aligned before a track is chosen so all layers stay in step
        // whichever are unmuted.
        synchroizeMusic();
        triggerTrack();
    }

    public void triggerTrack()
    {
        // Shots 0 and 1 share track01, 2 to 10 use the matching array, and any other value, such
        // as 12 or a negative count, falls to track10.
        switch(basicSettingsScript.shotsRemain)
        {
            case 0:
                playSelectedTrack(track01);
                break;
            case 1:
                playSelectedTrack(track01);
                break;
            case 2:
                playSelectedTrack(track02);
                break;
            case 3:
                playSelectedTrack(track03);
                break;
            case 4:
                playSelectedTrack(track04);
                break;
            case 5:
                playSelectedTrack(track05);
                break;
            case 6:
                playSelectedTrack(track06);
                break;
            case 7:
                playSelectedTrack(track07);
                break;
            case 8:
                playSelectedTrack(track08);
                break;
            case 9:
                playSelectedTrack(track09);
                break;
            case 10:
                playSelectedTrack(track10);
                break;
            default:
                playSelectedTrack(track10);
                break;
        }
    }
    void playSelectedTrack(AudioSource[] selectedTrack)
    {
        // Layers never stop; a switch only mutes the old set and unmutes the new one.
        if (musicOn)
        {
            //mute the previous track
            if (currentTrack != null)
            {
                foreach (AudioSource audio in currentTrack)
                {
                    audio.mute = true;
                }
            }

            //unmute the current track
            foreach (AudioSource audio in selectedTrack)
            {
                audio.mute = false;
            }
        }
        //mute availabled audio, when the music is off
        else
        {
           foreach (AudioSource audio in availabledAudio)
           {
                audio.mute = true;
           }
        }
        // The choice is recorded even with music off, and the first source becomes the reference
        // Update reads, so every track array needs at least one element.
        currentTrack = selectedTrack;
        targetAudio = selectedTrack[0];
    }

    public void synchroizeMusic()
    {
        if (availabledAudio.Length > 0)
        {
            for (int currentSourceIndex = 0; currentSourceIndex < availabledAudio.Length; currentSourceIndex++)
            {
                if (availabledAudio[currentSourceIndex].timeSamples != targetAudio.timeSamples)
                {
                    availabledAudio[currentSourceIndex].timeSamples = targetAudio.timeSamples;
                }
            }
        }
    }
}
