using UnityEngine;

public class Enemy2_beh : Enemy_beh {

	/// <summary>
	/// Hides Enemy_beh.enemySpeed: each class keeps its own speed.
	/// </summary>
	public static new float enemySpeed = 10;
	
	void Update () {
		Chase(enemySpeed); // at its own speed
	}
}
