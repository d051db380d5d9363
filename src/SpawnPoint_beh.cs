/*
 * Repeatedly instantiates spawnObj at this object's position; every 15 seconds the repeat is
 * cancelled and restarted with a shorter interval, and SetSpawnObj restarts it with a new prefab.
 */
using UnityEngine;

public class SpawnPoint_beh : MonoBehaviour {

	public float spawnInterval;
	public GameObject spawnObj;
	public float changeRate=0.05f;
	
	private int spawnIntervalInterval=15;
	
	private bool spawning;
	
	void Awake() {
		InvokeRepeating("SpawnRater", 0, spawnIntervalInterval);
	}
	
	void SpawnObject() {
		Instantiate(spawnObj, this.transform.position, Quaternion.identity);
	}
	
	void SpawnRater() {
		StopSpawner();
		
		// For example, an interval of 1.0 drops to 0.95, and it never goes below 0.2 seconds.
		spawnInterval -= changeRate;
		if (spawnInterval < 0.2f) {
			spawnInterval = 0.2f;
		}
		
		StartSpawner();
	}
	
	void StartSpawner () {
		InvokeRepeating("SpawnObject", 0, spawnInterval);
		spawning = true;
	}
	
	void StopSpawner() {
		CancelInvoke("SpawnObject");
		spawning=false;
	}
	
	void SetSpawnObj(GameObject obj) {
		StopSpawner();
		spawnObj = obj;
		StartSpawner();
	}
	
}
