/*
 * Wood tile that counts toward the wood achievements when hit and is swapped out of its map cell
 * on a later Update. Hit raises the wood counter, shows a banner when the count exactly matches an
 * achievement amount, and sets a flag. Update reads the cell from OrientedBlock and puts either a
 * collider-less EmptyBlock or the next damage stage there. Start must run first so the block
 * library is ready.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;

public class WoodBlock : BlockInfo {

    BlockLibrary blockLibrary;
    bool destroyObject;
    public GameObject child;

	// Use this for initialization
	protected override void Start()
    {
        child = transform.GetChild(0).gameObject;
        // Update fetches every replacement block from this library, so the scene needs an object
        // named BlockLibrary.
        blockLibrary = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
        base.Start();
	}
	
	// Update is called once per frame
    void Update() 
    {
        // Replacement runs here, swapping a new block into this block's map cell.
        if (destroyObject)
        {
            // Worked out before the branch, though the last-hit path does not use it.
            string nextName = BlocksManager.ChangeName(this.name);

            int xCoord = gameObject.GetComponent<OrientedBlock>().x;
            int yCoord = gameObject.GetComponent<OrientedBlock>().y;

            BlockMap blockMap = gameObject.GetComponent<OrientedBlock>().blockMap;

            // On the last hit the wood becomes an EmptyBlock with its collider disabled. Otherwise
            // it is replaced by the block named by BlocksManager.ChangeName.
            if (this.GetComponent<BlockInfo>().NumberOfHits == "1")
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
                // The replacement gets RockBlock, so later hits on it follow RockBlock's handling,
                // including its fire bypass.
                blockObj.gameObject.AddComponent("RockBlock");

                BlockUtilities.AddBlockToMap(blockMap, blockObj, false, 0, false, xCoord, yCoord, 0, true, true);
            }

        }
	}

    public override void Hit()
    {
		////////////////////////////////
		//acheivement
		GameManager.instance.WoodBlocks++;
   		// The running total is stored in PlayerPrefs under Wood_Destroyed.
   		PlayerPrefs.SetInt("Wood_Destroyed",GameManager.instance.WoodBlocks);
   		// This is an equality test, so a banner shows only on the hit that lands exactly on the
   		// amount: if the amount is 50, only the 50th wood hit triggers it.
   		if(GameManager.instance.WoodBlocks == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.DESTROY_50_WOOD_BLOCKS).amount)
        {
         GameManager.instance.PresentAchievementBanner(AchievementsIDs.DESTROY_50_WOOD_BLOCKS);
        }
        
		if(GameManager.instance.WoodBlocks == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.DESTROY_100_WOOD_BLOCKS).amount)
        {
         GameManager.instance.PresentAchievementBanner(AchievementsIDs.DESTROY_100_WOOD_BLOCKS);
        }        
        ////////////////////////////////
		
        destroyObject = true;
        base.Hit();
    }
}
