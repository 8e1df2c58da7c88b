/*
 * Reskins a ground or slope sprite to match the current level's background theme when the object
 * starts. It looks up the current level through GameManager. It then picks a sprite name from the
 * theme ("ice" or "desert") and this object's own name. The name is written to the UISprite on the
 * object itself or at a fixed child path. Any other theme or name leaves the sprite unchanged.
 */
using UnityEngine;

public class GroundUpHandler : MonoBehaviour {

    LevelInfo level;

    // Use this for initialization
    void Start()
    {
        // The level has to be resolved before UpdateBlocks reads levelBG. This runs once, so a
        // later change to levelBG does not reskin the object.
        level = GameManager.instance.lvlManager.getLevelByID(GameManager.instance.currentLevel);
        UpdateBlocks();
    }

    void UpdateBlocks()
    {
        if (level.levelBG == "ice")
        {
            // Matching uses the exact, case-sensitive GameObject name.
            if (gameObject.name == "GroundUp")
            {
                gameObject.GetComponent<UISprite>().spriteName = "blockupice";
            }

            else if (gameObject.name == "GroundMid")
            {
                gameObject.GetComponent<UISprite>().spriteName = "blockmidice";

            }

            else if (gameObject.name == "Slope1")
            {
                // Slope1 keeps its sprite in a direct child called "Sprite".
                gameObject.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = "slope1ice";

            }

            else if (gameObject.name == "Slope1R")
            {
                // Slope1R keeps its sprite in a child called "GameObject" under its first child,
                // unlike the other slopes.
                gameObject.transform.GetChild(0).transform.FindChild("GameObject").gameObject.GetComponent<UISprite>().spriteName = "slope1ice";

            }

            else if (gameObject.name == "Slope1TR")
            {
                // Slope1TR and Slope1TL use the same path under the first child and get the same
                // sprite name.
                gameObject.transform.GetChild(0).transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = "slope1ice";

            }

            else if (gameObject.name == "Slope1TL")
            {
                gameObject.transform.GetChild(0).transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = "slope1ice";

            }


        }
        else if (level.levelBG == "desert")
        {
            // The desert theme uses the sprite names ending in "usa", in the same name-to-path
            // layout as the ice branch.
            if (gameObject.name == "GroundUp")
            {
                gameObject.GetComponent<UISprite>().spriteName = "blockupusa";
            }

            else if (gameObject.name == "GroundMid")
            {
                gameObject.GetComponent<UISprite>().spriteName = "blockmidusa";

            }

            else if (gameObject.name == "Slope1")
            {
                gameObject.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = "slope1usa";

            }

            else if (gameObject.name == "Slope1R")
            {
                gameObject.transform.GetChild(0).transform.FindChild("GameObject").gameObject.GetComponent<UISprite>().spriteName = "slope1usa";

            }

            else if (gameObject.name == "Slope1TR")
            {
                gameObject.transform.GetChild(0).transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = "slope1usa";

            }

            else if (gameObject.name == "Slope1TL")
            {
                gameObject.transform.GetChild(0).transform.FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName = "slope1usa";

            }
        }

    }
    // Update is called once per frame
    void Update()
    {
    }


}
