// Stand-in for the Unity engine: the player loop. It keeps every object, builds the scenes that the
// host registers, runs the frames (lifecycle messages, physics, coroutines, Invoke, destroys) and
// holds the input that the host feeds. host/ and tests/ drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneData
        {
            public string name;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
        }

        /// <summary>
        /// Every frame lasts exactly 1/60 s of game time, whatever the real time taken; in Unity a
        /// frame's length follows the real clock, so deltaTime varies.
        /// </summary>
        const double FrameTime = 1.0 / 60.0;
        const double Epsilon = 1e-6;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Every exception that a message, coroutine or Invoke threw, in order.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Where the pointer is; the screen centre unless the host moves it.</summary>
        public static Vector3 mousePosition = new Vector3(540, 960, 0);

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        static readonly List<AsyncOperation> pendingUnloads = new List<AsyncOperation>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> held = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        static int holdDepth;
        static SceneData buildingScene;
        static long frame;
        internal static double time, unscaledTime;
        static bool mouseTarget;
        internal static bool mouseHeld, mouseDown, mouseUp;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        internal static IEnumerable<Component> Components => components;

        // ---- what the host and tests call ----

        public static void AddScene(string name, Action build) => builders[name] = build;

        public static void SetMouseButton(bool held) => mouseTarget = held;

        /// <summary>The key is down, and held, for the next frame.</summary>
        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>One frame of 1/60 s, in Unity's order.</summary>
        public static void Step()
        {
            frame++;
            Time.unscaledDeltaTime = (float)FrameTime;
            Time.deltaTime = (float)FrameTime * Time.timeScale;
            unscaledTime += FrameTime;
            time += FrameTime * Time.timeScale;
            mouseDown = mouseTarget && !mouseHeld;
            mouseUp = !mouseTarget && mouseHeld;
            mouseHeld = mouseTarget;
            keys = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();

            var loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (var (name, op) in loads)
            {
                Build(name);
                op.isDone = true;
            }

            RunStarts();
            // Physics moves once per frame by the frame's deltaTime and no FixedUpdate message is
            // sent, while Unity steps physics at its fixed timestep, zero or more times a frame,
            // calling FixedUpdate before each step.
            Physics.Step(Time.deltaTime);
            RunMessage("Update");
            RunInvokes();
            RunCoroutines();
            RunMessage("LateUpdate");
            ProcessDestroys();
        }

        /// <summary>
        /// Drops every object, scene, coroutine, Invoke and exception and puts time back to zero. The
        /// prefs held in memory are dropped too: they are read again from their file at next use.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            held.Clear();
            builders.Clear();
            scenes.Clear();
            pendingLoads.Clear();
            pendingUnloads.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            exceptions.Clear();
            holdDepth = 0;
            buildingScene = null;
            frame = 0;
            time = unscaledTime = 0;
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            mouseTarget = mouseHeld = mouseDown = mouseUp = false;
            mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            pendingKeys.Clear();
            keys.Clear();
            PlayerPrefs.Forget();
            Physics.Reset();
            AudioListener.volume = 1f;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
                e = t.InnerException;
            exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            // The old scenes go and the new one is built at once, within the call, while in Unity
            // a LoadScene call completes on the next frame.
            foreach (SceneData s in scenes.ToArray())
                Unload(s, true);
            Build(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            pendingLoads.Add((name, op));
            return op;
        }

        internal static AsyncOperation UnloadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            SceneData s = scenes.Find(x => x.name == name);
            if (s != null)
                Unload(s, false);
            pendingUnloads.Add(op);
            return op;
        }

        static void Unload(SceneData s, bool now)
        {
            scenes.Remove(s);
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.scene == s)
                {
                    if (now)
                        DestroyNow(go);
                    else
                        Destroy(go);
                }
            }
        }

        /// <summary>Runs a registered builder; Awake and OnEnable wait until it ends.</summary>
        static void Build(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            var scene = new SceneData { name = name };
            scenes.Add(scene);
            SceneData previous = buildingScene;
            buildingScene = scene;
            holdDepth++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            buildingScene = previous;
            Release();
        }

        static void Release()
        {
            if (--holdDepth > 0)
                return;
            var list = held.ToArray();
            held.Clear();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Awake(mb);
                    SendEnable(mb);
                }
            }
        }

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.scene = buildingScene ?? (scenes.Count > 0 ? scenes[0] : null);
        }

        static SceneData SceneOf(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject.scene;
        }

        internal static Component AddComponent(GameObject go, Type type) => AddComponent(go, type, true);

        static Component AddComponent(GameObject go, Type type, bool defaults)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                if (defaults)
                    ApplyDefaults(mb);
                behaviours.Add(mb);
                if (holdDepth > 0)
                    held.Add(mb);
                else if (go.activeInHierarchy)
                {
                    Awake(mb);
                    SendEnable(mb);
                }
            }
            return c;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                    return c;
            return null;
        }

        internal static GameObject Find(string name) =>
            objects.Find(go => !go.destroyed && go.name == name && go.activeInHierarchy);

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            mb.awoken = true;
            pendingStart.Add(mb);
            Send(mb, "Awake");
        }

        static void SendEnable(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.enableSent || !mb.enabledFlag || mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            mb.enableSent = true;
            Send(mb, "OnEnable");
        }

        static void SendDisable(MonoBehaviour mb)
        {
            if (!mb.enableSent)
                return;
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value)
                return;
            b.enabledFlag = value;
            if (b is MonoBehaviour mb)
            {
                if (value)
                    SendEnable(mb);
                else
                    SendDisable(mb);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value)
                return;
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            Changed(go.transform, was);
        }

        internal static void Reparent(Transform t, Transform newParent)
        {
            bool was = t.gameObject.activeInHierarchy;
            SceneData scene = SceneOf(t.gameObject);
            t.parentTransform?.children.Remove(t);
            t.parentTransform = newParent;
            newParent?.children.Add(t);
            if (newParent == null)
                t.gameObject.scene = scene;
            Changed(t, was);
        }

        static void Changed(Transform t, bool wasActive)
        {
            bool now = t.gameObject.activeInHierarchy;
            if (now == wasActive)
                return;
            if (now)
            {
                if (holdDepth == 0)
                    Activate(t);
            }
            else
                Deactivate(t);
        }

        static void Activate(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Awake(mb);
                    SendEnable(mb);
                }
            }
            foreach (Transform child in t.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    Activate(child);
        }

        /// <summary>OnDisable, and the coroutines stop, on this object and its active children.</summary>
        static void Deactivate(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    SendDisable(mb);
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in t.children.ToArray())
                if (child.gameObject.activeSelfFlag)
                    Deactivate(child);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            pendingStart.RemoveAll(b => b.destroyed);
            foreach (AsyncOperation op in pendingUnloads)
                op.isDone = true;
            pendingUnloads.Clear();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            // Passing a Transform falls through every branch below and is ignored silently, while
            // Unity refuses to destroy a Transform and logs an error.
            if (o is GameObject go)
            {
                var tree = new List<GameObject>();
                CollectTree(go.transform, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                            SendDisable(mb);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken)
                            Send(mb, "OnDestroy");
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                        Kill(c);
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    SendDisable(mb);
                    if (mb.awoken)
                        Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Kill(c);
            }
            else if (!(o is Component))
                o.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        static void CollectTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children)
                CollectTree(child, list);
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, bool message)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name &&
                    m.GetParameters().Length <= (message ? 1 : 0));
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Sends a message to one behaviour, private methods included; exceptions are logged.</summary>
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, true);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message, Update included, that returns an IEnumerator starts a coroutine
                // here; Unity runs Start and some event messages as coroutines but gives an error
                // for Update.
                if (result is IEnumerator routine)
                    StartCoroutine(mb, routine, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>Sends a message to every behaviour on the object, disabled ones too.</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Send(mb, message, arg);
        }

        internal static object CallByName(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, false);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            try
            {
                return m.Invoke(mb, null);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.destroyed || mb.started)
                        pendingStart.Remove(mb);
                    else if (mb.enabledFlag && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        pendingStart.Remove(mb);
                        any = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabledFlag && mb.gameObject.activeInHierarchy &&
                    FindMethod(mb.GetType(), message, true) != null)
                    Send(mb, message);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the body up to its next yield; a resumed coroutine goes to the back of the line.</summary>
        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            coroutines.Remove(co);
            if (!more || co.finished)
            {
                co.finished = true;
                return;
            }
            object y = co.routine.Current;
            co.waitingFor = y;
            if (y is WaitForSeconds w)
                co.resumeTime = time + w.seconds;
            else if (y is WaitForSecondsRealtime r)
                co.resumeTime = unscaledTime + r.seconds;
            coroutines.Add(co);
        }

        static bool IsDue(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _: return time >= co.resumeTime - Epsilon;
                case WaitForSecondsRealtime _: return unscaledTime >= co.resumeTime - Epsilon;
                // Any other yielded value, such as WaitForEndOfFrame, a nested IEnumerator, a
                // Coroutine or an AsyncOperation, waits a single frame, while Unity waits for the
                // nested routine or the operation to finish.
                default: return frame > co.lastFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.finished && co.lastFrame != frame && IsDue(co))
                    Advance(co);
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == mb && (name == null || co.methodName == name))
                {
                    co.finished = true;
                    coroutines.Remove(co);
                }
            }
        }

        internal static void Invoke(MonoBehaviour mb, string method, float delay) =>
            invokes.Add(new InvokeEntry { owner = mb, method = method, time = time + delay });

        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.owner == mb && i.method == method);

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.Where(i => time >= i.time - Epsilon).OrderBy(i => i.time).ToArray())
            {
                if (!invokes.Remove(entry) || entry.owner.destroyed)
                    continue;
                CallByName(entry.owner, entry.method);
            }
        }

        // ---- serialization: field defaults and Instantiate ----

        static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(AnyInstance).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) &&
                    (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType)));
            return serializedFields[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
                return false;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine")
                return t.IsValueType || t == typeof(AnimationCurve);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract &&
                (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        /// <summary>What Unity's serializer gives a new component: empty arrays, lists and strings, new
        /// serializable classes; object references stay null.</summary>
        static void ApplyDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType))
                    continue;
                Type t = f.FieldType;
                object value;
                if (t.IsArray)
                    value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t == typeof(string))
                    value = "";
                else
                {
                    value = Activator.CreateInstance(t);
                    if (!t.IsGenericType && t != typeof(AnimationCurve))
                        ApplyDefaults(value);
                }
                f.SetValue(target, value);
            }
        }

        /// <summary>
        /// Only a GameObject can be copied: passing a component throws an InvalidCastException,
        /// while Unity copies the component's object and returns the copy's matching component.
        /// </summary>
        internal static Object Instantiate(Object original) => Clone((GameObject)original);

        /// <summary>
        /// Copies the hierarchy; references into it are pointed at their counterparts. The clone is a
        /// root at the original's world pose, and wakes once it is whole.
        /// </summary>
        static GameObject Clone(GameObject source)
        {
            holdDepth++;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(source.transform, null, map, pairs);
            foreach (var (from, to) in pairs)
                CopyFields(from, to, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            Release();
            return root;
        }

        static GameObject CloneTree(Transform t, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(t.name, t is RectTransform);
            go.activeSelfFlag = t.gameObject.activeSelfFlag;
            map[t.gameObject] = go;
            map[t] = go.transform;
            pairs.Add((t, go.transform));
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = AddComponent(go, c.GetType(), false);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in t.children)
                CloneTree(child, go.transform, map, pairs);
            return go;
        }

        /// <summary>Game scripts get their serialized fields; engine components keep all their values.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is MonoBehaviour)
            {
                ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                return;
            }
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        copy.Add(CopyValue(item, map));
                    return copy;
                case AnimationCurve curve:
                    return new AnimationCurve(curve.keys);
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string) || !IsSerializable(type))
                return value;
            object clone = Activator.CreateInstance(type);
            foreach (FieldInfo f in SerializedFields(type))
                f.SetValue(clone, CopyValue(f.GetValue(value), map));
            return clone;
        }
    }
}
