using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The game's state, kept in static fields across scenes. Its Awake, in the stage select scene,
/// reads back what PlayerScript and CameraScript saved.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static int startingLives = 3;							// lives at the start of a game
	public static int lives = startingLives;						// lives left
	public static int score;										// player's score
	public static int enemiesKilled;								// enemies killed in all
	public static float totalPlayTime;							// seconds played in all
	public static int currentStage = 1;							// furthest stage reached
	public static int actsPerWorld = 4;							// stages in a world
	public static int numberOfStages = 16;						// stages in the game, four worlds
	
	void Awake()
	{
		lives = ObscuredPrefs.GetInt("Lives", startingLives);			// saved lives
		score = ObscuredPrefs.GetInt("Score", 0);					// saved score
		enemiesKilled = ObscuredPrefs.GetInt("EnemiesKilled", 0);		// saved enemies killed
		totalPlayTime = ObscuredPrefs.GetFloat("TotalPlayTime", 0);	// saved play time
		currentStage = ObscuredPrefs.GetInt("Stage", 1);				// saved furthest stage
	}
}
