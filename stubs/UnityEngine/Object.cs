// Stand-in for Unity's engine (UnityEngine): objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal virtual bool dead => false;

		// Unity's null: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.dead;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Instantiate((GameObject)original, position, rotation);
		/// <summary>
		/// Destroying a component does nothing here, whereas Unity removes that component from its
		/// object.
		/// </summary>
		public static void Destroy(Object obj) { if (obj is GameObject g) Host.destroying.Add(g); }
		public static void DontDestroyOnLoad(Object target) { if (target is GameObject g) g.keep = true; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, keep;
		internal readonly Action<GameObject> build;
		internal readonly Transform tr;
		internal override bool dead => destroyed;

		public GameObject(string name)
		{
			this.name = name;
			tr = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		internal GameObject(string name, Action<GameObject> build) { this.name = name; this.build = build; }

		// Like Unity, a destroyed object's members throw.
		GameObject alive => destroyed ? throw new InvalidOperationException("MissingReferenceException: " + name + " has been destroyed") : this;
		public Transform transform => alive.tr;
		public GameObject gameObject => this;
		public Renderer renderer => GetComponent<Renderer>();

		public T GetComponent<T>() where T : Component => alive.components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour m) Host.starting.Add(m);
			return c;
		}

		/// <summary>Calls the named method on each script of this object, as Unity's animation events do.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var m in Host.Scripts(this))
				Host.Call(m, methodName, value);
		}

		// Scene objects only, newest first.
		static IEnumerable<GameObject> live => Enumerable.Reverse(Host.objects).Where(g => !g.destroyed);
		public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => live.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => live.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool dead => gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		/// <summary>Starts the named method as a coroutine that StopCoroutine can stop by that name.</summary>
		public void StartCoroutine(string methodName) => Host.StartCoroutine(this, (IEnumerator)Host.Method(this, methodName).Invoke(this, null), methodName);
		public void StopCoroutine(string methodName) => Host.StopCoroutine(this, methodName);
		public static void print(object message) => Console.WriteLine(message);
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component
	{
		Vector3 local;
		Transform p;
		public Quaternion rotation = Quaternion.identity;
		/// <summary>
		/// localScale is stored but never applied; position and children ignore both scale and
		/// parent rotation, unlike Unity.
		/// </summary>
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>A child keeps its offset from its parent.</summary>
		public Vector3 position
		{
			get => p is null ? local : p.position + local;
			set => local = p is null ? value : value - p.position;
		}

		public Transform parent
		{
			get => p;
			set { var world = position; p = value; position = world; }
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
		/// <summary>Turns about local Z by eulers.z degrees.</summary>
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.AboutZ(eulers.z);
	}
}
