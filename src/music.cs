/*
 * Plays looping background music and a one-shot wave-start sound. Awake reads the volume saved
 * under "volumes", takes the GameObject's existing AudioSource for music and adds a second one for
 * the wave-start clip, so both play methods need Awake to have run. Each playBackMusic call moves
 * to the next clip in backMusic before playing.
 */
using UnityEngine;

public class music : MonoBehaviour
{
    public int musicIndex;

    AudioSource audioBG;

    AudioSource audioWaveStart;

    public AudioClip[] backMusic;

    public AudioClip waveStart;
    float volumes = 0.1f;

    // Use this for initialization
    void Awake()
    {
        // Until a volume is saved under "volumes", the 0.1 default stays.
        volumes = PlayerPrefs.GetFloat("volumes", volumes);
        audioBG = gameObject.GetComponent<AudioSource>();
        audioBG.volume = volumes;
        audioBG.playOnAwake = false;
        audioBG.Stop();

        audioWaveStart = gameObject.AddComponent<AudioSource>();
        audioWaveStart.loop = false;
        audioWaveStart.volume = volumes;
        audioWaveStart.playOnAwake = false;
    }

    //播放背景音乐
    public void playBackMusic()
    {
        audioBG.loop = true;
        // Starting from musicIndex 0 with three clips, successive calls play indexes 1, 2, 0, 1
        // and so on.
        if (musicIndex < backMusic.Length - 1)
        {
            musicIndex++;
        }
        else
        {
            musicIndex = 0;
        }
        audioBG.clip = backMusic[musicIndex];
        audioBG.Play();
    }

    public void stopBackMusic()
    {
        audioBG.Stop();
    }

    //播放开始动画的声音
    public void playWaveStart()
    {
        audioWaveStart.enabled = true;
        audioWaveStart.clip = waveStart;
        audioWaveStart.loop = false;
        audioWaveStart.Play();
    }
}
