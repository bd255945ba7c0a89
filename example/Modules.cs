// The level modules and the object pool's prefabs and assets, built in code as the engine's
// prefab files would hold them.
//
// A module is a small text grid, one character a tile, one unit apart. The top row is the far
// end (+z, where the hero walks on a swipe up), columns run left to right (+x); 'S' is the entry
// tile at the module's origin, where the hero stands at the start and where he lands when the
// module is built 13 tiles ahead (Level.firstTilePosition). Child 0 of every module is its gate
// (children: 0 the sign TextMesh, 1 the open gate, 2 the closed gate), standing at the exit.
//
// Legend ('.' under a prop means the prop's tile is walkable once the prop is gone):
//   ' ' nothing   '#' wall or building   '.' tile   'S' entry tile
//   'E' exit tile (leads to the module's first themes)   'F' exit tile (its second themes)
//   'p' tile with a wanted poster   'd' door tile (its interior: 'I' floor, 'J' bandit inside;
//       outside, a building stands on the interior cells)   '1' '2' the two buildings that
//       SwitchBuildings may swap (same shape)
//   'B' bandit spawn .   'C' civilian spawn .   'b' banker .
//   'X' box .   'O' bomb barrel .   'G' gold nugget .   'T' toilet .   'K' cactus   'R' rock
//   'V' safe   'W' well   'P' piano   'M' musician   'D' dancer
//   'c' chicken .   'r' rat .   'o' cow .   'y' coyote .   'h' horse (kicks on the tile to its right)
//   'a' bear trap .   's' snake .   'n' weapon giver .   't' tutorial target (stays fallen)
//   'u' purchase trigger . (the module's next spec: "w T M" weapon, "u N" upgrade, "h N" horse)
//   'Z' random demo character (buy on the tile below)   'z' demo character (strikes the tile
//       to its right)   'q' gold chest   'g' bank gift (take it on the tile below)
using System.Linq;
using UnityEngine;

public static class Modules
{
	static ObjectPool pool;
	static GameObject[] demoChars;

