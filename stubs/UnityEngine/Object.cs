// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	internal class NoCopyAttribute : Attribute { }

	public class Object {
		[NoCopy] internal bool destroyed;
		[NoCopy] string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.Scene().SelectMany(g => g.activeInHierarchy ? g.components.OfType<T>() : Enumerable.Empty<T>()).ToArray();
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation); }
	}

	public sealed class GameObject : Object {
		[NoCopy] internal List<Component> components = new List<Component>();
		[NoCopy] internal bool dontDestroy, isAsset;
		[NoCopy] internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform());
			components[0].gameObject = this;
			Engine.Register(this);
		}
		internal GameObject(bool bare) { }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (!before && activeInHierarchy) Engine.Activate(this);
			else if (before && !activeInHierarchy) Engine.Deactivate(this);
		}

		public Component AddComponent(Type t) {
			if (t == typeof(RectTransform) && !(components[0] is RectTransform)) {
				RectTransform rt = new RectTransform();
				rt.CopyTransform(transform);
				components[0] = rt;
				rt.gameObject = this;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && !isAsset) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return transform.GetComponent<T>(); }
		public T[] GetComponents<T>() { return transform.GetComponents<T>(); }
		public Component[] GetComponents(Type t) { return transform.GetComponents<Component>().Where(t.IsInstanceOfType).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		public static GameObject Find(string name) {
			// Compares the whole name only, unlike Unity, where a name containing '/' is treated
			// as a path through the hierarchy.
			return Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag simply matches nothing here and gives null, or an empty array below,
		/// unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return gameObject.components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return gameObject.components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		// L'objet lui-même d'abord, puis ses descendants en profondeur.
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list, bool includeInactive) {
			if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject.isAsset) return;
			list.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in t.children.ToArray()) Collect(child, list, includeInactive);
		}
		public T GetComponentInParent<T>() {
			// Every ancestor is checked whether its GameObject is active or not, unlike Unity's
			// GetComponentInParent without includeInactive, which considers only active
			// GameObjects.
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Behaviour : Component {
		[NoCopy] internal bool awoken, started;
		[NoCopy] bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
	}

	public class ScriptableObject : Object {
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wakeTime;
		internal int frame;
		internal Coroutine waitFor;
		internal bool done;
	}
}
