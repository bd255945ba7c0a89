using System.Collections;
using UnityEngine;

/// <summary>
/// The eagle that crosses the sky when some levels are cleared (Level.OpenGates). The bird is
/// hidden between flights.
/// </summary>
public class Eagle : MonoBehaviour {
	public static Eagle controller;

	/// <summary>
	/// The bird; its animation is the flight.
	/// </summary>
	public Animation eagle;
	public float flightTime = 3f;

	void Awake () {
		controller = this;
		eagle.gameObject.SetActive (false);
	}

	public IEnumerator Fly () {
		eagle.gameObject.SetActive (true);
		Audio.manager.Play ("eagle");
		eagle.Play ();
		Debug.Log ("<color=#FF00B8FF>An eagle flies by</color>");
		yield return new WaitForSeconds (flightTime);
		eagle.gameObject.SetActive (false);
	}
}
