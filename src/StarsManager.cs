/*
 * Shows the star result. At Start it reads numberOfStars from GameManager, activates that many
 * star objects and marks which of them may burst particles. PlaySound1 to PlaySound3 each play the
 * pop sound when audio is on, and fire a star's particles only if that star was earned. None of
 * them is called inside this class.
 */
using UnityEngine;

public class StarsManager : MonoBehaviour {

	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	
	public AudioClip StarSound;
	
	public int starCount;
	
	private int currentTokenCounter;
	
	private bool Star1Particle;
	private bool Star2Particle;
	private bool Star3Particle;
	private float popPitch = 1.0f;
	
	// Use this for initialization
	void Start () {
		starCount = GameManager.instance.numberOfStars;
		Star1Particle = false;
		Star2Particle = false;
		Star3Particle = false;

		// A count outside 1 to 3, such as 0, activates no star and only enables Star1's scale
		// tween, leaving every particle flag false.
		switch(starCount){
		case 1:
			Star1.gameObject.SetActive(true);	
			Star1Particle = true;
			break;
		case 2:
			Star1Particle = true;
			Star2Particle = true;
			Star1.gameObject.SetActive(true);	
			Star2.gameObject.SetActive(true);	
			break;
		case 3:
			Star1Particle = true;
			Star2Particle = true;
			Star3Particle = true;
			Star1.gameObject.SetActive(true);	
			Star2.gameObject.SetActive(true);
			Star3.gameObject.SetActive(true);
			break;
		default:
			Star1.gameObject.GetComponent<TweenScale>().enabled = true;
			break;
		}





	}

	void PlaySound1(){
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(StarSound, 1, popPitch);
		}
		if(Star1Particle){
			// The star's first child must carry a ParticleSystem; otherwise GetComponent returns
			// null and Play throws.
			Star1.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
		}
	}
	
	void PlaySound2(){
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(StarSound, 1, popPitch);
		}	
		if(Star2Particle){
			Star2.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
		}
	}
	
	void PlaySound3(){
		if(GameManager.instance.GetAudioSettings()){
			NGUITools.PlaySound(StarSound, 1, popPitch);
		}
		if(Star3Particle){
			Star3.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
