using UnityEngine;


/// <summary>
/// Description: 跑灯声音
/// </summary>
public class lightSound : MonoBehaviour
{

   

    /// <summary>
    /// Loops the running-lamp clip; a separate source for result sounds lets them play without
    /// cutting the loop.
    /// </summary>
    private AudioSource audioBG;                                                  // For Background  Music

    private AudioSource audioBB;                                                  // For Button Sounds



    public AudioClip lightSounds;   //  跑灯的声音

    public AudioClip[] showResult;   //获得结果的声音

    public float volumes = 1.0f;                                                       // Music Volume


    /** Use this for initialization*/
    void Awake()
    {


        //获取当前声音属性     

        audioBG = gameObject.AddComponent<AudioSource>();                         // Add AudioSource Component
        // volumes is read only at Awake; later changes do not reach the sources.
        audioBG.volume = volumes;                                                 // Background(跑灯) Volume
        audioBG.playOnAwake = false;                                              // Play on Awake
        audioBG.Stop();


        audioBB = gameObject.AddComponent<AudioSource>();                         // Add AudioSource Component
        audioBB.loop = false;
        audioBB.volume = volumes;                                                 // Button Sounds Volume
        audioBB.playOnAwake = false;                                              // Play on Awake

    }
    /// <summary>
    /// 播放跑灯声音
    /// </summary>
    public void playRunLight()
    {
        audioBG.enabled = true;
        audioBG.clip = lightSounds;
        audioBG.loop = true;
        audioBG.Play();
    }

    /// <summary>
    /// 停止跑灯声音
    /// </summary>
    public void stopRunLight()
    {

        audioBG.Stop();

    }


    /// <summary>
    /// 播放获得结果的声音
    /// </summary>
    /// <param name="result"></param>
     public void playResult(int result)
    {
        audioBB.enabled = true;
        // Throws if result is outside showResult; lightMg passes 0..14.
        audioBB.clip = showResult[result];
        audioBB.loop = false;
        audioBB.Play();

    }
    
}
