using UnityEngine;

public class JetpackUpgradeScript : MonoBehaviour 
{
	public AudioClip collectSound;					// sound effect to play when collected
	public PointsScript pointsText;					// points to tally when collected
	private PlayerScript player;						// the player
	public int points = 500;							// amount of points given when collected
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if( collider.gameObject.tag == "Player" && PlayerScript.instance.isActive)		// touched by an active player
		{ 
			PlayerScript player = collider.GetComponent<PlayerScript>();				// get the player
 			// Does not restart a jetpack that is already active. A second pickup only gives points
 			// and the flash.
 			player.jetpackIsActive = true;											// give the player a jetpack
			
			// Called by name with 6 flashes of 0.06 s each, about 0.36 s in total.
			player.SendMessage("FlickerOutline",6);									// call outline flicker function
			
			AudioSource.PlayClipAtPoint(collectSound, Vector3.zero);				// play sound effect
			
			if(points > 0)															// don't spam player with large number of points. Set points to 0 if no points at all desired
			{
				PointsScript newPoints = Instantiate(pointsText,transform.position,transform.rotation) as PointsScript;	// spawn new points on screen
				newPoints.SendMessage("DisplayScore",points);						// tell points how many to display
				ScoreScript.Score += points;										// add to player score
			}
			
 			Destroy(gameObject);													// kill the jetpack
		}
	}
}
