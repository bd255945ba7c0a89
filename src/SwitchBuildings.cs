/*
 * During Awake, with even odds, swaps the positions of the first two buildings; positions are
 * copied first so the swap never reads a building that has already moved.
 */
using UnityEngine;

public class SwitchBuildings : MonoBehaviour {
	public Transform[] buildings = new Transform[2];

	void Awake () {
		Vector3[] positions = new Vector3[buildings.Length];

		for (int i = 0; i < positions.Length; i++) {
			positions[i] = buildings[i].position;
		}

		if (buildings.Length > 0) {
			int randomBool = 0;
			randomBool = UnityEngine.Random.Range (0, 2);

			if (randomBool == 0) {
				buildings [0].position = positions [1];
				buildings [1].position = positions [0];
			}
		}
	}
}
