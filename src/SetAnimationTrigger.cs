/*
 * Fires the configured Animator trigger once, when the object starts.
 */
using UnityEngine;


public class SetAnimationTrigger : MonoBehaviour {
	public string triggerName = "idle";

	void Start () {
		GetComponent<Animator>().SetTrigger(triggerName);
	}
}
