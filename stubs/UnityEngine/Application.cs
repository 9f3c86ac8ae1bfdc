// Stand-in for the Unity engine: Application (data folder, URLs) and a fixed 1280x720 Screen.
using System;
using System.IO;

namespace UnityEngine;

public static class Application
{
    internal static string path;

    // The folder named by the environment variable GAME_DATA, else save/ in the working folder.
    public static string persistentDataPath
    {
        get
        {
            var p = Environment.GetEnvironmentVariable("GAME_DATA");
            return path ??= Path.GetFullPath(string.IsNullOrEmpty(p) ? "save" : p);
        }
    }
    public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
}

public static class Screen
{
    public static int width => 1280;
    public static int height => 720;
    public static float dpi => 160f;
}
