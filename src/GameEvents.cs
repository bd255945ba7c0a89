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

	// The moments below have no listener in the game; they are announced in the log.
	public static void GameStart () {
		Debug.Log("<color=green>Moment: game start</color>");
	}

	public static void PlayerMove () {
		Debug.Log("<i>Moment: player moved</i>");
	}

	public static void PlayerAttack () {
		Debug.Log("<i>Moment: player attack</i>");
	}

	public static void CharacterPurchased () {
		Debug.Log("<color=lime>Moment: character purchased</color>");
	}

	public static void ProductPurchased () {
		Debug.Log("<color=lime>Moment: product purchased</color>");
	}
}
