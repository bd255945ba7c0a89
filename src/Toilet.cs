/*
 * A toilet that may hide a seated person. At Start, half the time and always in the tutorial,
 * SortPerson builds an inactive spawner child as an enemy or a civilian (always civilian in the
 * tutorial) and starts repeating fart sounds. Break plays effects, reveals that spawner or frees
 * the tile, and drops the toilet from the level's targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Toilet : MonoBehaviour {
	GameObject gun;
	GameObject person;
	GameObject characterSpawn;
	Animator anim;
	bool canFart;

	void Awake () {
		// The first child is the gun, left visible only when an enemy sits.
		gun = transform.GetChild(0).gameObject;
		anim = GetComponent<Animator>();
	}
		
	
	void Start () {
		int sit = 0;
		sit = Random.Range(0, 2);
		if (Level.manager.tutorial) {
			sit = 0;
		}
		if (sit == 0) {
			SortPerson();
		} else {
			gun.SetActive(false);
		}
	}
	

	public void SortPerson () {
		// A second call undoes the first: it destroys the spawner and stops the sounds.
		if (characterSpawn == null) {
			characterSpawn = new GameObject();
			characterSpawn.name = "SatPerson";
			characterSpawn.transform.parent = transform;
			characterSpawn.transform.position = transform.position;
			characterSpawn.transform.eulerAngles = transform.eulerAngles;
			// Kept inactive so the person appears only when Break activates it.
			characterSpawn.SetActive(false);
			Spawn spawner = characterSpawn.AddComponent<Spawn>();
			spawner.onToilet = true;
			spawner.shouldMove = false;
			spawner.shouldRotate = false;

			int isCivilian = 0;
			isCivilian = Random.Range(0, 2);
			if (Level.manager.tutorial) {
				isCivilian = 1;
			}
			if (isCivilian == 0) {
				spawner.enemy = true;
			} else {
				gun.SetActive(false);
				spawner.civilian = true;
			}

			canFart = true;
			InvokeRepeating("Fart", Random.Range(3f, 5f), Random.Range(3f, 5f)); 
		} else {
			Destroy(characterSpawn);
			canFart = false;
			CancelInvoke("Fart");
		}
	}
	

	public void Break () {
		Audio.manager.Play("woodHit");
		Audio.manager.Play("box");
		anim.SetTrigger("break");
		if (characterSpawn != null) {
			// STARTLE PURPOSES
			Audio.manager.Play("wScared01");
			characterSpawn.SetActive(true);
			Achievements.Unlock("ACHIEVEMENT_ID_ANYONE_IN", "Anyone in?", 100f);
		} else {
			Level.manager.freeTiles.Add(transform.position);
		}		
		Level.manager.targetList.Remove(transform);
		canFart = false;

		if (Level.manager.tutorial) {
			MainUI.manager.windowTutorial01.SetActive(true);
			Invoke("HideTutorialBox", 4f);
		}
	}


	void Fart () {
		// Sounds only while intact and within 4 units of the player's tile.
		if (canFart && Vector3.Distance(Character.controller.currentPlayerTile, transform.position) < 4f) {
			Audio.manager.Play("fart");
		}
	}


	void HideTutorialBox () {
		MainUI.manager.windowTutorial01.SetActive(false);
	}
}
