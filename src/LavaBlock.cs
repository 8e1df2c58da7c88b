/*
 * A lava tile that adds nothing to BlockInfo's start and hit handling.
 */
using UnityEngine;
using DopplerInteractive.TidyTileMapper;

public class LavaBlock : BlockInfo
{
	public LavaBlock(){}
	void Start () {
		base.Start();
	}

	void Update () {
		
	}

	public override void Hit() {
		base.Hit();
	}
}
