// Stands in for NGUI's NGUITools: the helpers the scripts call, playing a sound through the
// scene's audio listener and activating objects.
using UnityEngine;

public static class NGUITools
{
    public static AudioSource PlaySound(AudioClip clip)
    {
        return PlaySound(clip, 1f, 1f);
    }

    // Plays the clip on an AudioSource of the object that holds the AudioListener, adding one
    // there when it has none, at the given volume and pitch. Returns that source, or null when
    // there is no clip or no listener.
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip == null)
        {
            return null;
        }
        AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
        if (listener == null)
        {
            return null;
        }
        AudioSource source = listener.gameObject.GetComponent<AudioSource>();
        if (source == null)
        {
            source = listener.gameObject.AddComponent<AudioSource>();
        }
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
    }

    // Activates or deactivates the object.
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}
