using UnityEngine;
using System.Collections;

public class PowerUp_beh : MonoBehaviour {

	public float powerSpInt;
	public GameObject spawnPU1;
	public GameObject spawnPU2;
	public GameObject spawnPU3;
	public GameObject spawnPU4;

	private GameObject[] puList;
	
	void Awake () {
		StartCoroutine(SpawnPower());
		puList = new GameObject[] {spawnPU1, spawnPU2, spawnPU3, spawnPU4};
	}
	
	IEnumerator SpawnPower () {
		// Because of this wait, puList is already filled by Awake before it is used.
		yield return new WaitForSeconds(Random.Range(15f,60f)); // wait first, so that multib is checked when placing
		if (Player_beh.multib) // Stops spawning the multi shot powerup if multi shot is active. 
		{
		
			var spawnPos = new Vector3(Random.Range(-19,19),0,Random.Range(-19,19) );
		
			// The int Range excludes the max, so only the first three entries can spawn here.
			Instantiate(puList[Random.Range(0,3)], spawnPos, Quaternion.identity);
			// Re-entering Awake loops the spawner and rebuilds puList each time.
			Awake();
		}
		else{
		
			var spawnPos = new Vector3(Random.Range(-19,19),0,Random.Range(-19,19) );
		
			Instantiate(puList[Random.Range(0,puList.Length)], spawnPos, Quaternion.identity);
			Awake();
		}
	}
}
