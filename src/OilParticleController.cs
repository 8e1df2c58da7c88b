/*
 * Wraps one particle system so that it stays stopped from Start until StartSystem is called.
 */
using UnityEngine;

public class OilParticleController : MonoBehaviour {
	
	public ParticleSystem pSystem;

	void Start () {
		pSystem.Stop();
	}
	
	public void StopSystem(){
		pSystem.Stop();
	}
	
	public void StartSystem(){
		pSystem.Play();
	}
	
	
	void Update () {
		
	}
}
