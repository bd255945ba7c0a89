using UnityEngine;

/// <summary>
/// A wooden target of the tutorial (tag "Target"). It counts as an enemy while standing;
/// Character.Hit lowers Level.enemyCount before calling Fall. Needs an Animator.
/// </summary>
public class TutorialTarget : MonoBehaviour {

	void Start () {
		Level.manager.enemyCount++;
	}

	public void Fall () {
		GetComponent<Animator> ().SetTrigger ("fall");
		Level.manager.targetList.Remove (transform);
		Debug.Log ("<color=orange>Target down! " + Level.manager.enemyCount + " left</color>", gameObject);
		// The last target opens the gates.
		if (Level.manager.enemyCount <= 0) {
			Level.manager.OpenGatesEvent ();
		}
	}
}
