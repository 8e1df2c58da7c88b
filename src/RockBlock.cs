/*
 * A rock block that degrades on each hit. Hit records whether the hit was fiery and sets a flag;
 * Update then replaces this block's cell either with an EmptyBlock or with the next damaged
 * variant, named by BlocksManager.ChangeName from this block's name.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;

public class RockBlock : BlockInfo 
{
    BlockLibrary blockLibrary;
    bool destroyObject;
    bool onfire;
    public GameObject child;

    protected override void Start() {
        child = transform.GetChild(0).gameObject;
    	blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
    	base.Start();
    }
    
    void Update() 
    {
        if (destroyObject)
        {
            string nextName = BlocksManager.ChangeName(this.name);

            int xCoord = gameObject.GetComponent<OrientedBlock>().x;
            int yCoord = gameObject.GetComponent<OrientedBlock>().y;

            BlockMap blockMap = gameObject.GetComponent<OrientedBlock>().blockMap;



            // A block whose NumberOfHits is "1", or any fire hit, becomes empty with its box
            // collider disabled; otherwise it steps to the damaged block.
            if (this.GetComponent<BlockInfo>().NumberOfHits == "1" || onfire)
            {
            	Block emptyBlock = blockLibrary.GetBlockByName("EmptyBlock");
                Block blockObj = Instantiate(emptyBlock) as Block;
                blockObj.name = emptyBlock.name;

                BoxCollider box = blockObj.gameObject.GetComponent<BoxCollider>();
                box.enabled = false;

                BlockUtilities.AddBlockToMap(blockMap, blockObj, false, 0, false, xCoord, yCoord, 0, true, true);

            }
            else
            {
                Block hurtBlock = blockLibrary.GetBlockByName(nextName);
                Block blockObj = Instantiate(hurtBlock) as Block;
                blockObj.name = hurtBlock.name;
                // The library block gets a RockBlock component added so the replacement keeps
                // degrading on later hits.
                blockObj.gameObject.AddComponent("RockBlock");
         
                BlockUtilities.AddBlockToMap(blockMap, blockObj, false, 0, false, xCoord, yCoord, 0, true, true);
            }
        }
    }

    public override void Hit(bool onFire)
    {
        onfire = onFire;
        destroyObject = true;
        base.Hit();
    }
}
