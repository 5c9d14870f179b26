// Stand-in for the Unity engine: only the members that the scripts call, worked out from those
// callers. No physics, rendering, input or scenes; the host makes the objects and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output; Unity sends log messages to its own console and log file
            // instead.
            Console.WriteLine(message);
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // False for null and for a destroyed object.
        public static implicit operator bool(Object o)
        {
            // Only this bool conversion treats a destroyed object as null; == and != compare
            // references here, unlike Unity, where a destroyed object also equals null.
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // Carried out at the end of the current frame.
        public static void Destroy(Object o)
        {
            Engine.destroys.Add(o);
        }

        public static void DestroyImmediate(Object o)
        {
            o.Remove();
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }

        // A copy of the object, its children and their components; references inside the copied
        // tree point at the copies.
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(null, copies);
            foreach (Object o in copies.Values)
            {
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(o) as Object;
                        if (value != null && copies.ContainsKey(value))
                        {
                            f.SetValue(o, copies[value]);
                        }
                    }
                }
            }
            Engine.Awake(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        // A prefab in Resources: not part of the scene.
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public Collider collider { get { return GetComponent<Collider>(); } }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Awake(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)c);
            }
        }

        // The object, then its active children (all with includeInactive), depth first.
        internal IEnumerable<GameObject> Tree(bool includeInactive = false)
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                if (includeInactive || child.gameObject.activeSelf)
                {
                    foreach (GameObject go in child.gameObject.Tree(includeInactive))
                    {
                        yield return go;
                    }
                }
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Receive(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Receive(Tree(), methodName, null, options);
        }

        private static void Receive(IEnumerable<GameObject> objects, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    received |= Engine.Call(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component c in components)
            {
                if (c != transform)
                {
                    Component cc = c.Clone();
                    copies[c] = cc;
                    copy.Attach(cc);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, copies);
            }
            return copy;
        }

        internal override void Remove()
        {
            if (destroyed)
            {
                return;
            }
            base.Remove();
            transform.parent = null;
            foreach (Component c in components.ToArray())
            {
                c.Remove();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            gameObject.BroadcastMessage(methodName, options);
        }

        internal Component Clone()
        {
            // MemberwiseClone copies every field, private ones included, so reference-type fields
            // are shared with the original; Unity's Instantiate copies only serialized fields.
            Component c = (Component)MemberwiseClone();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.awoken = mb.started = false;
            }
            return c;
        }

        internal override void Remove()
        {
            if (destroyed)
            {
                return;
            }
            base.Remove();
            gameObject.components.Remove(this);
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null && Engine.behaviours.Remove(mb) && mb.awoken)
            {
                Engine.Call(mb, "OnDestroy", null);
            }
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return children.Count; } }

        internal Vector3 position
        {
            // Adds up local positions and ignores the parents' scale and rotation, unlike Unity,
            // whose world position applies both.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
        }

        // Setting it moves the object under the new parent and keeps its position in the world.
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                if (mParent != null)
                {
                    mParent.children.Remove(this);
                }
                mParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                localPosition = value == null ? world : world - value.position;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(Tuple.Create(this, methodName, Engine.time + time));
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    // The engine's asset store; the host puts the prefabs in by path.
    public static class Resources
    {
        private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Put(string path, GameObject prefab)
        {
            prefab.asset = true;
            assets[path] = prefab;
        }

        public static Object Load(string path)
        {
            Object o;
            assets.TryGetValue(path, out o);
            return o;
        }
    }

    // Calls a static method of a loaded class, as Unity calls into Java on the device.
    public class AndroidJavaClass : IDisposable
    {
        private Type type;

        public AndroidJavaClass(string className)
        {
            // Looks up a .NET type of that name in the loaded assemblies instead of a Java class;
            // an unknown name throws a plain Exception here rather than Unity's
            // AndroidJavaException.
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new Exception("java class " + className + " not found");
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)type.GetMethod(methodName).Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// This method is empty here; in Unity, Dispose releases the reference to the Java class.
        /// </summary>
        public void Dispose()
        {
        }
    }

    // The engine's loop, for the host.
    public static class Engine
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroys = new List<Object>();
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();

        internal static float time, deltaTime;

        // Start before a behaviour's first frame, Update, the Invokes that fall due, then the Destroys.
        public static void RunFrame(float seconds)
        {
            time += seconds;
            deltaTime = seconds;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "Update", null);
                }
            }
            foreach (Tuple<MonoBehaviour, string, float> invoke in invokes.Where(i => i.Item3 <= time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.Item1)
                {
                    Call(invoke.Item1, invoke.Item2, null);
                }
            }
            Object[] due = destroys.ToArray();
            destroys.Clear();
            foreach (Object o in due)
            {
                o.Remove();
            }
        }

        // Awake on the behaviours of an object that is active in the scene, once.
        internal static void Awake(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            // Only Awake is sent on activation. No OnEnable or OnDisable is ever sent here, unlike
            // Unity, which sends OnEnable after Awake and OnDisable when an object is deactivated.
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null);
                }
            }
        }

        // Calls the method of that name, public or not, taking nothing or one parameter that takes
        // the value.
        internal static bool Call(Component target, string methodName, object value)
        {
            for (Type t = target.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name == methodName && (p.Length == 0 || p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))))
                    {
                        m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, p.Length == 0 ? null : new[] { value }, null);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
