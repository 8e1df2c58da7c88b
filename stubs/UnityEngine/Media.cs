// Stands in for the Unity engine (not rebuilt): audio, animation, particles, renderers, GL, Gizmos
// and Camera keep state only (what plays, at which volume, pitch, speed and time); nothing is
// heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        bool paused;

        // As in Unity, Play starts the clip over, or after Pause goes on where it was paused.
        public void Play() { if (!paused) time = 0f; paused = false; isPlaying = true; }
        /// <summary>
        /// The delay is ignored and the clip starts at once, unlike Unity, which waits that many
        /// samples before playing.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; paused = false; time = 0f; }
        public void Pause() { if (isPlaying) paused = true; isPlaying = false; }

        // A clip with a length ends after it, unless it loops.
        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            time += dt * pitch;
            if (clip != null && clip.length > 0 && time >= clip.length)
            {
                if (loop) time -= clip.length;
                else Stop();
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length = 1f;
        public bool enabled;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        public string playing { get; private set; }

        /// <summary>
        /// An unknown name creates and keeps a new state here, unlike Unity, whose indexer gives
        /// null for a name it has no clip for.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                    states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            AnimationState state = this[newName];
            state.clip = newClip;
            state.length = newClip.length;
        }

        public bool Play() { return Play(clip != null ? clip.name : playing ?? "default"); }
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            state.enabled = true;
            playing = animation;
            isPlaying = true;
            // Returns true for any name, even one with no clip, whereas Unity returns false when
            // the animation cannot be played.
            return true;
        }
        /// <summary>
        /// Only clears isPlaying: the states stay enabled and keep their time, unlike Unity, whose
        /// Stop also rewinds them.
        /// </summary>
        public void Stop() { isPlaying = false; }
    }

    // Alive for startLifetime after it stops, or after duration when it does not loop.
    public class ParticleSystem : Component
    {
        float playedAt = float.NegativeInfinity, stoppedAt = float.NegativeInfinity;
        public float emissionRate = 10f;
        public float startSpeed = 5f;
        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop;
        public bool isPlaying { get { return playedAt > stoppedAt && (loop || Time.time < playedAt + duration); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { playedAt = Time.time; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { if (isPlaying) stoppedAt = Time.time; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            if (isPlaying) return true;
            float ended = playedAt > stoppedAt ? playedAt + duration : stoppedAt;
            return Time.time < ended + startLifetime;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        Material instance;
        public bool enabled = true;
        public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
    }

    public class LineRenderer : Renderer
    {
        public readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public float startWidth, endWidth;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void End() { }
    }

    // Icons drawn by OnDrawGizmos, kept so the editor's part can be read back.
    public static class Gizmos
    {
        public static readonly List<KeyValuePair<Vector3, string>> icons = new List<KeyValuePair<Vector3, string>>();
        public static void DrawIcon(Vector3 center, string name) { DrawIcon(center, name, true); }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
            icons.Add(new KeyValuePair<Vector3, string>(center, name));
        }
    }

    // Maps screen pixels onto the plane the camera looks at: orthographicSize world units from the
    // centre to the top edge, turned with the camera's rotation.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.SceneObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }
    }
}
