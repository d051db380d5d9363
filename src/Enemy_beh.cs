using UnityEngine;

public class Enemy_beh : MonoBehaviour {

	public static float enemySpeed = 10;
	
	void Update () {
		Chase(enemySpeed);
	}
	
	protected void Chase(float speed) {
		var direction = GameObject.Find("Player").transform.position - transform.position; // this holds our direction
		// Zeroed before Normalize, so height never slows the ground chase.
		direction.y = 0; // stays on the ground
		direction.Normalize();
		this.rigidbody.velocity = direction * speed;
	}
}
