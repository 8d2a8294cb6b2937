// Stand-in for Unity's engine (UnityEngine): immediate-mode GUI, levels, resources and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Draws nothing: each control is recorded for the host, and a button the host clicked returns true.</summary>
	public static class GUI
	{
		public static GUISkin skin;
		public static bool Button(Rect position, string text) => Host.Control("Button", text);
		public static bool Button(Rect position, Texture image) => Host.Control("Button", image?.name);
		public static void Box(Rect position, string text) => Host.Control("Box", text);
		public static void Box(Rect position, Texture image) => Host.Control("Box", image?.name);
		public static void Label(Rect position, string text) => Host.Control("Label", text);
	}

	public static class GUILayout
	{
		public static bool Button(string text) => Host.Control("Button", text);
		public static void Label(string text) => Host.Control("Label", text);
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
	}

	public static class Application
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) => Host.loading = name;
		public static void Quit() => Host.quit = true;
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.prefabs.TryGetValue(path, out var p) ? p : null;
	}

	/// <summary>Saved as key=value lines in Host.prefsPath, read back on the next start.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static Dictionary<string, int> all => values ??= File.Exists(Host.prefsPath)
			? File.ReadAllLines(Host.prefsPath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		internal static void Reload() => values = null;
		public static int GetInt(string key) => all.TryGetValue(key, out var v) ? v : 0;
		public static void SetInt(string key, int value) => all[key] = value;
		public static void Save() => File.WriteAllLines(Host.prefsPath, all.Select(p => p.Key + "=" + p.Value));
	}
}
