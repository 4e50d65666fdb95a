// Plain stand-in for the Unity engine's Transform (not the real engine): hierarchy, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum Space { World = 0, Self = 1 }

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal List<Transform> children = new List<Transform>();
    Vector3 lp;
    Quaternion lr = Quaternion.identity;
    Vector3 ls = Vector3.one;

    internal override void Cloned() { children = new List<Transform>(); }

    public Vector3 localPosition { get { return lp; } set { lp = value; } }
    public Quaternion localRotation { get { return lr; } set { lr = value; } }
    public Vector3 localScale { get { return ls; } set { ls = value; } }

    public Vector3 position
    {
        get { return (object)parentT == null ? lp : parentT.TransformPoint(lp); }
        set { lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
    }
    public Quaternion rotation
    {
        get { return (object)parentT == null ? lr : parentT.rotation * lr; }
        set { lr = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }
    /// <summary>
    /// Multiplies the scales per axis and ignores the rotation between parent and child. Unity
    /// derives lossyScale from the full world matrix, so the two can differ under a rotated,
    /// non-uniformly scaled parent.
    /// </summary>
    public Vector3 lossyScale { get { return (object)parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

    // Degrees in 0..360, as the engine reports them.
    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
    public Vector3 forward { get { return rotation * Vector3.forward; } }

    // Setting the parent keeps the world position, rotation and scale.
    public Transform parent
    {
        get { return parentT; }
        set
        {
            if (ReferenceEquals(parentT, value)) return;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            Engine.ChangeActivity(go, () =>
            {
                if ((object)parentT != null) parentT.children.Remove(this);
                parentT = value;
                if ((object)value != null) value.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
                ls = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            });
        }
    }

    public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
    public int childCount { get { return children.Count; } }

    // Direct children by name; "a/b" walks down.
    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            t = t.children.Find(c => c.name == part);
            if ((object)t == null) return null;
        }
        return t;
    }
    public Transform FindChild(string name) { return Find(name); }

    public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

    public void LookAt(Transform target) { if (target) LookAt(target.position); }
    public void LookAt(Vector3 worldPosition)
    {
        Vector3 d = worldPosition - position;
        if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
    }

    public void Rotate(Vector3 eulerAngles, Space relativeTo)
    {
        if (relativeTo == Space.Self) lr = lr * Quaternion.Euler(eulerAngles);
        else rotation = Quaternion.Euler(eulerAngles) * rotation;
    }

    // Moves along the transform's own axes.
    public void Translate(Vector3 translation) { position += TransformDirection(translation); }

    public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    public Vector3 TransformPoint(Vector3 point)
    {
        Vector3 v = lp + lr * Vector3.Scale(ls, point);
        return (object)parentT == null ? v : parentT.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 point)
    {
        Vector3 v = Quaternion.Inverse(lr) * (((object)parentT == null ? point : parentT.InverseTransformPoint(point)) - lp);
        return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
    }

    public void DetachChildren()
    {
        foreach (Transform child in children.ToArray()) child.parent = null;
    }
}
