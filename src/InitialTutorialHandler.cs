	/*
	 * Steps through five tutorial pages, each a message in a list paired with one tutorial object.
	 * Start fills the list and shows message 0. NextTutorial hides all five objects, then shows
	 * the next message and its object. After the last page it instead re-enables the pause
	 * button's collider, clears the loader's tutorialOpen flag, hides itself and sets timeScale
	 * back to 1.
	 */
	using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class InitialTutorialHandler : MonoBehaviour 
{
	List<string> TutorialMessages;
	public UILabel tutorialText;

	public GameObject tutorial1;
	public GameObject tutorial2;
	public GameObject tutorial3;
	public GameObject tutorial4;
	public GameObject tutorial5;
	
	public LevelLoader lloader;

	private int currentTutorial;


	// Use this for initialization
	void Start () 
	{
		TutorialMessages = new List<string>();

		TutorialMessages.Add("Use the arrows to move left and right");
		TutorialMessages.Add("Tap anywhere to shoot the ball");
		TutorialMessages.Add("Collect all the Oils and Fill the Meter");
		TutorialMessages.Add("Careful not to run out of balls!");
		TutorialMessages.Add("Get Super Ninja's help!");

		tutorialText.text = TutorialMessages[currentTutorial];

	}
	void NextTutorial()
	{
		// tutorial1 is only ever hidden here, so the first page shows whatever state it has in the
		// scene.
		tutorial1.SetActive(false);
		tutorial2.SetActive(false);
		tutorial3.SetActive(false);
		tutorial4.SetActive(false);
		tutorial5.SetActive(false);

		if(currentTutorial == 4)
		{
			lloader.pauseButton.collider.enabled = true;
			lloader.tutorialOpen = false;
			this.gameObject.SetActive(false);
			Time.timeScale = 1;
		}
		else
		{
			currentTutorial++;
			tutorialText.text = TutorialMessages[currentTutorial];

			if(currentTutorial == 1)
			{
				tutorial2.SetActive(true);
			}
			else if(currentTutorial == 2)
			{
				tutorial3.SetActive(true);
			}
			else if(currentTutorial == 3)
			{
				tutorial4.SetActive(true);
			}
			else if(currentTutorial == 4)
			{
				tutorial5.SetActive(true);
			}
		}


	}

	// Update is called once per frame
	void Update () 
	{

					



		
	}

}
