// Plain stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not the real engine), with coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject { get { return go; } }
    public Transform transform { get { return go.tr; } }
    public override string name { get { return go.name; } set { go.name = value; } }
    public string tag { get { return go.tag; } set { go.tag = value; } }
    public Collider collider { get { return go.collider; } }
    public Rigidbody rigidbody { get { return go.rigidbody; } }

    public bool CompareTag(string tag) { return go.tag == tag; }
    public T GetComponent<T>() { return go.GetComponent<T>(); }
    public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
    public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

    public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
    public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        go.SendMessage(methodName, value, options);
    }

    // Fixes the engine's own state of a fresh clone.
    internal virtual void Cloned() { }
}

public class Behaviour : Component
{
    bool on = true;

    // OnEnable/OnDisable run when this changes on an active object.
    public bool enabled
    {
        get { return on; }
        set
        {
            if (on == value) return;
            on = value;
            MonoBehaviour mb = this as MonoBehaviour;
            if ((object)mb != null && mb.awoken && go.activeInHierarchy) Engine.Send(mb, value ? "OnEnable" : "OnDisable", null, false);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    internal override void Cloned() { awoken = started = false; }

    // Calls the named method (private ones too) after time seconds.
    public void Invoke(string methodName, float time)
    {
        Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Engine.now + time });
    }

    public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
    public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
    public Coroutine StartCoroutine(string methodName, object value)
    {
        object result;
        Engine.Send(this, methodName, value, value != null, out result);
        return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
    }
    public void StopCoroutine(IEnumerator routine)
    {
        // Any coroutine started from this routine stops, whichever script started it, whereas
        // Unity stops it only when it runs on the behaviour that StopCoroutine is called on.
        foreach (Coroutine r in Engine.routines)
            if (ReferenceEquals(r.root, routine)) r.done = true;
    }
    public void StopAllCoroutines()
    {
        foreach (Coroutine r in Engine.routines)
            if (ReferenceEquals(r.owner, this)) r.done = true;
    }

    public static void print(object message) { Debug.Log(message); }
}

public class YieldInstruction { }

// Resumes the coroutine once the game time has moved on by the given seconds.
public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// A running coroutine; yielding it waits until it ends.
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator root;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal double wake;
    internal int frame;
    internal Coroutine waitFor;
    internal bool done;
}
