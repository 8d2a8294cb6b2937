// Stand-in for Unity's engine (UnityEngine): the host's side, which the start drives. It holds the scene,
// the registered scenes and prefabs, and runs a frame: Start where due, FixedUpdate, the physics step with
// its trigger messages, Update, coroutines, OnGUI, then pending Destroys and a pending level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static IEnumerable<Collider2D> colliders => objects.SelectMany(g => g.components.OfType<Collider2D>());
		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static string loading;
		internal static double time;
		static int frame;
		static string clicked;
		static bool fingerDown, wasDown;
		static string prefs = "PlayerPrefs.txt";

		/// <summary>What the GUI drew in the last frame, as "Kind text".</summary>
		public static readonly List<string> controls = new List<string>();
		public static bool quit { get; internal set; }
		/// <summary>The scene's objects, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> scene => objects;
		public static string prefsPath { get => prefs; set { prefs = value; PlayerPrefs.Reload(); } }

		sealed class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public int frame; public double wake; }

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string name, Action<GameObject> build) => prefabs[name] = new GameObject(name, build);

		/// <summary>Starts a scene afresh, as the editor's play button does.</summary>
		public static void Load(string name)
		{
			destroying.AddRange(objects);
			DestroyPending();
			routines.Clear();
			quit = fingerDown = wasDown = false;
			clicked = loading = null;
			LoadLevel(name);
		}

		public static void Touch(float x, float y) { fingerDown = true; Input.finger = new Vector3(x, y, 0); }
		public static void Release() => fingerDown = false;
		public static void Click(string text) => clicked = text;

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var g = new GameObject(original.name + "(Clone)");
			original.build(g);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		internal static bool Control(string kind, string text)
		{
			controls.Add(kind + " " + text);
			if (kind != "Button" || text != clicked) return false;
			clicked = null;
			return true;
		}

		public static void Frame()
		{
			frame++;
			// Time moves by exactly 1/50 s per frame, matching the fixed Time.deltaTime, and
			// FixedUpdate runs once per frame. Unity runs FixedUpdate zero or more times per
			// frame, by real elapsed time.
			time = frame / 50.0;
			var phase = !fingerDown ? TouchPhase.Ended : wasDown ? TouchPhase.Stationary : TouchPhase.Began;
			// Only one touch is ever reported, and its phase is never Moved; Unity reports each
			// finger and a Moved phase when it moves.
			Input.current = fingerDown || wasDown ? new[] { new Touch { phase = phase } } : new Touch[0];
			wasDown = fingerDown;

			while (starting.Count > 0)
			{
				var batch = starting.ToList();
				starting.Clear();
				foreach (var m in batch.Where(m => !m.dead)) { m.started = true; Call(m, "Start"); }
			}
			Each("FixedUpdate");
			Physics();
			Each("Update");
			foreach (var r in routines.ToList())
				if (r.owner.dead || (frame >= r.frame && time >= r.wake - 1e-9 && !Step(r)))
					routines.Remove(r);
			controls.Clear();
			Each("OnGUI");
			clicked = null;
			DestroyPending();
			if (loading != null)
			{
				string name = loading;
				loading = null;
				LoadLevel(name);
			}
		}

		static void LoadLevel(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) { Console.WriteLine("Level '" + name + "' couldn't be loaded"); return; }
			destroying.AddRange(objects.Where(g => !Root(g).keep));
			DestroyPending();
			build();
		}

		static GameObject Root(GameObject g)
		{
			for (var t = g.tr; ; t = t.parent)
				if (t.parent is null) return t.gameObject;
		}

		internal static IEnumerable<MonoBehaviour> Scripts(GameObject g) => g.components.OfType<MonoBehaviour>().ToList();

		static void Each(string message)
		{
			foreach (var g in objects.ToList())
				foreach (var m in Scripts(g))
					if (m.started && m.enabled && !m.dead) Call(m, message);
		}

		/// <summary>A script's method by name, public or private; null when it has none.</summary>
		internal static MethodInfo Method(MonoBehaviour m, string name)
		{
			var key = (m.GetType(), name);
			if (!methods.TryGetValue(key, out var mi))
				methods[key] = mi = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return mi;
		}

		/// <summary>Calls a message by name; an exception is printed and the frame goes on.</summary>
		internal static void Call(MonoBehaviour m, string name, object arg = null)
		{
			var mi = Method(m, name);
			if (mi == null) return;
			try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name = null)
		{
			var r = new Routine { owner = owner, body = body, name = name };
			if (Step(r)) routines.Add(r);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == owner && r.name == name);

		// Runs a coroutine to its next yield; false when it has ended.
		static bool Step(Routine r)
		{
			try { if (!r.body.MoveNext()) return false; }
			catch (Exception e) { Console.WriteLine(e); return false; }
			r.frame = frame + 1;
			// Only WaitForSeconds delays a coroutine. Any other yielded value, including a nested
			// coroutine, resumes it next frame, where Unity would wait for that coroutine to
			// finish.
			r.wake = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
			return true;
		}

		static bool HasBody(GameObject g)
		{
			for (var t = g.tr; t is not null; t = t.parent)
				if (t.gameObject.GetComponent<Rigidbody2D>() != null) return true;
			return false;
		}

		/// <summary>
		/// Only trigger overlaps are found. Non-trigger circles pass through one another with no
		/// contact response and no collision messages, unlike Unity's physics.
		/// </summary>
		static void Physics()
		{
			foreach (var g in objects.ToList())
			{
				var body = g.GetComponent<Rigidbody2D>();
				if (body != null) g.tr.position = g.tr.position + (Vector3)body.velocity * Time.deltaTime;
			}
			var all = colliders.ToArray();
			var at = all.Select(c => (Vector2)c.transform.position).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
			{
				if (!HasBody(all[i].gameObject)) continue;
				for (int j = 0; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					float dx = at[i].x - at[j].x, dy = at[i].y - at[j].y, reach = a.radius + b.radius;
					if (i == j || dx * dx + dy * dy >= reach * reach || !(a.isTrigger || b.isTrigger) || Root(a.gameObject) == Root(b.gameObject)) continue;
					now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Send(a, b, "OnTriggerEnter2D");
			foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList()) Send(a, b, "OnTriggerExit2D");
			touching = now;
		}

		// Tells the scripts on each collider's own object of the other collider.
		static void Send(Collider2D a, Collider2D b, string message)
		{
			if (a.dead || b.dead) return;
			foreach (var m in Scripts(a.gameObject)) Call(m, message, b);
			foreach (var m in Scripts(b.gameObject)) Call(m, message, a);
		}

		// Destroys take the children too.
		static void DestroyPending()
		{
			if (destroying.Count == 0) return;
			var gone = new HashSet<GameObject>(destroying);
			destroying.Clear();
			foreach (var g in objects)
				for (var t = g.tr; t is not null; t = t.parent)
					if (gone.Contains(t.gameObject)) { g.destroyed = true; break; }
			objects.RemoveAll(g => g.destroyed);
		}
	}
}
