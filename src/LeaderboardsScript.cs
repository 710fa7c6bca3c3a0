using UnityEngine;

public class LeaderboardsScript : MonoBehaviour
{
	public static string leaderboardID = "HighScores";			// the game's leaderboard
	
	public static void PostScore(int score)
	{
		Social.ReportScore(score, leaderboardID, success => { });	// post score to leaderboard
	}
}
