// Stand-in for the Unity engine's services: time, logging, the application, saved prefs, audio,
// downloads (WWW, images decoded by StbImageSharp), JsonUtility, textures and sprites, and physics
// ray casts against box colliders (scale is taken as 1). What a person would see or hear prints one
// line. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed value here; Unity reads it from the player settings.
        /// </summary>
        public static string identifier { get; } = "com.example.game";
        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            // Unlike Unity, which closes the player, this only sets the flag that stops Host's
            // read loop.
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Saved ints, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, int> Ints = new SortedDictionary<string, int>();

        public static IReadOnlyDictionary<string, int> All
        {
            get { return Ints; }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static void DeleteAll()
        {
            Ints.Clear();
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine("[audio] " + (clip == null ? "(no clip)" : clip.name));
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>
    /// Downloads an http or file URL in full when made; a failed download leaves text empty.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly byte[] data = new byte[0];

        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                // Unity's WWW downloads in the background and is yielded on; this blocks until the
                // file is read or the 10 s timeout passes.
                data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : Http.GetByteArrayAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                Console.WriteLine("[download failed] " + url + ": " + e.Message);
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        /// <summary>
        /// Decodes PNG or JPEG data; the texture takes the image's size.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            // Only the size is taken; the pixels are not kept in the texture, as Unity would do.
            texture.width = image.Width;
            texture.height = image.Height;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            // Only public fields and properties are filled, and bad text throws JsonException;
            // Unity's JsonUtility also fills private [SerializeField] fields and throws
            // ArgumentException.
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored; the sprite keeps only the texture.
            return new Sprite { texture = texture };
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The distance along a unit ray to the box's surface, or null when it misses or starts inside.
        /// </summary>
        internal float? Intersect(Vector3 origin, Vector3 direction)
        {
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 o = inverse * (origin - transform.position) - center;
            Vector3 d = inverse * direction;
            float[] start = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2f, size.y / 2f, size.z / 2f };
            if (Enumerable.Range(0, 3).All(i => Math.Abs(start[i]) <= half[i]))
            {
                return null;
            }
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (Math.Abs(start[i]) > half[i])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (-half[i] - start[i]) / dir[i], t2 = (half[i] - start[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>
        /// A name not seen before takes the next free user layer, 8 and up.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!Layers.TryGetValue(layerName, out layer))
            {
                // Unity gives -1 for a name that is not defined; this stub defines it instead.
                layer = Math.Max(8, Layers.Values.Max() + 1);
                Layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        /// <summary>
        /// The nearest box collider of an active object on the mask's layers within maxDistance.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 unit = direction.normalized;
            foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
            {
                // Only box colliders are ever hit here, unlike Unity.
                foreach (BoxCollider box in o.components.OfType<BoxCollider>())
                {
                    float? distance = box.Intersect(origin, unit);
                    if (distance <= maxDistance && distance < hitInfo.distance)
                    {
                        hitInfo = new RaycastHit { distance = distance.Value, point = origin + unit * distance.Value, collider = box };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }
}
