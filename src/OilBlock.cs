/*
 * Handles oil containers on the tile map: a hit either turns the block into fire or breaks it open
 * to collect its oil. Hit records the choice and the column, and Update acts on it one frame
 * later. Collecting counts the oil, saves the total, may show an achievement, launches the
 * character and then spreads along the row through neighbouring oil blocks. Burning replaces the
 * cell with a Fire block and spreads along the row the same way, using the column Hit stored.
 */
using UnityEngine;
using System.Collections;
using DopplerInteractive.TidyTileMapper;
using DopplerInteractive.TidyTileMapper.Utilities;

public class OilBlock : BlockInfo 
{
    /// <summary>
    /// Set on the first SuckOil; blocks a second count and stops neighbouring blocks from calling
    /// back into this one while the row spreads.
    /// </summary>
    public bool suckedOil = false;
    bool destroyObject = false;
    bool setOnFire = false;
    public bool destroyed = false;
    public TweenScale scaleBoxTween;
    public TweenScale scaleOil;
    private GameObject scoreLabel;
    /// <summary>
    /// Column recorded by Hit; the leftward fire walk restarts from here.
    /// </summary>
    private int originalX;
    private BlockMap map;
    public GameObject child;
    private GameObject characterPanel;


    protected override void Start() {
        characterPanel = GameObject.Find("CharacterPanel");
        child = transform.GetChild(0).gameObject;
    	scoreLabel = GameObject.Find("ScoreLabel");
    	base.Start();
    }
    
    void Update() 
    {
		// Burning is checked first; Hit sets only one of the two flags, and each is cleared after
		// acting so the action runs once.
		if (setOnFire)
        {    
            ConvertOilToFire(blockChild.collider);
            setOnFire = false;
        }
        else if (destroyObject)
        {
            SuckOil(blockChild.collider);
        	destroyObject = false;
        }
    }

    /// <summary>
    /// Puts a Fire block into this oil block's cell, then walks right and then left along the row,
    /// converting each adjacent Oil block in turn. Each walk stops at the first cell that is empty or
    /// holds a block not tagged Oil.
    /// </summary>
    private void ConvertOilToFire(Collider col)
    {
        
        // Cell coordinates and map come from the parent of the given collider, so recursive calls
        // can pass a neighbour's collider and work on that neighbour's cell.
        int xCoord = col.transform.parent.gameObject.GetComponent<OrientedBlock>().x;
        int yCoord = col.transform.parent.gameObject.GetComponent<OrientedBlock>().y;
        map = col.transform.parent.gameObject.GetComponent<OrientedBlock>().blockMap;
        BlockLibrary blocks = GameObject.Find("BlockLibrary").GetComponent<BlockLibrary>();
        
        Block fireBlock = blocks.GetBlockByName("Fire");
        Block blockObj = Instantiate(fireBlock) as Block;

        // Replacing the cell here makes tempBlock below the new Fire block, so both walks run
        // while it keeps that tag.
        BlockUtilities.AddBlockToMap(map, blockObj, false, 0, false, xCoord, yCoord, 0, true, true);

        Block tempBlock = BlockUtilities.GetBlockAt(map, xCoord,yCoord);
        
        while(tempBlock.gameObject.tag == "Fire")
        {
            xCoord += 1;
            Block nextBlock = BlockUtilities.GetBlockAt(map, xCoord, yCoord);
        
            if(nextBlock && nextBlock.gameObject.tag == "Oil")
            {
                // Recursion handles the neighbour's cell, including its own walks, before this
                // walk moves one more column right.
                ConvertOilToFire(nextBlock.transform.GetComponent<OilBlock>().blockChild.transform.collider);
            }
            else
                break;
            
        }

        // Resets to the column Hit recorded for this instance, so Hit must run before burning.
        xCoord = originalX;
        while(tempBlock.gameObject.tag == "Fire")
        {
            xCoord -= 1;
            Block nextBlock = BlockUtilities.GetBlockAt(map, xCoord, yCoord);
        
            if(nextBlock && nextBlock.gameObject.tag == "Oil")
            {
                ConvertOilToFire(nextBlock.transform.GetComponent<OilBlock>().blockChild.transform.collider);
            }    
            else
                break;
            
        }
    }

