/*
 * Makes a flower take away a ball when the player touches it. The first contact counts only while
 * neither this flower's hit flag nor BallController's flowerHit flag is set. It plays the touched
 * object's child animation, shows particles, hides the sprite and collider, and slides in the
 * lose-ball message. Reload runs 0.1 s later to re-enable the collider and charge the ball.
 * ReloadMessage runs at 2 s to clear both flags and hide the message, after which the flower can
 * hit again.
 */
using UnityEngine;

public class FlowerCollision : MonoBehaviour
{
	public GameObject Character;
	public GameObject BallCounter;
	public GameObject soundManager;
	bool hit;
	void Awake()
	{
		soundManager = GameObject.Find ("SoundManager");
	}

	void Start()
	{
		Character = GameObject.Find ("CharacterPanel").gameObject;
		BallCounter = GameObject.Find ("BallCounter").gameObject;
	}
	// Update is called once per frame
	void Update()
	{

	}
	void OnCollisionEnter(Collision c)
	{
		if (c.gameObject.tag == "Player" && !hit && (!Character.GetComponent<BallController>().flowerHit)) {
			Character.GetComponent<BallController> ().flowerHit = true;
			hit = true;
			c.gameObject.transform.GetChild (0).gameObject.animation.Play ();
			base.gameObject.transform.FindChild ("FlowerBallParticles").gameObject.SetActive (true);
			base.gameObject.GetComponent<UISprite> ().enabled = false;
			base.gameObject.collider.enabled = false;
			Debug.Log ("Hit PLAYER");
				
			Character.GetComponent<BallController> ().LoseBallMessage.gameObject.SetActive (true);
			Character.GetComponent<BallController> ().LoseBallMessage.gameObject.GetComponent<TweenPosition> ().Reset ();
			Character.GetComponent<BallController> ().LoseBallMessage.gameObject.GetComponent<TweenPosition> ().enabled = true;

			Invoke ("Reload", 0.1f);
			Invoke ("ReloadMessage", 2.0f);
		} else {
		}
	}
	void ReloadMessage()
	{
		Character.GetComponent<BallController> ().flowerHit = false;
		Character.GetComponent<BallController> ().LoseBallMessage.gameObject.SetActive (false);
		hit = false;
	}
	void Reload()
	{
			
		base.gameObject.collider.enabled = true;
		if (!Character.GetComponent<BallController> ().BallShot) {

			// With one ball left in the counter and none in flight, the game ends instead of the
			// counter being lowered.
			if(BallCounter.GetComponent<BallsCounter>().ballsArray.Count == 1)
			{
				Character.GetComponent<BallController> ().finishGame();
				Character.GetComponent<BallController> ().DestroyAllBalls ();
			}
			else
			{
				Debug.Log("Incrementing");
				Character.GetComponent<BallController>().ballsShot++;
			}
					
		} else {
				
		}
		
		if(BallCounter.GetComponent<BallsCounter>().ballsArray.Count > 1)
		{
			BallCounter.GetComponent<BallsCounter>().DecreaseBalls();
		}
	}
}
