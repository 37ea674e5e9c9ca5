// Stand-in for the Unity engine's services (UnityEngine): logging, application, input, camera,
// resources, sound, animation, sprites, 2D physics settings. Nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Log drops the message here, where Unity writes it to the console.
        /// </summary>
        public static void Log(object message) { }
        public static void LogError(object message)
        {
            Host.Errors.Add(message == null ? "null" : message.ToString());
            Console.Error.WriteLine(message);
        }
    }

    public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the running platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return System.IO.Path.GetFullPath("./SaveData"); } }
        // The scene the game asked for, for the host to read; -1 when none.
        public static int nLoadedLevel = -1;
        /// <summary>
        /// Only records the index, where Unity would load that scene.
        /// </summary>
        public static void LoadLevel(int n) { nLoadedLevel = n; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseButtonUp;
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// The button argument is ignored, unlike Unity, which checks the button asked for.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return mouseButtonUp; }
        internal static void EndFrame() { keysDown.Clear(); mouseButtonUp = false; }
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public static Camera main
        {
            get
            {
                // Makes a camera when none exists, where Unity returns null if no camera is tagged
                // MainCamera.
                if (mainCamera == null) mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
                return mainCamera;
            }
        }
        // Screen and world are one here: the point comes back as it is.
        public Vector3 ScreenToWorldPoint(Vector3 v) { return v; }
    }

    // Missing art is a blank placeholder, named by the last part of its path.
    public class Sprite : Object
    {
        public Rect rect = new Rect(0f, 0f, 100f, 100f);
    }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        static string Last(string path) { return path.Substring(path.LastIndexOf('/') + 1); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            // Any path gives a new object here, where Unity returns null for a missing asset.
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = Last(path);
            return o;
        }
        // Untyped loads give the type the caller casts to: sounds live under 0_sound/.
        public static Object Load(string path)
        {
            return Load(path, path.StartsWith("0_sound/") ? typeof(AudioClip) : typeof(Sprite));
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // Records the state asked for; no frames run.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string strState;
        public void Play(string state) { strState = state; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public Vector3[] positions = new Vector3[0];
        public Color startColor, endColor;
        public void SetPositions(Vector3[] v) { positions = (Vector3[])v.Clone(); }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    // 2D physics: colliders and bodies hold their settings; nothing is simulated.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public float edgeRadius;
    }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
        FreezePosition = 3, FreezeAll = 7, FreezeTranslation = 3
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1f;
        public float angularDrag;
    }
}
