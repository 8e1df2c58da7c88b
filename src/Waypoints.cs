using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The points BossMovement walks, in order.
/// </summary>
public class Waypoints : MonoBehaviour
{
	public List<Transform> waypoints = new List<Transform>();
}
