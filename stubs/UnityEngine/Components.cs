// Stand-in for the Unity components the scripts use: 2D physics bodies and colliders (no gravity and no
// contact detection: the host delivers contacts with SendMessage), camera, sprites, animator, audio, debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>
        /// Force mode adds force times deltaTime without regard to mass, unlike Unity, which
        /// divides by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>A contact; its gameObject is that of the body the collider belongs to, if any.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject { get; }
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
            Transform t = collider.transform;
            while (t.parent != null && t.GetComponent<Rigidbody2D>() == null) t = t.parent;
            gameObject = t.GetComponent<Rigidbody2D>() != null ? t.gameObject : collider.gameObject;
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignored.Contains((a, b));
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9f;
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, p.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
        public Vector3 size = new Vector3(1, 1, 0);
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.localScale));
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        string state;
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The layer index is ignored. Play here switches the state at once, whereas Unity reports
        /// the new state only after the animator's next update.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>Every clip this source was asked to play, in order (a stand-in's record, for the host).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>No video device here: it returns at once.</summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true is returned, unlike Unity, which returns false for a
        /// parameter the mixer doesn't expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>The snapshot most recently transitioned to (a stand-in's record, for the host).</summary>
        public static AudioMixerSnapshot current;
        public AudioMixerSnapshot(string name) { this.name = name; }
        /// <summary>
        /// The switch is immediate and timeToReach is ignored, unlike Unity, which blends over that
        /// time.
        /// </summary>
        public void TransitionTo(float timeToReach) => current = this;
    }
}
