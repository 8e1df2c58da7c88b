/*
 * Each frame, pushes every rigidbody inside radius away from this block with an explosion force
 * sized by its vertical speed.
 */
using UnityEngine;

public class MagnetPlusBlock : BlockInfo 
{
    public float radius = 3.0f;
    public float power = 0.4f;

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () 
    {
	    var center = this.transform.position;
 
        var hitColliders = Physics.OverlapSphere(center, radius);
 
        foreach (var hitCollider in hitColliders)
        {
           if (hitCollider.rigidbody) 
            {
                // Magnitude is |vy| * 100 / power: vy = -2 with power 0.4 gives 500.
                hitCollider.rigidbody.AddExplosionForce(Mathf.Abs(hitCollider.rigidbody.velocity.y * 100 / power), center, radius, 3.0F);
            }
        }
	}
}
