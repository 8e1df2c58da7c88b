using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the "BallLibrary" object and holds the ball prefabs, named as the Ball table's
/// BallName.
/// </summary>
public class BallLibrary : MonoBehaviour
{
	public List<BallInfo> balls = new List<BallInfo>();

	/// <summary>
	/// The first ball with that name, or null.
	/// </summary>
	public BallInfo GetBallByName(string ballName)
	{
		for (int i = 0; i < balls.Count; i++)
		{
			if (balls[i] != null && balls[i].name == ballName)
				return balls[i];
		}
		return null;
	}
}
