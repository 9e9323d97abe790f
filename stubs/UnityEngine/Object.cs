// Stand-in for the Unity engine's object model (UnityEngine: Object, GameObject, Component,
// Transform, RectTransform, Behaviour, MonoBehaviour): the scene tree, components, the messages
// that the engine sends (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines,
// Instantiate as a deep copy and deferred Destroy. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model on top of Engine, which holds the scene state. Each GameObject
    /// registers with Engine when it is built, and every find walks Engine.GameObjects. Destroy,
    /// SetActive, enabled and component additions are handed to Engine, as are coroutines, Invoke
    /// and SendMessage. Instantiate goes through Cloner, which copies the tree and then its fields
    /// between Engine.BeginBuild and Engine.EndBuild. A destroyed object tests equal to null and
    /// false.
    /// </summary>
    public class Object
    {
        static int lastId;

        readonly int id = ++lastId;

        string objectName = string.Empty;

        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        /// <summary>Destroys at the end of the frame, or after the delay.</summary>
        public static void Destroy(Object obj, float delay)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj, Time.time + delay);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go)
            {
                // For a child object this marks its root, so the whole tree survives. Unity
                // instead accepts only root objects and warns for any other.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.GameObjects)
            {
                if (!go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c) return c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.GameObjects)
            {
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal bool keepOnLoad;

        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject { get { return this; } }

        public string tag = "Untagged";

        public int layer;

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (ReferenceEquals(transform.parentTransform, null) || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Collider collider { get { return GetComponent<Collider>(); } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components that [RequireComponent] names first. Awake (and OnEnable) run at once
        /// on an active object, unless the start is building a scene: then they run when it is built.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null) AddComponent(req.type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform)
            {
                Transform old = transform;
                components.Insert(0, c);
                transform = (Transform)c;
                if (!ReferenceEquals(old, null))
                {
                    transform.CopyFrom(old);
                    components.Remove(old);
                }
            }
            else
            {
                components.Add(c);
            }
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, c => list.Add((T)(object)c));
            return list.ToArray();
        }

        internal void CollectInChildren(Type type, bool includeInactive, Action<Component> add)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in GetComponents(type)) add(c);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.CollectInChildren(type, includeInactive, add);
            }
        }

        /// <summary>
        /// Activating runs Awake on the components that have not had it and OnEnable; deactivating runs
        /// OnDisable and stops the coroutines of the scripts below.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.ActivationChanged(this);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                received |= Engine.Call(mb, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.GameObjects)
            {
                if (go.activeInHierarchy && (go.name == name || go.transform.Path == name || go.transform.Path.EndsWith("/" + name))) return go;
            }
            return null;
        }

        public bool CompareTag(string tag)
        {
            // An undefined tag simply gives false in this stub. Unity logs an error for a tag that
            // is not in its tag list.
            return this.tag == tag;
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

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Collider collider { get { return GetComponent<Collider>(); } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;

        internal readonly List<Transform> children = new List<Transform>();

        Vector3 position0 = Vector3.zero;

        Quaternion rotation0 = Quaternion.identity;

        Vector3 scale0 = Vector3.one;

        protected internal Transform()
        {
        }

        internal void CopyFrom(Transform other)
        {
            position0 = other.position0;
            rotation0 = other.rotation0;
            scale0 = other.scale0;
            parentTransform = other.parentTransform;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (Transform child in children) child.parentTransform = this;
        }

        public Vector3 localPosition
        {
            get { return position0; }
            set { position0 = value; }
        }

        public Quaternion localRotation
        {
            get { return rotation0; }
            set { rotation0 = value; }
        }

        public Vector3 localScale
        {
            get { return scale0; }
            set { scale0 = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return rotation0.eulerAngles; }
            set { rotation0 = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return ReferenceEquals(parentTransform, null) ? this : parentTransform.root; }
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal string Path
        {
            get { return ReferenceEquals(parentTransform, null) ? name : parentTransform.Path + "/" + name; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? position0 : parentTransform.TransformPoint(position0); }
            set { position0 = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTransform, null) ? rotation0 : parentTransform.rotation * rotation0; }
            set { rotation0 = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(parentTransform, null) ? scale0 : Vector3.Scale(parentTransform.lossyScale, scale0); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = position0 + rotation0 * Vector3.Scale(scale0, point);
            return ReferenceEquals(parentTransform, null) ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(parentTransform, null) ? point : parentTransform.InverseTransformPoint(point);
            p = Quaternion.Inverse(rotation0) * (p - position0);
            return new Vector3(Divide(p.x, scale0.x), Divide(p.y, scale0.y), Divide(p.z, scale0.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>With worldPositionStays the object keeps its place, rotation and size on screen.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
            parentTransform = Object.IsNull(newParent) ? null : newParent;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 p = ReferenceEquals(parentTransform, null) ? Vector3.one : parentTransform.lossyScale;
                scale0 = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation0 = rotation0 * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (ReferenceEquals(current, null)) return null;
            }
            return current;
        }

    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect
        {
            // Always centred on the object and sized by sizeDelta alone. For example, sizeDelta
            // (100, 40) gives x -50, y -20, width 100 and height 40. Unity works the rect out from
            // the anchors and the pivot as well, so it differs from this stub whenever the anchors
            // are apart or the pivot is off centre.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;

        internal bool started;

        internal bool onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Runs the method of that name (with its one argument) as a coroutine.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)method.Invoke(this, value == null ? new object[0] : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        /// <summary>Calls the method of that name after the delay, on the game clock.</summary>
        public void Invoke(string methodName, float time)
        {
            // This stub runs Invoke as a coroutine, so StopAllCoroutines and deactivating the
            // object also cancel it. In Unity, invokes are separate from coroutines and only
            // CancelInvoke stops them.
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Instantiate: a deep copy of an object's tree, its components and their serialized fields.</summary>
    static class Cloner
    {
        public static Object Instantiate(Object original)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!(original is GameObject) && !(original is Component))
            {
                // Any other object, such as a sprite, texture or clip, comes back as the same
                // instance. Unity would return a new copy of it.
                return original;
            }
            GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.BeginBuild();
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
                copy.name = source.name + "(Clone)";
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            finally
            {
                Engine.EndBuild();
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf) copy.SetActive(false);
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform) ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = copy.GetComponent(c.GetType()) is Component existing && !map.ContainsValue(existing) ? existing : copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public fields and [SerializeField] ones of the project's
        /// scripts, and every field of the engine's own components. References into the copied tree
        /// point into the copy.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || Attribute.IsDefined(f, typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
                    if (engineType && (f.Name == "awoken" || f.Name == "started" || f.Name == "onEnableCalled")) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Events.UnityEvent)
            {
                return ((Events.UnityEvent)value).Copy(map);
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (value.GetType().IsValueType && value.GetType().Assembly == typeof(Object).Assembly)
            {
                return value;
            }
            if (Attribute.IsDefined(value.GetType(), typeof(SerializableAttribute)) || value.GetType().IsValueType)
            {
                object copy = value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            // An object of a class without [Serializable] is kept as the same reference, so the
            // copy shares it with the original. Unity does not serialize such a field, so its copy
            // keeps the field's default value instead.
            return value;
        }
    }
}
