/*
 * Keeps the character drifting by pushing its rigidbody with random forces at random intervals,
 * and subscribes to the reload event of the BallController on CharacterPanel.
 */
using UnityEngine;
using System.Collections;

public class OilCharacterController : MonoBehaviour {

	IEnumerator AnimateCharacter() {
	    while (true) {
	        // Wait seconds before applying a force
	        int min = Random.Range(3,4);
	        int max = Random.Range(6,7);
			int minX = Random.Range(-500,500);
			int maxX = Random.Range(-500,500);
			int minY = Random.Range(-500,500);	
			int maxY = Random.Range(-500,500);
	        yield return new WaitForSeconds(Random.Range(min,max));
	        gameObject.rigidbody.AddRelativeForce(Random.Range(minX,maxX), Random.Range(minY,maxY), 0);
	        yield return new WaitForSeconds(Random.Range(min,max));
	    }
	} 
	
	void Start () {
		StartCoroutine(AnimateCharacter());
		
		// Throws if no object named CharacterPanel exists or if it has no BallController.
		BallController ballcontroller = GameObject.Find("CharacterPanel").GetComponent<BallController>();
		ballcontroller.ballReloader += new BallReloader(BallReloaded);
		
	}
	
	public void BallReloaded(GameObject ball){
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
