using UnityEngine;

public class JumperBlock : BlockInfo {

	// Use this for initialization
	void Start () {

        BoxCollider col = gameObject.GetComponent<BoxCollider>();
        // The collider covers only the lower half of the tile, from y -0.5 to 0. The sprite child
        // is moved down 0.5 to match.
        col.size = new Vector3(1f, 0.5f, 1f);
        col.center = new Vector3(0f, -0.25f, 0f);
        transform.GetChild(0).localPosition = new Vector3(0f,-0.5f,0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void Hit()
    {
        UISprite jumperSprite = gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<UISprite>();
        jumperSprite.spriteName = "Jumper_Orange";

        // A new hit cancels the revert of the one before, so the pad turns green 0.2 s after the
        // last hit.
        CancelInvoke("RevertJumper");
        Invoke("RevertJumper", 0.2f);

        UITweener[] tweens = this.gameObject.GetComponentsInChildren<UITweener>();
        foreach (var t in tweens)
        {
            // Tweens are enabled and reset so they replay from the start on every hit.
            t.enabled = true;
            t.Reset();
        
        }

        base.Hit();
    }

    void RevertJumper()
    {
        UISprite jumperSprite = gameObject.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<UISprite>();
        jumperSprite.spriteName = "Jumper_Green";

    }
}