	public static void Build(Level level, ObjectPool objectPool)
	{
		pool = objectPool;
		BuildPool();
		demoChars = new GameObject[5];
		for (int i = 0; i < demoChars.Length; i++) demoChars[i] = DemoCharacter(i + 1);

		level.tutorialModules = new[] {
			Module("tutorial01", "", "", null,
				"  #E#  ",
				"  ...  ",
				"  .t.  ",
				"  ...  ",
				"  ...  ",
				"  .S.  "),
			// The toilet step comes second: Level.tutorial is already false while the third step is
			// built, and only in the tutorial does the toilet always seat a civilian and explain.
			Module("tutorial02", "", "", null,
				"  #E#  ",
				"  ...  ",
				"T....  ",
				"  ...  ",
				"  .S.  "),
			Module("tutorial03", "c", "", null,
				"   #E#   ",
				"   ...   ",
				"t.......t",
				"   ...   ",
				"   .S.   "),
		};
		level.bankModules = new[] {
			Module("bank", "cd", "", null,
				"   #E#   ",
				"  .....  ",
				" #V..gV# ",
				"  .....  ",
				"  b....  ",
				"  ..S..  "),
		};
		level.checkpointModules = new[] {
			Module("station01", "cdr", "", new[] { "w 1 0", "u 2", "h 1" },
				"    #E#    ",
				"  .......  ",
				" Z.u...u.Z ",
				" ......... ",
				" zK...u..q ",
				"   .....   ",
				"    .S.    "),
			Module("station02", "cdr", "", new[] { "w 0 1", "w 2 1", "u 3" },
				"    #E#    ",
				"  ..u.u..  ",
				" Z.......Z ",
				" .W.....R. ",
				" ..u...... ",
				"   .....   ",
				"    .S.    "),
		};
		level.cityModules = new[] {
			Module("city01", "cd", "", null,
				"11  #E#  22",
				"11 ..... 22",
				"  .B...B.  ",
				" P.......M ",
				" D.D..Cp.D ",
				"  .......  ",
				" T..C....X ",
				"  ...S...  "),
			Module("city02", "c", "m", null,
				" #E##F# IIII",
				" ...... IJII",
				" .B...B IIII",
				" ......  #d#",
				"22.C..C.....",
				"22..p.....11",
				" X..T.....11",
				"  ...S...   "),
		};
		level.mineModules = new[] {
			Module("mine01", "md", "", null,
				"  ##E##  ",
				" G.....G ",
				" R.B.B.R ",
				" ..O.... ",
				" X.....X ",
				" R.n...R ",
				"  ..S..  "),
			Module("mine02", "cd", "m", null,
				" #E###F# ",
				" .......G",
				"RG.B...OR",
				" ..X.B.. ",
				" O.....X ",
				" R.....R ",
				"   .S.   "),
		};
		level.desertModules = new[] {
			Module("desert01", "cdr", "", null,
				"   #E#   ",
				" K.....K ",
				" ..B.B.. ",
				" R..y..s ",
				" ....K.. ",
				" K.s...R ",
				"   .S.   "),
			Module("desert02", "cd", "r", null,
				" #E###F# ",
				" ....... ",
				"K.B...B.K",
				" ..K.... ",
				" y.....R ",
				" R..K..K ",
				"   .S.   "),
		};
		level.ranchModules = new[] {
			Module("ranch01", "cd", "", null,
				"   #E#   ",
				" c.....o ",
				" ..B.B.. ",
				" h...a.. ",
				" ..r...c ",
				" X.a...X ",
				"   .S.   "),
			Module("ranch02", "cd", "m", null,
				" #E###F# ",
				" ....... ",
				" .B...B. ",
				"o..c..h. ",
				" ..a...r ",
				" X.c...a ",
				"   .S.   "),
		};
		level.duelModules = new[] {
			Module("duel00", "cdr", "", null,
				"   #E#   ",
				"  R...R  ",
				"  ..B..  ",
				"  .....  ",
				"  .....  ",
				"  ..S..  "),
			Module("duel01", "cd", "", null,
				"  ##E##  ",
				" #.....# ",
				" X..B..X ",
				" ....... ",
				" #.....# ",
				"   .S.   "),
			Module("duel02", "md", "", null,
				"  ##E##  ",
				" R.....R ",
				" G.B.B.O ",
				" ....... ",
				" R.....R ",
				"   .S.   "),
			Module("duel03", "cdr", "", null,
				"   #E#   ",
				" K.....K ",
				" ...B... ",
				" ....... ",
				" R.....K ",
				"   .S.   "),
		};
		// Nothing in src builds the police modules: police come as enemies of any module once the
		// karma reaches 5.
		level.karmaModules = new Transform[0];
		level.levelConnector = Connector();
		level.sandGrounds = Materials("sandGround", 2);
		level.earthGrounds = Materials("earthGround", 2);
		level.grassGrounds = Materials("grassGround", 2);
	}

	// The grid ---------------------------------------------------------------------------------

	static Transform Module(string name, string themesE, string themesF, string[] specs, params string[] rows)
	{
		Transform root = Builder.Prefab(name).transform;
		Vector3 entry = Find(rows, 'S');
		Transform gate = At(Builder.Make("gate", root), Find(rows, 'E') - entry).transform;
		Builder.Add<TextMesh>(Builder.Make("sign", gate));
		Builder.Make("openGate", gate).SetActive(false);
		Builder.Make("closedGate", gate);
		Door door = rows.Any(row => row.Contains('d')) ? MakeDoor(root, Find(rows, 'd') - entry) : null;
		Transform[] buildings = new Transform[2];
		int spec = 0;
		for (int r = 0; r < rows.Length; r++)
		{
			for (int c = 0; c < rows[r].Length; c++)
			{
				char ch = rows[r][c];
				Vector3 pos = new Vector3(c, 0, -r) - entry;
				if (ch == 'E' || ch == 'F')
				{
					TileStatus exit = MakeTile(root, pos).GetComponent<TileStatus>();
					exit.lastTile = true;
					Themes(exit, ch == 'E' ? themesE : themesF);
				}
				else if (ch == 'I' || ch == 'J')
				{
					Transform interior = door.transform.GetChild(0);
					MakeTile(interior, pos);
					if (ch == 'J') Enemy(Holder("banditInside", interior, pos), true);
					Block("building", door.transform.GetChild(1), pos);
				}
				else if (ch == '1' || ch == '2')
				{
					int b = ch - '1';
					if (buildings[b] == null) buildings[b] = At(Builder.Make("building" + ch, root), pos).transform;
					Block("block", buildings[b], pos);
				}
				else
				{
					if (Walkable(ch)) MakeTile(root, pos);
					Prop(ch, root, pos, ch == 'u' ? specs[spec++] : null);
				}
			}
		}
		if (buildings[0] != null) Builder.Add<SwitchBuildings>(Builder.Make("switchBuildings", root)).buildings = buildings;
		return root;
	}

