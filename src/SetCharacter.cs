/*
 * Saves the screen's current choice, -1 meaning random, as the chosen character.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCharacter : MonoBehaviour {

	public void SetCurrent () {
		PlayerPrefs.SetInt ("chosenChar", SelectCharacter.selectedCharacter);
	}
}
