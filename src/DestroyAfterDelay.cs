/*
 * Drives an achievement panel's exit. delay seconds after Start it tweens AchievementPanel from y
 * 20 to y -150, and after a second delay it destroys this object, taking twice delay in total (6
 * seconds by default). Animate separately restarts a position tween that reports to the IAP
 * object.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour {

	public GameObject animation;
	public float delay = 3;
	// Use this for initialization
	void Start () 
	{
		Invoke("ResetAnimation", delay);
	}
	void DestoryAfterSecons()
	{
		Destroy(this.gameObject);
	}

	public void Animate()
	{
		Debug.Log("Animate called");
		animation.GetComponent<TweenPosition>().eventReceiver = GameObject.Find ("IAP");
		animation.GetComponent<TweenPosition>().Reset();
		animation.GetComponent<TweenPosition>().enabled = true;
	}

	void ResetAnimation()
	{
		GameObject.Find("AchievementPanel").GetComponent<TweenPosition>().from = new Vector3(0,20,0);
		GameObject.Find("AchievementPanel").GetComponent<TweenPosition>().to = new Vector3(0,-150,0);
		GameObject.Find("AchievementPanel").GetComponent<TweenPosition>().Reset();
		GameObject.Find("AchievementPanel").GetComponent<TweenPosition>().enabled = true;

		Invoke("DestoryAfterSecons", delay);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
