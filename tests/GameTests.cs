/*
 * Drives the example's arena through Host frames and checks the game's rules: movement, firing,
 * laser hits, the chase, lives and game over, the wall wrap, the game-over buttons, power-ups and
 * wave spawning. Each test rebuilds level 1 through Arena, which first clears the axes, the mouse
 * button and two notices. Game time advances only through Host.Run, so every expected position or
 * count is a number of 0.02 s frames traced against speeds, intervals and collider sizes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static: the tests stay in this one class, which xunit runs one at a time.
public class GameTests {
	/// <summary>
	/// Kept after Arena destroys the controller's object: Destroy only takes it out of the scene,
	/// so Spawn can still read its enemy list.
	/// </summary>
	static SpawnContoller_beh spawner;

	// a fresh arena of the example's; without its spawn controller unless asked, so that no enemy comes by chance
	static Player_beh Arena(bool spawns = false) {
		Input.axes.Clear();
		Input.mouseButtons[0] = false;
		ScoresLives_beh.showLevel = ScoresLives_beh.Invincible = false; // a notice that a test left on
		Example.Start();
		spawner = GameObject.Find("SpawnController").GetComponent<SpawnContoller_beh>();
		// Out of the scene, its Update is no longer called and Host drops its routines when they
		// come due.
		if (!spawns) Object.Destroy(spawner.gameObject);
		return GameObject.Find("Player").GetComponent<Player_beh>();
	}

	static GameObject Spawn(int wave, Vector3 position) { // that wave's enemy
		// Wave 0 gives an Enemy clone, waves 1 and 2 an Enemy2 clone.
		return (GameObject)Object.Instantiate(spawner.setEnemyTypeList[wave], position, Quaternion.identity);
	}

	static GameObject[] Lasers() { return Host.scene.Where(o => o.name == "Lazer(Clone)").ToArray(); }

	static void Fire(bool on) {
		// 600 is 200 pixels right of the screen centre at 400 and 300 is its middle height, so
		// through ScreenToWorldPoint the aim is along +x, giving lasers a velocity of (30, 0) in x
		// and z.
		Input.mousePosition = new Vector3(600, 300, 0); // right of the centre
		Input.mouseButtons[0] = on;
	}

	static void EndGame() { // an enemy touches the player on its last life
		Player_beh.lives = 1;
		// Two units right of the player, an Enemy2 at speed 10 overlaps it, at a distance under 1,
		// after about 0.1 s.
		Spawn(1, GameObject.Find("Player").transform.position + new Vector3(2, 0, 0));
		Host.Run(0.5f);
	}

	static GameObject[] PowerUps() { return Host.scene.Where(o => o.GetComponent<TimeLimitPowerUp_beh>() != null).ToArray(); }

	static void Pick(GameObject prefab) { // once the last notice has flashed, the player walks onto it
		Host.Run(1);
		var o = Object.Instantiate(prefab, GameObject.Find("Player").transform.position, Quaternion.identity);
		// Five frames: the clone overlaps the player on the first Move, and picking it removes it
		// from the scene.
		Host.Run(0.1f);
		Assert.DoesNotContain(o, Host.scene);
	}

	static void Press(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButtons[0] = true;
		Host.Run(0.02f);
		Input.mouseButtons[0] = false;
	}

	[Fact]
	public void PlayerMovesWithTheAxes() {
		var player = Arena();
		Input.axes["Horizontal"] = 1;
		Host.Run(1);
		// 50 frames of 0.02 s at speed 10 give 10 units; the range allows a frame either way.
		Assert.InRange(player.transform.position.x, 9.5f, 10.5f);
		Assert.Equal(0, player.transform.position.z);
	}

	[Fact]
	public void HeldFireShootsTowardTheMouseEvery03s() {
		Arena();
		Fire(true);
		Host.Run(0.5f);
		var lasers = Lasers();
		// Shots come at 0 s and 0.3 s within the 0.5 s, so two lasers, and 0.3 s at 30 units a
		// second puts them 9 apart.
		Assert.Equal(2, lasers.Length);
		Assert.All(lasers, l => Assert.Equal((30, 0), (l.rigidbody.velocity.x, l.rigidbody.velocity.z)));
		Assert.InRange(lasers[0].transform.position.x - lasers[1].transform.position.x, 8, 10);
	}

	[Fact]
	public void LaserDestroysAnEnemyForAPointAndAWallDestroysIt() {
		Arena();
		var enemy = Spawn(0, new Vector3(8, 0, 0));
		Fire(true);
		// The first laser meets the enemy, which closes in on the player, well before 0.4 s; the
		// shot fired at 0.3 s is left.
		Host.Run(0.4f);
		Assert.DoesNotContain(enemy, Host.scene);
		Assert.Equal(1, Lazer_beh.score);
		Assert.Single(Lasers());
		Fire(false);
		Host.Run(1);
		// At 30 units a second the laser left reaches the wall at x 20 within the second.
		Assert.Empty(Lasers());
	}

	[Fact]
	public void EnemiesChaseThePlayerOverTheGroundAtTheirClassSpeed() {
		var player = Arena();
		player.transform.position = new Vector3(0, 10, 0); // where a dead player waits
		// Only Enemy2 slows: its static field hides Enemy_beh's, so the plain Enemy keeps its own
		// speed.
		Enemy2_beh.enemySpeed = 4;
		var enemy = Spawn(0, new Vector3(10, 0, 0));
		var enemy2 = Spawn(1, new Vector3(-10, 0, 0));
		Host.Run(0.5f);
		Assert.InRange(enemy.transform.position.x, 5, 5.5f);
		// The enemy covers about 5 units in 0.5 s at speed 10, Enemy2 2 units at speed 4, both
		// only in x, as Chase zeroes the y of the direction.
		Assert.InRange(enemy2.transform.position.x, -8.2f, -7.9f);
		Assert.Equal(0, enemy.transform.position.y + enemy2.transform.position.y);
	}

	[Fact]
	public void EnemyTakesALifeAndOnTheLastTheGameIsOver() {
		var player = Arena();
		Player_beh.multib = true;
		Enemy_beh.enemySpeed = Enemy2_beh.enemySpeed = 4;
		Spawn(0, new Vector3(2, 0, 0));
		// Two units off at speed 4, the enemy overlaps the player after about 0.25 s, taking one
		// of the five lives.
		Host.Run(0.5f);
		Assert.Equal(4, Player_beh.lives);
		Assert.False(player.renderer.enabled);
		Assert.False(Player_beh.multib); // a death resets multibullets and enemy speeds
		Assert.Equal((10, 10), (Enemy_beh.enemySpeed, Enemy2_beh.enemySpeed));
		Host.Run(2);
		Assert.True(player.renderer.enabled); // back, and invincible: the enemy waiting there is destroyed for a point
		Assert.Same(player.invincibleTexture, player.renderer.material.mainTexture);
		Assert.Equal((4, 1), (Player_beh.lives, Lazer_beh.score));
		Host.Run(2);
		EndGame();
		// With timeScale at 0 Host skips Move, but Update and OnGUI still run each frame, so the
		// game-over screen keeps being drawn.
		Assert.Equal((0, true, 0f), (Player_beh.lives, Player_beh.gameOver, Time.timeScale));
	}

	[Fact]
	public void WallPutsThePlayerAtTheOppositeSide() {
		var player = Arena();
		player.transform.position = new Vector3(18.5f, 0, 0);
		Input.axes["Horizontal"] = 1;
		Host.Run(0.1f);
		// From 18.5 at speed 10 the player overlaps the wall at x 20 once past 19, within a few
		// frames, and is put back near -19.
		Assert.InRange(player.transform.position.x, -19, -18.5f);
	}

	[Fact]
	public void GameOverScreenRetriesAndGoesToTheMenu() {
		Arena();
		EndGame();
		// Each button's text gives its centre in Input coordinates, which Press uses next.
		Assert.Equal(new[] { "Score: 0", "Lives: 0", "Game Over!", "Retry button: mouse at 400 395", "Menu button: mouse at 400 365", "Quit button: mouse at 400 335" }, GUI.drawn);
		Press(400, 395);
		// Press holds the button for a single frame, since Button is true on every frame it is
		// held.
		Assert.Equal((5, 0, 1f, false), (Player_beh.lives, Lazer_beh.score, Time.timeScale, Player_beh.gameOver));
		Enemy_beh.enemySpeed = 0; // the new wave 1's enemy stays where it comes
		Host.Run(0.5f); // past wave 1's short invincibility; its banner stays on
		EndGame();
		Press(400, 365);
		// An empty scene is what LoadLevel leaves for a level with no builder in Host.levels, and
		// only level 1 has one.
		Assert.Empty(Host.scene);
	}

	[Fact]
	public void PowerUpAppearsWithin60sInsideTheWallsAndGoesAfter7s() {
		Object.Destroy(Arena().gameObject); // so that nobody picks it
		// At most 3000 frames, 60 s of game time.
		for (int i = 0; i < 3000 && PowerUps().Length == 0; i++) Host.Run(0.02f);
		var o = Assert.Single(PowerUps());
		// Within 19 of the centre in x and z, inside the walls at 20.
		Assert.True(System.Math.Abs(o.transform.position.x) <= 19 && System.Math.Abs(o.transform.position.z) <= 19);
		Host.Run(6.9f);
		Assert.Contains(o, Host.scene);
		// Placed at the latest 0.02 s before the loop ended, the power-up is still there at 6.9 s
		// and gone by 7.1 s.
		Host.Run(0.2f);
		Assert.DoesNotContain(o, Host.scene);
	}

	[Fact]
	public void PowerUpsTakeEffectAndShowTheirNotice() {
		var player = Arena();
		var spawner = GameObject.Find("PowerUps").GetComponent<PowerUp_beh>();
		Pick(spawner.spawnPU1);
		Assert.Contains("FIRE RATE INCREASED!", GUI.drawn);
		// One pick takes the shot interval from 0.3 to 0.23 s.
		Assert.Equal(0.23f, player.bulletFrequency, 3);
		Pick(spawner.spawnPU2);
		Assert.Contains("ENEMIES SLOWED!", GUI.drawn);
		Assert.Equal((7, 7), (Enemy_beh.enemySpeed, Enemy2_beh.enemySpeed));
		Pick(spawner.spawnPU4);
		Assert.Contains("MULTIBULLETS!", GUI.drawn);
		Fire(true);
		Host.Run(0.3f);
		// Each shot fans into three lasers with different z velocities.
		Assert.Equal(3, Lasers().Select(l => l.rigidbody.velocity.z).Distinct().Count()); // three ways at each shot
		Fire(false);
		Pick(spawner.spawnPU3);
		Assert.Contains("INVINCIBLE!", GUI.drawn);
		Assert.Same(player.invincibleTexture, player.renderer.material.mainTexture);
		player.gameObject.SendMessage("Invincible", 0.5f); // a new wave's short run doesn't end it early
		// Invincibility began at the pick, so 7.5 s on it is still shown and it ends at 8 s.
		Host.Run(7.5f);
		Assert.Same(player.invincibleTexture, player.renderer.material.mainTexture);
		Host.Run(0.5f); // for 8 s
		Assert.Same(player.norTexture, player.renderer.material.mainTexture);
	}

	[Fact]
	public void PowerUpRulesFloorsAndNoMultibulletsWhileOn() {
		var player = Arena();
		var spawner = GameObject.Find("PowerUps").GetComponent<PowerUp_beh>();
		for (int i = 0; i < 4; i++) {
			Pick(spawner.spawnPU1);
			Pick(spawner.spawnPU2);
		}
		// Four picks each: 0.3 minus four steps of 0.07 would be 0.02, held at 0.05, and speeds
		// from 10 by steps of 3 stop at 4.
		Assert.Equal(0.05f, player.bulletFrequency);
		Assert.Equal((4, 4), (Enemy_beh.enemySpeed, Enemy2_beh.enemySpeed));
		Object.Destroy(player.gameObject);
		var placed = PowerUps().ToList();
		// 100000 frames, 2000 s of game time; multib is flipped at each new power-up, and no
		// Multibullets clone may be placed while it is on.
		for (int i = 0; i < 100000; i++) {
			Host.Run(0.02f);
			foreach (var o in PowerUps().Except(placed).ToList()) {
				Assert.False(Player_beh.multib && o.name == "Multibullets(Clone)");
				placed.Add(o);
				Player_beh.multib = !Player_beh.multib; // picked or lost between placements
			}
		}
	}

	[Fact]
	public void ScorePastTenBringsWaveTwo() {
		var player = Arena(true);
		Enemy_beh.enemySpeed = Enemy2_beh.enemySpeed = 0; // so that none comes at the player
		Host.Run(1);
		var first = Assert.Single(GameObject.FindGameObjectsWithTag("SpawnPoint"));
		Assert.Contains("Wave 1", GUI.drawn);
		Host.Run(3.2f); // till Wave 1's last hook has hidden it
		Lazer_beh.score = 11;
		// A score of 11 has passed the level of 10, so within five frames the first spawn point
		// gives way to two, an Enemy2 appears and the player turns invincible.
		Host.Run(0.1f);
		Assert.DoesNotContain(first, Host.scene);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("SpawnPoint").Length);
		Assert.Contains(Host.scene, o => o.name == "Enemy2(Clone)");
		Assert.Same(player.invincibleTexture, player.renderer.material.mainTexture);
		Host.Run(1);
		Assert.Contains("Wave 2", GUI.drawn);
		Host.Run(1.2f);
		Assert.DoesNotContain("Wave 2", GUI.drawn);
	}

	[Fact]
	public void SpawnPointReleasesEveryIntervalAndMoreOftenAfter15s() {
		Arena(true);
		Enemy_beh.enemySpeed = 0;
		Host.Run(6.1f);
		Assert.Equal(3, Host.scene.Count(o => o.name == "Enemy(Clone)"));
		Host.Run(9);
		// Over 15 s the interval has come down from 3 to 2.9.
		Assert.Equal(2.9f, GameObject.FindGameObjectsWithTag("SpawnPoint")[0].GetComponent<SpawnPoint_beh>().spawnInterval, 3);
	}

	[Fact]
	public void WaveFollowsTheHighestLevelPassedAndIntervalStaysAtLeast02() {
		Arena(true);
		Enemy_beh.enemySpeed = Enemy2_beh.enemySpeed = 0;
		// A score of exactly 10 keeps wave 1's single spawn point, while 26 passes 25 and goes
		// straight to three.
		Lazer_beh.score = 10;
		Host.Run(0.1f);
		Assert.Single(GameObject.FindGameObjectsWithTag("SpawnPoint"));
		Lazer_beh.score = 26;
		Host.Run(0.1f);
		var points = GameObject.FindGameObjectsWithTag("SpawnPoint");
		Assert.Equal(3, points.Length);
		var point = points[0].GetComponent<SpawnPoint_beh>();
		point.spawnInterval = 0.2f;
		Host.Run(15);
		// The interval never drops below 0.2, however long the run.
		Assert.Equal(0.2f, point.spawnInterval);
	}
}
