/*
 * Drives a scripted scene figure listed in Level.demoCharactersList. It repeatedly fires an
 * animation trigger, plays a clip while still on the level where it appeared, and can hit any
 * target on the tile marked by its third child. Start schedules Idle and Attack on timers.
 * TakeDamage kills it in one call, removes it from Level's lists and can free its tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemoChar : MonoBehaviour {

	public bool causeDamage;
	public Animator anim;
	/// <summary>
	/// birthLevel limits the audio in Idle to the level where this figure started.
	/// </summary>
	int birthLevel, lifeCount = 1;
	public bool isMounted, timedAnimation, hasBullet;
	public string audioClipName = string.Empty;
	public string animationTrigger = "attack";
	public bool setTileFree = true, isMale = true;
	bool playAudio = true;
	public float animationInterval = 1.5f;

	void OnEnable () {
		playAudio = true;
	}

	void OnDisable () {
		playAudio = false;
	}

	void Start () {
		Level.manager.demoCharactersList.Add (transform);
		birthLevel = Level.manager.levelCount;

		if(timedAnimation) {
			if(!isMounted) {
				anim = transform.GetChild (0).GetComponent<Animator> ();
			} else {
				anim = transform.GetChild (0).GetChild (0).GetComponent<Animator> ();
			}

			// The first call comes after animationInterval, then one every two intervals; for
			// example 1.5 seconds gives calls at 1.5, 4.5 and 7.5 seconds.
			InvokeRepeating ("Idle", animationInterval, animationInterval * 2);
		}

		if(causeDamage) {
			InvokeRepeating ("Attack", animationInterval, animationInterval * 2);
		}

	}

	void Attack () {
		if(lifeCount > 0) {
			Vector3 shootTile = transform.GetChild (2).position;

			// A tile still listed as free cannot hold a target. Otherwise every target whose
			// position exactly equals the marker is hit for 1.
			if(!Level.manager.freeTiles.Contains (shootTile)) {
				for(int i = 0; i < Level.manager.targetList.Count; i++) {
					if(Level.manager.targetList [i].position == shootTile) {
						Character.controller.Hit (Level.manager.targetList [i], transform, 1, audioClipName, null, 0);
					}
				}
			}
		}
	}

	void Idle () {
		if(lifeCount > 0) {
			if(anim != null) {
				anim.SetTrigger (animationTrigger);
			}

			if(Level.manager.levelCount == birthLevel && playAudio) {
				Audio.manager.Play (audioClipName);
			}

			if(hasBullet && GetComponent<Animation> () != null) {
				GetComponent<Animation> ().Play ();
			}
		}
	}

	/// <summary>
	/// One call is lethal because lifeCount starts at 1. The figure then leaves both Level lists
	/// and, if setTileFree is set, returns its tile to freeTiles.
	/// </summary>
	public void TakeDamage (int damageAmount) {
		lifeCount -= damageAmount;
		anim.SetTrigger ("fall");
		if(isMale) {
			Audio.manager.Play ("death");
		} else {
			Audio.manager.Play ("wDeath01");
		}
		Level.manager.DropBlood (transform.position, 1, null);
		Level.manager.demoCharactersList.Remove (transform);
		Level.manager.targetList.Remove (transform);

		if(setTileFree) {
			Level.manager.freeTiles.Add (transform.position);
		}
	}
}
