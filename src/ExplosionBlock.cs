/*
 * A bomb tile on a tile map that clears the cells around it when a ball hits it. Hit counts the
 * bomb toward a saved tally and an achievement, starts and releases its smoke effect, and sets a
 * flag. On the next Update the bomb acts on that flag and clears the 3x3 square around its grid
 * cell. Each cell goes through removeBlock: unhit bombs are hit in turn, so explosions chain over
 * later frames; intact oil bursts in place; burst oil and indestructible blocks are left; anything
 * else becomes a fresh empty block. Start must run before any hit, because it sets child, level
 * and the sprite list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DopplerInteractive.TidyTileMapper;

public class ExplosionBlock : BlockInfo {

    /// <summary>
    /// Set by Hit and read by Update; together with destroyed, it makes the blast run only once.
    /// </summary>
    private bool destroyObject = false;
    /// <summary>
    /// Public so that other bombs' removeBlock can skip a bomb that has already blown.
    /// </summary>
    public bool destroyed = false;
    public GameObject child;
    private GameObject characterPanel;
    /// <summary>
    /// The ball from Hit, which is handed on to the neighbouring bombs this one sets off.
    /// </summary>
    private GameObject ball;
    /// <summary>
    /// Set first thing in Hit, so removeBlock does not hit the bomb again before its own Update has
    /// set destroyed.
    /// </summary>
    private bool exploded;
    private List<string> oilBooms;
    private LevelInfo level;
    protected EntityController controller;

    // Use this for initialization
    protected override void Start () {

        //indices en sprite boom
        oilBooms = new List<string>();
        // Sprite names for burst oil; one is chosen at random for each burst.
        oilBooms.Add("oilboum1");
        oilBooms.Add("oilboum2");
        oilBooms.Add("oilboum3");

        // Only this level's type is read later; type "2" ends the game when oil bursts.
        level = GameManager.instance.lvlManager.getLevelByID(GameManager.instance.currentLevel);

        //fins aqui indices

        characterPanel = GameObject.Find("CharacterPanel");
        // FindChild gives null if no child has this name, and then .gameObject throws.
        child = transform.FindChild("block33").gameObject;
        // Putting the smoke effect under child makes it follow child until Hit detaches it.
        transform.FindChild("CFX_SmokeExplosionAlt").parent = child.transform;

        controller = EntityController.GetInstance();

        base.Start();
    }

    void Update() {

        // While both move values are non-zero and the bomb is intact, the root follows child's
        // position.
        if (MovingLeft != 0 && MovingRight != 0 && destroyed == false) {
            transform.position = child.transform.position;
        }

        // While the root still has children, the cell comes from OrientedBlock; otherwise it comes
        // from child's OCDPatrollingEntity.
        if (destroyObject == true && transform.childCount > 0 && destroyed == false)
        {

            int xExplosion = this.gameObject.GetComponent<OrientedBlock>().x;
            int yExplosion = this.gameObject.GetComponent<OrientedBlock>().y;
            var map = this.gameObject.GetComponent<OrientedBlock>().blockMap;

            // Set before the removals, so when removeBlock reaches this bomb's own cell, the bomb
            // test fails and the cell falls through to the empty-block branch.
            destroyed = true;
            // A bomb at (4,7) covers x 3 to 5 and y 6 to 8, nine cells, starting with its own.
            removeBlock(map, xExplosion, yExplosion);
            removeBlock(map, xExplosion + 1, yExplosion);
            removeBlock(map, xExplosion, yExplosion + 1);
            removeBlock(map, xExplosion + 1, yExplosion + 1);
            removeBlock(map, xExplosion - 1, yExplosion);
            removeBlock(map, xExplosion, yExplosion - 1);
            removeBlock(map, xExplosion - 1, yExplosion - 1);
            removeBlock(map, xExplosion - 1, yExplosion + 1);
            removeBlock(map, xExplosion+1, yExplosion - 1);
        }
        else if (destroyObject == true && transform.childCount == 0 && destroyed == false) {

            int xExplosion = child.GetComponent<OCDPatrollingEntity>().x;
            int yExplosion = child.GetComponent<OCDPatrollingEntity>().y;
            var map = child.GetComponent<OCDPatrollingEntity>().parentMap;

            destroyed = true;
            removeBlock(map, xExplosion, yExplosion);
            removeBlock(map, xExplosion + 1, yExplosion);
            removeBlock(map, xExplosion, yExplosion + 1);
            removeBlock(map, xExplosion + 1, yExplosion + 1);
            removeBlock(map, xExplosion - 1, yExplosion);
            removeBlock(map, xExplosion, yExplosion - 1);
            removeBlock(map, xExplosion - 1, yExplosion - 1);
            removeBlock(map, xExplosion - 1, yExplosion + 1);
            removeBlock(map, xExplosion + 1, yExplosion - 1);
        }
    }

    void setDestroyed() {

        destroyed = true;
    }


    /// <summary>
    /// Returns true only when the bomb's child has an OCDPatrollingEntity and it is enabled; Unity
    /// treats a missing component as false.
    /// </summary>
    bool isMoving(GameObject go)
    {

        if (go.GetComponent<ExplosionBlock>().child.GetComponent<OCDPatrollingEntity>() == false) {

            return false;
        }

        if (go.GetComponent<ExplosionBlock>().child.GetComponent<OCDPatrollingEntity>().enabled == false)
        {

            return false;
        }

        return true;
    }


    IEnumerator DestroyBlock(GameObject o)
    {
        // Waits until the end of the current frame, so the object lasts through the rest of that
        // frame before it is destroyed.
        yield return new WaitForEndOfFrame();
        Destroy(o);
    }

    void removeBlock(BlockMap map, int x, int y) {

        // A cell with no block gives a false target, and nothing happens.
        var target = DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.GetBlockAt(map, x, y, 0);

        if (target)
        {
            if (target.gameObject.tag == "ExplosionObstacle" && target.gameObject.GetComponent<ExplosionBlock>().destroyed == false
                && !target.gameObject.GetComponent<ExplosionBlock>().exploded) {
                // Chain reaction. The neighbour bomb explodes on its own next Update, with the
                // same ball; one already hit is not hit again.
                target.gameObject.GetComponent<ExplosionBlock>().Hit(true, ball);
            }
            else if (target.gameObject.tag == "Oil" && target.gameObject.GetComponent<OilBlock>().destroyed == false) {

                characterPanel.GetComponent<BallController>().destroyOil();
                target.gameObject.GetComponent<OilBlock>().destroyed = true;

                // With its collider off, the burst oil no longer stops the ball.
                target.collider.enabled = false;

                target.gameObject.transform.GetChild(0).transform.FindChild("OilBlockParticles").GetComponent<ParticleSystem>().Play();
                target.gameObject.transform.GetChild(0).transform.FindChild("OilBlockParticles").gameObject.GetComponent<CFX_AutoDestructShuriken>().ParicleStart();
                // Deactivate child sprite
                target.gameObject.transform.GetChild(0).transform.FindChild("Character").gameObject.SetActive(false);
                // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2.
                target.gameObject.transform.GetChild(0).transform.FindChild("boom").gameObject.GetComponent<UISprite>().spriteName = oilBooms[UnityEngine.Random.Range(0, oilBooms.Count)];
                target.gameObject.transform.GetChild(0).transform.FindChild("boom").gameObject.SetActive(true);
                target.gameObject.transform.GetChild(0).transform.FindChild("Sprite (oilcontainer)").gameObject.SetActive(false);
                if (level.type == "2") {
                    characterPanel.GetComponent<BallController>().finishGameBomb();
                }
                
            }
            else if (target.gameObject.tag == "Oil" && target.gameObject.GetComponent<OilBlock>().destroyed == true)
            {
                
            }
            else if (target.gameObject.tag == "IndestructibleBlock")
            {
                
            }
            else
            {
                // Whenever the target block has no children, this removes this bomb's own child,
                // not the target's.
                if (target.transform.childCount == 0)
                {
                    Destroy(child);
                }

                var lib = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();

                var emptyBlock = lib.GetBlockByName("EmptyBlock");

                var clone = Instantiate(emptyBlock) as Block;

                clone.name = emptyBlock.name;

                // The cell gets a new instance with the library block's name, so it holds an empty
                // block rather than nothing.
                map.SetBlockAt(x, y, 0, clone, true);
            }
        }
        
    }

    public override void Hit(bool explode, GameObject theBall)
    {

        exploded = true;
        ball = theBall;
        GameManager.instance.BombsDestroyed += 1;
        // The tally is saved on every hit, so it carries over between sessions.
        PlayerPrefs.SetInt("Bombs_Destroyed", GameManager.instance.BombsDestroyed);
        PlayerPrefs.Save();
        // Checks for equality, so the banner appears once, when the count reaches the target
        // amount exactly.
        if (GameManager.instance.BombsDestroyed == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.DESTROY_50_BOMBS).amount)
        {

            GameManager.instance.PresentAchievementBanner(AchievementsIDs.DESTROY_50_BOMBS);
        }

        if (child.transform.childCount > 0)
        {
            NGUITools.SetActive(child.transform.FindChild("CFX_SmokeExplosionAlt").gameObject, true);
            child.transform.FindChild("CFX_SmokeExplosionAlt").particleSystem.Play();
            child.transform.FindChild("CFX_SmokeExplosionAlt").gameObject.GetComponent<CFX_AutoDestructShuriken>().ParicleStart();
            // Detached from the block, the smoke can keep playing after the block is removed.
            child.transform.FindChild("CFX_SmokeExplosionAlt").parent = null;
        }

        destroyObject = true;
        base.Hit();
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Polls every half second and removes the bomb from the map once the smoke and its
            // sub-systems have finished.
            if (child.transform.FindChild("CFX_SmokeExplosionAlt").particleSystem.IsAlive(true) == false)
            {
                int x = this.gameObject.GetComponent<OrientedBlock>().x;
                int y = this.gameObject.GetComponent<OrientedBlock>().y;
                var map = this.gameObject.GetComponent<OrientedBlock>().blockMap;
                DopplerInteractive.TidyTileMapper.Utilities.BlockUtilities.RemoveBlockFromMap(map, x, y, 0, true, true);
                break;
            }
        }
    }
    
}
