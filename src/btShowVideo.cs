/*
 * A rewarded-video button whose flags choose the reward. OnEnable hides it when no ad is ready,
 * and hides the quests variant while the game is not over. ShowVideo pauses recording, shows the
 * ad and registers a listener; when a view completes, the listener grants the reward, loads the
 * next ad and deactivates the button.
 */
using System.Collections.Generic;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class btShowVideo : MonoBehaviour {
	public bool doubleGold;
	public bool newQuests;
	public bool revive;
	public bool goldChest;
	[Header("Only for SecondChance screen")]
	public bool isBigButton;
	public GameObject bigButton;
	


	void OnEnable () {

		if (newQuests && !Game.manager.isOver) {
			HideButton();
		} else {
			if (!HZIncentivizedAd.IsAvailable()) {
				HideButton();
			} else {
				ShowButton();
			}
		}
	}



	void HideButton () {
		GetComponent<Image>().enabled = false;
		GetComponent<Button>().enabled = false;
		transform.GetChild(0).gameObject.SetActive(false);
	}


	void ShowButton () {
		// When the player cannot afford a revive from the bank, the small revive button gives way
		// to the big one.
		if (!isBigButton && revive && Stats.manager.totalBankBalance < CharDetails.reviveCost) {
			bigButton.SetActive(true);
			HideButton();
		} else {
			GetComponent<Image>().enabled = true;
			GetComponent<Button>().enabled = true;
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}


	public void ShowVideo () {
		if (HZIncentivizedAd.IsAvailable()) {
			if (Everyplay.IsRecording()) {
				Everyplay.PauseRecording();
			}

			AdManager.ShowRewardedVideo();

			HZIncentivizedAd.AdDisplayListener show_listener = delegate(string adState, string adTag) {
				// The recording paused for the ad goes on once the ad is finished or closed.
				if (Everyplay.IsRecording()) {
					Everyplay.ResumeRecording();
				}
				if (adState.Equals("incentivized_result_complete")) {
					if (doubleGold) {
						Debug.Log("Video reward: double gold");
						// Delayed 3 seconds; the reward re-adds this match's gains and saves.
						Invoke("DoubleGold", 3);
					} else if (newQuests) {
						Debug.Log("Video reward: new quests");
						Missions.manager.SortQuests();
						Invoke("NewQuests", 1);
					} else if (revive) {
						Debug.Log("Video reward: Second Chance");
						Game.manager.SecondChance();
						Stats.manager.revivedWithVideo = true;
					} else if (goldChest) {
						Game.manager.ChestReward();
					}
					
					AdManager.LoadRewardVideo(); // Load Next
					gameObject.SetActive(false);
				}

				if (adState.Equals("incentivized_result_incomplete")) {
					Debug.Log("Video incompleto");
				}
			};


			HZIncentivizedAd.SetDisplayListener(show_listener);

		} else {
			HideButton();
		}
	}


	/// <summary>
	/// Passing rewards back in doubles match gains only; 80 earned becomes 160 in rewards, and
	/// expenses stay the same.
	/// </summary>
	void DoubleGold () {
		Stats.manager.ChangeBalance(Stats.manager.rewards);
		Stats.manager.SaveStats();
		Analytics.CustomEvent("rewarded_videos", new Dictionary<string, object> {{ "double_gold", true }});
	}


	/// <summary>
	/// SortQuests already ran in the listener; this applies the quests a second later.
	/// </summary>
	void NewQuests () {
		Missions.manager.SetQuests();
		Analytics.CustomEvent("rewarded_videos", new Dictionary<string, object> {{ "new_quests", true }});
	}
}
