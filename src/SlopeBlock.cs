using UnityEngine;

/// <summary>
/// No behaviour of its own; Start only runs the BlockInfo setup.
/// </summary>
public class SlopeBlock : BlockInfo {

	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
