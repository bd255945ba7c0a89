// One test per job 13-25 of ../shared/jobs.md, each driven through the start's typed commands.
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class JobTests2
{
	// Swipes with a pause after each, so that every step ends before the next one.
	internal static string[] Walk(params string[] directions) =>
		directions.SelectMany(d => new[] { "swipe " + d, "wait 0.5" }).ToArray();

	// A returning player: the save holds `gold` and the bank gift was just taken, so the round
	// starts at the first station (station01: purchase triggers, demo characters, gold chest).
	internal static Play Returning(int gold)
	{
		var p = new Play();
		PlayerPrefs.SetInt(CharDetails.bankBalance, gold * CharDetails.standardSaveMultiplier);
		PlayerPrefs.SetInt("hfg", 100);
		PlayerPrefs.SetString("lts", DateTime.Now.ToBinary().ToString());
		p.Start();
		return p;
	}

	static int Gold => PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier;

	static string[] Playing() => Host.Objects()
		.Where(o => o.GetComponent<AudioSource>() != null && o.GetComponent<AudioSource>().isPlaying)
		.Select(o => o.name).ToArray();

	static Vector3 Position(string name) => Host.Objects().First(o => o.name == name).transform.position;

	[Fact]
	public void WeaponsShop_LockedShowsInfo_GoldUnlocksAndEquips_MoneyAsksTheStore()
	{
		using var p = Returning(gold: 4000);
		p.Do("wait 1", "press MainUI.ShowWeapons", "press shotgun0");
		string info = p.Screen();
		Assert.Contains("weaponNameInfo: Shotgun", info);
		Assert.Contains("weaponCurrencyPrice: 1500", info);
		Assert.Contains("weaponIAPPrice: $1.99", info);

		p.Do("press Weapons.PurchaseWeapon");
		Assert.Contains("Store: purchase of shotgun01 not paid", p.Log());
		Assert.Equal(0, PlayerPrefs.GetInt("w10"));

		p.Do("press shotgun0", "press Weapons.PurchaseWeaponCurrency", "press upgrade3", "press Weapons.PurchaseUpgradeCurrency");
		string shop = p.Screen();
		foreach (string line in new[] { "moneyCounter: $500", "weaponPower: 2", "weaponRange: 3", "lifeCount: 4" })
			Assert.Contains(line, shop);
		Assert.Equal((5, 5, 1, 4, 500), (PlayerPrefs.GetInt("w10"), PlayerPrefs.GetInt("u4"), PlayerPrefs.GetInt("cw"), PlayerPrefs.GetInt("cu"), Gold));
		// The upgrade highlight (WeaponSelector) sits on the horse's slot.
		Assert.Equal(Position("upgrade3"), Host.Find<Weapons>().upgradeSelector.position);

		// Owned weapons equip at once: the revolver, then the shotgun again, with no info window.
		p.Do("press revolver0");
		Assert.Contains("weaponPower: 1", p.Screen());
		p.Do("press shotgun0");
		shop = p.Screen();
		Assert.Contains("weaponPower: 2", shop);
		Assert.DoesNotContain("weaponNameInfo", shop);
	}

	[Fact]
	public void PurchaseTrigger_OpensTheWindow_GoldBuys_OwnedOneEquips()
	{
		// station01's trigger three up, two left and one up from the entry sells shotgun 0.
		string[] toTrigger = Walk("up", "up", "up", "left", "left", "up");
		using var p = Returning(gold: 2000);
		p.Do("press MainUI.StartGame", "wait 1").Do(toTrigger);
		string window = p.Screen();
		Assert.Contains("productTitle: Shotgun", window);
		Assert.Contains("productCurrencyText: 1500", window);
		Assert.Contains("productPriceText: $1.99", window);

		p.Do("press InGamePurchaser.CurrencyPurchase");
		Assert.Contains("Weapon: Shotgun 0", p.Log(clear: true));
		Assert.DoesNotContain("productTitle", p.Screen());
		Assert.Equal((5, 1, 500), (PlayerPrefs.GetInt("w10"), PlayerPrefs.GetInt("cw"), Gold));

		// Next run the revolver is chosen again; the owned trigger equips the shotgun, no window.
		p.Start();
		p.Do("press MainUI.ShowWeapons", "press revolver0", "key Escape", "press MainUI.StartGame", "wait 1");
		p.Log(clear: true);
		p.Do(toTrigger);
		string log = p.Log();
		Assert.Contains("Passed on IAP trigger", log);
		Assert.DoesNotContain("Purchaser set", log);
		Assert.Contains("Weapon: Shotgun 0", log);
		Assert.Equal(1, PlayerPrefs.GetInt("cw"));
	}

	[Fact]
	public void CharacterScreen_Pages_Random_PricesAndGoldPurchase_SavedChoice_EscapeBack()
	{
		using var p = Returning(gold: 1500);
		p.Do("press MainUI.LoadScene characters", "wait 1", "key Space");
		string page2 = p.Screen();
		Assert.Contains("pageNumber: Page 2", page2);
		Assert.Contains("characterName: Rayen", page2);
		p.Do("key Space");
		Assert.Contains("characterName: Random", p.Screen());

		p.Do("press SelectCharacter.SelectThis 1");
		string machete = p.Screen();
		Assert.Contains("characterName: Machete", machete);
		Assert.Contains("characterGoldPrice: $1000", machete);
		Assert.Contains("characterPrice: $1.99", machete);

		p.Do("press PurchaseChar.Purchase");
		string bought = p.Screen();
		Assert.Contains("moneyCounter: $500", bought);
		Assert.DoesNotContain("characterPrice", bought);
		Assert.Equal((1, 5, 500), (PlayerPrefs.GetInt("char02"), PlayerPrefs.GetInt("w20"), Gold));

		p.Do("press SetCharacter.SetCurrent", "key Escape");
		Assert.Equal(1, PlayerPrefs.GetInt("chosenChar"));
		Assert.Contains("Character: Machete", p.Log());
		Assert.Contains("tapText: TAP TO START", p.Screen());
	}

	[Fact]
	public void Store_InitializesWithPrices_AnswersUnpaid_Restores_ReportedPurchaseUnlocksAndPromotes()
	{
		using var p = new Play();
		p.Do("wait 1");
		Assert.Contains("OnInitialized: PASS", p.Log());
		Application.platform = RuntimePlatform.IPhonePlayer;
		try { p.Do("press MainUI.SwitchSettings", "press MainUI.RestorePurchases"); }
		finally { Application.platform = RuntimePlatform.Android; }
		Assert.Contains("RestorePurchases continuing: True", p.Log());

		p.Do("press MainUI.LoadScene characters", "wait 1", "press SelectCharacter.SelectThis 2", "press IAPmanager.PurchaseCharacter");
		Assert.Contains("characterPrice: $1.99", p.Screen());
		Assert.Contains("Store: purchase of char03 not paid", p.Log());
		Assert.Equal(0, PlayerPrefs.GetInt("char03"));
		// No button unlocks for free: what no shown button calls is refused.
		p.Do("press IAPmanager.Unlock char03", "press IAPmanager.UnlockWeapons 7");
		Assert.Contains("no shown button calls IAPmanager.Unlock char03", p.Log());
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("char03"), PlayerPrefs.GetInt("w10")));

		// Gunslinger Jr bought: he and his dual guns unlock, and Gunslingirl (who carries them too) goes on promo.
		UnityPurchasing.TestReportPurchase("char06");
		Assert.Equal((1, 5), (PlayerPrefs.GetInt("char06"), PlayerPrefs.GetInt("u1")));
		p.Do("press SelectCharacter.SelectThis 9");
		Assert.Contains("characterPrice: $0.99", p.Screen());

		UnityPurchasing.TestReportPurchase("promo_char03");
		p.Do("press SelectCharacter.SelectThis 2");
		Assert.Equal(1, PlayerPrefs.GetInt("char03"));
		Assert.DoesNotContain("characterPrice", p.Screen());
	}

	[Fact]
	public void RewardedVideo_ClosedEarlyGivesNothing_WatchedOpensTheGoldChest()
	{
		// station01's gold chest, bumped into from its left.
		string[] toChest = Walk("up", "right", "right", "up", "right", "right");
		using var p = Returning(gold: 0);
		p.Do("press MainUI.StartGame", "wait 1").Do(toChest);
		Assert.Contains("chestTitle: GOLD CHEST", p.Screen());
		p.Do("press btShowVideo.ShowVideo", "ad close");
		Assert.Contains("Video incompleto", p.Log(clear: true));
		// The ad is used up: the button shows no other until one is fetched.
		p.Do("press btShowVideo.ShowVideo");
		Assert.DoesNotContain("Showing rewarded video", p.Log());
		Assert.Contains("moneyCounter: $0", p.Screen());
		Assert.Equal(0, Gold);
		// Closed, the window gives nothing and the round goes on.
		p.Do("press btCloseChest");
		Assert.DoesNotContain("chestTitle", p.Screen());
		Assert.False(Game.manager.isPaused);

		p.Start();
		p.Do("press MainUI.StartGame", "wait 1").Do(toChest);
		p.Do("press btShowVideo.ShowVideo", "ad watch");
		string screen = p.Screen();
		Assert.Contains("moneyCounter: $100", screen);
		Assert.DoesNotContain("chestTitle", screen);
		Assert.Equal(100, Gold);
		Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("chestDay"));
	}

	[Fact]
	public void BankGift_FirstGiftPaysSavesShowsTimerAndSchedulesTheNotification()
	{
		using var p = new Play();
		Assert.Contains("First bank gift", p.Log());
		p.Do("press MainUI.StartGame", "wait 1").Do(Walk("up", "up", "right"));
		string screen = p.Screen();
		Assert.Contains("giftRewardText: + $400", screen);
		Assert.Contains("moneyCounter: $400", screen);
		Assert.Matches(@"giftTimer: 0:0[56]:\d\d", screen);
		Assert.Equal((400, 1), (Gold, PlayerPrefs.GetInt("gl")));
		NotificationParams next = Assert.Single(NotificationManager.scheduled);
		Assert.Equal(TimeSpan.FromMinutes(6), next.Delay);
		Assert.Equal("You got money in the bank!", next.Title);
	}

	[Fact]
	public void Settings_ToggleSaveAndComeBackOnTheNextStart_SoundButton()
	{
		string[] toggles = { "press MainUI.SwitchAudio", "press MainUI.SwitchQuality", "press MainUI.SwitchBlood",
			"press MainUI.SwitchControls", "press MainUI.SwitchNotifications" };
		using var p = new Play();
		p.Do("press MainUI.SwitchSettings").Do(toggles);
		string log = p.Log();
		foreach (string line in new[] { "Audio disabled", "High Quality", "Blood disabled", "Attack button enabled", "Notifications disabled" })
			Assert.Contains(line, log);
		foreach (string key in new[] { "audio", "QualitySettings", "Blood", "controls", "Notifications" })
			Assert.Equal(1, PlayerPrefs.GetInt(key));

		p.Start();
		p.Do("press MainUI.SwitchSettings");
		Assert.Contains("audioText: ENABLE AUDIO", p.Screen());
		p.Log(clear: true);
		p.Do("press stSound.SoundSwitch").Do(toggles.Skip(1).ToArray());
		log = p.Log();
		foreach (string line in new[] { "Audio ON", "Low Quality", "Blood enabled", "Attack button disabled", "Notifications enabled" })
			Assert.Contains(line, log);
		Assert.Contains("audioText: DISABLE AUDIO", p.Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("audio"));
	}

	[Fact]
	public void Social_SignIn_AchievementEventAndScoreFromPlay_ShownInTheUIs_QuestMilestonePays()
	{
		using var p = new Play();
		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		p.Do("press MainUI.AuthenticateServices");
		Assert.Contains("Player authenticated", p.Log());
		Assert.True(games.IsAuthenticated());

		// Five shots at the bank's right safe (hard hits), then out through the exit, then give up.
		p.Do("press MainUI.StartGame", "wait 1").Do(Walk("right", "right")).Do("aim up", "wait 0.5");
		for (int i = 0; i < 4; i++) p.Do("tap", "wait 0.5");
		p.Do(Walk("left", "left", "up", "up", "up", "up", "up")).Do("wait 2", "press Game.PauseResume", "press MainUI.ForceGameover");
		Assert.Equal(100.0, games.achievements["YOUR_ACHIEVEMENT_ID_10"]);
		Assert.Equal(1UL, games.eventCounts[Events.clearedLevels]);
		Assert.Equal(1L, games.scores[Leaderboards.levels]);

		p.Do("press MainUI.GoToMenu", "press MainUI.ShowAchievements", "press MainUI.ShowLeaderboards");
		string log = p.Log(clear: true);
		Assert.Contains("YOUR_ACHIEVEMENT_ID_10: 100% unlocked", log);
		Assert.Contains("LEADERBOARD_LEVELS_ID: 1 (Player)", log);

		games.AddQuest("Bounty", "{\"gold\": 50}");
		p.Do("press MainUI.ShowAllQuests", "press MainUI.ShowAllQuests");
		Assert.Contains("moneyCounter: $50", p.Screen());
		Assert.Equal(50, Gold);
	}

	[Fact]
	public void Recording_StartPauseStopAndReplay()
	{
		using var p = new Play();
		// A video shown while recording pauses it (here the double gold after giving up).
		p.Do("press MainUI.StartRecording", "press MainUI.StartGame", "press Game.PauseResume", "press MainUI.ForceGameover", "press btDoubleGold");
		Assert.True(Everyplay.IsRecording());
		// Back in the menu, the record button again stops it and shows the replay.
		p.Do("press MainUI.GoToMenu", "press MainUI.StartRecording");
		Assert.False(Everyplay.IsRecording());
		string log = p.Log();
		string[] steps = { "Everyplay: recording started", "Everyplay: recording paused",
			"Everyplay: recording stopped and kept", "Everyplay: playing the last recording" };
		int at = 0;
		foreach (string step in steps)
		{
			at = log.IndexOf(step, at, StringComparison.Ordinal);
			Assert.True(at >= 0, step);
		}
	}

	[Theory]
	[InlineData(SystemLanguage.Spanish, "Aleatorio", "Página 1")]
	[InlineData(SystemLanguage.Portuguese, "Aleatório", "Página 1")]
	[InlineData((SystemLanguage)14, "Random", "Page 1")] // French, in the engine's numbering
	public void Languages_ByDeviceLanguage_EnglishOtherwise_MissingKeysComeBackAsThemselves(SystemLanguage device, string random, string page)
	{
		using var p = new Play(language: device);
		p.Do("press MainUI.LoadScene characters");
		string screen = p.Screen();
		Assert.Contains("characterName: " + random, screen);
		Assert.Contains("pageNumber: " + page, screen);
		Assert.Equal("No such phrase", LanguageDictionary.GetTranslation("No such phrase"));
	}

	[Fact]
	public void Sound_NamedClipsAndRandomVariants_MusicLoverAfter30Seconds()
	{
		using var p = new Play();
		// A shot at the bank's right safe: the revolver's clip and one of the ricochet variants.
		p.Do("press MainUI.StartGame", "wait 1").Do(Walk("right", "right")).Do("aim up");
		string[] playing = Playing();
		Assert.Contains("pistol01", playing);
		Assert.Single(playing, n => n.StartsWith("ricochet0") && "01234".Contains(n[9]));

		// The saloon piano's music (what Piano does on arrival in a saloon).
		Audio.manager.Play("saloonTheme");
		p.Do("wait 29");
		Assert.Contains("saloonTheme", Playing());
		Assert.DoesNotContain("Listened to the piano", p.Log());
		p.Do("wait 2");
		Assert.Contains("Listened to the piano", p.Log());
	}

	[Fact]
	public void ScenesAndKeys_LoadBackRestartMenuMoneyQuitAndReset()
	{
		using var p = new Play();
		p.Do("press MainUI.SwitchSettings", "press MainUI.Money");
		Assert.Equal(50, Gold);

		p.Do("press MainUI.LoadScene characters");
		Assert.Contains("characterName: Random", p.Screen());
		p.Do("key Escape");
		Assert.Contains("moneyCounter: $50", p.Screen());

		// Restart goes to the game or, one time in three, to the deals, whose Escape comes back.
		for (int i = 0; i < 12 && !p.Log().Contains("Loading scene deals"); i++)
			p.Do("press MainUI.StartGame", "press Game.PauseResume", "press MainUI.ForceGameover", "press MainUI.Restart");
		Assert.Contains("Loading scene deals", p.Log(clear: true));
		p.Do("key Escape", "press MainUI.StartGame", "press Game.PauseResume", "press MainUI.GoToMenu");
		Assert.Contains("Saving Stats", p.Log());
		Assert.Contains("tapText: TAP TO START", p.Screen());

		p.Do("key Escape");
		Assert.Contains("Closing application...", p.Log(clear: true));
		Assert.True(Host.quitRequested);

		p.Do("press MainUI.SwitchSettings", "press MainUI.Reset");
		Assert.Contains("WIPED SAVE DATA!", p.Log());
		Assert.Contains("NEW TUTORIAL: tutorial01", p.Log());
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
	}

	[Fact]
	public void SmallParts_DemoCharactersStrikeTheirTarget_CameraFollowsTheHero_AchievementsUnlockOnSwitching()
	{
		using var p = Returning(gold: 0);
		PlayerPrefs.SetInt("chosenChar", 2);              // Katie, for whom a money bag is counterfeit
		p.Start();
		Assert.Contains("Demo character: demoChar", p.Log());
		p.Do("press MainUI.StartGame", "wait 2");
		// The knife thrower breaks the cactus next to him (a target: its BusyTile lists it).
		Assert.Contains("Enemy attacked cactus", p.Log());

		// The gold chest's window switches on: its UnlockAchievement unlocks.
		p.Do(Walk("up", "right", "right", "up", "right", "right")).Do("wait 2");
		Assert.Contains("Achievement: Found a gold chest", p.Log());
		Vector3 hero = Character.controller.transform.position;
		Assert.Equal(new Vector3(3, 0, 2), hero);
		Vector3 camera = Host.Find<Camera>().transform.position;
		Assert.Equal(hero.x, camera.x, 1);
		Assert.Equal(hero.z - 5, camera.z, 1);

		// A money bag taken switches off: counterfeit, for Katie.
		p.Do("press btCloseChest");
		Assert.True(JobTests1.Travel(p, () => JobTests1.Loot().Any(l => l.name == "moneyBag")));
		Transform bag = JobTests1.Loot().First(l => l.name == "moneyBag");
		Assert.True(JobTests1.WalkTo(p, JobTests1.Tile(bag)), "money bag not reached");
		p.Do("wait 0.5");
		Assert.Contains("Achievement: Counterfeit money", p.Log());
		Assert.Equal(100.0, PlayGamesPlatform.Instance.achievements["YOUR_ACHIEVEMENT_ID_COUNTERFEIT_MONEY"]);
	}
}
