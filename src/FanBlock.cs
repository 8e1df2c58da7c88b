/*
 * Sets up a fan tile when it starts. It finds four particle children, one per direction, and turns
 * all of them off. It loads the fan-head animation clip from Resources and plays it, then widens
 * the box collider. Last, it rotates the tile to match fanRotation and turns on only the particle
 * system for that direction. Hit passes straight to the base behaviour.
 */
using UnityEngine;

public class FanBlock : BlockInfo
{
    public enum FanRotaion { Up,Down,Left,Right}

    public FanRotaion fanRotation;
    public GameObject child;

    private GameObject rSystem;
    private GameObject dSystem;
    private GameObject lSystem;
    private GameObject uSystem;

    // Use this for initialization
    protected override void Start()
    {
        child = transform.GetChild(0).gameObject;

        // Each of these four children must exist under exactly these names. If one is missing,
        // FindChild returns null and Start stops with an exception.
        rSystem = transform.FindChild("zFan Particles Right").gameObject;
        dSystem = transform.FindChild("zFan Particles Down").gameObject;
        lSystem = transform.FindChild("zFan Particles Left").gameObject;
        uSystem = transform.FindChild("zFan Particles Up").gameObject;

        // All four are switched off first, so that after the switch below only the particles for
        // the chosen direction are active.
        rSystem.gameObject.SetActive(false);
        dSystem.gameObject.SetActive(false);
        lSystem.gameObject.SetActive(false);
        uSystem.gameObject.SetActive(false);


        Transform myTransform = this.transform;
            
        // Instantiate adds "(Clone)" to the name, so the name is reset. The clip is then the
        // head's default clip, so Play starts it.
        AnimationClip clip = (AnimationClip)Instantiate(Resources.Load("FanAnimation"));
        clip.name = "FanAnimation";
        transform.FindChild("FanBlock").FindChild("FanHead").animation.clip = clip;
        transform.FindChild("FanBlock").FindChild("FanHead").animation.AddClip(clip, "FanAnimation");
        transform.FindChild("FanBlock").FindChild("FanHead").animation.Play();

        BoxCollider col = gameObject.GetComponent<BoxCollider>();
       // In local space the box spans x from -3.0 to 0.5 (center -1.25 ± 1.75). It sits on this
       // transform, so the rotation set below turns it with the fan.
       col.size = new Vector3(3.5f, 1f, 1f);
       col.center = new Vector3(-1.25f, 0f, 0f);
    

    //mirar direcccion y poner particulas
    switch (fanRotation)
        {
            // Each direction is a rotation about z: Right 0°, Down 90°, Left 180°, Up 270°.
            case FanRotaion.Right:
                myTransform.localRotation = Quaternion.Euler(0, 0, 0);
                rSystem.gameObject.SetActive(true);
               rSystem.particleSystem.Play();
                break;
            case FanRotaion.Down:
                myTransform.localRotation = Quaternion.Euler(0, 0, 90);
                dSystem.gameObject.SetActive(true);
                dSystem.particleSystem.Play();
                break;
            case FanRotaion.Left:
                myTransform.localRotation = Quaternion.Euler(0, 0, 180);
                lSystem.gameObject.SetActive(true);
                lSystem.particleSystem.Play();
                break;
            case FanRotaion.Up:
                myTransform.localRotation = Quaternion.Euler(0, 0, 270);
                uSystem.gameObject.SetActive(true);
                uSystem.particleSystem.Play();
                break;
            // A value outside the four named ones keeps the current rotation and turns no
            // particles on.
            default:
                break;
        }

        // The emission rate is set on all four systems, including the inactive ones, after the
        // chosen one has started playing.
        rSystem.gameObject.particleSystem.emissionRate = 1f;
        dSystem.gameObject.particleSystem.emissionRate = 1f;
        lSystem.gameObject.particleSystem.emissionRate = 1f;
        uSystem.gameObject.particleSystem.emissionRate = 1f;

    }
	
    // Update is called once per frame
    void Update()
    {

    }

    // Called from external sources when a block is hit.
    public override void Hit()
    {
        base.Hit();
    }
}
