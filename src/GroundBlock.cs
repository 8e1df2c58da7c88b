/*
 * Ground tile that reacts when it is hit while not moving sideways. It plays a bounce animation
 * and hit particles, then looks at the block directly below it. A decoration block below raises a
 * saved plant-hit count toward the 200-plant achievement and plays its child's animation. A spike
 * block below only plays its child's animation.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

public class GroundBlock : BlockInfo {

    BlockMap map;
    public GameObject child;
    protected EntityController controller;

    public Animation GroundBounce;

    // Use this for initialization
   protected override void Start()
    {
        // If both children exist, GroundMid wins because it is checked second. One of them must
        // exist, or the clip setup below fails.
        if (transform.FindChild("GroundUp") != null)
            child = transform.FindChild("GroundUp").gameObject;
        if(transform.FindChild("GroundMid")!=null)
            child = transform.FindChild("GroundMid").gameObject;

        controller = EntityController.GetInstance();

        // The cloned clip becomes the child's default clip, so the animation.Play() in Hit plays
        // it.
        AnimationClip clip = (AnimationClip)Instantiate(Resources.Load("BlockHit"));
        clip.name = "BlockHit";
        child.animation.clip = clip;
        child.animation.AddClip(clip,"BlockHit");

        base.Start();
    }

    void Update()
    {
        Vector3 posTemp = transform.position;

        //handle blocks that move right/left
       if (MovingLeft != 0 && MovingRight != 0)
        {
            posTemp = child.transform.position;
        }

    }


    public override void Hit()
    {
        // Only a block whose left and right movement values are both zero reacts.
        if (MovingRight == 0 && MovingLeft == 0)
        {
            child.gameObject.GetComponent<Animation>().enabled = true;
            child.gameObject.animation.Play();

            transform.FindChild("ParticlesBlockHit").gameObject.particleSystem.Play();

            int x = gameObject.GetComponent<OrientedBlock>().x;
            // Looks one row lower in the block map, at depth 0, from this block's own x and y.
            int y = gameObject.GetComponent<OrientedBlock>().y - 1;
            map = gameObject.GetComponent<OrientedBlock>().blockMap;
            Block blockBelow = BlockUtilities.GetBlockAt(map, x, y, 0);

            if (blockBelow)
            {
                if (blockBelow.gameObject.tag == "DecorationBlock")
                {
                    GameManager.instance.PlantsHit++;
                    // The new total is written and saved to PlayerPrefs on every such hit.
                    PlayerPrefs.SetInt("PlantsHit", GameManager.instance.PlantsHit);
                    PlayerPrefs.Save();

                    // The check is for equality, so the banner appears only on the exact hit that
                    // reaches the amount. For example, with an amount of 200, hit 200 shows it and
                    // hit 201 does not.
                    if (GameManager.instance.PlantsHit == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.HIT_200_PLANTS).amount)
                    {
                        GameManager.instance.PresentAchievementBanner(AchievementsIDs.HIT_200_PLANTS);
                    }

                    blockBelow.transform.GetChild(0).gameObject.animation.Play();
                }

                if (blockBelow.gameObject.tag == "SpikeBlock")
                {
                    blockBelow.transform.GetChild(0).gameObject.animation.Play();
                }


            }



        }
  

    }
}
