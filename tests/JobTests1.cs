// One test for each of jobs 1-12 of ../shared/jobs.md, played through the start's typed commands
// (tests/Play.cs) and checked on what the player sees (screen, log, the hero's place) or on the save.
// The small helpers below only choose the next command from what is on screen, as a player would:
// walk the shortest way over free tiles, shoot whoever stands in line and in range. Where a test
// needs a later level, the way there (Travel) is played with the game's god mode on, so that the
// random fights on the way cannot end the round before the checked part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using StandIn;

public class JobTests1
{
	static Character Hero => Character.controller;
	static Level Lv => Level.manager;

	[Fact]
	public void Job01_StartAndMenu_FirstStartGrantsGoldOnce_SecondStartKeepsTheSave()
	{
		using var p = new Play(tutorialDone: false);
		string first = p.Screen();
		Assert.Contains("moneyCounter: $150", first);
		Assert.Equal(150, PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier);
		Assert.Equal(1, PlayerPrefs.GetInt("wanted"));
		Assert.Contains("Store: initialized", p.Log());
		PlayerPrefs.SetInt("audio", 1);                  // the tutorial hides the settings: saved as a later run would

		p.Start(tutorialDone: true);
		p.Do("wait 1");
		string second = p.Screen();
		Assert.Contains("moneyCounter: $150", second);
		Assert.Contains(Line(first, "wantedName"), second);
		Assert.Contains("Loading Wanted poster!", p.Log());
		Assert.False(MainUI.manager.btAudio.GetChild(1).gameObject.activeSelf);
		Assert.Contains("Player authenticated", p.Log());
		Assert.True(MainUI.manager.serviceButtons.activeSelf);
	}

	[Fact]
	public void Job02_Tutorial_ThreeStepsThenLevelOneWithTheFlagSaved()
	{
		using var p = new Play(tutorialDone: false);
		p.Do("press MainUI.StartGame", "wait 0.5", "tap"); // the target 3 tiles ahead
		Exit(p);
		Walk(p, "up up");
		p.Do("aim left", "wait 0.5");                     // the toilet, someone sits inside
		Assert.True(MainUI.manager.windowTutorial01.activeSelf);
		Exit(p);
		Walk(p, "up up");
		p.Do("aim left", "aim right", "wait 0.5");        // two targets 4 tiles away
		Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
		Exit(p);

		string log = p.Log();
		foreach (string step in new[] { "tutorial01", "tutorial02", "tutorial03" })
			Assert.Contains("NEW TUTORIAL: " + step, log);
		Assert.Contains("Target down! 1 left", log);
		Assert.Equal(2, Count(log, "Target down! 0 left"));
		Assert.Contains("LEVEL: 1 (city", log);
		Assert.Contains("sign: Level 1", p.Screen());
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
	}

	[Fact]
	public void Job03_Walk_OneTileOnFreeTilesOnly_DoorsSwitchInside()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Walk(p, "left left");                             // the bank's bottom row
		Assert.Equal(new Vector3(-2, 0, 0), Hero.transform.position);
		Walk(p, "up left");                               // the banker above, no tile on the left
		Assert.Equal(new Vector3(-2, 0, 0), Hero.transform.position);

		Assert.True(Travel(p, () => Lv.lastModule.name == "city02"));
		Transform door = Lv.doorTiles[0];
		Assert.True(WalkTo(p, Tile(door) + Vector3.back), "door not reached");
		Walk(p, "up");
		Assert.Equal(Tile(door), Hero.transform.position);
		Assert.True(door.GetChild(0).gameObject.activeSelf);  // interior
		Assert.False(door.GetChild(1).gameObject.activeSelf); // exterior
		Walk(p, "down");
		Assert.False(door.GetChild(0).gameObject.activeSelf);
		Assert.True(door.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void Job04_Shoot_AlongTheFacingUpToTheWeaponRange()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Exit(p);                                          // the station
		Walk(p, "up up up up right");
		Transform demo = Lv.targetList.First(t => Tile(t) == Hero.currentPlayerTile + 5 * Vector3.left);
		p.Log(clear: true);
		p.Do("aim left", "wait 0.5");                     // a demo character 5 tiles left
		Assert.DoesNotContain("Player attacked", p.Log());

		Walk(p, "left");
		p.Do("tap", "wait 0.5");                          // 4 tiles: in the revolver's range
		Assert.Contains("Player attacked " + demo.name, p.Log());
		Assert.Equal("fall", demo.GetChild(0).GetComponent<Animator>().lastTrigger);
	}

