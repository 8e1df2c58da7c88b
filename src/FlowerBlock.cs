/*
 * Runs a flower tile as a repeating three-step cycle inside one coroutine. On launches the ball
 * upward at Speed and plays the shoot effects. Off puts the ball back, stops it and restarts its
 * scale tween. Heating shows the ball sprite and hides its particles. Each step sets the next
 * state and then waits for its own duration, so the order is On, Off, Heating, On. With the
 * default times a full cycle lasts 2 + 0.2 + 0.3 = 2.5 s.
 */
using UnityEngine;
using System.Collections;

public class FlowerBlock : BlockInfo {

    public GameObject soundManager;
    public enum FlowerState {Off,On,Heating}
    protected EntityController controller;

    private OrientedBlock block;

    public FlowerState flowerState;

    public float offTime = 0.2f;
    public float onTime = 2f;

    public float heatTime = 0.3f;

    GameObject flowerBall;
    GameObject flowerBlock;
    GameObject flowerParticles;

    protected virtual void Start() {

        // Speed is the ball's upward launch velocity in the On step.
        Speed = 7f;
        soundManager = GameObject.Find("SoundManager");

        flowerBall = transform.FindChild("FlowerBall").gameObject;
        flowerBlock = transform.FindChild("FlowerBlock").gameObject;

        flowerBall.transform.localScale = new Vector3(.6f,.6f,.6f);
        flowerParticles = flowerBlock.gameObject.transform.FindChild("ShootParticles").gameObject;
        flowerBlock.transform.localPosition = new Vector3(0f,-.5f,0f); 

        controller = EntityController.GetInstance();
        block = this.gameObject.GetComponent<OrientedBlock>();

        //calling click fire thingy
        if(offTime>0)
        {
            this.StartCoroutine("ChangeFlowerState");
        }

        base.Start();

    }


    void Update() {




    }

    IEnumerator ChangeFlowerState()
    {
        while(true)
        {
            switch(flowerState)
            {
                case FlowerState.On:
                    // After the level is finished, On skips firing and leaves the state at On, so
                    // the loop just waits onTime over and over.
                    if (!GameManager.instance.didLevelFinished)
                    {
                        soundManager.GetComponent<SoundManager>().PlayFlowerFire();
                        flowerBall.rigidbody.velocity = new Vector3(0, Speed, 0);
                        flowerState = FlowerState.Off;


                        flowerParticles.particleSystem.Play();
                        flowerBlock.animation.Play();

                    }
                    // onTime is how long the launched ball flies before Off resets it.
                    yield return new WaitForSeconds(onTime);

                        
                break;
                case FlowerState.Off:
                    
                    flowerBall.gameObject.GetComponent<TweenScale>().Reset();
                    flowerBall.gameObject.GetComponent<TweenScale>().enabled = true;
                    // The ball goes back to its fixed launch spot with zero velocity, ready for
                    // the next On.
                    flowerBall.gameObject.transform.localPosition = new Vector3(0.036f, 0.619f,0f);
                    flowerBall.rigidbody.velocity = new Vector3(0, 0, 0);
                    flowerState = FlowerState.Heating;
                    yield return new WaitForSeconds(offTime);
                break;
                case FlowerState.Heating:
                     flowerBall.gameObject.GetComponent<UISprite>().enabled = true;
                     flowerBall.transform.FindChild("FlowerBallParticles").gameObject.SetActive(false);
                    flowerState = FlowerState.On;
                        yield return new WaitForSeconds(heatTime);
                break;
            }
        }
    }
}
