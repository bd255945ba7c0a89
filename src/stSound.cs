/*
 * Audio toggle where the saved "audio" value 1 means muted. Start applies the saved state, and
 * SoundSwitch flips it based on the current listener volume. Each change updates the sprite, the
 * optional label and the saved key.
 */
using UnityEngine;
using UnityEngine.UI;

public class stSound : MonoBehaviour {

	public Image OnOffImage;
	public Text audioText;

	public Sprite[] OnOffSprites = new Sprite[2];

	void Start(){
		if (PlayerPrefs.GetInt ("audio") == 1) {
			SoundOFF();
		}else{
			SoundON();
		}
	}

	public void SoundSwitch () {
		if (AudioListener.volume == 0) {
			SoundON();
		} else {
			SoundOFF();
		}
	}


	void SoundON () {
		AudioListener.volume = 1;
		OnOffImage.sprite = OnOffSprites[1];

		if (audioText != null) {
			audioText.text = LanguageDictionary.stringList["DISABLE\nAUDIO"];
		}

		Debug.Log ("Audio ON", gameObject);
		PlayerPrefs.SetInt ("audio", 0);
	}


	void SoundOFF () {
		AudioListener.volume = 0;
		OnOffImage.sprite = OnOffSprites[0];

		if (audioText != null) {
			audioText.text = LanguageDictionary.stringList["ENABLE\nAUDIO"];
		}

		Debug.Log ("Audio OFF", gameObject);
		PlayerPrefs.SetInt ("audio", 1);
	}
}
