// Tests of the rules the jobs rest on (jobs.md, last paragraph), driven through the live gameplay
// scene that tests/Play.cs starts, calling the game's public members the way the game does.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using GooglePlayGames;
using StandIn;
using Xunit;

public class RuleTests
{
	const string Hit = "Enemy attacked Character";

	static Vector3 Tile(int x, int z) => new Vector3(x, 0, z);

	// The text a named object shows on screen ("name: text").
	static string Shown(Play p, string name)
	{
		string line = p.Screen().Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "));
		return line?.Substring(name.Length + 2);
	}

	// A later start on the same save after the test wrote `keys` (as an earlier run would have).
	static Play Saved(Play p, params (string key, int value)[] keys)
	{
		foreach (var (key, value) in keys) PlayerPrefs.SetInt(key, value);
		p.Start(tutorialDone: true);
		return p;
	}

	static void Swipes(Play p, string swipes)
	{
		foreach (string s in swipes.Split(' ', StringSplitOptions.RemoveEmptyEntries)) p.Do("swipe " + s, "wait 0.3");
	}

	// A bandit spawner at (x, z) in the module, as a duel level has it: the dueller carries a
	// revolver (range 4), so the ranges below do not depend on the random weapon draw.
	static Enemy SpawnDueller(Play p, int x, int z)
	{
		Level.manager.duel = true;
		GameObject spawner = new GameObject("spawner");
		spawner.transform.parent = Level.manager.lastModule;
		spawner.transform.position = Tile(x, z);
		spawner.AddComponent<Spawn>().enemy = true;
		p.Do("wait 0.04");
		Level.manager.duel = false;
		Enemy enemy = Host.Find<Enemy>();
		Assert.Equal(4, enemy.weaponRange);
		return enemy;
	}

	// A live copy of a prop that a module prefab holds (named as the builder names it), put in
	// the module in play at that place, as the level's own copy of the module would bring it.
	static Transform Copy(Transform module, string name, Vector3 place)
	{
		Transform prop = Enumerable.Range(0, module.childCount).Select(module.GetChild).First(t => t.name == name);
		Transform copy = UnityEngine.Object.Instantiate(prop);
		copy.parent = Level.manager.lastModule;
		copy.position = place;
		return copy;
	}

	// ------------------------------------------------------------------ Level.isTileFree

