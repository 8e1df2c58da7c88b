// Stands in for NGUI's UITweener: the base of the tweens. While enabled it waits `delay`
// seconds, then moves a value from its start to its end over `duration` seconds (the
// subclasses say what the value is and where it goes), and when done disables itself and sends
// `callWhenFinished` to `eventReceiver` (its own object when none).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    // Seconds the tween takes from start to end.
    public float duration = 1f;

    // Seconds to wait, once started, before the value starts to move.
    public float delay = 0f;

    // The object that gets the finish message; this tween's own object when null.
    public GameObject eventReceiver;

    // The name of the message sent when the tween finishes; nothing is sent when empty.
    public string callWhenFinished;

    // Whether the tween has had its first update since it was made or reset.
    private bool begun;

    // Seconds run since the first update, the delay included.
    private float elapsed;

    // Starts the tween over: the next update puts the value back at the start (once any delay
    // has passed again).
    public void Reset()
    {
        begun = false;
        elapsed = 0f;
    }

    // Runs each frame while enabled. The first update counts as time 0, so without a delay the
    // value is put at its start on that frame.
    private void Update()
    {
        if (!begun)
        {
            begun = true;
            elapsed = 0f;
        }
        else
        {
            elapsed += Time.deltaTime;
        }

        if (elapsed < delay)
        {
            return;
        }

        float factor = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
        OnUpdate(factor);

        if (factor >= 1f)
        {
            enabled = false;
            if (!string.IsNullOrEmpty(callWhenFinished))
            {
                GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
                receiver.SendMessage(callWhenFinished, this);
            }
        }
    }

    // Puts the value at the given point between start (0) and end (1).
    protected abstract void OnUpdate(float factor);
}
