// The gameplay scene, built in code as the engine's scene file would hold it: the managers, the
// hero, the camera and light, the canvas with its panels, buttons and windows. The level modules
// and the pool's prefabs come from Modules.Build.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using StandIn;

public static class Gameplay
{
	// A field the filler must leave empty (the game sets it later) points here while it runs.
	static GameObject unset;

	public static void Build()
	{
		unset = Builder.Prefab("unset");
		unset.AddComponent<Animator>();

		// Managers first: later Awake/OnEnable calls (btShowVideo, Character) read them.
		Game game = Builder.Add<Game>(Builder.Make("Game"));
		Stats stats = Builder.Add<Stats>(Builder.Make("Stats"));
		Audio audio = Scenes.MakeAudio();
		Builder.Add<IAPmanager>(Builder.Make("IAPmanager"));
		ObjectPool pool = Builder.Add<ObjectPool>(Builder.Make("ObjectPool"));
		Weapons weapons = Builder.Add<Weapons>(Builder.Make("Weapons"));
		Missions missions = Builder.Add<Missions>(Builder.Make("Missions"));

		// World: camera, light, effects.
		GameObject camGo = Builder.Make("Main Camera", null, "MainCamera");
		camGo.transform.position = new Vector3(0, 10, -5);
		Camera cam = Builder.Add<Camera>(camGo);
		Builder.Add<Animation>(camGo);
		GradientBackground gradient = Builder.Add<GradientBackground>(camGo);
		Light light = Builder.Add<Light>(Builder.Make("Directional Light"));
		Transform fx = Builder.Make("Effects").transform;

		// The hero: 0 mesh, 1 bang sprites, 2 hold sign (inactive) whose child 0 is the shot line:
		// one marker per tile of range (up to 5), each with a fifth child carrying a Renderer.
		GameObject hero = Builder.Make("Character", null, "Player");
		Builder.Make("mesh", hero.transform);
		GameObject bang = Builder.Make("bang", hero.transform);
		for (int i = 0; i < 3; i++) Builder.Add<SpriteRenderer>(Builder.Make("bang" + i, bang.transform)).gameObject.SetActive(false);
		GameObject holdSign = Builder.Make("holdSign", hero.transform);
		GameObject shotLine = Builder.Make("shotLine", holdSign.transform);
		for (int i = 0; i < 6; i++)
		{
			Transform mark = Builder.Make("shotLine" + i, shotLine.transform).transform;
			mark.localPosition = new Vector3(0, 0, i + 1);
			for (int k = 0; k < 5; k++) Builder.Make(k < 4 ? "part" + k : "tip", mark);
			Builder.Add<MeshRenderer>(mark.GetChild(4).gameObject);
		}
		holdSign.SetActive(false);
		Character character = Builder.Add<Character>(hero);
		character.mainCamera = camGo.transform;
		character.charModels = new Transform[CharDetails.names.Length];
		for (int i = 0; i < character.charModels.Length; i++)
		{
			GameObject model = Builder.Model(CharDetails.names[i]);
			Host.MakePrefab(model);
			character.charModels[i] = model.transform;
		}
		character.bullet = new Transform[2];
		for (int i = 0; i < 2; i++) character.bullet[i] = Inactive(Builder.Make("bullet" + i, fx)).transform;
		character.explosion = Particles("explosion", fx, 2);
		character.sparks = Particles("sparks", fx, 1);
		character.rocks = Particles("rocks", fx, 1);
		character.cactusCrash = Particles("cactusCrash", fx, 1);
		character.boxCrash = Builder.Add<ParticleSystem>(Builder.Make("boxCrash", fx)).transform;

		Level level = Builder.Add<Level>(Builder.Make("Level"));
		level.mainCamera = cam;
		level.mainLight = light;
		level.cameraGradient = gradient;
		level.backgroundColor = new Color[6];
		level.topBackgroundColor = new Color[6];
		level.bottomBackgroundColor = new Color[6];
		level.lightIntensity = new float[6];
		for (int i = 0; i < 6; i++)
		{
			level.backgroundColor[i] = level.topBackgroundColor[i] = level.bottomBackgroundColor[i] = new Color(0.9f - 0.1f * i, 0.8f, 0.6f);
			level.lightIntensity[i] = 1f - 0.05f * i;
		}
		level.bgUIcolors = new Color[] { new Color(0.26f, 0.26f, 0.26f, 0.3f), new Color(1, 1, 1, 0.3f) };
		level.alertColors = new Color[] { Color.red, Color.white };
		level.bloodSplash = Particles("bloodSplash", fx, 1);
		level.bloodSpillPrefab = Inactive(Builder.Make("bloodSpill", fx)).transform;

		Modules.Build(level, pool);

		if (level.levelConnector == null)
		{
			// Ground pieces alternate the theme's two materials; the Animation slides it in.
			GameObject connector = Builder.Make("levelConnector");
			Builder.Add<Animation>(connector);
			for (int i = 0; i < 4; i++) Builder.Add<MeshRenderer>(Builder.Make("ground" + i, connector.transform));
			level.levelConnector = connector.transform;
		}

		// Canvas: the HUD (hidden until the round starts), the menu, pages and windows.
		GameObject canvas = Builder.Make("Canvas");
		MainUI ui = Builder.Add<MainUI>(canvas);
		Transform c = canvas.transform;
		level.bgUI = Img("bgUI", c);
		GameObject bgMenus = Img("bgMenus", c).gameObject;

		GameObject moneyBox = Builder.Make("moneyBox", c);
		Builder.Add<Animation>(moneyBox);
		stats.moneyBox = moneyBox;
		stats.moneyCounter = level.moneyCounter = Txt("moneyCounter", moneyBox.transform);

		Transform hud = Builder.Make("panelHUD", c).transform;
		ui.panelHUD = hud.gameObject;
		Put(level, hud, "countrysideText", "rewardText", "countdown", "troubleText", "levelCounter");
		Transform karma = Builder.Make("boxKarma", hud).transform;
		Builder.Add<Animation>(karma.gameObject);
		for (int i = 0; i < 6; i++) Inactive(Img("karma" + i, karma).gameObject);
		Inactive(Txt("karmaText", karma, "!").gameObject);
		level.boxKarma = karma;
		Button pause = Btn("btPause", hud, game, "PauseResume");
		level.pauseSprite = ui.pauseIcon = pause.GetComponent<Image>();
		ui.pauseIcons = new Sprite[] { Asset<Sprite>("pause"), Asset<Sprite>("play") };
		Transform lives = Builder.Make("lives", hud).transform;
		character.lifeIcon = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			character.lifeIcon[i] = Img("lifeIcon" + i, lives).gameObject;
			Builder.Add<Animation>(character.lifeIcon[i]);
		}
		ui.attackButton = Inactive(Btn("attackButton", hud, character, "AttackButton").gameObject);
		weapons.chosenUpgradeImage = Img("chosenUpgradeImage", hud);
		ui.duelBanner = Builder.Add<Animation>(Builder.Make("duelBanner", hud));
		ui.copsBanner = Builder.Add<Animation>(Builder.Make("copsBanner", hud));
		hud.gameObject.SetActive(false);

