/*
 * Runs a laser tile. Start finds the sprite child, the beam and its collision marker, turns the
 * block to face one of four directions, and then either starts a timed cycle or leaves the beam on
 * for good. Every frame Update casts a ray from half a unit out of the block along that direction,
 * then stretches the line and box collider to the first hit and places the collision marker there.
 * ChangeLaserState loops forever through the LaserState phases, swapping the sprite and toggling
 * the beam. CanReach checks a map cell against the tile map and the EntityController.
 */
using UnityEngine;
using System.Collections;

public class LaserBlock : BlockInfo {

	protected EntityController controller;
	public LaserRotaion laserRotation;
	public LaserState laserState;

	private OrientedBlock block;
	private GameObject laserBeam;
	private LineRenderer lineRenderer;
	private BoxCollider boxCollider;
	private GameObject laserCollision;
	public GameObject child;
	/// <summary>
	/// Start combines these two bit masks, and Update passes the inverse to each raycast, so
	/// objects on the layers these bits select are ignored.
	/// </summary>
	private LayerMask layer1 = 2;
	private LayerMask layer2 = 4;
	private LayerMask FinalMask;

	/// <summary>
	/// Seconds spent in each phase of ChangeLaserState. An offTime of zero or less skips the cycle
	/// entirely and keeps the beam on.
	/// </summary>
	public float offTime = 3.0f;
	public float onTime = 3.0f;
	public float heatTime = 2.0f;
	

	protected virtual void Start()
	{
		FinalMask = layer1 | layer2;  //combined layer mask

		child = transform.FindChild("LaserBlock1").gameObject;
		laserCollision = transform.FindChild("LaserCollision").gameObject;
		laserBeam = transform.FindChild("LaserBeam").gameObject;
		lineRenderer = laserBeam.GetComponent<LineRenderer> ();
		boxCollider = laserBeam.GetComponent<BoxCollider> ();
		// With the beam and collision marker parented under the sprite child, they follow that
		// child's transform rather than only this block's.
		laserBeam.transform.parent = child.transform;
		laserCollision.transform.parent = child.transform;

		controller = EntityController.GetInstance ();

		block = this.gameObject.GetComponent<OrientedBlock> ();

		//direction laser is facing
		switch (this.laserRotation) {
		case LaserRotaion.Right:
			this.transform.localRotation = Quaternion.Euler(0, 0, 180);
			
			break;
		case LaserRotaion.Down:
			this.transform.localRotation = Quaternion.Euler(0, 0, 270);
			
			break;
		case LaserRotaion.Left:
			this.transform.localRotation = Quaternion.Euler(0, 0, 0);

			break;
		case LaserRotaion.Up:
			this.transform.localRotation = Quaternion.Euler(0, 0, 90);
			
			break;
		default:
			break;
		}
		//turning off and on beam
		if (offTime > 0) {
			StartCoroutine ("ChangeLaserState");
		} else {
			laserBeam.SetActive(true);
			lineRenderer.enabled = true;
			boxCollider.enabled = true;
			lineRenderer.SetWidth(.15f, .15f);
			lineRenderer.renderer.material.color = new Color (1f, 0.13333334f, 0.13333334f, 1f);
			laserCollision.SetActive(true);
		}

		base.Start ();
	}
	void Update()
	{
		//shooting the raycast
		RaycastHit hit;
		Vector3 playerPos = this.transform.position;
		// When MovingLeft and MovingRight are both nonzero, the ray starts from the sprite child's
		// position instead of this block's.
		if (MovingLeft != 0 && MovingRight != 0) {
			playerPos = child.transform.position;
		}

		switch (this.laserRotation) {
		case LaserRotaion.Right:
			// Right rotates the block 180 degrees, so its beam points toward negative x. The ray
			// starts half a unit out on that side and reaches up to 1000 units. If nothing is hit,
			// the line, collider and marker keep their previous values.
			if(Physics.Raycast(new Vector3(playerPos.x - 0.5f, playerPos.y, playerPos.z), new Vector3(-100, 0, 0), out hit, 1000f, ~FinalMask)){
				laserCollision.transform.position = hit.point;
				laserCollision.transform.rotation = Quaternion.Euler(0, 90, 0);
				// The line end and the collider length come from the hit distance along the beam's
				// local x. For a hit 3 units away, the line ends at 3.05, the collider is 3 by 0.2
				// by 1, and its center sits at 1.5, so the collider spans from the start to the
				// hit.
				lineRenderer.SetPosition(1, new Vector3(hit.distance + 0.05f, 0f, 0f));
				boxCollider.size = new Vector3(hit.distance, .2f, 1);
				boxCollider.center = new Vector3(boxCollider.size.x / 2f, 0, 0);
			}
			
			break;
		case LaserRotaion.Down:
			if(Physics.Raycast (new Vector3(playerPos.x, playerPos.y - 0.5f, playerPos.z), Vector3.down, out hit, 1000f, ~FinalMask)){
				laserCollision.transform.position = hit.point;
				laserCollision.transform.rotation = Quaternion.Euler(-90, 0, 0);
				lineRenderer.SetPosition(1, new Vector3(hit.distance +0.05f, 0f, 0f));
				boxCollider.size = new Vector3(hit.distance, .2f, 1);
				boxCollider.center = new Vector3(boxCollider.size.x / 2f, 0, 0);

			}
			break;
		case LaserRotaion.Left:
			if(Physics.Raycast (new Vector3(playerPos.x + 0.5f, playerPos.y, playerPos.z), new Vector3(100, 0, 0), out hit, 1000f, ~FinalMask)){
				laserCollision.transform.position = hit.point;
				laserCollision.transform.rotation = Quaternion.Euler(0, -90, 0);
				lineRenderer.SetPosition(1, new Vector3(hit.distance +0.05f, 0f, 0f));
				boxCollider.size = new Vector3(hit.distance, .2f, 1);
				boxCollider.center = new Vector3(boxCollider.size.x / 2f, 0, 0);
			}
				break;
		case LaserRotaion.Up:
			if(Physics.Raycast(new Vector3(playerPos.x, playerPos.y + 0.5f, playerPos.z), Vector3.up, out hit, 1000f, ~FinalMask)){
				laserCollision.transform.position = hit.point;
				laserCollision.transform.rotation = Quaternion.Euler(90, 0, 0);
				lineRenderer.SetPosition(1, new Vector3(hit.distance +0.05f, 0f, 0f));
				boxCollider.size = new Vector3(hit.distance, .2f, 1);
				boxCollider.center = new Vector3(boxCollider.size.x / 2f, 0, 0);
			}
				break;
		default:
				break;
		}
			
			
		}


