/*
 * Drives the player's shuttle in a ball-shooting level. It moves the shuttle sideways with a
 * velocity model, spawns and fires physics balls from a child "ShuttleShooter", and reloads each
 * new ball after a delay. It also counts the "Oil" blocks in the block map and tracks clearing
 * progress, which feeds a tweened progress bar, three star icons and the final score passed to
 * GameManager.LevelFinished. The timerStarted flag ties these together: a shot sets it and a
 * reload clears it, so only one ball can be fired per reload. The balls list holds every live
 * ball, and destroyBall and DestroyAllBalls consume it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BallController : MonoBehaviour
{
	//Shuttle
	private bool canShootBall;
	public float rotationSpeed = 1f;
	public float maximumDistance = 7f;
	public Transform myTransform;
	/// <summary>
	/// Set when a ball is fired and cleared by ContinueAnimation during a reload; while set,
	/// shootBall and rotateShuttle do nothing.
	/// </summary>
	private bool timerStarted;
	/// <summary>
	/// A fired ball's collider becomes a trigger only when this is false; triggerDisabler flips it.
	/// </summary>
	private bool disableTrigger = true;
	public float movingSpeed;
	public TweenScale scaleBoxTween;
	public TweenScale scaleOil;
	private Vector3 horizontalMin;
	private Vector3 horizontalMax;
	public float ballSize = 0.2f;
	private bool goRight;
	private bool goLeft;
	GameObject scoreLabel;
	public Transform craneParent;
	public GameObject fire;
	private GameObject ball;

	/// <summary>
	/// Every ball spawned by Start, ReloadBall or ShootMultipleBalls is added here, and destroyBall
	/// removes it; destroyBall treats a count of one as the last ball in play.
	/// </summary>
	private List<GameObject> balls;

	public GameObject ballPos;

	/// <summary>
	/// Counts shots only on levels of type "1"; it is compared with the level's ball allowance plus
	/// purchased balls.
	/// </summary>
	public int ballsShot;
	private LevelManager levelManager;

	/// <summary>
	/// Number of "Oil" blocks counted once in Start; it is the denominator of every progress value.
	/// </summary>
	private int oilBlocks;
	
	/// <summary>
	/// Shuttle motion values set in Start: speed is added to velocity each fixed step while a
	/// button is held, and friction decays it otherwise.
	/// </summary>
	float speed; 
	float velocity; 
	float friction; 
	float maxVelocity;

	public GameObject goLeftParticles1;
	public GameObject goRightParticles1;

	public AudioSource shootSound;
	public AudioSource reloadSound;
	public AudioSource reloadSound2;
	public AudioSource shipSound;
	public GameObject shootParticles;

	LevelInfo level;

	List<GameObject> OilBlockList = new List<GameObject>();

	public TweenScale oilCounter;
	public UILabel oilCounterLabel;

	public GameObject oilCounterStar1;
	public GameObject oilCounterStar2;
	public GameObject oilCounterStar3;
	public AudioClip oilCounterStar;

	public GameObject leftJoystick;

	public GameObject initialTutorial;
	public GameObject BounceTutorial;


	BlockMap map;

	/// <summary>
	/// Captured once in Awake, so purchases made during the level do not change this level's ball
	/// allowance.
	/// </summary>
	int localPurchasedBalls;

	bool gameFinished;

	public GameObject Character;
	public GameObject Parachute;


	int leftOil;
	/// <summary>
	/// Incremented by destroyOil and added back to leftOil in OilPercentage and the finish values.
	/// </summary>
	int destroyedOil;

	public GameObject leftBackground;
	
	public GameObject rightBackground;

	public GameObject smallShootBackground;

	private float force;
	
	//Shuttle

	public GameObject BallCounter;

	bool touchMoved;

	int decreaseOilNinjaV = 0;

	bool oilFinished;

	public bool BallShot;

	public bool flowerHit;

	public GameObject LoseBallMessage;

	public event BallReloader ballReloader;

	void Awake()
	{
		decreaseOilNinjaV = 0;

		Application.targetFrameRate = 60;
		// Needs a BlocksManager on the same GameObject; Start, ReloadBall and destroyBall all walk
		// this map.
		map = gameObject.GetComponent<BlocksManager>().map;
		localPurchasedBalls = GameManager.instance.purchasedBalls;

		level = GameManager.instance.lvlManager.getLevelByID(GameManager.instance.currentLevel);
	}

	
	void FixedUpdate()
	{
		if(goLeft)
		{
			// Example: holding left from rest subtracts 0.001 each fixed step, so the clamp below
			// is reached after 50 steps.
			velocity -= speed;
		}
		else if(goRight)
		{
			velocity += speed;
		} 
		else
		{
			// Slowly puts the ship to a stop.
			velocity *= friction;
		}
		
		// Simple if statement that checks if the ship is going faster than it physically should.
		// If it is, it changes the velocity to the highest it should be.
		if(velocity >= maxVelocity)
		{
			velocity = maxVelocity;
		} 
		else if (velocity <= -maxVelocity)
		{
			velocity = -maxVelocity;
		}

		
		transform.position = new Vector3(transform.position.x + velocity, transform.position.y, transform.position.z);

		// Whenever either position test holds, the velocity reverses and grows by a tenth, pushing
		// the shuttle back the other way.
		if (transform.position.x < horizontalMax.x + 1)
		{
			velocity = velocity * -1.1f;
		}
		else if (transform.position.x > horizontalMin.x - 1)
		{
			
			velocity = velocity * -1.1f;
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Firing is blocked for the first 0.2 seconds, until CanShoot sets canShootBall.
		Invoke("CanShoot", 0.2f);

		// Screens narrower than 1100 pixels get touch boxes as wide as the screen; wider screens
		// resize them only when NaturalOrientation reports 0, and otherwise keep the prefab sizes.
		if( Screen.width < 1100 ) {
			Vector3 boxSize = new Vector3(Screen.width, 300, 0);
			RightControl.GetComponent<BoxCollider>().size = boxSize;
			LeftControl.GetComponent<BoxCollider>().size = boxSize;
		}else {
			if(NaturalOrientation.GetDeviceDefaultOrientation() == 0){
				Vector3 boxSize = new Vector3(1000, 300, 0);
				RightControl.GetComponent<BoxCollider>().size = boxSize;
				LeftControl.GetComponent<BoxCollider>().size = boxSize;
			}
		}

		// Negative, so the shot is pushed along the ball's negative local Y; ShootMultipleBalls
		// negates it to get a positive 4000.
		force = -4000.0f;

		//Shuttle
		speed = 0.001f;
		velocity = 0.0f;
		friction = 0.97f;
		maxVelocity = 0.05f;
		float screenToDistance = Mathf.Abs(Camera.main.transform.position.x - transform.position.x);
		horizontalMin = Camera.main.ScreenToWorldPoint(new Vector3(screenToDistance, 0, 0));
		horizontalMax = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));

		scoreLabel = GameObject.Find("ScoreLabel");

		// The first ball is parented to the shooter so it follows the shuttle until shootBall
		// detaches it.
		ball = Instantiate(Resources.Load("Prefabs/BasicBall")) as GameObject;
		
		ball.transform.position = ballPos.transform.position;
		ball.transform.parent = transform.GetChild(0).transform.FindChild("ShuttleShooter").transform;
		ball.transform.localScale = new Vector3(ballSize,ballSize,ballSize);

		balls = new List<GameObject>();
		balls.Add(ball);

		// Keeps the loaded ball from colliding with the shuttle that carries it.
		Physics.IgnoreCollision(this.collider, ball.collider);

		if(ballReloader != null)
		{
			ballReloader(ball);
		}

		ball.collider.material.bounciness = 0.55f;
		craneParent = myTransform;

		// The map is two levels deep, chunks and then blocks; only children with an OrientedBlock
		// component and the "Oil" tag are counted.
		for(int i = 0, iMax = map.transform.GetChildCount();i< iMax;i++)
		{
			Transform mapChunk = map.transform.GetChild(i);
			
			for(int j = 0 ; j < mapChunk.transform.GetChildCount();j++)
			{
				Transform blockT = mapChunk.transform.GetChild(j);
				OrientedBlock block = blockT.gameObject.GetComponent<OrientedBlock>();
				
				if(block)
				{
					if(block.gameObject.tag == "Oil")
					{
						oilBlocks++;
					}
				}
				

			}
		}

		leftOil = oilBlocks;

		// Removes one icon from the ball counter when the level starts.
		BallCounter.GetComponent<BallsCounter>().DecreaseBalls();
	}

	IEnumerator stopShuttle(float difference)
	{
		float i = 0.0f;
		
		while(i <= 1)
		{
			i += Time.deltaTime / 0.5f;

			if(transform.position.x < horizontalMin.x - 1)
			{
				if(transform.position.x > horizontalMax.x + 1)
				{
					transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x + difference, transform.position.y, transform.position.z), Mathf.SmoothStep(1, 0, i));
				}
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
 
		if(GameManager.instance != null)
		{
			if(GameManager.instance.controllerType == GameManager.ControllerType.Swipe)
			{

				// A swipe tap fires on release only if the first touch never reported Moved since
				// it began; a drag ends without a shot.
				if (Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Began)
					{
						touchMoved = false;
					}
				}
				if (Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Moved)
					{
						touchMoved = true;
					}
				}
				
				if (Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Canceled)
					{
						touchMoved = false;
					}
				}

				if (Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						if(touchMoved)
						{

						}
						else
						{
							shootBall();
						}
					}
				}
			}
		}

		myTransform.animation["CubeAnimation"].speed = rotationSpeed;
	}

	private void triggerDisabler()
	{
		disableTrigger = !disableTrigger;
	}

	void ShootCrane()
	{
		if(GameManager.instance.currentLevel == 1)
		{
			disableTutorial();
		}
		if(!timerStarted)
		{
			timerStarted = true;
		}
	}

	/// <summary>
	/// Fills OilBlockList from the same two-level map walk as Start; it appends each time it runs,
	/// so DestroyAllOilBlocks works on whatever was gathered.
	/// </summary>
	public void GetAllOilBlocks()
	{
		for(int i = 0, iMax = map.transform.GetChildCount();i< iMax;i++)
		{
			Transform mapChunk = map.transform.GetChild(i);
			
			for(int j = 0 ; j < mapChunk.transform.GetChildCount();j++)
			{
				Transform blockT = mapChunk.transform.GetChild(j);
				OrientedBlock block = blockT.gameObject.GetComponent<OrientedBlock>();
				
				if(block)
				{
					if(block.gameObject.tag == "Oil")
					{
						OilBlockList.Add(block.gameObject);
					}
				}
			}
		}
	}

	public IEnumerator DestroyAllOilBlocks()
	{
		int i = 0;
		while (i < OilBlockList.Count) {
			if(OilBlockList[i])
			{
				// Each remaining oil block is told to suck oil through the collider of its first
				// child; list entries whose objects are already destroyed are skipped.
				OilBlockList[i].gameObject.GetComponent<OilBlock>().SuckOil(OilBlockList[i].transform.GetChild(0).collider);
			}
			i++;
		}

		yield return null;
	}

	public void DestroyAllBalls()
	{
		for(int i = 0; i < balls.Count; i++)
		{	
			if(balls[i])
			{
				// When the ball has a "BallDestroyed" child, its first child's particles are
				// played and detached so the effect outlives the ball.
				Transform particles = balls[i].transform.FindChild("BallDestroyed");
				
				if(particles)
				{
					balls[i].transform.GetChild(0).particleSystem.Play();
					balls[i].transform.GetChild(0).parent = null;
				}

				Destroy(balls[i].gameObject);
			}
		}
	}


	public float OilPercentage()
	{
		// Progress is (leftOil + destroyedOil) / oilBlocks, capped at 1. Example: 10 blocks,
		// leftOil 4, destroyedOil 1 gives 0.5. With no oil blocks the float division gives
		// Infinity, which the cap turns into 1, or NaN when the sum is also 0.
		float all = oilBlocks;
		float left = (leftOil + destroyedOil);

		float percentage = left/all;

		if(percentage > 1)
		{
			percentage = 1;
		}

		return percentage;
	}


	/// <summary>
	/// Called once per oil block cleared; when left minus destroyed reaches zero the level ends
	/// once, guarded by oilFinished, and in ninja mode the finish is left to other code.
	/// </summary>
	public void decreaseOil()
	{
		leftOil -= 1;
		if(((leftOil) - (destroyedOil)) <= 0 && !oilFinished)
		{ 
			oilFinished = true;
			leftOil = 0;
			DestroyAllBalls();

			if(!GameManager.instance.ninjaOn)
			{
				finishGame();
			}
		}
		Debug.Log("Oil Percentage " + (OilPercentage()*100)); 
		// The bar tweens from its last target to 1 minus the progress, and the label shows
		// floor(100 - progress*100). Example: progress 0.25 moves the bar to 0.75 and shows 75.
		oilCounter.from = new Vector3(oilCounter.to.x, 1,1);
		oilCounter.to = new Vector3(1 - OilPercentage(), 1,1);
		oilCounter.callWhenFinished = string.Empty;
		oilCounter.Reset();
		oilCounter.enabled = true;
		float a = Mathf.Floor(100 - (OilPercentage() * 100));
		oilCounterLabel.text = string.Empty + a;

		// The stars light at 30, 20 and 10 percent progress, and the activeSelf check lets each
		// one play its sound only once. Example: with 10 blocks and no destroyedOil, the third
		// call leaves leftOil at 7, progress 0.7, and no star; the seventh leaves 3, progress 0.3,
		// and lights the first star.
		if(((OilPercentage()*100) <= 30) && !(oilCounterStar1.activeSelf))
		{
			oilCounterStar1.SetActive(true);

			if(GameManager.instance.GetAudioSettings())
			{
				NGUITools.PlaySound(oilCounterStar);
			}
		}
		if(((OilPercentage()*100) <= 20) && !(oilCounterStar2.activeSelf))
		{
			oilCounterStar2.SetActive(true);
			
			if(GameManager.instance.GetAudioSettings())
			{
				NGUITools.PlaySound(oilCounterStar);
			}
		}
		if(((OilPercentage()*100) <= 10) && !(oilCounterStar3.activeSelf))
		{
			oilCounterStar3.SetActive(true);
			
			if(GameManager.instance.GetAudioSettings())
			{
				NGUITools.PlaySound(oilCounterStar);
			}
		}
	}
	
	public void decreaseOilNinja()
	{
		// decreaseOilNinjaV makes this a one-time action: the first call zeroes leftOil, ends the
		// level and updates the bar, and later calls do nothing.
		if(decreaseOilNinjaV == 0)
		{
			leftOil = 0;
			finishGame(); 
			DestroyAllBalls();
			oilCounter.from = new Vector3(oilCounter.to.x, 1,1);
			oilCounter.to = new Vector3(1 - OilPercentage(), 1,1);
			oilCounter.callWhenFinished = string.Empty;
			oilCounter.Reset();
			oilCounter.enabled = true;
			float a = Mathf.Floor(100 - (OilPercentage() * 100));
			oilCounterLabel.text = string.Empty + a;
			decreaseOilNinjaV = 1;
		}
	}

	public void destroyOil()
	{
		Debug.Log("Oil Destroyed");
		destroyedOil += 1;
	} 
	
	void CanShoot()
	{
		canShootBall = true;
	}

	/// <summary>
	/// Ends the level by destroying the loaded ball, removing a counter icon and reporting (leftOil
	/// + destroyedOil) / oilBlocks without the cap OilPercentage applies.
	/// </summary>
	public void finishGame()
	{
		Debug.Log("Finish Game");

		if(GameManager.instance != null)
		{
			if(ball)
			{
				StartCoroutine(destroyBall(ball));
			}
			if(ballsShot == 2)
			{
				// The flag is set whenever the level finishes after exactly two counted shots.
				PlayerPrefs.SetInt("2Shots_Finish", 1);
			}

			gameFinished = true;
			var all = oilBlocks;
			float left = leftOil + destroyedOil;
			var val = left/all;
			BallCounter.GetComponent<BallsCounter>().DecreaseBalls();
			GameManager.instance.LevelFinished(val, level.type);
		}
	}

	/// <summary>
	/// Reports the same finish value as finishGame but leaves the loaded ball and the ball counter
	/// untouched.
	/// </summary>
	public void finishGameBomb()
	{
		Debug.Log("Finish Game");
		
		if(GameManager.instance != null)
		{

			gameFinished = true;
			
			var all = oilBlocks;
			float left = leftOil + destroyedOil;
			var val = left/all;
			GameManager.instance.LevelFinished(val, level.type);
		}
	}
	
	private void MultiBallChangeHit()
	{

	}

	public void ReloadBall()
	{

		// Cleared before the gameFinished check, so it resets even when no reload follows.
		BallShot = false;
		if(gameFinished)
		{
			return;
		}

		bool stuffLeft = false;
		
		int count = map.transform.GetChildCount();
		int leftoil = 0;
		for(int i = 0 ; i < count;i++)
		{
			Transform mapChunk = map.transform.GetChild(i);
			
			for(int j = 0 ; j < mapChunk.transform.GetChildCount();j++)
			{
				Transform blockT = mapChunk.transform.GetChild(j);
				OrientedBlock block = blockT.gameObject.GetComponent<OrientedBlock>();
				
				if(block)
				{
					if(block.gameObject.tag == "Oil")
					{
						stuffLeft = true;
						leftoil++;
					}
					else if(block.gameObject.tag == "MultiBallBlock")
					{
						// In this first pass MultiBallBlock hit flags are reset only when no ball
						// is tracked; the second pass below resets them all whenever a ball is
						// spawned.
						if(balls.Count <= 0)
						{
							block.gameObject.GetComponent<MultiBallBlock>().wasHit = false;					
						}
					}
				}
			}
		}

		// A new ball is loaded only while fewer than 10 balls are tracked.
		if(balls.Count < 10)
		{
			if(GameManager.instance != null)
			{
				// With no oil left the level is marked finished, which stops later shots and
				// reloads, though this call still loads a ball.
				if(!stuffLeft)
				{
					gameFinished = true;
				}
			}


			if(GameManager.instance.GetAudioSettings())
			{
				reloadSound.Play();
			}

			// Clears timerStarted, which lets shootBall fire the new ball.
			ContinueAnimation();

			ball = Instantiate(Resources.Load("Prefabs/BasicBall")) as GameObject;
			
			Physics.IgnoreCollision(this.collider, ball.collider);

			// The ball is placed at ballPos and takes the shooter's rotation, so shootBall's
			// relative force fires it along the barrel's current aim.
			ball.transform.parent = transform.GetChild(0).transform.FindChild("ShuttleShooter").transform;
			ball.transform.position = ballPos.transform.position;
			ball.transform.rotation = transform.GetChild(0).transform.FindChild("ShuttleShooter").transform.rotation;
			ball.transform.localScale = new Vector3(ballSize,ballSize,ballSize);
			balls.Add(ball);
			ball.collider.material.bounciness = 0.55f;

			// Subscribers receive each new ball only after it has been added to balls and given
			// its bounciness.
			if(ballReloader != null)
			{
				ballReloader(ball);
			}


			
			count = map.transform.GetChildCount();
			for(int i = 0 ; i < count;i++)
			{
				Transform mapChunk = map.transform.GetChild(i);
				
				for(int j = 0 ; j < mapChunk.transform.GetChildCount();j++)
				{
					Transform blockT = mapChunk.transform.GetChild(j);
					OrientedBlock block = blockT.gameObject.GetComponent<OrientedBlock>();
					
					if(block)
					{
						if(block.gameObject.tag == "Oil")
						{
							stuffLeft = true;
							leftoil++;
						}
						else if(block.gameObject.tag == "MultiBallBlock")
						{
							block.gameObject.GetComponent<MultiBallBlock>().wasHit = false;
						}
					}
					

				}
			}
		}
	}

	public IEnumerator destroyBall(GameObject b)
	{
		// The cleanup waits until the end of the frame before it runs.
		yield return new WaitForEndOfFrame();

		if(b)
		{
			int count = map.transform.GetChildCount();
			bool thereIsOil = false;
			for(int i = 0 ; i < count;i++)
			{
				Transform mapChunk = map.transform.GetChild(i);
				
				for(int j = 0 ; j < mapChunk.transform.GetChildCount();j++)
				{
					Transform blockT = mapChunk.transform.GetChild(j);
					OrientedBlock block = blockT.gameObject.GetComponent<OrientedBlock>();
					
					if(block)
					{
						if(block.gameObject.tag == "Oil")
						{
							thereIsOil = true;
						}
						if(block.gameObject.tag == "MultiBallBlock")
						{
							block.gameObject.GetComponent<MultiBallBlock>().wasHit = false;
						}
					}
					
					
				}
			}

			// Only the particle child is detached, with its auto-destruct effect started if the
			// ball is active, so the burst survives the Destroy below.
			Transform particles = b.transform.FindChild("BallDestroyed");

			if(particles)
			{
				b.transform.GetChild(0).particleSystem.Play();

				if(b.gameObject.activeSelf)
				{
					b.transform.GetChild(0).gameObject.GetComponent<CFX_AutoDestructShuriken>().ParicleStart();
				}

				b.transform.GetChild(0).parent = null;
			}
		}

		// Only level type "1" runs out of balls: the level's own allowance plus purchased balls;
		// the level ends when the last tracked ball is destroyed, unless it has already ended.
		bool finishedBalls = ballsShot >= GameManager.instance.lvlManager.getNumberOfBallsByID(GameManager.instance.currentLevel) + localPurchasedBalls 
			&& level.type == "1";

		// The ball being destroyed is still in balls here, so a count of one means it is the last
		// ball in play. Example: allowance 5 plus 2 purchased ends the level when the ball of the
		// seventh counted shot is destroyed.
		if(finishedBalls && balls.Count == 1 && !gameFinished)
		{
			gameFinished = true;
			// Only leftOil is used here, not leftOil + destroyedOil as in finishGame; the cast
			// makes the division a float.
			var val = (float)leftOil/oilBlocks;

			GameManager.instance.LevelFinished(val, level.type);

			BallCounter.GetComponent<BallsCounter>().DecreaseBalls();

			// With more than 31 percent of the oil still counted, the character is swapped for the
			// parachute, whose audio follows the sound setting.
			if(level.type == "1" && (val*100) > 31)
			{
				Character.gameObject.SetActive(false);
				Parachute.gameObject.SetActive(true);

				if(GameManager.instance.GetAudioSettings())
				{
					Parachute.gameObject.audio.enabled = true;
				}
				else
				{
					Parachute.gameObject.audio.enabled = false;
				}
			}

			if(level.type == "2" && (val*100) != 0)
			{
				Character.gameObject.SetActive(false);
				Parachute.gameObject.SetActive(true);
				
				if(GameManager.instance.GetAudioSettings())
				{
					Parachute.gameObject.audio.enabled = true;
				}
				else
				{
					Parachute.gameObject.audio.enabled = false;
				}
			}
		}


		Destroy(b);

		if(balls[balls.IndexOf(b)])
		{
			balls.RemoveAt(balls.IndexOf(b));
		}
	}

	void shootBall()
	{
		// Each gate must pass in turn: the level has not ended, ninja mode is off, the game is not
		// paused, the start delay has passed, and no ball is waiting for its reload.
		if(!gameFinished)
		{
			if(!GameManager.instance.ninjaOn)
			{
				if(Time.timeScale != 0)
				{
					if(canShootBall)
					{
						if(GameManager.instance.currentLevel == 3)
						{
							disableTutorial();
						}
						if(!timerStarted)
						{
							
							if(GameManager.instance.GetAudioSettings())
							{
								shootSound.Play();
							}
							
							
							shootParticles.particleSystem.Play();
							transform.GetChild(0).gameObject.animation.Play();
							
							BallCounter.GetComponent<BallsCounter>().DecreaseBalls();
							
							GameManager.instance.BallsShot++;
							PlayerPrefs.SetInt("Balls_Shot", GameManager.instance.BallsShot);
							PlayerPrefs.Save();
							
							
							// Equality checks make each achievement banner appear only on the shot
							// that brings the saved total exactly to its required amount.
							if(GameManager.instance.BallsShot == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.SHOOT_300_BALLS).amount)
							{
								GameManager.instance.PresentAchievementBanner(AchievementsIDs.SHOOT_300_BALLS);
							}
							
							if(GameManager.instance.BallsShot == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.SHOOT_500_BALLS).amount)
							{
								GameManager.instance.PresentAchievementBanner(AchievementsIDs.SHOOT_500_BALLS);
							}
							
							if(level.type == "1")
							{
								ballsShot += 1;
							}
							
							timerStarted = true;

							// The ball is detached from the shooter, given gravity and pushed
							// along its local Y by force.
							if(ball.gameObject != null)
							{
								ball.transform.parent = null;
								ball.rigidbody.useGravity = true;
								ball.collider.isTrigger = !disableTrigger; 
								ball.rigidbody.AddRelativeForce(new Vector3(0,force,0));
							}

							// Example: an allowance of 5 plus 2 purchased balls means the seventh
							// counted shot schedules no reload. Levels of other types always
							// reload after 0.5 seconds.
							bool finishedBalls = ballsShot >= GameManager.instance.lvlManager.getNumberOfBallsByID(GameManager.instance.currentLevel) + localPurchasedBalls 
								&& level.type == "1";

							if (!finishedBalls)
							{
								Invoke("ReloadBall", 0.5f);
							}
						}
					}
				}
			}
		}
	}

	void disableMultiCool()
	{

	}

	/// <summary>
	/// Spawns numberOfBalls new balls around ballGo, sets ballGo's velocity to 100 along one axis,
	/// and sends the two halves of the new balls to opposite sides of it.
	/// </summary>
	public void ShootMultipleBalls(int numberOfBalls, GameObject ballGo, CollisionDetector.MultiBallDirection direction)
	{
		for(int i = 0; i < numberOfBalls; i++)
		{
			GameObject newBall = Instantiate(Resources.Load("Prefabs/BasicBall")) as GameObject;
			newBall.transform.parent = null;
			newBall.transform.rotation = ballGo.transform.rotation;
			// These balls use a fixed scale of 0.34 rather than ballSize, and no collision with
			// the shuttle is ignored for them.
			newBall.transform.localScale = new Vector3(0.34f,0.34f,0.34f);
			balls.Add(newBall);
			newBall.rigidbody.useGravity = true;
			newBall.collider.isTrigger = !disableTrigger;

			int forceX = 0;
			int forceY = 0;
			// Integer division puts the extra ball of an odd count in the second half. Example:
			// with 3 balls only index 0 is in the first half.
			bool firstHalf = i < numberOfBalls / 2;
			// The offset grows with the index across both halves. Example: with 4 balls the
			// offsets are 0.22 and 0.44 on one side and 0.66 and 0.88 on the other.
			float offset = 0.22f * (i + 1);

			switch(direction)
			{
			case CollisionDetector.MultiBallDirection.Left:
				ballGo.rigidbody.velocity = new Vector3(-100,0,0);
				// Left and Right hits spread the new balls vertically with a 4000 push along Y;
				// Top and Bottom hits spread them horizontally along X.
				forceY = (int)(-force);
				newBall.transform.position = new Vector3(ballGo.transform.position.x, firstHalf ? ballGo.transform.position.y + offset : ballGo.transform.position.y - offset, ballGo.transform.position.z);
				break;
			case CollisionDetector.MultiBallDirection.Right:
				ballGo.rigidbody.velocity = new Vector3(100,0,0);
				forceY = (int)(-force);
				newBall.transform.position = new Vector3(ballGo.transform.position.x, firstHalf ? ballGo.transform.position.y + offset : ballGo.transform.position.y - offset, ballGo.transform.position.z);
				break;
			case CollisionDetector.MultiBallDirection.Top:
				ballGo.rigidbody.velocity = new Vector3(0,-100,0);
				forceX = (int)(-force);
				newBall.transform.position = new Vector3(firstHalf ? ballGo.transform.position.x + offset : ballGo.transform.position.x - offset, ballGo.transform.position.y, ballGo.transform.position.z);
				break;
			case CollisionDetector.MultiBallDirection.Bottom:
				ballGo.rigidbody.velocity = new Vector3(0,100,0);
				forceX = (int)(-force);
				newBall.transform.position = new Vector3(firstHalf ? ballGo.transform.position.x + offset : ballGo.transform.position.x - offset, ballGo.transform.position.y, ballGo.transform.position.z);
				break;
			}

			// The first half is pushed toward the positive side and the second half toward the
			// negative side.
			if(firstHalf)
			{
				newBall.rigidbody.AddForce(new Vector3(forceX, forceY, 0));
			}
			else
			{
				newBall.rigidbody.AddForce(new Vector3(-forceX, -forceY, 0));
			}
		}
	}
	
	void ContinueAnimation()
	{
		timerStarted = false;
	}
	
	void TakeInput()
	{
		timerStarted = false;
	}
	
	void GoRightButton()
	{
		goRight=true;
		// Pressing right raises goLeftParticles1 to emission 25 and speed 3; ReleaseGoRight sets
		// them back to 2 and 0.2.
		goLeftParticles1.particleSystem.emissionRate = 25;
		goLeftParticles1.particleSystem.startSpeed = 3;
		// The parachute is kept beside the character, 2 units further along Z, so a later swap
		// shows it in the right place.
		Parachute.transform.position = new Vector3(Character.transform.position.x, Character.transform.position.y, Character.transform.position.z + 2);

		if(GameManager.instance.GetAudioSettings())
		{
			shipSound.Play();
		}
	}

	void GoLeftButton()
	{
		goLeft = true;
		// Pressing left raises goRightParticles1 in the same way; ReleaseGoLeft restores it.
		goRightParticles1.particleSystem.emissionRate = 25;
		goRightParticles1.particleSystem.startSpeed = 3;
		Parachute.transform.position = new Vector3(Character.transform.position.x, Character.transform.position.y, Character.transform.position.z + 2);

		if(GameManager.instance.GetAudioSettings())
		{
			shipSound.Play();
		}
	}

	public void ReleaseGoRight()
	{
		goRight=false;
		goLeftParticles1.particleSystem.emissionRate = 2;
		goLeftParticles1.particleSystem.startSpeed = 0.2f;

		shipSound.Stop();
	}

	public void ReleaseGoLeft()
	{
		goLeft = false;
		goRightParticles1.particleSystem.emissionRate = 2;
		goRightParticles1.particleSystem.startSpeed = 0.2f;

		shipSound.Stop();
	}

	void rotateShuttle(int yFrom, int yTo)
	{
		// The shuttle can be rotated only while no shot is pending, and each call restarts a
		// 0.3-second tween about Z between the given angles.
		if(!timerStarted)
		{
			TweenRotation t = gameObject.GetComponent<TweenRotation>();
			t.from = new Vector3(0,0,yFrom);
			t.to = new Vector3(0,0,yTo);
			t.duration = 0.3f;
			t.Reset();
			t.enabled = true;
		}
	}
	
	public void disableTutorial()
	{
		BounceTutorial.SetActive(false);
	} 


	public GameObject RightControl;
	public GameObject LeftControl;
}
