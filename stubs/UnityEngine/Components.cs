// Stand-in for the Unity engine's built-in components: physics bodies and sphere colliders, the
// animator, lights, audio (printed as a speaker would be heard), renderers and textures.
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>
        /// These only store values: Host's physics step never integrates velocity and applies no
        /// gravity, unlike Unity's non-kinematic bodies.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        internal Vector3? moveTo;
        public void AddTorque(Vector3 torque) => angularVelocity += torque;
        // Applied at the frame's physics step.
        public void MovePosition(Vector3 position) => moveTo = position;
    }

    // A sphere of radius around its transform.
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string n, bool value) => parameters[n] = value;
        /// <summary>
        /// A trigger stays set until SetBool clears it; Unity resets a trigger once a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = true;
        public bool GetBool(string n) => parameters.TryGetValue(n, out bool v) && v;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// isPlaying stays true until Stop; Unity clears it when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log($"[{gameObject.name}] plays {clip.name}"); }
        public void Stop() { if (isPlaying) Debug.Log($"[{gameObject.name}] stops {clip.name}"); isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volume) => Debug.Log($"[{gameObject.name}] plays {c.name} at volume {volume:0.##}");
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] p) => positions = (Vector3[])p.Clone();
        public Vector3 GetPosition(int i) => positions[i];
    }

    public enum TextureFormat { RGBA32 }

    public class Texture2D : Object
    {
        readonly int width, height;
        byte[] pixels;
        public TextureFormat format => TextureFormat.RGBA32;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }
        // There is no renderer, so the screen read is blank.
        public void ReadPixels(Rect source, int x, int y) => pixels = new byte[width * height * 4];
        public void Apply() { }
        public byte[] EncodeToPNG() { var s = new MemoryStream(); new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, s); return s.ToArray(); }
        public byte[] EncodeToJPG() { var s = new MemoryStream(); new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlueAlpha, s, 75); return s.ToArray(); }
    }
}