	[Theory]
	[InlineData(2, 2, false, true)]   // a free tile
	[InlineData(2, 3, false, false)]  // the safe's tile is not walkable
	[InlineData(0, 5, false, true)]   // the open exit is walkable for the hero...
	[InlineData(0, 5, true, false)]   // ...but closed to NPCs
	[InlineData(2, 2, true, true)]    // NPCs walk free tiles
	[InlineData(0, 0, true, false)]   // NPCs keep off the module's first tile (here also exitArea, never set) when the hero left it
	public void TileIsFreeForHeroOrNpc(int x, int z, bool npc, bool free)
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5", "swipe right", "wait 0.5");
		Assert.Equal(Tile(1, 0), Character.controller.currentPlayerTile);
		Assert.Equal(free, Level.manager.isTileFree(Tile(x, z), npc));
	}

	// ------------------------------------------------------------------ Enemy: range and direction

	[Theory]
	[InlineData("left", 2, 0, true)]       // 3 apart along x: a revolver reaches one tile less in x
	[InlineData("left left", 2, 0, false)] // 4 apart along x: out of reach, it walks toward the hero
	[InlineData("", 0, 4, true)]           // 4 apart along z: the full range
	[InlineData("", 0, 5, false)]          // 5 apart along z (it stands on the exit): walks
	public void AlignedEnemyShootsWithinItsRangeOnThatAxisElseWalksToward(string swipes, int x, int z, bool shoots)
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Swipes(p, swipes);
		Vector3 hero = Character.controller.currentPlayerTile;
		p.Log(clear: true);
		Enemy enemy = SpawnDueller(p, x, z);
		p.Do("wait 1.7");   // its first tick comes after 1 s
		Vector3 step = shoots ? Vector3.zero : new Vector3(Math.Sign(hero.x - x), 0, Math.Sign(hero.z - z));
		Assert.Equal(shoots, p.Log().Contains(Hit));
		Assert.Equal(Tile(x, z) + step, enemy.currentEnemyTile);
	}

	[Fact]
	public void AlertedEnemyWalksAlongTheAxisWithTheLongerDistance()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Swipes(p, "right up up");
		Enemy enemy = SpawnDueller(p, -1, 2);
		p.Do("wait 1.5");   // aligned 2 apart in x: it shoots, and from now on heads for the hero
		Assert.Contains(Hit, p.Log());
		Assert.Equal(Tile(-1, 2), enemy.currentEnemyTile);
		p.Do("swipe down", "wait 0.3");
		Assert.Equal(Tile(1, 1), Character.controller.currentPlayerTile);
		p.Do("wait 0.6");   // next tick: 2 apart in x (across x = 0), 1 in z, so it steps along x
		Assert.Equal(Tile(0, 2), enemy.currentEnemyTile);
	}

	[Fact]
	public void EnemyShotDuringTheHorsesSnortIsNotKickedToDeathAgain()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Copy(Level.manager.ranchModules[0], "horse", Tile(-1, 4));   // its trap is the tile on its right
		Enemy enemy = SpawnDueller(p, 0, 5);
		for (int i = 0; i < 40 && enemy.currentEnemyTile != Tile(0, 4); i++) p.Do("wait 0.05");
		Assert.Equal(Tile(0, 4), enemy.currentEnemyTile);   // on the trap: the horse snorts
		p.Do("tap", "wait 1");                              // the hero's shot kills it before the kick
		Assert.Equal(0, enemy.lifeCount);
		Assert.DoesNotContain("Enemy got kicked by a horse!", p.Log());
		Assert.Equal(0, Level.manager.enemyCount);
	}

	// ------------------------------------------------------------------ Animals and dancers

	[Fact]
	public void AnimalShotAgainAfterDeathIsNotCountedAgain_DancerJoinsTheDancersOnce()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 0.5");
		Transform chicken = Copy(Level.manager.ranchModules[0], "chicken", Tile(2, 2));
		Copy(Level.manager.cityModules[0], "dancer", Tile(-2, 2));
		p.Do("wait 0.1");
		Character hero = Character.controller;
		hero.Hit(chicken, hero.transform);   // the kill
		hero.Hit(chicken, hero.transform);   // another shot at the body
		Assert.Equal(1UL, PlayGamesPlatform.Instance.eventCounts[Events.killedChicken]);
		Assert.Single(Level.manager.dancers);
	}

	// ------------------------------------------------------------------ Stats: balance and records

	[Fact]
	public void BalanceCountsRewardsAndExpensesAndReportsEachAmountOnce()
	{
		using var p = Saved(new Play(), (CharDetails.bankBalance, 200 * CharDetails.standardSaveMultiplier));
		p.Do("press MainUI.StartGame");
		Assert.Equal("$200", Shown(p, "moneyCounter"));
		Stats.manager.ChangeBalance(50);    // loot, gifts, rewards
		Stats.manager.ChangeBalance(-30);   // a purchase with gold
		Stats.manager.ChangeBalance();      // only refreshes
		Assert.Equal("$220", Shown(p, "moneyCounter"));
		p.Log(clear: true);
		p.Do("press Game.PauseResume", "press MainUI.ForceGameover");
		string log = p.Log(clear: true);
		Assert.Contains("currency_economy {source: 50}", log);
		Assert.Contains("currency_economy {sink: 30}", log);
		Assert.Equal(220 * CharDetails.standardSaveMultiplier, PlayerPrefs.GetInt(CharDetails.bankBalance));
		Assert.Equal("GOLD: 20", Shown(p, "statsDescription[1]"));
		Assert.Contains("<color=#93d161>$50</color>", Shown(p, "statsNote"));
		p.Do("press MainUI.GoToMenu");      // saves again: nothing is reported twice
		Assert.DoesNotContain("currency_economy", p.Log());
	}

	[Fact]
	public void RecordsAreSavedWhenBeatenAndLifetimeTotalsCountTheRunOnce()
	{
		int m = CharDetails.standardSaveMultiplier;
		using var p = Saved(new Play(), (CharDetails.bestLevel, 2 * m), (CharDetails.killedBandits, 5 * m), ("ltLevels", 7), ("ltBandits", 10));
		p.Do("press MainUI.AuthenticateServices", "press MainUI.StartGame");   // signed in: scores go out
		Stats stats = Stats.manager;
		stats.completedLevels = 3;
		stats.killedBandits = 4;
		p.Log(clear: true);
		Game.manager.ChestReward();         // a save during the run
		string log = p.Log(clear: true);
		Assert.Equal(3 * m, PlayerPrefs.GetInt(CharDetails.bestLevel));
		Assert.Contains("Score 3 submitted to " + Leaderboards.levels, log);
		Assert.Equal(5 * m, PlayerPrefs.GetInt(CharDetails.killedBandits));
		Assert.DoesNotContain("NEW Killed Bandits record!", log);

		stats.completedLevels = 4;
		stats.killedBandits = 6;
		p.Do("press Game.PauseResume", "press MainUI.ForceGameover"); // the save at game over
		log = p.Log(clear: true);
		Assert.Equal(4 * m, PlayerPrefs.GetInt(CharDetails.bestLevel));
		Assert.Contains("Score 4 submitted to " + Leaderboards.levels, log);   // each new record goes out
		Assert.Equal(6 * m, PlayerPrefs.GetInt(CharDetails.killedBandits));
		Assert.Contains("Score 6 submitted to " + Leaderboards.bandits, log);
		Assert.Equal(11, PlayerPrefs.GetInt("ltLevels"));
		Assert.Equal(16, PlayerPrefs.GetInt("ltBandits"));

		p.Do("press MainUI.GoToMenu");      // a later save of the same round: no record is new
		log = p.Log();
		Assert.DoesNotContain("record!", log);
		Assert.DoesNotContain("submitted", log);
	}

	// ------------------------------------------------------------------ Stats.ShowStats: the big comment

	[Theory]
	[InlineData(0, 1, 1, "a bandit</color>, <color=#FF4C4CFF>1 innocent", "Sheriff was an incompetent!")]
	[InlineData(0, 2, 5, "2 bandits</color>, <color=#FF4C4CFF>5 innocents", "Sheriff was a monster!")]
	[InlineData(0, 0, 0, "no bandits</color>, <color=#FF4C4CFF>no innocents", "Sheriff was a coward!")]
	[InlineData(0, 10, 0, "10 bandits", "Sheriff was a good man!")]      // a hero needs more than 10
	[InlineData(2, 11, 2, "11 bandits", "Katie was a heroine!")]
	[InlineData(2, 5, 2, "5 bandits", "Katie was a good woman!")]
	public void StatsPageCommentJudgesTheRound(int chosenChar, int bandits, int innocents, string counts, string verdict)
	{
		using var p = Saved(new Play(), ("chosenChar", chosenChar));
		p.Do("press MainUI.StartGame");
		Stats.manager.killedBandits = bandits;
		Stats.manager.killedInnocents = innocents;
		p.Do("press Game.PauseResume", "press MainUI.ForceGameover");
		string note = Shown(p, "statsNote");
		Assert.StartsWith("The " + CharDetails.names[chosenChar] + " killed <color=#FF4C4CFF>" + counts + "</color>", note);
		Assert.EndsWith(". The " + verdict, note);
	}

	// ------------------------------------------------------------------ IAPmanager

	[Theory]
	[InlineData("meelee01", 1, true)]    // Machete brings the machete (w20)
	[InlineData("meelee01", 2, false)]   // Katie brings no weapon
	[InlineData("meelee02", 3, true)]    // Butcher: w21
	[InlineData("horse01", 4, true)]     // Tomahawk: the horse upgrade
	[InlineData("upgrade01", 9, true)]   // Gunslingirl: dual guns
	[InlineData("", 16, false)]          // Gunslinger without dual guns
	[InlineData("shotgun04", 17, true)]  // Priest: any shotgun
	[InlineData("", 8, false)]           // Chief without a shotgun
	[InlineData("meelee03", 10, true)]   // Blacksmith: w22
	[InlineData("meelee04", 11, true)]   // Miner: w23
	[InlineData("shotgun01", 12, false)] // Rayen brings nothing
	public void CharacterIsOnPromoWhenItsWeaponIsOwned(string bought, int character, bool promo)
	{
		using var p = new Play();
		if (bought != "") UnityPurchasing.TestReportPurchase(bought);
		Assert.Equal(promo, IAPmanager.isCharacterPromo(character));
	}

	[Theory]
	[InlineData("promo_char06", true, "char06=1 u1=5 cw=0 cwm=0 cu=1")]
	[InlineData("char02", false, "char02=1 w20=5 cw=0")]   // before any game: owned, not equipped
	[InlineData("shotgun03", true, "w12=5 cw=1 cwm=2")]
	[InlineData("upgrade04", true, "u4=5 h0=5 ch=0")]
	[InlineData("promo_horse03", true, "u4=5 h2=5 ch=2 cu=4")]
	public void PurchaseUnlocksTheProductAndWhatItBrings(string product, bool started, string saved)
	{
		using var p = new Play();
		if (started) p.Do("press MainUI.StartGame");
		UnityPurchasing.TestReportPurchase(product);
		foreach (string pair in saved.Split(' '))
		{
			string[] kv = pair.Split('=');
			Assert.True(int.Parse(kv[1]) == PlayerPrefs.GetInt(kv[0]), pair + " expected, got " + PlayerPrefs.GetInt(kv[0]));
		}
		Assert.Equal(started && product.Contains("char"), p.Log().Contains("Character purchased: " + product.Replace("promo_", "")));
	}

	[Fact]
	public void UnpaidInLevelPurchaseIsNotGrantedByALaterGoldPurchase()
	{
		using var p = JobTests2.Returning(gold: 600);
		p.Do("press MainUI.StartGame", "wait 1").Do(JobTests2.Walk("up", "up", "up", "left", "left", "up"));
		p.Do("press btBuyMoney");                            // the shotgun trigger's window: the store answers unpaid
		Assert.Contains("Store: purchase of shotgun01 not paid", p.Log());
		p.Do("press Game.PauseResume", "press btHome", "wait 1", "press btCharacters", "wait 1", "press slot3", "press btBuyCurrency");
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("char03"), PlayerPrefs.GetInt("w10")));
		Assert.DoesNotContain("Weapon purchased", p.Log());
	}

	// ------------------------------------------------------------------ Wanted: draw and reload

	static (int name, int last, int crime, int bounty) Poster() =>
		(PlayerPrefs.GetInt("wtdFn"), PlayerPrefs.GetInt("wtdLn"), PlayerPrefs.GetInt("wtdCrm"), PlayerPrefs.GetInt("wtdBty"));

	// The five full names have no last name and their own crime; the others a last name and a
	// crime from 5 on. The bounty shown is the saved one's.
	static void AssertDrawn(Play p, (int name, int last, int crime, int bounty) poster)
	{
		Assert.Equal(1, PlayerPrefs.GetInt("wanted"));
		if (poster.name < 5) Assert.Equal((0, poster.name), (poster.last, poster.crime));
		else Assert.True(poster.last >= 1 && poster.crime >= 5, "last name " + poster.last + ", crime " + poster.crime);
		Assert.Equal("$" + new[] { 25, 40, 60 }[poster.bounty], Shown(p, "wantedBounty"));
	}

	[Fact]
	public void PosterIsDrawnOnceKeptAcrossStartsAndNeverRepeatsTheName()
	{
		using var p = new Play(seed: 5);
		var first = Poster();
		AssertDrawn(p, first);
		string name = Shown(p, "wantedName"), crime = Shown(p, "wantedDescription");

		p.Log(clear: true);
		p.Start(seed: 9, tutorialDone: true);  // reload: the same poster
		Assert.Contains("Loading Wanted poster!", p.Log());
		Assert.Equal((name, crime), (Shown(p, "wantedName"), Shown(p, "wantedDescription")));

		// The same start on a save whose last outlaw had the name this draw picks first.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("wtdFn", first.name);
		p.Start(seed: 5, tutorialDone: true);
		var next = Poster();
		Assert.NotEqual(first.name, next.name);
		AssertDrawn(p, next);
	}

	[Theory]
	[InlineData(2, 0, 2, 2, 1, "Otis Fairbanks", "Bodybuilding is making him a dangerous man", "$60")]
	[InlineData(16, 1, 11, 1, 0, "Bob Smith", "Serial Chicken Killer", "$40")]
	public void SavedPosterIsShownAsSaved(int name, int last, int crime, int bounty, int noHat, string shownName, string shownCrime, string shownBounty)
	{
		using var p = Saved(new Play(), ("wanted", 1), ("wtdFn", name), ("wtdLn", last), ("wtdCrm", crime), ("wtdBty", bounty), ("wtdHHat", noHat));
		Assert.Equal(shownName, Shown(p, "wantedName"));
		Assert.Equal(shownCrime, Shown(p, "wantedDescription"));
		Assert.Equal(shownBounty, Shown(p, "wantedBounty"));
		Assert.Equal(noHat != 1, Wanted.manager.hat.enabled);
	}

	// ------------------------------------------------------------------ Gift intervals

	static void LastGift(TimeSpan ago) => PlayerPrefs.SetString("lts", DateTime.Now.Subtract(ago).ToBinary().ToString());

	[Theory]
	[InlineData(0, 6)]
	[InlineData(1, 30)]
	[InlineData(2, 60)]
	[InlineData(3, 180)]
	[InlineData(4, 360)]
	public void GiftTimerNotificationAndAvailabilityAgreeOnTheNextInterval(int level, int minutes)
	{
		using var p = new Play();
		PlayerPrefs.SetInt("gl", level);
		LastGift(TimeSpan.FromHours(7));
		Saved(p, ("hfg", 100));
		p.Do("press MainUI.StartGame", "wait 0.5");
		Assert.NotNull(Level.manager.gift);     // the bank start: the gift waits
		Swipes(p, "up up right");               // onto the gift's tile: taken
		TimeSpan interval = TimeSpan.FromMinutes(minutes);
		Assert.Equal(level + 1, PlayerPrefs.GetInt("gl"));
		Assert.Contains("scheduled in " + interval + ":", p.Log());
		Assert.InRange(TimeSpan.Parse(Shown(p, "giftTimer")), interval - TimeSpan.FromSeconds(5), interval);
		Assert.False(Game.manager.isGiftAvailable());

		LastGift(interval - TimeSpan.FromSeconds(30));
		p.Do("wait 0.1");
		Assert.InRange(TimeSpan.Parse(Shown(p, "giftTimer")), TimeSpan.FromSeconds(25), TimeSpan.FromSeconds(30));
		Assert.Null(Level.manager.gift);
		Assert.False(Game.manager.isGiftAvailable());

		LastGift(interval + TimeSpan.FromSeconds(1));
		p.Do("wait 0.1");
		Assert.NotNull(Level.manager.gift);     // the timer ran out: the gift shows again
		Assert.True(Game.manager.isGiftAvailable());
	}

	// ------------------------------------------------------------------ Audio: the music-lover timer

	[Fact]
	public void MusicStoppedBefore30SecondsGivesNoMusicLover()
	{
		using var p = new Play();
		Audio.manager.Play("saloonTheme");  // as the saloon's piano starts it
		p.Do("wait 6");
		Audio.manager.Stop("saloonTheme");  // as the piano, the musician or the next level stops it
		p.Do("wait 30");
		Assert.DoesNotContain("Listened to the piano", p.Log());
		Assert.DoesNotContain("ACHIEVEMENT_MUSIC_LOVER_ID", PlayGamesPlatform.Instance.achievements.Keys);
	}

	// ------------------------------------------------------------------ ObjectPool

	[Fact]
	public void PoolHandsBackAnInactiveInstanceMadeBefore()
	{
		using var p = new Play();
		ObjectPool pool = ObjectPool.manager;
		Transform gold = pool.loot[2];
		Transform a = pool.request(gold, Tile(1, 1), Vector3.zero);
		Transform b = pool.request(gold, Tile(2, 1), Vector3.zero);
		Assert.NotSame(a, b);                   // the first is still in use
		Assert.True(a.gameObject.activeSelf && b.gameObject.activeSelf);

		a.parent = Level.manager.lastModule;    // dropped on a shelf, then picked up
		a.gameObject.SetActive(false);
		Transform c = pool.request(gold, Tile(-1, 2), new Vector3(0, 90, 0));
		Assert.Same(a, c);
		Assert.True(c.gameObject.activeSelf);
		Assert.Null(c.parent);
		Assert.Equal(Tile(-1, 2), c.position);
		Assert.Equal(90f, c.eulerAngles.y, 3);

		b.gameObject.SetActive(false);          // picked up, then gone with its module
		UnityEngine.Object.Destroy(b.gameObject);
		p.Do("wait 0.1");
		Transform d = pool.request(gold, Tile(2, 2), Vector3.zero);
		Assert.True(d != null && d != a && d.gameObject.activeSelf);
	}
}
