/*
 * Destroys its own game object seven seconds after it wakes.
 */
using UnityEngine;
using System.Collections;

public class TimeLimitPowerUp_beh : MonoBehaviour {

	void Awake() {
		StartCoroutine (TimeLimit());
	}
	
	IEnumerator TimeLimit () {
		yield return new WaitForSeconds(7);
		Destroy(this.gameObject);
	}
}
