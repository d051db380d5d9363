using UnityEngine;
using System.Collections;

public class SpawnContoller_beh : MonoBehaviour {

	public GameObject[] setEnemyTypeList; // the prefab type of enemy to spawn
	public int[] setScoreLevels; // the specific scores that it will start changing settings
	public int[] setNumSpawnPoints; // how many spawn points to spawn this wave
	public float[] setSpawnSpeed; // the speed in which it creates the new spawns
	public float[] setEnemySpeed; // the speed of the enemy per wave
	public GameObject spawnerPrefab; // what will be spawning on the map
	
	private GameObject curEnemyPrefab;
	private GameObject[] spawnPointInstanceList;
	
	private bool doSpawn;
	private int thisSpawnLevel=0; 
	private int lastSpawnLevel=-1;
	
	private bool showLevel;
	
	void Awake() {
		
	}
	/// <summary>
	/// While showLevel is set, a new GuiHook starts every frame. The first to finish, about 2 s
	/// after the wave change, clears the banner.
	/// </summary>
	void Update() {
		ControlLogic();
		
		StartCoroutine(GuiHook());
	}
	
	void ControlLogic() {
		ScoreCheck();
		
		if(doSpawn)
		{
			SetSpawnOptions(thisSpawnLevel);
			RemoveSpawns();
			// Needs an object named "Player" in the scene; otherwise Find returns null and the
			// call throws.
			GameObject.Find("Player").SendMessage("Invincible", 0.5f); // for a curtesy 0.5 seconds invincibility to compensate for spawn lag
			// Destroy is deferred to the end of the frame, so ApplyEnemySpawnType in this frame
			// also sends to the old spawn points before they go.
			CreateSpawns(setNumSpawnPoints[thisSpawnLevel]);
			doSpawn = false;
		}
	}
	
	void ScoreCheck() {
		// thisSpawnLevel starts at 0 against -1, so the first wave spawns on the first frame. A
		// lower level never triggers a spawn.
		if(thisSpawnLevel > lastSpawnLevel) { // check whether the level has changed
			print ("scorecheck: TSL > LSL");
			doSpawn=true;
			lastSpawnLevel = thisSpawnLevel;
			ScoresLives_beh.showLevel=true;
		}
		else
		{
			// Picks the highest index whose threshold the score strictly exceeds, which relies on
			// setScoreLevels being ascending. The per-level arrays need at least as many entries.
			for (int i=setScoreLevels.Length -1; i>=0; i--) { // counts backwards from max number of levels
				if(Lazer_beh.score > setScoreLevels[i]) { // check score is between linked levels
					print ("scorecheck: (! TSL > LSL  ) && (score > scorelevel[" +i + "])" );
					thisSpawnLevel = i;
					break;		// stops the loop executing any further
				}
			}
		}
	}
	
	IEnumerator GuiHook() {
		if(ScoresLives_beh.showLevel) {
			ScoresLives_beh.level = thisSpawnLevel + 1;
			ScoresLives_beh.showLevel = true;
			yield return new WaitForSeconds(2);
			ScoresLives_beh.showLevel = false;
		}
	}
	
	void SetSpawnOptions(int level) { // sets the enemy type for spawn
		curEnemyPrefab = setEnemyTypeList[level];
	}
	
	void CreateSpawns(int amount) { // creates new spawns at random places when it is time to spawn
		for(int i=0; i<amount; i++) {
			Instantiate(spawnerPrefab, new Vector3(Random.Range(-20,20),0,Random.Range(-20,20)), Quaternion.identity);
		}
		ApplyEnemySpawnType();
	}
	
	void ApplyEnemySpawnType() {
		spawnPointInstanceList = GameObject.FindGameObjectsWithTag("SpawnPoint"); // get spawn points from scene
		for(int i=0; i<spawnPointInstanceList.Length; i++) {
			spawnPointInstanceList[i].SendMessage("SetSpawnObj", curEnemyPrefab); // set their enemy spawn type
		}
	}
	
	void RemoveSpawns() {
		spawnPointInstanceList = GameObject.FindGameObjectsWithTag("SpawnPoint"); // retrieve them again for destroying, not sure why we have to do this again.
		if(spawnPointInstanceList.Length != 0) {
			for(int i=0; i<spawnPointInstanceList.Length; i++) {
				Destroy(spawnPointInstanceList[i]); // destroy the existing spawnpoints
			}
			 
		}
		print ("RemovingSpawns");
	}
}
