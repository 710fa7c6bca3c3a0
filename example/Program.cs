// The host's part, which Unity does for the game: builds each scene in code, holds the typed
// inputs for the frames asked for, runs them and prints one status line a line of input.
using System;
using System.Linq;
using UnityEngine;

public static class Host
{
	static void Main()
	{
		// This has to come before the first Frame, since LoadLevel only queues the level and
		// Engine.Frame ends by calling loadScene with its index.
		Engine.loadScene = BuildScene;
		Application.LoadLevel(0);
		Engine.Frame();											// builds the stage select
		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// "100 right jump" runs 100 frames holding right and Jump; an empty line or a first
			// word that is not a whole number only prints the usage, and a negative count runs no
			// frames but still prints a status.
			if(words.Length == 0 || !int.TryParse(words[0], out int frames))
			{
				Console.WriteLine("say: FRAMES [jump shoot left right pause touchleft touchright]");
				continue;
			}
			Run(frames, words.Skip(1).ToArray());
			Console.WriteLine(Status());
		}
	}
	
	public static void Run(int frames, params string[] words)		// holds the inputs for that many frames, 50 a second
	{
		for(int i = 0; i < frames; i++)
		{
			// The same words give the same set each frame, and Engine.Frame keeps a copy as the
			// frame before, so GetButtonDown sees a press on a run's first frame only, and only if
			// the frame before lacked it; "pause" becomes "P" to match GetKeyDown(KeyCode.P).
			Input.held = new System.Collections.Generic.HashSet<string>(words.Select(word => word == "pause" ? "P" : word == "jump" ? "Jump" : word == "shoot" ? "Shoot" : word));
			// right wins when both right and left are given.
			Input.axes["Horizontal"] = words.Contains("right") ? 1 : words.Contains("left") ? -1 : 0;
			// On the 960 by 640 screen, touchleft lands at (240, 320) and touchright at (720,
			// 320), on either side of TouchInputScript's split at 480; Began in the first frame
			// only makes each touch count as a new tap once per run.
			Input.touches = words.Where(word => word.StartsWith("touch")).Select(word => new Touch {
				position = new Vector2(Screen.width * (word == "touchleft" ? 0.25f : 0.75f), Screen.height/2),
				phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary }).ToArray();
			Engine.Frame();
		}
		Input.held.Clear();
		Input.touches = new Touch[0];
	}
	
	public static string Status()
	{
		PlayerScript player = UnityEngine.Object.FindObjectOfType<PlayerScript>();
		// The stage select has no player, so that part prints "-".
		string playing = player == null ? "-" : string.Format("({0:0.00}, {1:0.00}) alive {2} mode {3} jetpack {4}",
			player.transform.position.x, player.transform.position.y, player.isActive, player.firingMode, player.jetpackIsActive);
		return string.Format("scene {0} player {1} lives {2} score {3} stage {4} selected {5} world {6}", Application.loadedLevel, playing,
			GameManager.lives, GameManager.score, GameManager.currentStage, LevelSelectScript.selectedStage, LevelSelectScript.world);
	}
	
	/// <summary>
	/// Engine.Frame calls this after emptying the scene; the new behaviours' Awake and Start run on
	/// the next frame.
	/// </summary>
	public static void BuildScene(int level)						// scene 0 is the stage select, scene n stage n
	{
		if(level == 0)
		{
			new GameObject("Game Manager").AddComponent<GameManager>();
			new GameObject("Level Select").AddComponent<LevelSelectScript>();
			ArrowLScript left = Sprite("Left Arrow").AddComponent<ArrowLScript>();
			left.selectSound = Clip("select");
			left.disabledSound = Clip("disabled");
			ArrowRScript right = Sprite("Right Arrow").AddComponent<ArrowRScript>();
			right.selectSound = Clip("select");
			right.disabledSound = Clip("disabled");
			Sprite("Level Icon").AddComponent<LevelIconScript>();
		}else{
			Stage();
		}
	}
	
	static void Stage()											// one layout for every stage
	{
		int obstacle = LayerMask.NameToLayer("Obstacle");
		GameObject mainCamera = Place(new GameObject("Main Camera"), 5, 4);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<tk2dCamera>();
		mainCamera.AddComponent<CameraScript>().stageEnd = 100;
		new GameObject("Touch Input").AddComponent<TouchInputScript>();
		
		// The hit box's bottom is at -0.0625 + 0.8125 - 0.75 = 0, the ground's top, so the player
		// starts standing on it.
		GameObject player = Place(Sprite("Player"), 0, -0.0625f);
		player.tag = "Player";
		PlayerScript script = player.AddComponent<PlayerScript>();
		script.playerSpeed = 5;
		script.jumpStrength = 10;
		script.jumpHoldStrength = 5;
		script.delayBetweenShots = 0.25f;
		script.bulletSpeed = 15;
		script.jetpackStrength = 20;
		script.jumpSound = Clip("jump");
		script.landSound = Clip("land");
		script.gunSound = Clip("gun");
		script.doubleShotSound = Clip("doubleShot");
		script.scatterShotSound = Clip("scatterShot");
		script.slideSound = Clip("slide");
		script.hurtSound = Clip("hurt");
		script.deathSound = Clip("death");
		script.jetpackSound = Clip("jetpack");
		// Prefab takes the bullet out of the scene, so only copies made from it are updated;
		// gravity scale 0 keeps them level.
		script.bullet = Engine.Prefab(new GameObject("Bullet"));
		script.bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
		player.AddComponent<Rigidbody2D>();
		BoxCollider2D hitBox = player.AddComponent<BoxCollider2D>();
		hitBox.size = new Vector2(0.75f, 1.5f);
		hitBox.center = new Vector2(0, 0.8125f);
		player.AddComponent<tk2dSpriteAnimator>();
		// Placed in world coordinates before parenting, so it stays at (-0.4, 0.8625) from the
		// player and moves with it.
		script.jetpack = Place(new GameObject("Jetpack"), -0.4f, 0.8f);
		script.jetpack.AddComponent<tk2dSpriteAnimator>();
		script.jetpack.AddComponent<MeshRenderer>();
		script.jetpack.transform.parent = player.transform;
		Place(new GameObject("Bullet Spawn Point"), 0.6f, 0.8f).transform.parent = player.transform;
		
		Box("Ground", -10, -1, 60, 1, false).layer = obstacle;		// x -10 to 50, then a gap to 52
		Box("Ground", 52, -1, 80, 1, false).layer = obstacle;
		Box("Barrier", 12, 1, 4, 2, false).layer = obstacle;		// low overhead barrier to slide under
		PointsScript points = Engine.Prefab(new GameObject("Points")).AddComponent<PointsScript>();
		points.gameObject.AddComponent<tk2dTextMesh>();
		// Trigger boxes at x 20 to 21 and 23 to 24, y 0 to 1, send trigger messages instead of
		// blocking.
		GunUpgradeScript gun = Box("Gun Upgrade", 20, 0, 1, 1, true).AddComponent<GunUpgradeScript>();
		gun.collectSound = Clip("collect");
		gun.pointsText = points;
		JetpackUpgradeScript jetpack = Box("Jetpack Upgrade", 23, 0, 1, 1, true).AddComponent<JetpackUpgradeScript>();
		jetpack.collectSound = Clip("collect");
		jetpack.pointsText = points;
		GameObject platform = Box("Moving Platform", 30, 3, 4, 0.5f, false);
		platform.layer = obstacle;
		platform.tag = "Moving Platform";
		MovingPlatformScript mover = platform.AddComponent<MovingPlatformScript>();
		mover.xDistance = mover.yDistance = 0.5f;
		mover.xSpeed = mover.ySpeed = 2;
		Box("Enemy", 44, 0, 1, 1, false).tag = "Enemy";
		Place(new GameObject("Background"), 0, 4).AddComponent<ParallaxScript>().xCoefficient = 0.5f;
	}
	
	static GameObject Place(GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
	
	static GameObject Sprite(string name)							// blank sprite with a sound source
	{
		GameObject go = new GameObject(name);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<MeshRenderer>().material = new Material { name = name };
		go.AddComponent<AudioSource>();
		return go;
	}
	
	/// <summary>
	/// (x, y) is the lower-left corner: Box("Ground", -10, -1, 60, 1) is centred at (20, -0.5) and
	/// spans x -10 to 50, y -1 to 0.
	/// </summary>
	static GameObject Box(string name, float x, float y, float width, float height, bool trigger)	// box from (x, y)
	{
		GameObject go = Place(new GameObject(name), x + width/2, y + height/2);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return go;
	}
	
	static AudioClip Clip(string name)								// blank placeholder clip
	{
		return new AudioClip { name = name };
	}
}
