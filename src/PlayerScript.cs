using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Single-instance runner controller: physics and input move the body, coroutines run slides, shot
/// cooldowns and deaths. Pickups reach it through the static instance, which Start sets, so any
/// pickup touched before Start runs would find it null.
/// </summary>
public class PlayerScript : MonoBehaviour 
{
	public static PlayerScript instance;
	public float playerSpeed;
	public float jumpStrength;							// jump velocity
	public float jumpHoldStrength;						// extra force when holding the jump button
	public float delayBetweenShots;						// delay in seconds between each shot
	public float bulletSpeed;								// speed of each bullet the player shoots
	public float jetpackStrength;						// extra force when holding jetpack button
	public AudioClip jumpSound;							// sound effect played when jumping
	public AudioClip landSound;							// sound effect played when landing
	public AudioClip gunSound;							// sound effect played when firing normal bullets
	public AudioClip doubleShotSound;					// sound effect played when firing 2-way shot
	public AudioClip scatterShotSound;					// sound effect played when firing 3-way shot
	public AudioClip slideSound;							// sound effect played when sliding
	public AudioClip hurtSound;							// sound effect played when taking damage
	public AudioClip deathSound;							// sound effect played when dying
	public AudioClip jetpackSound;						// sound effect played when using jetpack
	public GameObject bullet;							// bullet prefab
	public GameObject jetpack;							// jetpack
	public FiringMode firingMode;						// default shot, double, or scatter
	public bool jetpackIsActive;							// is jetpack pickup collected
	private State playerState;						// is player grounded, falling, or jumping
	private float currentPlayerSpeed;						// real time speed of player (can change when sliding)
	private bool jumpIsHeld;								// did the player hold the jump button
	private bool disableShooting;						// is shooting currently disabled between shots
	private bool isSliding;								// is player currently sliding
	private bool jetpackRunning;							// is jetpack thrusters currently on
	private Transform spawnPoint;						// spawn point of bullets
	private tk2dSpriteAnimator anim;						// player's spriteanimator
	private tk2dSpriteAnimator jetpackAnim;				// the jetpack's spriteanimator
	private tk2dSprite[] sprites;						// all sprites that are part of the player
	private CameraScript mainCamera;						// the camera
	private BoxCollider2D hitBox;							// collision box of player
	private MeshRenderer jetpackRenderer;				// jetpack's mesh renderer
	/// <summary>
	/// Static and shared by every PlayerScript, so the outline material is built once and reused
	/// after stage reloads.
	/// </summary>
	private static Material normal;						// default material
	private static Material invert;						// outline material
	public bool isActive = true;							// is player currently alive and pressing buttons
	
	
	public enum FiringMode {							// static ref types of shots
		normalShot,										// single forward shot
		doubleShot,										// two forward shots
		scatterShot, 									// three shots, up, right, and down.
	}
	
	private enum State {									// player state
		grounded,											// player is on ground
		jumping,											// player is on the rise of jumping
		falling												// player is currently falling. Not moving up or on ground.
	}

	void Start()
	{
		anim = GetComponent<tk2dSpriteAnimator>();
		sprites = GetComponentsInChildren<tk2dSprite>();
		spawnPoint = GameObject.Find("Bullet Spawn Point").GetComponent<Transform>();
		mainCamera = Object.FindObjectOfType<tk2dCamera>().GetComponent<CameraScript>();
		hitBox = GetComponent<BoxCollider2D>();
		currentPlayerSpeed = playerSpeed;
		jetpackAnim = jetpack.GetComponent<tk2dSpriteAnimator>();
		jetpackRenderer = jetpack.GetComponent<MeshRenderer>();
		
		// Only the first Start builds the outline copy. Later instances reuse it rather than
		// creating a new material each time the level reloads.
		if(normal == null){
			normal = renderer.sharedMaterial;
			invert = (Material) Instantiate(normal);
			invert.shader = Shader.Find("Custom/WhiteOutline");
		}
		
		instance = this;
	}
	
