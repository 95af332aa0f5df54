// Stand-in for the Unity engine (headless): the engine loop itself (lifecycle messages, frames, coroutines, Destroy at end of
// frame, Instantiate by cloning, and the scene wiring that stands in for scene and prefab files). Driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameStep = 1f / 30f;
        const int WireDepth = 6;
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_engine = typeof(Object).Assembly;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly object s_ready = new object();
        static List<Component> s_suspended;
        static int s_suspendDepth;

        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<(Type, string), int> s_arrayLengths = new Dictionary<(Type, string), int>();
        internal static readonly Dictionary<(Type, string), Type[]> s_fieldComponents = new Dictionary<(Type, string), Type[]>();
        internal static readonly Dictionary<Type, Action<Component>> s_setups = new Dictionary<Type, Action<Component>>();
        internal static readonly HashSet<Type> s_singletons = new HashSet<Type>();
        internal static readonly HashSet<Type> s_rootTypes = new HashSet<Type>();
        internal static string s_pendingScene;
        internal static bool s_quitDone;

        internal static int frameCount;
        internal static double time;

        // ---- objects ----

        internal static void Register(GameObject go) => s_objects.Add(go);

        internal static List<GameObject> LiveObjects()
        {
            s_objects.RemoveAll(o => o.m_destroyed);
            return new List<GameObject>(s_objects);
        }

        static bool InTemplate(GameObject go) => go.transform.root.gameObject.m_template;

        internal static IEnumerable<T> Objects<T>()
        {
            var active = new List<T>();
            var inactive = new List<T>();
            foreach (GameObject go in LiveObjects())
            {
                if (InTemplate(go)) continue;
                foreach (Component c in go.m_components.ToArray())
                    if (c is T t && !c.m_destroyed) (go.activeInHierarchy ? active : inactive).Add(t);
            }
            active.AddRange(inactive);
            return active;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----

        // Private or public, in the class or a base class; the form with the message's parameter count first.
        static MethodInfo FindMessage(Type type, string name, int args)
        {
            if (s_messages.TryGetValue((type, name), out MethodInfo m)) return m;
            foreach (int count in args == 1 ? new[] { 1, 0 } : new[] { 0 })
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(AllInstance))
                        if (mi.Name == name && mi.GetParameters().Length == count && !mi.IsAbstract && !mi.IsGenericMethodDefinition) { m = mi; break; }
                if (m != null) break;
            }
            return s_messages[(type, name)] = m;
        }

        internal static bool HasMessage(Component c, string name) => FindMessage(c.GetType(), name, 0) != null;

        internal static object SendMessage(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMessage(c.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int nl = trace.IndexOf('\n');
            // Only the exception's type, message and first stack line go out, through Debug.Log.
            // Unity's Debug.LogException logs an error with the full stack trace.
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + (nl < 0 ? trace : trace.Substring(0, nl)).TrimEnd());
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (s_suspended != null) { s_suspended.Add(c); return; }
            if (c.m_gameObject.activeInHierarchy) Awake(c);
        }

        static void Awake(Component c)
        {
            if (c.m_awoken || c.m_destroyed) return;
            c.m_awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            s_behaviours.Add(mb);
            SendMessage(mb, "Awake");
            if (mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) SendMessage(mb, "OnEnable");
        }

        // Lifecycle of components added while wiring waits until the wiring is done (serialized fields are set before Awake).
        internal static void Suspend()
        {
            if (s_suspendDepth++ == 0) s_suspended = new List<Component>();
        }

        internal static void Resume()
        {
            if (--s_suspendDepth > 0) return;
            List<Component> list = s_suspended;
            s_suspended = null;
            foreach (Component c in list)
                if (!c.m_destroyed && c.m_gameObject.activeInHierarchy) Awake(c);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed) continue;
                if (active)
                {
                    if (!c.m_awoken) { if (s_suspended != null) continue; Awake(c); }
                    else if (c is MonoBehaviour mb && mb.m_enabled) SendMessage(mb, "OnEnable");
                }
                else if (c is MonoBehaviour mb)
                {
                    if (mb.m_awoken && mb.m_enabled) SendMessage(mb, "OnDisable");
                    StopCoroutines(mb, null);
                }
            }
            foreach (Transform ch in go.transform.m_children.ToArray())
                if (ch.m_gameObject.m_activeSelf && !ch.m_destroyed) ActiveChanged(ch.m_gameObject, active);
        }

        static bool Live(MonoBehaviour mb) => !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy;

        internal static void Frame()
        {
            if (s_pendingScene != null) LoadSceneNow();
            frameCount++;
            // Time here comes from the frame count alone, in fixed 1/30 s steps, whatever real
            // time has passed. Unity's clock follows real time instead. For example, frame 30
            // gives time 1.0 and frame 45 gives 1.5.
            time = frameCount * (double)FrameStep;
            WWW.WaitPending();
            Input.BeginFrame(frameCount);

            for (int pass = 0; pass < 10; pass++)
            {
                s_behaviours.RemoveAll(b => b.m_destroyed);
                var starting = s_behaviours.FindAll(b => !b.m_started && Live(b));
                if (starting.Count == 0) break;
                foreach (MonoBehaviour mb in starting)
                {
                    if (mb.m_started || !Live(mb)) continue;
                    mb.m_started = true;
                    if (SendMessage(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
            // This frame loop runs only Start, Update and coroutines. FixedUpdate, LateUpdate and
            // OnGUI are never sent, unlike in Unity, which calls them every frame.
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && Live(mb) && HasMessage(mb, "Update")) SendMessage(mb, "Update");

            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
                Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);

            ProcessDestroy();
            if (EngineHost.QuitRequested && !s_quitDone) EngineHost.Quit();
        }

        internal static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken && mb.m_gameObject.activeInHierarchy) SendMessage(mb, message, arg);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine, m_wait = s_ready };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_wait;
            if (w == s_ready) return true;
            if (w is Coroutine c) return c.m_done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            // A WaitForSeconds resumes once simulated time reaches its end. Any other yielded
            // value, null included, resumes on the next frame. In Unity, by contrast,
            // WaitForEndOfFrame resumes within the same frame.
            if (frameCount <= co.m_waitFrame) return false;
            return !(w is WaitForSeconds) || time + 1e-6 >= co.m_waitUntil;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_done && Ready(co))
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_done = true; return; }
                if (co.m_done) return;
                co.m_wait = s_ready;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_waitFrame = frameCount;
                if (y is WaitForSeconds w) co.m_waitUntil = time + w.m_seconds;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_coroutines)
                if (ReferenceEquals(co.m_owner, owner) && (routine == null || ReferenceEquals(co.m_root, routine))) co.m_done = true;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }

        internal static void ProcessDestroy()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o, true);
            }
        }

        /// <summary>
        /// Destroying a Transform does nothing here and logs nothing. Unity refuses it with an
        /// error.
        /// </summary>
        internal static void DestroyNow(Object o, bool messages)
        {
            if (o.m_destroyed) return;
            if (o is GameObject go)
            {
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.transform.m_parent = null;
                DestroyTree(go, messages);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c, messages);
                c.m_gameObject.m_components.Remove(c);
            }
            else if (!(o is Component)) o.m_destroyed = true;
        }

        static void DestroyComponent(Component c, bool messages)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                if (messages && mb.m_awoken)
                {
                    if (mb.m_enabled && mb.m_gameObject.activeInHierarchy) SendMessage(mb, "OnDisable");
                    SendMessage(mb, "OnDestroy");
                }
            }
            c.m_destroyed = true;
        }

        static void DestroyTree(GameObject go, bool messages)
        {
            foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c, messages);
            foreach (Transform ch in go.transform.m_children.ToArray()) DestroyTree(ch.m_gameObject, messages);
            go.transform.m_destroyed = true;
            go.m_destroyed = true;
        }

        // ---- scenes ----

        internal static void LoadSceneNow()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            foreach (GameObject go in LiveObjects())
                if (go.transform.m_parent == null && !go.m_dontDestroy && !go.m_template) DestroyNow(go, true);
            s_rootTypes.Clear();
            if (s_scenes.TryGetValue(name, out Action build)) build();
            else Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static GameObject CreateRoot(string name, Type[] components, bool template)
        {
            Suspend();
            var go = new GameObject(name) { m_template = template };
            go.UseRectTransform();
            var added = new List<Component>();
            foreach (Type t in components)
            {
                added.Add(go.AddComponent(t));
                if (!template) s_rootTypes.Add(t);
            }
            foreach (Component c in added) Wire(c, 0, new List<Component> { c });
            Resume();
            return go;
        }

        // ---- scene wiring: fills null serialized Object fields with new children (see EngineHost) ----

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        // The field types Unity serializes (so Instantiate copies them and the wiring fills them).
        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return t.IsValueType || t.Assembly == s_engine || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// Unity leaves an unset serialized Object reference null. Here each such field that is
        /// null and not readonly gets a new child object carrying the field's type, or a found
        /// scene singleton, or a component higher in the wiring chain. An Object array gets as many
        /// new children as its registered length, or none if no length is registered. Past
        /// WireDepth levels the field stays null.
        /// </summary>
        static void Wire(Component c, int depth, List<Component> chain)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != s_engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if (!IsSerialized(f) || f.IsInitOnly || !SerializableType(f.FieldType) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    s_fieldComponents.TryGetValue((t, f.Name), out Type[] carry);
                    if (typeof(Object).IsAssignableFrom(ft))
                        f.SetValue(c, Make(ft, f.Name, c.transform, depth, chain, carry));
                    else if (ft.IsArray && ft.GetArrayRank() == 1)
                    {
                        Type et = ft.GetElementType();
                        s_arrayLengths.TryGetValue((t, f.Name), out int len);
                        Array a = Array.CreateInstance(et, len);
                        if (typeof(Object).IsAssignableFrom(et))
                            for (int i = 0; i < len; i++) a.SetValue(Make(et, f.Name + "[" + i + "]", c.transform, depth, chain, carry), i);
                        f.SetValue(c, a);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
            if (s_setups.TryGetValue(c.GetType(), out Action<Component> setup)) setup(c);
        }

        static GameObject NewChild(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.UseRectTransform();
            go.transform.SetParent(parent, false);
            return go;
        }

        static object Make(Type ft, string name, Transform parent, int depth, List<Component> chain, Type[] carry = null)
        {
            if (ft == typeof(GameObject) && carry == null) return NewChild(name, parent);
            if (typeof(Transform).IsAssignableFrom(ft)) return NewChild(name, parent).transform;
            if (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject))
            {
                if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) return null;
                if (s_singletons.Contains(ft) || s_rootTypes.Contains(ft))
                {
                    foreach (GameObject go in LiveObjects())
                    {
                        if (InTemplate(go)) continue;
                        Component found = go.GetComponent(ft);
                        if (found != null) return found;
                    }
                }
                // a field of a type being wired above points back to that one (the nearest); past the depth limit it stays null
                for (int i = chain.Count - 1; i >= 0; i--) if (ft.IsInstanceOfType(chain[i])) return chain[i];
                if (depth >= WireDepth) return null;
                GameObject child = NewChild(name, parent);
                Component result = null;
                if (carry == null || (ft != typeof(GameObject) && !Array.Exists(carry, ft.IsAssignableFrom))) carry = new[] { ft }.Concat(carry ?? Type.EmptyTypes).ToArray();
                foreach (Type ct in carry)
                {
                    Component comp = child.AddComponent(ct);
                    chain.Add(comp);
                    Wire(comp, depth + 1, chain);
                    chain.RemoveAt(chain.Count - 1);
                    if (result == null && ft.IsInstanceOfType(comp)) result = comp;
                }
                return ft == typeof(GameObject) ? child : result;
            }
            return ft.IsAbstract || ft == typeof(Object) ? null : Blank(ft, name);
        }

        internal static Object Blank(Type t, string name)
        {
            Object o;
            try { o = (Object)Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            o.name = name;
            return o;
        }

        // ---- Instantiate: clone the object tree, remapping references that point inside it ----

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An Object that is neither a GameObject nor a Component is copied memberwise, so
                // its list and other reference fields stay shared with the original. Unity instead
                // copies the serialized data into the new object.
                var copy = (Object)s_memberwiseClone.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject clone = CopyTree(src, null, map, pairs);
            clone.name = src.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            if (clone.activeInHierarchy) ActiveChanged(clone, true);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { m_activeSelf = src.m_activeSelf, layer = src.layer };
            if (src.transform is RectTransform) go.UseRectTransform();
            Transform st = src.transform, dt = go.transform;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            if (parent != null) { dt.m_parent = parent; parent.m_children.Add(dt); }
            map[src] = go;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                go.m_components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in st.m_children)
                if (!ch.m_destroyed) CopyTree(ch.m_gameObject, dt, map, pairs);
            return go;
        }

        static bool IsCore(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == s_engine;
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if (f.IsStatic || (!engineType && (!IsSerialized(f) || f.IsInitOnly || !SerializableType(f.FieldType))))
                        continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (depth > 8) return v;
            if (v is Array a && a.Rank == 1)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(CloneValue(e, map, depth + 1));
                return n;
            }
            if (t.Assembly == s_engine)
            {
                // engine helper objects (UnityEvent...) start fresh on the clone: runtime listeners are not copied, as in Unity
                try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return v; }
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract)
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // ---- reset (EngineHost.Reset) ----

        internal static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) if (!go.m_destroyed) DestroyTree(go, false);
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_rootTypes.Clear();
            s_suspended = null;
            s_suspendDepth = 0;
            s_pendingScene = null;
            s_quitDone = false;
            frameCount = 0;
            time = 0;
        }
    }
}
