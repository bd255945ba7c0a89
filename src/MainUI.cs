/*
 * Drives the scene's menus and HUD. Start reads the saved settings from PlayerPrefs and applies
 * them. Outside the tutorial it also queues a one-time sign-in through the Social API and Play
 * Games. Update turns keys and one-finger swipes into moves between the quest and stats papers,
 * and Escape closes open menus. StartGame, Restart and the Show/Hide pairs change shared
 * Game.manager flags and panel visibility, and canStart, currentPaper and the static manager,
 * isAuthenticated and hadChanceToLogin hold state between calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;

public class MainUI : MonoBehaviour {

	public Text leaderboardInfo;

	/// <summary>
	/// Set in Awake to the latest instance; SetControls reaches attackButton through it.
	/// </summary>
	public static MainUI manager;
	bool isShowingSettings = false;
	/// <summary>
	/// Static, so it keeps counting across scene reloads until the application closes.
	/// </summary>
	public static int startCount; //How many times the game has started since opened
	/// <summary>
	/// Loaded from "started_games" in Start; StartGame saves this value plus one, while the field
	/// keeps the loaded value until the next Start.
	/// </summary>
	int startedGames; //How many games have been started, total

	public GameObject recordButton;

	[Header("Panels")]
	public GameObject menuButtons;
	public GameObject characterButton;
	public GameObject panelHUD;
	public GameObject panelMenu;
	public GameObject panelQuests;
	public GameObject panelStats;
	public GameObject panelSettings;
	public GameObject panelWeapons;
	public GameObject panelWeaponInfo;
	public GameObject panelUpgradeInfo;
	public GameObject panelWanted;
	public GameObject windowTutorial01;
	public GameObject windowTutorial02;
	public GameObject windowStation;

	[Header("Other UI components")]
	public GameObject attackButton;
	public GameObject bigRestartButton;
	public GameObject miniRestartButton;
	public Image pauseIcon;
	public Sprite[] pauseIcons = new Sprite[2];
	public Animation panelQuestsAnim;
	public Animation panelStatsAnim;

	public GameObject giftReward;
	public Text giftRewardText;


	[Header("Banners")]
	public Animation duelBanner;
	public Animation copsBanner;

	[Header("Settings")]
	public Transform btBlood;
	public Transform btNotifications;
	public Transform btAudio;
	public Transform btShadows;
	public Transform btControls;
	/// <summary>
	/// Cleared while settings or weapons are open, so StartGame ignores taps made behind those
	/// panels.
	/// </summary>
	bool canStart = true;
	public bool isShowingWeapons = false;
	public bool isShowingWeaponInfo = false;
	/// <summary>
	/// Static, so the automatic sign-in is tried once per run; later scene loads only refresh the
	/// service buttons.
	/// </summary>
	public static bool hadChanceToLogin = false;
	public static bool isAuthenticated;
	public GameObject serviceButtons;
	public GameObject btAuthenticate;

	//Controls
	public Vector2 startPos;
	public Vector2 direction;
	public bool directionChosen;
	public bool showingPapers =false;
	bool showingWantedPoster = false;
	bool showingQuests = false;

	public Transform papers;

	/// <summary>
	/// ShowQuests, HideQuests, ShowStats and HideStats check this to skip repeat calls for the
	/// paper already shown.
	/// </summary>
	int currentPaper; //0 = no papers. 1 = quests. 2 = stats

	//Everyplay
	[Header("Everyplay")]
	public GameObject replayButton;
	public Animation cameraButtonAnimation;
	public GameObject facecamButton;
	public GameObject facecamCheck;

	/// <summary>
	/// Runs before any Start, so other objects can use manager and the translated text from their
	/// own Start.
	/// </summary>
	void Awake () {
		LanguageDictionary.SetLanguage(Application.systemLanguage);
		manager = this;
		panelQuestsAnim = panelQuests.GetComponent<Animation>();
		panelStatsAnim = panelStats.GetComponent<Animation>();
	}

	void OnEnable () {
	}

	void Start () {
		// Resets timeScale so the scene begins at normal speed whatever an earlier scene left.
		Time.timeScale = 1;
		// GetInt returns 0 when the key has never been written, so a first run reads 0.
		startedGames = PlayerPrefs.GetInt("started_games");	// Taking 0 as default
		// Each default call applies its saved setting and also updates that setting's toggle icon.
		defaultAudio();
		defaultQuality();
		defaultBlood();
		defaultNotifications();
		defaultControls();

		// In the tutorial the menu and character buttons are hidden, and ads, recording and
		// sign-in are skipped.
		if (!Level.manager.tutorial) {
			if (!AdManager.isRewardVideoAvailable()) {
				AdManager.LoadRewardVideo();
			}

			if (Everyplay.IsRecording()) {
				cameraButtonAnimation.Play();
			}

			if (!hadChanceToLogin) {
				// Invoke finds the method by its name string, so renaming AutomaticLogin would
				// stop the sign-in without any compile error.
				Invoke("AutomaticLogin", 0.25f);
			} else {
				SwitchServiceButtons();
			}

			if (Everyplay.IsReadyForRecording()) {
				recordButton.SetActive(true);
			} else {
				recordButton.SetActive(false);
			}
		} else {
			menuButtons.SetActive(false);
			characterButton.SetActive(false);
		}
	}

	#region Social
	void AutomaticLogin () {
		AuthenticateServices();
		hadChanceToLogin = true;
	}

	/// <summary>
	/// The callback runs later, so hadChanceToLogin is set before the result is known; either
	/// outcome refreshes the buttons to match isAuthenticated.
	/// </summary>
	public void AuthenticateServices () {
		Social.localUser.Authenticate((bool success) =>
		{
			if (success) {
				Debug.Log("<color=teal>Player authenticated</color>");
				isAuthenticated = true;
				SwitchServiceButtons();
			} else {
				Debug.Log("<color=teal>Failed to authenticate</color>");
				isAuthenticated = false;
				SwitchServiceButtons();
			}
		});
		hadChanceToLogin = true;
	}

	/// <summary>
	/// Logs the id count in every case but asks for profiles only when signed in;
	/// OnLeaderboardUsersLoaded then logs each name.
	/// </summary>
	void LoadLeaderboardUsers (string[] userIDs) {
		Debug.Log("There was " + userIDs.Length + " user ids");
		if (isAuthenticated) {
			Social.LoadUsers(userIDs, OnLeaderboardUsersLoaded);
		}
	}

	void OnLeaderboardUsersLoaded (IUserProfile[] profiles) {
		Debug.Log("There was " + profiles.Length + " profiles loaded");
		foreach (IUserProfile profile in profiles) {
			Debug.Log("PROFILE NAME = " + profile.userName);
		}
	}

	/// <summary>
	/// Shows exactly one of the sign-in button and the service buttons.
	/// </summary>
	void SwitchServiceButtons () {
		if (isAuthenticated) {
			btAuthenticate.SetActive(false);
			serviceButtons.SetActive(true);
		} else {
			btAuthenticate.SetActive(true);
			serviceButtons.SetActive(false);
		}
	}

	void ProcessLoadedAchievements (IAchievement[] achievements) {
		if (achievements.Length == 0) {
			Debug.Log("Error: no achievements found");
		} else {
			Debug.Log("Got " + achievements.Length + " achievements");
		}
	}

	public void RestorePurchases () {
		IAPmanager.instance.RestorePurchases();
	}

	/// <summary>
	/// Reads the sign-in state from PlayGamesPlatform instead of the cached flag; when signed out
	/// it starts sign-in rather than the UI, so the player has to tap again.
	/// </summary>
	public void ShowAchievements () {
		if (PlayGamesPlatform.Instance.IsAuthenticated()) {
			isAuthenticated = true;
		} else {
			isAuthenticated = false;
		}

		if (isAuthenticated) {
			Social.ShowAchievementsUI();
		} else {
			AuthenticateServices();
		}
	}

	public void ShowLeaderboards () {
		if (PlayGamesPlatform.Instance.IsAuthenticated()) {
			isAuthenticated = true;
		} else {
			isAuthenticated = false;
		}
		if (isAuthenticated) {
			Social.ShowLeaderboardUI();
		} else {
			AuthenticateServices();
		}
	}

	/// <summary>
	/// The quest UI callback passes the player's request on: acceptance goes to AcceptQuest and
	/// milestone claims to ClaimMilestone.
	/// </summary>
	public void ShowAllQuests () {
		PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI(
			(QuestUiResult result, IQuest quest, IQuestMilestone milestone) => {
				if (result == QuestUiResult.UserRequestsQuestAcceptance) {
					AcceptQuest(quest);
				}
				if (result == QuestUiResult.UserRequestsMilestoneClaiming) {
					Debug.Log("About to claim a milestone (gold reward)");
					ClaimMilestone(milestone);
				}
		});
	}

	void AcceptQuest (IQuest toAccept) {
		PlayGamesPlatform.Instance.Quests.Accept(toAccept,
			(QuestAcceptStatus status, IQuest quest) => {
				if (status == QuestAcceptStatus.Success) {
				}
		});
	}

	/// <summary>
	/// On success the milestone's reward bytes are decoded as UTF-8 JSON and the "gold" field is
	/// parsed. For {"gold":50}, 50 is added to the balance, which is then saved. int.Parse throws
	/// if the field's text is not an integer.
	/// </summary>
	private void ClaimMilestone(IQuestMilestone toClaim) {
		Debug.Log("Claiming milestone (gold reward)...");
		PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim,
			(QuestClaimMilestoneStatus status, IQuest quest, IQuestMilestone milestone) => {
				if (status == QuestClaimMilestoneStatus.Success) {
					// Reads the reward from the quest returned in the callback (quest.Milestone),
					// not from the milestone parameter.
					string completionData = System.Text.Encoding.UTF8.GetString(quest.Milestone.CompletionRewardData);
					JSONObject completionDataJSON = new JSONObject(completionData);
					int goldReward = int.Parse(completionDataJSON.GetField("gold").ToString());
					Stats.manager.ChangeBalance(goldReward);
					Stats.manager.SaveStats();
				}
		});
	}
	#endregion

	#region Control
	void Update () {
		// The paper controls work while papers are shown, or after game over unless the
		// second-chance offer is on screen.
		if (showingPapers ||  (Game.manager.isOver && !Game.manager.isShowingSecondChance)) {
			// Escape restarts only once the game is over, even when papers are open.
			if (Input.GetKeyDown(KeyCode.Escape) && Game.manager.isOver) {
				Restart();
			}

			if (Input.GetKeyDown(KeyCode.A)) {
				ShowQuests();
			} else if (Input.GetKeyDown(KeyCode.D)) {
				ShowStats();
			}

			if (Input.touchCount == 1) {
				Touch finger = Input.GetTouch(0);

				// Only begin swipe if user touches in the bottom
				if (Input.GetTouch(0).position.y > (Screen.height / 6)) {
					switch (finger.phase) {
					case TouchPhase.Began:
						startPos = finger.position;
						directionChosen = false;
						break;

					case TouchPhase.Moved:
						direction = finger.position - startPos;
						break;

					case TouchPhase.Ended:
						directionChosen = true;
						break;
					}
				}

				// A swipe to the left (negative x) shows stats and one to the right shows quests.
				// No horizontal movement does nothing.
				if (directionChosen) {
					//Lateral swipes
					if (direction.x < 0) {
						ShowStats();
					} else if (direction.x > 0) {
						ShowQuests();
					}
				}
			}

		}

		// Escape closes the topmost menu layer in this order: settings, weapon or upgrade info,
		// weapons; only with none open does it quit.
		if (!Game.manager.hasStarted) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (isShowingSettings) {
					HideSettings();
				} else if (isShowingWeaponInfo) {
					// Both info panels share the isShowingWeaponInfo flag, so both are hidden
					// because the flag cannot tell which is open.
					HideWeaponInfo();
					HideUpgradeInfo();
				} else if (isShowingWeapons) {
					HideWeapons();
				} else {
					QuitApplication();
				}
			}
		}
	}

	void QuitApplication () {
		Debug.Log("Closing application...", gameObject);
		Application.Quit();
	}
	#endregion

	#region Menu
	/// <summary>
	/// Does nothing while settings or weapons are open. Life is set by a coroutine, and unpausing
	/// is delayed 0.1 s through Invoke by name.
	/// </summary>
	public void StartGame () {
		if (canStart) {
			StartCoroutine(Character.controller.SetLife(Character.controller.initialLifeCount));
			Invoke("Resume", 0.1f);
			Game.manager.hasStarted = true;
			GameEvents.GameStart();
			Debug.Log("<color=green><b>GAME STARTED! (match number " + startedGames + ")</b></color>");
			Game.manager.bgMenus.SetActive(false);
			panelHUD.SetActive(true);
			panelMenu.SetActive(false);
			startCount = startCount+1;
			PlayerPrefs.SetInt("started_games", (startedGames+1));
			// Applies the saved control scheme now, before play begins.
			SetControls();
		}
	}

	public void Resume () {
		Game.manager.isPaused = false;
	}

	/// <summary>
	/// Marks the game as given up, forces the paused state, then hands over to PauseResume and
	/// GameOver.
	/// </summary>
	public void ForceGameover () {
		Game.manager.gaveUp = true;
		Game.manager.isPaused = true;
		Game.manager.PauseResume();
		Game.manager.GameOver();
	}

	public void LoadScene (string sceneName = "gameplay") {
		Debug.Log("Loading scene " + sceneName, gameObject);
		SceneManager.LoadScene(sceneName);
	}

	public void Restart () {
		string sceneName;

		// Random.Range on ints leaves out the maximum, so this is 0, 1 or 2, and "deals" has a
		// one-in-three chance.
		int probability = UnityEngine.Random.Range(0, 3);

		// "gift" comes first once both levelCount and checkpointLevel reach 3 and "ratingBeta2" is
		// unset or 0. Otherwise "deals" may load, except after the tutorial, and "gameplay" loads
		// in every other case.
		if(Level.manager.levelCount >= 3 && Level.manager.checkpointLevel >= 3 && PlayerPrefs.GetInt("ratingBeta2") == 0)
			sceneName = "gift";
		else if (probability == 0 && !Level.manager.wasTutorial)
			sceneName = "deals";
		else
			sceneName = "gameplay";
	
		Debug.Log("Loading scene " + sceneName, gameObject);
		SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Saves stats before leaving, because loading the scene destroys this object. The default
	/// index is 0.
	/// </summary>
	public void GoToMenu (int sceneNumber = 0) {
		Stats.manager.SaveStats();
		SceneManager.LoadScene(sceneNumber);
	}

	/// <summary>
	/// Deletes every PlayerPrefs key, settings and started_games included, then reloads scene 0, so
	/// all defaults apply again.
	/// </summary>
	public void Reset () {
		PlayerPrefs.DeleteAll();
		Debug.Log("<color=red><b>WIPED SAVE DATA!</b></color>");
		Audio.manager.Play("pianoFall");
		SceneManager.LoadScene(0);
	}

	public void Money () {
		// The balance is stored scaled. With a multiplier of 3, a stored 300 becomes 100, then
		// 150, and 450 is stored. Integer division drops any remainder.
		int bankAmount = PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier; //Load and normalize current balance
		PlayerPrefs.SetInt(CharDetails.bankBalance, (bankAmount+50) * CharDetails.standardSaveMultiplier); // Add some extra money
		Debug.Log("<color=red><b>EXTRA MONEY!</b></color>");
		Audio.manager.Play("coins");
	}

	public void SwitchSettings () {
		if (isShowingSettings) {
			HideSettings();
		} else {
			ShowSettings();
		}
	}

	/// <summary>
	/// Pauses the game, but HideSettings does not unpause it.
	/// </summary>
	void ShowSettings () {
		canStart = false;
		isShowingSettings = true;
		panelSettings.transform.GetChild(0).gameObject.SetActive(true);
		panelSettings.GetComponent<Animation>().Play("PanelRightCenter");
		Game.manager.isPaused = true;
	}

	public void HideSettings () {
		canStart = true;
		isShowingSettings = false;
		panelSettings.transform.GetChild(0).gameObject.SetActive(false);
		panelSettings.GetComponent<Animation>().Play("PanelCenterRight");
	}

	/// <summary>
	/// Pauses the game and blocks StartGame; HideWeapons lifts the block and also closes both info
	/// panels.
	/// </summary>
	public void ShowWeapons () {
		canStart = false;
		isShowingWeapons = true;
		panelWeapons.SetActive(true);
		Game.manager.isPaused = true;
	}

	public void HideWeapons () {
		canStart = true;
		isShowingWeapons = false;
		panelWeapons.SetActive(false);
		HideWeaponInfo();
		HideUpgradeInfo();
	}

	public void ShowWeaponInfo () {
		isShowingWeaponInfo = true;
		panelWeaponInfo.SetActive(true);
	}

	public void HideWeaponInfo () {
		isShowingWeaponInfo = false;
		panelWeaponInfo.SetActive(false);
		// Also clears IAPmanager.isWeapon, as HideUpgradeInfo does.
		IAPmanager.isWeapon = false;
	}

	public void ShowUpgradeInfo () {
		// Sets the same flag as weapon info, so Escape closes this panel through that branch.
		isShowingWeaponInfo = true;
		panelUpgradeInfo.SetActive(true);
	}

	public void HideUpgradeInfo () {
		isShowingWeaponInfo = false;
		panelUpgradeInfo.SetActive(false);
		IAPmanager.isWeapon = false;
	}

	#endregion

	#region Setup
	/// <summary>
	/// A stored 0, or a missing key, means audio on, and the method returns true. Each Switch
	/// method calls its default method first to read the current state, which also reapplies it,
	/// and then writes the opposite value.
	/// </summary>
	bool defaultAudio () {
		if (PlayerPrefs.GetInt("audio") == 0) {
			AudioListener.volume = 1;
			btAudio.GetChild(1).gameObject.SetActive(true);
			return true;
		} else {
			AudioListener.volume = 0;
			btAudio.GetChild(1).gameObject.SetActive(false);
			return false;
		}
	}

	public void SwitchAudio () {
		if (defaultAudio()) {
			AudioListener.volume = 0;
			btAudio.GetChild(1).gameObject.SetActive(false);
			PlayerPrefs.SetInt("audio", 1);
			Debug.Log("Audio disabled");
		} else {
			AudioListener.volume = 1;
			btAudio.GetChild(1).gameObject.SetActive(true);
			PlayerPrefs.SetInt("audio", 0);
			Debug.Log("Audio enabled");
		}
	}

	/// <summary>
	/// Stored 0 (or missing) means Fastest and returns true. The shadows icon child is active only
	/// at Fast.
	/// </summary>
	bool defaultQuality () {
		if (PlayerPrefs.GetInt("QualitySettings") == 0) {
			QualitySettings.currentLevel = QualityLevel.Fastest;
			btShadows.GetChild(1).gameObject.SetActive(false);
			return true;
		} else {
			QualitySettings.currentLevel = QualityLevel.Fast;
			btShadows.GetChild(1).gameObject.SetActive(true);
			return false;
		}
	}

	public void SwitchQuality () {
		if (defaultQuality()) {
			QualitySettings.currentLevel = QualityLevel.Fast;
			PlayerPrefs.SetInt("QualitySettings", 1);
			btShadows.GetChild(1).gameObject.SetActive(true);
			Debug.Log("High Quality");
		}	else {
			QualitySettings.currentLevel = QualityLevel.Fastest;
			PlayerPrefs.SetInt("QualitySettings", 0);
			btShadows.GetChild(1).gameObject.SetActive(false);
			Debug.Log("Low Quality");
		}
	}

	/// <summary>
	/// Only the icon and the saved value change here; nothing in this class reads the blood setting
	/// for gameplay.
	/// </summary>
	bool defaultBlood () {
		if (PlayerPrefs.GetInt("Blood") == 0) {
			btBlood.GetChild(1).gameObject.SetActive(true);
			return true;
		} else {
			btBlood.GetChild(1).gameObject.SetActive(false);
			return false;
		}
	}

	public void SwitchBlood () {
		if (defaultBlood()) {
			btBlood.GetChild(1).gameObject.SetActive(false);
			PlayerPrefs.SetInt("Blood", 1);
			Debug.Log("Blood disabled");
		} else {
			PlayerPrefs.SetInt("Blood", 0);
			btBlood.GetChild(1).gameObject.SetActive(true);
			Debug.Log("Blood enabled");
		}
	}

	/// <summary>
	/// Stored 0 (or missing) means swipe-only controls and returns true. The icon child shows when
	/// the attack button is enabled.
	/// </summary>
	bool defaultControls () {
		if (PlayerPrefs.GetInt("controls") == 0) {
			btControls.GetChild(1).gameObject.SetActive(false);
			return true;
		} else {
			btControls.GetChild(1).gameObject.SetActive(true);
			return false;
		}
	}

	public void SwitchControls () {
		if (defaultControls()) {
			btControls.GetChild(1).gameObject.SetActive(true);
			PlayerPrefs.SetInt("controls", 1);
			Debug.Log("Attack button enabled");
		} else {
			btControls.GetChild(1).gameObject.SetActive(false);
			PlayerPrefs.SetInt("controls", 0);
			Debug.Log("Attack button disabled");
		}
	}

	/// <summary>
	/// With the attack button, swipes must start above a minimum height: on a 1700-pixel-high
	/// screen that is 1700 / 8.5 = 200.
	/// </summary>
	void SetControls () {
		if (defaultControls()) {
			Character.controller.minimumSwipeHeight = 0;
			Character.controller.hasAttackButton = false;
			manager.attackButton.SetActive(false);
		} else {
			Character.controller.minimumSwipeHeight = Screen.height / 8.5f;
			Character.controller.hasAttackButton = true;
			manager.attackButton.SetActive(true);
		}
	}

	/// <summary>
	/// Stored 0 (or missing) means notifications on and returns true.
	/// </summary>
	bool defaultNotifications () {
		if (PlayerPrefs.GetInt("Notifications") == 0) {
			btNotifications.GetChild(1).gameObject.SetActive(true);
			return true;
		} else {
			btNotifications.GetChild(1).gameObject.SetActive(false);
			return false;
		}
	}

	public void SwitchNotifications () {
		if (defaultNotifications()) {
			PlayerPrefs.SetInt("Notifications", 1);
			btNotifications.GetChild(1).gameObject.SetActive(false);
			Debug.Log("Notifications disabled");
		} else {
			PlayerPrefs.SetInt("Notifications", 0);
			btNotifications.GetChild(1).gameObject.SetActive(true);
			Debug.Log("Notifications enabled");
		}
	}
	#endregion

	#region Stats
	/// <summary>
	/// Slides the poster in with a page-turn sound and turns on the shared menu background.
	/// </summary>
	public void ShowWantedPoster () {
		Audio.manager.Play("pageTurn");
		panelWanted.GetComponent<Animation>().Play("PanelRightCenter");
		showingWantedPoster = true;
		ShowBGMenu(true);
	}

	public void HideWantedPoster () {
		panelWanted.GetComponent<Animation>().Play("PanelCenterRight");
		showingWantedPoster = false;
		ShowBGMenu(false);
	}

	/// <summary>
	/// Writes straight to Game.manager.bgMenus, which ShowStats and HideStats also change directly.
	/// </summary>
	void ShowBGMenu (bool show=true) {
		if (show) {
			Game.manager.bgMenus.SetActive(true);
		} else {
			Game.manager.bgMenus.SetActive(false);
		}
	}

	/// <summary>
	/// Chooses the side using showingQuests rather than currentPaper, and sets
	/// Missions.manager.justShowQuests before switching.
	/// </summary>
	public void SwitchQuestAndStats () {
		Missions.manager.justShowQuests = true;
		if (!showingQuests) {
			HideStats();
			ShowQuests();
		} else {
			HideQuests();
			ShowStats();
		}
	}

	/// <summary>
	/// Passing onlyQuests true also hides the stats panel. Quest status is refreshed by a coroutine
	/// on this object.
	/// </summary>
	public void ShowQuests (bool onlyQuests = false) {
		if (currentPaper != 1) {
			//Shows page with Quests
			panelQuests.SetActive(true);
			ShowBGMenu(true);

			if (onlyQuests) {
				panelStats.SetActive(false); //Hiding it so it doesn't show based on previous actions
			}

			//Starts animation
			papers.GetComponent<Animation>().Play("ShowQuests");

			showingQuests = true;

			Audio.manager.Play("pageTurn");

			StartCoroutine(Missions.manager.RefreshQuestStatus());

			Debug.Log("<color=cyan>Showing Quests</color>", gameObject);
			currentPaper = 1;
		}
	}

	/// <summary>
	/// Plays the "ShowStats" paper animation when the quests are hidden, and also hides the wanted
	/// panel.
	/// </summary>
	public void HideQuests () {
		if (currentPaper == 1) {
			showingQuests = false;
			panelQuests.SetActive(false);
			panelWanted.SetActive(false);
			papers.GetComponent<Animation>().Play("ShowStats");
			ShowBGMenu(false);
			currentPaper = 0;
		}
	}

	/// <summary>
	/// Also activates the quests panel. The stats panel and its numbers appear only after game
	/// over, and the wanted panel only while paused.
	/// </summary>
	public void ShowStats () {
		if (currentPaper != 2) {
			panelQuests.SetActive(true);
			if (Game.manager.isOver) {
				panelStats.SetActive(true);
				Stats.manager.ShowStats();
			} else if (Game.manager.isPaused) {
				panelWanted.SetActive(true);
			}
			Game.manager.bgMenus.SetActive(true);
			papers.GetComponent<Animation>().Play("ShowStats");
			Audio.manager.Play("pageTurn");
			Debug.Log("<color=cyan>Showing Stats</color>", gameObject);
			showingQuests = false;
			currentPaper = 2;
		}
	}

	/// <summary>
	/// Only hides the background and clears currentPaper; panels and animations stay as they are.
	/// </summary>
	public void HideStats () {
		Game.manager.bgMenus.SetActive(false);
		currentPaper = 0;
	}
	#endregion

	#region Everyplay
	//Recording
	public void StartRecording () {
		// Works as a toggle: a second call stops recording and plays the replay.
		if (!Everyplay.IsRecording()) {
			Everyplay.StartRecording();
			cameraButtonAnimation.Play();
			Debug.Log("Recording gameplay for Everyplay");
		} else {
			StopRecording();
		}
	}

	public void StopRecording () {
		// Stopping leads straight into playing the last recording through ShowReplay.
		Everyplay.StopRecording();
		cameraButtonAnimation.Stop();
		Debug.Log("Stop Everyplay's gameplay recording");

		ShowReplay();
	}

	public void PauseRecording () {
		Everyplay.PauseRecording();
		Debug.Log("Pause Everyplay's gameplay recording");
	}

	public void ShowReplay () {
		Everyplay.PlayLastRecording();
		Debug.Log("Show Everyplay's footage");
	}
	#endregion

	#region Social
	public void OpenURL (string url) {
		Application.OpenURL(url);
	}

	/// <summary>
	/// Only logs whether microphone access was granted.
	/// </summary>
	void CheckForRecordingPermission (bool granted) {
		if (granted) {
			Debug.Log("Microphone access was granted");
		} else {
			Debug.Log("Microphone access was DENIED");
		}
	}
	#endregion

	#region Banner
	/// <summary>
	/// Unpauses only after play has started, so closing a banner in the menu leaves the pause state
	/// alone.
	/// </summary>
	public void DisableObject (GameObject objectToDisable) {
		if (Game.manager.hasStarted) {
			Game.manager.isPaused = false;
		}
		objectToDisable.SetActive(false);
	}

	public void ShowDuelBanner () {
		duelBanner.Play("duelTime");
	}

	public void ShowCopsBanner () {
		// Plays the sound together with the banner animation.
		Audio.manager.Play("copsTime");
		copsBanner.Play("copsTime");
	}
	#endregion
}
