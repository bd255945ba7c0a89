using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three quests of the quest page. Each is a task with a goal, measured on this round's
/// counters; a quest reached is marked and stays done until new quests are sorted. Saved in
/// PlayerPrefs as "q0".."q2" (task + 1, so 0 means none saved), "qg0".. (goal) and "qd0".. (done).
/// </summary>
public class Missions : MonoBehaviour {

	public static Missions manager;

	public bool justShowQuests = false;

	[Header("Quest page")]
	public Text[] questTexts = new Text[3];
	public Text[] questProgress = new Text[3];
	public GameObject[] questChecks = new GameObject[3];

	// Tasks: the verb, what it counts (empty for the one-time tasks) and the goal range.
	string[] verbs = { "Kill", "Destroy", "Destroy", "Explode", "Clear", "Dig", "Make", "Walk",
		"Reach the next checkpoint", "Die on a bear trap", "Get kicked by a horse" };
	string[] things = { "bandits", "cactus", "boxes", "barrels", "scenarios", "gold nuggets", "dollars", "steps forward",
		"", "", "" };
	int[] minGoals = { 5, 3, 3, 1, 3, 1, 50, 30, 1, 1, 1 };
	int[] maxGoals = { 15, 8, 8, 3, 8, 3, 200, 100, 1, 1, 1 };

	int[] quests = new int[3];
	int[] goals = new int[3];
	bool[] done = new bool[3];
	bool sortedThisRound = false;

	void Awake () {
		manager = this;
	}

	void Start () {
		if (PlayerPrefs.GetInt("q0") == 0) {
			SortQuests();
		}
		SetQuests();
	}

	/// <summary>
	/// Draws three different tasks with their goals and saves them, not done. Quests drawn once a
	/// round is over (the video on the stats page) count from the next round.
	/// </summary>
	public void SortQuests () {
		for (int i = 0; i < 3; i++) {
			int quest = Random.Range(0, verbs.Length);
			while ((i > 0 && quest == quests[0]) || (i > 1 && quest == quests[1])) {
				quest = Random.Range(0, verbs.Length);
			}
			quests[i] = quest;
			goals[i] = Random.Range(minGoals[quest], maxGoals[quest] + 1);
			done[i] = false;

			PlayerPrefs.SetInt("q" + i, quest + 1);
			PlayerPrefs.SetInt("qg" + i, goals[i]);
			PlayerPrefs.SetInt("qd" + i, 0);
		}
		sortedThisRound = Game.manager.isOver;
		Debug.Log("<color=cyan>New quests sorted</color>");
	}

	/// <summary>
	/// Loads the saved quests and writes them on the quest page.
	/// </summary>
	public void SetQuests () {
		for (int i = 0; i < 3; i++) {
			quests[i] = PlayerPrefs.GetInt("q" + i) - 1;
			goals[i] = PlayerPrefs.GetInt("qg" + i);
			done[i] = PlayerPrefs.GetInt("qd" + i) == 1;

			questTexts[i].text = QuestText(quests[i], goals[i]);
			ShowProgress(i);
		}
	}

	/// <summary>
	/// Shows each quest's progress, then marks and saves the ones reached, one by one. With
	/// justShowQuests set, this refresh only shows.
	/// </summary>
	public IEnumerator RefreshQuestStatus () {
		bool onlyShow = justShowQuests;
		justShowQuests = false;

		for (int i = 0; i < 3; i++) {
			ShowProgress(i);
		}

		if (!onlyShow && !sortedThisRound) {
			for (int i = 0; i < 3; i++) {
				if (!done[i] && Progress(quests[i]) >= goals[i]) {
					done[i] = true;
					PlayerPrefs.SetInt("qd" + i, 1);
					yield return new WaitForSeconds(0.5f);
					ShowProgress(i);
					Debug.Log("<color=lime>Quest completed: " + QuestText(quests[i], goals[i]) + "</color>");
				}
			}
		}
	}

	string QuestText (int quest, int goal) {
		if (quest < 0) {
			return string.Empty;
		}
		if (things[quest] == "") {
			return LanguageDictionary.GetTranslation(verbs[quest]);
		}

		string thing = things[quest];
		if (thing == "gold nuggets" && goal == 1) {
			thing = "gold nugget";
		}
		return LanguageDictionary.GetTranslation(verbs[quest]) + " " + goal + " " + LanguageDictionary.GetTranslation(thing);
	}

	/// <summary>
	/// This round's count for a task.
	/// </summary>
	int Progress (int quest) {
		Stats stats = Stats.manager;
		switch (quest) {
		case 0: return stats.killedBandits;
		case 1: return stats.destroyedCactus;
		case 2: return stats.destroyedBoxes;
		case 3: return stats.explodedBarrels;
		case 4: return stats.completedLevels;
		case 5: return stats.dugNuggets;
		case 6: return stats.rewards;
		case 7: return Character.controller.stepsForward;
		case 8: return stats.checkpointsReached;
		case 9: return stats.traps;
		case 10: return stats.horseKicks;
		}
		return 0;
	}

	void ShowProgress (int i) {
		if (quests[i] < 0) {
			questProgress[i].text = string.Empty;
			questChecks[i].SetActive(false);
			return;
		}

		int progress = goals[i];
		if (sortedThisRound) {
			progress = 0;
		} else if (!done[i]) {
			progress = System.Math.Max(0, System.Math.Min(Progress(quests[i]), goals[i]));
		}
		questProgress[i].text = progress + "/" + goals[i];
		questChecks[i].SetActive(done[i]);
	}
}
