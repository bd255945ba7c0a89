// The start's input: turns one typed line into what the engine would deliver over successive
// frames (touches, keys, clicks on the buttons shown, the ad viewer) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using StandIn;

public static class Commands
{
	// Frames stepped after each command so that its effect happens.
	public static int settleFrames = 10;

	public static void Execute(string line)
	{
		string[] w = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try
		{
			if (!Run(w)) Console.WriteLine("unknown command: " + line.Trim());
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine("error in '" + line.Trim() + "': " + e.GetType().Name + ": " + e.Message);
		}
	}

	static bool Run(string[] w)
	{
		string arg = w.Length > 1 ? w[1] : null;
		switch (w[0])
		{
			case "tap":
				if (w.Length != 1) return false;
				Touch(Vector2.zero, 0, false);
				break;
			case "swipe":
			case "aim":
				Vector2 dir;
				if (w.Length != 2 || !Direction(arg, out dir)) return false;
				Touch(dir, 300, w[0] == "aim");
				break;
			case "press":
				if (w.Length < 2 || w.Length > 3) return false;
				if (!Press(arg, w.Length == 3 ? w[2] : null)) return true;
				break;
			case "key":
				KeyCode key;
				if (w.Length != 2 || !(arg == "Escape" || arg == "A" || arg == "D" || arg == "Space")) return false;
				key = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
				Host.PressKey(key);
				break;
			case "wait":
				float seconds;
				if (w.Length != 2 || !float.TryParse(arg, System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0) return false;
				Host.Wait(seconds);
				return true;
			case "ad":
				if (w.Length != 2 || (arg != "watch" && arg != "close")) return false;
				Heyzap.HZIncentivizedAd.Finish(arg == "watch");
				break;
			case "screen":
				if (w.Length != 1) return false;
				Screen();
				return true;
			case "quit":
				Host.quitRequested = true;
				return true;
			default:
				return false;
		}
		for (int i = 0; i < settleFrames; i++) Host.Step();
		return true;
	}

	static bool Direction(string name, out Vector2 dir)
	{
		switch (name)
		{
			case "up": dir = new Vector2(0, 1); return true;
			case "down": dir = new Vector2(0, -1); return true;
			case "left": dir = new Vector2(-1, 0); return true;
			case "right": dir = new Vector2(1, 0); return true;
		}
		dir = Vector2.zero;
		return false;
	}

	// One finger from the middle of the screen: it goes down, may stay still past the hero's hold
	// limit (0.25 s of game time), may slide `distance` pixels along dir, and lifts. Each phase
	// is one frame, as the scripts read them (Character, MainUI, SelectCharacter).
	static void Touch(Vector2 dir, float distance, bool hold)
	{
		Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		Vector2 end = start + dir * distance;
		Host.SetTouch(start, TouchPhase.Began);
		Host.Step();
		if (hold)
		{
			float held = 0;
			int cap = (int)(1f / Host.frameLength);
			for (int i = 0; held <= 0.3f && i < cap; i++)
			{
				Host.SetTouch(start, TouchPhase.Stationary);
				Host.Step();
				held += Time.deltaTime;
			}
		}
		if (distance > 0)
		{
			Host.SetTouch(end, TouchPhase.Moved);
			Host.Step();
		}
		Host.SetTouch(end, TouchPhase.Ended);
		Host.Step();
	}

	// A click on a shown button (active, its Button enabled): the one named `target`, or the first
	// wired to Component.Method (with that argument, when one is given). Prints why when there is
	// none, and answers false then.
	static bool Press(string target, string argument)
	{
		int dot = target.IndexOf('.');
		if (dot == 0 || dot == target.Length - 1 || (dot < 0 && argument != null)) { Console.WriteLine("malformed press: " + target); return false; }
		foreach (Button button in Shown())
			if (dot < 0 ? button.name == target : Calls(button, target.Substring(0, dot), target.Substring(dot + 1), argument))
			{
				Host.Click(button);
				return true;
			}
		Console.WriteLine(dot < 0 ? "no shown button named " + target
			: "no shown button calls " + target + (argument == null ? "" : " " + argument));
		return false;
	}

	static List<Button> Shown()
	{
		List<Button> shown = new List<Button>();
		foreach (GameObject go in Host.Objects())
		{
			Button button = go.activeInHierarchy ? go.GetComponent<Button>() : null;
			if (button != null && button.enabled) shown.Add(button);
		}
		return shown;
	}

	static bool Calls(Button button, string component, string method, string argument)
	{
		for (int i = 0; i < button.onClick.GetPersistentEventCount(); i++)
		{
			object value = button.onClick.GetPersistentArgument(i);
			string text = value is UnityEngine.Object o ? o.name : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
			if (button.onClick.GetPersistentTarget(i).GetType().Name == component && button.onClick.GetPersistentMethodName(i) == method
				&& (argument == null || argument == text)) return true;
		}
		return false;
	}

	// What the screen shows: every active, non-empty Text and TextMesh as `name: text`, then the
	// shown buttons as `button: name`.
	static void Screen()
	{
		foreach (GameObject go in Host.Objects())
		{
			if (go == null || !go.activeInHierarchy) continue;
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled) Print(go.name, text.text);
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null) Print(go.name, mesh.text);
		}
		foreach (Button button in Shown()) Print("button", button.name);
	}

	static void Print(string name, string text)
	{
		if (string.IsNullOrEmpty(text)) return;
		Console.WriteLine(name + ": " + text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
	}
}
