// Stand-in for the Unity engine: Resources (assets the host registers, data files beside the program), TextAsset, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Resources
{
    internal static readonly Dictionary<string, Object> assets = new();

    // Host: makes an asset loadable under that path.
    public static void Register(string path, Object asset) { assets[path] = asset; }

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static Object Load(string path, Type type)
    {
        if (assets.TryGetValue(path, out var a))
            return a is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : type.IsInstanceOfType(a) ? a : null;
        // Only .json, .txt and .csv files beside the program load as text assets, while Unity also
        // imports .xml, .bytes and other text extensions.
        if (type.IsAssignableFrom(typeof(TextAsset)))
            foreach (var ext in new[] { ".json", ".txt", ".csv" })
            {
                var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
        return null;
    }
}

public class TextAsset : Object
{
    public TextAsset() : this("") { }
    public TextAsset(string text) { this.text = text; }
    public string text { get; }
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
}
