/*
 * A spike block that shrinks its box collider to half height and rotates itself about Z to face
 * the direction picked in spikeRotation, before the base start-up.
 */
using UnityEngine;

public class SpikeBlock : BlockInfo {

    public enum SpikeRotaion
    {
        Up,
        Down,
        Left,
        Right
    }
    public SpikeRotaion spikeRotation = SpikeRotaion.Up;
    public GameObject child;



    protected override void Start()
    {
        child = transform.GetChild(0).gameObject;
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
    
        // Size 0.5 with centre -0.25 covers local y from -0.5 to 0 only; because the collider sits
        // on this rotated transform, that half turns with the spikes.
        boxCollider.size = new Vector3(1.0f, 0.5f, 1.0f);
        boxCollider.center = new Vector3(0.0f, -0.25f, 0.0f);

        switch (spikeRotation)
        {
            case SpikeRotaion.Up:
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
            case SpikeRotaion.Down:
                transform.localRotation = Quaternion.Euler(0, 0, 180);
                break;
            case SpikeRotaion.Left:
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                break;
            case SpikeRotaion.Right:
                transform.localRotation = Quaternion.Euler(0, 0, 270);
                break;
            default:
                break;
        }

        child = transform.GetChild(0).gameObject;

        base.Start();
    }

    void Update()
    {
    }

    public override void Hit()
    {
        base.Hit();
    }

}
