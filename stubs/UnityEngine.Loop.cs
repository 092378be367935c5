// Stand-in for the Unity engine (UnityEngine): the player loop. Scenes are built by code the host
// registers; the host (example/, tests) runs frames and hands in key presses and contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each frame advances time by exactly this much, scaled by Time.timeScale; Unity measures
        /// real elapsed time, so its deltaTime varies from frame to frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour owner, string method, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static double time;
        static int frame, pendingScene = -1;
        static AsyncOperation pendingOperation;

        public static bool QuitRequested { get; internal set; }
        public static int ActiveSceneIndex { get; private set; } = -1;
        public static string ActiveSceneName => ActiveSceneIndex < 0 ? "" : scenes[ActiveSceneIndex].name;
        public static IDictionary<string, object> Prefs => PlayerPrefs.store;

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene at once: builds it, then runs Awake and OnEnable.</summary>
        public static void Boot(int buildIndex) => LoadNow(buildIndex);

        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        public static GameObject FindAny(string name) => objects.FirstOrDefault(g => g.name == name);

        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
            {
                t.gameObject.isAsset = true;
                objects.Remove(t.gameObject);
                behaviours.RemoveAll(b => b.go == t.gameObject);
            }
            return go;
        }

        /// <summary>
        /// Contacts happen only when the host calls this, whereas Unity raises them from its
        /// physics step. Both objects are told, each getting the other as argument, and for a
        /// trigger an object with no Collider is given a BoxCollider so the handler still receives
        /// one.
        /// </summary>
        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                object arg = trigger ? other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>() : (object)new Collision { gameObject = other };
                foreach (MonoBehaviour mb in self.components.OfType<MonoBehaviour>().ToList())
                    Call(mb, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !QuitRequested; i--) RunFrame();
        }

        public static void RunFrame()
        {
            frame++;
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
                }
            }
            foreach (GameObject go in objects.ToList())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                // Moves a non-kinematic body by its velocity once per frame, with no gravity,
                // drag, forces or collisions, unlike Unity's physics, which runs on its own fixed
                // timestep.
                if (body != null && !body.isKinematic && go.activeInHierarchy) go.transform.position += body.velocity * Time.deltaTime;
            }
            Pass("Update");
            foreach (var call in invokes.ToList())
            {
                if (time < call.due - 1e-6 || !invokes.Remove(call) || call.owner.destroyed) continue;
                if (call.rate > 0) invokes.Add((call.owner, call.method, call.due + call.rate, call.rate));
                Call(call.owner, call.method);
            }
            StepCoroutines(false);
            Pass("LateUpdate");
            FlushDestroyed();
            StepCoroutines(true);
            FlushDestroyed();
            if (pendingScene >= 0)
            {
                // A load requested with an AsyncOperation spends one frame at progress 0.9 and
                // builds the scene on the next frame; a load without one builds at the end of the
                // frame that asked.
                if (pendingOperation != null && pendingOperation.progress < 0.9f)
                {
                    pendingOperation.progress = 0.9f;
                    return;
                }
                AsyncOperation operation = pendingOperation;
                int scene = pendingScene;
                pendingScene = -1;
                pendingOperation = null;
                LoadNow(scene);
                if (operation != null)
                {
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
        }

        /// <summary>A fresh engine: every object destroyed, scenes, prefs, time and input forgotten.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parentT == null).ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            keys.Clear();
            nextKeys.Clear();
            scenes.Clear();
            PlayerPrefs.store.Clear();
            time = 0;
            frame = 0;
            pendingScene = -1;
            pendingOperation = null;
            ActiveSceneIndex = -1;
            QuitRequested = false;
            Time.timeScale = 1;
            Time.time = Time.deltaTime = 0;
            AudioListener.volume = 1;
            AudioListener.pause = false;
            QualitySettings.SetQualityLevel(1);
            Advertisements.Advertisement.gameId = null;
            Purchasing.UnityPurchasing.answerPaid = false;
        }

        static void FlushDestroyed()
        {
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        static void Pass(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.live && b.started && !b.destroyed) Call(b, message);
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        internal static AsyncOperation RequestLoad(int index, AsyncOperation operation)
        {
            if (index < 0 || index >= scenes.Count)
            {
                if (index >= scenes.Count) Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
                return null;
            }
            pendingScene = index;
            pendingOperation = operation;
            return operation;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parentT == null && !g.kept).ToList()) DestroyNow(go);
            ActiveSceneIndex = index;
            int first = objects.Count;
            building = true;
            try { scenes[index].build(); }
            catch (Exception e) { LogException(e, "scene " + scenes[index].name); }
            finally { building = false; }
            foreach (GameObject go in objects.Skip(first).ToList()) ActivateObject(go);
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (c.go.isAsset || !(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!building) ActivateObject(c.go);
        }

        static void ActivateObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy) return;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabledField && !mb.live && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.live = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        static void DeactivateObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
            {
                coroutines.RemoveAll(c => c.owner == (object)mb);
                if (!mb.live) continue;
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        static IEnumerable<GameObject> ActiveSubtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.Where(c => c.gameObject.activeSelfField).SelectMany(c => ActiveSubtree(c.gameObject)));

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfField == value) return;
            bool wasActive = go.activeInHierarchy;
            if (value)
            {
                go.activeSelfField = true;
                if (!building && go.activeInHierarchy)
                    foreach (GameObject g in ActiveSubtree(go).ToList()) ActivateObject(g);
            }
            else
            {
                if (!building && wasActive)
                    foreach (GameObject g in ActiveSubtree(go).ToList()) DeactivateObject(g);
                go.activeSelfField = false;
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledField == value) return;
            b.enabledField = value;
            if (!(b is MonoBehaviour mb) || !mb.awoken || building || !b.go.activeInHierarchy) return;
            mb.live = value;
            Call(mb, value ? "OnEnable" : "OnDisable");
        }

        internal static IEnumerable<T> FindAll<T>() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>();

        internal static void Keep(Object target)
        {
            GameObject go = target is Component c ? c.go : (GameObject)target;
            while (go.transform.parentT != null) go = go.transform.parentT.gameObject;
            go.kept = true;
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component c ? c.go : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (Object copy in map.Values)
            {
                if (!(copy is Component) || copy is Transform) continue;
                for (Type t = copy.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(copy);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(copy, mapped);
                        else if (value is Array array) f.SetValue(copy, array.Clone());
                        else if (value is IList list && f.FieldType.IsGenericType) f.SetValue(copy, Activator.CreateInstance(f.FieldType, list));
                    }
            }
            if (!building)
                foreach (GameObject g in ActiveSubtree(clone).ToList()) ActivateObject(g);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelfField = source.activeSelfField };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)c.CloneRaw();
                go.Attach(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.live = mb.started = false;
                    behaviours.Add(mb);
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        /// <summary>
        /// Neither this nor DeactivateObject calls OnDestroy: a destroyed behaviour gets only
        /// OnDisable, and only if it was enabled and active, whereas Unity also sends OnDestroy.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.live) Call(mb, "OnDisable");
                component.go.components.Remove(component);
                Forget(component);
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy)
                foreach (GameObject g in ActiveSubtree(go).ToList()) DeactivateObject(g);
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
            foreach (Transform t in go.transform.Subtree().ToList())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                foreach (Component c in t.gameObject.components) Forget(c);
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            mb.live = false;
            behaviours.Remove(mb);
            coroutines.RemoveAll(co => co.owner == (object)mb);
            invokes.RemoveAll(i => i.owner == (object)mb);
        }

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            return m == null ? null : Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException, mb.GetType().Name + "." + m.Name); }
            return null;
        }

        /// <summary>
        /// Script exceptions go to the console, with a stack trace only when ENGINE_TRACE is set,
        /// rather than to the Unity log.
        /// </summary>
        static void LogException(Exception e, string where) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")" + (Environment.GetEnvironmentVariable("ENGINE_TRACE") != null ? "\n" + e.StackTrace : ""));

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) => invokes.Add((owner, method, time + delay, rate));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                bool ready = co.waitFor is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && co.steppedFrame < frame && (co.waitFor is WaitForSeconds ? time >= co.resumeAt - 1e-6
                        : co.waitFor is AsyncOperation op ? op.isDone
                        : co.waitFor is Coroutine inner ? inner.done : true);
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frame;
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e, co.owner.GetType().Name + " coroutine");
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = top.Current;
                if (co.waitFor is WaitForSeconds wait) co.resumeAt = time + wait.seconds;
                return;
            }
        }
    }
}