		Transform menu = Builder.Make("panelMenu", c).transform;
		ui.panelMenu = menu.gameObject;
		ui.menuButtons = Builder.Make("menuButtons", menu);
		Btn("btPlay", ui.menuButtons.transform, ui, "StartGame");
		Btn("btWeapons", ui.menuButtons.transform, ui, "ShowWeapons");
		Btn("btSettings", ui.menuButtons.transform, ui, "SwitchSettings");
		level.settingsSprite = ui.menuButtons.transform.GetChild(2).GetComponent<Image>();
		ui.characterButton = Btn("btCharacters", menu, ui, "LoadScene", "characters").gameObject;
		level.tapText = Txt("tapText", menu, "TAP TO START");
		// The tap-to-start area: in the tutorial, where the menu buttons are hidden, the only start.
		level.tapSprite = Btn("tapSprite", menu, ui, "StartGame").GetComponent<Image>();
		ui.serviceButtons = Builder.Make("serviceButtons", menu);
		Btn("btAchievements", ui.serviceButtons.transform, ui, "ShowAchievements");
		Btn("btLeaderboards", ui.serviceButtons.transform, ui, "ShowLeaderboards");
		Btn("btQuests", ui.serviceButtons.transform, ui, "ShowAllQuests");
		ui.btAuthenticate = Btn("btAuthenticate", menu, ui, "AuthenticateServices").gameObject;
		ui.recordButton = Btn("recordButton", menu, ui, "StartRecording").gameObject;
		ui.cameraButtonAnimation = Builder.Add<Animation>(ui.recordButton);
		ui.replayButton = Btn("replayButton", menu, ui, "ShowReplay").gameObject;
		Put(ui, menu, "facecamButton", "facecamCheck", "leaderboardInfo");

