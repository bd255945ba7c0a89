// The start: stands in for the engine's player loop. Builds the scenes, then turns typed lines
// (standard input, or the file named as the first argument) into input and frames.
using System;
using System.IO;
using UnityEngine;
using StandIn;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("PREFS");
		PlayerPrefs.filePath = string.IsNullOrEmpty(prefs) ? "prefs.txt" : prefs;
		PlayerPrefs.Load();

		int seed;
		if (int.TryParse(Environment.GetEnvironmentVariable("SEED"), out seed))
			UnityEngine.Random.InitState(seed);

		SystemLanguage language;
		string lang = Environment.GetEnvironmentVariable("LANG");
		// LANG may also be a POSIX locale such as en_US.UTF-8; only a language name counts here.
		if (!string.IsNullOrEmpty(lang) && Enum.TryParse(lang, true, out language) && !char.IsDigit(lang[0]))
			Application.systemLanguage = language;
		else
			Application.systemLanguage = SystemLanguage.English;

		Screen.width = 1080;
		Screen.height = 1920;

		// The Play Games service's quest list: one quest whose milestone pays gold.
		GooglePlayGames.PlayGamesPlatform.Instance.AddQuest("Gold rush", "{\"gold\": 50}");
		Scenes.Register();
		Host.LoadScene(0);
		// The first frames run before anyone can touch the screen (Start, first Update).
		for (int i = 0; i < Commands.settleFrames; i++) Host.Step();

		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!Host.quitRequested && (line = input.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Commands.Execute(line);
		}
		PlayerPrefs.Save();
		return 0;
	}
}
