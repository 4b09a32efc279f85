// Stand-in for Unity's value types, components and assets (UnityEngine): they hold their state and
// do no rendering, physics or sound.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Collider2D : Component
    {
    }

    public class Animation : Component
    {
        internal string playing;

        public void Play(string animation)
        {
            playing = animation;
        }

        public void Stop()
        {
            playing = null;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Texture2D : Object
    {
    }

    public class Material
    {
        public Texture2D mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material[] materials;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never turns false again here; in Unity it goes false when a non-looping clip
        /// finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
