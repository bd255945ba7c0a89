// Test harness: starts the game as example/ does (same scene builder, same typed commands), with
// its own PlayerPrefs file and random seed, and keeps what the game logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	static readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();
	public readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	/// <summary>A first start, or a later one when `tutorialDone` (the save says the tutorial was played).</summary>
	public Play(bool tutorialDone = true, int seed = 1, SystemLanguage language = SystemLanguage.English)
	{
		Start(seed, language, tutorialDone);
	}

	// The game's static fields as a new process has them; each start puts them back, as a new run of example/ would.
	static readonly Dictionary<FieldInfo, object> statics = typeof(Level).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => Copy(f.GetValue(null)));

	static object Copy(object value) => value is Array a ? a.Clone() : value;

	/// <summary>Starts the game again on the same save, as a second run of example/ does.</summary>
	public void Start(int seed = 1, SystemLanguage language = SystemLanguage.English, bool tutorialDone = false)
	{
		Console.SetOut(log);
		Host.Reset();
		foreach (var s in statics) s.Key.SetValue(null, Copy(s.Value));
		PlayerPrefs.filePath = prefsFile;
		PlayerPrefs.Load();
		if (tutorialDone) PlayerPrefs.SetInt("tutorial", 1);
		UnityEngine.Random.InitState(seed);
		Application.systemLanguage = language;
		UnityEngine.Screen.width = 1080;
		UnityEngine.Screen.height = 1920;
		Scenes.Register();
		Host.LoadScene(0);
		for (int i = 0; i < Commands.settleFrames; i++) Host.Step();
	}

	/// <summary>Runs typed commands, as from the start's standard input.</summary>
	public Play Do(params string[] commands)
	{
		foreach (string c in commands) Commands.Execute(c);
		return this;
	}

	/// <summary>What the game logged so far (and clears it when `clear`).</summary>
	public string Log(bool clear = false)
	{
		string text = log.ToString();
		if (clear) log.GetStringBuilder().Clear();
		return text;
	}

	/// <summary>The texts on screen, as the `screen` command prints them.</summary>
	public string Screen()
	{
		int start = log.GetStringBuilder().Length;
		Commands.Execute("screen");
		return log.ToString().Substring(start);
	}

	/// <summary>An exception in the game's code during the test fails it, as the engine logs it and plays on.</summary>
	public void Dispose()
	{
		Console.SetOut(console);
		string errors = string.Join("\n", Host.errors);
		Host.Reset();
		File.Delete(prefsFile);
		Assert.True(errors == "", errors);
	}
}
