/*
 * Settings panel that shows the MusicMngr singleton's music and sound-effect volumes on two
 * sliders and writes slider changes back to it. A button toggles the panel.
 */
using UnityEngine;

public class voiceMngr : MonoBehaviour {
    public UISlider music_Slider;
    public UISlider voice_Slider;

    public GameObject setPlaneObj;

	// Use this for initialization
	void Start () {

        // Each slider starts from its own volume.
        music_Slider.value = MusicMngr.GetSingleton().volumes;
        voice_Slider.value = MusicMngr.GetSingleton().voicees;

        // The panel starts hidden even though the sliders are already filled in.
        setPlaneObj.SetActive(false);

	}

    // 设置ing游戏背景音乐
    public void Update_music()
    {
        // Passes the slider's current value straight to MusicMngr each time this is called.
        MusicMngr.GetSingleton().SetGameMusicVolume(music_Slider.value);
    }
    // 设置游戏音效
    public void Update_voice()
    {
        MusicMngr.GetSingleton().SetGameVoiceVolume(voice_Slider.value);
    }


    public void showButton()
    {
        // Toggles the panel by its own active flag, ignoring whether its parents are active.
        if (setPlaneObj.activeSelf)
        {
            setPlaneObj.SetActive(false);
        }
        else
        {
            setPlaneObj.SetActive(true);
        }
    }
}
