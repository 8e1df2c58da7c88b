/*
 * Hides three stars at start, then each frame shows every star whose threshold the vertical scale
 * has reached. Nothing hides them again, so a star stays shown even if the scale later shrinks.
 */
using UnityEngine;

public class OilCounterStars : MonoBehaviour {

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	private float star1Scale;
	private float star2Scale;
	private float star3Scale;
	
	void Start () {
		
		NGUITools.SetActive(star1, false);
		NGUITools.SetActive(star2, false);
		NGUITools.SetActive(star3, false);

		// For example, a y scale of 30 shows the first two stars but not the third.
		star1Scale = 26;
		star2Scale = 29;
		star3Scale = 33;

	
	}
	
	void Update () {
		if(transform.localScale.y >= star1Scale){
			NGUITools.SetActive(star1, true);
		}
		if(transform.localScale.y >= star2Scale){
			NGUITools.SetActive(star2, true);
		}
		if(transform.localScale.y >= star3Scale){
			NGUITools.SetActive(star3, true);
		}
		
	
	}
}
