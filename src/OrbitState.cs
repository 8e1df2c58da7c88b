using UnityEngine;

/// <summary>
/// Where a captured ball is on its OrbitalEllipse and the velocity it needs there, from the
/// vis-viva rule with the pull that MagnetMinusBlock.Orbit applies (5 x orbitSpeed x
/// gravityConstant over the distance squared), clockwise unless the magnet says counterclockwise.
/// </summary>
public class OrbitState
{
	public Vector3 velocity;

	public OrbitState(float angle, MagnetMinusBlock magnet, OrbitalEllipse ellipse)
	{
		float pull = 5 * magnet.orbitSpeed * magnet.gravityConstant;
		float r = ellipse.Radius(angle);
		float speed = r > 0 && ellipse.semiMajorAxis > 0 ? Mathf.Sqrt(Mathf.Max(0, pull * (2 / r - 1 / ellipse.semiMajorAxis))) : 0f;
		velocity = ellipse.Tangent(angle) * (magnet.counterclockwise ? speed : -speed);
	}
}
