using UnityEngine;

/// <summary>
/// Raised by BallController with each new ball, the first one from Start included.
/// </summary>
public delegate void BallReloader(GameObject ball);