		// Settings: child 0 the content shown while open; each toggle has child 1 its check.
		GameObject settings = Builder.Make("panelSettings", c);
		Builder.Add<Animation>(settings);
		ui.panelSettings = settings;
		Transform content = Inactive(Builder.Make("content", settings.transform)).transform;
		string[,] toggles = { { "btAudio", "SwitchAudio" }, { "btShadows", "SwitchQuality" }, { "btBlood", "SwitchBlood" },
			{ "btControls", "SwitchControls" }, { "btNotifications", "SwitchNotifications" } };
		for (int i = 0; i < toggles.GetLength(0); i++)
		{
			Transform t = Btn(toggles[i, 0], content, ui, toggles[i, 1]).transform;
			Img("icon", t);
			Img("check", t);
			typeof(MainUI).GetField(toggles[i, 0]).SetValue(ui, t);
		}
		Button soundButton = Btn("btSound", content);
		stSound sound = Builder.Add<stSound>(soundButton.gameObject);
		Builder.Wire(soundButton, sound, "SoundSwitch");
		sound.OnOffImage = soundButton.GetComponent<Image>();
		sound.audioText = Txt("audioText", soundButton.transform);
		Builder.Fill(sound);
		Btn("btRestore", content, ui, "RestorePurchases");
		Btn("btRate", content, ui, "OpenURL", "https://example.com/");
		// The developers' buttons: $50 more, and a wiped save.
		Btn("btMoney", content, ui, "Money");
		Btn("btReset", content, ui, "Reset");

		// Weapons shop: slots, the two highlights, the info windows.
		GameObject shop = Builder.Make("panelWeapons", c);
		ui.panelWeapons = shop;
		Put(weapons, shop.transform, "weaponPower", "weaponRange", "lifeCount", "upgrade01spriteA", "upgrade01spriteB", "upgrade02sprite", "upgrade03sprite");
		WeaponSelector weaponSel = Selector("weaponSelector", shop.transform, false);
		WeaponSelector upgradeSel = Selector("upgradeSelector", shop.transform, true);
		weaponSel.revolvers = Slots("revolver", shop.transform, 4, weapons, 0);
		weaponSel.shotguns = Slots("shotgun", shop.transform, 4, weapons, 1);
		weaponSel.meelee = Slots("meelee", shop.transform, 5, weapons, 2);
		upgradeSel.upgrades = Slots("upgrade", shop.transform, 4, weapons, -1);
		weapons.weaponSelector = weaponSel.transform;
		weapons.upgradeSelector = upgradeSel.transform;
		ui.panelWeaponInfo = Builder.Make("panelWeaponInfo", c);
		Put(weapons, ui.panelWeaponInfo.transform, "weaponPictureInfo", "weaponNameInfo", "weaponPowerInfo", "weaponRangeInfo", "weaponCurrencyPrice", "weaponIAPPrice");
		Btn("btWeaponCurrency", ui.panelWeaponInfo.transform, weapons, "PurchaseWeaponCurrency");
		Btn("btWeaponMoney", ui.panelWeaponInfo.transform, weapons, "PurchaseWeapon");
		ui.panelUpgradeInfo = Builder.Make("panelUpgradeInfo", c);
		Put(weapons, ui.panelUpgradeInfo.transform, "UpgradeInfo1", "UpgradeInfo2", "UpgradeInfo3", "UpgradeInfo4", "upgradeNameInfo", "upgradeCurrencyPrice", "upgradeIAPPrice");
		Btn("btUpgradeCurrency", ui.panelUpgradeInfo.transform, weapons, "PurchaseUpgradeCurrency");
		Btn("btUpgradeMoney", ui.panelUpgradeInfo.transform, weapons, "PurchaseUpgrade");
		weapons.revolvers = Prefabs("revolver", 4);
		weapons.shotguns = Prefabs("shotgun", 4);
		weapons.meelee = Prefabs("meelee", 5);
		weapons.gunFire = Builder.Prefab("gunFire");
		weapons.revolverPictures = new Sprite[4];
		weapons.shotgunPictures = new Sprite[4];
		weapons.meeleePictures = new Sprite[5];
		weapons.upgradePictures = new Sprite[4];
		weapons.horsePictures = new Sprite[4];
		Builder.Fill(weapons);
		foreach (GameObject p in new[] { shop, ui.panelWeaponInfo, ui.panelUpgradeInfo }) p.SetActive(false);

