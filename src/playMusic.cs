/*
 * Gives each game sound effect its own AudioSource on this GameObject, so different effects can
 * overlap, and exposes one play method per effect. OnEnable creates the eight sources once, with
 * looping off and the shared volume. Each play method then assigns its clip and starts its source.
 * play_upScoreSound also builds its source on demand, so it works even if it is called before
 * OnEnable has run.
 */
using System;
using UnityEngine;


public class playMusic : MonoBehaviour
{
    AudioSource audio_fishDie;
    AudioSource audio_buttonDown;
    AudioSource audio_upScore;
    AudioSource audio_fireCannon;
    AudioSource audio_openNet;
    AudioSource audio_changeCannon;
    AudioSource audio_getScore;
    AudioSource audio_getCoin;

    /// <summary>
    /// play_fishDieSound picks one of these at random on every call.
    /// </summary>
    public AudioClip[] fishDieMusic;
    public AudioClip buttonDown;
    public AudioClip upScore;
    public AudioClip fireCannon;
    public AudioClip openNet;
    public AudioClip changeCannon;
    public AudioClip getScore;
    public AudioClip getCoin;

    public float allSoundVolume = 1;

    /// <summary>
    /// The first enable adds the sources; later enables keep them. The volume is read from
    /// allSoundVolume only at this moment.
    /// </summary>
    void OnEnable()
    {
        // audio_fishDie is the first source created, so a non-null value means an earlier enable
        // already built the set; without this check, re-enabling would stack extra AudioSource
        // components.
        if (audio_fishDie != null)
        {
            return;
        }
        audio_fishDie = gameObject.AddComponent<AudioSource>();
        audio_fishDie.loop = false;
        audio_fishDie.playOnAwake = false;
        audio_fishDie.Stop();
        audio_fishDie.volume = allSoundVolume;

        audio_buttonDown = gameObject.AddComponent<AudioSource>();
        audio_buttonDown.loop = false;
        audio_buttonDown.playOnAwake = false;
        audio_buttonDown.Stop();
        audio_buttonDown.volume = allSoundVolume;

        // play_upScoreSound may already have created this source, so it is added here only when it
        // is still missing.
        if (audio_upScore == null)
        {
            audio_upScore = gameObject.AddComponent<AudioSource>();
            audio_upScore.loop = false;
            audio_upScore.playOnAwake = false;
            audio_upScore.Stop();
            audio_upScore.volume = allSoundVolume;
        }

        audio_fireCannon = gameObject.AddComponent<AudioSource>();
        audio_fireCannon.loop = false;
        audio_fireCannon.playOnAwake = false;
        audio_fireCannon.Stop();
        audio_fireCannon.volume = allSoundVolume;

        audio_openNet = gameObject.AddComponent<AudioSource>();
        audio_openNet.loop = false;
        audio_openNet.playOnAwake = false;
        audio_openNet.Stop();
        audio_openNet.volume = allSoundVolume;

        audio_changeCannon = gameObject.AddComponent<AudioSource>();
        audio_changeCannon.loop = false;
        audio_changeCannon.playOnAwake = false;
        audio_changeCannon.Stop();
        audio_changeCannon.volume = allSoundVolume;

        audio_getScore = gameObject.AddComponent<AudioSource>();
        audio_getScore.loop = false;
        audio_getScore.playOnAwake = false;
        audio_getScore.Stop();
        audio_getScore.volume = allSoundVolume;

        audio_getCoin = gameObject.AddComponent<AudioSource>();
        audio_getCoin.loop = false;
        audio_getCoin.playOnAwake = false;
        audio_getCoin.Stop();
        audio_getCoin.volume = allSoundVolume;

    }

    //播放鱼死时的声音
    public void play_fishDieSound()
    {
        // The int overload of Random.Range excludes its upper bound, so with three clips the index
        // is 0, 1 or 2.
        audio_fishDie.clip = fishDieMusic[UnityEngine.Random.Range(0, fishDieMusic.Length)];
        audio_fishDie.Play();
    }

    //播放button_down的声音
    public void play_buttonDownSound()
    {
        audio_buttonDown.clip = buttonDown;
        // Calling Play on a source that is already playing restarts it, so rapid repeats of one
        // effect cut each other off while other effects keep sounding.
        audio_buttonDown.Play();
    }

    public void play_upScoreSound()
    {
        // Repeats the setup from OnEnable so that the source exists if this method runs first.
        if (audio_upScore == null)
        {
            audio_upScore = gameObject.AddComponent<AudioSource>();
            audio_upScore.loop = false;
            audio_upScore.playOnAwake = false;
            audio_upScore.Stop();
            audio_upScore.volume = allSoundVolume;
        }

        audio_upScore.clip = upScore;
        audio_upScore.Play();
    }

    public void play_fireCannon()
    {
        audio_fireCannon.clip = fireCannon;
        audio_fireCannon.Play();
    }

    public void play_openNet()
    {
        audio_openNet.clip = openNet;
        audio_openNet.Play();
    }

    public void play_changeCannon()
    {
        audio_changeCannon.clip = changeCannon;
        audio_changeCannon.Play();
    }

    public void play_getScore()
    {
        audio_getScore.clip = getScore;
        audio_getScore.Play();
    }
    public void play_getCoin()
    {
        audio_getCoin.clip = getCoin;
        audio_getCoin.Play();
    }
}
