using UnityEngine;

public class ScoreLabelScript : MonoBehaviour {

	public int totalScore;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Rewrites the label every frame, so totalScore changes show without any call.
		GetComponent<UILabel> ().text = totalScore.ToString();
	}
}
