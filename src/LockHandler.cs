using UnityEngine;

/// <summary>
/// Must sit on a child of the level button.
/// </summary>
public class LockHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Finds each sibling by exact name under the parent; a missing child makes FindChild return
	/// null and the call throws.
	/// </summary>
	void PlayParticleChain(){
		//enables the lock effects of the lock and the number of that lock
		transform.parent.transform.FindChild ("Particles").gameObject.SetActive (true);
		transform.parent.transform.FindChild ("levelNumber").gameObject.SetActive (true);
		transform.parent.transform.FindChild ("BackgroundSpecial").gameObject.SetActive (true);
	}
}
