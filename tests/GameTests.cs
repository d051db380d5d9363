using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static: the tests stay in this one class, which xunit runs in order.
public class GameTests {

	// a fresh arena of the example's; without its spawn controller unless asked, so that no enemy comes by chance
	static GameObject Arena(bool spawns = false) {
		Input.axes.Clear();
		Input.mouseButtons[0] = false;
		Example.Start();
		if (!spawns) Object.Destroy(GameObject.Find("SpawnController"));
		return GameObject.Find("Player");
	}

	[Fact]
	public void PlayerMovesWithTheAxes() {
		var player = Arena();
		Input.axes["Horizontal"] = 1;
		Host.Run(1);
		Assert.InRange(player.transform.position.x, 9.5f, 10.5f);
		Assert.Equal(0, player.transform.position.z);
	}
}