	/// <summary>
	/// Each pass shows one phase, stores the next phase, then waits, so during the wait the field
	/// already names the upcoming phase. Starting from Off, the order is dark for offTime, warm-up
	/// sprite for heatTime, lit for onTime, and then it repeats.
	/// </summary>
	private IEnumerator ChangeLaserState(){
		while (true) {
			switch (this.laserState) {
			case LaserState.On:
				child.gameObject.GetComponent<UISprite> ().spriteName = "laseron";
				laserBeam.SetActive(true);
				lineRenderer.enabled = true;
				boxCollider.enabled = true;
				lineRenderer.SetWidth(.15f, .15f);
				lineRenderer.renderer.material.color = new Color (1f, 0.13333334f, 0.13333334f, 1f);
				laserCollision.SetActive(true);
				this.laserState = LaserState.Off;
				yield return new WaitForSeconds(onTime);
				break;
			case LaserState.Off:

				child.gameObject.GetComponent<UISprite> ().spriteName = "laser";
				laserBeam.SetActive(false);
				lineRenderer.enabled = false;
				boxCollider.enabled = false;
				laserCollision.SetActive(false);
				this.laserState = LaserState.Heating;
				yield return new WaitForSeconds(offTime);
				break;
			case LaserState.Heating:
				child.gameObject.GetComponent<UISprite> ().spriteName = "laserwarmup";
				this.laserState = LaserState.On;
				yield return new WaitForSeconds(heatTime);
				break;
			}
		}
	}


	/// <summary>
	/// True only if the cell lies inside the block map, the controller allows a move there, and the
	/// cell is empty, a null block, or a block that acts as empty.
	/// </summary>
	private bool CanReach(int x, int y, int z){
		// Check if it's valid to move to this block
		if(!DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.IsWithinMapBounds(block.blockMap, x, y, z))
			return false;
		
		if(!controller.CanMoveTo(x, y, z))
			return false;
		
		// Look for anything in the way
		Block occupant = DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.GetBlockAt(block.blockMap, x, y, z);
		
		if(occupant == null)
			return true;
		
		if(occupant.isNullBlock)
			return true;
		
		if(occupant.actAsEmptyBlock)
			return true;
		
		return false;
	}
	
	public enum LaserRotaion{
		Right,
		Down,
		Left,
		Up
	}

	public enum LaserState{
		Off,
		On,
		Heating
	}
}
