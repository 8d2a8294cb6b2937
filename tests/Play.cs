using System;
using System.IO;
using System.Linq;
using UnityEngine;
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
}
