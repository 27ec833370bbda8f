using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// This script is used to control all audio within the scene,
/// including sound effects, background music, any music that must be played.
/// Also includes the linked UI sliders that control the music.
/// </summary> 
public class AudioSettings : MonoBehaviour {

	//Create the public audioMixer
	public AudioMixer mainAudioMixer;

	//Create your sliders that you will be based off
	public Slider MasterSlider;
	public Slider SFXSlider;
	public Slider BackgroundSlider;

	/// <summary> Get the DSP time, this allows much more accurate handling of
	/// the time spent within audio.
	/// </summary>
	public static double dspTime { get { return UnityEngine.AudioSettings.dspTime; } }

	/// <summary>
	/// Description: This is called when this script is loaded into the
	/// game.  This will just make sure that the mixer exists, otherwise
	/// the script is disabled.
	/// </summary>
	// Use this for initialization
	void Awake () {
		// Without a mixer assigned, Update-style callbacks stop, but the public setters below
		// would still throw if a slider called them.
		if (mainAudioMixer == null) {
			this.enabled = false;
			return;
		}
	}

	/// <summary> Finds the main audio mixer so that audio settings can be changed 
	/// globally throughout the entire a game.  Sets the "master" audio to be
	/// equal to any Unity slider that is linked up to these variables.  The
	/// UI function loaded in within the unity slide sote that adjusts the slider
	/// must be set.
	/// </summary>
	public void SetMasterVolume(float value) {
		// "Master" must match an exposed parameter name on the mixer. The slider value is passed
		// on as is, so the slider range has to be set in decibels.
		mainAudioMixer.SetFloat ("Master", value);
	}
	/// <summary> Finds the main audio mixer so that audio settings can be changed 
	/// globally throughout the entire a game.  Sets the "sfx" audio to be
	/// equal to any Unity slider that is linked up to these variables.  The
	/// UI function loaded in within the unity side note that adjusts the slider
	/// must be set.
	/// </summary>
	public void SetSFXVolume(float value) {
		// "SFX" must match an exposed mixer parameter; the value is passed in decibels.
		mainAudioMixer.SetFloat ("SFX", value);
	}

	/// <summary> Finds the main audio mixer so that audio settings can be changed 
	/// globally throughout the entire a game.  Sets the "music" audio to be
	/// equal to any Unity slider that is linked up to these variables.  The
	/// UI function loaded in within the unity side note that adjusts the slider
	/// must be set.
	/// </summary>
	public void SetBackgroundVolume(float value) {
		// The music volume uses the exposed parameter named "Music", not "Background".
		mainAudioMixer.SetFloat ("Music", value);
	}
}
