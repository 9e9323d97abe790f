using UnityEngine;

/// <summary>
/// Debug.Log and Debug.LogError with format arguments.
/// </summary>
public static class DebugF
{
    public static void Log(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }

    public static void LogError(string format, params object[] args)
    {
        Debug.LogError(string.Format(format, args));
    }
}
