using UnityEngine;

public class GunUpgradeScript : MonoBehaviour 
{
	public AudioClip collectSound;					// sound effect to play when collected
	public PointsScript pointsText;					// points to spawn when collected
	private PlayerScript player;						// the player
 	public int points = 500;							// amount of points given when collected
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		// Only reacts to a live player, so pickups touched during a death animation stay in place.
		if(collider.gameObject.tag == "Player" && PlayerScript.instance.isActive)			// touched by an active player
		{
			PlayerScript player = collider.GetComponent<PlayerScript>();					// get the player script
  			// Upgrading depends on the enum order normal < double < scatter. Reordering the enum
  			// changes the upgrade path.
  			if(player.firingMode < PlayerScript.FiringMode.scatterShot)						// player isn't already at max gun level
			{
				player.firingMode++;													// upgrade player gun
			}
			
			// SendMessage reaches the private FlickerOutline coroutine by name, so renaming that
			// method silently breaks this call.
			player.SendMessage("FlickerOutline",6);										// call outline flicker function, for indication upgrade has been collected
			
			AudioSource.PlayClipAtPoint(collectSound, Vector3.zero);					// play sound effect
			
			if(points > 0)																// don't spam players with large numbers of points. If points set to 0, skip
			{
				PointsScript newPoints = Instantiate(pointsText,transform.position,transform.rotation) as PointsScript; // instantiate new points object (text mesh)
				newPoints.SendMessage("DisplayScore",points);							// tell points object how many points we're rewarding
				ScoreScript.Score += points;											// add points to player total score
			}

 			// Destroyed even at max level, so the pickup still gives points and the flash.
 			Destroy(gameObject);														// we're done. Kill ourself. Can be single use.
		}
	}
}