	[Fact]
	public void Job05_Enemies_WalkShootTheHeroAndTheLastOneOpensTheGate()
	{
		using var p = new Play();
		ToLevelOne(p);
		var spawned = Bandits().Select(Tile).ToList();
		Assert.NotEmpty(spawned);
		p.Log(clear: true);
		WaitFor(p, "Player took");
		Assert.NotEqual(spawned, Bandits().Select(Tile).ToList());
		Assert.Contains("Enemy attacked Character", p.Log());
		Assert.True(Hero.lifeCount < 3);

		Game.manager.godMode = true;                      // from here on only the gate matters
		Assert.True(Fight(p, Bandit));
		Assert.Contains("Level cleared", p.Log());
		Exit(p);
		Assert.Contains("LEVEL: 2", p.Log());
	}

	[Fact]
	public void Job06_Levels_TheNextModuleComes13TilesAheadWithItsTitle()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Assert.Contains("sign: Bank", p.Screen());        // a gift waits: the round starts in the bank
		Exit(p);                                          // left from the bank's row z 4
		Assert.Equal(new Vector3(0, 0, 4 + 13), Hero.transform.position);
		string screen = p.Screen();
		Assert.Contains("sign: Station 0", screen);
		Assert.Contains("sign: Bank", screen);            // the old module goes 3 s later
		p.Do("wait 1");
		Assert.DoesNotContain("sign: Bank", p.Screen());

