using UnityEngine;

/// <summary>
/// Makes an enemy or a civilian as its own child, at its place, and hands its flags on to it.
/// An interior that is shown again re-enables the spawner, which then makes a new one where the
/// last one left (Enemy.Exit moves the spawner; a dead one switches the spawner off).
/// </summary>
public class Spawn : MonoBehaviour {
	public bool onToilet;
	public bool shouldMove = true;
	public bool shouldRotate = true;
	public bool enemy;
	public bool civilian;

	bool started;

	void Start () {
		started = true;
		SpawnPerson ();
	}

	/// <summary>
	/// Only when the one made before is gone (an Enemy destroys itself when disabled).
	/// </summary>
	void OnEnable () {
		if (started && transform.childCount == 0) {
			SpawnPerson ();
		}
	}

	void SpawnPerson () {
		ObjectPool pool = ObjectPool.manager;
		// The flags are set before the new one's Start, which is where Enemy and Civilian read them.
		if (enemy) {
			Transform newEnemy = pool.instantiate (pool.enemy, transform.position, transform.eulerAngles);
			newEnemy.parent = transform;
			Enemy spawned = newEnemy.GetComponent<Enemy> ();
			spawned.onToilet = onToilet;
			spawned.shouldMove = shouldMove;
			spawned.shouldRotate = shouldRotate;
		}
		else if (civilian) {
			Transform newCivilian = pool.instantiate (pool.civilian, transform.position, transform.eulerAngles);
			newCivilian.parent = transform;
			Civilian spawned = newCivilian.GetComponent<Civilian> ();
			spawned.onToilet = onToilet;
			spawned.shouldMove = shouldMove;
			spawned.shouldRotate = shouldRotate;
		}
	}
}
