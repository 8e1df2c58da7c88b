/*
 * Shows the remaining balls as a row of icons. Start clones one template icon once for each ball
 * the level allows, and DecreaseBalls removes the front icon and shifts the rest along.
 * BallController calls DecreaseBalls at level start, on each shot and when the level ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallsCounter : MonoBehaviour {

	public List<GameObject> ballsArray;
	public int ballsint;
	Transform balls;

	// Use this for initialization
	void Start () {
		ballsArray = new List<GameObject>();

		if(GameManager.instance != null)
		{
			ballsint = GameManager.instance.lvlManager.getNumberOfBallsByID(GameManager.instance.currentLevel);

			balls = transform.FindChild("Balls");

			GameObject firstBall = balls.FindChild("Ball").gameObject;
			
			ballsArray.Add(firstBall);

			// The template stays in the row as well, so the level's ball count plus one icons are
			// created, spaced 0.07 apart; clones past the sixth start hidden, which leaves seven
			// icons on show.
			for(int i = 0; i < ballsint; i++)
			{
				GameObject g = (GameObject) Instantiate(firstBall, new Vector3(firstBall.transform.position.x+(0.07f * (i+1)),firstBall.transform.position.y,firstBall.transform.position.z), firstBall.transform.rotation);

				g.transform.parent = balls;
				g.transform.localScale = new Vector3(firstBall.transform.localScale.x, firstBall.transform.localScale.y, firstBall.transform.localScale.z);
				
				g.name = "ball" + (i+1);

				if(i+1 > 6)
				{
					g.SetActive(false);
				}

				ballsArray.Add(g);
			}
		}


	}
	public void DecreaseBalls()
	{

		if(GameManager.instance != null)
		{
			// Once no icon is left, calls do nothing, so extra calls never index an empty list.
			if(ballsArray.Count == 0)
			{
				return;
			}

			GameObject g = ballsArray[0];
			ballsArray.RemoveAt(0);


			// Showing the icon that is now at index 6 keeps seven icons visible while enough
			// remain.
			if(ballsArray.Count > 6)
			{
				ballsArray[6].SetActive(true);
			}

			Destroy(g);

			// Every child is moved 0.07 to the left to close the gap; the destroyed icon is moved
			// too, because Destroy takes effect only later.
			foreach(Transform go in balls)
			{
				go.transform.position = new Vector3(go.transform.position.x - 0.07f,go.transform.position.y,go.transform.position.z);
			}
		}
	}

	void Update () {
	
	}

}
