// Stand-in for Unity's player loop (internal; driven by StandIn.RunFrames): the lifecycle calls to MonoBehaviours,
// coroutines, destruction and the order of a frame. A frame: advance Time; do pending scene loads; Start for the
// components not started yet; mouse events on colliders; FixedUpdate (as many fixed steps as the frame's game time
// holds); Update; resume the coroutines waiting on null, time, operations or custom instructions; the animation
// clips' events; LateUpdate; resume those waiting for the end of the frame; destroy what Destroy marked; clear the
// frame's input.
// Exceptions thrown by the game's methods are logged (Debug.LogException) and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Loop
    {
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_ToDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly List<Component> s_Pending = new List<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static int s_Deferred;
        private static double s_FixedClock;
        private static GameObject s_MouseDownTarget;
        internal static int s_AssetDepth;

        internal static SceneData SceneForNewObjects => s_AssetDepth > 0 ? SceneData.Asset : SceneData.ForNewObjects;

        #region Frame

        internal static void Frame(float frameTime)
        {
            Time.Advance(frameTime);
            Input.BeginFrame();
            SceneManager.ProcessRequests();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
            SendMouseEvents();
            Time.s_InFixedStep = true;
            while (s_FixedClock + Time.fixedDeltaTime <= Time.s_Time + 1E-9)
            {
                s_FixedClock += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            Time.s_InFixedStep = false;
            CallAll("Update");
            ResumeCoroutines(false);
            AnimationState.SendEvents();
            CallAll("LateUpdate");
            ResumeCoroutines(true);
            foreach (KeyValuePair<Object, double> pair in s_ToDestroy.ToArray())
            {
                if (pair.Value <= Time.s_Time)
                {
                    s_ToDestroy.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
            Input.EndFrame();
        }

        // Unity's mouse events on colliders, with the first touch taken as the mouse (as Unity simulates it on touch
        // devices): pressed over a collider and let go over the same one, its scripts get OnMouseUpAsButton. The
        // collider is the first hit through the enabled cameras, the deepest first.
        private static void SendMouseEvents()
        {
            bool touch = Input.touchCount > 0;
            TouchPhase phase = touch ? Input.GetTouch(0).phase : TouchPhase.Stationary;
            bool down = touch ? phase == TouchPhase.Began : Input.GetMouseButtonDown(0);
            bool up = touch ? phase == TouchPhase.Ended || phase == TouchPhase.Canceled : Input.GetMouseButtonUp(0);
            if (!down && !up)
            {
                return;
            }
            Vector3 position = touch ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
            GameObject target = null;
            List<Camera> cameras = new List<Camera>(Object.FindObjectsOfType<Camera>());
            cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (Camera camera in cameras)
            {
                if (camera.enabled && Physics.Raycast(camera.ScreenPointToRay(position), out RaycastHit hit, camera.farClipPlane))
                {
                    target = hit.collider.gameObject;
                    break;
                }
            }
            if (down)
            {
                s_MouseDownTarget = target;
                return;
            }
            if (target != null && target == s_MouseDownTarget)
            {
                foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                {
                    if (mb.isActiveAndEnabled)
                    {
                        Call(mb, "OnMouseUpAsButton");
                    }
                }
            }
            s_MouseDownTarget = null;
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, method);
                }
            }
        }

        internal static void OnApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    Call(mb, "OnApplicationQuit");
                }
            }
        }

        #endregion

        #region Calls

        // A parameterless method (or one with the given parameters) of the object's class or a base class below the
        // engine's, whatever its access.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && (found == null || m.GetParameters().Length == 0))
                    {
                        found = m;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null || method.GetParameters().Length != args.Length)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        #endregion

        #region Activation

        // While a scene is being built or an object cloned, Awake/OnEnable wait until the whole is in place.
        internal static void BeginDeferred() => s_Deferred++;

        internal static void EndDeferred()
        {
            if (--s_Deferred == 0)
            {
                Component[] pending = s_Pending.ToArray();
                s_Pending.Clear();
                Wake(pending);
            }
        }

        private static bool IsLive(GameObject go) => go != null && !go.m_Destroyed && go.m_Scene != SceneData.Asset;

        internal static void ComponentAdded(Component c)
        {
            if (!IsLive(c.m_GameObject))
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
            }
            if (s_Deferred > 0)
            {
                s_Pending.Add(c);
            }
            else
            {
                Wake(new[] { c });
            }
        }

        // Awake (once) then OnEnable (when enabled) for each component whose object is active in the hierarchy.
        private static void Wake(IEnumerable<Component> components)
        {
            foreach (Component c in components)
            {
                if (c.m_Destroyed || !IsLive(c.m_GameObject) || !c.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!c.m_Awoken)
                {
                    c.m_Awoken = true;
                    if (c is MonoBehaviour)
                    {
                        Call(c, "Awake");
                    }
                }
                if (c is Behaviour b && b.m_Enabled && !c.m_EnableCalled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
                {
                    c.m_EnableCalled = true;
                    if (c is MonoBehaviour)
                    {
                        Call(c, "OnEnable");
                    }
                }
            }
        }

        private static void Disable(Component c)
        {
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                if (c is MonoBehaviour)
                {
                    Call(c, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_Enabled)
            {
                Wake(new Component[] { b });
            }
            else
            {
                Disable(b);
            }
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive || !IsLive(go))
            {
                return;
            }
            List<Component> components = new List<Component>();
            CollectTree(go, components);
            if (active && s_Deferred > 0)
            {
                s_Pending.AddRange(components);
            }
            else if (active)
            {
                Wake(components);
            }
            else
            {
                foreach (Component c in components)
                {
                    Disable(c);
                }
                HashSet<Component> owners = new HashSet<Component>(components);
                StopCoroutines(co => owners.Contains(co.m_Owner));
            }
        }

        private static void CollectTree(GameObject go, List<Component> into)
        {
            into.AddRange(go.m_Components);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    CollectTree(child.gameObject, into);
                }
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_ToDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.m_ActiveSelf = false;
                    ActivityChanged(go, true);
                }
                DestroyTree(go);
                Transform t = go.m_Transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                }
                else
                {
                    go.m_Scene.roots.Remove(go);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Disable(c);
                StopCoroutines(co => co.m_Owner == c);
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awoken && !mb.m_Destroyed)
                {
                    Call(mb, "OnDestroy");
                }
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        #endregion

        #region Finding

        // The live objects of the loaded scenes and DontDestroyOnLoad, depth first; with activeOnly, active ones.
        internal static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            List<SceneData> scenes = new List<SceneData>(SceneData.Loaded) { SceneData.DontDestroy };
            foreach (SceneData scene in scenes)
            {
                foreach (GameObject root in scene.roots.ToArray())
                {
                    foreach (GameObject go in Tree(root, activeOnly))
                    {
                        yield return go;
                    }
                }
            }
        }

        private static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (go.m_Destroyed || (activeOnly && !go.m_ActiveSelf))
            {
                yield break;
            }
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                foreach (GameObject d in Tree(child.gameObject, activeOnly))
                {
                    yield return d;
                }
            }
        }

        // FindObjectOfType(s): GameObjects or components of active objects (enabled or not), as Unity.
        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (GameObject go in SceneObjects(true))
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!IsLive(owner.m_GameObject) || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && match(co))
                {
                    Stop(co);
                }
            }
        }

        private static void Stop(Coroutine co)
        {
            co.m_Done = true;
            if (co.m_Nested != null && !co.m_Nested.m_Done)
            {
                Stop(co.m_Nested);
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object current = co.m_Routine.Current;
                co.m_Frame = Time.frameCount;
                co.m_WaitOn = current;
                co.m_Nested = null;
                switch (current)
                {
                    case WaitForSeconds wait:
                        co.m_Wait = Coroutine.Wait.Seconds;
                        co.m_Until = Time.s_Time + wait.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Wait = Coroutine.Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        co.m_Wait = Coroutine.Wait.Routine;
                        other.m_Waiters.Add(co);
                        return;
                    case AsyncOperation _:
                        co.m_Wait = Coroutine.Wait.Operation;
                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting)
                        {
                            continue;
                        }
                        co.m_Wait = Coroutine.Wait.Custom;
                        return;
                    case IEnumerator nested:
                        Coroutine child = StartCoroutine(co.m_Owner, nested, null);
                        if (child == null || child.m_Done)
                        {
                            continue;
                        }
                        co.m_Nested = child;
                        co.m_Wait = Coroutine.Wait.Routine;
                        child.m_Waiters.Add(co);
                        return;
                    default:
                        co.m_Wait = Coroutine.Wait.Frame;
                        return;
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine waiter in co.m_Waiters.ToArray())
            {
                if (!waiter.m_Done && (waiter.m_WaitOn == (object)co || waiter.m_Nested == co))
                {
                    Step(waiter);
                }
            }
            co.m_Waiters.Clear();
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || (co.m_Wait == Coroutine.Wait.EndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool ready = endOfFrame;
                if (!endOfFrame && co.m_Frame < Time.frameCount)
                {
                    switch (co.m_Wait)
                    {
                        case Coroutine.Wait.Frame:
                            ready = true;
                            break;
                        case Coroutine.Wait.Seconds:
                            ready = Time.s_Time >= co.m_Until;
                            break;
                        case Coroutine.Wait.Operation:
                            ready = ((AsyncOperation)co.m_WaitOn).isDone;
                            break;
                        case Coroutine.Wait.Custom:
                            ready = !((CustomYieldInstruction)co.m_WaitOn).keepWaiting;
                            break;
                    }
                }
                if (ready)
                {
                    Step(co);
                }
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        #endregion

        // Everything made so far is destroyed (OnDisable/OnDestroy reach the live scripts) and forgotten.
        internal static void Reset()
        {
            s_Deferred = 0;
            s_AssetDepth = 0;
            s_Pending.Clear();
            s_ToDestroy.Clear();
            SceneManager.Reset();
            foreach (GameObject root in SceneData.Asset.roots.ToArray())
            {
                DestroyNow(root);
            }
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_FixedClock = 0;
            s_MouseDownTarget = null;
        }
    }
}
