/*
 * Runs the settings panel. On each enable it reads the saved music and sound levels, applies them
 * to the mixer and moves the sliders to match. Slider changes apply live; Save stores the slider
 * values, while Close restores the levels read on enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour {
	public enum EVolumeType
	{
		Master,
		Music,
		SFX
	}

	public AudioMixer audioMixer;
	public Slider musicSlider;
	public Slider soundSlider;
	private float musicVolume;
	private float soundVolume;


	// Use this for initialization
	void Start () {
	}

	void OnEnable(){
		musicVolume = PlayerPrefs.GetFloat("musicVolume",0);
		soundVolume = PlayerPrefs.GetFloat("soundVolume",0);
		SetVolumeByType(EVolumeType.Music, musicVolume);
		SetVolumeByType(EVolumeType.SFX, soundVolume);

		soundSlider.value = soundVolume;
		musicSlider.value = musicVolume;

	}

	
	/// <summary>
	/// Slider events pass 0 for music and 1 for sound; any other value does nothing.
	/// </summary>
	public void OnValueChange (int value) {

		switch (value) {
		case 0:
			SetVolumeByType(EVolumeType.Music, musicSlider.value);
			break;

		case 1:
			SetVolumeByType(EVolumeType.SFX, soundSlider.value);
			break;

		}
	}

	public void Close ()
    {
        SetVolumeByType(EVolumeType.Music, musicVolume);
        SetVolumeByType(EVolumeType.SFX, soundVolume);
        gameObject.SetActive (false);
	}

	public void Save (){

		SetVolumeByType(EVolumeType.Music, musicSlider.value);
		SetVolumeByType(EVolumeType.SFX, soundSlider.value);

		PlayerPrefs.SetFloat("musicVolume",musicSlider.value);
		PlayerPrefs.SetFloat("soundVolume",soundSlider.value);
		gameObject.SetActive (false);
	}

	public void SetVolumeByType(EVolumeType volumeType, float value){
		// Builds the mixer parameter name from the enum, so SFX gives "SFXVolume".
		audioMixer.SetFloat(volumeType+"Volume", value);
	}

}
