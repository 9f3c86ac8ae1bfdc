// Stand-in for the Unity engine: Debug, writing the log to stdout.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void Log(object message, Object context) => Log(message);
    public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    public static void LogWarning(object message) => Log("Warning: " + message);
    public static void LogWarning(object message, Object context) => LogWarning(message);
    public static void LogError(object message) => Log("Error: " + message);
    public static void LogError(object message, Object context) => LogError(message);
    public static void LogException(Exception exception) => LogError(exception);
    public static void LogException(Exception exception, Object context) => LogError(exception);
}
