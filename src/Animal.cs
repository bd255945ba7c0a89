/*
 * Moves one animal around a tile grid at random and handles its death. Start picks the animal's
 * sounds and size, then NextMove repeats each second: it rolls one of four directions and starts a
 * mesh turn and a one-tile step together. Coyotes and cows count as big. They block their tile by
 * taking it out of Level.manager.freeTiles as they move, while other animals join
 * Level.manager.targetList instead. TakeDamage lowers lifeCount and calls Die at zero. Die frees a
 * coyote's tile, plays the death sound, counts chicken and rat kills and disables the component.
 */
using System.Collections;
using UnityEngine;

public class Animal : MonoBehaviour
{
	[Header("Atributos de vida")]
	public int lifeCount = 1;
	[Header("Atributos de movimentação")]
	private bool canMove = true;
	private int movementSpeed = 5;
	private int rotationSpeed = 10;
	private float movementInterval = .8f;
	/// <summary>
	/// Each move vector is a one-unit step on x or z, so a move covers exactly one tile; moveLeft
	/// steps +1 on x and moveRight steps -1.
	/// </summary>
	private Vector3 moveLeft = new Vector3(1, 0, 0);
	private Vector3 moveRight = new Vector3(-1, 0, 0);
	private Vector3 moveFront = new Vector3(0, 0, -1);
	private Vector3 moveBack = new Vector3(0, 0, 1);
	/// <summary>
	/// Yaw angles the mesh turns to, paired with the step vectors in NextMove.
	/// </summary>
	private Vector3 rotateLeft = new Vector3(0, 90, 0);
	private Vector3 rotateRight = new Vector3(0, 270, 0);
	private Vector3 rotateFront = new Vector3(0, 180, 0);
	private Vector3 rotateBack = new Vector3(0, 0, 0);
	[Header("Atributos de ataque")]
	public int attackRange = 1;
	public int attackPower = 1;
	private string alertSound = string.Empty;
	private string preAttackSound = string.Empty;
	private string deathSound = string.Empty;
	private bool alertRing = true;

	private Transform mesh;
	private GameObject hat;
	private Animator anim;
	public bool bigAnimal,
		coyote,
		rat,
		chicken,
		cow;

	[Header("Atributos de loot")]
	public int lootType;
	private Vector3 randomDirection;
	/// <summary>
	/// Tile the animal holds; it changes when a step starts, before the body arrives there.
	/// </summary>
	public Vector3 currentAnimalTile;
	private Vector3 lastAnimalTile, nextMoveDirection, rotation;
	private Character character;
	private bool didAlert;

	private void Start()
	{
		character = Character.controller;
		mesh = transform.GetChild(0);
		anim = mesh.GetChild(0).GetComponent<Animator>();

		float repeatRate = 1;
		currentAnimalTile = transform.position;
		// NextMove runs every second, first after one second.
		InvokeRepeating("NextMove", repeatRate, repeatRate);

		// bigAnimal is derived here from coyote and cow, so any value set earlier is overwritten.
		if (coyote || cow) {
			bigAnimal = true;
		} else {
			bigAnimal = false;
		}

		if (coyote) {
			alertSound = "coyoteAlert";
			preAttackSound = "coyotePreAttack";
			deathSound = "coyoteDeath";
		}
		if (cow) {
			deathSound = "cow01";
		}
		// Only small animals join the target list; big ones block their tile in MoveTo instead.
		if (!bigAnimal) {
			Level.manager.targetList.Add(transform);
			if (chicken) {
				alertSound = "chicken01";
				preAttackSound = "chicken02";
				deathSound = "chickenDeath";
			}
		}
		Audio.manager.Play(alertSound);
	}

	private void NextMove()
	{
		if (Game.manager.hasStarted && !Game.manager.isPaused && this.lifeCount > 0) {
			// Integer Random.Range excludes the upper bound, so moveValue is 1 to 4 and exactly
			// one branch runs.
			int moveValue = Random.Range(1, 5);
			if (moveValue == 1) {
				randomDirection = moveRight;
				StartCoroutine(Rotate(rotateRight));
			} else if (moveValue == 2) {
				randomDirection = moveLeft;
				StartCoroutine(Rotate(rotateLeft));
			} else if (moveValue == 3) {
				randomDirection = moveFront;
				StartCoroutine(Rotate(rotateFront));
			} else if (moveValue == 4) {
				randomDirection = moveBack;
				StartCoroutine(Rotate(rotateBack));
			}

			// Turn and step run as separate coroutines at once, and the step target is one tile
			// from currentAnimalTile, not from transform.position.
			StartCoroutine(MoveTo(currentAnimalTile + randomDirection));
		}
	}

