/*
 * Picks the block art and ambient particle effect for the current level when the scene starts:
 * levels above 60 use ice, levels 31 to 60 use desert, and lower levels use the default set. It
 * sets the replacement of one reference atlas, so sprites bound to that reference draw from
 * whichever atlas is chosen. HD screens get the full atlas plus a particle object, and other
 * screens get the low variant with no particles.
 */
using UnityEngine;

public class BlocksOptimizationGame : MonoBehaviour
{

    public UIAtlas BlockAtlasReference;
    public UIAtlas BlocksAtlas;
    public UIAtlas BlocksAtlasLow;
    public UIAtlas BlockAtlasDesert;
    public UIAtlas BlockAtlasDesertLow;
    public UIAtlas BlockAtlasIce;
    public UIAtlas BlockAtlasIceLow;

    public GameObject LeavesParticles;
    public GameObject SnowParticles;
    public GameObject SandParticles;
    // Use this for initialization
    void Start()
    {
        // Thresholds are checked from highest down, so level 61 stops here and level 60 falls
        // through to the desert check.
        if (GameManager.instance.currentLevel > 60)
        {
            if (ScreenSize.isHD())
            {
                SnowParticles.SetActive(true);
                BlockAtlasReference.replacement = BlockAtlasIce;
            }
            else
            {
                BlockAtlasReference.replacement = BlockAtlasIceLow;    
            }
        }else if(GameManager.instance.currentLevel > 30)
        {
            if (ScreenSize.isHD())
            {
                SandParticles.SetActive(true);
                BlockAtlasReference.replacement = BlockAtlasDesert;
            }
            else
            {
                BlockAtlasReference.replacement = BlockAtlasDesertLow;    
            }
        }else{
            if (ScreenSize.isHD())
            {
                LeavesParticles.SetActive(true);
                BlockAtlasReference.replacement = BlocksAtlas;
            }
            else
            {
                BlockAtlasReference.replacement = BlocksAtlasLow;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
