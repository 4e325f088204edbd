// Stand-in for the Unity engine's native runtime (core module): the object registry, the
// MonoBehaviour life cycle and its messages, coroutines, Invoke timers, animation events, the
// destroy queue, Instantiate and the filling of serialized references at scene load. EngineHost
// drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class EngineRuntime
    {
        internal static readonly Assembly StubsAssembly = typeof(EngineRuntime).Assembly;

        const int WaitNone = 0;
        const int WaitNextFrame = 1;
        const int WaitSeconds = 2;
        const int WaitEndOfFrame = 3;
        const int WaitCoroutine = 4;
        const int WaitAsync = 5;

        sealed class InvokeEntry
        {
            internal MonoBehaviour Owner;
            internal string Name;
            internal double Time;
            internal float Rate;
            internal bool Cancelled;
        }

        sealed class AnimationEventEntry
        {
            internal Behaviour Player;
            internal AnimationEvent Event;
            internal double Time;
        }

        sealed class PendingDestroy
        {
            internal Object Target;
            internal double At;
        }

        // In-scene GameObjects and MonoBehaviours, in creation order (dead ones are compacted away
        // at the end of each frame).
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        // Root transforms of the scene, in sibling order.
        static readonly List<Transform> s_Roots = new List<Transform>();
        // Components created in the scene since the last serialized-reference fill.
        static readonly List<Component> s_NewComponents = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<AnimationEventEntry> s_AnimationEvents = new List<AnimationEventEntry>();
        static readonly List<PendingDestroy> s_DestroyQueue = new List<PendingDestroy>();
        static readonly List<AsyncOperation> s_SceneOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> s_MethodCache = new Dictionary<(Type, string, int, Type), MethodInfo>();

        static long s_Serial;
        internal static int s_DeferWake;
        internal static bool s_CreatingAsset;
        internal static bool s_InFrame;
        static string s_PendingScene;

        // ---- registry ----

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_Serial = ++s_Serial;
            if (s_CreatingAsset) return;
            go.m_InScene = true;
            go.m_Listed = true;
            s_Objects.Add(go);
            s_Roots.Add(go.transform);
        }

        internal static void AttachComponent(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (!go.m_InScene) return;
            s_NewComponents.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.m_Listed)
            {
                mb.m_Listed = true;
                s_Behaviours.Add(mb);
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (!typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent requires a Component type: " + type.FullName);
            if (type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name + " to " + go.name);
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return ConvertToRectTransform(go);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type rt in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && go.GetComponent(rt) == null) AddComponent(go, rt);
            }
            Component c = NewComponent(type);
            AttachComponent(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.m_InScene && s_DeferWake == 0 && go.activeInHierarchy)
                Wake(mb);
            return c;
        }

        // As the engine does, a script with no parameterless constructor is made without one: its
        // fields stay zero, and only the nearest base constructor that takes nothing runs.
        static Component NewComponent(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return (Component)Activator.CreateInstance(type, true);
            object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) { ctor.Invoke(c, null); break; }
            }
            return (Component)c;
        }

        static RectTransform ConvertToRectTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = old as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.CopyFrom(old);
            rt.m_GameObject = go;
            rt.m_Parent = old.m_Parent;
            List<Transform> siblings = Siblings(old);
            if (siblings != null)
            {
                int i = siblings.IndexOf(old);
                if (i >= 0) siblings[i] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            go.m_Components[0] = rt;
            return rt;
        }

        internal static List<Transform> Siblings(Transform t)
        {
            if (t.m_Parent != null) return t.m_Parent.m_Children;
            return t.m_GameObject != null && t.m_GameObject.m_InScene ? s_Roots : null;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_InScene) yield return go;
        }

        internal static IEnumerable<GameObject> RootObjects()
        {
            foreach (Transform t in s_Roots.ToArray())
                if (!t.m_Destroyed && t.m_GameObject != null && !t.m_GameObject.m_Destroyed && t.m_GameObject.m_InScene && t.m_Parent == null)
                    yield return t.m_GameObject;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            bool wantGo = type == typeof(GameObject);
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.m_InScene) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (wantGo) { yield return go; continue; }
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && c.IsAlive()) yield return c;
            }
        }

        internal static IEnumerable<T> ComponentsInChildren<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            foreach (Component c in go.m_Components.ToArray())
                if (c is T && c.IsAlive()) yield return (T)(object)c;
            foreach (Transform child in go.transform.m_Children.ToArray())
                foreach (T c in ComponentsInChildren<T>(child.m_GameObject, includeInactive))
                    yield return c;
        }

        internal static void MarkDontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).m_GameObject;
            if (go == null) return;
            if (go.transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            // This stub only sets a flag, so the object stays in the same root list. Unity also
            // moves it into its separate DontDestroyOnLoad scene, where it no longer counts among
            // the active scene's root objects.
            go.m_DontDestroyOnLoad = true;
        }

        // ---- hierarchy changes ----

        internal static void Reparent(Transform t, Transform newParent)
        {
            GameObject go = t.m_GameObject;
            bool wasInScene = go.m_InScene;
            bool wasActive = wasInScene && go.activeInHierarchy;
            bool willBeInScene = newParent != null ? newParent.m_GameObject.m_InScene : wasInScene;
            if (wasInScene && !willBeInScene && wasActive) Deactivate(go);

            List<Transform> old = Siblings(t);
            if (old != null) old.Remove(t);
            t.m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(t);

            if (wasInScene && !willBeInScene)
            {
                ExitScene(go);
                return;
            }
            if (!wasInScene && willBeInScene) EnterScene(go);
            if (newParent == null && willBeInScene) s_Roots.Add(t);
            if (!willBeInScene) return;
            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive) Deactivate(go);
            else if (!wasActive && nowActive) Activate(go);
        }

        static void EnterScene(GameObject go)
        {
            go.m_InScene = true;
            if (!go.m_Listed)
            {
                go.m_Listed = true;
                s_Objects.Add(go);
            }
            foreach (Component c in go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Listed)
                {
                    mb.m_Listed = true;
                    s_Behaviours.Add(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children)
                EnterScene(child.m_GameObject);
        }

        static void ExitScene(GameObject go)
        {
            go.m_InScene = false;
            foreach (Transform child in go.transform.m_Children)
                ExitScene(child.m_GameObject);
        }

        // ---- life cycle ----

        internal static bool IsEnabledState(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            return mb == null || mb.m_EnableSent;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            bool now = go.activeInHierarchy;
            if (was == now || !go.m_InScene) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        static void Wake(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awake)
            {
                mb.m_Awake = true;
                Send(mb, "Awake");
            }
            if (mb.IsAlive() && mb.m_Enabled && !mb.m_EnableSent && go.activeInHierarchy)
            {
                mb.m_EnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Activate(GameObject go)
        {
            if (s_DeferWake > 0 || !go.m_InScene) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.IsAlive()) Wake(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (child.m_GameObject.m_ActiveSelf && !child.m_GameObject.m_Destroyed) Activate(child.m_GameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.IsAlive()) continue;
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb, null);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.IsAlive() || !mb.m_GameObject.m_InScene) return;
            if (mb.m_Enabled)
            {
                if (s_DeferWake == 0 && mb.m_GameObject.activeInHierarchy) Wake(mb);
            }
            else if (mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        // Awake and OnEnable for every active scene object not woken yet, in creation order.
        internal static void WakeAll()
        {
            if (s_DeferWake > 0) return;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.m_InScene) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.IsAlive() && (!mb.m_Awake || (mb.m_Enabled && !mb.m_EnableSent))) Wake(mb);
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            if (go == null || go.m_Destroyed || !go.m_InScene || !go.activeInHierarchy) return;
            int saved = s_DeferWake;
            s_DeferWake = 0;
            try { Activate(go); }
            finally { s_DeferWake = saved; }
        }

        // ---- messages ----

        static MethodInfo FindMethodCached(Type type, string name, Type[] argTypes)
        {
            (Type, string, int, Type) key = (type, name, argTypes.Length, argTypes.Length > 0 ? argTypes[0] : null);
            MethodInfo mi;
            if (s_MethodCache.TryGetValue(key, out mi)) return mi;
            mi = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != argTypes.Length) continue;
                    bool ok = true;
                    for (int i = 0; i < ps.Length; i++)
                        if (argTypes[i] != null && !ps[i].ParameterType.IsAssignableFrom(argTypes[i])) ok = false;
                    if (!ok) continue;
                    mi = m;
                    break;
                }
                if (mi != null) break;
            }
            s_MethodCache[key] = mi;
            return mi;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Type[] args = new Type[argCount];
            return FindMethodCached(type, name, args);
        }

        static readonly Type[] NoArgs = new Type[0];

        internal static bool Send(MonoBehaviour mb, string name)
        {
            MethodInfo mi = FindMethodCached(mb.GetType(), name, NoArgs);
            if (mi == null) return false;
            CallMethod(mb, mi, null);
            return true;
        }

        internal static bool Send(MonoBehaviour mb, string name, bool arg)
        {
            MethodInfo mi = FindMethodCached(mb.GetType(), name, new Type[] { typeof(bool) });
            if (mi == null) return false;
            CallMethod(mb, mi, new object[] { arg });
            return true;
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            MethodInfo mi = null;
            object[] args = null;
            if (value != null)
            {
                mi = FindMethodCached(mb.GetType(), name, new Type[] { value.GetType() });
                if (mi != null) args = new object[] { value };
            }
            if (mi == null) mi = FindMethodCached(mb.GetType(), name, NoArgs);
            if (mi == null && value == null)
            {
                mi = FindMethodCached(mb.GetType(), name, new Type[] { null });
                if (mi != null) args = new object[] { null };
            }
            if (mi == null) return false;
            CallMethod(mb, mi, args);
            return true;
        }

        static void CallMethod(MonoBehaviour mb, MethodInfo mi, object[] args)
        {
            object result;
            try
            {
                result = mi.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && mb.IsAlive() && mb.m_GameObject.activeInHierarchy)
                StartCoroutine(mb, routine, mi.Name);
        }

        internal static void Broadcast(string name, bool? arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.IsAlive() || !mb.m_GameObject.m_InScene || !mb.m_Awake || !mb.m_GameObject.activeInHierarchy) continue;
                if (arg.HasValue) Send(mb, name, arg.Value);
                else Send(mb, name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (!mb.IsAlive() || !mb.m_GameObject.m_InScene || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (mb.IsAlive() ? mb.name : "null") + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = mb;
            c.m_Root = routine;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                c.m_YieldFrame = Time.frameCount;
                c.m_WaitFor = null;
                c.m_WaitOp = null;
                if (y == null) { c.m_WaitKind = WaitNextFrame; return; }
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null)
                {
                    c.m_WaitKind = WaitSeconds;
                    c.m_ResumeAt = Time.timeAsDouble + ws.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame) { c.m_WaitKind = WaitEndOfFrame; return; }
                Coroutine other = y as Coroutine;
                if (other != null)
                {
                    if (other.m_Done) continue;
                    c.m_WaitKind = WaitCoroutine;
                    c.m_WaitFor = other;
                    return;
                }
                AsyncOperation op = y as AsyncOperation;
                if (op != null)
                {
                    c.m_WaitKind = WaitAsync;
                    c.m_WaitOp = op;
                    return;
                }
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_WaitKind = WaitNextFrame;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            foreach (Coroutine w in s_Coroutines.ToArray())
            {
                if (w.m_Done || w.m_WaitKind != WaitCoroutine || w.m_WaitFor != c) continue;
                if (!w.m_Owner.IsAlive() || !w.m_Owner.m_GameObject.activeInHierarchy) { w.m_Done = true; continue; }
                w.m_WaitKind = WaitNone;
                Step(w);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == (object)mb && !c.m_Done && (match == null || match(c))) c.m_Done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner.IsAlive() || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    continue;
                }
                bool ready;
                if (endOfFrame)
                {
                    ready = c.m_WaitKind == WaitEndOfFrame;
                }
                else
                {
                    bool later = c.m_YieldFrame < Time.frameCount;
                    switch (c.m_WaitKind)
                    {
                        case WaitNextFrame: ready = later; break;
                        case WaitSeconds: ready = later && Time.timeAsDouble >= c.m_ResumeAt - 1e-6; break;
                        case WaitCoroutine: ready = c.m_WaitFor.m_Done; break;
                        case WaitAsync: ready = later && c.m_WaitOp.isDone; break;
                        case WaitNone: ready = true; break;
                        default: ready = false; break;
                    }
                }
                if (!ready) continue;
                c.m_WaitKind = WaitNone;
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.Owner = mb;
            e.Name = name;
            e.Time = Time.timeAsDouble + time;
            e.Rate = rate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.Owner == (object)mb && (name == null || e.Name == name)) e.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.Cancelled && e.Owner == (object)mb && (name == null || e.Name == name)) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                int guard = 0;
                while (!e.Cancelled && Time.timeAsDouble >= e.Time - 1e-6 && guard++ < 1000)
                {
                    if (!e.Owner.IsAlive()) { e.Cancelled = true; break; }
                    if (e.Rate > 0f) e.Time += e.Rate;
                    else e.Cancelled = true;
                    MethodInfo mi = FindMethod(e.Owner.GetType(), e.Name, 0);
                    if (mi == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
                        e.Cancelled = true;
                        break;
                    }
                    CallMethod(e.Owner, mi, null);
                }
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        // ---- animation events ----

        internal static void AddAnimationEvent(Behaviour player, AnimationEvent e)
        {
            AnimationEventEntry entry = new AnimationEventEntry();
            entry.Player = player;
            entry.Event = e;
            entry.Time = Time.timeAsDouble + e.time;
            s_AnimationEvents.Add(entry);
        }

        // As the animation update does: an event whose time has come calls its function on the
        // scripts of the playing object, while the player is alive, enabled and active.
        static void RunAnimationEvents()
        {
            foreach (AnimationEventEntry entry in s_AnimationEvents.ToArray())
            {
                if (Time.timeAsDouble < entry.Time - 1e-6) continue;
                s_AnimationEvents.Remove(entry);
                Behaviour player = entry.Player;
                if (!player.IsAlive() || !player.enabled || !player.gameObject.activeInHierarchy) continue;
                // This stub offers only the string parameter, or the int one when the string is
                // null. Unity picks the argument by the receiver's parameter type and can also
                // pass the float parameter, the object reference parameter or the AnimationEvent
                // itself.
                object parameter = entry.Event.stringParameter != null ? (object)entry.Event.stringParameter : entry.Event.intParameter;
                bool received = false;
                foreach (MonoBehaviour mb in player.gameObject.GetComponents<MonoBehaviour>())
                    if (SendMessageTo(mb, entry.Event.functionName, parameter)) received = true;
                if (!received) Debug.LogError("AnimationEvent '" + entry.Event.functionName + "' has no receiver!");
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            PendingDestroy p = new PendingDestroy();
            p.Target = obj;
            p.At = t > 0f ? Time.timeAsDouble + t : double.NegativeInfinity;
            s_DestroyQueue.Add(p);
        }

        internal static void ProcessDestroyQueue()
        {
            for (int round = 0; round < 100; round++)
            {
                List<PendingDestroy> ready = s_DestroyQueue.FindAll(p => p.At <= Time.timeAsDouble + 1e-6);
                if (ready.Count == 0) break;
                s_DestroyQueue.RemoveAll(p => ready.Contains(p));
                foreach (PendingDestroy p in ready) DestroyNow(p.Target);
            }
            Compact();
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || !obj.IsAlive()) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.m_InScene && go.activeInHierarchy) Deactivate(go);
            DestroyTree(go);
            Transform t = go.transform;
            List<Transform> siblings = Siblings(t);
            if (siblings != null) siblings.Remove(t);
            t.m_Parent = null;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
                DestroyTree(child.m_GameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_Awake && go.m_InScene && !mb.m_Destroyed) Send(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                    CancelInvokes(mb, null);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awake && mb.m_GameObject.m_InScene) Send(mb, "OnDestroy");
                StopCoroutines(mb, null);
                CancelInvokes(mb, null);
            }
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
        }

        static void Compact()
        {
            s_Objects.RemoveAll(go =>
            {
                if (!go.m_Destroyed && go.m_InScene) return false;
                go.m_Listed = false;
                return true;
            });
            s_Behaviours.RemoveAll(mb =>
            {
                if (mb.IsAlive() && mb.m_GameObject.m_InScene) return false;
                mb.m_Listed = false;
                return true;
            });
            s_Roots.RemoveAll(t => t.m_Destroyed || t.m_GameObject.m_Destroyed || t.m_Parent != null);
            s_NewComponents.RemoveAll(c => !c.IsAlive());
        }

        // ---- frame ----

        internal static void RunFrame(float dt)
        {
            Time.Advance(dt);
            s_InFrame = true;
            try
            {
                // This stub has no physics step and never sends FixedUpdate, unlike Unity, which
                // runs FixedUpdate and physics steps before Update.
                RunStarts();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started && mb.IsAlive() && mb.m_Enabled && mb.m_EnableSent && mb.m_GameObject.activeInHierarchy)
                        Send(mb, "Update");
                }
                RunCoroutines(false);
                RunAnimationEvents();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started && mb.IsAlive() && mb.m_Enabled && mb.m_EnableSent && mb.m_GameObject.activeInHierarchy)
                        Send(mb, "LateUpdate");
                }
                RunCoroutines(true);
                RunInvokes();
                ProcessDestroyQueue();
                ProcessSceneLoads();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_Awake || !mb.IsAlive() || !mb.m_Enabled || !mb.m_EnableSent || !mb.m_GameObject.activeInHierarchy)
                        continue;
                    mb.m_Started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any) break;
            }
        }

        // ---- scenes ----

        internal static void RequestSceneLoad(string name)
        {
            // Unity finishes a LoadScene in the next frame. In this stub a request made during a
            // frame runs at the end of that same frame, after the destroy queue, and a request
            // made outside a frame runs at once.
            if (s_InFrame) s_PendingScene = name;
            else LoadSceneNow(name);
        }

        internal static void AddSceneOperation(AsyncOperation op)
        {
            s_SceneOps.Add(op);
        }

        static void ProcessSceneLoads()
        {
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(name);
            }
            foreach (AsyncOperation op in s_SceneOps.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                s_SceneOps.Remove(op);
                LoadSceneNow(op.m_SceneName);
                op.Complete();
            }
        }

        internal static void LoadSceneNow(string name)
        {
            s_DeferWake++;
            try
            {
                foreach (GameObject go in new List<GameObject>(RootObjects()))
                    if (!go.m_DontDestroyOnLoad) DestroyGameObject(go);
                Compact();
                s_NewComponents.Clear();
                SceneManagement.SceneManager.SetActiveScene(name);
                if (EngineHost.SceneBuilder != null) EngineHost.SceneBuilder(name);
                else Debug.LogWarning("No scene builder is set; scene '" + name + "' is empty.");
                FillSerializedReferences();
            }
            finally
            {
                s_DeferWake--;
            }
            WakeAll();
        }

        // ---- Instantiate ----

        static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if ((object)original == null || !original.IsAlive())
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).m_GameObject;
            if (src == null)
            {
                // This stub copies such an object field by field with MemberwiseClone, so its
                // arrays, lists and other reference fields stay shared with the original. Unity's
                // Instantiate copies the object's serialized data instead.
                Object copy = (Object)MemberwiseCloneMethod.Invoke(original, null);
                copy.AssignNewInstanceID();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            bool saved = s_CreatingAsset;
            s_CreatingAsset = true;
            try
            {
                root = CloneTree(src, map, pairs);
            }
            finally
            {
                s_CreatingAsset = saved;
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
                CopySerializedFields(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";

            Transform rt = root.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldStays && !setPose)
                {
                    rt.rotation = src.transform.rotation;
                    rt.position = src.transform.position;
                }
            }
            else if (!setPose)
            {
                rt.rotation = src.transform.rotation;
                rt.position = src.transform.position;
            }
            if (setPose)
            {
                rt.rotation = rot;
                rt.position = pos;
            }
            bool inScene = parent != null ? parent.m_GameObject.m_InScene : !s_CreatingAsset;
            if (inScene)
            {
                EnterScene(root);
                if (parent == null) s_Roots.Add(rt);
                if (root.activeInHierarchy) Activate(root);
            }
            Object result;
            return map.TryGetValue(original, out result) ? result : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name);
            map[src] = g;
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            g.layer = src.layer;
            if (src.transform is RectTransform) ConvertToRectTransform(g);
            g.transform.CopyFrom(src.transform);
            map[src.transform] = g.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component sc = src.m_Components[i];
                if (!sc.IsAlive()) continue;
                Component c = NewComponent(sc.GetType());
                AttachComponent(g, c);
                Behaviour sb = sc as Behaviour;
                if (sb != null) ((Behaviour)c).m_Enabled = sb.m_Enabled;
                map[sc] = c;
                pairs.Add(new KeyValuePair<Component, Component>(sc, c));
            }
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cg = CloneTree(child.m_GameObject, map, pairs);
                cg.transform.m_Parent = g.transform;
                g.transform.m_Children.Add(cg.transform);
            }
            return g;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static void CopySerializedFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == StubsAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        static bool IsSerializableType(Type ft)
        {
            if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(ft)) return true;
            if (ft.IsArray) return ft.GetArrayRank() == 1 && IsSerializableType(ft.GetElementType());
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(ft.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface || ft.IsPointer) return false;
            if (typeof(UnityEventBase).IsAssignableFrom(ft)) return !ft.IsAbstract;
            if (ft.Assembly == typeof(object).Assembly) return false;
            if (ft.IsValueType) return ft.Assembly == StubsAssembly || (ft.Attributes & TypeAttributes.Serializable) != 0;
            return !ft.IsAbstract && (ft.Attributes & TypeAttributes.Serializable) != 0;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // This stub gives the clone a new, empty event, so the original's listeners are lost.
            // Unity's Instantiate copies an event's serialized persistent listeners to the clone.
            if (v is UnityEventBase) return Activator.CreateInstance(t, true);
            if (t.Assembly == StubsAssembly && t.IsValueType) return v;
            if (depth > 7) return t.IsValueType ? v : null;
            object clone = MemberwiseCloneMethod.Invoke(v, null);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    f.SetValue(clone, CopyValue(f.GetValue(v), map, depth + 1));
                }
            }
            return clone;
        }

        // ---- serialized references at scene load ----

        internal static void FillSerializedReferences()
        {
            List<Component> work = new List<Component>(s_NewComponents);
            s_NewComponents.Clear();
            HashSet<Component> before = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            foreach (Object o in FindObjects(typeof(Component), true)) before.Add((Component)o);
            s_DeferWake++;
            try
            {
                List<Component> created = FillPass(work, before);
                FillPass(created, before);
            }
            finally
            {
                s_DeferWake--;
            }
            s_NewComponents.Clear();
            WakeAll();
        }

        static List<Component> FillPass(List<Component> components, HashSet<Component> before)
        {
            List<Component> created = new List<Component>();
            foreach (Component comp in components)
            {
                if (!comp.IsAlive()) continue;
                for (Type t = comp.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        object current = f.GetValue(comp);
                        if (current != null) continue;
                        object value = BlankFor(f, before, created);
                        if (value != null) f.SetValue(comp, value);
                    }
                }
            }
            return created;
        }

        static object BlankFor(FieldInfo f, HashSet<Component> before, List<Component> created)
        {
            Type ft = f.FieldType;
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (typeof(UnityEventBase).IsAssignableFrom(ft)) return ft.IsAbstract ? null : Activator.CreateInstance(ft, true);
            // This stub leaves a null field of a plain serializable class null. Unity's
            // deserialization creates an instance for such a field.
            if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || ft.IsInterface) return null;
            // Unity leaves an unassigned Object reference null. This stub fills it instead: it
            // reuses an existing scene component where ExistingFor finds one, or else creates a
            // new GameObject, component or asset named after the field.
            if (ft == typeof(GameObject)) return new GameObject(f.Name);
            if (ft == typeof(Transform)) return new GameObject(f.Name).transform;
            if (ft == typeof(RectTransform)) return new GameObject(f.Name, typeof(RectTransform)).transform;
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (IsEngineBase(ft)) return null;
                Component existing = ExistingFor(ft, before);
                if (existing != null) return existing;
                GameObject go = new GameObject(f.Name);
                if (ft == typeof(Camera) && Camera.main == null) go.tag = "MainCamera";
                int from = go.m_Components.Count;
                Component c = AddComponent(go, ft);
                for (int i = from; i < go.m_Components.Count; i++) created.Add(go.m_Components[i]);
                return c;
            }
            Object asset = (Object)Activator.CreateInstance(ft, true);
            asset.name = f.Name;
            return asset;
        }

        // The scene's object a reference of this type points at: the game's own components are found
        // wherever they are; the engine's and the libraries' per-object components (texts, images,
        // renderers, sources...) are never shared between references, except the camera and the
        // library singletons that the scene was built with.
        static Component ExistingFor(Type ft, HashSet<Component> before)
        {
            bool engineType = ft.Assembly == StubsAssembly;
            if (engineType)
            {
                bool shared = ft == typeof(Camera) || (ft.Namespace == null || !ft.Namespace.StartsWith("UnityEngine"));
                if (!shared) return null;
                if (ft == typeof(Camera) && Camera.main != null) return Camera.main;
            }
            Component inactive = null;
            foreach (Object o in FindObjects(ft, true))
            {
                Component c = (Component)o;
                if (engineType && !before.Contains(c)) continue;
                if (c.m_GameObject.activeInHierarchy) return c;
                if (inactive == null) inactive = c;
            }
            return inactive;
        }

        // ---- reset ----

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
                go.m_Listed = false;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Roots.Clear();
            s_NewComponents.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_AnimationEvents.Clear();
            s_DestroyQueue.Clear();
            s_SceneOps.Clear();
            s_PendingScene = null;
            s_DeferWake = 0;
            s_CreatingAsset = false;
            s_InFrame = false;
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in new List<GameObject>(RootObjects())) DestroyGameObject(go);
            Compact();
        }
    }
}
