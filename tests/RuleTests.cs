using System;
using System.Linq;
using UnityEngine;
using StandIn;
using Xunit;
using Xunit.Abstractions;

public class RuleTests
{
	readonly ITestOutputHelper o;
	public RuleTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		using var p = new Play();
		p.Do("press MainUI.StartGame", "wait 1");
		var l = Level.manager;
		o.WriteLine("module " + l.lastModule.name + " first " + l.firstTilePosition + " exit " + l.exitArea + " player " + Character.controller.currentPlayerTile);
		o.WriteLine("free: " + string.Join(" ", l.freeTiles.Select(v => v.x + "," + v.z)));
		o.WriteLine("last: " + string.Join(" ", l.lastTile.Select(v => v.position.x + "," + v.position.z)));
		o.WriteLine("targets: " + string.Join(" ", l.targetList.Select(v => v.name + "@" + v.position)));
		o.WriteLine("enemies " + l.enemyCount);
		o.WriteLine(p.Log());
		o.WriteLine(p.Screen());
	}
}
