using UnityEngine;

/// <summary>
/// The saloon piano (tag "Piano"): plays the saloon music while it stands; shot, it falls and the
/// dancers stop. Needs an Animator.
/// </summary>
public class Piano : MonoBehaviour {

	void Start () {
		Audio.manager.Play ("saloonTheme");
	}

	public void Fall () {
		GetComponent<Animator> ().SetTrigger ("fall");
		Audio.manager.Stop ("saloonTheme");
		Audio.manager.Play ("pianoFall");
		GameEvents.StopPiano ();
		Level.manager.targetList.Remove (transform);
		Debug.Log ("<color=orange>The piano fell, the music stopped</color>", gameObject);
	}
}
