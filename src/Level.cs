/*
 * Builds the play area one module at a time and keeps the per-level state that other components
 * read. Awake registers the singleton and loads checkpoint progress. Start runs either the
 * tutorial chain or NewLevel. NewLevel clears the per-level lists, picks a theme number from the
 * new* flags, the gift check, the checkpoint count, karma and a duel roll, then instantiates that
 * theme's prefab, recolours the connector ground and the scene, titles the gate and advances
 * levelCount. OpenGates, isTileFree, DropLoot and DropBlood work on the tile and loot lists that
 * ClearLists empties at each new level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class Level : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so the most recently awakened Level is the one other code reaches.
	/// </summary>
	public static Level manager;
	[HeaderAttribute("Camera")]
	public Camera mainCamera;
	public Light mainLight;

	public GradientBackground cameraGradient;
	/// <summary>
	/// Indexed by the colorTheme that NewLevel computes: 1 to 3 for the themes of the same number,
	/// 4 for the bank, 0 for the station, and the duel module index for a duel.
	/// </summary>
	public Color[] backgroundColor = new Color[5];
	public Color[] topBackgroundColor = new Color[5];
	public Color[] bottomBackgroundColor = new Color[5];
	/// <summary>
	/// Indexed by the same colorTheme as backgroundColor, in ChangeLightIntensity.
	/// </summary>
	public float[] lightIntensity = new float[] {1.0f, 1.0f, 1.0f};
	Color nightColor = new Color32 (151, 157, 96, 255);
	Color nightLightColor = new Color32 (118, 122, 159, 255);
	public bool isNight = false;
	ObjectPool objectPool;

	public Transform bloodPoolPrefab;
	public Transform bloodDropsPrefab;
	public Transform bloodSpillPrefab;
	public Transform bloodSplash;
	public Transform levelGate;

	[HeaderAttribute("Itens de Interface 2D")]
	public Image bgUI;
	public Color[] bgUIcolors = new Color[2];
	public Color[] alertColors = new Color[2];
	public Text countrysideText;
	public Text rewardText;
	public Text tapText;
	public Image tapSprite;
	public Text moneyCounter;
	public Image pauseSprite;
	public Text countdown;
	public Transform boxKarma;
	public Text troubleText;
	public Image settingsSprite;

	[HeaderAttribute("Letreiros 3D")]
	public string levelTitle;

	[HeaderAttribute("Detalhes da Progressão")]
	public int karma;
	/// <summary>
	/// Starts at -1, so the first NewLevel builds the bank or the station; only a non-bank build
	/// raises it to 0.
	/// </summary>
	public int levelCount = -1;
	public int checkpointLevel = 0;
	public int lastCheckpoint = 0;
	/// <summary>
	/// Holds a level number, not a distance; SetCheckpoint recomputes it from the current
	/// levelCount.
	/// </summary>
	int nextCheckpoint = 6;
	public int enemyCount = 0;
	public Text levelCounter;
	public bool troubleTime;
	/// <summary>
	/// Cleared by ChangeScenarioColor on dark or night scenes, and read by OpenGates to skip the
	/// eagle flight.
	/// </summary>
	bool isEagleAvailable = true;

	[HeaderAttribute("Módulos")]
	public Transform levelConnector;
	public Material[] sandGrounds;
	public Material[] earthGrounds;
	public Material[] grassGrounds;
	/// <summary>
	/// Two-entry set picked per theme and applied alternately to the connector children in
	/// NewLevel; a duel leaves it as it was on the previous level.
	/// </summary>
	Material[] groundMaterial = new Material[2];
	public Transform [] checkpointModules;
	public Transform [] bankModules;
	public Transform [] tutorialModules;
	public Transform [] karmaModules;
	public Transform [] duelModules;
	public Transform [] cityModules;
	public Transform [] mineModules;
	public Transform [] desertModules;
	public Transform [] ranchModules;
	public bool isDark;

	[HeaderAttribute("Listas")]
	public List <Transform> doorTiles;
	public List <Transform> demoCharactersList;
	public Transform goldChest;
	public Transform gift;
	public List <Transform> poster;
	public List <Transform> triggerList;
	public List <Transform> trapList;
	public List <Transform> targetList;
	public List <Vector3> freeTiles;
	public List <Dancer> dancers;
	public List <Civilian> civillians;
	public List <Transform> lootInScene;

	public int wanted = 0;
	public GameObject lastPurchaseTrigger;
	public List <int> lastCivilianStyles;

	public Vector3 newModulePosition;
	int lastModuleNumber = 0;
	/// <summary>
	/// Holds the theme number of the last module built. NewLevel checks it for 1 (the heroine
	/// achievement) and 98 (a duel won), and a duel uses it as the module index when it is below 4.
	/// </summary>
	public int lastModuleTheme = 999;
	public Transform lastModule;
	public Vector3 firstTilePosition;
	public List <Transform> lastTile;
	public Vector3 exitArea;
	public Transform currentInterior;
	public int lastWantedLevel;

	Character character;
	bool canBeOnDuel = true;
	public int songNumber;
	public bool tutorial = false;
	public bool wasTutorial;
	int nextEagleFlight = 1;
	int checkpointTheme;
	public int newModuleTheme;
	public int tutorialLevel = 0;
	Transform newModulePrefab;
	int lastKarmaModule;
	int lastDuelModule;
	/// <summary>
	/// Static, so the last picks keep their value across Level instances and cannot repeat on the
	/// very next pick.
	/// </summary>
	static int lastCheckpointModule = 0;
	static int lastCityModule = 0;
	static int lastMineModule = 0;
	static int lastDesertModule = 0;
	static int lastRanchModule = 0;
	/// <summary>
	/// Each list is a no-repeat bag: indices are added as they are picked and the list empties once
	/// it holds as many entries as the module array.
	/// </summary>
	public List <int> pastCityModules;
	public List <int> pastMineModules;
	public List <int> pastDesertModules;
	public List <int> pastRanchModules;
	public List <int> pastLevelThemes;

	bool hadTrouble;
	public bool newBank;
	public bool newCity;
	public bool newMine;
	public bool newDesert;
	public bool newRanch;
	public bool duel;
	public static int defaultDistance = 13;
	/// <summary>
	/// Set when a station is built. The next NewLevel reads it to forbid a duel and then clears it.
	/// </summary>
	bool station;
	bool bankStart;
	bool bankPassed;

	/// <summary>
	/// Grows each frame during a fade and is passed to Lerp as the blend factor; it is reset to 0
	/// when a fade ends or is cut off.
	/// </summary>
	float backgroundChangeDelay = 0f;
	float lightChangeDelay = 0f;
	Coroutine backgroundFade, lightFade;

	void Awake () {
		manager = this;
		// Reset before SetCheckpoint so the first computation starts from -1: with checkpointLevel
		// below 10, nextCheckpoint becomes 5 and lastCheckpoint 0.
		levelCount = -1;

		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts in the tutorial
		// until NewLevel stores 1.
		if (PlayerPrefs.GetInt ("tutorial") == 0) {
			tutorial = true;
		}
		SetCheckpoint();
	}

	void SortSong () {
		songNumber = Random.Range (0, 2);
	}

	void Start () {
		character = Character.controller;
		objectPool = ObjectPool.manager;

		if (tutorial) {
			wasTutorial = true;
			NewTutorial ();
		}
		else {
			NewLevel ();
		}
	}

	/// <summary>
	/// Runs from Awake and again from NewLevel when levelCount equals nextCheckpoint. On arrival it
	/// saves checkpointLevel + 1 scaled by the multiplier, stores a checkpoint module index
	/// different from the last one, and then reloads both values. Example: checkpointLevel 3 at
	/// levelCount 5 saves 4, reloads 4, and sets nextCheckpoint to 11 and lastCheckpoint to 6.
	/// </summary>
	void SetCheckpoint () {
		if (levelCount > 0) {
			Audio.manager.Play ("suspenseSimple02");
			MainUI.manager.windowStation.SetActive (true);
		}
		if (levelCount == nextCheckpoint) {
			PlayerPrefs.SetInt (CharDetails.checkpointLevel, (checkpointLevel + 1) * CharDetails.checkpointSaveMultiplier);
			int newCheckpointModule = Random.Range (0, checkpointModules.Length);
			// Rerolls until the index differs from the static lastCheckpointModule, which NewLevel
			// updates when it builds a station.
			while (newCheckpointModule == lastCheckpointModule) {
				newCheckpointModule = Random.Range (0, checkpointModules.Length);
			}
			PlayerPrefs.SetInt ("CptTh", newCheckpointModule);
			Stats.manager.checkpointsReached++;
			Debug.Log ("Arrived on a new checkpoint!");
		}

		// Integer division recovers the checkpoint count from the stored product.
		checkpointLevel = PlayerPrefs.GetInt (CharDetails.checkpointLevel) / CharDetails.checkpointSaveMultiplier;
		checkpointTheme = PlayerPrefs.GetInt ("CptTh");

		// The gap between checkpoints widens with progress: 6 levels below 10 checkpoints, 8 from
		// 10 to 15, and 11 above that.
		if (checkpointLevel < 10) {
			nextCheckpoint = levelCount + 6;
		}
		else if (checkpointLevel >= 10 && checkpointLevel <= 15) {
			nextCheckpoint = levelCount + 8;
		}
		else {
			nextCheckpoint = levelCount + 11;
		}
		lastCheckpoint = levelCount + 1;
		Debug.Log ("<color=#FF00B8FF>Next checkpoint on level: " + nextCheckpoint + "</color>");
	}

	/// <summary>
	/// Overwrites slots 0, 1 and 3 of backgroundColor, so station, duel-index-0, city and desert
	/// scenes fade to the night colour on their next ChangeScenarioColor; isNight also turns the UI
	/// white there.
	/// </summary>
	void MakeNight () {
		isNight = true;
		backgroundColor [0] = nightColor;
		backgroundColor [1] = nightColor;
		backgroundColor [3] = nightColor;
		mainLight.color = nightLightColor;
		Audio.manager.Play ("coyoteNight");
		Audio.manager.Play ("frogs");
	}

	/// <summary>
	/// Builds tutorialModules[tutorialLevel] and increments the step counter. Steps after the first
	/// play the connector animation. Once the third step is built, levelCount becomes 0 and
	/// tutorial is cleared, so later builds go through NewLevel; with tutorialLevel at 3 or more,
	/// the call does nothing.
	/// </summary>
	public void NewTutorial () {
		int shotsToComplete = Character.controller.shots;
		int stepsToComplete = Character.controller.steps;
		if (tutorialLevel > 0) {
			// Reports the step just completed; for example, tutorialLevel 1 sends
			// "tutorial_step01" with the character's step and shot counts.
			string tutorialMessage = "tutorial_step0" + tutorialLevel;
			Analytics.CustomEvent (tutorialMessage, new Dictionary<string, object> () {
				{"steps", stepsToComplete},
				{"shots", shotsToComplete}
			});
			Debug.Log ("Coletando progresso de tutorial: " + tutorialMessage);
		}
		if (tutorialLevel < 3) {
			targetList.Clear ();
			freeTiles.Clear ();
			lootInScene.Clear ();
			trapList.Clear ();
			lastTile.Clear ();
			ClearKarma ();
			if (lastModule != null) {
				// The previous module is removed three seconds later through DestroyModule, not at
				// once.
				StartCoroutine (DestroyModule (lastModule.gameObject, 3f));
			}
			Transform displayModule = tutorialModules[tutorialLevel];
			Transform newModule = Instantiate (displayModule, newModulePosition, Quaternion.identity);
			newModule.name = displayModule.name;
			firstTilePosition = newModule.position;
			lastModule = newModule;
			Debug.Log ("<color=#FF00B8FF><b>NEW TUTORIAL: " + newModule.name + "</b></color>");
			// Tutorial builds never assign newModuleTheme, so this carries over whatever value it
			// already held.
			lastModuleTheme = newModuleTheme;     
			// Child 0 of a module is its gate, and the gate's child 0 holds the title TextMesh;
			// OpenGates later toggles the gate's children 1 and 2.
			levelGate = newModule.GetChild (0);
			levelGate.GetChild (0).GetComponent <TextMesh> ().text = "TUTORIAL";
			tutorialLevel ++;

			if (tutorialLevel > 1) {
				ConnectModules ();
			}
			if (tutorialLevel == 3) {
				levelCount = 0;
				tutorial = false;
			}
		}
	}

	/// <summary>
	/// Resets the per-level collections, then puts the player's transform back into targetList so
	/// the player is always a target at the start of a level.
	/// </summary>
	void ClearLists () {
		SortSong ();
		Character.controller.isInside = false;
		if (duel) {
			duel = false;
			troubleTime = false;
		}
		wanted = 0;
		enemyCount = 0;
		demoCharactersList.Clear ();
		targetList.Clear ();
		poster.Clear ();
		triggerList.Clear ();
		trapList.Clear ();
		doorTiles.Clear ();
		freeTiles.Clear ();
		dancers.Clear ();
		civillians.Clear ();
		lootInScene.Clear ();
		lastTile.Clear ();
		targetList.Add (character.transform);
	}

	public void NewLevel () {
		// Post-tutorial analytics for the first six levels after a tutorial run. At levelCount 0
		// the event is named after the tutorial step, for example "tutorial_step03".
		if (wasTutorial && levelCount < 6) {
			PlayerPrefs.SetInt ("tutorial", 1);
			string tutorialMessage = "tutorial_post0" + levelCount;
			if (levelCount == 0) {
				tutorialMessage = "tutorial_step0" + tutorialLevel;
			}
			int shotsToComplete = Character.controller.shots;
			int stepsToComplete = Character.controller.steps;

			Analytics.CustomEvent (tutorialMessage, new Dictionary<string, object> () {
				{"steps", stepsToComplete},
				{"shots", shotsToComplete}
			});
			Debug.Log ("Coletando progresso pós-tutorial: " + tutorialMessage);
		}
		newBank = false;
		Audio.manager.Stop ("saloonTheme");
		Audio.manager.Stop ("duelTheme");
		// A level built right after a station cannot be a duel.
		if (station) {
			canBeOnDuel = false;
			station = false;
		}
		else {
			canBeOnDuel = true;
		}

		ClearLists ();

		if (levelCount == 10) {
			Achievements.Unlock ("ACHIEVEMENT_ID_PEACEMAKER", null, 100f);
			if (Stats.manager.snakeBites > 0) {
				Achievements.Unlock ("ACHIEVEMENT_ID_DONATOR", null, 100f);
			}
		}
		else if (levelCount == 20) {
			Achievements.Unlock ("ACHIEVEMENT_ID_VETERAN", null, 100f);
		}

		if (lastModule != null) {
			StartCoroutine (DestroyModule (lastModule.gameObject, 3f));
		}

		if (lastModuleTheme == 1) {
			if (character.chosenChar == 2 || character.chosenChar == 20) {
				Achievements.Unlock ("ACHIEVEMENT_ID_HEROINE", "Help your friends!", 100f);
			}
		}

		// Keeps one of three competing flags based on r in 0..4: 0–1 keeps city, 2–3 keeps desert,
		// 4 keeps ranch. Example: r = 3 clears city and ranch, so desert (theme 3) is chosen
		// unless newMine is also set.
		if (newCity && newDesert && newRanch) {
			int r = Random.Range (0, 5);
			if (r <= 1) {
				newDesert = false;
				newRanch = false;
			}
			else if (r == 2 || r == 3) {
				newCity = false;
				newRanch = false;
			}
			else if (r == 4) {
				newDesert = false;
				newCity = false;
			}
		}

		else if (newCity && newDesert) {
			int u = Random.Range (0, 2);
			if (u == 0) {
				newDesert = false;
			} else {
				newCity = false;
			}
		}

		else if (newMine && newDesert) {
			int u = Random.Range (0, 2);
			if (u == 0) {
				newMine = false;
			}
			else {
				newDesert = false;
			}
		}

		// Flags map to theme numbers: 1 city, 2 mine, 3 desert, 5 ranch. With no flag set,
		// Random.Range(1, 4) picks 1, 2 or 3, so a ranch comes only from its flag.
		if (newBank) {
			newModuleTheme = 97;
		}
		else if (newCity) {
			newModuleTheme = 1;
		}
		else if (newMine) {
			newModuleTheme = 2;
		}
		else if (newDesert) {
			newModuleTheme = 3;
		}
		else if (newRanch) {
			newModuleTheme = 5;
		}
		else {
			newModuleTheme = 0;
		}

		if (newModuleTheme == 0) {
			newModuleTheme = Random.Range (1, 4);
		}


		// Only the build before the first level can become the bank, and only once, since
		// bankPassed is set when the bank is titled.
		if (levelCount < 0 && !bankPassed) {
			if (Game.manager.isGiftAvailable() || PlayerPrefs.GetInt ("hfg") == 0) {
				if (!newBank) {
					newModuleTheme = 97;
					bankStart = true;
					Debug.Log ("<color=white>Starting in the bank</color>");
					newBank = true;
				}
			}
		}

		// Forces the station when the first build is not the bank, or when levelCount reaches
		// nextCheckpoint. Example: the bank keeps levelCount at -1, so the following call fails
		// the bank check and builds the station.
		if ((!newBank && levelCount < 0) || levelCount == nextCheckpoint) {
			newModuleTheme = 100;
			station = true;
			canBeOnDuel = false;
			if (levelCount == nextCheckpoint) {
				SetCheckpoint ();
			}
		}

		// Five or more karma on a non-station level starts trouble without changing the module
		// theme.
		if (!station && karma >= 5) {
			MainUI.manager.ShowCopsBanner ();
			troubleTime = true;
			hadTrouble = true;
			Achievements.Unlock ("ACHIEVEMENT_ID_CUNNING", null, 100f);
		}

		// From level 3 on, a duel has a 1 in 3 chance (Random.Range(0, 3) == 0). It is blocked
		// after a station, at five or more karma, and once hadTrouble is set; nothing in this
		// class clears hadTrouble.
		if (canBeOnDuel && !hadTrouble && levelCount > 2 && karma < 5) {
			int r = Random.Range (0,3) ;
			if (r == 0) {
				troubleTime = true;
				duel = true;
				newModuleTheme = 98;
				troubleText.text = LanguageDictionary.GetTranslation ("DUEL") + "!";
				MainUI.manager.ShowDuelBanner ();
				Debug.Log ("<color=#FF00B8FF>Duel ahead!</color>");
				hadTrouble = true;
			}
		}

		// colorTheme indexes backgroundColor and lightIntensity. The bank maps to 4, the station to
		// 0, and a duel to its duel module index.
		int colorTheme = newModuleTheme;

		switch (newModuleTheme) {
		case 0:
			groundMaterial = sandGrounds;
			break;

		case 1:
			groundMaterial = sandGrounds;
			// Rerolls until the index is neither in the current bag nor the last pick. Example
			// with three modules: 2, 0 and 1 fill the bag, it empties, and the next pick cannot be
			// 1.
			int randCityModule = Random.Range (0, cityModules.Length);
			if (pastCityModules.Count == cityModules.Length) {
				pastCityModules.Clear ();
			}
			while (pastCityModules.Contains (randCityModule) || randCityModule == lastCityModule) {
				randCityModule = Random.Range (0, cityModules.Length);
			}
			pastCityModules.Add (randCityModule);
			lastCityModule = randCityModule;
			newModulePrefab = cityModules[randCityModule];
			isDark = false;
			break;

		case 2:
			groundMaterial = earthGrounds;
			int randMineModule = Random.Range (0, mineModules.Length);
			if (pastMineModules.Count == mineModules.Length) {
				pastMineModules.Clear ();
			}
			while (pastMineModules.Contains (randMineModule) || randMineModule == lastMineModule) {
				randMineModule = Random.Range (0, mineModules.Length);
			}
			pastMineModules.Add (randMineModule);
			lastMineModule = randMineModule;
			newModulePrefab = mineModules[randMineModule];
			isDark = true;
			break;

		case 3:
			groundMaterial = sandGrounds;
			int randDesertModule = Random.Range (0, desertModules.Length);
			if (pastDesertModules.Count == desertModules.Length) {
				pastDesertModules.Clear ();
			}
			while (pastDesertModules.Contains (randDesertModule) || randDesertModule == lastDesertModule) {
				randDesertModule = Random.Range (0, desertModules.Length);
			}
			pastDesertModules.Add (randDesertModule);
			lastDesertModule = randDesertModule;
			newModulePrefab = desertModules[randDesertModule];
			isDark = false;
			break;

		case 5:
			groundMaterial = grassGrounds;
			int randRanchModule = Random.Range (0, ranchModules.Length);
			if (pastRanchModules.Count == ranchModules.Length) {
				pastRanchModules.Clear ();
			}
			while (pastRanchModules.Contains (randRanchModule) || randRanchModule == lastRanchModule) {
				randRanchModule = Random.Range (0, ranchModules.Length);
			}
			pastRanchModules.Add (randRanchModule);
			lastRanchModule = randRanchModule;
			newModulePrefab = ranchModules[randRanchModule];
			isDark = false;
			break;

		case 97:
			groundMaterial = sandGrounds;
			// Bank modules are drawn with no history, so the same one can repeat.
			newModulePrefab = bankModules [Random.Range (0, bankModules.Length)];
			colorTheme = 4;
			isDark = true;
			break;

		case 98:
			int duelModule = 0;
			// A duel follows the previous theme: after a mine (2) it uses duelModules[2] and
			// lights it dark. After the bank (97) or a station (100) it uses index 0.
			if (lastModuleTheme < 4) {
				duelModule = lastModuleTheme;
			}
			else {
				duelModule = 0;
			}
			newModulePrefab = duelModules[duelModule];
			colorTheme = duelModule;
			if (newModulePrefab == duelModules[2]) {
				isDark = true;
			}
			else {
				isDark = false;
			}
			break;

		case 100:
			groundMaterial = sandGrounds;
			// Records the checkpoint module so SetCheckpoint's next roll avoids it. A station also
			// restores one life when the character is below its starting count.
			lastCheckpointModule = checkpointTheme;
			if (character.lifeCount < character.initialLifeCount) {
				character.lifeCount++;
				StartCoroutine (character.SetLife (character.lifeCount));
			}
			newModulePrefab = checkpointModules[checkpointTheme];
			colorTheme = 0;
			isDark = false;
			break;
		}
		Transform newModule = Instantiate (newModulePrefab, newModulePosition, Quaternion.identity);
		newModule.name = newModulePrefab.name;
		firstTilePosition = newModule.position;
		lastModule = newModule;

		// Only themes 0 to 3 are recorded. The Explorer check runs only on a build whose theme was
		// not recorded before, and unlocks once three distinct themes are stored.
		if (!pastLevelThemes.Contains(newModuleTheme)) {
			if (newModuleTheme == 0 || newModuleTheme == 1 || newModuleTheme == 2 || newModuleTheme == 3) {
				pastLevelThemes.Add (newModuleTheme);
			}
			if (pastLevelThemes.Count >= 3) {
				Achievements.Unlock ("ACHIEVEMENT_ID_EXPLORER", null, 100f);
			}
		}

		// A new level built straight after a duel module counts that duel as won.
		if (lastModuleTheme == 98) {
			Achievements.Unlock ("ACHIEVEMENT_ID_CHAMPION", null, 100f);
			Stats.manager.wonDuels ++;
			Events.Increment(Events.wonDuels, 1);
		}

		// The index advances for every connector child, including those without a Renderer, so
		// children 0, 2, 4… get groundMaterial[0] and children 1, 3, 5… get groundMaterial[1].
		int materialIndex = 0;
		for (int v = 0; v < levelConnector.childCount; v++) {
			if (levelConnector.GetChild(v).GetComponent <Renderer>() != null) {
				if (groundMaterial[materialIndex] != null) {
					levelConnector.GetChild(v).GetComponent <Renderer>().material = groundMaterial[materialIndex];
				}
			}
			materialIndex++;
			if (materialIndex > 1) {
				materialIndex = 0;
			}
		}

		// Updated only after the heroine and duel checks above, which need the previous theme.
		lastModuleTheme = newModuleTheme;

		if (!tutorial) {
			ChangeScenarioColor (colorTheme);
		}

		// Uses levelCount before the increment below, so levelCount 4 shows "Level 5" and then
		// becomes 5. The first build and stations show the checkpoint number instead.
		levelTitle = LanguageDictionary.GetTranslation ("Level") + " " + (levelCount + 1);
		if (levelCount == -1 || station) {
			levelTitle = LanguageDictionary.GetTranslation ("Station") + " " + checkpointLevel;
		}
		if (newModuleTheme == 97) {
			levelTitle = LanguageDictionary.GetTranslation ("Bank");
			bankPassed = true;
		}
		levelGate = newModule.GetChild (0);
		levelGate.GetChild (0).GetComponent <TextMesh> ().text = levelTitle;
		if (levelCount == 30 && character.lifeCount > 1) {
			Achievements.Unlock ("ACHIEVEMENT_ID_BERSERK", null, 100f);
		}
		else if (levelCount == 50 && character.lifeCount > 1) {
			Achievements.Unlock ("ACHIEVEMENT_ID_GHOST", null, 100f);
		}

		// The bank is not counted as a level, so after the bank levelCount is still -1.
		if (newModuleTheme != 97) {
			levelCount++;
		}

		// No connector on the first counted build (levelCount 0); it plays from level 1 on.
		if (levelCount > 0) {
			ConnectModules ();
		}
			
		Debug.Log ("<color=white><b>LEVEL: " + levelCount + " (" + newModule.name + ")</b></color>");
	}

	/// <summary>
	/// Moves the connector to the player's current tile and plays its animation there.
	/// </summary>
	void ConnectModules () {
		levelConnector.position = character.currentPlayerTile;
		levelConnector.GetComponent <Animation>().Play ();
	}

	public void ChangeScenarioColor (int themeColor = 0, bool changeFast = false) {
		// A fade still running from an earlier call is stopped first, so it cannot pull toward
		// its old colour or intensity against the new one.
		if (backgroundFade != null) {
			StopCoroutine (backgroundFade);
			backgroundChangeDelay = 0f;
		}
		// While the player is inside, only the background fade runs, and its target is black; the
		// light is left as it is.
		if (!Character.controller.isInside) {
			if (lightFade != null) {
				StopCoroutine (lightFade);
				lightChangeDelay = 0f;
			}
			backgroundFade = StartCoroutine (ChangeBackgroundColor(themeColor, changeFast));
			lightFade = StartCoroutine (ChangeLightIntensity(themeColor));
		}
		else  {
			backgroundFade = StartCoroutine (ChangeBackgroundColor (themeColor, changeFast));
		}

		// Dark or night scenes switch the HUD to white and block the eagle; other scenes use
		// CharDetails.darkUI and allow it.
		if (isDark || isNight) {
			// The last child of boxKarma is a Text and the others are Images, so the loop stops
			// one short of the last child and that child is coloured separately.
			for (int i=0; i<boxKarma.childCount-1; i++) {
				boxKarma.GetChild (i).GetComponent <Image>().color = Color.white;
			}
			boxKarma.GetChild (boxKarma.childCount-1).GetComponent <Text> ().color = Color.white;
			settingsSprite.color = Color.white;
			countrysideText.color = Color.white;
			rewardText.color = Color.white;
			moneyCounter.color = Color.white;
			pauseSprite.color = Color.white;
			tapText.color = Color.white;
			tapSprite.color = Color.white;
			countdown.color = Color.white;
			troubleText.color = Color.white;
			Weapons.manager.chosenUpgradeImage.color = Color.white;
			bgUI.color = bgUIcolors[1];
			isEagleAvailable = false;
		}
		else {
			Color	uiDarkColor = CharDetails.darkUI;
			for (int i=0; i<boxKarma.childCount-1; i++) {
				boxKarma.GetChild (i).GetComponent <Image>().color = uiDarkColor;
			}
			boxKarma.GetChild (boxKarma.childCount-1).GetComponent <Text> ().color = uiDarkColor;
			settingsSprite.color = uiDarkColor;
			countrysideText.color = uiDarkColor;
			rewardText.color = uiDarkColor;
			moneyCounter.color = uiDarkColor;
			pauseSprite.color = uiDarkColor;
			tapText.color = uiDarkColor;
			tapSprite.color = uiDarkColor;
			countdown.color = uiDarkColor;
			troubleText.color = uiDarkColor;
			Weapons.manager.chosenUpgradeImage.color = uiDarkColor;
			bgUI.color = bgUIcolors[0];

			isEagleAvailable = true;
		}

	}

	/// <summary>
	/// Snaps to the target colour before the first counted level. Otherwise the blend factor grows
	/// by 0.1 per second, so Lerp returns the exact target, ending the loop, within about ten
	/// seconds.
	/// </summary>
	IEnumerator ChangeBackgroundColor (int themeColor = 0, bool changeFast = false) {
		if (levelCount < 0) {
			changeFast = true;
		}
		Color newColor = backgroundColor[themeColor];
		if (Character.controller.isInside) {
			newColor = Color.black;
		}

		if (changeFast) {
			mainCamera.backgroundColor = newColor;
		}
		else {
			while (mainCamera.backgroundColor != newColor) {
				backgroundChangeDelay += .1f * Time.deltaTime;
				mainCamera.backgroundColor =  Color.Lerp (mainCamera.backgroundColor, newColor, backgroundChangeDelay);
				yield return 0;
			}
		}
		backgroundChangeDelay = 0f;
	}

	/// <summary>
	/// Snaps when levelCount is 0 or less. Otherwise the factor grows by 0.5 per second, so the
	/// intensity reaches its target within about two seconds.
	/// </summary>
	IEnumerator ChangeLightIntensity (int themeColor = 0) {
		if (levelCount <= 0) {
			mainLight.intensity = lightIntensity[themeColor];
		}
		else {
			while (mainLight.intensity != lightIntensity[themeColor]) {
				lightChangeDelay += .5f * Time.deltaTime;
				mainLight.intensity =  Mathf.Lerp (mainLight.intensity, lightIntensity[themeColor], lightChangeDelay);
				yield return 0;
			}
		}
		lightChangeDelay = 0f;
	}

	public void OpenGatesEvent () {
		StartCoroutine (OpenGates());
	}

	public IEnumerator OpenGates () {
		GameEvents.ClearLevel();
		// The eagle flies on levels 1, 4, 7 and so on. A flight due on a dark or night level is
		// skipped, and the next one is still due three levels later.
		if (levelCount == nextEagleFlight) {
			if (isEagleAvailable) {
				StartCoroutine (Eagle.controller.Fly ());
			}
			nextEagleFlight += 3;
		}
		// After half a second, gate child 2 is hidden and child 1 is shown.
		yield return new WaitForSeconds (0.5f);
		if (levelGate != null) {
			if (levelGate.GetChild (2) != null) {
				levelGate.GetChild (2).gameObject.SetActive (false);
			}
			if (levelGate.GetChild (1) != null) {
				levelGate.GetChild (1).gameObject.SetActive (true);
			}
		}

		// The exit tiles become free tiles, so isTileFree now accepts them for the player; the NPC
		// check still rejects them.
		for (int i = 0; i < lastTile.Count; i++) {
			freeTiles.Add (lastTile [i].position);
		}
	}

	/// <summary>
	/// Waits one second per whole unit of time, rounding up: 3 gives three waits, and 2.5 also
	/// gives three.
	/// </summary>
	IEnumerator DestroyModule (GameObject module, float time =0f) {
		for (float destroyTimer = 0f; destroyTimer < time; destroyTimer ++) {
			yield return new WaitForSeconds (1f);
		}
		Destroy (module);
	}		

	/// <summary>
	/// Below 5 karma, the first karma icons are shown; for example, karma 3 activates children 0 to
	/// 2. At 5 or more, every child except the last is hidden and child 5 is shown, matching the
	/// five-karma cops check in NewLevel.
	/// </summary>
	public void ChangeKarma (int value = 1) {
		karma += value;
		boxKarma.GetComponent <Animation> ().Play ();
		if (karma < 5) {
			for (int i=0; i<karma; i++) {
				boxKarma.GetChild (i).gameObject.SetActive (true);
			}
		}
		else {
			for (int i=0; i<boxKarma.childCount-1; i++) {
				boxKarma.GetChild (i).gameObject.SetActive (false);
			}
			boxKarma.GetChild (5).gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Hides every boxKarma child, including the last, and ends trouble.
	/// </summary>
	public void ClearKarma () {
		karma = 0;
		troubleTime = false;
		for (int i=0; i<boxKarma.childCount; i++) {
			boxKarma.GetChild (i).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Does nothing when blood is disabled. Type 0 requests pooled drops; any other type plays the
	/// splash particles at the tile and requests a pooled pool. The pooled blood can be parented so
	/// it moves with an object.
	/// </summary>
	public void DropBlood (Vector3 tile, int bloodType = 0, Transform parent = null) {
		if (Game.manager.isBloodEnable) {
			Transform newBlood;
			if (bloodType == 0) {
				newBlood = objectPool.bloodDrops;
			}
			else {
				bloodSplash.position = tile;
				bloodSplash.GetChild (0).GetComponent <ParticleSystem> ().Play ();
				newBlood = objectPool.bloodPool;
			}
			Transform blood = objectPool.request (newBlood, tile, Vector3.zero);
			if (parent != null) {
				blood.parent = parent;
			}
			StartCoroutine (SpillBlood (tile));
		}
	}

	public IEnumerator SpillBlood (Vector3 tile) {
		bloodSpillPrefab.gameObject.SetActive (true);
		bloodSpillPrefab.localPosition = tile;
		// The delay grows by 4 per second up to 0.5, so the spill stays visible for about 0.125 s.
		// There is a single spill object, so a newer call moves it and an older coroutine may hide
		// it.
		for (float delay = 0f; delay < 0.5f; delay += 4f * Time.deltaTime) {
			yield return 0;
		}
		bloodSpillPrefab.gameObject.SetActive (false);
	}

	/// <summary>
	/// A lootType of 0 is replaced by a random index, 0 or 1, into objectPool.loot. On a free tile,
	/// loot drops with probability 1 in chance: the default 2 gives 50%, and 1 always drops.
	/// </summary>
	public void DropLoot (Vector3 lootTile, int lootType = 0, int chance = 2, Transform lootParent = null) {
		bool isTileFree = true;
		if (lootType == 0) {
			lootType = Random.Range (0, 2);
		}
		for (int i = 0; i<lootInScene.Count; i++) {
			// Unity's Vector3 == compares with a small tolerance, so nearly equal positions count
			// as the same tile.
			if (lootInScene [i].position == lootTile)
				isTileFree = false;
		}
		if (isTileFree) {
			int chanceOfLoot = Random.Range (0, chance);
			if (chanceOfLoot == 0) {
				Transform loot = objectPool.request (objectPool.loot[lootType], lootTile, Vector3.zero);
				loot.name = objectPool.loot[lootType].name;
				loot.position = lootTile;
				if (lootParent != null) {
					loot.parent = lootParent;
				}
				lootInScene.Add (loot);
			}
		}
	}

	/// <summary>
	/// For the player, a tile is usable only when it is in freeTiles. For NPCs it must also not be
	/// the player's tile, the module's first tile, exitArea or any exit tile. List.Contains uses
	/// Vector3.Equals, which compares exactly.
	/// </summary>
	public bool isTileFree (Vector3 tilePosition, bool isNPC = false) {
		bool isExitTile = false;
		if (tilePosition == exitArea) {
			isExitTile = true;
		}
		for (int i = 0; i<lastTile.Count; i++) {
			if (lastTile [i].position == tilePosition)
				isExitTile = true;
			
		}
		if (!isNPC) {
			if (freeTiles.Contains (tilePosition)) {
				return true;
			}
			else {
				return false;
			}
		}
		else {
			if (freeTiles.Contains (tilePosition) && tilePosition != character.currentPlayerTile && tilePosition != firstTilePosition && !isExitTile) {
				return true;
			}
			else {
				return false;
			}
		}
	}

}
