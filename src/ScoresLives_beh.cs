using UnityEngine;

public class ScoresLives_beh : MonoBehaviour {

	public GUIStyle guiStyle;
	public static bool Invincible;
	public static bool GunSpeed;
	public static bool EnemySlow;
	public static bool Multibullets;
	/// <summary>
	/// One-based: SpawnContoller_beh stores its level index plus 1.
	/// </summary>
	public static int level;
	
	public static bool showLevel;
	
	/// <summary>
	/// The notices are exclusive in this priority order, so only the highest active one shows.
	/// </summary>
	void OnGUI() {
		GUI.Box (new Rect(Screen.width/2-35, 25, 100, 20), "Score: " + Lazer_beh.score);
		GUI.Box (new Rect(Screen.width/2-35, 45, 100, 20), "Lives: " + Player_beh.lives);
		
		// Power up notification
		if(Invincible) { // Tell the player they are now invincible.
			GUI.Box (new Rect(Screen.width/2-55,Screen.height/2-150, 300, 100), "INVINCIBLE!", guiStyle);
		}
		
		else if (GunSpeed) { // Tell the player gun speed has been increased.
			GUI.Box (new Rect(Screen.width/2-55,Screen.height/2-150, 300, 100), "FIRE RATE INCREASED!", guiStyle);
		}
		
		else if (EnemySlow) { // Tell the player that the enemies have been slowed.
			GUI.Box (new Rect(Screen.width/2-55,Screen.height/2-150, 300, 100), "ENEMIES SLOWED!", guiStyle);
		}
		else if (Multibullets) { // Tell the player that multibullets are active.
			GUI.Box (new Rect(Screen.width/2-55,Screen.height/2-150, 300, 100), "MULTIBULLETS!", guiStyle);
		}
		
		else if (showLevel) {
			GUI.Box (new Rect(Screen.width/2-40,Screen.height/2+170, 100, 100), "Wave " +level, guiStyle);
		}
		
		
		// Test Gui for informing the player when the game is over
		if (Player_beh.gameOver) { // even with a notice or wave left on, as time stopped
		GUI.Box (new Rect(Screen.width/2-55,Screen.height/2-150, 300, 100), "Game Over!", guiStyle);
		
		if(GUI.Button (new Rect(Screen.width/2-50,Screen.height/2-110,100,30), "Retry")){
			// Loads by build index. Static fields survive the load, which is why Player_beh.Init
			// resets them.
			Application.LoadLevel(1);
			}
			
		if(GUI.Button (new Rect(Screen.width/2-50,Screen.height/2-80,100,30), "Menu")){
			Application.LoadLevel(0);
			}
			
		if (GUI.Button (new Rect(Screen.width/2-50, Screen.height/2-50, 100, 30), "Quit")){
			Application.Quit();
			}
		}
	}
}
