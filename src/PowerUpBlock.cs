/*
 * A power-up block that, once hit with melt true, is removed from its map on the next Update and
 * adds 5 to the timer label's original time.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper.Utilities;
using DopplerInteractive.TidyTileMapper;

public class PowerUpBlock : BlockInfo
{
    bool destroyObject;
    GameObject timerLabel;

	// Use this for initialization
	void Start()
    {
        timerLabel = GameObject.Find("TimerLabel");
        base.Start();
	}

    // Update is called once per frame
    void Update() 
    {
        if (destroyObject)
        {
            int xCoord = gameObject.GetComponent<OrientedBlock>().x;
            int yCoord = gameObject.GetComponent<OrientedBlock>().y;

            BlockMap blockMap = gameObject.GetComponent<OrientedBlock>().blockMap;

            BlockUtilities.RemoveBlockFromMap(blockMap, xCoord, yCoord, 0, true, true);

            timerLabel.GetComponent<TimerLabelScript>().originalTime += 5;
            // Clearing the flag keeps the removal and the time bonus to a single frame.
            destroyObject = false;
        }
	}

    public void Hit(bool melt)
    {
        destroyObject = melt;
    }
}
