// Stand-in for the Unity engine, not Unity itself: values, maths, the screen and camera, 2D
// physics, assets, sound, animation and the log. Nothing is drawn or played: there is no renderer.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        /// <summary>
        /// An exactly zero vector is left unchanged and any other vector is divided, however short.
        /// Unity instead sets a vector too short to normalize to zero.
        /// </summary>
        public void Normalize()
        {
            float m = magnitude;
            if (m > 0f)
            {
                x /= m;
                y /= m;
            }
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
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

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        }

        private static byte Byte(float f)
        {
            return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}", r, g, b, a);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Acos(float f)
        {
            return (float)Math.Acos(f);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>From min up to, but not including, max.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void Label(Rect position, string text)
        {
        }
    }

    /// <summary>A portrait phone.</summary>
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed, unlike Unity, where Screen reports the current window or display.
        /// </summary>
        public static int width => 1080;

        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main => Engine.objects.Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>The orthographic projection: orthographicSize is half the height in world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct Ray2D
    {
        public Vector2 origin { get; private set; }
        public Vector2 direction { get; private set; }

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.transform != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the active box collider under the point, if any.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored. Each active object with a box, in scene order, is tested
            // for whether the origin lies within the box's unrotated size around the object's
            // position, and the first one wins. Unity casts along the direction and reports the
            // nearest 2D collider of any shape.
            foreach (GameObject go in Engine.objects.Where(go => go.activeInHierarchy))
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                Vector3 p = go.transform.position;
                if (box != null && Math.Abs(origin.x - p.x) <= box.size.x / 2f && Math.Abs(origin.y - p.y) <= box.size.y / 2f)
                    return new RaycastHit2D { transform = go.transform };
            }
            return new RaycastHit2D();
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    /// <summary>The game's log goes to standard error, apart from what the stand-ins print.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        Korean = 23,
        Unknown = 42
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    /// <summary>A blank image: reading the screen leaves it blank.</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1f;

        public float volume
        {
            get { return _volume; }
            set { _volume = Math.Clamp(value, 0f, 1f); }
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played, for the host to show.</summary>
        public string state { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only sets the flag, and nothing resets it, whereas Unity's isPlaying turns false
        /// once the system has finished.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }
}
