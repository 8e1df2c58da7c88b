// Stands in for NGUI's TweenRotation: tweens its transform's localRotation between two sets of
// Euler angles, `from` and `to` (in degrees).
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void OnUpdate(float factor)
    {
        Vector3 angles = Vector3.Lerp(from, to, factor);
        transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
    }
}
