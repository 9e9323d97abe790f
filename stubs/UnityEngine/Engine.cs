// Stand-in for the Unity engine's player loop. Not part of Unity's API: the start (host/) uses this
// class to register and build scenes, set the input of a frame and run frames on a game clock that
// advances by a fixed step, so that no run waits on the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();

        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();

        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

        static readonly List<Action> posted = new List<Action>();

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static readonly List<GameObject> built = new List<GameObject>();

        static int building;

        static string sceneToLoad;

        static AsyncOperation sceneOperation;

        /// <summary>The game clock's step, in seconds.</summary>
        public static float FrameTime = 1f / 30f;

        public static int FrameCount { get; private set; }

        public static float GameTime { get; private set; }

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Application.persistentDataPath: PlayerPrefs and saved files live here.</summary>
        public static string DataPath = "data";

        public static SystemLanguage Language = SystemLanguage.English;

        public static string DeviceId = "stand-in-device";

        // The input of the coming frame, as the start sets it.
        public static Vector3 MousePosition;
        public static bool MouseDown;
        public static bool MouseUp;
        public static bool MouseHeld;
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static IEnumerable<GameObject> GameObjects
        {
            get { return gameObjects.ToArray(); }
        }

        public static void Seed(int seed)
        {
            Random.generator = new System.Random(seed);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Builds a scene now: its objects wake once all of them are made.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (ReferenceEquals(go.transform.parentTransform, null) && !go.keepOnLoad) DestroyNow(go);
            }
            Build(scenes[name]);
        }

        public static void Build(Action build)
        {
            BeginBuild();
            try
            {
                build();
            }
            finally
            {
                EndBuild();
            }
        }

        /// <summary>Forgets every object, the clock and the quit request, as a new process would.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (ReferenceEquals(go.transform.parentTransform, null)) DestroyNow(go);
            }
            gameObjects.Clear();
            scripts.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            posted.Clear();
            scenes.Clear();
            sceneToLoad = null;
            FrameCount = 0;
            GameTime = 0;
            QuitRequested = false;
            KeysDown.Clear();
            MouseDown = MouseUp = MouseHeld = false;
            Screen.SetResolution(1280, 720, true);
            PlayerPrefs.Unload();
        }

        /// <summary>
        /// One frame: Start for the scripts that have not started, Update, the coroutines that are
        /// due, LateUpdate, then the destroys and the scene load that the frame asked for. The input
        /// set for the frame is cleared after it.
        /// </summary>
        public static void Frame()
        {
            if (FrameCount > 0) GameTime += FrameTime;
            FrameCount++;
            Action[] due = posted.ToArray();
            posted.Clear();
            foreach (Action action in due) Run(action);
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (!mb.started && mb.onEnableCalled && !mb.destroyed)
                {
                    mb.started = true;
                    object result = Message(mb, "Start");
                    if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, null);
                }
            }
            // Unity also sends FixedUpdate on its own fixed step and OnGUI each frame; this loop
            // never sends either message.
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.started && mb.onEnableCalled && !mb.destroyed) Message(mb, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.lastFrame < FrameCount && !(co.wait is WaitForEndOfFrame) && Due(co)) Step(co);
            }
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.started && mb.onEnableCalled && !mb.destroyed) Message(mb, "LateUpdate");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (KeyValuePair<Object, float> pair in destroyQueue.ToArray())
            {
                if (pair.Value <= GameTime)
                {
                    destroyQueue.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
                sceneOperation.isDone = true;
            }
            MouseDown = MouseUp = false;
            KeysDown.Clear();
        }

        /// <summary>Runs the action at the start of the next frame: how the stand-ins answer later.</summary>
        internal static void Post(Action action)
        {
            posted.Add(action);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static AsyncOperation QueueScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return new AsyncOperation { isDone = true };
            }
            sceneToLoad = name;
            return sceneOperation = new AsyncOperation();
        }

        internal static void Quit()
        {
            // Unlike Unity, Quit sends no OnApplicationQuit to scripts and does not stop the loop:
            // Frame goes on running, and the start can see the request only through QuitRequested.
            QuitRequested = true;
            PlayerPrefs.Save();
        }

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
            if (building > 0) built.Add(go);
        }

        internal static void BeginBuild()
        {
            building++;
        }

        /// <summary>Once the outermost build ends, Awake and OnEnable run on what it made.</summary>
        internal static void EndBuild()
        {
            if (--building > 0) return;
            GameObject[] made = built.ToArray();
            built.Clear();
            foreach (GameObject go in made)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Wake(mb);
            }
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            scripts.Add(mb);
            if (building == 0) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Message(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Message(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (building > 0) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
                else if (mb.onEnableCalled)
                {
                    Sleep(mb);
                    StopCoroutines(mb, c => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || building > 0) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject ?? (obj is Transform ? ((Transform)obj).gameObject : null);
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.SetParent(null, false);
                go.destroyed = true;
                gameObjects.Remove(go);
                return;
            }
            DestroyComponent((Component)obj);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Sleep(mb);
                if (mb.awoken) Message(mb, "OnDestroy");
                StopCoroutines(mb, co => true);
                scripts.Remove(mb);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            return methods[key] = found;
        }

        /// <summary>Sends an engine message; an exception in it is logged and the frame goes on.</summary>
        static object Message(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, 0);
            return method == null ? null : Invoke(mb, method, new object[0]);
        }

        /// <summary>SendMessage and Invoke: the method with the one argument, or with none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, 1);
            if (method != null)
            {
                Invoke(mb, method, new[] { value });
                return true;
            }
            method = FindMethod(mb.GetType(), name, 0);
            if (method == null) return false;
            Invoke(mb, method, new object[0]);
            return true;
        }

        static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && match(co)) co.done = true;
            }
        }

        static bool Due(Coroutine co)
        {
            object wait = co.wait;
            // Unity measures this wait against time built from real frame lengths. Here it ends on
            // the first coroutine pass whose fixed-step GameTime has reached resumeAt. For
            // example, with FrameTime 1/30, WaitForSeconds(0.05) yielded at GameTime 0 resumes two
            // frames later, at about 0.067.
            if (wait is WaitForSeconds) return GameTime >= co.resumeAt;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return true;
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        static void Step(Coroutine co)
        {
            co.lastFrame = FrameCount;
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            object wait = co.routine.Current;
            if (wait is IEnumerator)
            {
                wait = StartCoroutine(co.owner, (IEnumerator)wait, null);
            }
            if (wait is WaitForSeconds)
            {
                co.resumeAt = GameTime + ((WaitForSeconds)wait).seconds;
            }
            co.wait = wait;
        }
    }
}
