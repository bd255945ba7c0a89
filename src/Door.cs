/*
 * Swaps between a building's interior and its surroundings. Start registers the door in
 * Level.doorTiles and caches its children: 0 is the interior, 1 the exterior and 2 the exit arrow.
 * OpenDoor(true) marks the player inside, darkens the scene and shows the interior, which becomes
 * Level.currentInterior. It also hides every exterior entry and flips the arrow. OpenDoor(false)
 * reverses each of these steps.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	Transform exitArrow;
	Vector3 exitArrowInitialRotation;
	public GameObject[] interior = new GameObject[1];
	public GameObject[] exterior = new GameObject[1];

	LayerMask defaulLayerMask = -1;
	LayerMask interiorLayerMask = 512;
	LayerMask playerLayerMask = 256;

	void Start () {
		Level.manager.doorTiles.Add (transform);
		exitArrow = transform.GetChild (2);
		exitArrowInitialRotation = exitArrow.eulerAngles;
		// Start fills only slot 0 of each array. Any further exterior entries set in the inspector
		// are kept and toggled with the rest, and empty slots are skipped.
		interior [0] = transform.GetChild (0).gameObject;
		exterior [0] = transform.GetChild (1).gameObject;
		interior [0].SetActive (false);
	}

	public void OpenDoor (bool open = true) {
		if(!open) {
			Character.controller.isInside = false;
			RotateArrow (true);
			Level.manager.isDark = false;
			Level.manager.ChangeScenarioColor (0, true);
			interior [0].SetActive (false);

			for(int i = 0; i < exterior.Length; i++) {
				if(exterior [i] != null) {
					exterior [i].SetActive (true);
				}
			}
		} else {
			Character.controller.isInside = true;
			RotateArrow (false);
			Level.manager.isDark = true;
			Level.manager.ChangeScenarioColor (0, true);
			interior [0].SetActive (true);
			Level.manager.currentInterior = interior [0].transform;

			for(int i = 0; i < exterior.Length; i++) {
				if(exterior [i] != null) {
					exterior [i].SetActive (false);
				}
			}
		}
	}

	void RotateArrow (bool initialRotation = true) {
		if(initialRotation) {
			exitArrow.eulerAngles = exitArrowInitialRotation;
		} else {
			// Turns the arrow to face the opposite way; for example y 90 becomes -90.
			exitArrow.eulerAngles = new Vector3 (exitArrowInitialRotation.x, exitArrowInitialRotation.y - 180, exitArrowInitialRotation.z);
		}
	}

	void OnDrawGizmos () {
		Gizmos.color = GizmoManager.doorTile;
		Gizmos.DrawCube (transform.position + new Vector3 (0f, .5f, 0f), new Vector3 (1f, 1f, 1f));
	}
}
