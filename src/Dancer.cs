using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extra that dances while turning between two angles until the piano stops.
/// </summary>
public class Dancer : MonoBehaviour {

	public Animator anim;

	bool wasDisabled;
	public float rotationSpeed = 10f;
	Vector3 defaultRotation = new Vector3 (0, 90, 0);
	public Vector3 otherRotation = new Vector3 (0, 180, 0);
	public bool canDance = true;

	/// <summary>
	/// Start is called again on re-enable to resume dancing, which also adds this dancer to the
	/// level list again; the first enable leaves it to the engine's own Start.
	/// </summary>
	void OnEnable () {
		GameEvents.pianoStopped += StopDancing;
		if(canDance && wasDisabled) {
			Start ();
		}
	}

	void OnDisable () {
		GameEvents.pianoStopped -= StopDancing;
		wasDisabled = true;
	}

	void Start () {
		anim = transform.GetChild (0).GetComponent<Animator> ();
		Level.manager.dancers.Add (this);
		anim.SetTrigger ("dance");
		StartCoroutine (Rotate ());
	}

	/// <summary>
	/// Each turn is followed by a 3 s hold; the coroutine restarts itself until canDance is
	/// cleared.
	/// </summary>
	IEnumerator Rotate () {
		if(canDance) {
			while(transform.rotation != Quaternion.Euler (defaultRotation)) {
				yield return 0;
				transform.rotation = Quaternion.RotateTowards (transform.localRotation, Quaternion.Euler (defaultRotation), rotationSpeed * 500 * Time.deltaTime);
			}

			yield return new WaitForSeconds (3);
		}

		if(canDance) {
			while(transform.rotation != Quaternion.Euler (otherRotation)) {
				yield return 0;
				transform.rotation = Quaternion.RotateTowards (transform.localRotation, Quaternion.Euler (otherRotation), rotationSpeed * 500 * Time.deltaTime);
			}

			yield return new WaitForSeconds (3);
		}

		if(canDance) {
			StartCoroutine (Rotate ());
		}
	}

	/// <summary>
	/// Clearing canDance ends the rotation loop after its current step.
	/// </summary>
	public void StopDancing () {
		anim.SetTrigger ("idle");
		canDance = false;
	}
}
