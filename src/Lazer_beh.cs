/*
 * Destroys the laser when it enters an enemy clone, adding a point to the shared static score, or
 * when it touches a wall.
 */
using UnityEngine;

public class Lazer_beh : MonoBehaviour {

	public static int score;
	
	void OnTriggerEnter(Collider collision) {
		var other = collision.gameObject;
		
		if(other.name == "Enemy(Clone)" || other.name == "Enemy2(Clone)"){
			Destroy(other);
			Destroy(this.gameObject);
			score = score +1; // Adds +1 to the score.
		}
		else if (other.name == "Wall") {
			Destroy(this.gameObject);
		}
	}
}
