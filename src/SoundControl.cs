/*
 * Toggles sound effects by setting the mixer's exposed "SFXVol" parameter to 0 dB or -80 dB,
 * showing the matching on or off image and storing the choice in "soundOff".
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundControl : MonoBehaviour {

	public AudioMixer masterMixer;
	public GameObject soundOnImg, soundOffImg;
	private bool soundEffectsOn;

	void Start(){
		//POR DEFECTO EMPIEZA CON LOS SONIDOS
		soundEffectsOn = true;
		soundOnImg.SetActive (true);
		soundOffImg.SetActive (false);

		// A missing "soundOff" key reads as 0, so sound starts on.
		if (PlayerPrefs.GetInt ("soundOff") == 1) {
			masterMixer.SetFloat("SFXVol", -80);
			soundEffectsOn = false;
			soundOnImg.SetActive (false);
			soundOffImg.SetActive (true);
		}
	}
	
	public void ChangeSound(){
		soundEffectsOn = !soundEffectsOn;
		if(soundEffectsOn)
		{
			PlayerPrefs.SetInt("soundOff", 0);
			masterMixer.SetFloat ("SFXVol", 0);
			soundOnImg.SetActive (true);
			soundOffImg.SetActive (false);
		}
		else
		{
			PlayerPrefs.SetInt("soundOff", 1);
			masterMixer.SetFloat ("SFXVol", -80);
			soundOnImg.SetActive (false);
			soundOffImg.SetActive (true);
		}
	}
}
