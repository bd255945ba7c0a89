// The start's input: turns one typed line into what the engine would deliver over successive
// frames (touches, keys, UI button presses, the ad viewer) and prints the screen's texts.
using System;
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

	// What a UI button does: calls a public method of the component on the active object that
	// carries it. Prints why when it cannot, and answers false then.
	static bool Press(string target, string argument)
	{
		int dot = target.IndexOf('.');
		if (dot <= 0 || dot == target.Length - 1) { Console.WriteLine("malformed press: " + target); return false; }
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		Type type = GameType(typeName);
		if (type == null) { Console.WriteLine("no component type " + typeName); return false; }

		Component component = null;
		foreach (GameObject go in Host.Objects())
		{
			if (go == null || !go.activeInHierarchy) continue;
			component = go.GetComponent(type);
			if (component != null) break;
		}
		if (component == null) { Console.WriteLine("no active " + typeName + " in the scene"); return false; }

		foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
		{
			if (m.Name != methodName) continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] values;
			if (argument == null)
			{
				if (ps.Length > 1 || (ps.Length == 1 && !ps[0].HasDefaultValue)) continue;
				values = ps.Length == 0 ? new object[0] : new object[] { ps[0].DefaultValue };
			}
			else
			{
				object value;
				if (ps.Length != 1 || !Parse(argument, ps[0].ParameterType, out value)) continue;
				values = new object[] { value };
			}
			m.Invoke(component, values);
			return true;
		}
		Console.WriteLine("no method " + typeName + "." + methodName + (argument == null ? "()" : "(" + argument + ")"));
		return false;
	}

	static Type GameType(string name)
	{
		Assembly game = typeof(Character).Assembly;
		Type t = game.GetType(name);
		if (t == null)
			foreach (Type c in game.GetTypes())
				if (c.Name == name) { t = c; break; }
		return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
	}

	static bool Parse(string text, Type type, out object value)
	{
		value = null;
		if (type == typeof(string)) { value = text; return true; }
		if (type == typeof(int)) { int i; if (int.TryParse(text, out i)) value = i; }
		else if (type == typeof(bool)) { bool b; if (bool.TryParse(text, out b)) value = b; }
		else if (type == typeof(float))
		{
			float f;
			if (float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) value = f;
		}
		return value != null;
	}

	// What the screen shows: every active, non-empty Text and TextMesh as `name: text`.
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
	}

	static void Print(string name, string text)
	{
		if (string.IsNullOrEmpty(text)) return;
		Console.WriteLine(name + ": " + text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
	}
}