	// The first cell holding ch, as (column, 0, -row).
	static Vector3 Find(string[] rows, char ch)
	{
		int r = System.Array.FindIndex(rows, row => row.IndexOf(ch) >= 0);
		return new Vector3(rows[r].IndexOf(ch), 0, -r);
	}

	static bool Walkable(char ch)
	{
		return ".SpdBCbXOGTcroyasnu".IndexOf(ch) >= 0;
	}

	static void Themes(TileStatus tile, string themes)
	{
		tile.newCity = themes.Contains("c");
		tile.newMine = themes.Contains("m");
		tile.newDesert = themes.Contains("d");
		tile.newRanch = themes.Contains("r");
	}

	// A walkable tile: the pooled ground piece (checkered) and its status.
	static GameObject MakeTile(Transform parent, Vector3 pos)
	{
		GameObject tile = At(Builder.Make("tile", parent), pos);
		Builder.Add<Tile>(tile).typeA = ((int)pos.x + (int)pos.z) % 2 == 0;
		Builder.Add<TileStatus>(tile);
		return tile;
	}

	static void Prop(char ch, Transform root, Vector3 pos, string spec)
	{
		switch (ch)
		{
			case 'p':
			{
				// The tile made just before is the poster tile.
				TileStatus tile = root.GetChild(root.childCount - 1).GetComponent<TileStatus>();
				tile.poster = true;
				Builder.Make("poster", tile.transform);
				break;
			}
			case '#': Block("wall", root, pos); break;
			case 'B': Builder.Add<Spawn>(At(Builder.Make("banditSpawn", root), pos)).enemy = true; break;
			case 'C': Builder.Add<Spawn>(At(Builder.Make("civilianSpawn", root), pos)).civilian = true; break;
			case 'b':
			{
				Civilian banker = Civilian(Holder("bankerSpawn", root, pos));
				banker.banker = banker.immortal = true;
				banker.shouldMove = false;
				break;
			}
			case 'X': Busy(Parts(Thing("box", "Box", root, pos), "box", "brokenBox")); break;
			case 'O': Busy(Parts(Thing("barrel", "Bomb", root, pos), "barrel", "fire", "burst")); break;
			case 'K': Busy(Parts(Thing("cactus", "Cactus", root, pos), "cactus", "brokenCactus1", "brokenCactus2", "brokenCactus3")); break;
			case 'R': Busy(Thing("rock", "Rock", root, pos)); break;
			case 'V': Busy(Thing("safe", "HardProp", root, pos)); break;
			case 'W': Animated(Busy(Thing("well", "HardProp", root, pos))); break;
			case 'G': Builder.Add<GoldNugget>(Busy(Parts(Thing("goldNugget", "GoldNugget", root, pos), "nugget", "dug1", "dug2", "dug3"))); break;
			case 'T': Builder.Add<Toilet>(Animated(Busy(Parts(Thing("toilet", "Toilet", root, pos), "gun")))); break;
			case 'P': Builder.Add<Piano>(Animated(Busy(Thing("piano", "Piano", root, pos)))); break;
			case 'M': Builder.Add<Musician>(Animated(Busy(Modelled(Thing("musician", "Musician", root, pos))))); break;
			case 'D': Builder.Add<Dancer>(Modelled(Thing("dancer", null, root, pos))); break;
			case 't': Builder.Add<TutorialTarget>(Animated(Busy(Thing("target", "Target", root, pos)))); break;
			case 'c': Animal("chicken", root, pos).chicken = true; break;
			case 'r': Animal("rat", root, pos).rat = true; break;
			case 'o': Animal("cow", root, pos).cow = true; break;
			case 'y': Animal("coyote", root, pos).coyote = true; break;
			case 'h':
			{
				// 0 the horse's model (it kicks), 1 the trap on the tile to its right.
				GameObject horse = Busy(Thing("horse", "Horse", root, pos));
				Animated(Builder.Make("horseModel", horse.transform));
				Trap("kick", "HorseTrap", horse.transform, pos + Vector3.right);
				break;
			}
			case 's':
			{
				// 0 the mesh whose child 0 bites, 1 the trap on the snake's own tile.
				GameObject snake = Thing("snake", null, root, pos);
				Animated(Builder.Make("snakeModel", Builder.Make("mesh", snake.transform).transform));
				Trap("bite", "SnakeTrap", snake.transform, pos);
				break;
			}
			case 'a': Trap("bearTrap", "BearTrap", root, pos); break;
			case 'n': Builder.Add<WeaponGiver>(Thing("metalDetector", null, root, pos)); break;
			case 'u':
			{
				string[] n = spec.Split(' ');
				PurchaseTrigger trigger = Trigger(root, pos);
				if (n[0] == "w") { trigger.weapon = true; trigger.weaponType = int.Parse(n[1]); trigger.weaponModel = int.Parse(n[2]); }
				if (n[0] == "u") { trigger.upgrade = true; trigger.upgradeNumber = int.Parse(n[1]); }
				if (n[0] == "h") { trigger.horse = true; trigger.horseNumber = int.Parse(n[1]); }
				break;
			}
			case 'Z':
				Builder.Add<RandomDemoChar>(Thing("randomDemoChar", null, root, pos)).demoChars = demoChars;
				break;
			case 'z':
			{
				// A knife thrower whose knife breaks the cactus on the tile to its right.
				GameObject demo = Thing("demoThrower", "Civilian", root, pos);
				Builder.Add<SetAnimationTrigger>(Model("demoModel", demo.transform).gameObject).triggerName = "idle";
				Builder.Make("knife", demo.transform);
				At(Builder.Make("strikeTile", demo.transform), pos + Vector3.right);
				DemoChar script = Builder.Add<DemoChar>(demo);
				script.causeDamage = script.timedAnimation = true;
				script.audioClipName = "knife";
				Busy(demo);
				break;
			}
			case 'q': Builder.Add<GoldChest>(Thing("goldChest", null, root, pos)); break;
			case 'g':
			{
				// The safe holds the gift: 0 its mesh, 1 the trigger on the tile below, 2 the timer.
				GameObject safe = Busy(Thing("giftSafe", "HardProp", root, pos));
				Animated(Builder.Make("mesh", safe.transform));
				At(Builder.Make("giftTrigger", safe.transform), pos + Vector3.back);
				Builder.Add<TextMesh>(Builder.Make("giftTimer", safe.transform));
				Builder.Add<Gift>(safe);
				break;
			}
		}
	}

