using UnityEngine;

/// <summary>
/// A spot for a demo character picked at random. Each demo prefab carries a PurchaseTrigger as a
/// child; a trigger whose character is already unlocked asks for another pick, while attempts stay
/// below the number of demo characters.
/// </summary>
public class RandomDemoChar : MonoBehaviour {
	public GameObject[] demoChars;
	public int attempts;

	GameObject demoChar;

	void Start () {
		NewRandomChar ();
	}

	public void NewRandomChar () {
		attempts++;
		if (demoChar != null) {
			Destroy (demoChar);
		}
		GameObject prefab = demoChars [Random.Range (0, demoChars.Length)];
		demoChar = Instantiate (prefab, transform.position, transform.rotation);
		demoChar.transform.parent = transform;
		Debug.Log ("<color=white>Demo character: " + prefab.name + " (attempt " + attempts + ")</color>", gameObject);
	}
}
