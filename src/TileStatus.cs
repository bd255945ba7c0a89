using UnityEngine;

/// <summary>
/// A walkable tile of a level module. A plain tile joins Level.freeTiles; a last tile (the exit)
/// joins Level.lastTile instead and becomes free when the gates open; a poster tile (child 0 is
/// the poster) also joins Level.poster.
/// </summary>
public class TileStatus : MonoBehaviour {
	public bool lastTile;
	public bool poster;
	[Header ("Themes this exit leads to")]
	public bool newCity;
	public bool newMine;
	public bool newDesert;
	public bool newRanch;

	/// <summary>
	/// Enemies count themselves in their Start, a frame after their spawner's, so the first last
	/// tile looks at enemyCount only after this delay.
	/// </summary>
	float openCheckDelay = 0.5f;

	void Start () {
		Level level = Level.manager;
		if (lastTile) {
			level.lastTile.Add (transform);
			if (level.lastTile.Count == 1) {
				Invoke ("OpenIfClear", openCheckDelay);
			}
		}
		else {
			level.freeTiles.Add (transform.position);
			if (poster) {
				level.poster.Add (transform);
			}
		}
	}

	/// <summary>
	/// A module that starts with no enemy (bank, station, a tutorial step without targets) opens
	/// its gates by itself. Nothing happens when a newer module has taken over the last tiles.
	/// </summary>
	void OpenIfClear () {
		Level level = Level.manager;
		if (level.lastTile.Count > 0 && level.lastTile [0] == transform && level.enemyCount <= 0) {
			Debug.Log ("<color=lime>No enemies here, the gates open</color>");
			level.OpenGatesEvent ();
		}
	}

	/// <summary>
	/// Called by Character on reaching this last tile, just before the next level is built.
	/// </summary>
	public void SetNewTheme () {
		Level level = Level.manager;
		level.newCity = newCity;
		level.newMine = newMine;
		level.newDesert = newDesert;
		level.newRanch = newRanch;
	}
}
