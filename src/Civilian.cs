/*
 * Drives one townsperson on the tile grid. Start registers it with Level and decides whether it
 * becomes the level's single wanted target or an ordinary civilian, who may be female. It then
 * spawns a pooled mesh and colours that mesh from the pool's materials. A repeating NextMove timer
 * picks a direction and runs the Rotate and MoveTo coroutines, which reserve and release tiles in
 * Level.freeTiles through currentCivilianTile. Shooting and level-cleared events switch it between
 * desperate and calm. TakeDamage lowers lifeCount and calls Die at zero, and a hit wanted civilian
 * also turns hostile with a revolver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Civilian : MonoBehaviour {

	/// <summary>
	/// Start overwrites this value: 3 for the wanted civilian and 1 for everyone else.
	/// </summary>
	public int lifeCount = 1;
	public bool shouldMove = true;
	public bool shouldRotate = true;
	/// <summary>
	/// Gates both MoveTo and Rotate, so clearing it freezes walking and turning together.
	/// </summary>
	bool canMove = true;
	int movementSpeed = 5;
	int rotationSpeed = 20;
	/// <summary>
	/// Sets the NextMove timer period at Start and, divided by 4, the pause before each step.
	/// InvokeRepeating keeps the period it was started with. Later changes (0.25 when desperate,
	/// 0.05 when hostile) therefore only shorten that pre-step pause.
	/// </summary>
	float movementInterval = 1.25f;

	Animator anim;
	Level level;
	Transform mesh, bang;
	GameObject alertSign;
	public bool wanted;
	public bool banker;
	public bool onToilet;
	public bool isInside;
	public bool female;
	bool desperate;
	public bool immortal;

	Vector3 rotation = new Vector3 (0f, 180f, 0f);
	/// <summary>
	/// Left is +x and right is -x. NextMove pairs each with the matching rotation (+x with +90°, -z
	/// with 180°) so the mesh faces the step.
	/// </summary>
	Vector3 moveLeft = new Vector3 (1, 0f, 0f);
	Vector3 moveRight = new Vector3 (-1, 0f, 0f);
	Vector3 moveFront = new Vector3 (0f, 0f, -1);
	Vector3 moveBack = new Vector3 (0f, 0f, 1);
	Vector3 rotateLeft = new Vector3 (0f, 90f, 0f);
	Vector3 rotateRight = new Vector3 (0f, -90, 0f);
	Vector3 rotateFront = new Vector3 (0f, 180, 0f);
	Vector3 rotateBack = new Vector3 (0f, 0, 0f);

	[Header ("Atributos de movimentação")]
	Vector3 randomDirection;
	/// <summary>
	/// Updated when a step begins, before the body has slid there, so the target tile stays
	/// reserved while walking.
	/// </summary>
	public Vector3 currentCivilianTile;
	Vector3 lastCivilianTile;
	Vector3 nextMoveDirection;

	public RuntimeAnimatorController[] animatorController = new RuntimeAnimatorController[2];

	Transform head, hat;
	int meshNumber;
	Transform rightForearm;
	bool alert;

	GameObject rightWeapon;

	bool canCry = true;

	/// <summary>
	/// Once calmed on a level, the civilian ignores shooting events on later levels. A shooting
	/// event on the level stored in lastLevel makes it react again.
	/// </summary>
	bool calmForever;
	int lastLevel;

	/// <summary>
	/// Lets ShowAlertSign run only once for this civilian.
	/// </summary>
	bool alertRing = true;

	Sprite emoji;

	void OnEnable () {
		// Paired with the removals in OnDisable, so a disabled or destroyed civilian stops
		// receiving these events.
		GameEvents.shootingStarted += GetDesperate;
		GameEvents.levelCleared += CalmDown;
	}

	void OnDisable () {
		GameEvents.shootingStarted -= GetDesperate;
		GameEvents.levelCleared -= CalmDown;

		// An indoor civilian is destroyed when its object is disabled, after leaving Level's
		// lists. If it was already dead, its parent is hidden too.
		if(isInside) {
			Exit ();
			Destroy (gameObject);

			if(lifeCount <= 0) {
				transform.parent.gameObject.SetActive (false);
			}
		}
	}

	void Start () {
		// The spawn position is treated as the starting tile.
		currentCivilianTile = transform.position;
		lastCivilianTile = currentCivilianTile;
		level = Level.manager;
		Wanted wantedInfo = Wanted.manager;
		ObjectPool pool = ObjectPool.manager;
		// Exit removes the civilian from this list again.
		level.civillians.Add (this);
		// Child order is fixed: 0 holds the mesh, 1 is bang, 2 is the alert sign.
		mesh = transform.GetChild (0);
		bang = transform.GetChild (1);
		alertSign = transform.GetChild (2).gameObject;
		// Resets the sign's world rotation so it does not inherit the civilian's facing.
		alertSign.transform.eulerAngles = Vector3.zero;
		int chanceOfWanted = Random.Range (0, 2);

		// Wanted needs all of these: a 1-in-2 roll, no wanted civilian yet on this level, no
		// posters held, not immortal or a banker, not the checkpoint level, and more than two
		// levels since the last wanted one. Example: with lastWantedLevel 4, levels 5 and 6 are
		// refused and 7 can qualify.
		if(chanceOfWanted == 1 && level.wanted == 0 && !immortal && Stats.manager.wantedPosters == 0 
			&& level.levelCount != level.lastCheckpoint && level.levelCount != level.lastWantedLevel 
			&& level.levelCount > level.lastWantedLevel + 2 && !banker) {
			wanted = true;
			// Civilians run Start one after another, so the first one to pass takes the role and
			// this flag blocks the rest.
			level.wanted = 1;
			level.lastWantedLevel = level.levelCount;
		} else {
			// A 1-in-3 roll makes a non-banker, non-wanted civilian female, which selects mesh 1
			// and the female material array.
			int chanceOfFemale = Random.Range (0, 3);
			if(chanceOfFemale == 0 && !banker) {
				meshNumber = 1;
				female = true;
			}
			wanted = false;
		}

		Transform civilian = Instantiate (pool.civilianMesh [meshNumber]);
		civilian.parent = mesh;
		civilian.localPosition = Vector3.zero;
		civilian.eulerAngles = transform.eulerAngles;
		anim = civilian.GetComponent<Animator> ();
		// Controller 0 is the default. Toilet civilians switch to index 2, and a wanted civilian
		// switches to index 1 when hit.
		anim.runtimeAnimatorController = animatorController [0];

		// A toilet civilian never turns or walks and shows its sign at once.
		if(onToilet) {
			anim.runtimeAnimatorController = animatorController [2];
			shouldRotate = false;
			shouldMove = false;
			ShowAlertSign ();
		}

		// The body is the mesh's first child, the head is the body's first child, and the hat is
		// the head's first child.
		head = civilian.GetChild (0).GetChild (0);
		hat = head.GetChild (0);
		Transform body = civilian.GetChild (0);
		Renderer bodyRenderer = body.GetComponent<Renderer> ();
		// A random period between 1.25 and 2 seconds keeps civilians from stepping in unison.
		movementInterval = Random.Range (1.25f, 2f);
		InvokeRepeating ("NextMove", movementInterval, movementInterval);
		Material skin = pool.clothMaterial[0];
		Material hatColor = pool.clothMaterial [0];
		Material bodyColor = pool.clothMaterial [0];
		int materialLenght = 0;

		if(!female) {
			materialLenght = pool.clothMaterial.Length;
		} else {
			materialLenght = pool.femaleClothMaterial.Length;
		}

		// The wanted civilian copies its hat and body colours from the Wanted manager's indices. A
		// hasHat value of 1 removes its hat.
		if(wanted) {
			lifeCount = 3;

			if(wantedInfo.hasHat == 1) {
				hat.gameObject.SetActive (false);
			}

			skin = pool.clothMaterial [wantedInfo.bodyNumber];
			hatColor = pool.clothMaterial [wantedInfo.hatNumber];
			bodyColor = pool.clothMaterial [wantedInfo.bodyNumber];
		} else {
			lifeCount = 1;
			// An ordinary civilian loses its hat on a 1-in-2 roll.
			int chanceOfNoHat = Random.Range (0, 2);
			if(chanceOfNoHat == 0) {
				hat.gameObject.SetActive (false);
			}

			int skinNumber = Random.Range (0, materialLenght);
			int hatNumber = Random.Range (0, materialLenght);
			int bodyNumber = Random.Range (0, materialLenght);

			// Each of a male's three indices is rerolled until it differs from the wanted
			// civilian's, so no ordinary male shares the wanted colours. This needs at least two
			// materials in the array to terminate.
			if(!female) {
				while(skinNumber == wantedInfo.bodyNumber) {
					skinNumber = Random.Range (0, materialLenght);
				}
				while(hatNumber == wantedInfo.hatNumber) {
					hatNumber = Random.Range (0, materialLenght);
				}
				while(bodyNumber == wantedInfo.bodyNumber) {
					bodyNumber = Random.Range (0, materialLenght);
				}
			}

			if(!female) {
				skin = pool.clothMaterial[hatNumber];
				hatColor = pool.clothMaterial[hatNumber];
				bodyColor = pool.clothMaterial[bodyNumber];

				// Bankers always use material 5 and never wear a hat.
				if(banker) {
					hatColor = pool.clothMaterial[5];
					bodyColor = pool.clothMaterial[5];
					hat.gameObject.SetActive (false);
				}
			} else {
				skin = pool.femaleClothMaterial[hatNumber];
				hatColor = pool.femaleClothMaterial[hatNumber];
				bodyColor = pool.femaleClothMaterial[bodyNumber];
			}
		}

		// Every body part takes the body colour, and each part after the first also colours its
		// first child. Part 3's first child is kept as rightForearm, where TakeDamage attaches the
		// revolver.
		for(int i = 0; i < body.childCount; i++) {
			if(body.GetChild(i) != null) {
				Transform child = body.GetChild (i);
				child.GetComponent<Renderer> ().material = bodyColor;

				if(i > 0 && child.GetChild(0) != null) {
					child.GetChild (0).GetComponent<Renderer> ().material = bodyColor;
				}

				if(i == 3) {
					rightForearm = child.GetChild (0);
				}
			}
		}

		// Height varies by up to ±5%, for example 0.97 to 1.03 between two civilians.
		mesh.localScale = new Vector3 (1f, Random.Range (0.95f, 1.05f), 1f);

		Renderer headRenderer = head.GetComponent<Renderer> ();
		headRenderer.material = skin;

		// The hat may have no renderer, so it is only recoloured when one exists.
		if(hat.GetComponent<Renderer> () != null) {
			Renderer hatRenderer = hat.GetComponent<Renderer> ();
			hatRenderer.material = hatColor;
		}

		bodyRenderer.material = bodyColor;
	}
		
	/// <summary>
	/// Runs on the InvokeRepeating timer and does nothing before the game starts, while paused,
	/// once dead or while inactive. An alerted wanted civilian stops walking. It turns toward the
	/// player only when they share a column or row. Example: civilian at (3,0,5), player at (3,0,9)
	/// gives same x and larger z, so it turns with rotateBack to face +z.
	/// </summary>
	void NextMove() {
		if(Game.manager.hasStarted && !Game.manager.isPaused && lifeCount > 0 && gameObject.activeSelf) {
			// The integer overload excludes the upper bound, so this yields 1 to 4, one value per
			// branch below.
			int direction = Random.Range (1, 5);
			Vector3 walkerPosition = Character.controller.currentPlayerTile;

			if(alert && wanted) {
				if(walkerPosition.x == currentCivilianTile.x || walkerPosition.z == currentCivilianTile.z) {
					if(walkerPosition.x == currentCivilianTile.x) {
						if(walkerPosition.z > currentCivilianTile.z) {
							StartCoroutine (Rotate (rotateBack));
						} else {
							StartCoroutine (Rotate (rotateFront));
						}
					} else if(walkerPosition.x > currentCivilianTile.x) {
						StartCoroutine (Rotate (rotateLeft));
					} else {
						StartCoroutine (Rotate (rotateRight));
					}
				}
			} else {
				// 1 - direita
				// 2 - esquerda
				// 3 - frente
				// 4 - tras
				if(direction == 1) {
					randomDirection = moveRight;
					StartCoroutine (Rotate (rotateRight));
				} else if(direction == 2) {
					randomDirection = moveLeft;
					StartCoroutine (Rotate (rotateLeft));
				} else if(direction == 3) {
					randomDirection = moveFront;
					StartCoroutine (Rotate (rotateFront));
				} else if(direction == 4) {
					randomDirection = moveBack;
					StartCoroutine (Rotate (rotateBack));
				}

				// The turn and the step run as separate coroutines at the same time. MoveTo's
				// initial wait lets the turn start first.
				StartCoroutine (MoveTo (currentCivilianTile + randomDirection));
			}
		}
	}

	/// <summary>
	/// First waits a quarter of movementInterval, for example 0.4 seconds for a 1.6-second
	/// interval. It then plays walk, or run when desperate. If the target tile is free, it frees
	/// the old tile in freeTiles and claims the new one before sliding. At movementSpeed 5 a
	/// one-tile step takes about 0.2 seconds. If lifeCount drops during the slide, the fall trigger
	/// fires.
	/// </summary>
	IEnumerator MoveTo (Vector3 newPosition) {
		yield return new WaitForSeconds (movementInterval / 4);
		if(!Game.manager.isPaused) {
			// Recorded even when the step below is refused.
			lastCivilianTile = currentCivilianTile;

			if(lifeCount > 0 && canMove) {

				if(lifeCount > 0) {
					if(!desperate) {
						if(shouldMove) {
							anim.SetTrigger ("walk");
						}
					} else {
						anim.SetTrigger ("run");
					}
				} else {
					anim.SetTrigger ("fall");
				}

				if(level.isTileFree (newPosition, true) && shouldMove) {
					Level.manager.freeTiles.Add (currentCivilianTile);
					currentCivilianTile = newPosition;
					Level.manager.freeTiles.Remove (currentCivilianTile);

					// The loop ends on exact equality. This works because MoveTowards lands
					// exactly on the target once the remaining distance is within one frame's
					// step.
					while(transform.position != newPosition) {
						yield return 0;
						transform.position = Vector3.MoveTowards (transform.position, newPosition, movementSpeed * Time.deltaTime);

						if(lifeCount <= 0) {
							anim.SetTrigger ("fall");
						}
					}

					if(lifeCount <= 0) {
						anim.SetTrigger ("fall");
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the goal in the shared rotation field and turns at rotationSpeed × 500 (10000 degrees
	/// per second by default). Any still-running older Rotate coroutine reads that field too, so
	/// every running turn converges on the most recent direction.
	/// </summary>
	IEnumerator Rotate (Vector3 newRotation, int shootDir = 0, bool move = false) {
		if(!Game.manager.isPaused && lifeCount > 0 && canMove && shouldRotate) {
			rotation = newRotation;

			while(mesh.transform.rotation != Quaternion.Euler (rotation)) {
				yield return 0;
				mesh.transform.rotation = Quaternion.RotateTowards (mesh.transform.rotation, Quaternion.Euler (rotation), rotationSpeed * 500 * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Immortal civilians ignore hits completely. A wanted civilian turns hostile on a hit: it
	/// shows its sign, drops its hat, shortens its pre-step pause and takes a revolver on
	/// rightForearm. It also switches to controller 1, and NextMove then only turns it toward the
	/// player. Example: a wanted civilian at lifeCount 3 hit for 1 goes to 2, then 1, then 0 and
	/// calls Die on the third hit.
	/// </summary>
	public void TakeDamage (int damageAmount) {
		if(!immortal) {
			if(wanted) {
				ShowAlertSign ();
				alert = true;
				hat.gameObject.SetActive (false);
				movementInterval = 0.05f;
				canMove = true;
				shouldMove = true;
				rightWeapon = Instantiate (Weapons.manager.revolvers [1], rightForearm);
				rightWeapon.name = "right_weapon";
				anim.runtimeAnimatorController = animatorController [1];
			}

			// Indoors, the blood is parented to the current interior so it is shown and hidden
			// with that interior.
			Transform bloodParent = null;

			if(isInside) {
				bloodParent = Level.manager.currentInterior;
			}

			Level.manager.DropBlood (currentCivilianTile, 1, bloodParent);

			if(lifeCount > 0) {
				lifeCount -= damageAmount;
			}

			if(lifeCount <= 0) {
				Die ();
			}
		}
	}

	/// <summary>
	/// An outdoor corpse is moved under Level's last module. Removing it from targetList stops it
	/// being hit again, and every civilian except a toilet one frees its tile.
	/// </summary>
	void Die () {
		if(!isInside) {
			transform.parent = Level.manager.lastModule;
		}

		Level.manager.targetList.Remove (transform);

		if(!onToilet) {
			level.freeTiles.Add (currentCivilianTile);
		}

		if(!female) {
			Audio.manager.Play ("death");
		} else {
			Audio.manager.Play ("wDeath01");
		}

		anim.SetTrigger ("fall");
		// Only outdoor corpses are disabled. Disabling an indoor one would fire OnDisable and
		// destroy it immediately, so that happens later, when its object is deactivated.
		if(!isInside) {
			enabled = false;
		}
		if(wanted) {
			Audio.manager.Play ("mexicanSecondChance");
			Wanted.manager.WantedKilled ();
		}
	}

	/// <summary>
	/// Runs on each shootingStarted event. A living civilian that is not held calm switches to the
	/// run animation with a 0.25-second interval. If the player is within 6 tiles along z, it cries
	/// after a short delay on a 1-in-3 roll. canCry allows only one cry until CalmDown resets it.
	/// </summary>
	public void GetDesperate () {
		if(Level.manager.levelCount == lastLevel) {
			calmForever = false;
		}

		if(lifeCount > 0 && !calmForever) {
			desperate = true;
			movementInterval = 0.25f;

			if(Mathf.Abs (Character.controller.currentPlayerTile.z - currentCivilianTile.z) < 6) {
				int chanceOfCrying = Random.Range (0, 3);
				if(canCry && chanceOfCrying == 0) {
					Invoke ("Cry", Random.Range (0.1f, 0.75f));
					canCry = false;
				}
			}
		}
	}

	/// <summary>
	/// Only a living, desperate civilian calms down. Its interval goes back to 1.25, not the random
	/// value from Start.
	/// </summary>
	void CalmDown () {
		if(lifeCount > 0 && !calmForever && desperate) {
			lastLevel = Level.manager.levelCount;
			desperate = false;
			calmForever = true;
			movementInterval = 1.25f;
			anim.SetTrigger ("idle");
			canCry = true;
		}
	}

	void Cry () {
		if(female) {
			Audio.manager.Play ("wScared");
		} else {
			Audio.manager.Play ("scared");
		}
	}

	void Exit () {
		level.civillians.Remove (this);
		level.targetList.Remove (transform);
	}

	/// <summary>
	/// On its first call it shows the sign and picks a sprite: a scared emoji for the wanted
	/// civilian, overridden by a toilet emoji for a toilet civilian. The sprite is only assigned
	/// when the sign has a second child.
	/// </summary>
	public void ShowAlertSign () {
		if(alertRing) {
			alertSign.SetActive (true);

			if(wanted) {
				Audio.manager.Play ("alert");
				emoji = ObjectPool.manager.scaredEmojis [0];
			}

			if(onToilet) {
				emoji = ObjectPool.manager.toiletEmojis [1];
			}

			if(alertSign.transform.childCount > 1) {
				alertSign.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite = emoji;
			}

			alertRing = false;
		}
	}

}
