using UnityEngine;


/// <summary>
/// All methods are empty, so this component does nothing when attached.
/// </summary>
public class InGameAtlasPicker : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    	}
}
