/*
 * Boot scene script: it sizes the background for the screen's aspect code, makes sure one object
 * named GameManager exists, then loads MainMenu. The two Invoke delays chain, so AddGM runs about
 * 2 seconds after Start and MainMenu loads about 2 seconds after that.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {
	public GameObject background;
	public UILabel Message;

	// Use this for initialization
	void Awake()
	{
		
	}
	
	void AddGM(){
		// Finding by name stops a second GameManager from being spawned. The clone is renamed
		// because Instantiate appends "(Clone)" to the name, which would make this check fail next
		// time.
		if(!GameObject.Find("GameManager")){
			GameObject gm = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GameManager"));
			gm.name = "GameManager";
		}
		Invoke("lLevel", 2f);
	}
	
	void Start () {	
	
	
		Invoke("AddGM", 2f);
		// The returned code only picks a branch here. Codes 15, 16, 167, 174 and 178 use fixed
		// sizes, while 171, 177, 18 and unlisted codes grow with Screen.width and Screen.height.
		int screenFormat = ScreenSize.CalculateAspectRatio();
		switch(screenFormat)
		{
		case 15:
			background.transform.localScale = new Vector3(1324,  968,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 16:
			background.transform.localScale = new Vector3(1324,968,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 167:
			background.transform.localScale = new Vector3(1424,1068,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 171:
			background.transform.localScale = new Vector3(Screen.width+ 380, Screen.height+ 488,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 174:
			background.transform.localScale = new Vector3(1424,1068,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 177:
			background.transform.localScale = new Vector3(Screen.width+ 200, Screen.height+ 408,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 178:
			background.transform.localScale = new Vector3(1524,1168,1);
			background.transform.localPosition = new Vector3(0,  20,0);
			break;
		case 18:
			// Unlike the other listed cases, this branch and default leave localPosition as it is
			// set in the scene.
			background.transform.localScale = new Vector3(Screen.width+ 500, Screen.height+ 600,1);
			break;
		default:
			background.transform.localScale = new Vector3(Screen.width+ 300, Screen.height+ 508,1);
			break;
		}
		
	}
	void lLevel(){
		Application.LoadLevel("MainMenu");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
