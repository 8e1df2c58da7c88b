// Stands in for NGUI's TweenAlpha: tweens an alpha from `from` to `to`. Nothing is drawn, so
// the alpha is kept as state.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    // The alpha the tween last set.
    public float alpha = 1f;

    protected override void OnUpdate(float factor)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }
}
