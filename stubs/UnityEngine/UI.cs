// Stand-in for the game engine's UI module (UnityEngine.UI): Graphic, Text, Image, Button, and the
// UnityEvent (UnityEngine.Events) that holds a button's onClick calls as a scene file wires them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		[SerializeField] Color col = Color.white;
		public Color color { get => col; set => col = value; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string txt = "";
		public string text { get => txt; set => txt = value; }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite spr;
		public Sprite sprite { get => spr; set => spr = value; }
	}

	public class Selectable : Behaviour { }

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		[SerializeField] ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => clicked; set => clicked = value; }
	}
}

namespace UnityEngine.Events
{
	// The persistent calls of an event, as the inspector lists them: a target, one of its public
	// methods, and the fixed argument of a method that takes one. Invoke calls them in order.
	public class UnityEvent
	{
		readonly List<(Object target, MethodInfo method, object argument)> calls = new List<(Object, MethodInfo, object)>();

		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			Type[] types = argument == null ? Type.EmptyTypes : new[] { argument.GetType() };
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, types, null);
			if (method == null) throw new ArgumentException("no public method " + target.GetType().Name + "." + methodName + " takes " + types.Length + " argument(s) of that type");
			calls.Add((target, method, argument));
		}

		public int GetPersistentEventCount() => calls.Count;
		public Object GetPersistentTarget(int index) => calls[index].target;
		public string GetPersistentMethodName(int index) => calls[index].method.Name;
		/// <summary>Stand-in only: the fixed argument of that call (null for none).</summary>
		public object GetPersistentArgument(int index) => calls[index].argument;

		public void Invoke()
		{
			foreach (var call in calls)
				call.method.Invoke(call.target, call.argument == null ? null : new[] { call.argument });
		}
	}
}
