using UnityEngine;

/// <summary>
/// Holds no state and does no work in Start or Update.
/// </summary>
public class BallManager : MonoBehaviour {
	public BallManager(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
