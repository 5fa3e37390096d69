// a plain stand-in for the Unity engine API that the scripts call: not the engine
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // a destroyed object equals null, as in unity
        private static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject copy = original.Copy(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unlike Unity, which gives a clone the original's active state, this always activates
            // the copy, so an inactive template yields an active object.
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Destruction takes effect at once here; Unity delays it until after the current update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj) => obj.Kill();

        internal virtual void Kill() => destroyed = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.scene.Where(g => g.Active).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool Active => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.Active);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (Active)
            {
                Wake();
            }
        }

        // sends awake to the components of an active object that are not yet awake
        private void Wake()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Engine.Send(behaviour, "Awake", null);
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Wake();
                }
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour && Active)
            {
                Wake();
            }
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.Active && g.CompareTag(tag));

        /// <summary>
        /// A message with no receiver is dropped silently here, where Unity's default logs an
        /// error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        // copies this object, its components (memberwise) and its children, inactive until instantiated
        internal GameObject Copy(Transform parent)
        {
            // The copy keeps the original's name, where Unity appends (Clone).
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = false };
            copy.transform.SetParent(parent);
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => c != transform))
            {
                copy.components.Add(component.Clone(copy));
            }
            foreach (Transform child in transform)
            {
                GameObject childCopy = child.gameObject.Copy(copy.transform);
                childCopy.transform.position = child.position;
                childCopy.transform.rotation = child.rotation;
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        internal override void Kill()
        {
            base.Kill();
            components.ForEach(c => c.Kill());
            foreach (Transform child in transform)
            {
                child.gameObject.Kill();
            }
            transform.SetParent(null);
            Engine.scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            if (clone is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
            }
            return clone;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // world positions only: a child does not move with its parent
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        private List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public List<Transform>.Enumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude == 0 ? zero : this / magnitude;
        internal N.Vector3 Numerics => new N.Vector3(x, y, z);

        public void Set(float newX, float newY, float newZ)
        {
            x = newX;
            y = newY;
            z = newZ;
        }

        public static Vector3 ClampMagnitude(Vector3 v, float maxLength) => v.magnitude > maxLength ? v.normalized * maxLength : v;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator /(Vector3 v, float f) => v * (1 / f);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public record struct Quaternion(N.Quaternion value)
    {
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Numerics), angle / Mathf.Rad2Deg));
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            N.Vector3 turned = N.Vector3.Transform(point.Numerics, rotation.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
    }

    public record struct Color(float r, float g, float b, float a = 1);

    public record struct GradientColorKey(Color color, float time);

    public class Gradient
    {
        public GradientColorKey[] colorKeys;

        // blends the two keys around time; before the first or after the last key, that key's colour
        public Color Evaluate(float time)
        {
            GradientColorKey from = colorKeys[0];
            foreach (GradientColorKey to in colorKeys)
            {
                if (to.time >= time)
                {
                    float t = to.time > from.time ? (time - from.time) / (to.time - from.time) : 0;
                    Color a = from.color, b = to.color;
                    return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
                }
                from = to;
            }
            return from.color;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // orthographic: the screen's height spans twice orthographicSize, centred on the camera
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            // The camera's rotation is ignored here, unlike Unity, which applies it.
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((point.x - Screen.width / 2f) * unit, (point.y - Screen.height / 2f) * unit, 0);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable sizes here; in Unity these are read-only and come from the display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Physics2D
    {
        // only the zero-direction cast is called: the first active box that holds the point
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (GameObject g in Engine.scene.Where(g => g.Active))
            {
                BoxCollider2D box = g.GetComponent<BoxCollider2D>();
                Vector3 centre = g.transform.position;
                // The box ignores the transform's scale and the collider offset, which Unity
                // applies to the collider's bounds.
                if (box != null && Mathf.Abs(origin.x - centre.x) <= box.size.x / 2 && Mathf.Abs(origin.y - centre.y) <= box.size.y / 2)
                {
                    return new RaycastHit2D { collider = box };
                }
            }
            return default;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    // no simulation: velocity and gravity are only kept
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color;
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
        /// <summary>
        /// A trigger is kept as a bool that stays true until set again; Unity resets it when a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Playing only raises a flag that never falls; Unity's isPlaying turns false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Integers only, held in memory for the run; Unity saves PlayerPrefs to storage between
        /// runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => ints.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    // the host sets mousePosition and mouseHeld before a frame
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool wasHeld;

        /// <summary>
        /// The button number is ignored, so every button shares one state, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
    }

    public class SerializeField : Attribute
    {
    }
}
