using UnityEngine;

public class BackgroundControllerMainMenu : MonoBehaviour {

	public GameObject bg1Big;
	public GameObject bg1Small;

	// Use this for initialization
	void Start () {
		// Only the big background is switched on here.
		bg1Big.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
