/*
 * Ice tile that removes itself from its block map at its own x and y once Hit is called with melt
 * set to true. The removal happens in Update, on the next frame.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;

public class IceBlock : BlockInfo {

    private bool destroyObject = false;

    // Use this for initialization
    void Start()
    {
        base.Start();
    }

    void Update()
    {
        if (destroyObject)
        {
            int x = gameObject.GetComponent<OrientedBlock>().x;
            int y = gameObject.GetComponent<OrientedBlock>().y;
            BlockMap map = gameObject.GetComponent<OrientedBlock>().blockMap;
            BlockUtilities.RemoveBlockFromMap(map, x, y, 0, true, true);
        }
    }

    public override void Hit(bool melt)
    {
        // A later Hit with false before the next Update clears the flag and cancels the removal.
        destroyObject =  melt;
        base.Hit();
    }
}
