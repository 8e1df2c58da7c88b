/*
 * Handles everything a shot ball touches, from trigger zones such as fans, portals, lasers and
 * spikes to solid blocks it strikes. Each contact is first redirected from a moving block's
 * patrolling child to its parent block. It is then dispatched by tag to that block's Hit method, a
 * sound, a stat counter saved in PlayerPrefs, or a request to the BallController on CharacterPanel
 * to destroy or multiply the ball. The onFire flag is shared by both handlers and passed to blocks
 * that react to fire. Coroutines and Update remove balls that stop moving, and Update also caps
 * the ball's speed.
 */
using UnityEngine;
using System.Collections;

public class CollisionDetector : MonoBehaviour
{

	public GameObject soundManager;
	private bool bHitObject;
	private GameObject characterPanel;
	private Vector3 myVelocity;
	private bool onFire;
	private bool enteredRock;
	public float m_MaximumVelocity = 22.0f;
	/// <summary>
	/// Every cycle, while the ball has no parent, it samples the position, waits one second and
	/// plays the die sound if the ball has not moved at all, then waits another second before
	/// checking again.
	/// </summary>
	IEnumerator checkForSamePosition()
	{
			while (true) {
					if (transform.parent == null) {
							Vector3 ballPosition = transform.position;

							yield return new WaitForSeconds (1.0f);
							if (transform.position == ballPosition) {
									soundManager.GetComponent<SoundManager> ().PlayDieSound ();
							}
					}
					yield return new WaitForSeconds (1.0f);
			}
	}
    /// <summary>
    /// Same sampling as checkForSamePosition but compares only x, so a ball with no sideways
    /// movement for a full second is destroyed. Exact float equality means any tiny horizontal
    /// drift resets the check.
    /// </summary>
    IEnumerator checkForSameXPosition()
    {
        while (true)
        {
            if (transform.parent == null)
            {
                Vector3 ballPosition = transform.position;

                yield return new WaitForSeconds(1.0f);
                if (transform.position.x == ballPosition.x)
                {
                    StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
                    soundManager.GetComponent<SoundManager>().PlayDieSound();
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Side of the multiball block the ball came from, chosen in OnTriggerEnter and handed to
    /// ShootMultipleBalls.
    /// </summary>
    public enum MultiBallDirection
    {
        Top,
        Bottom,
        Left,
        Right

    };

    public MultiBallDirection multiBallDirection;

    /// <summary>
    /// The shared objects are looked up by name in Awake so they are set before Start and any
    /// collision callback uses them.
    /// </summary>
    void Awake()
    {
        soundManager = GameObject.Find("SoundManager");
        characterPanel = GameObject.Find("CharacterPanel");
    }

    public float maxX = 50f;
    public float maxY = 50f;

    // Use this for initialization
    void Start()
    {
        myVelocity = rigidbody.velocity;
        myVelocity.y = 40;
        // Both coroutines loop for the ball's whole lifetime and end only when the object is
        // destroyed or disabled.
        StartCoroutine("checkForSamePosition");
        StartCoroutine("checkForSameXPosition");
    }
    void Update()
    {
		// A sleeping rigidbody with no parent has come to rest, so the ball is destroyed at once
		// rather than waiting for the coroutines.
		if(rigidbody.IsSleeping() && transform.parent == null)
		{
			StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
			soundManager.GetComponent<SoundManager>().PlayDieSound();
		}

        if (transform.parent == null)
        {
            Vector3 v = rigidbody.velocity.normalized;
            // Squared magnitudes avoid a square root. Above the cap the direction is kept and the
            // length set to m_MaximumVelocity, e.g. (30, 40, 0) has length 50 and with the default
            // 22 becomes (13.2, 17.6, 0).
            if (rigidbody.velocity.sqrMagnitude > m_MaximumVelocity * m_MaximumVelocity)
            {
                v *= m_MaximumVelocity;
                rigidbody.velocity = v;
            }
        }
    }

    /// <summary>
    /// True only for objects carrying an enabled OCDPatrollingEntity; callers then swap in its
    /// parentBlock so a moving block's child collider acts as the block itself.
    /// </summary>
    private bool isMoving(GameObject go)
    {
        if (!go.GetComponent<OCDPatrollingEntity>())
        {
            return false;
        }
        if (!go.GetComponent<OCDPatrollingEntity>().enabled)
        {
            return false;
        }
        return true;
    }
	void OnTriggerStay(Collider other)
		{

		// Pushes the ball on every physics step it stays in the fan trigger, with force 200
		// divided by its distance to the fan, e.g. 50 at 4 units and 100 at 2. Right pushes toward
		// negative x and Left toward positive x, while Down and Up push toward negative and
		// positive y.
		if(other.gameObject.tag == "FanObstacle")
		{

			soundManager.GetComponent<SoundManager>().PlayFanSound();
			GameObject go = other.gameObject;
			if (isMoving(go))
			{
				go = go.GetComponent<OCDPatrollingEntity>().parentBlock.gameObject;
			}
			FanBlock fan = go.GetComponent<FanBlock>();

			float dist = Vector3.Distance(transform.position, other.transform.position);
			switch(fan.fanRotation)
			{
				case FanBlock.FanRotaion.Right:
					rigidbody.AddForce(-200/dist,0,0);
				break;
				case FanBlock.FanRotaion.Down:
					rigidbody.AddForce(0,-200/dist,0);
				break;
				case FanBlock.FanRotaion.Left:
					rigidbody.AddForce(200/dist,0,0);
				break;
				case FanBlock.FanRotaion.Up:
					rigidbody.AddForce(0,200/dist,0);
				break;
			default:break;
			}
		
		}

	}

     /// <summary>
     /// Contacts run through two if/else chains one after the other: the first covers multiball,
     /// laser, spike and explosion objects, and the second covers oil, portal, border and fire
     /// objects.
     /// </summary>
     void OnTriggerEnter(Collider other)
	{
		GameObject go = other.gameObject;
		if (isMoving(go))
		{
			go = go.GetComponent<OCDPatrollingEntity>().parentBlock.gameObject;
		}
        if (go.tag == "MultiBallBlock")
        {
            // wasHit is set before Hit is called, so each multiball block spawns balls only once.
            if (!go.GetComponent<MultiBallBlock>().wasHit)
            {
                go.GetComponent<MultiBallBlock>().wasHit = true;
                go.GetComponent<MultiBallBlock>().Hit();
                // The larger of the x and y offsets from block to ball picks the side and its sign
                // picks the direction, e.g. an offset of (3, 1) gives Left. When both offsets are
                // equal in size, no branch matches and the previous direction stays.
                float dist_x = transform.position.x - other.transform.position.x;
                float dist_y = transform.position.y - other.transform.position.y;
                GameManager.instance.Multiball++;
                PlayerPrefs.SetInt("Multiball", GameManager.instance.Multiball);
                PlayerPrefs.Save();
                // The banner shows only when the counter equals the achievement amount exactly, so
                // it appears once, on the hit that reaches the target.
                if (GameManager.instance.Multiball == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.USE_200_MULTIBALL).amount)
                {
                    GameManager.instance.PresentAchievementBanner(AchievementsIDs.USE_200_MULTIBALL);
                }

                if (Mathf.Abs(dist_x) > Mathf.Abs(dist_y) && dist_x > 0)
                {
                    multiBallDirection = MultiBallDirection.Left;
                }
                else if (Mathf.Abs(dist_x) > Mathf.Abs(dist_y) && dist_x < 0)
                {
                    multiBallDirection = MultiBallDirection.Right;
                }
                else if (Mathf.Abs(dist_x) < Mathf.Abs(dist_y) && dist_y > 0)
                {
                    multiBallDirection = MultiBallDirection.Top;
                }
                else if (Mathf.Abs(dist_x) < Mathf.Abs(dist_y) && dist_y < 0)
                {
                    multiBallDirection = MultiBallDirection.Bottom;
                }
                // The ball is moved onto the block's centre before ShootMultipleBalls receives it.
                transform.position = other.transform.position;
                characterPanel.GetComponent<BallController>().ShootMultipleBalls(2, gameObject, multiBallDirection);
            }
        }
        else if (go.tag == "LaserBeam")
        {
            soundManager.GetComponent<SoundManager>().PlayLaserSound();

            GameManager.instance.LaserPopped++;
            PlayerPrefs.SetInt("Laser_Destroyed_Ball", GameManager.instance.LaserPopped);
            PlayerPrefs.Save();
            if (GameManager.instance.LaserPopped == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.DESTROY_20_BALLS_WITH_LASERS).amount)
            {
                GameManager.instance.PresentAchievementBanner(AchievementsIDs.DESTROY_20_BALLS_WITH_LASERS);
            }
            if (GameManager.instance.LaserPopped == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.DESTROY_50_BALLS_WITH_LASERS).amount)
            {
                GameManager.instance.PresentAchievementBanner(AchievementsIDs.DESTROY_50_BALLS_WITH_LASERS);
            }

            StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
        }
        else if (go.tag == "SpikeBlock" && !bHitObject)
        {
            GameManager.instance.SpikesPopped++;
            PlayerPrefs.SetInt("Spikes_Destroyed_Ball", GameManager.instance.SpikesPopped);
            PlayerPrefs.Save();
            if (GameManager.instance.SpikesPopped == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.DESTROY_50_BALLS_WITH_SPIKES).amount)
            {
                GameManager.instance.PresentAchievementBanner(AchievementsIDs.DESTROY_50_BALLS_WITH_SPIKES);
            }

            StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
            soundManager.GetComponent<SoundManager>().PlayDieSound();
            bHitObject = true;
        }
        else if (go.tag == "ExplosionObstacle" && !bHitObject)
        {
            soundManager.GetComponent<SoundManager>().PlayBombSound();
            go.GetComponent<ExplosionBlock>().Hit(true, gameObject);
            StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));

