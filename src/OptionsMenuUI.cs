using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class OptionsMenuUI : MonoBehaviour
{
    public AudioMixer mixer;
    //Need a reference to the slider in the audio settings
    public Slider masterSlider;
    public Slider sfxSlider;
    public Slider UISlider;
    public Slider musicSlider;
    public Slider footstepsSlider;

    //Need a reference to the UI toggles
    public Toggle fullscreenToggle;

    // Start is called before the first frame update;
    void Start()
    {
        //Need to load the mixer
        mixer = Resources.Load<AudioMixer>("Sounds/00_Master");
        //set the base settings of the mixer
        mixer.SetFloat("VolMaster", 0);
        mixer.SetFloat("VolSounds", 0);
        mixer.SetFloat("VolUI", 0);
        // Music and footsteps start quieter; the sliders below carry the same decibel values.
        mixer.SetFloat("VolMusic", -8);
        mixer.SetFloat("VolFootsteps", -5);

        //Update the sliders to match the base settings
        masterSlider.value = 0;
        sfxSlider.value = 0;
        UISlider.value = 0;
        musicSlider.value = -8;
        footstepsSlider.value = -5;


        // reflect the current fullscreen state
        fullscreenToggle.SetIsOnWithoutNotify(Screen.fullScreen);
    }

    public void setMasterVolume()
    {
        mixer.SetFloat("VolMaster", masterSlider.value);
    }

    public void setSFXVolume()
    {
        mixer.SetFloat("VolSounds", sfxSlider.value);
    }

    public void setUIVolume()
    {
        mixer.SetFloat("VolUI", UISlider.value);
    }

    public void setMusicVolume()
    {
        mixer.SetFloat("VolMusic", musicSlider.value);
    }

    public void setFootstepsVolume()
    {
        mixer.SetFloat("VolFootsteps", footstepsSlider.value);
    }
    public void toggleFullscreen()
    {
        // Inverts the current state instead of reading the toggle, so the two can drift if the
        // mode changes elsewhere.
        Screen.fullScreen = !Screen.fullScreen;
    }


}
