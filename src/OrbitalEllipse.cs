using UnityEngine;

/// <summary>
/// An orbit around a magnet at its focus: one apsis at the ball's distance, in the ball's
/// direction, the other at apsisDistance on the far side (both at the ball's distance for a
/// circular orbit). Angles are degrees from the ball's apsis.
/// </summary>
public class OrbitalEllipse
{
	public float startingApsis;
	public float endingApsis;
	public float semiMajorAxis;
	public float eccentricity;
	Vector3 towardsBall;
	Vector3 across;

	public OrbitalEllipse(Vector3 centre, Vector3 ballPosition, float apsisDistance, bool circular)
	{
		Update(centre, ballPosition, apsisDistance, circular);
	}

	public void Update(Vector3 centre, Vector3 ballPosition, float apsisDistance, bool circular)
	{
		Vector3 offset = ballPosition - centre;
		offset.z = 0;
		startingApsis = offset.magnitude;
		endingApsis = circular ? startingApsis : apsisDistance;
		semiMajorAxis = (startingApsis + endingApsis) / 2f;
		eccentricity = semiMajorAxis > 0 ? (endingApsis - startingApsis) / (startingApsis + endingApsis) : 0f;
		towardsBall = startingApsis > 0 ? offset / startingApsis : Vector3.right;
		across = new Vector3(-towardsBall.y, towardsBall.x, 0);
	}

	public float Radius(float angle)
	{
		float a = angle * Mathf.Deg2Rad;
		return semiMajorAxis * (1 - eccentricity * eccentricity) / (1 + eccentricity * Mathf.Cos(a));
	}

	public Vector3 GetPosition(float angle, Vector3 centre)
	{
		float a = angle * Mathf.Deg2Rad;
		return centre + (towardsBall * Mathf.Cos(a) + across * Mathf.Sin(a)) * Radius(angle);
	}

	/// <summary>
	/// The unit direction of travel at the angle when the angle grows (counterclockwise).
	/// </summary>
	public Vector3 Tangent(float angle)
	{
		float a = angle * Mathf.Deg2Rad;
		float e = eccentricity;
		float slope = semiMajorAxis * (1 - e * e) * e * Mathf.Sin(a) / ((1 + e * Mathf.Cos(a)) * (1 + e * Mathf.Cos(a)));
		Vector3 d = (towardsBall * Mathf.Cos(a) + across * Mathf.Sin(a)) * slope
			+ (towardsBall * -Mathf.Sin(a) + across * Mathf.Cos(a)) * Radius(angle);
		return d.normalized;
	}
}
