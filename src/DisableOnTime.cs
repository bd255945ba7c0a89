/*
 * Deactivates its GameObject a set number of seconds after each time it is enabled.
 */
using UnityEngine;

public class DisableOnTime : MonoBehaviour {

	public float seconds = 3f;
	public bool playAnimationOnChild;
	public string animationClipName;

	void OnEnable () {
		Invoke ("Disable", seconds);
	}
	
	void Disable () {
		gameObject.SetActive (false);
	}
}
