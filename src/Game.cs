using System;
using UnityEngine;

/// <summary>
/// The round's state: menu, pause, second chance and game over, plus the gold-chest and in-game
/// purchase windows. The game waits paused in the menu until MainUI.StartGame resumes it.
/// </summary>
public class Game : MonoBehaviour {

	public static Game manager;

	public bool hasStarted = false;
	public bool isPaused = true;
	public bool isOver = false;
	public bool isShowingSecondChance = false;
	public bool isOnSecondChance = false;
	public bool gaveUp = false;
	public bool godMode = false;

	[Header("Windows")]
	public GameObject bgMenus;
	public GameObject windowSecondChance;
	public GameObject windowChest;

	[Header("Gold chest")]
	public int chestGold = 100;

	bool hadSecondChance = false;
	bool showingPoster = false;

	/// <summary>
	/// Read live, so a change in the settings applies to the next drop. 0, the default, is on.
	/// </summary>
	public bool isBloodEnable {
		get { return PlayerPrefs.GetInt("Blood") == 0; }
	}

	/// <summary>
	/// The chest can be opened once a day; ChestReward stores the day it was opened.
	/// </summary>
	public bool didOpenChest {
		get { return PlayerPrefs.GetString("chestDay") == Today(); }
	}

	void Awake () {
		manager = this;
		isPaused = true;
	}

	string Today () {
		return DateTime.Now.ToString("yyyyMMdd");
	}

	/// <summary>
	/// Same rule as Gift's timer: "lts" holds the last gift time, "gl" the gift level. Levels 1 and
	/// 2 wait 6 and 30 minutes; 3 and 4 wait 1 and 3 hours; 0 and 5 up wait 6 hours.
	/// </summary>
	public bool isGiftAvailable () {
		string lastGift = PlayerPrefs.GetString("lts");
		if (lastGift == "") {
			return true;
		}

		DateTime nextGiftTime = DateTime.FromBinary(Convert.ToInt64(lastGift));
		int giftLevel = PlayerPrefs.GetInt("gl");

		if (giftLevel == 1)
			nextGiftTime = nextGiftTime.AddMinutes(6);
		else if (giftLevel == 2)
			nextGiftTime = nextGiftTime.AddMinutes(30);
		else if (giftLevel == 3)
			nextGiftTime = nextGiftTime.AddHours(1);
		else if (giftLevel == 4)
			nextGiftTime = nextGiftTime.AddHours(3);
		else
			nextGiftTime = nextGiftTime.AddHours(6);

		return DateTime.Now >= nextGiftTime;
	}

	#region Pause
	/// <summary>
	/// true opens the wanted poster (the hero stepped on one); false opens the papers on the page
	/// where the poster is shown while paused.
	/// </summary>
	public void Pause (bool wantedPoster) {
		isPaused = true;
		MainUI.manager.showingPapers = true;
		MainUI.manager.pauseIcon.sprite = MainUI.manager.pauseIcons[1];

		if (wantedPoster) {
			showingPoster = true;
			MainUI.manager.panelWanted.SetActive(true);
			MainUI.manager.ShowWantedPoster();
		} else {
			MainUI.manager.ShowStats();
		}
		Debug.Log("<color=cyan>Game paused</color>");
	}

	/// <summary>
	/// The pause button. It does nothing after game over or while the second chance is offered.
	/// </summary>
	public void PauseResume () {
		if (isOver || isShowingSecondChance) {
			return;
		}

		if (isPaused) {
			if (showingPoster) {
				MainUI.manager.HideWantedPoster();
				showingPoster = false;
			}
			MainUI.manager.HideQuests();
			MainUI.manager.HideStats();
			MainUI.manager.panelQuests.SetActive(false);
			MainUI.manager.panelWanted.SetActive(false);
			MainUI.manager.showingPapers = false;
			MainUI.manager.pauseIcon.sprite = MainUI.manager.pauseIcons[0];
			isPaused = false;
			Debug.Log("<color=cyan>Game resumed</color>");
		} else {
			Pause(false);
		}
	}
	#endregion

	#region Second chance and game over
	/// <summary>
	/// Called a second after the hero dies. The offer comes once a round; a second death ends it.
	/// </summary>
	public void ShowSecondChance () {
		if (hadSecondChance) {
			GameOver();
			return;
		}

		hadSecondChance = true;
		isPaused = true;
		isShowingSecondChance = true;
		windowSecondChance.SetActive(true);
		Debug.Log("<color=red>Second chance?</color>");
	}

	/// <summary>
	/// The revive: the hero gets up with one life and the round goes on.
	/// </summary>
	public void SecondChance () {
		windowSecondChance.SetActive(false);
		isShowingSecondChance = false;
		isOnSecondChance = true;

		Character hero = Character.controller;
		hero.enabled = true;
		hero.lifeCount = 1;
		hero.canMove = true;
		hero.canAttack = true;
		hero.lifeIcon[0].transform.localScale = Vector3.one;
		StartCoroutine(hero.SetLife(1));
		hero.GetUp();

		if (hero.hasAttackButton) {
			MainUI.manager.attackButton.SetActive(true);
		}

		isPaused = false;
		Debug.Log("<color=lime><b>SECOND CHANCE!</b></color>");
	}

	public void GameOver () {
		isOver = true;
		isPaused = true;
		isShowingSecondChance = false;
		windowSecondChance.SetActive(false);

		Stats.manager.SaveStats();
		MainUI.manager.ShowStats();
		Debug.Log("<color=red><b>GAME OVER!</b></color>");
	}
	#endregion

	#region Windows
	/// <summary>
	/// Its video button (btShowVideo with goldChest) gives ChestReward; closing it through
	/// MainUI.DisableObject resumes the round.
	/// </summary>
	public void ShowChestWindow () {
		isPaused = true;
		windowChest.SetActive(true);
		Stats.manager.goldChestTriggered = true;
	}

	public void ChestReward () {
		Stats.manager.ChangeBalance(chestGold);
		Stats.manager.SaveStats();
		Stats.manager.goldChestOpened = true;
		PlayerPrefs.SetString("chestDay", Today());
		Debug.Log("<color=lime>Opened the gold chest: $ " + chestGold + "</color>");

		windowChest.SetActive(false);

		// The chest leaves and its tile becomes walkable, as when there is no chest.
		Transform chest = Level.manager.goldChest;
		if (chest != null) {
			Level.manager.goldChest = null;
			Level.manager.freeTiles.Add(chest.position);
			chest.gameObject.SetActive(false);
		}

		Resume();
	}

	/// <summary>
	/// The window is InGamePurchaser's first child; the round waits while it is open.
	/// </summary>
	public void ShowPurchaseWindow () {
		isPaused = true;
		InGamePurchaser.manager.transform.GetChild(0).gameObject.SetActive(true);
	}

	public void HidePurchaseWindow () {
		InGamePurchaser.manager.transform.GetChild(0).gameObject.SetActive(false);
		Resume();
	}

	/// <summary>
	/// Closing a window only resumes a round that is being played.
	/// </summary>
	void Resume () {
		if (hasStarted && !isOver) {
			isPaused = false;
		}
	}
	#endregion
}
