using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class CameraScript : MonoBehaviour
{
	public bool followPlayer = true;								// is camera following the player
	public float stageEnd;										// x where the camera stops, set for each stage
	private Transform player;									// the player
	private float offset;										// x distance from player to camera centre
	
	void Start()
	{
		player = Object.FindObjectOfType<PlayerScript>().transform;	// find the player
		offset = transform.position.x - player.position.x;			// keep this distance
	}
	
	void Update()
	{
		if(followPlayer)
		{
			Vector3 position = transform.position;
			position.x = Mathf.Min(player.position.x + offset, stageEnd);	// follow up to the stage's end, so the player runs off screen
			transform.position = position;
		}
	}
	
	IEnumerator LevelFinish()									// player ran off the right edge
	{
		yield return new WaitForSeconds(1);						// wait a bit
		GameManager.totalPlayTime += Time.timeSinceLevelLoad;		// record how long we played on this level
		int nextStage = Application.loadedLevel + 1;				// stage after this one
		if(nextStage > GameManager.currentStage)					// further than we had reached?
		{
			GameManager.currentStage = nextStage;
		}
		ObscuredPrefs.SetInt("Lives", GameManager.lives);			// record progress as RetryStage does
		ObscuredPrefs.SetInt("Score", GameManager.score);
		ObscuredPrefs.SetInt("EnemiesKilled", GameManager.enemiesKilled);
		ObscuredPrefs.SetFloat("TotalPlayTime", GameManager.totalPlayTime);
		ObscuredPrefs.SetInt("Stage", GameManager.currentStage);
		ObscuredPrefs.Save();
		if(nextStage > GameManager.numberOfStages)					// finished the last stage
		{
			Application.LoadLevel(0);								// back to stage select
		}else{
			Application.LoadLevel(nextStage);						// on to the next stage
		}
	}
	
	IEnumerator GameOver()										// out of lives
	{
		yield return new WaitForSeconds(1);						// wait a bit
		Application.LoadLevel(0);									// stage select reads back the reset lives and score
	}
}
