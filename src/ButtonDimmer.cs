using UnityEngine;


/// <summary>
/// Every method here is empty, so attaching it has no effect.
/// </summary>
public class ButtonDimmer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void DimButton()
	{
	}
}
