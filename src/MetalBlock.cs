/*
 * Removes this block from its tile map once Hit is called with melt true; Hit only records the
 * flag and the removal happens in Update.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;
using DopplerInteractive.TidyTileMapper;


public class MetalBlock : BlockInfo {

    bool destroyObject;

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (destroyObject)
        {
            int xCoord = gameObject.GetComponent<OrientedBlock>().x;
            int yCoord = gameObject.GetComponent<OrientedBlock>().y;

            BlockMap blockMap = gameObject.GetComponent<OrientedBlock>().blockMap;

            BlockUtilities.RemoveBlockFromMap(blockMap, xCoord, yCoord, 0, true, true);
        }
	}

    public override void Hit(bool melt)
    {
        // Hit(false) leaves the block in place; only a melting hit removes it.
        destroyObject = melt;
        base.Hit();
    }
}
