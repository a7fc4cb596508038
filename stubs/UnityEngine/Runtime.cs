// Stand-in for the Unity engine (not Unity itself): time, input, application, camera, physics, animation, sound, textures and logging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float time { get { return (float)Engine.clock; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Touches and keys hold for the one frame in which the host gave them.
    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; internal set; }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English, Vietnamese }

    // persistentDataPath, internetReachability and systemLanguage are set by the host.
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Any UI language other than Vietnamese gives English; Unity reads the device language and
        /// has many more values.
        /// </summary>
        public static SystemLanguage systemLanguage =
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "vi" ? SystemLanguage.Vietnamese : SystemLanguage.English;

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }

        // Nothing is drawn: there is no renderer.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        internal static int level;
        public static int vSyncCount;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    // Orthographic, one world unit to one screen unit.
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        // The ray starts in front of the board and points along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, -10), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // A zero direction gives NaN components here, while Unity normalizes a zero vector to
            // zero.
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class LayerMask
    {
        /// <summary>
        /// The layer names are a fixed table here, while Unity takes them from the project's layer
        /// settings.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Cell" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
        }
    }

    public static class Physics
    {
        static IEnumerable<BoxCollider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<BoxCollider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0);
        }

        // The nearest collider on the mask that the ray crosses within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider c in Colliders(layerMask))
            {
                // The box is axis-aligned around the transform's position, with no center offset,
                // rotation or scale, unlike Unity's BoxCollider.
                Vector3 centre = c.transform.position;
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    float lo = centre[axis] - c.size[axis] / 2, hi = centre[axis] + c.size[axis] / 2;
                    if (Math.Abs(d) < 1e-9)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A ray starting inside a box hits it at distance 0 here, while Unity does not
                // detect a collider that contains the ray's origin.
                if (near <= far && near < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }

        // Every collider on the mask within radius of the sphere swept from origin along direction.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = new Ray(origin, direction).direction;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider c in Colliders(layerMask))
            {
                Vector3 centre = c.transform.position, half = c.size * 0.5f;
                Vector3 toCentre = centre - origin;
                // Each box is tested only from the one point of the sweep nearest its centre, and
                // the distance is that point's offset along the sweep, not where the sphere first
                // touches the box as in Unity.
                float along = Math.Clamp(toCentre.x * dir.x + toCentre.y * dir.y + toCentre.z * dir.z, 0, maxDistance);
                Vector3 p = origin + dir * along;
                Vector3 nearest = new Vector3(Math.Clamp(p.x, centre.x - half.x, centre.x + half.x),
                    Math.Clamp(p.y, centre.y - half.y, centre.y + half.y), Math.Clamp(p.z, centre.z - half.z, centre.z + half.z));
                if ((p - nearest).magnitude <= radius) hits.Add(new RaycastHit { collider = c, distance = along });
            }
            return hits.ToArray();
        }
    }

    // SetTrigger(x) puts the animator in state x.
    public class Animator : Behaviour
    {
        string state = "";
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            state = name;
        }

        /// <summary>
        /// Bools are stored but never change the state, and the layer index is ignored, so IsName
        /// sees only the last trigger.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    // Playing writes one log line with the speaker's name.
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// isPlaying stays true until Stop, while Unity clears it when the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("[sound] " + gameObject.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum TextureFormat { RGBA32 }

    // Pixels run row by row from the bottom left, as in Unity.
    public class Texture2D : Object
    {
        Color32[] pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            // An array of any length is taken here, while Unity rejects one whose length is not
            // width times height.
            pixels = (Color32[])colors.Clone();
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[(height - 1 - y) * width + x];
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, y);
                }
            }
            return png.Save();
        }

        /// <summary>Replaces size and pixels with a PNG file's, as the editor's import does.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    pixels[(height - 1 - y) * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            }
            // Always true here; Unity returns false for data it cannot read and also accepts JPG.
            return true;
        }
    }
}
