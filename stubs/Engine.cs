// Stand-in for the Unity engine's core: objects, components, transforms, message methods,
// coroutines, the frame loop, scenes and Instantiate. No renderer. The host program (example/)
// drives it through Runner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.objectName : objectName; }
            set { if (this is Component) ((Component)this).gameObject.objectName = value; else objectName = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            // Only == and != treat a destroyed object as gone: its members still work here, where
            // Unity throws MissingReferenceException.
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // No root check here: Unity warns and ignores a non-root object, while this moves the
            // object and its whole subtree into the kept scene.
            foreach (GameObject g in go.Tree()) g.scene = Engine.KeptScene;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal int scene;
        Transform t;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            t = new Transform();
            t.gameObject = this;
            components.Add(t);
            scene = Engine.sceneHandle;
            Engine.objects.Add(this);
        }

        public Transform transform { get { return t; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && scene != Engine.PrefabScene && active && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value)
            {
                List<GameObject> live = Tree().Where(g => g.activeInHierarchy).ToList();
                active = false;
                Engine.Deactivated(live);
            }
            else
            {
                active = true;
                if (activeInHierarchy) Engine.Activate(this);
            }
        }

        /// <summary>
        /// Any string is compared here; Unity reports an error for a tag that is not defined in the
        /// project.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in Tree())
            {
                if (!g.activeInHierarchy) continue;
                T c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Used by the host to build scenes and prefabs.
        public T AddComponent<T>() where T : Component, new()
        {
            // [RequireComponent] is not read here, whereas Unity's AddComponent also adds each
            // component the script requires.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)(object)c);
            if (activeInHierarchy) Engine.Activate(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches here; Unity also accepts a path, such as a parent and
            // child name joined by '/'.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // This object and every descendant, parents first.
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform c in t.children.ToList())
                foreach (GameObject g in c.gameObject.Tree()) yield return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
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
                if (this is MonoBehaviour && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Activate(gameObject);
                    else Engine.Disable((MonoBehaviour)this);
                }
            }
        }
    }

    public class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartRoutine(this, methodName, () => (IEnumerator)m.Invoke(this, null));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, null, () => routine);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine r in Engine.routines)
                if (r.owner == this && r.name == methodName) r.done = true;
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPos;
                return parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos) + parentTransform.position;
            }
            set
            {
                if (parentTransform == null) { localPos = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPos = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
        }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public void SetParent(Transform newParent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            List<GameObject> live = gameObject.Tree().Where(g => g.activeInHierarchy).ToList();
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scl = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.scene == Engine.PrefabScene)
                    foreach (GameObject g in gameObject.Tree()) Engine.MakePrefab(g);
            }
            position = pos;
            rotation = rot;
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScl = new Vector3(scl.x / ps.x, scl.y / ps.y, scl.z / ps.z);
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive && !isActive) Engine.Deactivated(live);
            else if (!wasActive && isActive) Engine.Activate(gameObject);
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    // The host's side: scenes, frames, input, screen, platform and application messages.
    public static class Runner
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static float horizontal;
        public static List<Vector2> touches = new List<Vector2>();
        public static int screenWidth = 1080, screenHeight = 1920;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool quit;
        // Exceptions thrown by the game's code, logged as the engine logs them.
        public static List<string> errors = new List<string>();

        // Drops every object and scene and starts again with the given PlayerPrefs file.
        public static void Reset(string prefsPath)
        {
            foreach (GameObject g in Engine.objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.routines.Clear();
            Engine.pendingStart.Clear();
            Engine.pendingDestroy.Clear();
            Engine.contacts.Clear();
            Engine.scenes.Clear();
            Engine.pendingLoad = null;
            Engine.activeScene = -1;
            Time.time = Time.fixedTime = Time.deltaTime = 0;
            Time.timeScale = 1;
            keysDown.Clear();
            touches.Clear();
            horizontal = 0;
            screenWidth = 1080;
            screenHeight = 1920;
            platform = RuntimePlatform.LinuxPlayer;
            quit = false;
            errors.Clear();
            PlayerPrefs.Load(prefsPath);
        }

        public static void AddScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // Loads the first scene of the build.
        public static void Start() { Engine.Load(0); }

        public static string SceneName { get { return Engine.activeScene < 0 ? "" : Engine.scenes[Engine.activeScene].Key; } }

        // A GameObject outside any scene: it gets no messages and serves as an original for Instantiate.
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            Engine.MakePrefab(g);
            return g;
        }

        public static IEnumerable<GameObject> Objects() { return Engine.objects.ToList(); }

        public static void Frame(float dt) { Engine.Frame(dt); }

        public static void SendPause(bool pause) { Engine.Broadcast("OnApplicationPause", pause); }
        public static void SendFocus(bool focus) { Engine.Broadcast("OnApplicationFocus", focus); }
    }

    internal static class Engine
    {
        internal const int PrefabScene = -1, KeptScene = 0;

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal IEnumerator body;
            internal bool done, fixedWait;
            internal float resumeAt;
            internal int frame, fixedStep;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int sceneHandle = 1, activeScene = -1, frameCount, fixedStepCount;
        internal static bool building;
        internal static (int index, AsyncOperation op)? pendingLoad;

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        // Message and coroutine methods are found by name on the class and its bases; the most derived wins.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo found;
            if (methodCache.TryGetValue((type, name, argCount), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methodCache[(type, name, argCount)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            object result = Call(() => m.Invoke(mb, args));
            if (result is IEnumerator) StartRoutine(mb, null, () => (IEnumerator)result);
        }

        static object Call(Func<object> f)
        {
            try
            {
                return f();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                ReportError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return null;
            }
        }

        static void ReportError(string text)
        {
            Runner.errors.Add(text);
            Debug.LogError(text);
        }

        internal static void MakePrefab(GameObject g)
        {
            g.scene = PrefabScene;
            objects.Remove(g);
        }

        // Awake then OnEnable for each behaviour of the objects that are now active, parents first.
        internal static void Activate(GameObject root)
        {
            if (building) return;
            foreach (GameObject g in root.Tree().ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (!g.activeInHierarchy) break;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Send(mb, "Awake");
                    }
                    if (mb.enabled && !mb.live && g.activeInHierarchy && !mb.destroyed)
                    {
                        mb.live = true;
                        Send(mb, "OnEnable");
                        if (!mb.started) pendingStart.Add(mb);
                    }
                }
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Send(mb, "OnDisable");
        }

        internal static void Deactivated(List<GameObject> wereActive)
        {
            foreach (GameObject g in wereActive)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Disable(mb);
                    foreach (Routine r in routines) if (r.owner == mb) r.done = true;
                }
                contacts.RemoveWhere(p => p.Item1.gameObject == g || p.Item2.gameObject == g);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c == null) return;
                if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.destroyed) return;
            List<GameObject> tree = go.Tree().ToList();
            Deactivated(tree.Where(g => g.activeInHierarchy).ToList());
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                // No OnDestroy is sent here or anywhere in this stub, whereas Unity calls it on
                // each destroyed behaviour that had awoken.
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, string name, Func<IEnumerator> body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            IEnumerator e = (IEnumerator)Call(body);
            if (e == null) return null;
            Routine r = new Routine { owner = owner, name = name, body = e };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.fixedWait = false;
            r.resumeAt = 0;
            object more = Call(() => r.body.MoveNext());
            if (r.done) return;
            if (!(more is bool) || !(bool)more)
            {
                r.done = true;
                return;
            }
            r.frame = frameCount;
            r.fixedStep = fixedStepCount;
            // Only WaitForSeconds and WaitForFixedUpdate are told apart: null or any other value,
            // such as a Coroutine, an AsyncOperation or a nested IEnumerator, resumes on the next
            // frame, where Unity waits for that routine or operation to finish.
            if (r.body.Current is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)r.body.Current).seconds;
            else if (r.body.Current is WaitForFixedUpdate) r.fixedWait = true;
        }

        static void ResumeRoutines(bool fixedStep)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.done || r.owner.destroyed || r.fixedWait != fixedStep) continue;
                if (fixedStep ? r.fixedStep >= fixedStepCount : r.frame >= frameCount || r.resumeAt > Time.time + 1e-5f) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.done || r.owner.destroyed);
        }

        static void ForEachLive(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, args);
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, arg);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> due = pendingStart.ToList();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in due)
                {
                    if (mb.started || mb.destroyed || !mb.live || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static void Frame(float dt)
        {
            frameCount++;
            RunStarts();
            float newTime = Time.time + dt * Time.timeScale;
            // No limit on catch-up here: a dt of 1 runs about 50 fixed steps at the default 0.02,
            // whereas Unity caps each frame by Time.maximumDeltaTime.
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime <= newTime + 1e-5f)
            {
                fixedStepCount++;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachLive("FixedUpdate");
                Physics2D.Step();
                ResumeRoutines(true);
            }
            Time.time = newTime;
            Time.deltaTime = dt * Time.timeScale;
            // No LateUpdate is sent; Unity calls it after Update each frame.
            ForEachLive("Update");
            ResumeRoutines(false);
            Runner.keysDown.Clear();
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            if (pendingLoad != null)
            {
                var load = pendingLoad.Value;
                pendingLoad = null;
                Load(load.index);
                load.op.isDone = true;
            }
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        // Destroys every object not kept, builds the scene, then wakes its objects.
        internal static void Load(int index)
        {
            foreach (GameObject g in objects.Where(o => o.scene != KeptScene && o.transform.parent == null).ToList()) DestroyNow(g);
            sceneHandle++;
            activeScene = index;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.Where(o => o.scene == sceneHandle && o.transform.parent == null).ToList())
                if (g.activeInHierarchy) Activate(g);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (position != null) root.transform.position = position.Value;
            if (rotation != null) root.transform.rotation = rotation.Value;
            if (root.activeInHierarchy) Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPos = source.transform.localPos;
            copy.transform.localRot = source.transform.localRot;
            copy.transform.localScl = source.transform.localScl;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                if (n is MonoBehaviour) behaviours.Add((MonoBehaviour)n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        // Copies what the engine serializes: public and [SerializeField] fields of scripts, all state of
        // the engine's own types. References inside the copied hierarchy point at the copies.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!IsEngineType(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    object value;
                    if (CopyValue(f.GetValue(from), map, out value)) f.SetValue(to, value);
                }
            }
        }

        static bool CopyValue(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            // Every struct is copied and a null reference stays null here; Unity's serializer
            // skips structs without [Serializable] and gives a null field of a serializable class
            // a new instance.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return true;
            if (v is Object)
            {
                object mapped;
                if (map.TryGetValue(v, out mapped)) copy = mapped;
                return true;
            }
            Type type = v.GetType();
            if (v is Array)
            {
                Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; CopyValue(a.GetValue(i), map, out e); n.SetValue(e, i); }
                copy = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v, n = (IList)Activator.CreateInstance(type);
                foreach (object item in l) { object e; CopyValue(item, map, out e); n.Add(e); }
                copy = n;
                return true;
            }
            if (type.Assembly == typeof(object).Assembly || !(type.IsSerializable || IsEngineType(type))) return false;
            copy = Activator.CreateInstance(type, true);
            CopyFields(v, copy, map);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        /// <summary>
        /// No range check here: an index outside the build reaches Load at the end of the frame,
        /// where scenes[index] throws; Unity instead logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingLoad = (sceneBuildIndex, new AsyncOperation()); }

        // The load happens at the end of the frame, as the engine does; the operation is done then.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            int index = Engine.SceneIndex(sceneName);
            if (index >= 0) Engine.pendingLoad = (index, op);
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}
