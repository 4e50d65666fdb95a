// Plain stand-in for the Unity engine's player loop (not the real engine): the host API that runs frames, plus the scene, messages, coroutines, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

// What the host (example, tests) calls instead of the engine's player.
public static class Host
{
    public static readonly List<string> Log = new List<string>();
    // Texts GUI.Label drew in the last frame.
    public static readonly List<string> Labels = new List<string>();
    // Application.LoadLevel(name) builds the new scene with Scenes[name].
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    // Also print log lines (and script exceptions) to the console.
    public static bool Echo;

    // Empties the scene as an unload does, and resets time, input, log, labels, PlayerPrefs and physics.
    public static void Clear()
    {
        Engine.Unload();
        Engine.now = 0;
        Engine.frame = 0;
        Input.wanted.Clear();
        Input.held.Clear();
        Input.before.Clear();
        Log.Clear();
        Labels.Clear();
        PlayerPrefs.ints.Clear();
        Physics.ignored.Clear();
        Random.source = new System.Random(0);
    }

    // Takes the object out of the scene as a prefab asset: active but asleep (no messages, physics or lookups), so
    // Instantiate makes active copies of it. Build it inactive if its scripts must not wake before that.
    public static GameObject Prefab(GameObject g)
    {
        foreach (GameObject x in Engine.Subtree(g)) Engine.objects.Remove(x);
        g.asset = g.active = true;
        return g;
    }

    public static void Frame() { Engine.Frame(); }
    public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
    // Runs frames until s seconds of game time have passed.
    public static void Seconds(float s) { Frames((int)Math.Ceiling(s / Engine.DeltaTime - 1e-3)); }

    // Held from the next frame on.
    public static void Press(KeyCode key) { Input.wanted.Add(key); }
    public static void Release(KeyCode key) { Input.wanted.Remove(key); }

    internal static void Write(string line)
    {
        Log.Add(line);
        if (Echo) Console.WriteLine(line);
    }
}

internal static class Engine
{
    /// <summary>
    /// Every frame moves game time on by exactly this step, whatever the real frame rate, whereas
    /// in Unity the step follows real time; so Host.Seconds(1) runs Ceiling(30 - 0.001) = 30
    /// frames.
    /// </summary>
    internal const float DeltaTime = 1f / 30f;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<Pending> invokes = new List<Pending>();
    internal static readonly List<Object> destroyQueue = new List<Object>();
    internal static double now;
    internal static int frame;
    internal static string level;
    static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

    internal class Pending
    {
        internal Object target;
        internal string method;
        internal double due;
    }

    static bool Due(double due) { return due <= now + 1e-6; }

    // Start → physics → Update → coroutines and Invokes → LateUpdate → OnGUI → destruction → level load.
    internal static void Frame()
    {
        frame++;
        now = frame * (double)DeltaTime;
        Input.Advance();
        // Scripts added by a Start also start in this frame.
        for (List<MonoBehaviour> waiting; (waiting = Running(false)).Count > 0;)
            foreach (MonoBehaviour mb in waiting)
            {
                if (!Live(mb) || mb.started) continue;
                mb.started = true;
                object result;
                Send(mb, "Start", null, false, out result);
                if (result is IEnumerator) StartRoutine(mb, (IEnumerator)result);
            }
        // Physics runs once per frame with the frame's step, whereas Unity runs physics and
        // FixedUpdate on their own fixed step, zero or several times per frame.
        Physics.Step(DeltaTime);
        foreach (MonoBehaviour mb in Running(true)) if (Live(mb)) Send(mb, "Update", null, false);
        foreach (Pending p in invokes.ToArray())
            if (Due(p.due))
            {
                invokes.Remove(p);
                if (!p.target.destroyed) Send((MonoBehaviour)p.target, p.method, null, false);
            }
        foreach (Coroutine r in routines.ToArray())
        {
            if (r.done || r.frame == frame || !Due(r.wake) || (r.waitFor != null && !r.waitFor.done)) continue;
            if (r.owner.destroyed || !r.owner.go.activeInHierarchy) r.done = true;
            else Step(r);
        }
        routines.RemoveAll(r => r.done);
        foreach (MonoBehaviour mb in Running(true)) if (Live(mb)) Send(mb, "LateUpdate", null, false);
        Host.Labels.Clear();
        foreach (MonoBehaviour mb in Running(true)) if (Live(mb)) Send(mb, "OnGUI", null, false);
        Object[] doomed = destroyQueue.ToArray();
        destroyQueue.Clear();
        foreach (Object o in doomed) DestroyNow(o);
        if (level != null)
        {
            string name = level;
            Unload();
            Action build;
            // A name with no builder in Host.Scenes still unloads the scene and leaves it empty;
            // Unity instead reports that the level can't be loaded and keeps the current scene.
            if (Host.Scenes.TryGetValue(name, out build)) build();
        }
    }

