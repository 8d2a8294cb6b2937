// Stand-in for Unity's engine (UnityEngine): physics, input, camera and the plain-state components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Mass 1, no gravity, no drag; the host moves it by its velocity each frame.</summary>
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
	}

	/// <summary>A circle of a radius.</summary>
	public sealed class Collider2D : Component
	{
		static int made;
		internal readonly int id = ++made;
		/// <summary>
		/// Unity's Collider2D is an abstract base with no radius; here every collider is a circle,
		/// as CircleCollider2D is in Unity.
		/// </summary>
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider.transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		/// <summary>The nearest non-trigger collider the ray crosses within distance, leaving out any that holds the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			var hit = new RaycastHit2D();
			float len = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y), best = distance;
			if (len == 0) return hit;
			float dx = direction.x / len, dy = direction.y / len;
			foreach (var c in Host.colliders)
			{
				if (c.isTrigger || c.dead) continue;
				Vector2 p = c.transform.position;
				float ox = origin.x - p.x, oy = origin.y - p.y;
				float b = ox * dx + oy * dy, q = ox * ox + oy * oy - c.radius * c.radius, disc = b * b - q;
				if (q <= 0 || disc < 0) continue;
				float t = -b - MathF.Sqrt(disc);
				if (t >= 0 && t <= best) { best = t; hit.collider = c; }
			}
			return hit;
		}
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Always orthographic with size 5, and only ScreenToWorldPoint is offered; Unity's camera
		/// has a settable size and projection.
		/// </summary>
		const float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 800 by 480 screen, where Unity reports the real window size.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static Vector3 finger;
		public static Touch[] touches => current;
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition => finger;
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
	}

	/// <summary>Alive while looping, or for its duration after it began playing.</summary>
	public sealed class ParticleSystem : Component
	{
		public bool loop;
		const float duration = 1;
		double began = double.MinValue;
		public void Play() => began = Host.time;
		public bool IsAlive() => (loop && began > double.MinValue) || Host.time < began + duration;
	}

	public sealed class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public sealed class TrailRenderer : Renderer { }

	public sealed class AudioSource : Behaviour
	{
		/// <summary>There is no sound here.</summary>
		public void Play() { }
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1;
	}

	public sealed class TextMesh : Component
	{
		public string text;
	}

	// Art is a blank placeholder with a name.
	public sealed class Sprite : Object { }
	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public sealed class GUISkin : Object { }

	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
