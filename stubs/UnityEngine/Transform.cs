// Stand-in for the Unity engine: Transform (the hierarchy, local and world placement) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    Transform p;
    internal readonly List<Transform> children = new();

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
    public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
    /// <summary>
    /// Scales multiply per axis, ignoring rotation, which Unity's lossy scale takes into account.
    /// </summary>
    public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;

    public Transform parent => p;
    public Transform root => p == null ? this : p.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform parent) => SetParent(parent, true);
    /// <summary>
    /// Nothing stops a parent that is this transform itself or one of its descendants; Unity
    /// refuses such a parent.
    /// </summary>
    public void SetParent(Transform parent, bool worldPositionStays)
    {
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        p?.children.Remove(this);
        p = parent;
        parent?.children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            ls = parent == null ? ws : Div(ws, parent.lossyScale);
        }
        if (parent != null && parent.gameObject.asset) gameObject.MakeAsset();
        gameObject.Refresh();
    }

    internal void Unlink() { p?.children.Remove(this); p = null; }
    internal void Link(Transform parent) { p = parent; parent.children.Add(this); }

    // Stands in for the old transform when a RectTransform replaces it.
    internal void Take(Transform old)
    {
        lp = old.lp; lr = old.lr; ls = old.ls; p = old.p;
        if (p != null) p.children[p.children.IndexOf(old)] = this;
        foreach (var c in old.children) { c.p = this; children.Add(c); }
    }

    public Vector3 TransformPoint(Vector3 v)
    {
        var l = lp + lr * Vector3.Scale(ls, v);
        return p == null ? l : p.TransformPoint(l);
    }
    public Vector3 InverseTransformPoint(Vector3 v)
    {
        var l = p == null ? v : p.InverseTransformPoint(v);
        return Div(Quaternion.Inverse(lr) * (l - lp), ls);
    }
    public Vector3 TransformDirection(Vector3 v) => rotation * v;
    public Vector3 InverseTransformDirection(Vector3 v) => Quaternion.Inverse(rotation) * v;

    static Vector3 Div(Vector3 a, Vector3 b) =>
        new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

    public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
    public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);
}
