// Stand-in for the Unity engine, which can't be had here and is not rebuilt: only the members that
// the scripts in src/ and the example's host part call, doing the work the scripts observe.
// Engine (at the end) is the frame loop; the host builds each scene and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null check, unlike Unity, whose bool operator also treats a destroyed object as
        /// false.
        /// </summary>
        public static implicit operator bool(Object o) => (object)o != null;

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        // Components of active objects only, as in Unity.
        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Starts as null, unlike Unity, which tags a new GameObject "Untagged".
        /// </summary>
        public string tag;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // A UI graphic lives on a RectTransform, as in Unity.
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) && !(transform is RectTransform))
                components[0] = new RectTransform { gameObject = this, parent = transform.parent };
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        public void BroadcastMessage(string methodName)
        {
            foreach (var behaviour in Engine.objects.Where(o => o.transform.IsChildOf(transform))
                         .SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        /// <summary>
        /// A plain field that does not follow the parent, unlike Unity's world position, which
        /// moves with the parent transform.
        /// </summary>
        public Vector3 position;
        Quaternion localRotation = Quaternion.identity;

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles => localRotation.eulerAngles;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public bool IsChildOf(Transform ancestor)
        {
            for (var t = this; t != null; t = t.parent)
                if (t == ancestor)
                    return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, unlike Unity, which returns a Coroutine. Only WaitForSeconds sets a
        /// delay here; any other yielded value resumes in the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

        public static void print(object message) => Debug.Log(message);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity's order: around z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        static Quaternion Turn(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, MathF.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for the process only, unlike Unity, which stores them on the device.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var value) && value is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        // The host fills these for one frame; the frame loop clears them after it.
        public static readonly List<KeyCode> keysDown = new List<KeyCode>(), keysUp = new List<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public enum ScreenOrientation { LandscapeRight }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        // A landscape phone.
        public static int width => 1920;
        /// <summary>
        /// Width and height are fixed, where Unity reports the real screen. Orientation and
        /// sleepTimeout are plain fields that change nothing.
        /// </summary>
        public static int height => 1080;
        public static ScreenOrientation orientation;
        public static int sleepTimeout;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Against the sphere colliders of active objects, nearest first; direction is a unit vector.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var sphere in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<SphereCollider>())
            {
                var toCenter = sphere.transform.position - origin;
                float along = Vector3.Dot(toCenter, direction), off = Vector3.Dot(toCenter, toCenter) - along * along;
                if (along <= 0 || off > sphere.radius * sphere.radius)
                    continue;
                float distance = along - MathF.Sqrt(sphere.radius * sphere.radius - off);
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Handheld
    {
        public static int vibrations;

        /// <summary>
        /// Only counts calls, unlike Unity, which vibrates the device.
        /// </summary>
        public static void Vibrate() => vibrations++;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, unlike Unity, which writes to its own log and console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>The frame loop, as Unity runs it. The host sets buildScene and runs the frames.</summary>
    public static class Engine
    {
        public static Action<string> buildScene;
        public static string scene { get; private set; }
        public static int frameCount { get; private set; }
        public static int loadedAtFrame { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, float resumeAt, int frame)> routines = new List<(IEnumerator, float, int)>();

        /// <summary>Drops the old scene's objects and has the host build the new one.</summary>
        public static void Load(string sceneName)
        {
            objects.Clear();
            routines.Clear();
            SceneManager.requested = null;
            scene = sceneName;
            loadedAtFrame = frameCount;
            buildScene(sceneName);
        }

        public static void Frame(float step)
        {
            Time.time += step;
            frameCount++;
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.started && Live(b)))
                Call(behaviour, "Update");
            foreach (var r in routines.ToList().Where(r => r.frame < frameCount && Time.time >= r.resumeAt))
            {
                routines.Remove(r);
                Resume(r.routine);
            }
            Input.keysDown.Clear();
            Input.keysUp.Clear();
            Input.touches.Clear();
            if (SceneManager.requested != null)
                Load(SceneManager.requested);
        }

        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0, frameCount));
        }

        // By name, public or private, as Unity calls its messages; an exception is logged and the frame goes on.
        internal static void Call(MonoBehaviour behaviour, string method)
        {
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Recorded here; the frame loop loads it at the end of the frame.
        internal static string requested;

        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }

    public class RawImage : Graphic { }

    public class Image : Graphic
    {
        /// <summary>
        /// A plain field, unlike Unity's Image, which clamps fillAmount to 0..1.
        /// </summary>
        public float fillAmount;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field with no range and no change event, unlike Unity's Slider, which clamps
        /// value between minValue and maxValue.
        /// </summary>
        public float value;
    }

    /// <summary>
    /// Has no onClick, unlike Unity's Button; the host calls the clicked method itself.
    /// </summary>
    public class Button : MonoBehaviour { }
}