    IEnumerator destroyChildren(UISprite sprite)
    {
         // Defers destruction to the end of the current frame; then each child object of the
         // sprite is destroyed, followed by the UISprite component itself rather than its game
         // object.
         yield return new WaitForEndOfFrame();

         foreach (Transform child in sprite.transform)
         {
             Destroy(child.gameObject);
         }
         Destroy(sprite);
    }


    public void SuckOil(Collider col) {

        //Stops double hit checks, which changes the scoring
        if (suckedOil)
        {
            Debug.Log("double hit");
        }
        else
        {
            suckedOil = true;
            GameManager.instance.OilCollected++;
            // The running total is saved to PlayerPrefs on every collect.
            PlayerPrefs.SetInt("Oil_Collected",GameManager.instance.OilCollected);
        	PlayerPrefs.Save();
        	// Equality, not at-least, means each banner shows only on the collect that reaches the
        	// exact amount.
        	if(GameManager.instance.OilCollected == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.COLLECT_90_OIL).amount)
        	{
        		GameManager.instance.PresentAchievementBanner(AchievementsIDs.COLLECT_90_OIL);
        	}		
        	
        	if(GameManager.instance.OilCollected == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.COLLECT_150_OIL).amount)
        	{
        		GameManager.instance.PresentAchievementBanner(AchievementsIDs.COLLECT_150_OIL);
        	}			
        	
        	if(GameManager.instance.OilCollected == GameManager.instance.achievementsManager.getAchievementByID(AchievementsIDs.COLLECT_2000_OIL).amount)
        	{
        		GameManager.instance.PresentAchievementBanner(AchievementsIDs.COLLECT_2000_OIL);
        	}

            Transform child = blockChild.transform;
            UISprite childMainSprite = child.FindChild("Sprite (oilcontainer)").gameObject.GetComponent<UISprite>();
            childMainSprite.spriteName = "oilcontainerbroken";
            childMainSprite.transform.localScale = new Vector3(0.64f,0.64f,1f);
            // The sprite is switched to the broken art and hidden at once; destroyChildren removes
            // it at the end of the frame.
            childMainSprite.enabled = false;

            if(GameManager.instance.ninjaOn)
        		characterPanel.GetComponent<BallController>().decreaseOilNinja();
        	
        	else
        		characterPanel.GetComponent<BallController>().decreaseOil();

           if(blockChild.transform.FindChild("OilBlockParticles") != null)
           {
               blockChild.transform.FindChild("OilBlockParticles").particleSystem.Play();
               blockChild.transform.FindChild("OilBlockParticles").gameObject.GetComponent<CFX_AutoDestructShuriken>().ParicleStart();
           }

           StartCoroutine(destroyChildren(childMainSprite));
            // The explosion origin is offset up to one unit in x and y from the block child, so
            // each character launches slightly differently.
            Vector3 destroyPoint = new Vector3(child.position.x + Random.Range(-1f, 1f), child.position.y + Random.Range(-1f, 1f), child.position.z);
            // Gravity and collisions are turned off and the controller disabled so the launch
            // forces alone move the character; it is destroyed after 8 seconds.
            child.FindChild("Character").rigidbody.useGravity = false;
            child.FindChild("Character").rigidbody.collider.enabled = false;
            Destroy(this.gameObject.collider);
            child.FindChild("Character").rigidbody.AddExplosionForce(50.0f, destroyPoint, 50.0f);
            child.FindChild("Character").rigidbody.velocity = new Vector3(0, 2, 0);
            child.FindChild("Character").rigidbody.AddForce(0, 10, 0);
            child.FindChild("Character").gameObject.GetComponent<OilCharacterController>().enabled = false;

