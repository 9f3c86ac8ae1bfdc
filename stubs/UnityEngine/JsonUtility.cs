// Stand-in for the Unity engine: JsonUtility over the fields Unity serializes (engine objects are written as null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class JsonUtility
{
    public static string ToJson(object obj)
    {
        if (obj == null) return "";
        var s = new MemoryStream();
        using (var w = new Utf8JsonWriter(s))
            WriteObject(w, obj);
        return Encoding.UTF8.GetString(s.ToArray());
    }

    public static T FromJson<T>(string json)
    {
        using var d = JsonDocument.Parse(json);
        // A root that is an array or a primitive is read here, while Unity supports only an object
        // type at the root.
        return (T)Read(d.RootElement, typeof(T), null);
    }
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        using var d = JsonDocument.Parse(json);
        Fill(d.RootElement, objectToOverwrite);
    }

    static void WriteObject(Utf8JsonWriter w, object o)
    {
        w.WriteStartObject();
        foreach (var f in Engine.Fields(o.GetType(), false))
        {
            w.WritePropertyName(f.Name);
            Write(w, f.GetValue(o) ?? (f.FieldType == typeof(string) ? "" : null));
        }
        w.WriteEndObject();
    }

    static void Write(Utf8JsonWriter w, object v)
    {
        switch (v)
        {
            case null: case Object _: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case bool b: w.WriteBooleanValue(b); break;
            case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); break;
            case float f: w.WriteNumberValue(f); break;
            case double f: w.WriteNumberValue(f); break;
            case IList l:
                w.WriteStartArray();
                foreach (var x in l) Write(w, x);
                w.WriteEndArray();
                break;
            default:
                if (v.GetType().IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
                else WriteObject(w, v);
                break;
        }
    }

    static object Read(JsonElement e, Type t, object old)
    {
        // For an engine object type this gives back the old value, so FromJson gives null here,
        // while Unity throws for MonoBehaviour and ScriptableObject types.
        if (typeof(Object).IsAssignableFrom(t)) return old;
        if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return e.GetString();
        if (t == typeof(bool)) return e.GetBoolean();
        if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
        if (t.IsPrimitive) return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(e.GetDouble(), t) : Convert.ChangeType(e.GetInt64(), t);
        if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
            foreach (var x in e.EnumerateArray()) list.Add(Read(x, et, null));
            if (!t.IsArray) return list;
            var a = Array.CreateInstance(et, list.Count);
            list.CopyTo(a, 0);
            return a;
        }
        var o = old ?? (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
            ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true));
        Fill(e, o);
        return o;
    }

    static void Fill(JsonElement e, object o)
    {
        foreach (var f in Engine.Fields(o.GetType(), false))
            if (e.TryGetProperty(f.Name, out var v)) f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
    }
}