		// Papers: the quests page, the stats page and the wanted poster (shown by Animation).
		GameObject papers = Builder.Make("papers", c);
		Builder.Add<Animation>(papers);
		Builder.Add<Jornal>(papers);
		ui.papers = papers.transform;
		ui.panelQuests = Builder.Make("panelQuests", papers.transform);
		Builder.Add<Animation>(ui.panelQuests);
		Video("btNewQuests", ui.panelQuests.transform).newQuests = true;
		// The papers shown while paused and after game over: turn the page, back to the menu.
		Btn("btPageTurn", ui.panelQuests.transform, ui, "SwitchQuestAndStats");
		Btn("btHome", ui.panelQuests.transform, ui, "GoToMenu", 0);
		ui.panelStats = Builder.Make("panelStats", papers.transform);
		Builder.Add<Animation>(ui.panelStats);
		Transform sp = ui.panelStats.transform;
		stats.characterMugshots = new Sprite[CharDetails.names.Length];
		stats.characterColorMugshots = new Sprite[CharDetails.names.Length];
		Put(stats, sp, "mugshot", "statsDescription", "charName", "levelTitle", "bestLevelText", "bestLevelTitle", "statsNote");
		Builder.Fill(stats);
		Video("btDoubleGold", sp).doubleGold = true;
		ui.bigRestartButton = Btn("bigRestartButton", sp, ui, "Restart").gameObject;
		ui.miniRestartButton = Btn("miniRestartButton", sp, ui, "Restart").gameObject;
		// The poster shown on the menu and in the round (Wanted); the wanted page, which the game
		// shows only while paused, holds the give-up of the round being played.
		GameObject wantedPoster = Builder.Make("wantedPoster", papers.transform);
		Wanted wanted = Builder.Add<Wanted>(wantedPoster);
		Put(wanted, wantedPoster.transform, "wantedName", "wantedDescription", "wantedBounty", "body", "hat", "scrape");
		wanted.scrape.enabled = false;
		ui.panelWanted = Builder.Make("panelWanted", papers.transform);
		Builder.Add<Animation>(ui.panelWanted);
		Btn("btGiveUpRound", ui.panelWanted.transform, ui, "ForceGameover");
		ui.panelQuests.SetActive(false);
		ui.panelStats.SetActive(false);
		ui.panelWanted.SetActive(false);

		// Windows and rewards.
		ui.windowTutorial01 = Inactive(Txt("windowTutorial01", c).gameObject);
		ui.windowTutorial02 = Inactive(Txt("windowTutorial02", c).gameObject);
		ui.windowStation = Inactive(Builder.Make("windowStation", c));
		Builder.Add<DisableOnTime>(ui.windowStation);
		ui.giftReward = Builder.Make("giftReward", c);
		Builder.Add<Animation>(ui.giftReward);
		ui.giftRewardText = Txt("giftRewardText", ui.giftReward.transform);
		Builder.Fill(ui);

		// The in-game purchase window: child 0 the panel holding the showcase.
		GameObject purchaser = Builder.Make("InGamePurchaser", c);
		InGamePurchaser igp = Builder.Add<InGamePurchaser>(purchaser);
		Transform panel = Builder.Make("panelPurchase", purchaser.transform).transform;
		Put(igp, panel, "productTitle", "productImage", "productPriceText", "productCurrencyText", "weaponPower", "weaponRange", "lifeCount");
		Btn("btBuyCurrency", panel, igp, "CurrencyPurchase");
		Btn("btBuyMoney", panel, igp, "Purchase");
		Btn("btClose", panel, game, "HidePurchaseWindow");
		panel.gameObject.SetActive(false);

		BuildGame(game, ui, c, bgMenus);
		Builder.Fill(missions, ui.panelQuests.transform);

		Builder.Fill(Builder.Add<Eagle>(Builder.Make("Eagle")));

		CameraController follow = Builder.Add<CameraController>(camGo);
		follow.target = hero.transform;
		follow.add = camGo.transform.position;

