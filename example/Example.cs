// The host's part, where the game had Unity's player and scenes: it builds the prefabs and level 1, the arena, in code,
// then reads typed commands in place of keyboard and mouse (README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example {

	public static void Main() {
		// Makes float.Parse and the F1 and F2 formats use a dot as the decimal mark whatever the
		// machine's culture, so "wait 0.5" reads the same everywhere.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		string line;
		// Reads until end of input; a FormatException, from an unknown command or a number
		// float.Parse can't read, only prints a message and the loop goes on.
		while ((line = Console.ReadLine()) != null) {
			try { Command(line); }
			catch (FormatException) { Console.WriteLine("unknown command: " + line); }
		}
	}

	public static void Start() { // registers the arena as level 1 and loads it
		Host.levels[1] = Arena;
		Application.LoadLevel(1);
	}

	static void Command(string line) {
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 3 && w[0] == "move") {
			// The axes keep these values until the next move command, so they stay held across
			// later waits.
			Input.axes["Horizontal"] = float.Parse(w[1]);
			Input.axes["Vertical"] = float.Parse(w[2]);
		}
		else if (w.Length == 3 && w[0] == "aim") Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
		else if (w.Length == 2 && w[0] == "fire" && (w[1] == "on" || w[1] == "off")) Input.mouseButtons[0] = w[1] == "on";
		else if (w.Length == 2 && w[0] == "wait") {
			// Game time passes only here: "wait 0.5" runs 25 frames of 0.02 s before the screen is
			// printed.
			Host.Run(float.Parse(w[1]));
			Print();
		}
		else throw new FormatException();
	}

	static void Print() { // the screen
		Console.WriteLine($"time {Host.time:F2}");
		// && binds tighter than ||, so the exclusions apply only to clones: the player and every
		// clone but lasers and spawn points are listed, and lasers are counted on the next line
		// instead.
		foreach (var o in Host.scene.Where(o => o.name == "Player" || o.name.EndsWith("(Clone)") && o.name != "Lazer(Clone)" && o.tag != "SpawnPoint")) {
			var p = o.transform.position;
			var r = o.GetComponent<Renderer>();
			// A disabled renderer prints "hidden", otherwise the texture's name; with no renderer
			// or no texture that name is null, and TrimEnd drops the trailing space.
			Console.WriteLine($"{o.name} ({p.x:F1}, {p.y:F1}, {p.z:F1}) {(r == null || r.enabled ? r?.material.mainTexture?.name : "hidden")}".TrimEnd());
		}
		Console.WriteLine($"lasers {Host.scene.Count(o => o.name == "Lazer(Clone)")}, spawn points {GameObject.FindGameObjectsWithTag("SpawnPoint").Length}");
		foreach (var text in GUI.drawn) Console.WriteLine(text);
	}

	/// <summary>
	/// The enemies, the laser, the spawn point and the power-ups are prefabs: they are never passed
	/// to Host.Load, so only their clones made by Instantiate enter the scene.
	/// </summary>
	static void Arena() {
		var camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 35, 0);
		var enemy = Body("Enemy", 1);
		enemy.AddComponent<Enemy_beh>();
		var enemy2 = Body("Enemy2", 1);
		enemy2.AddComponent<Enemy2_beh>();
		var lazer = Body("Lazer", 0.2f);
		lazer.AddComponent<Lazer_beh>();

		var player = Body("Player", 1);
		var playerBeh = player.AddComponent<Player_beh>();
		playerBeh.playerSpeed = 10;
		playerBeh.bulletFrequency = 0.3f;
		playerBeh.bulletSpeed = 30;
		playerBeh.laserObj = lazer;
		playerBeh.theCamera = camera;
		playerBeh.norTexture = new Texture2D { name = "norTexture" }; // blank placeholders
		playerBeh.invincibleTexture = new Texture2D { name = "invincibleTexture" };

		var hud = new GameObject("HUD");
		hud.AddComponent<ScoresLives_beh>();
		var powerUps = new GameObject("PowerUps").AddComponent<PowerUp_beh>();
		powerUps.spawnPU1 = PowerUp("FastGunSpeed");
		powerUps.spawnPU2 = PowerUp("SlowEnemies");
		powerUps.spawnPU3 = PowerUp("Invincibility");
		powerUps.spawnPU4 = PowerUp("Multibullets");

		var spawnPoint = new GameObject("SpawnPoint") { tag = "SpawnPoint" };
		spawnPoint.AddComponent<SpawnPoint_beh>().spawnInterval = 3;
		var controller = new GameObject("SpawnController").AddComponent<SpawnContoller_beh>();
		// The three arrays line up by wave; the tests show a score of 11 bringing two spawn points
		// and Enemy2 clones.
		controller.setEnemyTypeList = new[] { enemy, enemy2, enemy2 };
		controller.setScoreLevels = new[] { 0, 10, 25 };
		controller.setNumSpawnPoints = new[] { 1, 2, 3 };
		controller.spawnerPrefab = spawnPoint;

		Host.Load(camera.gameObject, Wall(20, 0), Wall(-20, 0), Wall(0, 20), Wall(0, -20), player, hud, powerUps.gameObject, controller.gameObject);
	}

	static GameObject Wall(float x, float z) { // with a collider along its side
		var wall = new GameObject("Wall");
		wall.transform.position = new Vector3(x, 0, z);
		// A wall on the x axis is 1 thick in x and 40 long in z, one on the z axis the other way
		// round, so the four close the square from -20 to 20.
		wall.AddComponent<Collider>().size = new Vector3(x == 0 ? 40 : 1, 1, z == 0 ? 40 : 1);
		return wall;
	}

	static GameObject Body(string name, float size) {
		var o = new GameObject(name);
		o.AddComponent<Rigidbody>();
		o.AddComponent<Collider>().size = new Vector3(size, size, size);
		o.AddComponent<Renderer>();
		return o;
	}

	static GameObject PowerUp(string name) {
		var o = new GameObject(name);
		o.AddComponent<Collider>();
		o.AddComponent<TimeLimitPowerUp_beh>();
		return o;
	}
}
