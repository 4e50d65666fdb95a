// Plain stand-in for the Unity engine's Object (not the real engine): names, destroyed objects equal to null, Instantiate, Destroy, FindObjectOfType.
using System;

namespace UnityEngine;

public class Object
{
    static int lastId;
    internal int id = ++lastId;
    internal bool destroyed;
    string objectName = "";

    public virtual string name { get { return objectName; } set { objectName = value; } }

    static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

    // A destroyed object compares equal to null and tests false, as in the engine.
    public static bool operator ==(Object a, Object b)
    {
        if ((object)a == null) return !Alive(b);
        if ((object)b == null) return !Alive(a);
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return Alive(o); }

    public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }
    public override int GetHashCode() { return id; }
    public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

    internal Object CloneRaw()
    {
        Object copy = (Object)MemberwiseClone();
        copy.id = ++lastId;
        return copy;
    }

    // Clones a GameObject with its children and components (a component original gives the clone's component).
    public static Object Instantiate(Object original) { return Engine.Clone(original, null, Quaternion.identity); }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

    // Destroyed at the end of the frame.
    public static void Destroy(Object obj)
    {
        if ((object)obj != null) Engine.destroyQueue.Add(obj);
    }

    // First object of type T on an active GameObject.
    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (GameObject g in Engine.objects.ToArray())
        {
            if (!g.activeInHierarchy) continue;
            if (g is T) return g as T;
            foreach (Component c in g.components)
                if (c is T) return c as T;
        }
        return null;
    }
}
