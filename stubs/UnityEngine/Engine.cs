// Stand-in for the Unity engine: the scene's objects, the frame loop, messages, coroutines, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static string pendingScene;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

		// Tout ce qui reste est détruit : les singletons d'un essai précédent valent null.
		internal static void Reset() {
			// Les objets d'avant sont détruits : les singletons qui les gardent valent null.
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingScene = null;
		}

		// Les messages sont cherchés par leur nom sur la classe du composant, privés compris.
		static MethodInfo Method(Type t, string name) {
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}
		internal static void Call(Component c, string name, object arg = null) {
			if (!(c is MonoBehaviour) || c.destroyed) return;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			object r;
			try {
				r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				// Rethrowing the inner exception stops the whole frame, unlike Unity, which logs
				// an exception from a script message and goes on with the next script.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (r is IEnumerator e2) StartCoroutine((MonoBehaviour)c, e2);
		}
		internal static void Send(GameObject go, string name, object arg) {
			foreach (Component c in go.components.ToArray()) Call(c, name, arg);
		}

		internal static void Wake(Component c) {
			if (!(c is Behaviour b) || b.awoken) return;
			b.awoken = true;
			Call(c, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}
		static IEnumerable<GameObject> Tree(GameObject go) {
			yield return go;
			foreach (Transform t in go.transform.children.ToArray()) foreach (GameObject g in Tree(t.gameObject)) yield return g;
		}
		internal static void Activate(GameObject go) {
			if (go.isAsset) return;
			foreach (GameObject g in Tree(go).Where(x => x.activeInHierarchy).ToArray())
				foreach (Component c in g.components.ToArray()) {
					if (c is Behaviour b && b.awoken) { if (b.enabled) Call(c, "OnEnable"); }
					else Wake(c);
				}
		}
		internal static void Deactivate(GameObject go) {
			foreach (GameObject g in Tree(go).ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour b && b.awoken && b.enabled) Call(c, "OnDisable");
		}

		// Destroy : à la fin de l'image, avec un délai éventuel.
		internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		internal static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject go) {
				foreach (GameObject g in Tree(go).Reverse().ToArray()) {
					foreach (Collider2D col in g.components.OfType<Collider2D>().ToArray()) Physics2D.Leave(col);
					foreach (Component c in g.components.ToArray()) if (c is Behaviour b && b.awoken) Call(c, "OnDestroy");
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
			} else if (o is Component c) {
				if (c is Collider2D col) Physics2D.Leave(col);
				if (c is Behaviour b && b.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else o.destroyed = true;
		}
		static void ProcessDestroys() {
			foreach (var p in pendingDestroy.ToArray())
				if (p.Value <= Time.time + 1e-6f) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
		}

		// Coroutines : null attend une image, WaitForSeconds le temps mis à l'échelle.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}
		static void Step(Coroutine co) {
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				if (!top.MoveNext()) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.frame = Time.frameCount;
				if (y is WaitForSeconds w) co.wakeTime = Time.time + w.seconds;
				else if (y is Coroutine other) co.waitFor = other;
				return;
			}
			co.done = true;
		}
		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || pendingScene != null) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.waitFor != null) { if (!co.waitFor.done) continue; co.waitFor = null; }
				else if (co.frame == Time.frameCount) continue; // null et WaitForSeconds : pas avant l'image suivante
				if (Time.time + 1e-6f < co.wakeTime) continue;
				co.wakeTime = 0;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static IEnumerable<Behaviour> Live() {
			return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
		}
		static void Phase(string name) {
			foreach (Behaviour b in Live()) {
				// Once a scene load is requested, the rest of this frame's scripts, physics and
				// coroutines are skipped, unlike Unity, which finishes the frame before loading.
				if (pendingScene != null) return;
				if (b.destroyed || !b.enabled || !b.started || !b.gameObject.activeInHierarchy) continue;
				Call(b, name);
			}
		}

		// Une image : Start, FixedUpdate et la physique, Update, coroutines, LateUpdate, OnGUI, destructions.
		internal static void Frame() {
			// Every frame lasts 0.02 s and runs exactly one FixedUpdate and physics step of 0.02
			// times timeScale, unlike Unity, where frame time varies and fixedDeltaTime stays
			// fixed while the number of fixed steps per frame changes.
			float dt = 0.02f;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.realtimeSinceStartup += dt;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (Behaviour b in Live()) {
				if (pendingScene != null) break;
				if (b.started || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) continue;
				if (!b.awoken) Wake(b);
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0 && pendingScene == null) {
				Time.fixedDeltaTime = dt * Time.timeScale;
				Phase("FixedUpdate");
				if (pendingScene == null) Physics2D.Step(Time.fixedDeltaTime);
			}
			Phase("Update");
			RunCoroutines();
			Phase("LateUpdate");
			// OnGUI is called once per frame here, while Unity can call it several times per
			// frame, once per GUI event.
			Phase("OnGUI");
			ProcessDestroys();
			if (pendingScene != null) LoadScene();
		}

		static void LoadScene() {
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in Scene().Where(g => g.transform.parent == null && !g.dontDestroy).ToArray()) DestroyNow(g);
			pendingDestroy.Clear();
			SceneManagement.SceneManager.active = name;
			Host.BuildScene(name);
		}

		// Instantiate : copie tout l'arbre, champ par champ, les références internes pointant sur les copies.
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(src, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy) Activate(copy);
			return original is GameObject ? copy : (Object)map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map) {
			GameObject g = new GameObject(true);
			map[src] = g;
			g.name = src.name; g.tag = src.tag; g.layer = src.layer;
			g.active = src.activeSelf;
			Transform t = src.transform is RectTransform ? new RectTransform() : new Transform();
			t.gameObject = g;
			g.components.Add(t);
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1)) {
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			objects.Add(g);
			foreach (Transform child in src.transform.children) {
				GameObject cg = CopyTree(child.gameObject, map);
				cg.transform._parent = t;
				t.children.Add(cg.transform);
			}
			return g;
		}
		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every field is copied unless marked NoCopy, private and non-serialized ones
					// included, unlike Unity's Instantiate, which copies only serialized fields.
					if (f.IsDefined(typeof(NoCopyAttribute))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}
		static object Remap(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0])) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) n.Add(Remap(o, map));
				return n;
			}
			return v;
		}
	}
}
