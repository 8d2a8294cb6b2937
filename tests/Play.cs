using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program's own scenes afresh, with a fresh PlayerPrefs file.</summary>
public abstract class Play
{
	protected Play()
	{
		Game.Register();
		Host.prefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		UnityEngine.Random.seed = 7;
	}

	/// <summary>Types the commands, one a line, and returns what they print.</summary>
	protected static string Run(params string[] commands) => string.Concat(commands.Select(Game.Run));

	protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	protected static actor_topMovement Hero => GameObject.FindGameObjectWithTag("Player").GetComponent<actor_topMovement>();
	protected static int Count(string name) => Host.scene.Count(g => g.name == name);
	protected static GameObject Spawn(string prefab, float x, float y) => (GameObject)Object.Instantiate(Resources.Load(prefab), new Vector3(x, y, -10), Quaternion.identity);

	// A boss scene without its boss; the spawner stays when asked.
	protected static void Arena(bool spawner = false)
	{
		Run("load bossScene", "frames 1");
		Object.Destroy(GameObject.Find("boss"));
		foreach (var item in Host.scene.Where(g => !spawner && (g.name == "item(Clone)" || g.name == "boostSpawner")))
			Object.Destroy(item);
		Run("frames 1");
	}

	/// <summary>Reads a key back from the saved file.</summary>
	protected static int Saved(string key)
	{
		Host.prefsPath = Host.prefsPath;
		return PlayerPrefs.GetInt(key);
	}
}
