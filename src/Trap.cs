using UnityEngine;

/// <summary>
/// A trap on a tile (tags "BearTrap", "HorseTrap", "SnakeTrap"; the horse or the snake is the
/// trap's parent). Who steps on a tile of Level.trapList gets trapped. A bear trap needs an
/// Animator.
/// </summary>
public class Trap : MonoBehaviour {

	void Start () {
		Level.manager.trapList.Add (transform);
	}

	public void Close () {
		GetComponent<Animator> ().SetTrigger ("close");
		Audio.manager.Play ("bearTrap");
		Debug.Log ("<color=brown>Trap closed</color>", gameObject);
	}

	public void DisableTrap () {
		Level.manager.trapList.Remove (transform);
	}
}