	// Props ------------------------------------------------------------------------------------

	// A prop object at a tile, under the module, with its tag.
	static GameObject Thing(string name, string tag, Transform parent, Vector3 pos)
	{
		return At(Builder.Make(name, parent, tag), pos);
	}

	// Children by index: the first shown, the others (broken or dug states) hidden.
	static GameObject Parts(GameObject go, params string[] parts)
	{
		for (int i = 0; i < parts.Length; i++)
		{
			GameObject part = Builder.Make(parts[i], go.transform);
			Builder.Add<MeshRenderer>(part);
			if (i > 0) part.SetActive(false);
		}
		return go;
	}

	// Takes the prop's tile out of the free tiles and puts it in the target list.
	static GameObject Busy(GameObject go)
	{
		Builder.Add<BusyTile>(go);
		return go;
	}

	static GameObject Animated(GameObject go)
	{
		Builder.Add<Animator>(go);
		return go;
	}

	// Child 0 a person's model (the dancer's and the musician's Animator is on it).
	static GameObject Modelled(GameObject go)
	{
		Model(go.name + "Model", go.transform);
		return go;
	}

	static void Block(string name, Transform parent, Vector3 pos)
	{
		Builder.Add<MeshRenderer>(At(Builder.Make(name, parent), pos));
	}

	static GameObject At(GameObject go, Vector3 pos)
	{
		// Every module (and demo character) prefab sits at the origin, so a world position set
		// here is the place in the grid whatever the parent.
		go.transform.position = pos;
		return go;
	}

