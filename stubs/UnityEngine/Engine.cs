// Stand-in for the Unity engine: the live objects, their components, the frame and the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    // What the host calls: the live objects, and one frame of the player loop.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static void Start() => Start(Behaviours());

        static void Start(List<MonoBehaviour> behaviours)
        {
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
        }

        // Scripts made during this frame start in the next one, before their first Update.
        public static void Frame()
        {
            var behaviours = Behaviours();
            Start(behaviours);
            foreach (var b in behaviours) b.Call("Update");
            foreach (var rb in objects.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                // Movement in this stub is plain Euler steps with gravity and no collisions, once
                // per frame; Unity's physics engine resolves collisions on its own fixed step.
                rb.transform.position += rb.velocity * Time.deltaTime;
                if (rb.useGravity) rb.velocity.y -= 9.81f * Time.deltaTime;
            }
            foreach (var b in behaviours) b.Call("LateUpdate");
            Input.keys.Clear();
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.started = false;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// This stub removes the object at once; Unity destroys it at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        /// <summary>
        /// This stub finds inactive objects too, unlike Unity, whose Find returns only active ones.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public void SetActive(bool value) => activeSelf = value;

        // Calls the method on each of this object's scripts that has it, as the engine delivers its messages.
        public void SendMessage(string method, object arg = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // The coroutines here wait only on WWW, which has its answer when it is made.
        public void StartCoroutine(IEnumerator routine)
        {
            // This stub runs the whole routine at once; Unity resumes a coroutine frame by frame
            // at each yield.
            while (routine.MoveNext()) { }
        }

        internal void Call(string method, object arg = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void Rotate(float x, float y, float z) =>
            rotation = rotation * Quaternion.AngleAxis(y, Vector3.up)
                * Quaternion.AngleAxis(x, new Vector3(1f, 0f, 0f)) * Quaternion.AngleAxis(z, new Vector3(0f, 0f, 1f));

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Component { public Vector2 sizeDelta; }

    public class SpriteRenderer : Component { public Sprite sprite; }

    public class Sprite : Object { }

    public static class Resources
    {
        // The project's Resources folder, which the build copies beside the program.
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName(path) } : null;
    }

    public class Animator : Component
    {
        public HashSet<string> triggers = new HashSet<string>();
        /// <summary>
        /// Triggers stay set in this stub; Unity's Animator resets a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezeRotationX = 16, FreezeRotationY = 32 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;

        // One fixed step of 0.02 s on a mass of 1.
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
    }

    public class PhysicMaterial
    {
        public float bounciness;
        public float dynamicFriction = 0.6f;
    }

    public class Collider : Component { public PhysicMaterial material = new PhysicMaterial(); }

    public class Collision { public GameObject gameObject; }

    // Orthographic, 100 pixels to a unit, looking along the transform's rotation.
    public class Camera : Component
    {
        /// <summary>
        /// This stub takes the first object with a Camera; Unity's Camera.main is the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(v.x * 100f, v.y * 100f, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3(p.x / 100f, p.y / 100f, p.z);
    }

    public static class Input
    {
        public static HashSet<string> keys = new HashSet<string>();
        // Keys held down since an earlier frame, until they are let go.
        public static HashSet<string> held = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(string name) => keys.Contains(name);
        public static bool GetKey(string name) => keys.Contains(name) || held.Contains(name);
    }

    public static class Time { public static float deltaTime = 1f / 60f; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug { public static void Log(object message) => Console.Error.WriteLine(message); }

    public class HideInInspector : Attribute { }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        public string text;
        public string error;

        public WWW(string url)
        {
            try { text = client.GetStringAsync(url).Result; }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene the host loads after this frame.
        public static string requested;
        public static void LoadScene(string name) => requested = name;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }

    public class RawImage : Component { public Color color; }
}

namespace UnityEngine.U2D
{
    class SpriteAtlas { }
}