            bHitObject = true;
        }
        if (go.tag == "Oil")
        {
            go.GetComponent<OilBlock>().Hit(onFire);
            soundManager.GetComponent<SoundManager>().PlayOilSound();
        }
        else if (go.tag == "PortalBlock")
        {
            GameManager.instance.PortalsUsed++;
            PlayerPrefs.SetInt("Portals_Used", GameManager.instance.PortalsUsed);
            PlayerPrefs.Save();
            if (GameManager.instance.PortalsUsed == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.USE_50_PORTALS).amount)
            {
                GameManager.instance.PresentAchievementBanner(AchievementsIDs.USE_50_PORTALS);
            }


            // Scans every child of every chunk under the block map for another portal of the same
            // color; on a match both portals are hit and the ball jumps to that portal's
            // blockChild.
            GameObject theCanvas = GameObject.Find("CharacterPanel").gameObject;
            BlocksManager blocksManager = theCanvas.GetComponent<BlocksManager>();
            BlockMap map = blocksManager.map;
            int blockMapCount = map.transform.GetChildCount();
            for (int i = 0; i < blockMapCount;
                 i++)
            {
                var mapChunk = map.transform.GetChild(i);
                for (int j = 0; j < mapChunk.transform.GetChildCount(); j++)
                {
                    var blockT = mapChunk.transform.GetChild(j);
                    if (blockT.tag == "PortalBlock")
                    {
                        if (blockT != go.transform)
                        {
                            PortalBlock portalBlock1 = go.GetComponent<PortalBlock>();
                            PortalBlock portalBlock2 = blockT.gameObject.GetComponent<PortalBlock>();
                            if (portalBlock1 && portalBlock2)
                            {
                                if (portalBlock2.portalColor == portalBlock1.portalColor)
                                {
                                    soundManager.GetComponent<SoundManager>().PlayPortalSound();
                                    portalBlock2.Hit();
                                    portalBlock1.Hit();
                                    transform.position = portalBlock2.blockChild.transform.position;
                                    // This break exits only the loop over the current chunk's
                                    // children; the scan then continues with the next chunk.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }
        else if (go.tag == "Borders")
        {
            StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
        }
        else if (go.tag == "Fire")
        {
            // Fire zones set onFire for five seconds until FalseOnFire clears it, but
            // OnCollisionEnter overwrites the flag from the controller on each collision.
            onFire = true;
            Invoke("FalseOnFire", 5);
        }
    }
    void OnCollisionEnter(Collision other)
	{

		GameObject go = other.gameObject;
		if (isMoving(go))
		{
			go = go.GetComponent<OCDPatrollingEntity>().parentBlock.gameObject;
		}
        // onFire is re-read from the BallController's fire object on every collision, so solid
        // blocks see the controller's current fire state.
        onFire = characterPanel.GetComponent<BallController>().fire.gameObject.active;
        if (go.tag == "RockObstacle")
        {
            go.GetComponent<RockBlock>().Hit(onFire);
            bHitObject = true;
        }
        else if (go.tag == "WoodBlock")
        {
            soundManager.GetComponent<SoundManager>().PlayWoodSound();
            go.GetComponent<WoodBlock>().Hit();

        }
        else if (go.tag == "IceObstacle")
        {
            // A burning ball is destroyed on ice, and the ice block still receives the hit with
            // onFire true.
            if (onFire)
            {
                StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
            }
            go.GetComponent<IceBlock>().Hit(onFire);
        }
        else if (go.tag == "MetalObstacle")
        {
            go.GetComponent<MetalBlock>().Hit(onFire);
           
        }
        else if (go.tag == "GroundBlock")
        {
            soundManager.GetComponent<SoundManager>().PlayGroundSound();
            if (go.GetComponent<GroundBlock>())
            {
                go.GetComponent<GroundBlock>().Hit();
            }
        }
        else if (go.tag == "PowerUp")
        {
            go.GetComponent<PowerUpBlock>().Hit(true);
            StartCoroutine(characterPanel.GetComponent<BallController>().destroyBall(this.gameObject));
        }
        else if (go.tag == "JumperObstacle")
        {
            soundManager.GetComponent<SoundManager>().PlayJumperSound();
            // Only the vertical velocity is replaced with 15 while the horizontal and depth speeds
            // are kept, so every jumper bounce starts with the same upward speed.
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 15, rigidbody.velocity.z);
            go.GetComponent<JumperBlock>().Hit();
        }
        else if (go.tag == "Boss")
        {
            go.GetComponent<BossMovement>().Hit(this.gameObject);
        }


    }
	

	public void CharacterFlowerHit()
	{
		soundManager.GetComponent<SoundManager>().PlayDieSound();
	}
    private void FalseOnFire()
    {
        onFire = false;
    }
	/// <summary>
	/// Clears the guard set by spike, explosion and rock contacts.
	/// </summary>
	void resetHitObject()
	{
		bHitObject = false;
	}
}
