// The start's scene builder: makes objects, marks prefabs and fills empty inspector fields,
// as the engine's scene files would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using StandIn;

public static class Builder
{
	// A new active GameObject, parented under `parent` at local position zero.
	public static GameObject Make(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	// A UI button (Image and Button) whose click calls target's public method, if one is named.
	public static Button MakeButton(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
	{
		GameObject go = Make(name, parent);
		Add<Image>(go);
		Button button = Add<Button>(go);
		return method == null ? button : Wire(button, target, method, argument);
	}

	// One more call on the button's onClick list, as the scene file holds it: a public method of
	// target, with the fixed argument of a method that takes one.
	public static Button Wire(Button button, UnityEngine.Object target, string method, object argument = null)
	{
		button.onClick.AddPersistentListener(target, method, argument);
		return button;
	}

	// A template: it and its children get no messages; Instantiate gives a live copy.
	public static GameObject Prefab(string name)
	{
		GameObject go = Make(name);
		Host.MakePrefab(go);
		return go;
	}

	// Gives every null public instance field of an engine type (and every null element of a
	// non-null array of one) a new object named after the field, under c's object. As the
	// engine's serializer does, a null public list or array becomes empty and a null string "".
	public static void Fill(Component c)
	{
		Fill(c, c.transform);
	}

	// The same, with the new objects under `parent` (for objects whose children are read by index).
	public static void Fill(Component c, Transform parent)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
			Type t = f.FieldType;
			object value = f.GetValue(c);
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = value as Array;
				if (a == null) f.SetValue(c, Array.CreateInstance(e, 0));
				else if (IsEngine(e))
					for (int i = 0; i < a.Length; i++)
						if (IsNull(a.GetValue(i))) a.SetValue(New(e, f.Name + "[" + i + "]", parent), i);
			}
			else if (IsEngine(t))
			{
				if (IsNull(value)) f.SetValue(c, New(t, f.Name, parent));
			}
			else if (value == null && t == typeof(string)) f.SetValue(c, "");
			else if (value == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
				f.SetValue(c, Activator.CreateInstance(t));
		}
	}

	// A character or NPC model as the scripts read it: the root (Animator) holds the body; the
	// body's children are 0 head (its child 0 the hat), 1 left arm, 2 legs, 3 right arm, each
	// of 1-3 with a child 0 (hand or feet). Every part has a Renderer.
	public static GameObject Model(string name, Transform parent = null)
	{
		GameObject model = Make(name, parent);
		Add<Animator>(model);
		GameObject body = Make("body", model.transform);
		Add<MeshRenderer>(body);
		string[,] parts = { { "head", "hat" }, { "armLeft", "handLeft" }, { "legs", "feet" }, { "armRight", "handRight" } };
		for (int i = 0; i < 4; i++)
		{
			GameObject part = Make(parts[i, 0], body.transform);
			Add<MeshRenderer>(part);
			Add<MeshRenderer>(Make(parts[i, 1], part.transform));
		}
		return model;
	}

	static bool IsEngine(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t);
	}

	static bool IsNull(object o)
	{
		return o == null || (o is UnityEngine.Object u && u == null);
	}

	// A new object of engine type t named `name`: a child object for GameObject/Component
	// types, a named asset otherwise.
	public static object New(Type t, string name, Transform parent)
	{
		if (t == typeof(GameObject)) return Make(name, parent);
		if (typeof(Component).IsAssignableFrom(t))
		{
			GameObject go = Make(name, parent);
			if (t == typeof(Transform) || t == typeof(Component)) return go.transform;
			if (t.IsAbstract) return null;
			return go.AddComponent(t);
		}
		if (t.IsAbstract || t == typeof(UnityEngine.Object)) return null;
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
		asset.name = name;
		return asset;
	}
}