	// An empty spawner place holding one person built into the module (Enemy and Civilian expect
	// their spawner as parent).
	static Transform Holder(string name, Transform parent, Vector3 pos)
	{
		return At(Builder.Make(name, parent), pos).transform;
	}

	static Animal Animal(string name, Transform root, Vector3 pos)
	{
		GameObject go = Thing(name, "Animal", root, pos);
		Builder.Add<Animator>(Builder.Make(name + "Model", Builder.Make("mesh", go.transform).transform));
		Animal animal = Builder.Add<Animal>(go);
		// Coyotes and cows are big: they hold their tile and join the targets through BusyTile;
		// small animals join the targets by themselves and hold no tile.
		if (name == "coyote" || name == "cow") Busy(go);
		return animal;
	}

	static void Trap(string name, string tag, Transform parent, Vector3 pos)
	{
		GameObject trap = At(Builder.Make(name, parent, tag), pos);
		Builder.Add<Animator>(trap);
		Builder.Add<Trap>(trap);
	}

	// A purchase trigger: child 0 the pad the player sees.
	static PurchaseTrigger Trigger(Transform parent, Vector3 pos)
	{
		GameObject trigger = At(Builder.Make("purchaseTrigger", parent), pos);
		Builder.Add<SpriteRenderer>(Builder.Make("pad", trigger.transform));
		return Builder.Add<PurchaseTrigger>(trigger);
	}

	// A demo character for sale (RandomDemoChar makes one as its child): 0 its model, 1 the
	// purchase trigger on the tile in front of it, 2 the tile it acts on.
	static GameObject DemoCharacter(int characterNumber)
	{
		GameObject demo = Builder.Prefab("demoChar" + characterNumber.ToString("00"));
		demo.tag = "Civilian";
		Builder.Add<SetAnimationTrigger>(Model("demoModel", demo.transform).gameObject).triggerName = "idle";
		PurchaseTrigger trigger = Trigger(demo.transform, Vector3.back);
		trigger.character = true;
		trigger.characterNumber = characterNumber;
		Builder.Make("actTile", demo.transform).transform.localPosition = Vector3.forward;
		DemoChar script = Builder.Add<DemoChar>(demo);
		script.timedAnimation = true;
		script.animationTrigger = "taunt";
		script.isMale = CharDetails.isMale[characterNumber];
		Busy(demo);
		return demo;
	}

	static Door MakeDoor(Transform root, Vector3 pos)
	{
		GameObject go = At(Builder.Make("door", root), pos);
		Builder.Make("interior", go.transform).SetActive(false);
		Builder.Make("exterior", go.transform);
		Builder.Make("exitArrow", go.transform);
		return Builder.Add<Door>(go);
	}

	// People ------------------------------------------------------------------------------------

	// Enemy and Civilian: 0 the mesh (the model goes in), 1 the bang sprites, 2 the alert sign
	// (hidden; child 1 its emoji).
	static GameObject Person(string name, Transform parent, string tag)
	{
		GameObject go = parent == null ? Builder.Prefab(name) : Builder.Make(name, parent);
		go.tag = tag;
		Builder.Make("mesh", go.transform);
		GameObject bang = Builder.Make("bang", go.transform);
		for (int i = 0; i < 3; i++) Builder.Add<SpriteRenderer>(Builder.Make("bang" + i, bang.transform)).gameObject.SetActive(false);
		GameObject alert = Builder.Make("alertSign", go.transform);
		Builder.Add<SpriteRenderer>(Builder.Make("balloon", alert.transform));
		Builder.Add<SpriteRenderer>(Builder.Make("emoji", alert.transform));
		alert.SetActive(false);
		Busy(go);
		return go;
	}

	static Enemy Enemy(Transform parent, bool inside = false)
	{
		GameObject go = Person("enemy", parent, "Enemy");
		Enemy enemy = Builder.Add<Enemy>(go);
		enemy.isInside = inside;
		enemy.toiletAnimatorController = new RuntimeAnimatorController("toiletBandit");
		return enemy;
	}