	void Update() 
	{
		// A deltaTime of zero means timeScale is zero (paused), so input is ignored while paused
		// and no jump or shot queues up.
		if(Time.deltaTime > 0 && isActive){			// is game not paused and playing is active?
		PlatformMovement();							// make player move in a side scrolling game style
		}
		
		// Viewport x of 1 is the right screen edge. isActive is cleared straight after so
		// LevelFinish starts only once.
		if(transform.position.x >= mainCamera.camera.ViewportToWorldPoint(new Vector3(1,0,0)).x && isActive)		// is player to right of camera view?
		{
			mainCamera.StartCoroutine("LevelFinish");	// proceed to next level
			isActive = false;							// disable player control
		}
		
		if(Input.GetKeyDown(KeyCode.P)){				// pause toggle for keyboard testing
			// Flips between 1 and 0. This assumes timeScale is never set to any other value, or
			// the toggle stops being a clean on/off.
			Time.timeScale = 1 - Time.timeScale;		// set time to opposite of what it was
		}
	}
	
	void FixedUpdate()									// called at a fixed rate. For better physics.
	{
		if(isActive){
			// Horizontal speed is forced every physics step and only vertical velocity is kept, so
			// knockback or any other sideways force is wiped the next step.
			rigidbody2D.velocity = new Vector2(currentPlayerSpeed,rigidbody2D.velocity.y);		// move player right constantly
		
			if(jumpIsHeld){								// is player holding jump button in air
				// Added every fixed step while held, so jump height grows with how long the button
				// is held and with the physics rate.
				rigidbody2D.AddForce(new Vector2(0,jumpHoldStrength));		// give extra force while button is held down
			}
		}
	}
	
	void PlatformMovement()								// what happens when controlling player
	{
		// touchLeft and GetButtonDown are treated as one-frame presses. touchHoldLeft below is the
		// held state.
		if((TouchInputScript.touchLeft || Input.GetButtonDown("Jump")))		// user presses the jump button
		{
			if(IsGrounded() && !isSliding)			// make sure player is on ground and not sliding
			{
				// Unparents before jumping so a moving platform being destroyed does not take the
				// player with it.
				transform.parent = null;				// if player jumping from platform not child (die when platform expires)
				// Jetpack gliding lowers gravityScale to .25, so a jump from the ground has to
				// restore it first.
				rigidbody2D.gravityScale = 1;		// make sure gravity is 1. Could be 0 if from jetpack
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x,jumpStrength);		// make player jump
				audio.PlayOneShot(jumpSound);		// play jump sound
				jumpIsHeld = true;					// player is currently holding jump
			}
		}
		
		if(rigidbody2D.velocity.y > 0)					// is player moving up along y axis
		{
			anim.Play("Jumping");						// play jumping animation
			playerState = State.jumping;					// set state to jumping
			currentPlayerSpeed = playerSpeed;			// make sure we're at the right speed
		}
		
		if(jumpIsHeld && !TouchInputScript.touchHoldLeft && !Input.GetButton("Jump"))				// player is no longer holding jump
		{
			jumpIsHeld = false;							// player is no longer holding the jump button
		}
		
		if(rigidbody2D.velocity.y < 0 && !IsGrounded())				// is player moving downward and not on ground (not not moving).
		{
			transform.parent = null;						// we're falling. Unparent ourself from any platforms we're childen of.
			if(!isSliding){
				anim.Play("Jumping");						// play falling animation
			}
			playerState = State.falling;					// set state to falling
		}
		
		// The landing sound plays on the frame where falling meets ground. The velocity == 0 block
		// below then moves the state to grounded, so the sound does not repeat.
		if(rigidbody2D.velocity.y >= 0 && playerState == State.falling && IsGrounded())		// did we fall (on top of enemies too) ... or no longer falling and finally on ground?
		{
				audio.PlayOneShot(landSound,.5f);		// play landing sound
		}
		
		// Exact zero comparison. The state only becomes grounded on frames where vertical velocity
		// is exactly zero.
		if(rigidbody2D.velocity.y == 0)					// if not moving up or down
		{
			if(playerState != State.grounded || !isSliding)
			{
				if(IsGrounded()){
					if(!isSliding){
						anim.Play("Running");			// play running animation if not at apex of jump and not sliding
					}
					playerState = State.grounded;		// set state to on ground
				}
			}
		}
		
		if((TouchInputScript.touchRight || Input.GetButtonDown("Shoot")))		// user pressed the shoot button
		{
			if(!disableShooting)				// make sure we're not waiting for delay to end
			{
				FireBullet();			// fire player bullet in selected firing mode
				StartCoroutine ("WaitBetweenShots");		// wait a time until player can shoot again
			}
		}
		
		// Nothing stops this from starting FallDeath again every frame while below -3. It relies
		// on isActive going false, since Update only calls this method while active.
		if(transform.position.y <= -3)					// is player really far below
		{
			StartCoroutine("FallDeath");
		}
		
