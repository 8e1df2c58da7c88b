using UnityEngine;

/// <summary>
/// Holds particle references only; every method is empty.
/// </summary>
public class PerformanceController : MonoBehaviour 
{

	public GameObject flyingLeaves;
	public GameObject shootParticles;
	public GameObject leftParticles;
	public GameObject rightParticles;


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	    
	}
}
