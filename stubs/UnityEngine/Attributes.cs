// Stand-in for the Unity engine: the attributes scripts put on classes, fields and methods.
using System;

namespace UnityEngine;

public sealed class SerializeField : Attribute { }
public sealed class HideInInspector : Attribute { }
/// <summary>
/// The argument is dropped here, whereas Unity's HeaderAttribute keeps it in a header field, as
/// RangeAttribute keeps min and max.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
    {
        m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
    }
}