		// Re-checked every frame. Slide itself ignores repeat starts while already sliding or
		// while not grounded.
		if(CheckForCeiling()){						// raycast for spot to slide
			StartCoroutine("Slide");					// slide underneath on ground
		}
		
		if(jetpackIsActive)
		{
			jetpackRenderer.enabled = true;
			JetpackMovement();
		}
		else
		{
			jetpackRenderer.enabled = false;
		}
	}
	
	
	void FireBullet()
	{
		switch (firingMode)
		{
		case (FiringMode.normalShot):				// single forward shot
			GameObject bullet1 = Instantiate(bullet, spawnPoint.position, transform.rotation) as GameObject;		// instantiate clone of bullet at spawn point
			// transform.right already carries the player's rotation, so the bullet keeps moving
			// forward even if the body were rotated.
			bullet1.rigidbody2D.velocity = transform.right * bulletSpeed;			// set velocity forward -- common trick
			audio.PlayOneShot(gunSound);												// play gun sound
			break;
		case (FiringMode.doubleShot):				// 2 forward shots, up and down
			// The offsets are uneven (+0.15 and -0.25), so the pair sits slightly below the spawn
			// point rather than centred on it.
			GameObject bullet2 = Instantiate(bullet, new Vector2(spawnPoint.position.x,spawnPoint.position.y + 0.15f), transform.rotation) as GameObject;	// instantiate clone of bullet above spawn point
			bullet2.rigidbody2D.velocity = transform.right * bulletSpeed;		// set velocity forward
			GameObject bullet3 = Instantiate(bullet, new Vector2(spawnPoint.position.x,spawnPoint.position.y - 0.25f), transform.rotation) as GameObject;	// instantiate clone of bullet below spawn point
			bullet3.rigidbody2D.velocity = transform.right * bulletSpeed;		// set velocity forward
			audio.PlayOneShot(doubleShotSound);										// play double gun sound
			break;
		case (FiringMode.scatterShot):				// 3 shots. up, forward, and down
			GameObject bullet4 = Instantiate(bullet, new Vector2(spawnPoint.position.x,spawnPoint.position.y + 0.3f), transform.rotation) as GameObject;	// instantiate clone of bullet at top spawn location
			// Diagonal bullets have speed of about 1.118 times bulletSpeed, because sqrt(1 + 0.25)
			// ≈ 1.118, so they travel faster than the middle shot.
			bullet4.rigidbody2D.velocity = new Vector2(bulletSpeed,bulletSpeed*0.5f);	// set velocity forward and up
			GameObject bullet5 = Instantiate(bullet, spawnPoint.position, transform.rotation) as GameObject;		// instantiate clone of bullet at middle spawn point
			bullet5.rigidbody2D.velocity = transform.right * bulletSpeed;		// set velocity forward
			GameObject bullet6 = Instantiate(bullet, new Vector2(spawnPoint.position.x,spawnPoint.position.y - 0.3f), transform.rotation) as GameObject;	// instantiate clone of bullet at bottom spawn point
			bullet6.rigidbody2D.velocity = new Vector2(bulletSpeed,bulletSpeed*-0.5f);		// set velocity forward and down
			audio.PlayOneShot(scatterShotSound);										// play scatter shot sound
			break;
		}
	}
	
	void JetpackMovement()
	{
		jetpackRenderer.enabled = true;
		
		// Reset to 1 every frame. Gravity can only drop to .25 later in the same call, while the
		// jetpack is running.
		rigidbody2D.gravityScale = 1;
		
		if(TouchInputScript.touchHoldLeft || Input.GetButton("Jump"))
		{
			// Thrust only engages once upward speed is 8 or less. Vertical speed is zeroed first
			// so it does not add to the jump impulse, and jumpIsHeld is cleared so the hold force
			// stops stacking.
			if(rigidbody2D.velocity.y <= 8 && !jetpackRunning)
			{
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
				jumpIsHeld = false;
				jetpackRunning = true;
			}
			
			if(jetpackRunning)
			{
				rigidbody2D.AddForce(new Vector2(0, jetpackStrength));
				jetpackAnim.Play();
			}
		}
		
		if(jetpackRunning)
		{
			// A threshold of -0.1 lets the player glide with low gravity as soon as they start
			// sinking after thrust.
			if(rigidbody2D.velocity.y <= -.1 || IsGrounded())
			{
				rigidbody2D.gravityScale = .25f;
				jetpackAnim.SetFrame(0);
				jetpackAnim.Stop();
			}
		}
		if(jetpackRunning && IsGrounded())
		{
			jetpackRunning = false;
		}
		
		// 9.4 is a hard ceiling. The player is pinned there with no upward speed so thrust
		// cannot push them above it, and gravity takes them down once thrust stops.
		if(transform.position.y >= 9.4f)
		{
			if(rigidbody2D.velocity.y >= 0)
			{
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
				transform.position = new Vector2(transform.position.x, 9.4f);
			}
		}
		
		// audio.clip is swapped to the jetpack loop. PlayOneShot calls elsewhere do not use this
		// clip.
		audio.clip = jetpackSound;
		
		if(jetpackRunning)
		{
			if(rigidbody2D.velocity.y > 0 && !audio.isPlaying)
			{
				
				audio.Play();
			}
		}
		
		// Parsed as (jetpackRunning && vy <= -.6) || IsGrounded(), so being grounded stops audio
		// even when the jetpack is off.
		if(jetpackRunning && rigidbody2D.velocity.y <= -.6 || IsGrounded())
		{
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Casts six short rays down from right to left (x = 0, w/5 … w). Float accumulation may drop
	/// the last one.
	/// </summary>
	bool IsGrounded()										// check if player is on ground
	{
		bool isGrounded = false;
		float startX = transform.position.x + hitBox.size.x/2;			// start x at right of player
		// Requires hitBox.size.x > 0. A zero width makes the step 0 and the loop never ends.
		for(float x = 0; x <= hitBox.size.x; x += hitBox.size.x/5)		// make raycasts across width of player
		{
			Vector2 start = new Vector2(startX - x,transform.position.y + 0.1f);		// create vector from right to left
			// Starts 0.1 above the feet and reaches 0.3, so ground up to 0.2 below the feet still
			// counts.
			RaycastHit2D hit = Physics2D.Raycast(start, -Vector2.up, 0.3f, 1 << LayerMask.NameToLayer("Obstacle"));	// create raycast based on vector
			if(hit.collider != null)						// did raycast hit anything?
			{
				isGrounded = true;							// we're on the ground
				if(hit.collider.gameObject.tag == "Moving Platform")		// is platform obstacle moving
				{
					// Side effect: a grounded check parents the player to a moving platform so it
					// carries the player.
					transform.parent = hit.collider.gameObject.transform;	// make us a child so we move with platform
				}
				break;
			}

		}
		return isGrounded;								// return result
	}
	
	void OnCollisionEnter2D(Collision2D collision) 
	{
		if(isActive) 									// make sure we're still alive and being controlled
		{
			if(collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Deadly")			// we hit an enemy
			{
				KillPlayer();						// kill player
			}
		}
	}
	
	bool CheckForCeiling()								// check if player can safely slide
	{
		// A slide is possible when there is a wall at knee height, open space at head height, and
		// ground within 6 units ahead and below.
		RaycastHit2D ceilTest = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y + 0.5f), Vector2.right, 1f, 1 << LayerMask.NameToLayer("Obstacle"));		// check if small lower wall in front of us
		RaycastHit2D ceilTest2 = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y + 1.5f), Vector2.right, 1f, 1 << LayerMask.NameToLayer("Obstacle"));		// check if top of barrier is clear
		RaycastHit2D dropTest = Physics2D.Raycast(new Vector2(transform.position.x + 0.6f, transform.position.y + 0.5f), -Vector2.up, 6, 1 << LayerMask.NameToLayer("Obstacle"));		// raycast down to see if we're above safe ground
		if(ceilTest2 && dropTest && !ceilTest)			// is barrier with no ceiling in front and safe ground below?
		{
			return true;								// yes, we can slide
		}else{
			return false;								// no, we can't slide
		}
	}
	
	/// <summary>
	/// Returns at once unless grounded and not already sliding. That guard is what makes the
	/// per-frame StartCoroutine calls harmless.
	/// </summary>
	IEnumerator Slide()
	{
		if(playerState == State.grounded && !isSliding)									// make sure we're on the ground and not already sliding
		{
			audio.PlayOneShot(slideSound);												// play sliding sound
			
			isSliding = true;															// we're now sliding
			currentPlayerSpeed = playerSpeed*1.5f;										// speed up during slide
			anim.Play("Sliding");														// use eight bit style sliding animation
			// Sliding box 0.75 × 0.75 with centre 0.4375 keeps the bottom edge at 0.0625, the same
			// as the standing box (1.5 tall, centre 0.8125).
			hitBox.size = new Vector2(0.75f,0.75f);											// make hit box smaller
			hitBox.center = new Vector2(0,0.4375f);											// shift hit box down
			float startTime = Time.time;												// record current time
			bool slidingUnderCeiling = false;											// ceiling is above us
			// Sliding lasts at least 0.2 s and goes on while the upward ray still hits a ceiling,
			// so the player never stands up inside a barrier.
			while(Time.time < startTime + 0.2f || slidingUnderCeiling){					// do this stuff until time's up and it's safe to stand
				slidingUnderCeiling = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y + 0.5f), Vector2.up, 1f, 1 << LayerMask.NameToLayer("Obstacle"));	// raycast straight up
				yield return null;														// wait one frame
			}
			isSliding = false;															// x amount of time has passed and we could stand up, or couldn't but no longer sliding underneath a ceiling
			currentPlayerSpeed = playerSpeed;											// back to normal speed
			hitBox.size = new Vector2(0.75f,1.5f);											// normal hit box
			hitBox.center = new Vector2(0,0.8125f);											// back to center
		}
	}
	
	void KillPlayer()									// fashionably kill the player
	{
		audio.Stop();									// stop any audio currently playing
		audio.PlayOneShot(hurtSound);						// play hurt sound
		StartCoroutine("FlickerSprite");						// make player flicker
		// PlayerDeath clears isActive only on its first step, and OnCollisionEnter2D checks
		// isActive, so repeat hits during the same frame are ruled out by that order.
		StartCoroutine("PlayerDeath");						// do the rest after animation ends
		jetpack.SetActive(false);						// disable jetpack visibility
	}
	
	IEnumerator WaitBetweenShots()						// delay between possible shots
	{
		disableShooting = true;							// can't shoot in this time
		yield return new WaitForSeconds(delayBetweenShots);		// x time
		disableShooting = false;							// we can shoot again
	}
	
	IEnumerator PlayerDeath()							// actual death stuff applies
	{
		isActive = false;								// player is no longer controlling player. Disable button checks.
		mainCamera.followPlayer = false;					// camera should stay still
		hitBox.isTrigger = true;						// disable collision with everything
		jetpackIsActive = false;							// disable jetpack
		anim.Play("Jumping");							// throw player into falling animation
		rigidbody2D.gravityScale = 0;					// set gavity off so they don't fall super fast before dying
		rigidbody2D.velocity = Vector2.zero;				// set velocity to 0
		yield return new WaitForSeconds (0.4f);			// wait a bit
		rigidbody2D.gravityScale = 0.5f;					// set gravity lower than normal for fun jump animation
		rigidbody2D.velocity = new Vector2(-2,18);		// send player flying off screen
		AudioSource.PlayClipAtPoint(deathSound, Vector3.zero);	// play more dramatic death sound
		// Unlike FallDeath, the decremented lives are not written here. RetryStage saves them.
		if(GameManager.lives > 0)						// player has lives left
		{
			GameManager.lives--;							// decrement lives
			yield return new WaitForSeconds (1.4f);		// wait for dramatic death
			RetryStage();								// retry current level
		}else{
			yield return new WaitForSeconds (1.4f);		// wait for dramatic death
			OutOfLives();								// do game over stuff
		}
	}
	
	IEnumerator FallDeath()
	{
		isActive = false;								// disable player control
		mainCamera.followPlayer = false;					// makes camera stop moving
		hitBox.isTrigger = true;						// disable collision with everything
		jetpackIsActive = false;							// disable jetpack
		rigidbody2D.gravityScale = 1;					// gravity back to normal in case was lowered for other death animation
		AudioSource.PlayClipAtPoint(deathSound, Vector3.zero);	// play more dramatic death sound
		if(GameManager.lives > 0)						// player has lives left
		{
			GameManager.lives--;							// decrement lives
			ObscuredPrefs.SetInt("Lives", GameManager.lives);	// record new lives in preferences
			yield return new WaitForSeconds (1.4f);		// wait for dramatic death
			RetryStage();								// retry current level
		}else{
			yield return new WaitForSeconds (1.4f);		// wait for dramatic death
			OutOfLives();								// do game over stuff
		}
	}
	
	IEnumerator FlickerSprite()
	{
		for(int i = 0; i < 3; i++)							// 3 flash periods
		{
			foreach(tk2dSprite sprite in sprites){			// apply to all sprites part of player
				sprite.color = new Color(1, 1, 1, 0);		// make them transparent
			}
			yield return new WaitForSeconds(0.05f); 		// pause 1/20th second
			foreach(tk2dSprite sprite in sprites){			// apply to all sprites
				sprite.color = new Color(1, 1, 1, 1);		// make them opaque
			}
			yield return new WaitForSeconds(0.05f); 		// pause 1/20th second
		}
	}
	
	IEnumerator FlickerOutline(int frames)				// function for collecting gun and jetpack upgrades
	{
		for(int i = 0; i < frames; i++){					// do the following for the given number of flashes
			foreach(tk2dSprite sprite in sprites){			// apply to all sprite renderers
				sprite.renderer.material = invert;			// apply invert material
			}
			yield return new WaitForSeconds(0.03f); 		// pause
			
			foreach(tk2dSprite sprite in sprites){			// apply to all sprite renderers
				sprite.renderer.material = normal;			// apply normal material
			}
			yield return new WaitForSeconds(0.03f); 		// pause
		}
	}
	
	void RetryStage()									// retry current stage until lives gets to 0
	{
		// Play time is added once per death before saving, because the level reload resets
		// timeSinceLevelLoad.
		GameManager.totalPlayTime += Time.timeSinceLevelLoad;	// record how long we played on this level
		ObscuredPrefs.SetInt("Lives", GameManager.lives);	// record lives left
		ObscuredPrefs.SetInt("Score", GameManager.score);	// record score
		ObscuredPrefs.SetInt("EnemiesKilled", GameManager.enemiesKilled);	// record enemies killed
		ObscuredPrefs.SetFloat("TotalPlayTime", GameManager.totalPlayTime);	// record total play time
		ObscuredPrefs.Save();							// save it all in player prefs
		LeaderboardsScript.PostScore(GameManager.score);		// post score to leaderboard
		// Everything must be saved before this reload, since the reload destroys this object.
		Application.LoadLevel(Application.loadedLevel); // load current level, should restart it
	}
	
	void OutOfLives()									// player is out of lives. Game over.
	{
		LeaderboardsScript.PostScore(GameManager.score);		// post current score on leaderboards
		GameManager.totalPlayTime += Time.timeSinceLevelLoad;	// record how long we played on this level
		ObscuredPrefs.SetInt("Lives", GameManager.startingLives);	// reset starting lives
		ObscuredPrefs.SetInt("Score", 0);				// reset score
		ObscuredPrefs.SetFloat("TotalPlayTime", GameManager.totalPlayTime);	// record total play time up to game over
		ObscuredPrefs.SetInt("EnemiesKilled", GameManager.enemiesKilled);	// record enemies killed up to game over
		// Levels are 1-based per world. For example, with 4 acts, level 6 gives (5/4)+1 = world 2,
		// whose first level is 2*4-3 = 5.
		int worldNumber = ((Application.loadedLevel-1)/(GameManager.actsPerWorld))+1;	// get world number of level we're currently on based on acts per world (1-4,5-8,9-12, etc)
		int firstLevelOfWorld = (worldNumber*(GameManager.actsPerWorld))-(GameManager.actsPerWorld-1);	// get first level of world we're currently on
		int currentStageWorldNumber = ((GameManager.currentStage-1)/(GameManager.actsPerWorld))+1;	// get world number of our current stage
		int firstLevelOfCurrentWorld = (currentStageWorldNumber*(GameManager.actsPerWorld))-(GameManager.actsPerWorld-1);	// get first level of world of our current stage
		// A game over sends the player back to the start of the world being played, or to the
		// start of the furthest world reached if that is further.
		if(worldNumber >= currentStageWorldNumber && GameManager.currentStage < GameManager.numberOfStages+1)		// are we on the right world or first level of game
		{
			GameManager.currentStage = firstLevelOfWorld;					// make the current level (one we're up to on game) the first level of the world we're on
			ObscuredPrefs.SetInt("Stage", firstLevelOfWorld);				// record that
		}else{
			GameManager.currentStage = firstLevelOfCurrentWorld;			// make the current level (one we're up to on the game) the first level of the world we had reached previously
			ObscuredPrefs.SetInt("Stage", firstLevelOfCurrentWorld);		// record that
		}
		ObscuredPrefs.Save();							// make it all permanent in preferences
		mainCamera.StartCoroutine("GameOver");			// start game over function
	}
	
}
