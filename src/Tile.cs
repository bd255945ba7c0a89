using UnityEngine;

/// <summary>
/// Spawns a pooled tile here, using sandTiles[0] when typeA is set and sandTiles[1] otherwise.
/// </summary>
public class Tile : MonoBehaviour {
	[Tooltip ("Dark tile")]
	public bool typeA;



	// Use this for initialization
	void Start () {
		var pool = ObjectPool.manager;
		Transform tileSpawn = pool.request(pool.tile, transform.position, Vector3.zero);
		if (typeA) {
			tileSpawn.GetComponent<Renderer>().material = pool.sandTiles[0];
		} else {
			tileSpawn.GetComponent<Renderer>().material = pool.sandTiles[1];
		}
	}





	void OnDrawGizmos () {
		// Draws cube in the middle of each tile in the scene editor
		if (typeA) {
			Gizmos.color = GizmoManager.darkTile;
		}
			
		Gizmos.DrawCube(new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z), new Vector3(1,0.1F,1));
	}
}
