// Stand-in for the game engine: GameObject (activity, components) and Transform (hierarchy, local/world pose).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template; // a prefab: neither it nor its children get messages
		bool active = true;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform { owner = this };
			components.Add(tr);
			Host.Register(this);
		}

		public Transform transform => tr;
		/// <summary>
		/// Any string can be set as a tag in this stub, unlike Unity, which throws a UnityException
		/// when the tag is not defined in the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parent)
					if (!t.gameObject.active || t.gameObject.template) return false;
				return true;
			}
		}
		internal bool InTemplate
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parent) if (t.gameObject.template) return true;
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) Host.UpdateState(mb);
			return c;
		}
		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
		}
	}

	public class Transform : Component
	{
		Vector3 localPos = Vector3.zero, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }

		// World pose composes through every parent's position, rotation and scale.
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTr == null ? q : parentTr.TransformPoint(q);
		}
		internal Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = parentTr == null ? w : parentTr.InverseTransformPoint(w);
			Vector3 r = Quaternion.Inverse(localRot) * (q - localPos);
			return new Vector3(Div(r.x, localScl.x), Div(r.y, localScl.y), Div(r.z, localScl.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;
		internal Vector3 lossyScale => parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl);

		public Vector3 position
		{
			get => parentTr == null ? localPos : parentTr.TransformPoint(localPos);
			set => localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTr == null ? localRot : parentTr.rotation * localRot;
			set => localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get => parentTr;
			set
			{
				if (value == this || ReferenceEquals(value, parentTr)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentRaw(value);
				position = p;
				rotation = r;
				Vector3 ps = parentTr == null ? Vector3.one : parentTr.lossyScale;
				localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Host.Refresh(gameObject);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			parentTr?.children.Remove(this);
			parentTr = p;
			p?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