		// The rest of their fields, except those the game sets itself: the hero's animator (found on
		// the model) and horse, the level's gate, chest, gift, module, interior and purchase trigger.
		Fill(character, "animator", "horse");
		Fill(level, "levelGate", "goldChest", "gift", "lastModule", "currentInterior", "lastPurchaseTrigger");
	}

	// The game's windows (second chance, gold chest) and its background for the menus.
	static void BuildGame(Game game, MainUI ui, Transform c, GameObject bgMenus)
	{
		game.bgMenus = bgMenus;
		// Second chance: the small revive video hands over to the big one when a currency revive
		// is unaffordable; the give-up button ends the round.
		game.windowSecondChance = Builder.Make("windowSecondChance", c);
		Transform w = game.windowSecondChance.transform;
		Txt("secondChanceTitle", w, "SECOND CHANCE?");
		btShowVideo small = Video("btReviveSmall", w);
		btShowVideo big = Video("btReviveBig", w);
		small.revive = big.revive = big.isBigButton = true;
		small.bigButton = Inactive(big.gameObject);
		Btn("btGiveUp", w, ui, "ForceGameover");
		Inactive(game.windowSecondChance);
		game.windowChest = Builder.Make("windowChest", c);
		Txt("chestTitle", game.windowChest.transform, "GOLD CHEST");
		Video("btOpenChest", game.windowChest.transform).goldChest = true;
		Btn("btCloseChest", game.windowChest.transform, ui, "DisableObject", game.windowChest);
		UnlockAchievement found = Builder.Add<UnlockAchievement>(game.windowChest);
		found.achievementId = "YOUR_ACHIEVEMENT_ID_GOLD_CHEST";
		found.log = "Found a gold chest";
		Inactive(game.windowChest);
		Builder.Fill(game);
	}

	// Helpers ------------------------------------------------------------------------------

	static T Asset<T>(string name) where T : UnityEngine.Object
	{
		return (T)Builder.New(typeof(T), name, null);
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static Text Txt(string name, Transform parent, string text = "")
	{
		Text t = Builder.Add<Text>(Builder.Make(name, parent));
		t.text = text;
		return t;
	}

	static Image Img(string name, Transform parent)
	{
		return Builder.Add<Image>(Builder.Make(name, parent));
	}

	static Button Btn(string name, Transform parent, Component target = null, string method = null, object argument = null)
	{
		return Builder.MakeButton(name, parent, target, method, argument);
	}

	// A rewarded-video button: Image, Button and child 0 its label; a click shows the video.
	static btShowVideo Video(string name, Transform parent)
	{
		Button b = Btn(name, parent);
		Img("label", b.transform);
		btShowVideo video = Builder.Add<btShowVideo>(b.gameObject);
		Builder.Wire(b, video, "ShowVideo");
		return video;
	}

	static Transform Particles(string name, Transform parent, int count)
	{
		Transform t = Builder.Make(name, parent).transform;
		for (int i = 0; i < count; i++) Builder.Add<ParticleSystem>(Builder.Make(name + i, t));
		return t;
	}

	// Shop slots: a weapon slot chooses that type and model, an upgrade slot (type -1) upgrade
	// i + 1; then the shop equips it if owned, else shows its info window.
	static Transform[] Slots(string name, Transform parent, int count, Weapons weapons, int type)
	{
		Transform[] slots = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			Button slot = Btn(name + i, parent);
			if (type < 0) Builder.Wire(slot, weapons, "SetUpgrade", i + 1);
			else Builder.Wire(Builder.Wire(slot, weapons, "SetWeaponType", type), weapons, "SetWeaponModel", i);
			Builder.Wire(slot, weapons, type < 0 ? "SelectOrPurchaseUpgrade" : "SelectOrPurchaseWeapon");
			slots[i] = slot.transform;
			slots[i].localPosition = new Vector3(i * 150, 0, 0);
		}
		return slots;
	}

	static GameObject[] Prefabs(string name, int count)
	{
		GameObject[] prefabs = new GameObject[count];
		for (int i = 0; i < count; i++) prefabs[i] = Builder.Prefab(name + i);
		return prefabs;
	}

	static WeaponSelector Selector(string name, Transform parent, bool upgrade)
	{
		Image image = Img(name, parent);
		WeaponSelector s = Builder.Add<WeaponSelector>(image.gameObject);
		s.upgradeSelector = upgrade;
		s.weaponSelector = !upgrade;
		return s;
	}

	// Makes the named fields (or every element of the named arrays) as new objects under parent.
	static void Put(Component c, Transform parent, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = c.GetType().GetField(name);
			if (f.FieldType.IsArray)
			{
				Array a = (Array)f.GetValue(c);
				for (int i = 0; i < a.Length; i++) a.SetValue(Builder.New(f.FieldType.GetElementType(), name + "[" + i + "]", parent), i);
			}
			else f.SetValue(c, Builder.New(f.FieldType, name, parent));
		}
	}

	// Builder.Fill with the named fields left empty.
	static void Fill(Component c, params string[] empty)
	{
		foreach (string name in empty)
		{
			FieldInfo f = c.GetType().GetField(name);
			f.SetValue(c, f.FieldType == typeof(GameObject) ? unset : f.FieldType == typeof(Animator) ? unset.GetComponent<Animator>() : (object)unset.transform);
		}
		Builder.Fill(c);
		foreach (string name in empty) c.GetType().GetField(name).SetValue(c, null);
	}
}
