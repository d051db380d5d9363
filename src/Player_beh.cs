using UnityEngine;
using System.Collections;

public class Player_beh : MonoBehaviour {

	public float playerSpeed;
	public GameObject laserObj;
	public float bulletFrequency;
	public Camera theCamera;
	public float bulletSpeed;
	/// <summary>
	/// Static, so it survives a scene reload; Init puts it back to 5.
	/// </summary>
	public static int lives = 5;
	public static bool gameOver;
	private bool isAlive;
	private bool invinc; // Allows you to get 1 more hit without being destroyed
	/// <summary>
	/// Counts overlapping Invincible coroutines so only the last one to finish clears invinc.
	/// </summary>
	private int invincRuns; // invincibility runs still going
	public static float defaultInvincibiltyTime = 8.0f;
	private GameObject Enemies;
	private bool bullets;
	
	public Texture2D invincibleTexture;
	public Texture2D norTexture;
	
	public static bool multib;
	
	void Awake() {
		isAlive = true;
		StartBullets ();
		Init ();
	}
	
	void Init() {
		lives = 5; // Assign this at the start, otherwise when starting again, unable to retry
		Lazer_beh.score = 0; // Assign this at the start, otherwise when starting again, score won't be reset
		gameOver = false;
		// GameOver sets this to 0, and timeScale is global, so a retried game would stay frozen
		// without this reset.
		Time.timeScale = 1; // sets time back to default 1. 
		bulletFrequency = 0.3f; // sets the gun back to default. 
		Enemy_beh.enemySpeed = 10; // resets enemy speeds
		Enemy2_beh.enemySpeed = 10;
		multib = false;
	}
	
	void Update () 
	{
		if (isAlive) {
			UpdateMovement();
			// Die stops the repeating shot, and this restarts it on the first frame the player is
			// alive again.
			if(bullets==false)
				StartBullets();
		}			
	}

	
	void StartBullets() {
		// The repeat rate is read once here, so a later change to bulletFrequency has no effect
		// until the invoke is cancelled and started again.
		InvokeRepeating("UpdateBullets", 0, bulletFrequency);
		bullets = true;
	}
	
	void StopBullets() {
		CancelInvoke("UpdateBullets");
		bullets = false;
	}
	
	void UpdateMovement() {
		this.rigidbody.velocity = new Vector3(Input.GetAxis ("Horizontal") * playerSpeed, 0, Input.GetAxis ("Vertical") * playerSpeed);
	}
	
	/// <summary>
	/// Runs every bulletFrequency seconds and fires only while the button is held; at 0.3 that is
	/// about 3.3 shots a second.
	/// </summary>
	void UpdateBullets () {
		if (Input.GetMouseButton(0) || Input.GetButton("Shoot")) {
			GameObject bullet = Instantiate(laserObj) as GameObject;
			bullet.transform.position = this.transform.position;
			Physics.IgnoreCollision(bullet.collider, this.collider);
			
			var mousePos = Input.mousePosition; // Grab the Pixel position of the mouse
			// The camera height is used as the depth, which lands on the y=0 play plane when the
			// camera looks straight down.
			var worldPos = theCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, theCamera.transform.position.y)); //takes the mouse x, mouse y and the camera position
			var direction = (worldPos - transform.position);  // this holds our direction
			direction.Normalize(); 
			bullet.rigidbody.velocity = (direction * bulletSpeed); // moves the bullet towards our direction

			float angle = 0;
			// Vector3.Angle is unsigned (0..180), so the reference axis is picked by which z half
			// the shot is in. When z is exactly 0 the angle keeps its previous value.
			if (direction.z<0){
				angle = Vector3.Angle(direction, new Vector3(1,0,0));
			}
			else if (direction.z>0) {
				angle = Vector3.Angle(direction, new Vector3(-1,0,0));
			}
			bullet.transform.Rotate(new Vector3(0,angle, 0));
			
			if(multib)
			{
				bullet = Instantiate(laserObj) as GameObject;
				bullet.transform.position = this.transform.position;
				Physics.IgnoreCollision(bullet.collider, this.collider);
			
				mousePos = Input.mousePosition; // Grab the Pixel position of the mouse
				// Aims 15 pixels off the cursor diagonally; the third shot uses -15 to give a
				// three-way spread.
				worldPos = theCamera.ScreenToWorldPoint(new Vector3(mousePos.x +15, mousePos.y +15, theCamera.transform.position.y)); //takes the mouse x, mouse y and the camera position
				direction = (worldPos - transform.position);  // this holds our direction
				direction.Normalize(); 
				bullet.rigidbody.velocity = (direction * bulletSpeed); // moves the bullet towards our direction
			
				if (direction.z<0){
					angle = Vector3.Angle(direction, new Vector3(1,0,0));
				}
				else if (direction.z>0) {
					angle = Vector3.Angle(direction, new Vector3(-1,0,0));
				}

				bullet.transform.Rotate(new Vector3(0,angle, 0));
			}
			
