using UnityEngine;


public class OptimizationMenu : MonoBehaviour 
{

	// Use this for initialization
	void Start ()
	{
		// Physics steps at 200 Hz, and one frame's delta is capped at 0.03 s.
		Time.fixedDeltaTime = 0.005f;
		Time.maximumDeltaTime = 0.03f;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
