// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None, InstanceID }
    public enum FindObjectsInactive { Exclude, Include }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public partial class Object
    {
        static int lastId;
        int instanceId = ++lastId;
        internal bool isDestroyed;
        string objectName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;
        public int GetInstanceID() => instanceId;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.isDestroyed, bNull = b is null || b.isDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.isDestroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && isDestroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => FrameLoop.ScheduleDestroy(obj, 0f);
        public static void Destroy(Object obj, float t) => FrameLoop.ScheduleDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => FrameLoop.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Unlike Unity, which accepts only root objects or components on them and otherwise
            // warns and leaves the object in its scene, this stub moves the root of the whole
            // hierarchy into the persistent scene.
            go.transform.root.gameObject.MoveToScene(SceneManager.dontDestroyScene);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>(false).FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => FindAll(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type, false).ToArray();
        /// <summary>
        /// The sort mode is ignored here, so results come in the order the frame loop lists its
        /// objects. Unity sorts them by instance ID when InstanceID is asked for.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object =>
            FindObjectsOfType<T>(findObjectsInactive == FindObjectsInactive.Include);

        static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in FrameLoop.AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in FrameLoop.scriptableObjects.ToArray())
                if (!so.isDestroyed && type.IsInstanceOfType(so)) yield return so;
        }

        // Instantiation: a copy of the object (and of a GameObject's whole hierarchy) whose serialized fields
        // are copied, with references into the copied hierarchy pointed at the copies, as the engine does.
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // This stub sends no OnEnable to the copy of a ScriptableObject, unlike Unity,
                // where an instantiated ScriptableObject receives it.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) FrameLoop.scriptableObjects.Add(so);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(srcGo, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            clone.name = srcGo.name + "(Clone)";
            var t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldStays) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            if (clone.activeInHierarchy) FrameLoop.ActivateTree(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType(), true);
            map[src] = go;
            go.activeSelf = src.activeSelf; go.tag = src.tag; go.layer = src.layer;
            var st = src.transform; var dt = go.transform;
            map[st] = dt;
            CopyFields(st, dt, map);
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                if (c is Behaviour b) ((Behaviour)nc).enabledState = b.enabledState;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(dt, false);
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); type != null && type != typeof(Object) && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform) && type != typeof(ScriptableObject) && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (f.DeclaringType.Assembly == engineAssembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // Past a nesting depth of 8, the value is handed back as the same reference, so deeply
            // nested serializable objects are shared between original and clone. Unity never
            // shares a plain serializable object between the two.
            if (v == null || depth > 8) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false);
            // Delegates are shared by reference here. Unity does not serialize delegate fields, so
            // its clone keeps whatever its constructor set.
            if ((t.IsValueType && !serializable) || t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            // Serializable classes and structs are copied field by field, their references into the hierarchy remapped.
            if (serializable && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
            {
                var n = Activator.CreateInstance(t, true);
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            // A value of a type Unity does not serialize, such as a Dictionary or a class without
            // the Serializable attribute, comes back as the same reference, so the clone shares it
            // with the original. Unity instead leaves such a field as the clone's constructor set
            // it.
            return v;
        }
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal bool activeSelfState = true;
        Transform transformComponent;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform), false) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, Type transformType, bool cloning)
        {
            this.name = name;
            transformComponent = (Transform)Activator.CreateInstance(transformType, true);
            transformComponent.gameObject = this;
            components.Add(transformComponent);
            FrameLoop.Register(this);
            MoveToScene(SceneManager.activeSceneData);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any integer is kept here. Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => new Scene(sceneData);
        public bool activeSelf { get => activeSelfState; internal set => activeSelfState = value; }
        public bool activeInHierarchy => !isDestroyed && activeSelfState && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfState == value) return;
            bool was = activeInHierarchy;
            activeSelfState = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) FrameLoop.ActivateTree(this); else FrameLoop.DeactivateTree(this);
        }

        internal void MoveToScene(SceneData s)
        {
            sceneData?.roots.Remove(this);
            sceneData = s;
            if (transform.parent == null && s != null && !s.roots.Contains(this)) s.roots.Add(this);
            foreach (Transform c in transform) c.gameObject.SetSceneRecursive(s);
        }
        void SetSceneRecursive(SceneData s) { sceneData = s; foreach (Transform c in transform) c.gameObject.SetSceneRecursive(s); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transformComponent)) return transformComponent;
                var nt = (Transform)Activator.CreateInstance(type, true);
                nt.gameObject = this;
                transformComponent.MoveStateTo(nt);
                components[components.IndexOf(transformComponent)] = nt;
                transformComponent = nt;
                return nt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) FrameLoop.Activate(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (!c.isDestroyed && c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (!c.isDestroyed && type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in components) if (!c.isDestroyed && c.GetType().Name == type) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => !c.isDestroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectChildren(this, includeInactive, list);
            return list.ToArray();
        }
        // As the engine: the object called on is searched whether active or not; includeInactive is about its children.
        static void CollectChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            list.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transform) if (includeInactive || c.gameObject.activeSelf) CollectChildren(c.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            // In this stub, any name with a slash must begin at a root object. In Unity only a
            // leading slash restricts the first part to roots, and a path without one may begin at
            // any object.
            if (name.Contains('/'))
            {
                var parts = name.Trim('/');
                foreach (var go in FrameLoop.AllGameObjects())
                    if (go.transform.parent == null && go.activeInHierarchy)
                    {
                        int i = parts.IndexOf('/');
                        if (i < 0 ? go.name == parts : go.name == parts.Substring(0, i))
                        {
                            var t = i < 0 ? go.transform : go.transform.Find(parts.Substring(i + 1));
                            if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                        }
                    }
                return null;
            }
            return FrameLoop.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) => FrameLoop.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        /// <summary>
        /// The primitive here is an empty GameObject named after the type, with none of the mesh,
        /// renderer or collider components that Unity's primitives carry.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public partial class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner?.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        internal override string GetName() => owner != null ? owner.name : base.GetName();
        internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public Component GetComponent(string type) => owner.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => owner.GetComponents(results);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => owner.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
    }

    public partial class Behaviour : Component
    {
        internal bool enabledState = true;
        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                if (owner == null || !owner.activeInHierarchy || !awoken) return;
                if (value) FrameLoop.Enable(this); else FrameLoop.Send(this, "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabledState && owner != null && owner.activeInHierarchy && !isDestroyed;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => FrameLoop.StartCoroutine(this, routine);
        /// <summary>
        /// A method name that is not found gives null here with no message. Unity logs an error
        /// that the coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var m = FrameLoop.FindMethod(GetType(), methodName);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) => FrameLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => FrameLoop.StopCoroutines(this, c => c.Root == routine);
        public void StopCoroutine(string methodName) => FrameLoop.StopCoroutines(this, c => c.MethodName == methodName);
        public void StopAllCoroutines() => FrameLoop.StopCoroutines(this, c => true);
        public void Invoke(string methodName, float time) => FrameLoop.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => FrameLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => FrameLoop.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => FrameLoop.CancelInvokes(this, methodName);
        public bool IsInvoking(string methodName) => FrameLoop.IsInvoking(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public partial class ScriptableObject : Object
    {
        /// <summary>
        /// Constructing with new registers the object here silently. Unity warns that
        /// ScriptableObjects must be made with CreateInstance.
        /// </summary>
        public ScriptableObject() { FrameLoop.scriptableObjects.Add(this); }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            FrameLoop.Send(so, "Awake");
            FrameLoop.Send(so, "OnEnable");
            return so;
        }
    }
}
