// Stand-in for the game engine: Object (fake null, Instantiate, Destroy), Component, Behaviour,
// MonoBehaviour (Invoke, coroutines), the yield instructions and the inspector attributes.
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object compares equal to null and tests false, as in the engine.
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : (o == null && IsNull(this));
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// Gives the short type name, as in "Hero (GameObject)"; Unity prints the full type name,
		/// as in "Hero (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Host.QueueDestroy(obj); }

		public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, false, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, parent, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, null, true, position, rotation);

		internal Object ShallowCopy() => (Object)MemberwiseClone();
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get => owner?.tag; set => owner.tag = value; }
		public T GetComponent<T>() => owner == null ? default : owner.GetComponent<T>();
		/// <summary>
		/// Here the property compiles with only a warning and always returns null; in Unity it is
		/// obsolete as an error and its getter throws NotSupportedException.
		/// </summary>
		[Obsolete("Use GetComponent<Animation>()")]
		public Component animation => null;
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb) Host.UpdateState(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live; // live: OnEnable sent and no OnDisable since

		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => Host.StartCoroutine(this, null, methodName);
		public void StopCoroutine(string methodName) => Host.StopCoroutines(this, methodName);
		public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(routine);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal double resumeAt;   // scaled time at which a WaitForSeconds ends
		internal int lastFrame;     // frame of the last run, so a coroutine runs at most once per frame
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}
}
