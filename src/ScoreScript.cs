using UnityEngine;

public class ScoreScript : MonoBehaviour
{
	public static int Score {										// the pickups' name for the player's score
		get { return GameManager.score; }
		set { GameManager.score = value; }
	}
}