		Exit(p);
		Assert.Contains("sign: Level 1", p.Screen());
	}

	[Fact]
	public void Job07_NPCs_CiviliansWanderThenPanicWhenShootingStarts()
	{
		using var p = new Play();
		Assert.True(Travel(p, () => Lv.lastModule.name.StartsWith("city")));
		var people = Lv.civillians.Where(c => !c.banker && !c.onToilet).ToList();
		Assert.NotEmpty(people);
		var before = people.Select(c => Tile(c.transform)).ToList();
		p.Do("wait 3");
		Assert.NotEqual(before, people.Select(c => Tile(c.transform)).ToList());

		p.Do("tap", "wait 2");
		Assert.Contains(people, c => Trigger(c) == "run");
	}

	[Fact]
	public void Job08_LootAndMoney_PickedUpOnItsTileCountedAndSaved()
	{
		using var p = new Play();
		Assert.True(Travel(p, () => Loot().Count > 0));   // a killed bandit may drop loot
		int before = Money(p);
		Assert.True(WalkTo(p, Tile(Loot()[0])), "loot not reached");
		p.Do("wait 0.5");
		int after = Money(p);
		Assert.True(after > before, "$" + before + " then $" + after);
		Assert.Contains("Got ", p.Log());

		p.Do("press Game.PauseResume", "press MainUI.ForceGameover");
		Assert.Equal(after, PlayerPrefs.GetInt(CharDetails.bankBalance) / CharDetails.standardSaveMultiplier);
	}

	[Fact]
	public void Job09_Death_SecondChanceByVideoOnce_ThenGameOverStatsAndRestart()
	{
		using var p = new Play();
		ToLevelOne(p);
		WaitFor(p, "Second chance?");
		Assert.Contains("SECOND CHANCE?", p.Screen());
		p.Do("press btShowVideo.ShowVideo", "ad watch");
		Assert.Contains("SECOND CHANCE!", p.Log());
		Assert.Equal(1, Hero.lifeCount);

		WaitFor(p, "GAME OVER!");
		string screen = p.Screen();
		Assert.Contains("levelTitle: DIED ON", screen);
		Assert.Contains("statsNote: The Sheriff killed ", screen);
		Assert.Contains("The Sheriff was a", screen);
		Assert.Contains("bestLevelTitle: BUT BROKE A RECORD!", screen);
		int level = int.Parse(Line(screen, "statsDescription[0]").Split(new[] { "Level " }, StringSplitOptions.None)[1].Split('<')[0]);
		Assert.Equal(level, PlayerPrefs.GetInt(CharDetails.bestLevel) / CharDetails.standardSaveMultiplier);
		Assert.Contains("Score " + level + " submitted to " + Leaderboards.levels, p.Log());

		p.Do("key Escape", "wait 0.1");
		string scene = Lines(p.Log()).Last(l => l.StartsWith("Loading scene ")).Substring("Loading scene ".Length);
		Assert.Equal(scene, Host.activeScene);
	}

	[Fact]
	public void Job10_PauseAndPapers_PagesBySwipeAndKeysWhilePaused()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5", "press Game.PauseResume");
		Assert.Contains("Game paused", p.Log());
		string paused = p.Screen();
		Assert.Contains("wantedName:", paused);
		Assert.Contains("questTexts[0]:", paused);

		p.Log(clear: true);
		p.Do("key A", "key D", "swipe right", "swipe left");
		Assert.Equal(new[] { "Showing Quests", "Showing Stats", "Showing Quests", "Showing Stats" },
			Lines(p.Log()).Where(l => l.Contains("Showing")).Select(l => l.Contains("Quests") ? "Showing Quests" : "Showing Stats"));
		Assert.Equal(Vector3.zero, Hero.transform.position);

		p.Do("press Game.PauseResume");
		Assert.Contains("Game resumed", p.Log());
		Assert.DoesNotContain("questTexts[0]:", p.Screen());
		p.Log(clear: true);
		p.Do("key A", "swipe up", "wait 0.2");
		Assert.DoesNotContain("Showing", p.Log());
		Assert.Equal(Vector3.forward, Hero.transform.position);

		// The give-up is on the page shown only while paused, not after game over.
		p.Do("press Game.PauseResume", "press btGiveUpRound");
		Assert.Contains("GAME OVER!", p.Log());
		Assert.DoesNotContain("button: btGiveUpRound", p.Screen());
	}

	[Fact]
	public void Job11_Quests_ProgressAndCompletionFromThisRound_NewQuestsByVideo()
	{
		using var p = new Play();
		PlayerPrefs.SetInt("q0", 5);                      // saved quest: Clear 3 scenarios
		PlayerPrefs.SetInt("qg0", 3);
		p.Start();
		p.Do("press MainUI.StartGame", "wait 0.5", "press Game.PauseResume", "key A", "press btNewQuests");
		Assert.Contains("no shown button named btNewQuests", p.Log());   // hidden until game over
		string shown = p.Screen();
		Assert.Contains("questTexts[0]: Clear 3 scenarios", shown);
		Assert.Contains("questProgress[0]: 0/3", shown);
		Assert.Contains("questTexts[2]:", shown);

		p.Do("press Game.PauseResume");
		Assert.True(Travel(p, () => Lv.levelCount == 1)); // bank, station, level 1: 2 cleared
		p.Do("press Game.PauseResume", "key A", "wait 1");
		Assert.Contains("questProgress[0]: 2/3", p.Screen());
		p.Do("press Game.PauseResume");
		Assert.True(Travel(p, () => Lv.levelCount == 2));
		p.Do("press Game.PauseResume", "key A", "wait 1");
		Assert.Contains("Quest completed: Clear 3 scenarios", p.Log());
		Assert.Contains("questProgress[0]: 3/3", p.Screen());
		Assert.Equal(1, PlayerPrefs.GetInt("qd0"));

		p.Do("press MainUI.ForceGameover", "key A", "press btNewQuests", "ad watch", "wait 1.5");
		Assert.Contains("New quests sorted", p.Log());
		Assert.Equal(0, PlayerPrefs.GetInt("qd0"));
		Assert.NotEqual(Quests(shown), Quests(p.Screen()));
	}

	[Fact]
	public void Job12_WantedPoster_KillingTheOutlawPaysTheBountyAndANewPosterComes()
	{
		using var p = new Play();
		string poster = Line(p.Screen(), "wantedName");
		int bounty = int.Parse(Line(p.Screen(), "wantedBounty").Split('$')[1]);
		Assert.True(Travel(p, () => Lv.wanted == 1));     // the outlaw walks among the civilians
		Civilian outlaw = Lv.civillians.FirstOrDefault(c => c.wanted);
		Assert.NotNull(outlaw);
		Assert.True(Fight(p, t => t == outlaw.transform || (Bandit(t) && outlaw.lifeCount > 0)));
		int money = Money(p);                             // the bounty comes a second after the kill
		p.Do("wait 1.5");
		Assert.Contains("wantedBounty: Dead", p.Screen());
		Assert.Equal(money + bounty, Money(p));
		Assert.Equal(0, PlayerPrefs.GetInt("wanted"));

		p.Start();
		Assert.Contains("New Wanted poster!", p.Log());
		Assert.DoesNotContain(poster, p.Screen());
	}

	// Helpers: reading the screen -------------------------------------------------------------

	internal static string[] Lines(string text) => text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

	internal static string Line(string screen, string name) => Lines(screen).First(l => l.StartsWith(name + ": "));

	static string Quests(string screen) => string.Join("\n", Lines(screen).Where(l => l.StartsWith("questTexts")));

	static int Money(Play p) => int.Parse(Line(p.Screen(), "moneyCounter").Split('$')[1]);

	static int Count(string text, string part) => Lines(text).Count(l => l.Contains(part));

	static string Trigger(Component c) => c.transform.GetChild(0).GetChild(0).GetComponent<Animator>().lastTrigger;

	internal static Vector3 Tile(Transform t) => new Vector3((float)Math.Round(t.position.x), 0, (float)Math.Round(t.position.z));

	static bool Bandit(Transform t) => t.tag == "Enemy";

	static List<Transform> Bandits() => Lv.targetList.Where(t => t != null && Bandit(t)).ToList();

	internal static List<Transform> Loot() => Lv.lootInScene.Where(l => l != null && l.name != "hat").ToList();

	static void WaitFor(Play p, string logLine)
	{
		for (int i = 0; i < 240 && !p.Log().Contains(logLine); i++) p.Do("wait 0.5");
		Assert.Contains(logLine, p.Log());
	}

	// Helpers: playing ------------------------------------------------------------------------

	static string Dir(Vector3 d) => d.x > 0 ? "right" : d.x < 0 ? "left" : d.z > 0 ? "up" : "down";

	static string Facing()
	{
		Vector3 f = Hero.transform.GetChild(0).rotation * Vector3.forward;
		return Dir(new Vector3((float)Math.Round(f.x), 0, (float)Math.Round(f.z)));
	}

	static void Walk(Play p, string dirs)
	{
		foreach (string d in dirs.Split(' ')) p.Do("swipe " + d, "wait 0.2");
	}

	// Shoots the nearest foe in line and in range, else steps toward a place in line; true once none is left.
	static bool Fight(Play p, Func<Transform, bool> foe)
	{
		for (int i = 0; i < 300 && Hero.lifeCount > 0; i++)
		{
			var foes = Lv.targetList.Where(t => t != null && foe(t)).Select(Tile).ToList();
			if (foes.Count == 0) return true;
			Func<Vector3, Vector3, bool> inLine = (at, f) => (at.x == f.x || at.z == f.z) && (f - at).magnitude <= Hero.weaponRange;
			Vector3 here = Hero.currentPlayerTile;
			var aim = foes.Where(f => inLine(here, f)).OrderBy(f => (f - here).magnitude).ToList();
			Vector3 step = aim.Count > 0 ? Vector3.zero : FirstStep(here, t => !Lv.lastTile.Any(e => Tile(e) == t) && foes.Any(f => inLine(t, f)));
			string shot = aim.Count == 0 ? null : Dir(aim[0] - here) == Facing() ? "tap" : "aim " + Dir(aim[0] - here);
			p.Do(shot ?? (step != Vector3.zero ? "swipe " + Dir(step) : "wait 0.2"));
		}
		return false;
	}

	// Walks the shortest way over free tiles to the goal; true once there.
	internal static bool WalkTo(Play p, Vector3 goal) => WalkTo(p, t => t == goal, () => Hero.transform.position == goal);

	static bool WalkTo(Play p, Func<Vector3, bool> goal, Func<bool> done)
	{
		for (int i = 0; i < 60 && !done() && Hero.lifeCount > 0; i++)
		{
			Vector3 step = FirstStep(Hero.currentPlayerTile, goal);
			p.Do(step == Vector3.zero ? "wait 0.5" : "swipe " + Dir(step), "wait 0.2");
		}
		return done();
	}

	static Vector3 FirstStep(Vector3 from, Func<Vector3, bool> goal)
	{
		var free = new HashSet<Vector3>(Lv.freeTiles);
		// Posters pause the round, triggers open the shop, traps hurt: a player steps around them.
		free.ExceptWith(Lv.poster.Concat(Lv.triggerList).Concat(Lv.trapList).Where(t => t != null).Select(Tile));
		var first = new Dictionary<Vector3, Vector3> { [from] = Vector3.zero };
		var queue = new Queue<Vector3>(new[] { from });
		while (queue.Count > 0)
		{
			Vector3 at = queue.Dequeue();
			if (at != from && goal(at)) return first[at];
			foreach (Vector3 d in new[] { Vector3.forward, Vector3.left, Vector3.right, Vector3.back })
			{
				Vector3 next = at + d;
				if (first.ContainsKey(next) || !free.Contains(next)) continue;
				first[next] = at == from ? d : first[at];
				queue.Enqueue(next);
			}
		}
		return Vector3.zero;
	}

	// Walks through the open gate until the next module is built, then waits for the slide in.
	static bool Exit(Play p)
	{
		Transform module = Lv.lastModule;
		bool done = WalkTo(p, t => Lv.lastTile.Any(e => Tile(e) == t), () => Lv.lastModule != module);
		p.Do("wait 2");
		return done;
	}

	// The way to a later level, module or sight: clears levels (starting the round if needed) until
	// arrived() holds. The way is not what the calling test checks, so the hero is unhurt from here on.
	internal static bool Travel(Play p, Func<bool> arrived)
	{
		if (!Game.manager.hasStarted) p.Do("press MainUI.StartGame", "wait 0.5");
		Game.manager.godMode = true;
		for (int i = 0; i < 30 && !arrived(); i++)
			if (!Fight(p, Bandit) || arrived() || !Exit(p)) break;
		return arrived();
	}

	// From the start through the bank and the station, which hold no bandits.
	static void ToLevelOne(Play p)
	{
		p.Do("press MainUI.StartGame", "wait 0.5");
		Exit(p);
		Exit(p);
		Assert.Equal(1, Lv.levelCount);
	}
}
