// One test a job of ../shared/DESIGN.md, then the rules they rest on; scenes are the example's.
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Console.SetOut replaces the process-wide writer, so every test's sound lines land here; the
	/// assembly attribute above keeps tests from running at once and sharing it.
	/// </summary>
	readonly StringWriter speaker = new StringWriter();			// the stand-in's `sound NAME` lines

	/// <summary>
	/// xUnit builds a new instance per test, so this reset runs before each one; the statics and
	/// saved prefs would otherwise carry over from the previous test.
	/// </summary>
	public GameTests()											// a new game, nothing saved
	{
		Console.SetOut(speaker);
		ObscuredPrefs.DeleteAll();
		Social.bestScores.Clear();
		// Restores normal speed in case an earlier test ended with time stopped.
		Time.timeScale = 1;
		GameManager.lives = 3;
		GameManager.score = 0;
		GameManager.currentStage = 1;
		Engine.loadScene = Host.BuildScene;
	}

	/// <summary>
	/// Scene 0 has no PlayerScript, so there the result is null and nothing is moved; y -0.0625 is
	/// the standing height used again by the platform and gap tests.
	/// </summary>
	static PlayerScript Load(int level, float x = 0)				// builds the scene and runs its first frame
	{
		Application.LoadLevel(level);
		// Two frames let the new scene's objects start before the test looks them up.
		Host.Run(2);
		PlayerScript player = UnityEngine.Object.FindObjectOfType<PlayerScript>();
		if(player != null)
			player.transform.position = new Vector3(x, -0.0625f);
		return player;
	}

	/// <summary>
	/// Runs frames + after single frames, holding the words only for the first frames; Highest(1,
	/// 150, "jump") is a one-frame tap followed by 150 idle frames.
	/// </summary>
	static float Highest(int frames, int after, params string[] words)	// highest y while holding the words and after
	{
		// Starting at float.MinValue lets the first frame's height always replace it.
		float highest = float.MinValue;
		for(int i = 0; i < frames + after; i++)
		{
			Host.Run(1, i < frames ? words : new string[0]);
			highest = Math.Max(highest, PlayerScript.instance.transform.position.y);
		}
		return highest;
	}

	/// <summary>
	/// One Rigidbody2D is counted as the player's, so the rest are bullets.
	/// </summary>
	static int Bullets() => UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Length - 1;
	/// <summary>
	/// The arrow's sprite colour shows its state: grey where no step that way is possible, white
	/// otherwise.
	/// </summary>
	static Color Arrow<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>().GetComponent<tk2dSprite>().color;

	[Fact]
	public void StageSelectStepsBetweenFirstAndFurthestStage()
	{
		ObscuredPrefs.SetInt("Stage", 3);
		Load(0);
		Assert.Equal(3, LevelSelectScript.selectedStage);
		Assert.Equal(Color.grey, Arrow<ArrowRScript>());
		Host.Run(5, "right");									// at the furthest stage already
		Assert.Contains("sound disabled", speaker.ToString());
		// Twenty frames of holding still step only once, so each further step needs the key
		// released in between.
		Host.Run(20, "left");									// held: one step
		Assert.Equal(2, LevelSelectScript.selectedStage);
		Assert.Equal(Color.white, Arrow<ArrowRScript>());
		Host.Run(1);
		Host.Run(1, "left");
		Host.Run(1);
		// After 2 → 1, this press finds the floor and the stage stays 1.
		Host.Run(1, "left");									// stage 1 is the floor
		Assert.Equal(1, LevelSelectScript.selectedStage);
		Assert.Equal(Color.grey, Arrow<ArrowLScript>());
		Host.Run(1, "right");
		Assert.Equal(2, LevelSelectScript.selectedStage);
	}

	[Fact]
	public void IconShowsTheWorldAndJumpStartsTheStage()
	{
		ObscuredPrefs.SetInt("Stage", 6);
		Load(0);
		Host.Run(1);
		// Four stages a world: stage 6 lies in world 2 (stages 5–8).
		Assert.Equal(2, LevelSelectScript.world);
		Assert.Equal("snail2", UnityEngine.Object.FindObjectOfType<LevelIconScript>().GetComponent<tk2dSprite>().spriteName);
		Host.Run(1, "jump");
		Host.Run(1);
		Assert.Equal(6, Application.loadedLevel);
	}

	[Fact]
	public void PlayerRunsJumpsHigherWhenHeldLandsAndIsFollowed()
	{
		Load(1);
		float tap = Highest(1, 150, "jump");
		Assert.Contains("sound land", speaker.ToString());
		Load(1);
		// Holding jump for 20 frames must clear the one-frame tap by more than half a unit.
		Assert.True(Highest(20, 150, "jump") > tap + 0.5f);
		Transform player = PlayerScript.instance.transform;
		Assert.True(player.position.x > 10);
		Assert.Equal(5, Camera.main.transform.position.x - player.position.x, 3);
	}

	[Fact]
	public void EachFiringModeFiresItsBulletsWithADelayBetweenShots()
	{
		foreach(PlayerScript.FiringMode mode in Enum.GetValues(typeof(PlayerScript.FiringMode)))
		{
			PlayerScript player = Load(1);
			player.firingMode = mode;
			Host.Run(1, "shoot");
			// The mode's enum index plus one gives its bullet count, so the first mode fires 1 and
			// the third fires 3.
			Assert.Equal((int) mode + 1, Bullets());
			Host.Run(1);
			// One frame after a shot is still inside the delay, so no bullet is added.
			Host.Run(1, "shoot");								// within delayBetweenShots
			Assert.Equal((int) mode + 1, Bullets());
			// Fifteen idle frames outlast the delay, so this shot doubles the count.
			Host.Run(15);
			Host.Run(1, "shoot");
			Assert.Equal(2 * ((int) mode + 1), Bullets());
		}
		// After the loop the last mode's scene is live; the first body is dropped as the player's,
		// leaving the first volley's three bullets sorted by vertical speed.
		float[] upward = UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Skip(1).Take(3).Select(body => body.velocity.y).OrderBy(y => y).ToArray();
		Assert.True(upward[0] < 0 && upward[1] == 0 && upward[2] > 0);	// scatter: down, ahead, up
	}

	[Fact]
	public void GunUpgradeStepsTheModeFlashesAndScores()
	{
		PlayerScript player = Load(1, 17);
		// The player starts at x 17 and runs into the upgrade; the first nonzero score marks the
		// pickup.
		while(GameManager.score == 0)
			Host.Run(1);
		Assert.Equal(PlayerScript.FiringMode.doubleShot, player.firingMode);
		Assert.Equal("Custom/WhiteOutline", player.renderer.material.shader.name);
		Assert.Equal("500", GameObject.Find("Points").GetComponent<tk2dTextMesh>().text);
		Host.Run(1);
		Assert.Null(GameObject.Find("Gun Upgrade"));
		// Load does not reset GameManager.score, so the second pickup's 500 adds to the first: 500
		// + 500 = 1000.
		Load(1, 17).firingMode = PlayerScript.FiringMode.scatterShot;
		Host.Run(35);
		Assert.Equal(PlayerScript.FiringMode.scatterShot, PlayerScript.instance.firingMode);	// the top mode
		Assert.Equal(1000, GameManager.score);
	}

	[Fact]
	public void JetpackThrustsUpToTheCeilingAndGlides()
	{
		PlayerScript player = Load(1, 21.5f);
		Host.Run(50);
		Assert.True(player.jetpackIsActive);
		Assert.Equal(500, GameManager.score);
		// Holding jump for 200 frames pins the peak just under the ceiling, between 9.3 and 9.4.
		Assert.InRange(Highest(200, 0, "jump"), 9.3f, 9.4f);
		Host.Run(20);
		Assert.Equal(0.25f, player.rigidbody2D.gravityScale);		// gliding down
	}

	[Fact]
	public void PlayerSlidesUnderALowBarrierWithGroundBelow()
	{
		PlayerScript player = Load(1, 8);
		Host.Run(40);
		BoxCollider2D hitBox = player.GetComponent<BoxCollider2D>();
		Assert.Contains("sound slide", speaker.ToString());
		// Sliding halves the hit box from 1.5 to 0.75.
		Assert.Equal(0.75f, hitBox.size.y);
		Assert.Equal(7.5f, player.rigidbody2D.velocity.x);
		Host.Run(40);
		Assert.Equal(1.5f, hitBox.size.y);
		Assert.True(player.transform.position.x > 16);
		// Clears the captured output so the check below sees only the second run.
		speaker.GetStringBuilder().Clear();
		Load(1, 46);
		GameObject.Find("Barrier").transform.position = new Vector3(52.5f, 2);	// over the gap: no ground
		Host.Run(40);
		Assert.DoesNotContain("sound slide", speaker.ToString());
	}

	[Fact]
	public void MovingPlatformCirclesAndCarriesThePlayer()
	{
		PlayerScript player = Load(1);
		Transform platform = GameObject.Find("Moving Platform").transform;
		Host.Run(1);
		// The platform orbits (32, 3.25) with radius 0.5 at 2 radians a second of Time.time.
		Assert.Equal(32 + Mathf.Cos(Time.time * 2) * 0.5f, platform.position.x, 3);
		Assert.Equal(3.25f + Mathf.Sin(Time.time * 2) * 0.5f, platform.position.y, 3);
		// Places the player 1.5 left of the platform's centre, standing on its top: 0.25 above
		// centre less the 0.0625 standing offset.
		player.transform.position = new Vector3(platform.position.x - 1.5f, platform.position.y + 0.25f - 0.0625f);
		Host.Run(12);
		Assert.Equal(platform, player.transform.parent);
		Assert.Equal(platform.position.y + 0.25f - 0.0625f, player.transform.position.y, 3);
	}

	[Fact]
	public void ParallaxLayerMovesWithTheCameraByItsCoefficient()
	{
		Load(1);
		Transform layer = GameObject.Find("Background").transform, view = Camera.main.transform;
		float layerStart = layer.position.x, viewStart = view.position.x;
		Host.Run(50);
		// The layer covers half the camera's travel: a 10-unit camera move shifts it 5.
		Assert.Equal(0.5f * (view.position.x - viewStart), layer.position.x - layerStart, 3);
	}

	[Fact]
	public void TouchingAnEnemyTakesALifeSavesPostsAndRestarts()
	{
		Load(1, 16);
		// From x 16 the run crosses both pickups before the enemy, hence the saved 1000.
		Host.Run(400);
		Assert.Contains("sound hurt", speaker.ToString());
		Assert.Equal(2, GameManager.lives);
		Assert.Equal(2, ObscuredPrefs.GetInt("Lives", 0));
		Assert.Equal(1000, ObscuredPrefs.GetInt("Score", 0));		// both pickups' points
		Assert.True(ObscuredPrefs.GetFloat("TotalPlayTime", 0) > 5);
		Assert.Equal(1000, Social.bestScores[LeaderboardsScript.leaderboardID]);
		Assert.True(PlayerScript.instance.isActive);
		Assert.True(PlayerScript.instance.transform.position.x < 10);	// the stage began again
	}

	[Fact]
	public void FallingIntoTheGapTakesALife()
	{
		Load(1, 47);
		Host.Run(200);
		Assert.Equal(2, GameManager.lives);
		Assert.Equal(2, ObscuredPrefs.GetInt("Lives", 0));
		Assert.True(PlayerScript.instance.transform.position.x < 10);
	}

	[Fact]
	public void LosingTheLastLifeEndsTheGameBackAtTheWorldsFirstStage()
	{
		GameManager.lives = 1;
		GameManager.currentStage = 7;
		GameManager.score = 900;
		// One life left at stage 7, in world 2; the first fall takes it to 0 and restarts the
		// stage.
		Load(7, 47);
		Host.Run(200);											// a life lost, the stage again
		Assert.Equal(0, GameManager.lives);
		// Puts the player back over the gap so a second fall ends the game.
		PlayerScript.instance.transform.position = new Vector3(47, -0.0625f);
		Host.Run(300);
		Assert.Equal(900, Social.bestScores[LeaderboardsScript.leaderboardID]);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(3, GameManager.lives);
		Assert.Equal(0, GameManager.score);
		// Game over sends the player to the first stage of stage 7's world, which is 5.
		Assert.Equal(5, GameManager.currentStage);					// world 2 starts at stage 5
		Assert.Equal(5, LevelSelectScript.highestStage);
	}

	[Fact]
	public void GameOverKeepsAFurtherWorldAlreadyReached()
	{
		GameManager.lives = 0;
		GameManager.currentStage = 10;
		// currentStage 10 sits in world 3 while scene 6 is in world 2; the saved stage follows
		// currentStage, giving world 3's first stage, 9.
		Load(6, 47);
		Host.Run(200);
		Assert.Equal(9, ObscuredPrefs.GetInt("Stage", 0));			// world 3 starts at stage 9
	}

	[Fact]
	public void RunningOffTheEndStartsTheNextStage()
	{
		Load(1, 90);
		Host.Run(250);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, GameManager.currentStage);
		Assert.Equal(2, ObscuredPrefs.GetInt("Stage", 0));
		GameManager.currentStage = 16;
		Load(16, 90);
		Host.Run(150);
		// Stage 16 is the last; the camera stops at x 100 while the player runs on.
		Assert.Equal(100, Camera.main.transform.position.x);		// stopped at the stage's end
		Host.Run(100);
		Assert.Equal(0, Application.loadedLevel);					// after the last stage, the stage select
		Assert.Equal(16, LevelSelectScript.highestStage);
	}

	[Fact]
	public void PauseStopsAndRestartsTime()
	{
		PlayerScript player = Load(1);
		// The first press stops time and the second, at 309, starts it again.
		Host.Run(1, "pause");
		float x = player.transform.position.x;
		Host.Run(20);
		Assert.Equal(x, player.transform.position.x);
		Host.Run(1, "pause");
		Host.Run(5);
		Assert.True(player.transform.position.x > x);
	}

	[Fact]
	public void TouchesJumpThrustAndShoot()
	{
		PlayerScript player = Load(1);
		// A touch on the right half fires; one on the left jumps or, with the jetpack on, thrusts.
		Host.Run(1, "touchright");
		Assert.Equal(1, Bullets());
		Host.Run(1, "touchleft");
		Assert.True(player.rigidbody2D.velocity.y > 0);
		player.jetpackIsActive = true;
		Assert.True(Highest(100, 0, "touchleft") > 9);
	}

	[Fact]
	public void SavedProgressIsWhereTheGameStarts()
	{
		ObscuredPrefs.SetInt("Lives", 2);
		ObscuredPrefs.SetInt("Score", 1234);
		ObscuredPrefs.SetInt("EnemiesKilled", 7);
		ObscuredPrefs.SetFloat("TotalPlayTime", 12.5f);
		ObscuredPrefs.SetInt("Stage", 9);
		Load(0);
		// Boxing each value lets a single Equal compare ints and the float 12.5f together.
		Assert.Equal(new object[] { 2, 1234, 7, 12.5f, 9 }, new object[] { GameManager.lives, GameManager.score, GameManager.enemiesKilled, GameManager.totalPlayTime, LevelSelectScript.selectedStage });
	}
}