	static Civilian Civilian(Transform parent)
	{
		GameObject go = Person("civilian", parent, "Civilian");
		Civilian civilian = Builder.Add<Civilian>(go);
		// 0 walking, 1 the outlaw's armed one, 2 on the toilet.
		civilian.animatorController = new[] {
			new RuntimeAnimatorController("civilianWalk"), new RuntimeAnimatorController("outlawArmed"), new RuntimeAnimatorController("civilianToilet") };
		return civilian;
	}

	// A person's model: the root carries the Animator; child 0 the body, whose children are
	// 0 the head (child 0 the hat), 1 the left arm, 2 the legs, 3 the right arm, each of the
	// last three with child 0 (hand or feet); every part has a Renderer (Civilian colours them).
	static Transform Model(string name, Transform parent = null)
	{
		GameObject model = parent == null ? Builder.Prefab(name) : Builder.Make(name, parent);
		Builder.Add<Animator>(model);
		Transform body = Part("body", model.transform);
		Transform head = Part("head", body);
		Part("hat", head).localPosition = new Vector3(0, 0.3f, 0);
		Part("handLeft", Part("armLeft", body));
		Part("feet", Part("legs", body));
		Part("handRight", Part("armRight", body));
		return model.transform;
	}

	static Transform Part(string name, Transform parent)
	{
		GameObject go = Builder.Make(name, parent);
		Builder.Add<MeshRenderer>(go);
		return go.transform;
	}

	// The pool and the level's assets -------------------------------------------------------------

	static void BuildPool()
	{
		pool.tile = Piece("tile");
		pool.sandTiles = Materials("sandTile", 2);
		pool.bloodDrops = Piece("bloodDrops");
		pool.bloodPool = Piece("bloodPool");
		pool.loot = new[] { Piece("moneyBag"), Piece("coins"), Piece("goldPiece") };
		// Picked up (switched off), the money bag is counterfeit for the characters that rule names.
		UnlockAchievement counterfeit = Builder.Add<UnlockAchievement>(pool.loot[0].gameObject);
		counterfeit.achievementId = "YOUR_ACHIEVEMENT_ID_COUNTERFEIT_MONEY";
		counterfeit.log = "Counterfeit money";
		counterfeit.onEnable = false;
		counterfeit.onDisable = true;
		pool.bullet = Piece("bullet");
		pool.civilianMesh = new[] { Model("civilianMale"), Model("civilianFemale") };
		pool.clothMaterial = Materials("cloth", 6);
		pool.femaleClothMaterial = Materials("femaleCloth", 6);
		pool.banditMesh = new[] { Model("bandit01"), Model("bandit02"), Model("bandit03") };
		pool.duellerMesh = new[] { Model("dueller01"), Model("dueller02") };
		pool.policeMesh = new[] { Model("sheriff01"), Model("sheriff02") };
		pool.horseMesh = new GameObject[3];
		for (int i = 0; i < 3; i++) pool.horseMesh[i] = Piece("horse0" + (i + 1)).gameObject;
		pool.bangSprites = Sprites("bang", 3);
		pool.madEmojis = Sprites("mad", 3);
		pool.toiletEmojis = Sprites("toilet", 2);
		pool.scaredEmojis = Sprites("scared", 1);
		pool.enemy = Enemy(null).transform;
		pool.civilian = Civilian(null).transform;
	}

	// A prefab with a Renderer (pooled tiles take their material; loot, blood and bullets show).
	static Transform Piece(string name)
	{
		GameObject go = Builder.Prefab(name);
		Builder.Add<MeshRenderer>(go);
		return go.transform;
	}

	static Transform Connector()
	{
		// Ground pieces from the exit to the next module's entry 13 tiles ahead; NewLevel gives them
		// the theme's two materials in turn and the Animation slides them in.
		GameObject connector = Builder.Make("levelConnector");
		Builder.Add<Animation>(connector);
		for (int i = 1; i < Level.defaultDistance - 1; i++)
			Builder.Add<MeshRenderer>(Builder.Make("ground" + i, connector.transform)).transform.localPosition = new Vector3(0, 0, i);
		return connector.transform;
	}

	static Material[] Materials(string name, int count)
	{
		Material[] m = new Material[count];
		for (int i = 0; i < count; i++) m[i] = new Material(name + i);
		return m;
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) s[i] = new Sprite(name + i);
		return s;
	}
}
