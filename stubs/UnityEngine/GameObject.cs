// Plain stand-in for the Unity engine's GameObject (not the real engine): scene membership, activity, tags, components, lookups, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true, asset;
    internal Transform tr;

    public string tag = "Untagged";

    // Enters the scene active, with a Transform at the origin.
    public GameObject(string name)
    {
        this.name = name;
        tr = new Transform();
        Attach(tr);
        Engine.objects.Add(this);
    }
    internal GameObject(GameObject source)
    {
        name = source.name;
        tag = source.tag;
        active = source.active;
    }

    internal void Attach(Component c)
    {
        c.go = this;
        components.Add(c);
    }

    public Transform transform { get { return tr; } }
    public GameObject gameObject { get { return this; } }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy
    {
        get
        {
            if (destroyed) return false;
            for (Transform t = tr; (object)t != null; t = t.parentT)
                if (!t.go.active || t.go.asset) return false;
            return true;
        }
    }

    // Awake/OnEnable or OnDisable run for every object of the subtree whose activity changes.
    public void SetActive(bool value)
    {
        if (value != active) Engine.ChangeActivity(this, () => active = value);
    }

    public bool CompareTag(string tag) { return this.tag == tag; }

    public Collider collider { get { return GetComponent<Collider>(); } }
    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    internal Component AddComponent(Type type)
    {
        if (type == typeof(ConstantForce) && GetComponent<Rigidbody>() == null) AddComponent<Rigidbody>();
        Component c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (activeInHierarchy) Engine.Wake(c);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components)
            if (c is T) return (T)(object)c;
        return default(T);
    }
    public T[] GetComponents<T>() { return Collect<T>(new[] { this }, true).ToArray(); }

    // The lookups through the hierarchy see only active objects, self included.
    public T GetComponentInChildren<T>()
    {
        List<T> found = Collect<T>(Engine.Subtree(this), false);
        return found.Count > 0 ? found[0] : default(T);
    }
    public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(Engine.Subtree(this), includeInactive).ToArray(); }
    public T GetComponentInParent<T>()
    {
        List<GameObject> chain = new List<GameObject>();
        for (Transform t = tr; (object)t != null; t = t.parentT) chain.Add(t.go);
        List<T> found = Collect<T>(chain, false);
        return found.Count > 0 ? found[0] : default(T);
    }

    static List<T> Collect<T>(IEnumerable<GameObject> objects, bool includeInactive)
    {
        List<T> found = new List<T>();
        foreach (GameObject g in objects)
            if (includeInactive || g.activeInHierarchy)
                foreach (Component c in g.components)
                    if (c is T) found.Add((T)(object)c);
        return found;
    }

    // Calls the named method on every MonoBehaviour of this object that has one; inactive objects get no messages.
    public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
    public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        bool received = false;
        foreach (Component c in components.ToArray())
            if (activeInHierarchy && c is MonoBehaviour && Engine.Send((MonoBehaviour)c, methodName, value, true)) received = true;
        if (!received && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name)
    {
        // Only exact names match here, whereas Unity also reads a name with slashes as a path
        // through the hierarchy.
        return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
    }
    /// <summary>
    /// A tag that no object carries gives null here, or an empty array from the call below, and the
    /// tag is never checked against a defined list; Unity throws for a tag missing from its tag
    /// list.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag)
    {
        return Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
    }
    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        return Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