			if(multib)
			{
				bullet = Instantiate(laserObj) as GameObject;
				bullet.transform.position = this.transform.position;
				Physics.IgnoreCollision(bullet.collider, this.collider);
			
				mousePos = Input.mousePosition; // Grab the Pixel position of the mouse
				worldPos = theCamera.ScreenToWorldPoint(new Vector3(mousePos.x -15, mousePos.y -15, theCamera.transform.position.y)); //takes the mouse x, mouse y and the camera position
				direction = (worldPos - transform.position);  // this holds our direction
				direction.Normalize(); 
				bullet.rigidbody.velocity = (direction * bulletSpeed); // moves the bullet towards our direction
			
				if (direction.z<0){
					angle = Vector3.Angle(direction, new Vector3(1,0,0));
				}
				else if (direction.z>0) {
					angle = Vector3.Angle(direction, new Vector3(-1,0,0));
				}

				bullet.transform.Rotate(new Vector3(0,angle, 0));
			}
		}
		

	}
	
	void OnTriggerEnter(Collider collision) {
	
		var other = collision.gameObject;
		
		// Matched by instance name, and Instantiate appends "(Clone)", so renaming a prefab stops
		// its pickup or hit from registering.
		if(other.name == "Enemy(Clone)" || other.name == "Enemy2(Clone)"){
			if (invinc){
				Destroy(other.gameObject);
				Lazer_beh.score = (Lazer_beh.score +1); // Adds +1 to the score.	
			}
			else{
				UpdateLives();
			}
		}
		
		else if (other.name == "Wall") {
			WallCollide();
		}
		
		
		else if (other.name == "FastGunSpeed(Clone)") {
			Destroy(other.gameObject);
			GunPowerUp();
		}
		
		
		else if (other.name == "SlowEnemies(Clone)") {
			Destroy(other.gameObject);
			SlowEnemies();
		}
		
		else if(other.name == "Invincibility(Clone)") {
			Destroy(other.gameObject);
			// 0 selects defaultInvincibiltyTime (8 s).
			StartCoroutine(Invincible(0));
		}
		
		else if(other.name == "Multibullets(Clone)") {
			Destroy(other.gameObject);
			Multibullets();
		}
	}
	
	/// <summary>
	/// Flashes the flag three times, 0.2 s on and 0.1 s off (0.9 s in all). A selector outside 1..4
	/// does nothing.
	/// </summary>
	IEnumerator InText(int Selector) {
		switch(Selector){
		case 1:
			for(int i =0; i<3; i++) {
				ScoresLives_beh.Invincible=true;
				yield return new WaitForSeconds(0.2f);
				ScoresLives_beh.Invincible=false;
				yield return new WaitForSeconds(0.1f);
			}
			break;
		case 2:
			for(int i=0; i<3; i++) {
				ScoresLives_beh.GunSpeed=true;
				yield return new WaitForSeconds(0.2f);
				ScoresLives_beh.GunSpeed=false;
				yield return new WaitForSeconds(0.1f);
			}
			break;
		case 3:
			for(int i=0; i<3; i++) {
				ScoresLives_beh.EnemySlow=true;
				yield return new WaitForSeconds(0.2f);
				ScoresLives_beh.EnemySlow=false;
				yield return new WaitForSeconds(0.1f);
			}
			break;
		case 4:
			for(int i=0; i<3; i++) {
				ScoresLives_beh.Multibullets=true;
				yield return new WaitForSeconds(0.2f);
				ScoresLives_beh.Multibullets=false;
				yield return new WaitForSeconds(0.1f);
			}
			break;
		}
	}
	
	void Multibullets () {
		if (isAlive)
		{
		multib = true;
		StartCoroutine(InText(4));
		}
	}
	
	 /// <summary>
	 /// Also called by name through SendMessage from the spawn controller with 0.5, so it must keep
	 /// this name and signature.
	 /// </summary>
	 IEnumerator Invincible (float intime) {

		if (isAlive)
		{
		// This makes a zero-length run impossible to request.
		if(intime == 0){ // If nothing has passed into this function, then we'll use default
			intime = defaultInvincibiltyTime;
		}
		
		invinc = true;
		invincRuns++;
		StartInvincibility();
		StartCoroutine(InText(1));
		yield return new WaitForSeconds(intime);
		if (--invincRuns == 0) { // a shorter run doesn't end a longer one
		invinc = false;
		StopInvincibility();
		}
		}

	}
	
	void StartInvincibility () 
	{
		renderer.material.mainTexture = invincibleTexture;
	}
	
	void StopInvincibility () 
	{
		renderer.material.mainTexture = norTexture;
	}
	
	void SlowEnemies () {
		if (isAlive)
		{
		StartCoroutine(InText(3));
		// Each pickup takes off 3: 10 gives 7, then 4, then 1, which is clamped to 4. The clamp
		// applies only when both speeds are at or below 4.
		Enemy_beh.enemySpeed -= 3; // Reduce enemy speed
		Enemy2_beh.enemySpeed -= 3;
		
		if (Enemy_beh.enemySpeed <= 4 && Enemy2_beh.enemySpeed <= 4) { // Check to make sure the enemies aren't too slow
			Enemy_beh.enemySpeed = 4;
			Enemy2_beh.enemySpeed = 4;
		}
		}
	}
	
	void GunPowerUp() {
		if (isAlive)
		{
		StartCoroutine(InText(2));
		// Without the cancel, StartBullets would add a second repeating invoke alongside the old
		// one.
		StopBullets(); // So our invoke doesn't get stuck
		// Each pickup gives 0.3, then 0.23, 0.16 and 0.09; the next step (0.02) is clamped to
		// 0.05.
		bulletFrequency = bulletFrequency -0.07f;
		
		if (bulletFrequency <= 0.05f) { // For error checking
			bulletFrequency = 0.05f;
		}
		
		StartBullets();
		}
	}
	
	void WallCollide() {
		var a = this.rigidbody.position; // Get the position.
	// Wraps to the opposite edge and forces y to 0. x is tested first, so a corner hit wraps only
	// on x.
	if (a.x >= 19) // Right wall collide
	{
		this.transform.position = new Vector3(-19,0,a.z);
	}
	else if (a.x <= -19) { // Left wall collide
		this.transform.position = new Vector3(19,0,a.z);
	}
	else if (a.z >= 19) { // Top wall collide
		this.transform.position = new Vector3(a.x,0, -19);
	}
	else if (a.z <= -19) { // Bottom Wall Collide
		this.transform.position = new Vector3(a.x,0, 19); // Assign the player the new positon.
	}
	}
	
	void UpdateLives () {
		if (isAlive && invinc != true) { // Need to check if the player is untouchable.
		// On the last life this ends the game instead of decrementing, so lives goes from 1
		// straight to 0.
		if (lives < 2) {
			GameOver();
		}
		else
		{lives = lives -1; 
		StartCoroutine(Die());
		}
		}
		
		
	}
	
	IEnumerator Die () {
		// The respawn point is chosen now, within radius 10 of the origin. While isAlive is false,
		// hits and pickups are ignored.
		var circle = Random.insideUnitCircle * 10;
		Vector3 spawnPos = new Vector3(circle.x, 0, circle.y); // Spawns them in a random position on the x,z axis.
		isAlive = false;
		StopBullets(); // So our invoke doesn't get stuck
		// Dying removes every power-up effect.
		bulletFrequency = 0.3f; // Set gun back to default.
		Enemy_beh.enemySpeed = 10; // Set enemy speed back to default.
		Enemy2_beh.enemySpeed = 10;
		multib = false;
		this.transform.position = new Vector3((spawnPos.x),(10),(spawnPos.z)); // Temp store player away. 
		renderer.enabled = false;
		yield return new WaitForSeconds(2);

		ReSpawn(spawnPos);
	}
	
	void ReSpawn (Vector3 spawnPos) {
		renderer.enabled = true;
		isAlive = true;
		this.transform.position = new Vector3((spawnPos.x),0,(spawnPos.z));
		// Two seconds of invincibility after respawn.
		StartCoroutine(Invincible(2));
	}
	
	void GameOver() {
		lives = 0;
		gameOver = true;
		// Stops physics and every WaitForSeconds coroutine; Update and OnGUI still run.
		Time.timeScale = 0; // stop time
		renderer.enabled = false; // where'd he go?
	}
}
