/*
 * Pulls balls into orbit around this block. Each frame Update looks for a ball within radius that
 * it has not captured before. It snaps that ball onto an OrbitalEllipse built from the block and
 * ball positions, damps its velocity, adds the orbit velocity and starts Orbit for it. From then
 * on, Orbit applies an inverse-square pull toward the block every physics step until the ball is
 * gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagnetMinusBlock : BlockInfo {
	
	private float radius = 2.5f;
	public float power = .4f;
	public float orbitSpeed = 10f;
	public float gravityConstant = 2f;

	private bool Orbiting;

	private bool circularOrbit = false;
	private float startingAngle;
	public bool counterclockwise;
	private float apsisDistance = 1f;
	private OrbitalEllipse ellipse;
	private OrbitState orbitState;
	private List<GameObject> capturedBalls = new List<GameObject>();

	public GameObject soundManager;

	protected virtual void Start(){
		soundManager = GameObject.Find("SoundManager");	
		base.Start ();
	}

	/// <summary>
	/// Draws 180 one-degree segments covering angles 0 to 180, which is the upper half of a circle
	/// of radius r around the origin, using GL immediate-mode lines.
	/// </summary>
	private void DrawCircle(int originX, int originY, int r){
		GL.Begin (GL.LINES);
		for (int i = 0; i<180; i++) {
			
			Vector2 pos = new Vector2(0, 0);
			pos.x = r * Mathf.Cos(i * Mathf.Deg2Rad) + originX;
			pos.y = r * Mathf.Sin(i * Mathf.Deg2Rad) + originY;
			
			GL.Vertex3(pos.x, pos.y, 0);
			
			pos.x = r * Mathf.Cos((i * Mathf.Deg2Rad) + Mathf.Deg2Rad) + originX;
			pos.y = r * Mathf.Sin((i * Mathf.Deg2Rad) + Mathf.Deg2Rad) + originY;
			
			GL.Vertex3(pos.x, pos.y, 0);
		}
		GL.End ();
	}
		
	private void Update(){
		Vector3 position = this.transform.position;
		Collider[] hitColliders = Physics.OverlapSphere(position, radius);
		foreach (Collider hit in hitColliders) {
			if(hit.gameObject != null){
				if (hit.gameObject.name == "BasicBall(Clone)" || hit.gameObject.name == "ExtraBall(Clone)") {
					// The same ball is captured only once: a capture happens only for a ball that
					// has not been captured yet.
					if(!capturedBalls.Contains(hit.gameObject)){
						if(hit.transform.position.x < this.transform.position.x){
							counterclockwise = true;
						}else{
							counterclockwise = false;
						}
						ellipse = new OrbitalEllipse(this.transform.position, hit.transform.position, apsisDistance, circularOrbit);
						apsisDistance = ellipse.endingApsis;
						ellipse.Update(this.transform.position, hit.transform.position, apsisDistance, circularOrbit);
						hit.transform.position = ellipse.GetPosition(startingAngle, this.transform.position);
						orbitState = new OrbitState(startingAngle, this, ellipse);

						// A quarter of the old velocity is kept before the orbit velocity is added
						// on top.
						hit.rigidbody.velocity = (hit.rigidbody.velocity) / 4;

						hit.rigidbody.AddForce(orbitState.velocity, ForceMode.VelocityChange);
						capturedBalls.Add(hit.gameObject);
						StartCoroutine("Orbit", hit);
						soundManager.GetComponent<SoundManager>().PlayBeamerSound();
						// Returning ends the scan, so at most one ball is captured per frame.
						return;
					}		
				}
			
			}
		}
	}

	public IEnumerator Orbit(Collider hit){
		while(hit != null){
			if (hit != null){
				Orbiting = true;
				Vector3 difference = (hit.transform.position - this.transform.position);
				// The pull toward the block is 5 * orbitSpeed * gravityConstant * fixedDeltaTime /
				// distance squared. With the default values this is 100 * fixedDeltaTime / d², so
				// at distance 2 it is 25 * fixedDeltaTime.
				Vector3 force = -(difference.normalized * 5 * orbitSpeed * gravityConstant) * Time.fixedDeltaTime / (difference.sqrMagnitude);
				if(force.ToString() != "(0.0, 0.0, 0.0)"){
					// The pull is skipped while the ball's speed is 15 or more, since 225 is 15
					// squared.
					if(hit.rigidbody.velocity.sqrMagnitude < 225){
						hit.rigidbody.AddForce(force, ForceMode.VelocityChange);
				}
				}
				
			}
			yield return new WaitForFixedUpdate();
		}
		Orbiting = false;
	}

}