    static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy; }

    // Enabled MonoBehaviours on active objects, either those already started or those waiting for Start.
    static List<MonoBehaviour> Running(bool started)
    {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        foreach (GameObject g in objects.ToArray())
            foreach (Component c in g.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.started == started && Live(mb)) list.Add(mb);
            }
        return list;
    }

    internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
    {
        object result;
        return Send(mb, name, arg, hasArg, out result);
    }

    // Calls the named method (private ones too) if the script has it; an exception is logged, as the engine does.
    internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg, out object result)
    {
        result = null;
        if (mb.destroyed) return false;
        MethodInfo m = Method(mb.GetType(), name, hasArg);
        if (m == null) return false;
        try
        {
            result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }
        catch (Exception e)
        {
            Report(e is TargetInvocationException ? e.InnerException : e, mb.GetType().Name + "." + name);
        }
        return true;
    }

    static void Report(Exception e, string where)
    {
        Host.Write(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        if (Host.Echo) Console.Error.WriteLine(e);
    }

    static MethodInfo Method(Type type, string name, bool hasArg)
    {
        string key = type.FullName + "." + name + hasArg;
        MethodInfo found;
        if (methods.TryGetValue(key, out found)) return found;
        for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                int n = m.GetParameters().Length;
                if (m.Name == name && (n == 0 || (n == 1 && hasArg)) && (found == null || n == 1)) found = m;
            }
        methods[key] = found;
        return found;
    }

    internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (!owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return null;
        }
        Coroutine r = new Coroutine { owner = owner, root = routine };
        r.stack.Push(routine);
        routines.Add(r);
        Step(r);
        return r;
    }

    // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds the time, a Coroutine its end; an IEnumerator runs nested.
    static void Step(Coroutine r)
    {
        r.frame = frame;
        r.waitFor = null;
        r.wake = 0;
        while (!r.done)
        {
            IEnumerator top = r.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e)
            {
                Report(e, r.owner.GetType().Name + " coroutine");
                more = false;
                r.stack.Clear();
            }
            if (!more)
            {
                if (r.stack.Count > 0) r.stack.Pop();
                if (r.stack.Count == 0) r.done = true;
                continue;
            }
            object yielded = top.Current;
            if (yielded is IEnumerator) { r.stack.Push((IEnumerator)yielded); continue; }
            if (yielded is WaitForSeconds) r.wake = now + ((WaitForSeconds)yielded).seconds;
            if (yielded is Coroutine) r.waitFor = (Coroutine)yielded;
            return;
        }
    }

    // Everything under root (root first), depth first in child order.
    internal static List<GameObject> Subtree(GameObject root)
    {
        List<GameObject> list = new List<GameObject> { root };
        for (int i = 0; i < list.Count; i++)
            foreach (Transform child in list[i].tr.children) list.Add(child.go);
        return list;
    }

    internal static void ChangeActivity(GameObject root, Action change)
    {
        List<GameObject> list = Subtree(root);
        bool[] before = list.ConvertAll(g => g.activeInHierarchy).ToArray();
        change();
        for (int i = 0; i < list.Count; i++)
            if (before[i] != list[i].activeInHierarchy)
                foreach (Component c in list[i].components.ToArray())
                    if (before[i]) Sleep(c);
                    else Wake(c);
    }

    // Awake once, then OnEnable if enabled.
    internal static void Wake(Component c)
    {
        MonoBehaviour mb = c as MonoBehaviour;
        if ((object)mb == null || mb.destroyed) return;
        if (!mb.awoken)
        {
            mb.awoken = true;
            Send(mb, "Awake", null, false);
        }
        if (mb.enabled && mb.go.activeInHierarchy) Send(mb, "OnEnable", null, false);
    }

    // Deactivation stops the coroutines and calls OnDisable.
    static void Sleep(Component c)
    {
        MonoBehaviour mb = c as MonoBehaviour;
        if ((object)mb == null) return;
        foreach (Coroutine r in routines)
            if (ReferenceEquals(r.owner, mb)) r.done = true;
        if (mb.awoken && mb.enabled) Send(mb, "OnDisable", null, false);
    }

    internal static void DestroyNow(Object target)
    {
        if (target.destroyed) return;
        GameObject g = target as GameObject;
        Component comp = target as Component;
        if ((object)g != null)
        {
            List<GameObject> list = Subtree(g);
            foreach (GameObject x in list)
                if (x.activeInHierarchy)
                    foreach (Component c in x.components.ToArray()) Sleep(c);
            foreach (GameObject x in list)
                foreach (Component c in x.components.ToArray()) Remove(c);
            foreach (GameObject x in list)
            {
                x.destroyed = true;
                objects.Remove(x);
            }
            if ((object)g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
        }
        else if ((object)comp != null && !(comp is Transform))
        {
            if (comp.go.activeInHierarchy) Sleep(comp);
            Remove(comp);
            comp.go.components.Remove(comp);
        }
        else if ((object)comp == null) target.destroyed = true;
    }

    static void Remove(Component c)
    {
        MonoBehaviour mb = c as MonoBehaviour;
        if ((object)mb != null && mb.awoken) Send(mb, "OnDestroy", null, false);
        c.destroyed = true;
    }

    // Destroys every object as a scene unload does.
    internal static void Unload()
    {
        level = null;
        // Every root object goes, and nothing is kept across the load, unlike Unity, which keeps
        // the objects marked DontDestroyOnLoad.
        foreach (GameObject g in objects.ToArray())
            if ((object)g.tr.parentT == null) DestroyNow(g);
        objects.Clear();
        routines.Clear();
        invokes.Clear();
        destroyQueue.Clear();
        Physics.touching.Clear();
    }

    // Instantiate: copies the hierarchy, points references into it at the copies, then wakes the active copies.
    internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
    {
        GameObject source = original as GameObject ?? ((Component)original).go;
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject copy = CopyTree(source, null, map);
        copy.name = source.name + "(Clone)";
        if (position.HasValue)
        {
            copy.tr.position = position.Value;
            copy.tr.rotation = rotation;
        }
        else
        {
            copy.tr.position = source.tr.position;
            copy.tr.rotation = source.tr.rotation;
        }
        foreach (object c in map.Values)
            for (Type t = c.GetType(); c is Component && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Remap(f.GetValue(c), map));
        List<GameObject> list = Subtree(copy);
        objects.AddRange(list);
        foreach (GameObject g in list)
            if (g.activeInHierarchy)
                foreach (Component c in g.components.ToArray()) Wake(c);
        return (Object)map[original];
    }

    static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
    {
        GameObject g = new GameObject(source);
        map[source] = g;
        foreach (Component c in source.components)
        {
            Component copy = (Component)c.CloneRaw();
            copy.Cloned();
            g.Attach(copy);
            map[c] = copy;
        }
        g.tr = g.GetComponent<Transform>();
        g.tr.parentT = parent;
        if ((object)parent != null) parent.children.Add(g.tr);
        foreach (Transform child in source.tr.children) CopyTree(child.go, g.tr, map);
        return g;
    }

    static object Remap(object value, Dictionary<object, object> map)
    {
        object copy;
        if (value is Object) return map.TryGetValue(value, out copy) ? copy : value;
        Array array = value as Array;
        if (array != null && array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
        {
            Array fresh = (Array)array.Clone();
            for (int i = 0; i < fresh.Length; i++) fresh.SetValue(Remap(fresh.GetValue(i), map), i);
            return fresh;
        }
        IList list = value as IList;
        if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            IList fresh = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) fresh.Add(Remap(item, map));
            return fresh;
        }
        return value;
    }
}
