/*
 * Plays the MultiBlock child's animation when a stationary block is hit, then runs the base hit
 * handling.
 */
using UnityEngine;

public class MultiBallBlock : BlockInfo
{
    public bool wasHit;
    public GameObject child;
    // Use this for initialization
    protected override void Start()
    {
        child = transform.FindChild("MultiBlock").gameObject;
        base.Start();
    }

    public override void Hit()
    {
        // Moving blocks skip the animation; both speeds must be zero.
        if (this.MovingRight == 0 && this.MovingLeft == 0)
        {
            child.gameObject.GetComponent<Animation>().enabled = true;
            child.gameObject.animation.Play();
        }
        base.Hit();
    }

}
