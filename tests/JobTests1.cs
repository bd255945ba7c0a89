// One test per job 1-12 of ../shared/jobs.md, each driven through the start's typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class JobTests1
{
	readonly ITestOutputHelper output;
	public JobTests1(ITestOutputHelper output) { this.output = output; }

	static Character Hero => Character.controller;
	static Level Lv => Level.manager;

	static Vector3 Tile(Transform t) => new Vector3(Mathf.Round(t.position.x), 0, Mathf.Round(t.position.z));

	static string Dir(Vector3 d) => d.x > 0 ? "right" : d.x < 0 ? "left" : d.z > 0 ? "up" : "down";

	// Aims at the nearest foe in line and in range, else waits; until none is left.
	static bool Fight(Play p, Func<Transform, bool> foe, float seconds = 60)
	{
		for (float t = 0; t < seconds; t += 0.5f)
		{
			var foes = Lv.targetList.Where(x => x != null && foe(x)).ToList();
			if (foes.Count == 0) return true;
			Vector3 h = Hero.currentPlayerTile;
			var inLine = foes.Select(x => Tile(x) - h).Where(d => (d.x == 0 || d.z == 0) && d.magnitude <= Hero.weaponRange)
				.OrderBy(d => d.magnitude).ToList();
			p.Do(inLine.Count > 0 ? "aim " + Dir(inLine[0]) : "wait 0.5");
		}
		return false;
	}

	static bool Bandit(Transform t) => t.tag == "Enemy";

	// Steps along the shortest way over free tiles to the exit, until the next module is built.
	static void Exit(Play p)
	{
		Transform module = Lv.lastModule;
		for (int n = 0; n < 40 && Lv.lastModule == module; n++)
		{
			var step = FirstStep(Hero.currentPlayerTile, Lv.lastTile.Select(Tile).ToList());
			p.Do(step == Vector3.zero ? "wait 0.5" : "swipe " + Dir(step), "wait 0.2");
		}
		p.Do("wait 2");
	}

	static Vector3 FirstStep(Vector3 from, List<Vector3> goals)
	{
		var free = new HashSet<Vector3>(Lv.freeTiles);
		var first = new Dictionary<Vector3, Vector3> { [from] = Vector3.zero };
		var queue = new Queue<Vector3>(new[] { from });
		Vector3[] dirs = { Vector3.forward, Vector3.left, Vector3.right, Vector3.back };
		while (queue.Count > 0)
		{
			Vector3 at = queue.Dequeue();
			if (goals.Contains(at)) return first[at];
			foreach (Vector3 d in dirs)
			{
				Vector3 next = at + d;
				if (first.ContainsKey(next) || !free.Contains(next)) continue;
				first[next] = at == from ? d : first[at];
				queue.Enqueue(next);
			}
		}
		return Vector3.zero;
	}

	[Fact]
	public void Explore()
	{
		using var p = new Play(tutorialDone: true, seed: 1);
		p.Do("press MainUI.StartGame", "wait 0.5");
		for (int i = 0; i < 6; i++)
		{
			bool won = Fight(p, Bandit);
			output.WriteLine("fight " + won + " lives " + Hero.lifeCount + " level " + Lv.levelCount + " " + Lv.lastModule.name);
			Exit(p);
		}
		output.WriteLine(p.Log());
	}
}