	private IEnumerator MoveTo(Vector3 newPosition)
	{
		// The step starts after a quarter of movementInterval, 0.2 s, and is dropped if the game
		// is paused by then.
		yield return new WaitForSeconds(movementInterval / 4);
		if (!Game.manager.isPaused) {
			lastAnimalTile = currentAnimalTile;
			if (this.lifeCount > 0 && canMove) {
				// A blocked tile cancels the step, but the alert roll below still runs.
				if (Level.manager.isTileFree(newPosition, true)) {
					// A big animal gives its old tile back to freeTiles and takes the new one out,
					// so freeTiles follows where it stands.
					if (bigAnimal) {
						Level.manager.freeTiles.Add(currentAnimalTile);
					}
					currentAnimalTile = newPosition;
					if (bigAnimal) {
						Level.manager.freeTiles.Remove(currentAnimalTile);
					}
					if (!cow) {
						anim.SetTrigger("walk");
					}
					// At 5 units per second a one-unit step takes about 0.2 s; lifeCount is not
					// checked in the loop, so a hit mid-step still completes the slide.
					while (transform.position != newPosition) {
						yield return 0;
						transform.position = Vector3.MoveTowards(transform.position, newPosition, movementSpeed * Time.deltaTime);
					}
					// An animal that died while sliding gets the fall trigger again on arrival.
					if (this.lifeCount <= 0 && !cow) {
						anim.SetTrigger("fall");
					}
				}

				// Values run 0 to 4, so each attempted step has a one-in-five chance of the
				// pre-attack sound, played at most once per animal.
				int randomAlert = Random.Range(0, 5);
				if (randomAlert == 0 && !didAlert) {
					Audio.manager.Play(preAttackSound);
					didAlert = true;
				}
			}
		}
	}

	private IEnumerator Rotate(Vector3 newRotation, int shootDir = 0, bool move = false)
	{
		if (!Game.manager.isPaused && this.lifeCount > 0 && canMove) {
			rotation = newRotation;

			while (mesh.transform.rotation != Quaternion.Euler(rotation)) {
				yield return 0;
				// rotationSpeed times 500 is 5000 degrees per second, so a turn ends within a
				// frame or two.
				mesh.transform.rotation = Quaternion.RotateTowards(mesh.transform.rotation, Quaternion.Euler(rotation), rotationSpeed * 500 * Time.deltaTime);
			}
		}
	}

	private IEnumerator ShowAlertSign()
	{
		if (alertRing) {
			Audio.manager.Play(alertSound);
			alertRing = false;
		}

		for (float alertTimer = 0; alertTimer < 2; alertTimer++) {
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Blood drops on every hit, even on a dead animal or a cow.
	/// </summary>
	public void TakeDamage(int damageAmount)
	{
		Level.manager.DropBlood(currentAnimalTile);

		if (!cow) {
			// Only a living animal can die, so a hit on a body counts and sounds nothing again.
			if (this.lifeCount > 0) {
				this.lifeCount -= damageAmount;

				if (lifeCount <= 0) {
					Die();
				}
			}
		} else {
			// A cow loses no life and never dies through here; each hit only plays its death
			// sound.
			Audio.manager.Play(deathSound);
		}
	}

	private void Die()
	{
		transform.parent = Level.manager.lastModule;
		Level.manager.targetList.Remove(transform);
		// A dead coyote stops blocking its tile.
		if (bigAnimal && !cow) {
			Level.manager.freeTiles.Add(currentAnimalTile);
		}
		Audio.manager.Play(deathSound);

		if (!cow) {
			anim.SetTrigger("fall");
		}

		if (chicken) {
			Events.Increment(Events.killedChicken, 1);
			// A chicken killed while Character.controller.weaponType is 2 also counts toward
			// killedChickenMeelee.
			if (Character.controller.weaponType == 2) {
				Events.Increment(Events.killedChickenMeelee, 1);
			}
		}

		if (rat) {
			Events.Increment(Events.killedRats, 1);
		}

		// lifeCount is zero or less by now, so NextMove, MoveTo and Rotate no longer move it.
		this.enabled = false;
	}
}