            child.FindChild("Character").gameObject.transform.FindChild("Helicopter").gameObject.SetActive(true);
            // Helicopter audio follows the current audio setting.
            if (GameManager.instance.GetAudioSettings())
                child.FindChild("Character").gameObject.transform.FindChild("Helicopter").gameObject.audio.enabled = true;
            else
                child.FindChild("Character").gameObject.transform.FindChild("Helicopter").gameObject.audio.enabled = false;
            child.FindChild("Character").gameObject.transform.FindChild("Fan").gameObject.SetActive(true); 
            Destroy(child.FindChild("Character").gameObject, 8);
            scoreLabel.GetComponent<ScoreLabelScript>().totalScore += 1;
            
            
            int xCoord = gameObject.GetComponent<OrientedBlock>().x;
            int yCoord = gameObject.GetComponent<OrientedBlock>().y;

            map = gameObject.GetComponent<OrientedBlock>().blockMap;


            //Fire

            Block thisBlock = BlockUtilities.GetBlockAt(map, xCoord, yCoord);
            // Each loop calls SuckOil on the adjacent unsucked Oil block, which spreads further
            // itself; on the next pass that neighbour is marked sucked, so the loop breaks.
            // Example: oil at x 4, 5, 6, hit at 5: 5 calls 6, 6 stops at 5 because its suckedOil
            // is set, then 5 calls 4, counting three oil.
            while(thisBlock.gameObject.tag == "Oil")
            {
                int xC = gameObject.GetComponent<OrientedBlock>().x + 1;
                int yC = gameObject.GetComponent<OrientedBlock>().y;

                map = gameObject.GetComponent<OrientedBlock>().blockMap;

                Block block = BlockUtilities.GetBlockAt(map, xC, yC);

                if(block)
                {
                	if(!block.isNullBlock)
                	{
                		OilBlock oil  = block.gameObject.GetComponent<OilBlock>();

                	    if(block.gameObject.tag == "Oil" && !oil.suckedOil)
                 	    {
                 	   	   block.gameObject.GetComponent<OilBlock>().SuckOil(block.transform.GetChild(0).transform.collider);
                 	    }
                 		else
                 	   		break;

                	}
                	else
                		break;
                }
                else
                	break;
            }

            // Same walk to the left, one column from this block.
            while(thisBlock.gameObject.tag == "Oil")
            {
                int xC = gameObject.GetComponent<OrientedBlock>().x - 1;
                int yC = gameObject.GetComponent<OrientedBlock>().y;

                map = gameObject.GetComponent<OrientedBlock>().blockMap;

                Block block = BlockUtilities.GetBlockAt(map, xC, yC);
               
                if(block)
                { 
               		if(!block.isNullBlock)
               		{
               			OilBlock oil  = block.gameObject.GetComponent<OilBlock>();

               		    if(block.gameObject.tag == "Oil" && !oil.suckedOil)
                		{
                			block.gameObject.GetComponent<OilBlock>().SuckOil(block.transform.GetChild(0).transform.collider);
                		}
                		else
                			break;
               		}
               		else
               			break;
               }
               else
               	break;

            }
            
            
            // Untagging happens after both walks, so this block still reads as Oil to neighbours
            // while they spread; their suckedOil check is what stops them.
            base.gameObject.tag = "Untagged";        
        }
    }

    public override void Hit(bool convertToFire)
    {

        // Stores the column for the leftward fire walk; true burns the block, false collects it,
        // and Update acts on whichever flag is set.
        originalX = gameObject.GetComponent<OrientedBlock>().x;
        setOnFire = convertToFire;
        destroyObject = !convertToFire;
       
        base.Hit();
    } 

    void ConvertToEmpty(TweenScale go)
    {
       
    }
}
