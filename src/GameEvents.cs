using UnityEngine;

/// <summary>
/// Game-wide moments. The events are raised by the methods below; listeners subscribe in OnEnable
/// and unsubscribe in OnDisable (Civilian, Dancer, Weapons).
/// </summary>
public static class GameEvents {

	public delegate void GameEvent();

	public static event GameEvent shootingStarted;
	public static event GameEvent levelCleared;
	public static event GameEvent pianoStopped;
	public static event GameEvent weaponPurchased;
	public static event GameEvent upgradePurchased;

	public static void StartShooting () {
		if (shootingStarted != null) {
			shootingStarted();
		}
	}

	public static void ClearLevel () {
		Debug.Log("<color=lime>Level cleared</color>");
		if (levelCleared != null) {
			levelCleared();
		}
	}

	/// <summary>
	/// Raised when the piano or the musician is shot; the dancers stop.
	/// </summary>
	public static void StopPiano () {
		if (pianoStopped != null) {
			pianoStopped();
		}
	}

	public static void WeaponPurchased () {
		if (weaponPurchased != null) {
			weaponPurchased();
		}
	}

	public static void UpgradePurchased () {
		if (upgradePurchased != null) {
			upgradePurchased();
		}
	}

	// The moments below have no listener in the game; they only mark the moment.
	public static void GameStart () {
	}

	public static void PlayerMove () {
	}

	public static void PlayerAttack () {
	}

	public static void CharacterPurchased () {
	}

	public static void ProductPurchased () {
	}
}
