using UnityEngine;

/// <summary>
/// The saloon's piano player (tag "Musician"); shot, he falls, the music stops and the dancers
/// stop. Needs an Animator.
/// </summary>
public class Musician : MonoBehaviour {

	public void Fall () {
		GetComponent<Animator> ().SetTrigger ("fall");
		Audio.manager.Stop ("saloonTheme");
		GameEvents.StopPiano ();
		Level.manager.targetList.Remove (transform);
		Debug.Log ("<color=orange>The musician fell, the music stopped</color>", gameObject);
	}
}
