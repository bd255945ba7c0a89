using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the prefabs and assets other scripts read, and reuses instances of the small props
/// (tiles, blood, loot) through request.
/// </summary>
public class ObjectPool : MonoBehaviour {
	public static ObjectPool manager;

	[Header ("Pooled props")]
	public Transform tile;
	public Material[] sandTiles = new Material[2];
	public Transform bloodDrops;
	public Transform bloodPool;
	/// <summary>
	/// 0 and 1 are the two loot kinds Character pays by name; any other is a gold piece.
	/// </summary>
	public Transform[] loot = new Transform[3];
	public Transform bullet;

	[Header ("Spawned people")]
	public Transform enemy;
	public Transform civilian;
	public Transform[] civilianMesh = new Transform[2];
	/// <summary>
	/// Six cloth colours, the same order as Wanted's colours; 5 is the banker's.
	/// </summary>
	public Material[] clothMaterial = new Material[6];
	public Material[] femaleClothMaterial = new Material[6];
	public Transform[] banditMesh = new Transform[3];
	public Transform[] duellerMesh = new Transform[1];
	public Transform[] policeMesh = new Transform[1];
	public GameObject[] horseMesh = new GameObject[3];

	[Header ("Sprites")]
	public Sprite[] bangSprites = new Sprite[3];
	public Sprite[] madEmojis = new Sprite[3];
	public Sprite[] toiletEmojis = new Sprite[2];
	public Sprite[] scaredEmojis = new Sprite[1];

	Dictionary<Transform, List<Transform>> made = new Dictionary<Transform, List<Transform>> ();

	void Awake () {
		manager = this;
	}

	/// <summary>
	/// Hands back an inactive instance made before from this prefab, or a new one, placed and
	/// active. A reused instance leaves the parent it had.
	/// </summary>
	public Transform request (Transform prefab, Vector3 position, Vector3 rotation) {
		List<Transform> instances;
		if (!made.TryGetValue (prefab, out instances)) {
			instances = new List<Transform> ();
			made.Add (prefab, instances);
		}
		// Instances parented to a module are destroyed with it.
		instances.RemoveAll (item => item == null);
		for (int i = 0; i < instances.Count; i++) {
			Transform item = instances [i];
			if (!item.gameObject.activeSelf) {
				item.parent = null;
				item.position = position;
				item.eulerAngles = rotation;
				item.gameObject.SetActive (true);
				return item;
			}
		}
		Transform newItem = instantiate (prefab, position, rotation);
		instances.Add (newItem);
		return newItem;
	}

	/// <summary>
	/// Always makes a new instance, placed and active.
	/// </summary>
	public Transform instantiate (Transform prefab, Vector3 position, Vector3 rotation) {
		return Instantiate (prefab, position, Quaternion.Euler (rotation));
	}
}
