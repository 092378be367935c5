// Stand-in for the Unity engine (UnityEngine): objects, components and the transform hierarchy
// that the scripts use. Callbacks and timing are EngineHost's (UnityEngine.Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns the bare name; Unity's Object.ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;
        internal Object CloneRaw() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => EngineHost.Instantiate(original, position, rotation);
        public static void Destroy(Object obj) => EngineHost.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => EngineHost.Keep(target);
        public static T FindObjectOfType<T>() where T : Object => EngineHost.FindAll<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindAll<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, isAsset, kept;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        public bool active { get => activeSelf; set => SetActive(value); }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.Register(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public void SetActive(bool value) => EngineHost.SetActive(this, value);

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => transform.Subtree().Where(t => t.gameObject == this || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public void SendMessage(string methodName) => EngineHost.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => EngineHost.SendMessage(this, methodName, null, options);
        public void SendMessage(string methodName, object value) => EngineHost.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => EngineHost.SendMessage(this, methodName, value, options);

        /// <summary>
        /// Only a whole-name match; Unity also reads a name containing '/' as a path through the
        /// hierarchy, which this stub does not.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled { get => enabledField; set => EngineHost.SetEnabled(this, value); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = EngineHost.FindMethod(GetType(), methodName);
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            return EngineHost.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName) => EngineHost.coroutines.RemoveAll(c => c.owner == (object)this && c.name == methodName);
        public void StopAllCoroutines() => EngineHost.coroutines.RemoveAll(c => c.owner == (object)this);
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localScale, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPos);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        /// <summary>Keeps the world position and rotation.</summary>
        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Searches direct children by exact name only; Unity's Transform.Find also treats '/' in
        /// the name as a path to deeper children.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.SelectMany(c => c.Subtree()));

        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);
    }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Flare : Object
    {
        public Flare(string name) { this.name = name; }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour { }
    public class Camera : Behaviour { }
    public class FlareLayer : Behaviour { }

    public class Light : Behaviour
    {
        public Flare flare;
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Renderer : Component { public Material material; }
    public class MeshRenderer : Renderer { }

    public static class DynamicGI
    {
        /// <summary>
        /// Does nothing in this stub; in Unity it changes the renderer's emissive color for
        /// realtime global illumination.
        /// </summary>
        public static void SetEmissive(Renderer renderer, Color color) { }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, freezeRotation;
        public Vector3 velocity, angularVelocity;

        /// <summary>The force is in the body's own axes; mass is 1.</summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes at once here; Unity stores the force and applies it during the next
            // physics step.
            Vector3 change = transform.rotation * force;
            velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? change : change * 0.02f;
        }
    }

    public class Collider : Behaviour { public bool isTrigger; }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }
}
