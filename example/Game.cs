// The start: does Unity's part as host. It registers the scenes and prefabs, built in code with just the
// components and inspector values that the scripts look up (art is a blank placeholder with a name),
// loads mainmenu, and plays frames from typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Game
{
	/// <summary>
	/// Registers everything before the first load, because scene builds and Resources.Load calls
	/// find scenes and prefabs by name. Then it runs one command per input line until a script
	/// quits or input ends.
	/// </summary>
	public static void Main()
	{
		Register();
		Host.Load("mainmenu");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Run(string line)
	{
		// Splitting into at most two parts keeps every later space in the argument. So "click
		// Start Game" clicks a button whose text is "Start Game", and "touch 400 240" leaves "400
		// 240" for the touch case to split again.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			// Setting the seed replaces the shared generator, so the same seed followed by the
			// same commands draws the same Random values.
			case "seed": Random.seed = int.Parse(arg); break;
			case "load": Host.Load(arg); break;
			// Stops as soon as a script calls Application.Quit, so "frames 100" may run fewer than
			// 100 frames.
			case "frames": for (int i = int.Parse(arg); i > 0 && !Host.quit; i--) Host.Frame(); break;
			// X and Y are screen coordinates on the 800 by 480 screen, with y growing upward as
			// Camera.ScreenToWorldPoint treats it. The finger stays down across frames until
			// release.
			case "touch": string[] xy = arg.Split(' '); Host.Touch(float.Parse(xy[0]), float.Parse(xy[1])); break;
			case "release": Host.Release(); break;
			// The click is consumed by the next OnGUI pass. Only a Button drawn with exactly this
			// text in that frame returns true, and an unmatched click is dropped at the end of the
			// frame.
			case "click": Host.Click(arg); break;
			case "show": return Show();
			case "": break;
			default: return "commands: seed N, load NAME, frames N, touch X Y, release, click TEXT, show\n";
		}
		return "";
	}

	/// <summary>The GUI drawn in the last frame, each object that is not a tile, and the tile map.</summary>
	public static string Show()
	{
		var s = new StringBuilder();
		foreach (string c in Host.controls) s.AppendLine("gui " + c);
		// Tiles are the instantiated block prefabs, whose clones are named "blockEmpty(Clone)" or
		// "blockSolid(Clone)". They form the map and are left out of the object list.
		var tiles = Host.scene.Where(g => g.name.StartsWith("block")).ToList();
		foreach (var g in Host.scene.Except(tiles))
		{
			int depth = 0;
			// Depth counts transform ancestors, so a child such as a mob's targetTracker is
			// indented two spaces per level.
			for (var t = g.transform.parent; t is not null; t = t.parent) depth++;
			string looks = g.GetComponent<SpriteRenderer>()?.sprite?.name ?? g.GetComponent<TextMesh>()?.text;
			s.AppendLine(new string(' ', 2 * depth) + g.name + " [" + g.tag + "] " + g.transform.position + (looks == null ? "" : " " + looks));
		}
		if (tiles.Count == 0) return s.ToString();
		// Tile positions are rounded to whole cells. For example, tiles spanning x from -2 to 3
		// and y from 0 to 4 give 5 rows of 6 columns, and the tile at (-2, 0) lands in row 0,
		// column 0.
		int X(GameObject g) => (int)Math.Round(g.transform.position.x);
		int Y(GameObject g) => (int)Math.Round(g.transform.position.y);
		int x0 = tiles.Min(X), y0 = tiles.Min(Y);
		var rows = new char[tiles.Max(Y) - y0 + 1][];
		for (int y = 0; y < rows.Length; y++) rows[y] = new string(' ', tiles.Max(X) - x0 + 1).ToCharArray();
		// Cells with no tile stay blank; solid tiles print as # and every other tile as a dot.
		foreach (var g in tiles) rows[Y(g) - y0][X(g) - x0] = g.tag == "solids" ? '#' : '.';
		var hero = GameObject.FindGameObjectWithTag("Player");
		// The hero is drawn as @ only when its rounded position falls inside the grid.
		if (hero != null && Y(hero) - y0 >= 0 && Y(hero) - y0 < rows.Length && X(hero) - x0 >= 0 && X(hero) - x0 < rows[0].Length)
			rows[Y(hero) - y0][X(hero) - x0] = '@';
		// Row 0 holds the lowest y, so the rows are printed reversed to put higher y at the top.
		foreach (var row in rows.Reverse()) s.AppendLine(new string(row));
		return s.ToString();
	}

	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		// A scene builder runs on each load of its name, after the previous scene's objects are
		// destroyed. The prefab builders below run instead on every Instantiate, on a fresh
		// object.
		Host.RegisterScene("mainmenu", () =>
		{
			new GameObject("bgMusic") { tag = "bgmusic" }.AddComponent<AudioSource>().Play();
			new GameObject("menu").AddComponent<main_menu>();
		});
		Host.RegisterScene("howtoplay", () =>
		{
			var page = new GameObject("howtoplay");
			page.AddComponent<SpriteRenderer>();
			var h = page.AddComponent<howToPlay>();
			h.explanation1 = new Sprite { name = "explanation1" };
			h.explanation2 = new Sprite { name = "explanation2" };
		});
		Host.RegisterScene("generateTest", () =>
		{
			Generator().AddComponent<tilemap_setup>().spriteCollection = Art("tile");
			MainCamera();
			var light = new GameObject("light");
			light.AddComponent<Light>();
			light.AddComponent<testCode>();
		});
		// The four boss scenes differ only in the boss's ranged flag, attack type and slowness.
		BossScene("bossScene", false, 0, 5);
		BossScene("bossScene2", true, 0, 5);
		BossScene("bossScene3", true, 1, 5);
		BossScene("bossScene4", true, 0, 2);

		// The builder gets a fresh object named "actor_mage(Clone)" at the origin. Its Player tag
		// is how Show finds the hero.
		Host.RegisterPrefab("actor_mage", g =>
		{
			g.tag = "Player";
			g.AddComponent<Rigidbody2D>();
			Circle(g, 0.3f, false);
			g.AddComponent<AudioSource>();
			g.AddComponent<anim_controller>();
			var a = g.AddComponent<actor_topMovement>();
			a.animer = g.AddComponent<Animator>();
			a.mSpeed = 5;
			a.cooldown = 1;
			a.chest = Part("chest", g);
			a.cape = Part("cape", g);
			a.head = Part("head", g);
			a.hand1 = Part("hand1", g);
			a.hand2 = Part("hand2", g);
			a.effecter = Child("effecter", g);
			a.effecter.AddComponent<ParticleSystem>();
			a.effecter.AddComponent<TrailRenderer>().enabled = false;
			a.fireModeGUI = new Texture2D { name = "fireMode" };
			a.heartGUI = new Texture2D { name = "heart" };
			a.magicGUI = new Texture2D { name = "magic" };
			a.menu = new Texture2D { name = "menu" };
		});
		Mob("actor_bluepig", 2, 1);
		Mob("actor_shadow", 3, 2);
		Mob("actor_wormMan", 2, 2);
		Mob("actor_toughuk", 1, 3);
		Host.RegisterPrefab("blockEmpty", g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<node>();
			g.AddComponent<node_provideLocation>();
			Circle(g, 0.5f, true);
		});
		Host.RegisterPrefab("blockSolid", g =>
		{
			g.tag = "solids";
			g.AddComponent<SpriteRenderer>();
			Circle(g, 0.5f, false);
		});
		Host.RegisterPrefab("item", g =>
		{
			g.AddComponent<SpriteRenderer>();
			Circle(g, 0.3f, true);
			g.AddComponent<item_info>();
		});
		foreach (string portal in new[] { "portal", "portalBoss" })
			Host.RegisterPrefab(portal, g =>
			{
				Circle(g, 0.5f, true);
				g.AddComponent<potal_respawn>();
			});
		string[] elements = { "frostProjectile", "poisonProjectile", "fireProjectile", "arcaneProjectile" };
		for (int i = 0; i < elements.Length; i++)
		{
			// The index is copied because the lambda runs later, on each Instantiate. A captured
			// for-loop variable is shared, so every projectile would read its final value, 4. Here
			// frostProjectile gets 0 and arcaneProjectile 3.
			int type = i;
			Host.RegisterPrefab(elements[i], g =>
			{
				Projectile(g);
				var p = g.AddComponent<pjctl_system>();
				p.type = type;
				// This Load runs when a projectile is instantiated, after Register has finished,
				// so it finds the effect prefabs even though they are registered further down.
				p.explosion = (GameObject)Resources.Load("effect_explosionGood");
			});
		}
		Host.RegisterPrefab("bossProjectile", g =>
		{
			Projectile(g);
			g.AddComponent<pjctl_bossSys>().explosion = (GameObject)Resources.Load("effect_explosionWound");
		});
		foreach (string effect in new[] { "effect_explosionDeath", "effect_explosionGood", "effect_explosionGreat", "effect_explosionWound", "effect_puff" })
			Host.RegisterPrefab(effect, g =>
			{
				var particles = Child("particles", g);
				particles.AddComponent<ParticleSystem>().Play();
				particles.AddComponent<prtcl_destroy>();
			});
		Host.RegisterPrefab("deader", g =>
		{
			var d = g.AddComponent<deathMenu>();
			d.restarter = new Texture2D { name = "restart" };
			d.menu = new Texture2D { name = "menu" };
		});
		Host.RegisterPrefab("jumpText", g =>
		{
			g.AddComponent<TextMesh>();
			g.AddComponent<Renderer>();
		});
	}

	static GameObject Generator()
	{
		var g = new GameObject("generator");
		var c = g.AddComponent<actor_collection>();
		c.chest = Art("chest");
		c.cape = Art("cape");
		c.hat = Art("hat");
		c.gloves = Art("gloves");
		c.effect = Art("effect");
		g.AddComponent<core_saved>();
		g.AddComponent<core_extraEffects>();
		return g;
	}

	/// <summary>
	/// Four placeholder sprites per kind, named for example chest0 to chest3.
	/// </summary>
	static List<Sprite> Art(string kind) => Enumerable.Range(0, 4).Select(i => new Sprite { name = kind + i }).ToList();

	static camera_followObj MainCamera()
	{
		var g = new GameObject("Main Camera") { tag = "MainCamera" };
		// ScreenToWorldPoint keeps the camera's z, so screen points map onto z -10, the plane the
		// hero and boss stand on.
		g.transform.position = new Vector3(0, 0, -10);
		g.AddComponent<Camera>();
		return g.AddComponent<camera_followObj>();
	}

	/// <summary>A boss scene: the hero, the boss and a boost spawner.</summary>
	static void BossScene(string name, bool ranged, int attackType, int slowness) => Host.RegisterScene(name, () =>
	{
		Generator();
		var follow = MainCamera();
		// The camera's target is the instantiated clone, not the registered prefab.
		follow.target = (GameObject)Object.Instantiate(Resources.Load("actor_mage"), new Vector3(0, -3, -10), Quaternion.identity);
		var boss = new GameObject("boss") { tag = "baws" };
		boss.transform.position = new Vector3(0, 3, -10);
		boss.AddComponent<Rigidbody2D>();
		Circle(boss, 0.8f, false);
		boss.AddComponent<anim_controller>();
		var ai = boss.AddComponent<AI_boss>();
		ai.animer = boss.AddComponent<Animator>();
		ai.ranged = ranged;
		ai.attackType = attackType;
		ai.slowness = slowness;
		ai.projectileResourceName = "bossProjectile";
		new GameObject("boostSpawner").AddComponent<boostSpawner>().transform.position = new Vector3(-5, 0, -10);
	});

	static void Mob(string name, int speed, int magicGiven) => Host.RegisterPrefab(name, g =>
	{
		g.tag = "mob";
		g.AddComponent<Rigidbody2D>();
		Circle(g, 0.45f, false);
		g.AddComponent<anim_controller>();
		var ai = g.AddComponent<AI_meleeMob>();
		ai.animer = g.AddComponent<Animator>();
		ai.speed = speed;
		ai.magicGiven = magicGiven;
		ai.targetTracker = Child("targetTracker", g);
		ai.targetTracker.AddComponent<AI_targetTracker>();
		Circle(ai.targetTracker, 3, true);
	});

	static void Projectile(GameObject g)
	{
		g.AddComponent<Rigidbody2D>();
		Circle(g, 0.2f, true);
	}

	/// <summary>
	/// A trigger circle only produces enter and exit messages and is skipped by Physics2D.Raycast;
	/// a non-trigger circle can stop a ray.
	/// </summary>
	static void Circle(GameObject g, float radius, bool trigger)
	{
		var c = g.AddComponent<Collider2D>();
		c.radius = radius;
		c.isTrigger = trigger;
	}

	/// <summary>
	/// The parent setter keeps world position. A child made at the origin inside a prefab builder,
	/// before Instantiate moves the parent, keeps a zero offset and follows the parent to its spawn
	/// point.
	/// </summary>
	static GameObject Child(string name, GameObject parent)
	{
		var g = new GameObject(name);
		g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Part(string name, GameObject parent)
	{
		var g = Child(name, parent);
		g.AddComponent<SpriteRenderer>();
		return g;
	}
}
