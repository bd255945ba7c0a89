/*
 * Tracks one match's counters and money and persists them through PlayerPrefs. Start calls
 * CheckStats, which loads the bank balance, lifetime totals and records, then grants a one-time
 * starting sum. ChangeBalance moves the match balance, the on-screen counter and the pending
 * analytics amounts. SaveMoney and SaveStats write everything back: lifetime totals become loaded
 * values plus this match's counters, and new records go to the leaderboards. ShowStats builds the
 * localized end-of-match screen from the same fields, including the record flag that SaveStats
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class Stats : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; other scripts reach money and counters through it.
	/// </summary>
	public static Stats manager;

	/// <summary>
	/// Lifetime totals as loaded by CheckStats and never changed afterward, so repeated SaveStats
	/// calls rewrite the same sum instead of adding the match twice.
	/// </summary>
	int initialCactus;
	int initialBarrels;
	int initialBandits;
	int initialBoxes;
	int initialLevels;
	int initialTraps;
	int initialWantedPosters;

	/// <summary>
	/// Records as loaded, divided by the save multiplier; SaveStats raises them when this match
	/// beats them.
	/// </summary>
	int bestLevel;
	int mostBanditsKilled;


	int weaponType;





	[Header("Stats")]
	public int killedBandits;
	public int killedInnocents;
	public int killedBanditsOnSecondChance;
	public int checkpointsReached;
	public int dugNuggets;
	public int wonDuels;
	public int wantedPosters;
	public int destroyedCactus;
	public int explodedBarrels;
	public int destroyedBoxes;
	public int completedLevels;
	public int hardHits;
	public int traps;
	public int snakeBites;
	public int horseKicks;

	public bool bankGiftAvailable;
	public bool bankGiftTaken;
	public bool goldChestAvailable;
	public bool goldChestTriggered;
	public bool goldChestOpened;
	public bool revivedWithVideo;
	public bool revivedWithCurrency;
	public bool IAPcharacterTriggered;
	public bool IAPweaponTriggered;
	public bool IAPupgradeTriggered;
	public bool IAPhorseTriggered;
	public bool changedWeapons;


	public GameObject moneyBox;
	public Text moneyCounter;

	[Header("Bank Stats")]
	public int rewards;
	public int expenses;
	public int currentMatchBalance;
	/// <summary>
	/// totalBankBalance is always rebuilt as initialBankBalance plus currentMatchBalance, never
	/// incremented on its own.
	/// </summary>
	public int initialBankBalance;
	public int totalBankBalance;

	Character character;

	/// <summary>
	/// Set only by SaveStats, so ShowStats shows the record line only if it runs after SaveStats.
	/// </summary>
	bool newLevelRecord;
	int individualSaveMultiplier = 1;
	int weaponSaveMultiplier = 1;

	
	/// <summary>
	/// Gains and spending since the last SaveMoney, kept as magnitudes, so they fit an unsigned
	/// type; SaveMoney reports them and then zeroes them.
	/// </summary>
	uint currencySourceAmount;
	uint currencySinkAmount;

	bool submittedScores;
	
	
	//==================================== STATS
	public Image mugshot;
	public Sprite[] characterMugshots;
	public Sprite[] characterColorMugshots;
	public Text[] statsDescription = new Text[4];
	public Text charName;
	public Text levelTitle;
	public Text bestLevelText;
	public Text bestLevelTitle;
	public Text statsNote;


	/// <summary>
	/// Setting the singleton in Awake makes it available to every Start in the scene.
	/// </summary>
	void Awake () {
		manager = this;
	}



	void Start () {
		// Read in Start, after all Awake calls have run.
		character = Character.controller;

		CheckStats();
	}



	public void CheckStats () {
		// Money and records are stored multiplied by CharDetails.standardSaveMultiplier and
		// divided on load; a stored 450 with a multiplier of 3 reads as 150. Integer division
		// drops any remainder.
		initialBankBalance = PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier;
		initialCactus = PlayerPrefs.GetInt("ltCactus");
		initialBarrels = PlayerPrefs.GetInt("ltBarrels");
		initialBandits = PlayerPrefs.GetInt("ltBandits");
		initialBoxes = PlayerPrefs.GetInt("ltBoxes");
		initialLevels = PlayerPrefs.GetInt("ltLevels");
		initialTraps = PlayerPrefs.GetInt("ltTraps");
		initialWantedPosters = PlayerPrefs.GetInt("ltWantedPosters");

		weaponType = PlayerPrefs.GetInt("cw");

		bestLevel = PlayerPrefs.GetInt(CharDetails.bestLevel) / CharDetails.standardSaveMultiplier;
		mostBanditsKilled = PlayerPrefs.GetInt(CharDetails.killedBandits) / CharDetails.standardSaveMultiplier;

		totalBankBalance = initialBankBalance;
		// At this point initialBankBalance equals totalBankBalance; InitialMoney refreshes the
		// counter through ChangeBalance if it grants money.
		moneyCounter.text = "$" + Stats.manager.initialBankBalance;

		// Must follow the balance load, because ChangeBalance derives the total from
		// initialBankBalance.
		InitialMoney();
	}



	/// <summary>
	/// Grants 150 only when no game has started, the tutorial key is 0 and the marker key is still
	/// unset. Writing the marker stops a repeat even if the other two keys stay 0.
	/// </summary>
	void InitialMoney () {
		int startedTimes = PlayerPrefs.GetInt("started_games");
		int tutorial = PlayerPrefs.GetInt("tutorial");
		int moneySentinel = PlayerPrefs.GetInt("349124");

		if (startedTimes == 0 && tutorial == 0 && moneySentinel == 0) {
			// Routed through ChangeBalance so the 150 counts as a currency source and shows on
			// screen; SaveMoney then stores it right away.
			ChangeBalance(150);
			PlayerPrefs.SetInt("349124", 321);
			SaveMoney();

			Debug.Log("Got initial money");
		}
	}

	public void SaveMoney () {
		Debug.Log("<color=yellow>Saving Money</color>", gameObject);
		PlayerPrefs.SetInt(CharDetails.bankBalance, totalBankBalance * CharDetails.standardSaveMultiplier);

		// Only nonzero amounts are sent to analytics. Both are cleared afterward, so each amount
		// is reported once.
		if (currencySourceAmount > 0) {
			Events.Increment(Events.currencySource, currencySourceAmount);
			Analytics.CustomEvent("currency_economy", new Dictionary<string, object> {{ "source", currencySourceAmount }});
		}
		if (currencySinkAmount > 0) {
			Events.Increment(Events.currencySink, currencySinkAmount);
			Analytics.CustomEvent("currency_economy", new Dictionary<string, object> {{ "sink", currencySinkAmount }});
		}

		currencySourceAmount = 0;
		currencySinkAmount = 0;
	}

	public void SaveStats () {
		Debug.Log("<color=yellow>Saving Stats</color>");

		SaveMoney();

		// Lifetime counters are stored raw, without the save multiplier that money and records
		// use.
		PlayerPrefs.SetInt("ltCactus", initialCactus + destroyedCactus);
		PlayerPrefs.SetInt("ltBarrels", initialBarrels + explodedBarrels);
		PlayerPrefs.SetInt("ltBandits", initialBandits + killedBandits);
		PlayerPrefs.SetInt("ltBoxes", initialBoxes + destroyedBoxes);
		PlayerPrefs.SetInt("ltLevels", initialLevels + completedLevels);
		PlayerPrefs.SetInt("ltTraps", initialTraps + traps);
		PlayerPrefs.SetInt("ltWantedPosters", initialWantedPosters + wantedPosters);
		

		// For example, with bestLevel 4 and 6 levels completed, this stores 6 times the
		// multiplier, sets the record flag and submits 6.
		if (completedLevels > bestLevel) {
			PlayerPrefs.SetInt(CharDetails.bestLevel, completedLevels * CharDetails.standardSaveMultiplier);
			bestLevel = completedLevels;
			newLevelRecord = true;
			Debug.Log("<color=teal>NEW Best Level record!</color>", gameObject);
			Leaderboards.SubmitScore(Leaderboards.levels, completedLevels);
		}

		// Same rule for bandits, but no flag is set, so ShowStats does not announce this record.
		if (killedBandits > mostBanditsKilled) {
			PlayerPrefs.SetInt(CharDetails.killedBandits, killedBandits * CharDetails.standardSaveMultiplier);
			mostBanditsKilled = killedBandits;
			Debug.Log("<color=teal>NEW Killed Bandits record!</color>", gameObject);
			Leaderboards.SubmitScore(Leaderboards.bandits, killedBandits);
		}

		submittedScores = true;
	}


	/// <summary>
	/// Needs character from Start; chosenChar indexes names, mugshots and the isMale table.
	/// </summary>
	public void ShowStats () {
		string charNameEN = CharDetails.names[character.chosenChar];
		string charNameTrans = LanguageDictionary.GetTranslation(charNameEN);
		charName.text = charNameTrans;

		mugshot.sprite = characterMugshots[character.chosenChar];


		//================== Second line
		if (bestLevel > 0) {
			// After a record, bestLevel equals completedLevels, which the third line already
			// shows, so the level number is left out here.
			if (newLevelRecord) {
				bestLevelTitle.text = LanguageDictionary.GetTranslation("BUT BROKE A RECORD!");
				bestLevelText.text = string.Empty;
			} else {
				bestLevelTitle.text = LanguageDictionary.GetTranslation("BUT HAD BEEN TO");
				bestLevelText.text = "<color=#468fd1>" + LanguageDictionary.GetTranslation("Level") + " " + bestLevel + "</color>";
			}
		} else {
			bestLevelTitle.text = string.Empty;
			bestLevelText.text = string.Empty;
		}


		//=================== Third line
		if (completedLevels > 0) {
			// gaveUp only chooses the wording; the level shown is completedLevels in either case.
			if (Game.manager.gaveUp) {
				levelTitle.text = LanguageDictionary.GetTranslation("GAVE UP ON");
			} else {
				levelTitle.text = LanguageDictionary.GetTranslation("DIED ON");
			}
			statsDescription[0].text = "<color=#468fd1>" + LanguageDictionary.GetTranslation("Level") + " " + completedLevels + "</color>";
		} else {
			// With no completed levels, no lives left reads as killed and anything else as gave up.
			if (character.lifeCount <= 0) {
				levelTitle.text = LanguageDictionary.GetTranslation("JUST ARRIVED AND GOT KILLED!");
			} else {
				levelTitle.text = LanguageDictionary.GetTranslation("JUST ARRIVED AND GAVE UP!");
			}
			statsDescription[0].text = string.Empty;
		}
		

		//================== Bottom-left comment
		statsDescription[1].text = LanguageDictionary.GetTranslation("GOLD") + ": " + currentMatchBalance;
		statsDescription[2].text = LanguageDictionary.GetTranslation("bandits") + ": " + killedBandits;
		statsDescription[3].text = LanguageDictionary.GetTranslation("innocents") + ": " + killedInnocents;




		//================================= BIG COMMENT
		string stKilled = LanguageDictionary.GetTranslation("killed");
		string stBandits = LanguageDictionary.GetTranslation("bandits");
		string stInnocents = LanguageDictionary.GetTranslation("innocents");
		string stAnd = LanguageDictionary.GetTranslation("and");
		string stAsReward = LanguageDictionary.GetTranslation("as reward");

		string stThe = LanguageDictionary.GetTranslation("the");
		string stWas = LanguageDictionary.GetTranslation("was");
		string stA = LanguageDictionary.GetTranslation("a");
		string stAn = LanguageDictionary.GetTranslation("an");
		string stHero = LanguageDictionary.GetTranslation("a hero");
		string stMonster = LanguageDictionary.GetTranslation("a monster");
		string stIncompetent = LanguageDictionary.GetTranslation("an incompetent");
		string stCoward = LanguageDictionary.GetTranslation("a coward");
		string stGoodMan = LanguageDictionary.GetTranslation("a good man");
		string stGoodWoman = LanguageDictionary.GetTranslation("a good woman");
		string stGot = LanguageDictionary.GetTranslation("got");


		// Female characters get the heroine wording and a second article translation.
		if (!CharDetails.isMale[character.chosenChar]) {
			stHero = LanguageDictionary.GetTranslation("a heroine");
			stThe = LanguageDictionary.GetTranslation("the2");
		}



		// 0 gives the "no bandits" phrase, 1 gives article plus singular, and more gives count
		// plus plural. Innocents use the number even for one.
		if (killedBandits == 0) {
			stBandits = LanguageDictionary.GetTranslation("no bandits");
		} else if (killedBandits == 1) {
			stBandits = stA + " " + LanguageDictionary.GetTranslation("bandit");
		} else {
			stBandits = killedBandits + " " + LanguageDictionary.GetTranslation("bandits");
		}

		if (killedInnocents == 0) {
			stInnocents = LanguageDictionary.GetTranslation("no innocents");
		} else if (killedInnocents == 1) {
			stInnocents = killedInnocents + " " + LanguageDictionary.GetTranslation("innocent");
		} else {
			stInnocents = killedInnocents + " " + LanguageDictionary.GetTranslation("innocents");
		}



		string comment = string.Empty;
		// First match wins: equal nonzero counts give incompetent, more innocents give monster, no
		// bandits gives coward, over 10 bandits gives hero, otherwise good man or woman. For
		// example, 12 and 3 give hero, 5 and 5 give incompetent, and 0 and 0 give coward.
		if (killedBandits == killedInnocents && killedBandits > 0) {
			comment = stIncompetent;
		} else if (killedInnocents > killedBandits) {
			comment = stMonster;
		} else if (killedBandits <= 0) {
			comment = stCoward;
		} else if (killedBandits > 10 && killedBandits > killedInnocents) {
			comment = stHero;
		} else if (CharDetails.isMale[character.chosenChar]) {
			comment = stGoodMan;
		} else {
			comment = stGoodWoman;
		}


		// rewards counts gains only, so spending does not lower the amount quoted here.
		statsNote.text = stThe + " " + charNameTrans + " " + stKilled + " <color=#FF4C4CFF>" + stBandits + "</color>, <color=#FF4C4CFF>" + stInnocents + 
			"</color> " + stAnd + " " + stGot + " " + "<color=#93d161>$" + rewards + "</color>. " + stThe + " " + charNameTrans + " " + stWas + " " + comment + "!";
	}






	/// <summary>
	/// Positive values add to rewards and the pending source, negative values add their magnitude
	/// to expenses and the pending sink. Zero still refreshes the counter and plays the sound and
	/// animation. For example, with an initial 200, +30 then -50 leaves the match balance at -20,
	/// the total at 180 and expenses at 50.
	/// </summary>
	public void ChangeBalance (int value = 0) {
		if (value > 0) {
			rewards += value;
			currencySourceAmount += System.Convert.ToUInt32(value);
		} else if (value < 0) {
			expenses += value * -1;
			currencySinkAmount += System.Convert.ToUInt32(value * -1);
		}
			
		currentMatchBalance += value;
		totalBankBalance = initialBankBalance + currentMatchBalance;

		moneyCounter.text = "$" + totalBankBalance;
		Audio.manager.Play("coins");
		moneyBox.GetComponent<Animation>().Play();
	}
}
