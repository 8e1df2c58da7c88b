using UnityEngine;

/// <summary>
/// A ball of the BallLibrary. SQLiteManager sets ballID and, by name, the BallView attributes.
/// </summary>
public class BallInfo : MonoBehaviour
{
	public string ballID;
}
