/*
 * A portal block that closes for two seconds when hit. Hit disables the collider, plays
 * PortalAnimation forward from the start and stops the particles; a delayed EnableCollider plays
 * it backward and restores particles and collider.
 */
using UnityEngine;

public class PortalBlock : BlockInfo {

    public enum PortalColor
    {
        Blue,
        Orange,
        Pink,
        White
    }

    public PortalColor portalColor = PortalColor.Blue;
    public GameObject child;
    public GameObject portalParticles;

    protected override void Start()
    {
        child = transform.FindChild("PortalBlock").gameObject;
        portalParticles = transform.FindChild("Portal").gameObject;
        // Reparenting Portal under the PortalBlock child makes the particles move with it.
        transform.FindChild("Portal").parent = child.transform;
        base.Start();
        
    }
	// Update is called once per frame
	void Update () 
    {
	}

    public override void Hit()
    {
        // Moving blocks collide through blockChild, stationary ones through their own collider, so
        // the same choice is repeated in EnableCollider.
        if (this.MovingLeft != 0 || this.MovingRight != 0)
        {
            blockChild.collider.enabled = false;
        }

        else{
            transform.collider.enabled = false;
        }
        child.gameObject.GetComponent<Animation>().enabled = true;
        child.gameObject.animation["PortalAnimation"].speed = 1;
        child.gameObject.animation["PortalAnimation"].time = 0;
        child.gameObject.animation.Play();
        portalParticles.gameObject.particleSystem.Stop();
        Invoke("EnableCollider", 2f);
        base.Hit();
    }

    void EnableCollider()
    {
        child.gameObject.GetComponent<Animation>().enabled = true;
        // Speed -1 with time at the clip's length plays the opening animation in reverse.
        child.gameObject.animation["PortalAnimation"].speed = -1;
        child.gameObject.animation["PortalAnimation"].time = child.gameObject.animation["PortalAnimation"].length;
        child.gameObject.animation.Play();
        portalParticles.gameObject.particleSystem.Play();


        if (this.MovingLeft != 0 || this.MovingRight != 0)
        {
            blockChild.collider.enabled = true;
        }

        else
        {
            transform.collider.enabled = true;
        }

    }
}
