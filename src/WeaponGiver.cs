using UnityEngine;

public class WeaponGiver : MonoBehaviour {


	// Use this for initialization
	void Start () {
        // Marks the weapon with key "w23" (type 2, model 3) as owned each time this starts; 5 is
        // the owned value.
        PlayerPrefs.SetInt("w23", 5);
	}
}
